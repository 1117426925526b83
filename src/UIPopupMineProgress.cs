/*
 * Shows the progress of one of the player's mines. Init takes a MineInfo, fetches the mine's
 * status from the server through refreshMineStatus, and fills the name, defender card, gold and
 * ruby amounts, remaining time, reward icon and plunderer list. Update counts the remaining time
 * down and re-queries the server about once a minute, or once time runs out, then rebuilds the
 * plunderer list that the recycle panel draws through delegatePlundererInfo. _viewMineStatus holds
 * the latest reply and every refresh reads it, so refreshMineStatus must succeed first. OnClick_OK
 * closes the popup while digging, or claims a completed mine and updates gold, ruby and items.
 */
using System.Collections.Generic;
using masquerade_netmodule;
using UnityEngine;

public class UIPopupMineProgress : BasePopup
{
    [SerializeField]
    private UILabel _lblMineName = null;

    [SerializeField]
    private UILabel _lblStatus = null;

    [SerializeField]
    private GameObject _grpDefenseUser = null;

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
    private UILabel _lblGetGoodsText = null;

    [SerializeField]
    private UILabel _lblGold = null;

    [SerializeField]
    private UILabel _lblRuby = null;

    [SerializeField]
    private UIGameItemSimpleIconInfo _rewardIcon;

    [SerializeField]
    private UILabel _lblConsumeTime = null;

    [SerializeField]
    private GameObject _goFinish = null;

    [SerializeField]
    private UILabel _lblListEmptyMsg = null;

    [SerializeField]
    private UIDraggableRecyclePanel _dragPanelFriendList = null;

    /// <summary>
    /// Passed in through Init as the same object the mine list row holds, so refreshMineStatus
    /// setting mMineType to OPERATION_COMPLETE is also seen by that row.
    /// </summary>
    private MineInfo _mineInfo = null;

    /// <summary>
    /// Latest reply from Mine_ViewStatusInfo, replaced on each poll and read by Init,
    /// refreshMineStatus and refreshPlundererList.
    /// </summary>
    private Res_Mine_ViewStatusInfo _viewMineStatus = null;

    /// <summary>
    /// Static mine data looked up by mine ID; its Gold and Ruby supply the second value in the
    /// digging labels.
    /// </summary>
    private MineData _mineData = null;

    /// <summary>
    /// Plunderer rows rebuilt from _viewMineStatus on each successful poll and indexed by slot in
    /// delegatePlundererInfo.
    /// </summary>
    private List<HunterDetailInfo> _listPlunderer = new List<HunterDetailInfo>();

    /// <summary>
    /// Seconds left, counted down per frame with RealTime.deltaTime and overwritten from the server
    /// on every successful poll.
    /// </summary>
    private float _remainTime = 0f;

    /// <summary>
    /// Raised only while Mine_DigEnd is being called, so an OnClick_OK that reaches the claim
    /// branch before that call returns does nothing.
    /// </summary>
    private bool _isOnClick_OK = false;

    /// <summary>
    /// Drops the widget references, empties the plunderer rows and releases the mine info and
    /// status reply on destruction.
    /// </summary>
    private void OnDestroy()
    {
        _lblMineName = null;
        _lblStatus = null;
        _grpDefenseUser = null;
        _sprDefenseUserFrame = null;
        _sprDefenseUserImg = null;
        _lblDefenseUserLv = null;
        _lblDefenseUserName = null;
        _lblDefenseUserAttack = null;
        _lblDefenseUserArmor = null;
        _lblGetGoodsText = null;
        _lblGold = null;
        _lblRuby = null;
        _lblConsumeTime = null;
        _goFinish = null;
        _lblListEmptyMsg = null;
        _dragPanelFriendList = null;

        if (_listPlunderer != null)
        {
            for (int i = 0; i < _listPlunderer.Count; ++i)
                _listPlunderer[i] = null;
        }
        _listPlunderer = null;
        _mineInfo = null;
        _viewMineStatus = null;
    }

    /// <summary>
    /// Expects paramList[0] to be a MineInfo; a wrong type, a missing entry or any other exception
    /// is logged and makes Init return false, as does a failed status query.
    /// </summary>
    public override bool Init(params object[] paramList)
    {
        base.Init(paramList);

        // A failed poll in Update switches this off; the reused popup must poll again when reopened.
        enabled = true;

        try
        {
            _mineInfo = (MineInfo)paramList[0];
            // _mineData must be set before refreshMineStatus runs, because its DIG branch reads
            // the data's Gold and Ruby.
            _mineData = Singleton<DataMgr>.Inst.GetMineData(_mineInfo.mMineID);

            SearchData searchData = Singleton<DataMgr>.Inst.GetSearchData(_mineInfo.mSearchMapID);

            // On failure refreshMineStatus has already shown a disconnect or server error box, so
            // filling the popup stops here.
            if (refreshMineStatus() == false)
                return false;

            _lblMineName.text = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(112406), Singleton<DataMgr>.Inst.GetStringNameData(searchData.Index));

            // Attack and armor fall back to 0 when no character properties are found for the
            // defender.
            CharacterProperty charProps = ItemMgr.GetOtherUserCharProp(_mineInfo.mineDefenserInfo.mUserIdx);

            showDefenseUser(_mineInfo.mineDefenserInfo.mUsingCharacterID, 
                _mineInfo.mineDefenserInfo.mBadgeID, 
                _mineInfo.mineDefenserInfo.mLevel, 
                _mineInfo.mineDefenserInfo.mNickname,
                charProps != null ? (int)charProps.GetAttackPower() : 0,
                charProps != null ? (int)charProps.GetBaseArmorPower() : 0);

            _lblGetGoodsText.text = Singleton<DataMgr>.Inst.GetStringNameData(112435);

            // Runs after refreshMineStatus, so a mine that the status reply forced to
            // OPERATION_COMPLETE already shows the finish sign.
            _goFinish.SetActive(_mineInfo.mMineType == (byte)MINE_TYPE.OPERATION_COMPLETE);

            _remainTime = _viewMineStatus.mRemainTime;
            refreshRemainTime();

            // The reward icon is shown only when the reply's added item ID resolves to item data,
            // and then it shows that item with the reply's count.
            ItemBaseData checkData = Singleton<DataMgr>.Inst.GetItemData(_viewMineStatus.mAddItemID);

            _rewardIcon.gameObject.SetActive(checkData != null);

            if (checkData != null)
            {
                _rewardIcon.InitByDataID(_viewMineStatus.mAddItemID);
                _rewardIcon.SetItemCount(_viewMineStatus.mAddItemCount);
            }

            refreshPlundererList();
        }
        catch (System.Exception exception)
        {
            CrashReportToolWrapper.LogHandledException(exception);
            return false;
        }
        return true;
    }

    /// <summary>
    /// Drives the countdown and the server polling. It does nothing once the mine is complete, and
    /// a failed poll disables the component until Init turns it back on.
    /// </summary>
    private void Update()
    {
        if (_mineInfo.mMineType == (byte)MINE_TYPE.OPERATION_COMPLETE) // 완료이면 업데이트 할 필요 없음.
            return;

        if (_remainTime > 0)
        {
            _remainTime -= RealTime.deltaTime;
            refreshRemainTime();

            // For example, 3660.5 % 60 is 0.5, so a poll fires. Every frame inside that one-second
            // window polls, and each poll resets _remainTime from the reply.
            if (_remainTime % 60f <= 1) // 실시간 갱신은 안되서, 근似값으로 처리 함.
            {
                if (refreshMineStatus())
                    refreshPlundererList();
                else
                    enabled = false;
            }
        }
        else
        {
            // Once time has run out the server is asked every frame; a reply with no time left
            // marks the mine complete, which ends polling on the next Update.
            if (refreshMineStatus())
                refreshPlundererList();
            else
                enabled = false;
        }
    }

    /// <summary>
    /// Fetches the mine's status into _viewMineStatus and redraws the status, gold and ruby labels.
    /// It returns false after showing a disconnect box when there is no reply, or a server error
    /// box when the result is not SUCCESS.
    /// </summary>
    private bool refreshMineStatus()
    {
        _viewMineStatus = NetModule.Mine_ViewStatusInfo(_mineInfo.mMineIdx);

        if (_viewMineStatus == null)
        {
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
            return false;
        }

        if (_viewMineStatus.mResult != (ushort)ERROR.SUCCESS)
        {
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(_viewMineStatus.mResult);
            return false;
        }

        // The server's remaining time replaces the local countdown, which corrects any drift since
        // the last poll.
        _remainTime = _viewMineStatus.mRemainTime;

        if (_remainTime <= 0)
        {
            _mineInfo.mMineType = (byte)MINE_TYPE.OPERATION_COMPLETE; // 남은 시간이 없는데 이상태일수는 서버때문에 강제 로컬 셋팅.

            // Clears the time label, since refreshRemainTime shows nothing for zero or less.
            refreshRemainTime();
        }

        // A digging mine gets string 112436 as its status; every other type, including a completed
        // one, gets 112421.
        _lblStatus.text = Singleton<DataMgr>.Inst.GetStringNameData(_mineInfo.mMineType == (byte)MINE_TYPE.DIG ? 112436 : 112421);

        if (_mineInfo.mMineType == (byte)MINE_TYPE.DIG)
        {
            // While digging, each label pairs the amount dug so far with a second value: the mine
            // data's Gold times 12 for gold, and its Ruby as it stands. Both use thousands
            // separators, so a Gold of 1000 shows as 12,000.
            _lblGold.text = string.Format(
                Singleton<DataMgr>.Inst.GetStringNameData(112415), _viewMineStatus.mDiggingGold.ToString("#,0"), (_mineData.Gold * 12).ToString("#,0"));
            _lblRuby.text = string.Format(
                Singleton<DataMgr>.Inst.GetStringNameData(112416), _viewMineStatus.mDiggingRuby.ToString("#,0"), _mineData.Ruby.ToString("#,0"));
        }
        else if (_mineInfo.mMineType == (byte)MINE_TYPE.OPERATION_COMPLETE)
        {
            // A completed mine shows only the dug amounts; other types leave both labels
            // untouched.
            _lblGold.text = _viewMineStatus.mDiggingGold.ToString("#,0");
            _lblRuby.text = _viewMineStatus.mDiggingRuby.ToString("#,0");
        }

        return true;
    }

    /// <summary>
    /// Hides the defender card; showDefenseUser turns it back on.
    /// </summary>
    private void clearDefenseUser()
    {
        _grpDefenseUser.SetActive(false);
    }

    /// <summary>
    /// Fills the defender card: badge frame, character portrait, a level text with an empty name
    /// part, then the nickname, attack and armor on their own labels.
    /// </summary>
    private void showDefenseUser(int charID, int badgeID, int level, string nickName, int attack, int armor)
    {
        _grpDefenseUser.gameObject.SetActive(true);
        GameUIMgr.SetFrameAndFace(badgeID, ref _sprDefenseUserFrame);
        ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetImageByCharacterID(ref _sprDefenseUserImg, charID);
        _lblDefenseUserLv.text = ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetStringUserInfoByLevel("Lv.", level.ToString(), string.Empty);
        _lblDefenseUserName.text = nickName;
        _lblDefenseUserAttack.text = attack.ToString();
        _lblDefenseUserArmor.text = armor.ToString();
    }

    /// <summary>
    /// Rebuilds the plunderer rows from the latest status reply, then gives the recycle panel the
    /// row count and delegatePlundererInfo as its fill callback.
    /// </summary>
    private void refreshPlundererList()
    {
        _listPlunderer.Clear();

        PCData pcData = null;
        for (int i = 0; i < _viewMineStatus.mlistPlunderMineUser.Count; i++)
        {
            HunterDetailInfo hdInfo = new HunterDetailInfo();
            hdInfo.Info = new masquerade_netmodule.UserInfo();
            hdInfo.Info.mUserIdx = _viewMineStatus.mlistPlunderMineUser[i].mUserIdx;
            hdInfo.Info.mUsingCharacterID = _viewMineStatus.mlistPlunderMineUser[i].mUsingCharacterID;
            hdInfo.Info.mMetaData = 0;
            hdInfo.Info.mLevel = _viewMineStatus.mlistPlunderMineUser[i].mLevel;
            hdInfo.Info.mNickname = _viewMineStatus.mlistPlunderMineUser[i].mNickname;
            // The character class comes from the PC data for the plunderer's current character ID.
            pcData = Singleton<DataMgr>.Inst.GetPCData(hdInfo.Info.mUsingCharacterID);
            hdInfo.CharClass = pcData.CharacterClass;
            hdInfo.IsSelect = false;
            hdInfo.UserStatus = 0;
            // BattleResult and PastTime are carried through to the row, where a BattleResult of 1
            // shows a win.
            hdInfo.BattleResult = _viewMineStatus.mlistPlunderMineUser[i].mWinLose;
            hdInfo.PastTime = _viewMineStatus.mlistPlunderMineUser[i].mPastTime;
            hdInfo.mRemainRestTime = 0f;

            _listPlunderer.Add(hdInfo);
        }
        _dragPanelFriendList.Init(_listPlunderer.Count, delegatePlundererInfo);

        // The empty-list message shows only when the reply had no plunderers.
        _lblListEmptyMsg.gameObject.SetActive(_listPlunderer.Count <= 0);
    }

    /// <summary>
    /// Fills one recycled row for a slot. The row is hidden first, so an out-of-range slot, a row
    /// without UIScrollMineUserInfo or a failed InitAsPlunder leaves it hidden.
    /// </summary>
    private void delegatePlundererInfo(UIListItem item, int slotIndex)
    {
        item.Target.SetActive(false);

        if (slotIndex < 0 || slotIndex >= _listPlunderer.Count)
            return;

        UIScrollMineUserInfo scroll = item.Target.GetComponent<UIScrollMineUserInfo>();
        if (scroll == null)
            return;

        // This popup's GameObject becomes the row's parent UI, which receives the row's
        // SendMessage clicks.
        bool resultOK = scroll.InitAsPlunder(base.gameObject,
            _listPlunderer[slotIndex].CharClass,
            _listPlunderer[slotIndex].Info.mBadgeID,
            _listPlunderer[slotIndex].Info.mNickname,
            _listPlunderer[slotIndex].Info.mLevel,
            _listPlunderer[slotIndex].BattleResult,
            _listPlunderer[slotIndex].PastTime);

        if (resultOK == false)
            return;

        item.Target.SetActive(true);
    }

    /// <summary>
    /// Shows whole hours from one hour up and whole minutes below that, both rounded up. For
    /// example, 5400 seconds gives 2 with string 112417, 90 seconds gives 2 with 112418, and 0.3
    /// seconds gives 1. Zero or less clears the label.
    /// </summary>
    private void refreshRemainTime()
    {
        if (_remainTime > 0)
        {
            if (_remainTime >= 3600)
            {
                _lblConsumeTime.text = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(112417), 
                    (int)System.Math.Ceiling(_remainTime/3600f));
            }
            else
            {
                int timePerMin = Mathf.Max(1,(int)System.Math.Ceiling(_remainTime / 60));
                _lblConsumeTime.text = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(112418), timePerMin);
            }
        }
        else
        {
            _lblConsumeTime.text = string.Empty;
        }
    }

	// 보상 팝업
	public void OnClick_OK()
    {
        // Returns at once while the inventory check reports full, for digging and completed mines
        // alike.
        if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().CheckInventoryFull() == true)
            return;

        // A mine that is still digging has nothing to claim, so OK only closes the popup.
        if (_mineInfo.mMineType == (byte)MINE_TYPE.DIG)
        {
            MonoBehaviourSingleton<LobbyMgr>.Inst.CloseUIPopup(this);
        }
        else if (_mineInfo.mMineType == (byte)MINE_TYPE.OPERATION_COMPLETE) // 보셜과 골드를 수행
        {
            if (_isOnClick_OK == true)
                return;

            _isOnClick_OK = true;
            Res_Mine_DigEnd recvData = NetModule.Mine_DigEnd(_mineInfo.mMineIdx);
            _isOnClick_OK = false;

            // A null reply shows the disconnect box and an unsuccessful result shows the server
            // error box; in both cases the popup stays open.
            if (recvData == null)
            {
                ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
                return;
            }

            if (recvData.mResult != (ushort)ERROR.SUCCESS)
            {
                ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(recvData.mResult);
                return;
            }

            // On success, the server's remaining ruby and gold overwrite the local totals, and the
            // granted equipment and items are added to the inventory.
            ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Ruby = recvData.mRemainRuby;
            ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Gold = recvData.mRemainGold;

            ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().AddListItem(
                recvData.mItemVersion,
                recvData.mListAddItem_Equip,
                recvData.mListAddItem,
                recvData.mNewMask);

            // After closing, the mine list popup is told to refresh if it is there, and this
            // mine's badge key is removed from PlayerPrefs.
            MonoBehaviourSingleton<LobbyMgr>.Inst.CloseUIPopup(this);
            MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPopup("UIPopupMine", "refreshMineList", SendMessageOptions.DontRequireReceiver);
            PlayerPrefs.DeleteKey("UIMineBadge_" + _mineInfo.mMineIdx);
        }
    }
}
