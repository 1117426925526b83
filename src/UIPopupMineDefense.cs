/*
 * Lets the player pick one friend to defend a mine and then starts digging with that friend. Init
 * takes a MineInfo as its first parameter, rejects any type other than MINE, fills the mine labels
 * and builds the friend list from two server calls. The recycle panel draws rows through
 * delegateFriendInfo, selectListItem copies a row into the defense slot, and OnClick_OK sends that
 * friend's user index together with the mine index. _selectedUserIndex is the shared state that
 * ties these together: -1 means an empty slot and a disabled OK button, and any other value
 * indexes the sorted _listUsers.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using static Util;

//-------------------------------------------------------------------------------
// 채굴소 : 방어 파티 설정
//-------------------------------------------------------------------------------
public class UIPopupMineDefense : BasePopup
{
    [SerializeField]
    private UILabel _lblMineName = null;           //! 이름
    [SerializeField]
    private UILabel _lblDefenseUserInfo = null;    //! 유저 정보(티켓에서 우정포인트로 바뀜)
    [SerializeField]
    private GameObject _grpEmptySlot = null;       //! 빈 슬롯
    [SerializeField]
    private GameObject _grpDefenseUser = null;     //! 방어 유저
    [SerializeField]
    private UISprite _sprDefenseUserFrame = null;
    [SerializeField]
    private UISprite _sprDefenseUserImg = null;
    [SerializeField]
    private UILabel _lblDefenseUserLv = null;
    [SerializeField]
    private UILabel _lblDefenseUserName = null;
    [SerializeField]
    private UILabel _lblDefenseUserAttack = null;
    [SerializeField]
    private UILabel _lblDefenseUserArmor = null;
    [SerializeField]
    private UILabel _lblGold = null;               //! 골드
    [SerializeField]
    private UILabel _lblRuby = null;               //! 루비
    [SerializeField]
    private UILabel _lblConsumeTime = null;        //! 소모 시간
    [SerializeField]
    private UISprite _sprFinish = null;

    [SerializeField]
    private UIButton _buttonOK = null;             //! 확인버튼
    [SerializeField]
    private UILabel _buttonText = null;

    [SerializeField]
    private UIDraggableRecyclePanel _dragPanelFriendList = null; //! 드래그 리스트

    //------------------------------------------------------
    private masquerade_netmodule.MineInfo _mineInfo = null; //! 채굴정보
    /// <summary>
    /// Filled and sorted by refreshUserList; every index used by the panel, the selection and the
    /// detail view points into this sorted order, not the server's order.
    /// </summary>
    private List<HunterDetailInfo> _listUsers = new List<HunterDetailInfo>(); //! 친구 리스트
    /// <summary>
    /// Stays -1 while no defender is chosen; it is kept in step with the OK button, which
    /// clearDefenseUser disables and showDefenseUser enables.
    /// </summary>
    private int _selectedUserIndex = -1; //! 선택된 유저 리스트 인덱스
    /// <summary>
    /// Set only while the detail-info request runs, so a second call during it returns at once.
    /// </summary>
    private bool _isShowUserDetailInfo = false;
    /// <summary>
    /// Shared guard for both the dig-start and dig-end requests, so one press cannot send a second
    /// request while the first is running.
    /// </summary>
    private bool _isOnClick_OK = false;

    //-------------------------------------------------------------------------------
    // Life Cycle
    //-------------------------------------------------------------------------------
    private void OnDestroy()    //! OnDestroy
    {
        // Drops every widget and data reference so the destroyed popup holds nothing.
        _lblMineName = null;
        _lblDefenseUserInfo = null;
        _grpEmptySlot = null;
        _grpDefenseUser = null;
        _sprDefenseUserFrame = null;
        _sprDefenseUserImg = null;
        _lblDefenseUserLv = null;
        _lblDefenseUserName = null;
        _lblDefenseUserAttack = null;
        _lblDefenseUserArmor = null;
        _lblGold = null;
        _lblRuby = null;
        _lblConsumeTime = null;
        _sprFinish = null;
        _buttonOK = null;
        _buttonText = null;

        _dragPanelFriendList = null;

        if (_listUsers != null)
        {
            for (int i = 0; i < _listUsers.Count; ++i)
                _listUsers[i] = null;
        }

        _listUsers = null;

        _mineInfo = null;
    }

    //-------------------------------------------------------------------------------
    // Init
    //-------------------------------------------------------------------------------
    public override bool Init(params object[] paramList)    //! Init
    {
        base.Init(paramList);

        try
        {
            // Reset on every Init so a reused popup does not keep an earlier choice.
            _selectedUserIndex = -1;

            // paramList[0] must be a MineInfo; a missing or wrong argument throws and is caught
            // below, making Init return false.
            _mineInfo = (masquerade_netmodule.MineInfo)paramList[0];  //! 채굴정보

            // Only the MINE type is set up here; any other type makes Init fail before any label
            // is filled.
            if (_mineInfo.mMineType != (byte)masquerade_netmodule.MineInfo.MineType.MINE) //! 채굴소 타입
                return false;

            MineData md = DataMgr.Inst.GetMineData(_mineInfo.mMineID);
            // sd supplies the string id for the mine name; a null md or sd throws into the catch.
            SearchData sd = DataMgr.Inst.GetSearchData(_mineInfo.mSearchMapID);

            _lblMineName.text = string.Format(DataMgr.Inst.GetStringNameData(112406), DataMgr.Inst.GetStringNameData(sd.Index));  //! 이름 Text
            // The formula value is cast to int, so any fraction is dropped before formatting.
            _lblDefenseUserInfo.text = string.Format(DataMgr.Inst.GetStringNameData(112411), (int)DataMgr.Inst.GetFormulaValue(FORMULA.MINE_SEND_FRIENDSHIPPOINT));  //! 유저 정보 Text

            //방어유저 초기화
            clearDefenseUser();

            //채굴소 정보 초기화
            _lblGold.text = string.Format(DataMgr.Inst.GetStringNameData(112408), (md.Gold * 12).ToString("#,0"));  //! 골드 Text
            // Ruby is shown as the table value, while the gold line above multiplies md.Gold by 12
            // first; with "#,0" a gold of 1500 shows as "18,000".
            _lblRuby.text = string.Format(DataMgr.Inst.GetStringNameData(112409), md.Ruby.ToString("#,0"));  //! 루비 Text
            _lblConsumeTime.text = DataMgr.Inst.GetStringNameData(112410);  //! 소모시간 Text
            _sprFinish.gameObject.SetActive(false); //! 가려짐 flag

            // A failed list load aborts Init; refreshUserList has already shown the error box.
            if (false == refreshUserList()) //! 유저 리스트 갱신
                return false;

            // The text is set after clearDefenseUser, so it starts gray until a defender is
            // chosen.
            _buttonText.text = DataMgr.Inst.GetStringNameData(112434);

            return true;
        }
        catch (System.Exception e)
        {
            CrashReportToolWrapper.LogHandledException(e);
            return false;
        } //! try ∼ catch
    }

    //-------------------------------------------------------------------------------
    // 방어유저 초기화
    //-------------------------------------------------------------------------------
    private void clearDefenseUser() //! clearDefenseUser
    {
        // Shows the empty slot and disables OK, so OnClick_OK cannot be pressed without a selected
        // user.
        _grpEmptySlot.SetActive(true);
        _grpDefenseUser.gameObject.SetActive(false);
        _buttonOK.enabled = false;
        _buttonText.color = Color.gray;
    }

    //-------------------------------------------------------------------------------
    // 방어유저 설정
    //-------------------------------------------------------------------------------
    private void showDefenseUser(int badgeID, int charID, int level, string nickName, int attack, int armor)   //! showDefenseUser
    {
        // Swaps the empty slot for the filled defender panel and fills it from the given values.
        _grpEmptySlot.SetActive(false);
        _grpDefenseUser.gameObject.SetActive(true);

        GameUIMgr.SetFrameAndFace(badgeID, ref _sprDefenseUserFrame);
        GameUIMgr.Inst.SetImageByCharacterID(ref _sprDefenseUserImg, charID);
        _lblDefenseUserLv.text = GameUIMgr.Inst.GetStringUserInfoByLevel("Lv.", level.ToString(), string.Empty);
        _lblDefenseUserName.text = nickName;
        _lblDefenseUserAttack.text = attack.ToString();
        _lblDefenseUserArmor.text = armor.ToString();
        // This is the only place OK is enabled, so OK is usable only after a user was shown here.
        _buttonOK.enabled = true;
        _buttonText.color = Color.white;
    }

    //-------------------------------------------------------------------------------
    // 유저 리스트 갱신
    //-------------------------------------------------------------------------------
    private bool refreshUserList()  //! refreshUserList
    {
        // Cleared first, so on any failure below the list stays empty.
        _listUsers.Clear();

        //! 사용할 수 없는 유저 리스트 가져옴
        masquerade_netmodule.Res_SearchMap_GetListUnableFriend unableListRes = NetModule.SearchMap_GetListUnableFriend();

        // If this first request fails, the panel is emptied so it shows no stale rows.
        if (null == unableListRes) //! 응답 널 체크
        {
            _dragPanelFriendList.RemoveAll();
            GameUIMgr.Inst.ShowAlertDisconnectedMsgbox();
            return false;
        } //! 응답 널 체크
        else if (0 != unableListRes.mResult) //! 응답 에러 체크
        {
            _dragPanelFriendList.RemoveAll();
            GameUIMgr.Inst.ShowServerErrorMessageBox(unableListRes.mResult);
            return false;
        } //! 응답 에러 체크

        // Second request: the linked friends that make up the list.
        masquerade_netmodule.Res_Friend_GetLinkList linkListRes = NetModule.Friend_GetLinkList();

        if (null == linkListRes) //! 응답 널 체크
        {
            GameUIMgr.Inst.ShowAlertDisconnectedMsgbox();
            return false;
        } //! 응답 널 체크
        else if (0 != linkListRes.mResult) //! 응답 에러 체크
        {
            GameUIMgr.Inst.ShowServerErrorMessageBox(linkListRes.mResult);
            return false;
        } //! 응답 에러 체크

        PCData pc = null;

        // Builds one entry per linked friend whose mUsingCharacterID has PCData; friends without
        // it are skipped, so _listUsers can be shorter than the server list.
        for (int i = 0; i < linkListRes.mListUserInfo.Count; ++i)
        {
            pc = DataMgr.Inst.GetPCData(linkListRes.mListUserInfo[i].mUsingCharacterID);

            if (null == pc)
                continue;

            HunterDetailInfo linkUser = new HunterDetailInfo();
            linkUser.Info = linkListRes.mListUserInfo[i];
            linkUser.CharClass = pc.CharacterClass;
            linkUser.IsSelect = false;
            // 0 means usable; it is replaced below only when the friend appears in the unable
            // list.
            linkUser.UserStatus = 0;
            linkUser.CostHunting = 0;

            // Linear scan of the unable list; the first entry with the same user index supplies
            // the status and rest time.
            for (int j = 0; j < unableListRes.mlistUnableUsingFriend.Count; j++)
            {
                if (linkUser.Info.mUserIdx == unableListRes.mlistUnableUsingFriend[j].mFriendUserIdx)
                {
                    linkUser.UserStatus = unableListRes.mlistUnableUsingFriend[j].mStatus; //! 유저 상태 flag
                    linkUser.mRemainRestTime = unableListRes.mlistUnableUsingFriend[j].mRemainRestTime;
                    break;
                }
            }

            _listUsers.Add(linkUser);
        }

        // Any non-zero status goes after every zero status, and each group is sorted by attack,
        // highest first; for example A (status 0, attack 100), B (status 0, attack 200) and C
        // (status 2, attack 500) end up in the order B, A, C.
        _listUsers.Sort(
            ( HunterDetailInfo a, HunterDetailInfo b )
            => {
                // 파견중인 유저는 뒤로 보낸다.
                if (0 != a.UserStatus && 0 == b.UserStatus)
                    return 1;
                else if (0 == a.UserStatus && 0 != b.UserStatus)
                    return -1;

                return b.Info.mAttack.CompareTo(a.Info.mAttack);
            }); //! 공격력에 내림차순

        // The panel gets only a count and the callback, and asks delegateFriendInfo for each
        // visible row by index.
        _dragPanelFriendList.Init(_listUsers.Count, delegateFriendInfo); //! 리스트 갱신

        return true;
    }

    //-------------------------------------------------------------------------------
    // 리스트 정보 설정 delegate
    //-------------------------------------------------------------------------------
    private void delegateFriendInfo(UIListItem item, int slotIndex) //! delegateFriendInfo
    {
        // Hidden first, so an out-of-range index, a missing component or a failed InitAsFriend
        // leaves the row hidden.
        item.Target.SetActive(false);

        if (slotIndex < 0 || slotIndex >= _listUsers.Count)
            return;

        UIScrollMineUserInfo si = item.Target.GetComponent<UIScrollMineUserInfo>();

        if (null == si)
            return;

        // IsSelect is recomputed on every bind, so a Refresh after the selection changes moves the
        // highlight.
        _listUsers[slotIndex].IsSelect = (_selectedUserIndex == slotIndex);

        bool result = si.InitAsFriend(gameObject
                                        , _listUsers[slotIndex].CharClass
                                        , _listUsers[slotIndex].Info.mBadgeID
                                        , _listUsers[slotIndex].Info.mNickname
                                        , _listUsers[slotIndex].Info.mLevel
                                        , _listUsers[slotIndex].Info.mAttack
                                        , _listUsers[slotIndex].Info.mArmor
                                        , _listUsers[slotIndex].UserStatus
                                        , _listUsers[slotIndex].IsSelect
                                        , _listUsers[slotIndex].mRemainRestTime); //! 초기화

        if (false == result)
            return;

        item.Target.SetActive(true);
    }

    //-------------------------------------------------------------------------------
    // 리스트 아이템 클릭 시(selectListItem 호출)
    //-------------------------------------------------------------------------------
    private void selectListItem(int index)  //! selectListItem
    {
        // An out-of-range index is ignored and the current selection stays as it is.
        if (index < 0 || index >= _listUsers.Count)
            return;

        showDefenseUser(_listUsers[index].Info.mBadgeID
                        , _listUsers[index].Info.mUsingCharacterID
                        , _listUsers[index].Info.mLevel
                        , _listUsers[index].Info.mNickname
                        , _listUsers[index].Info.mAttack
                        , _listUsers[index].Info.mArmor); //! 리스트에 선택된 유저 정보 방어유저에 표기

        // The index is stored before Refresh, so the redraw highlights the new row.
        _selectedUserIndex = index;

        _dragPanelFriendList.Refresh();
    }

    //-------------------------------------------------------------------------------
    // 유저 상세정보 보기
    //-------------------------------------------------------------------------------
    private void viewUserDetailInfo(int index)
    {
        // Blocks a second request while one is running; the flag is cleared right after the call
        // returns.
        if (_isShowUserDetailInfo)
            return;
        _isShowUserDetailInfo = true;

        masquerade_netmodule.Res_General_GetOtherUserInfo res = NetModule.General_GetOtherUserInfo(_listUsers[index].Info.mUserIdx);
        _isShowUserDetailInfo = false;
        if (null == res)
        {
            GameUIMgr.Inst.ShowAlertDisconnectedMsgbox();
            return;
        }
        else if (0 != res.mResult)
        {
            GameUIMgr.Inst.ShowServerErrorMessageBox(res.mResult);
            return;
        }

        // Opens the detail popup with the server's user info as its only parameter.
        LobbyMgr.Inst.OpenUIPopup("UIPopupUserDetailInfo", new object[] {
            res.mOtherUserInfo
        } );
    }

    //-------------------------------------------------------------------------------
    // 버튼 액션
    //-------------------------------------------------------------------------------
    public void OnClick_ClearDefenseUser()  //! OnClick_ClearDefenseUser
    {
        // Does nothing for any mine type other than MINE.
        if (_mineInfo.mMineType != (byte)masquerade_netmodule.MineInfo.MineType.MINE) //! 채굴소 타입
            return;

        clearDefenseUser(); //! 방어유저 초기화
        // Reset together with clearDefenseUser, which keeps the disabled OK button and the -1
        // index in step.
        _selectedUserIndex = -1;

        _dragPanelFriendList.Refresh();
    }

    public void OnClick_OK()    //! OnClick_OK
    {
        //채굴소
        if (_mineInfo.mMineType == (byte)masquerade_netmodule.MineInfo.MineType.MINE)
        {
            if (_isOnClick_OK)
                return;
            _isOnClick_OK = true;
            // Precondition: _selectedUserIndex must point into _listUsers, which holds while OK is
            // enabled.
            masquerade_netmodule.Res_Mine_DigStart res = NetModule.Mine_DigStart(_mineInfo.mMineIdx, _listUsers[_selectedUserIndex].Info.mUserIdx);
            _isOnClick_OK = false;
            if (null == res)
            {
                GameUIMgr.Inst.ShowAlertDisconnectedMsgbox();
                return;
            }
            else if (0 != res.mResult)
            {
                GameUIMgr.Inst.ShowServerErrorMessageBox(res.mResult);
                return;
            }

            // After a successful start, the popup closes and the mine popup is told to reload its
            // list.
            LobbyMgr.Inst.CloseUIPopup(this);
            LobbyMgr.Inst.SendMessageToPopup("UIPopupMine", "refreshMineList");
        }
        //결투
        else if (_mineInfo.mMineType == (byte)masquerade_netmodule.MineInfo.MineType.PVP)
        {
            // The PVP type only closes the popup and sends no request.
            LobbyMgr.Inst.CloseUIPopup(this);
        }
        //탈취전
        else if (_mineInfo.mMineType == (byte)masquerade_netmodule.MineInfo.MineType.PLUNDER)
        {
            // With a full inventory the press does nothing and no request is sent.
            if (GameMgr.Inst.UserInfo.GetItemMgr().CheckInventoryFull())
                return;

            // deleCheckFullGoods is the callback passed here for gold and ruby; when this returns
            // true the press ends here, and the callback sends the request only for an OK result.
            if (GlobalFunction.CheckFullGoodsByContentAction(deleCheckFullGoods, REWARDTYPE.GOLD, REWARDTYPE.RUBY))
                return;

            netMouduleReward();
        }
    }

    /// <summary>
    /// Sends the reward request only when the player answered OK; any other answer drops it.
    /// </summary>
    private void deleCheckFullGoods(MSGBOX_RESULT result)
    {
        if (result == MSGBOX_RESULT.OK)
        {
            netMouduleReward();
            return;
        }
    }

    /// <summary>
    /// Ends the dig and collects its reward; it is reached directly from OnClick_OK or through
    /// deleCheckFullGoods.
    /// </summary>
    private void netMouduleReward()
    {
        if (_isOnClick_OK)
            return;
        _isOnClick_OK = true;
        masquerade_netmodule.Res_Mine_DigEnd res = NetModule.Mine_DigEnd(_mineInfo.mMineIdx);
        _isOnClick_OK = false;
        if (null == res)
        {
            GameUIMgr.Inst.ShowAlertDisconnectedMsgbox();
            return;
        }
        else if (0 != res.mResult)
        {
            GameUIMgr.Inst.ShowServerErrorMessageBox(res.mResult);
            return;
        }

        // The server's remaining amounts overwrite the local totals rather than being added to
        // them.
        GameMgr.Inst.UserInfo.Ruby = res.mRemainRuby;
        GameMgr.Inst.UserInfo.Gold = res.mRemainGold;


        LobbyMgr.Inst.CloseUIPopup(this);
        LobbyMgr.Inst.SendMessageToPopup("UIPopupMine", "refreshMineList");
    }
}
