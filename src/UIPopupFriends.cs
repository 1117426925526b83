/*
 * Runs a friends popup with three tabs: game friends, incoming requests with recommended or
 * searched users, and SNS invites through Hive or Facebook. Each tab handler switches panels and
 * loads data with NetModule calls that return their response directly. It wraps the results in
 * FriendDetailInfo lists and feeds recycle panels, whose item delegates draw rows by index. Row
 * widgets call the public Scroll_Event methods, which store the row index in a shared field, ask
 * for confirmation and apply the server result to the cached lists. Badge state is read from and
 * written to UIBadgeMgr and sent to the city menu page. Init must run first because it resets the
 * refresh flags and chooses the opening tab.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
#region QUEST SYSTEM
#endregion
using System.Xml.Serialization;

public class UIPopupFriends : BasePopup
{
    [SerializeField] private UIDraggableRecyclePanel	_dragPanelGameFriends;		// 게임 친구 목록
    [SerializeField] private UIDraggableRecyclePanel	_dragPanelReqFriends;		// 친구 요청 리스트
    [SerializeField] private UIDraggableRecyclePanel	_dragPanelPromoteFriends;	// 친구 추천 및 검색 리스트

    [SerializeField] private GameObject	_goFriendGame;		// 게임 친구 목록 뱃지
    [SerializeField] private GameObject	_goFriendAdd;		// 친구 추가 뱃지
    [SerializeField] private GameObject _goFriendSNS;       // HIVE Friend Badge

    /// <summary>
    /// Holds the tab on screen. Each tab handler returns at once when this already equals its own
    /// tab, so code that wants a tab rebuilt sets it to None first, as Init does.
    /// </summary>
    private TabType	_curTabType;		// 탭 구분용

    [SerializeField] private UIPanel	_panelGameFriends;	// 게임 친구 목록
    [SerializeField] private UIPanel	_panelSNSFriends;	// SNS 친구 목록
    [SerializeField] private UIPanel	_panelAddFriends;	// 친구 추가 및 검색 목록

    /// <summary>
    /// This is only a default; Init overwrites it from the GAMEFRIEND_MAXLIMIT formula. Row
    /// delegates compare it with the game friend count to tell each row whether one more friend
    /// still fits.
    /// </summary>
    private int _maxCountGameFriends = 50;			// 최대 게임 친구 목록수

    /// <summary>
    /// Both the game-friend tab and the add-friend tab use this popup. Each tab re-initialises it
    /// with its own saved index and default sort type, so its current selection belongs to the
    /// visible tab.
    /// </summary>
    [SerializeField] private NSFriendSortType _sortTypePopupList;

    [SerializeField] private UILabel	_totalCount;		// 현재 / 최대 게임 친구 목록 수
    private List<FriendDetailInfo> _listGameFriends;		// 게임 친구 목록
    private List<FriendDetailInfo> _listReqFriends;			// 친구 요청 리스트
    /// <summary>
    /// Unlike the other two lists, this one is created at construction. Init calls
    /// refreshPromoteFriendList before any tab opens, and that method clears, fills and sorts this
    /// list without a null check.
    /// </summary>
    private List<FriendDetailInfo> _listPromoteFriends = new List<FriendDetailInfo>();	// 친구 추천 및 검색 리스트

    [SerializeField] private UILabel	_warningMsg;		// 알림 텍스트
    [SerializeField] private UIButton	_btnSendGiftToAll;		// 전체 우정 포인트 보내기 버튼
    [SerializeField] private UISprite _sprSendGiftToAll_lock; //< 전체 우정 포인트 Lock Sprite
    [SerializeField] private NSLabel	_labelPromoteFriend;	// 친구 이름 검색 or 추천 친구 출력용 변수

    [SerializeField] private UIInput	_inputSearch;			// 이름 검색 Input

    [SerializeField] private UILabel _lblFrendPoint; //< 프렌드 포인트 Label

    /// <summary>
    /// When true, the next visit to the game friend tab reloads the list from the server. Init sets
    /// it, the game tab clears it after reloading, and accepting a request sets it again.
    /// </summary>
    private bool _isNeedRefreshGameFriendlist = false;

    /// <summary>
    /// Guards OnClick_Exit so that a call made while it is already running returns at once.
    /// </summary>
    private bool _isOnClick_Exit = false;
    /// <summary>
    /// The confirm flows (send gift, delete, accept, deny, add) store a row index here before
    /// opening a message box, and the box's result callback reads it back. All these flows share
    /// this one slot, so it holds whichever index was stored last.
    /// </summary>
    private int _savedFriendIndex = -1;
    /// <summary>
    /// Set while OnClick_GameFriend rebuilds the tab, so that a repeated or nested call returns
    /// early.
    /// </summary>
    private bool _isRefreshFriendList = false;
    private bool _isOnClick_AddFriend = false;
    /// <summary>
    /// Set while refreshPromoteFriendList runs. Every exit path of that method clears it again.
    /// </summary>
    private bool _isRefreshPromoteFriendList = false;
    /// <summary>
    /// Time.time of the last recommended-list request, or -1 when none has been made since Init.
    /// refreshPromoteFriendList uses it to space refreshes apart.
    /// </summary>
    private float _lastRefreshTime = -1f;

    // HIVE ////////////////////
    [SerializeField] private GameObject _goHive;
    [SerializeField] private UIDraggableRecyclePanel _dragPanelHiveRewardList;
    [SerializeField] private UIDraggableRecyclePanel _dragPanelHiveFriendList;
    [SerializeField] private UILabel _lblHiveInviteAccumulate;
    [SerializeField] private UILabel _lblHiveInviteDailyLimit;

    [SerializeField] private GameObject _goHiveLogin;
    [SerializeField] private GameObject _goHiveNoneFriend;
    [SerializeField] private GameObject _goHiveFriendList;

    /// <summary>
    /// Reward rows shown in the Hive reward panel. They are copied from _listInviteRewardByHive and
    /// rebuilt only while this list is null or empty.
    /// </summary>
    private List<InviteRewardData> _listFriendInviteRewardHive;

    /// <summary>
    /// Hive invite reward table from DataMgr. It is loaded lazily by the Hive tab or by the invite
    /// handler, whichever runs first.
    /// </summary>
    private List<InviteRewardData> _listInviteRewardByHive;
    /// <summary>
    /// Number of users invited through Hive, as last reported by the server. A reward row counts as
    /// reached when its Accumulate_count is at most this value.
    /// </summary>
    private int _countInviteByHive = 0;
    /// <summary>
    /// Server response cached on the first non-guest visit to the Hive tab. Later visits reuse it,
    /// and a successful invite updates its count and list in place.
    /// </summary>
    private masquerade_netmodule.Res_SNS_Hive_GetInvitedUserList _hiveInvitedUserList = null;

    /// <summary>
    /// Handle of the running profile-image coroutine. It lets that coroutine be stopped before a
    /// new one starts and when the popup is disabled.
    /// </summary>
    private IEnumerator _iEnumeratorShowProfileImage = null;

    // facebook //
    [SerializeField] private GameObject _goTabFaceBook;
    [SerializeField] private GameObject _goFaceBook;
    [SerializeField] private UIDraggableRecyclePanel _dragPanelFaceBookRewardList;

    [SerializeField] private GameObject _goFaceBookLogin;
    [SerializeField] private GameObject _goFaceBookFriendInvite;
    [SerializeField] private UILabel _lblFaceBookInviteAccumulate;
    [SerializeField] private UILabel[] _lblLoginRewardTitle;
    [SerializeField] private UILabel[] _lblLoginRewardDesc;
    [SerializeField] private GameObject[] _goParentRewardItem;

    private List<InviteRewardData> _listFriendInviteRewardFaceBook;
    /// <summary>
    /// Icon widgets for the two Facebook reward slots. The array is created with length 2 on first
    /// use, and each element is passed by reference so GlobalFunction.ShowRewardItem can fill it.
    /// </summary>
    private UIGameItemSimpleIconInfo[] _listRewardItem;

    /// <summary>
    /// The SNS sub-tab chosen last. OnClick_SNSFriend reopens the Hive sub-tab while this holds the
    /// default value and the Facebook sub-tab otherwise.
    /// </summary>
    private SNSTYPE _curSNSType;
    /// <summary>
    /// Cached Facebook login reward. A Reward_Amount of zero means it has not been found yet, which
    /// makes showFacebookLoginReward search the achievement table again.
    /// </summary>
    private AchievementData.REWARDGROUP _faceBookLoginReward;
    /// <summary>
    /// First entry of the Facebook invite reward table. It is cached so that the second reward slot
    /// is filled only once.
    /// </summary>
    private InviteRewardData _faceBookInviteRewardOfFst;

    /// <summary>
    /// Runs when the popup is destroyed. It clears the serialized references, every element of the
    /// arrays and lists the popup fills, and the cached Hive response, checking each array or list
    /// for null before walking it.
    /// </summary>
    void OnDestroy()
    {
        _dragPanelGameFriends = null;
        _dragPanelReqFriends = null;
        _dragPanelPromoteFriends = null;
        _goFriendGame = null;
        _goFriendAdd = null;
        _goFriendSNS = null;
        _panelGameFriends = null;
        _panelSNSFriends = null;
        _panelAddFriends = null;
        _sortTypePopupList = null;
        _totalCount = null;
        _warningMsg = null;
        _btnSendGiftToAll = null;
        _sprSendGiftToAll_lock = null;
        _labelPromoteFriend = null;
        _inputSearch = null;
        _lblFrendPoint = null;
        _goHive = null;
        _dragPanelHiveRewardList= null;
        _dragPanelHiveFriendList = null;
        _lblHiveInviteAccumulate = null;
        _lblHiveInviteDailyLimit = null;
        _goHiveLogin = null;
        _goHiveNoneFriend = null;
        _goHiveFriendList = null;
        _goFaceBook = null;
        _dragPanelFaceBookRewardList = null;
        _goFaceBookLogin = null;
        _goFaceBookFriendInvite = null;
        _lblFaceBookInviteAccumulate = null;

        if (_lblLoginRewardTitle != null) {
            for (int i=0; i<_lblLoginRewardTitle.Length; ++i) {
                _lblLoginRewardTitle[i] = null;
            }
        }
        _lblLoginRewardTitle = null;

        if (_lblLoginRewardDesc != null) {
            for (int i=0; i<_lblLoginRewardDesc.Length; ++i) {
                _lblLoginRewardDesc[i] = null;
            }
        }
        _lblLoginRewardDesc = null;

        if (_goParentRewardItem != null) {
            for (int i=0; i<_goParentRewardItem.Length; ++i) {
                _goParentRewardItem[i] = null;
            }
        }
        _goParentRewardItem = null;

        if (_listRewardItem != null) {
            for (int i=0; i<_listRewardItem.Length; ++i) {
                _listRewardItem[i] = null;
            }
        }
        _listRewardItem = null;

        if (_listFriendInviteRewardHive != null) {
            for (int i=0; i<_listFriendInviteRewardHive.Count; ++i) {
                _listFriendInviteRewardHive[i] = null;
            }
        }
        _listFriendInviteRewardHive = null;

        if (_listFriendInviteRewardFaceBook != null) {
            for (int i=0; i<_listFriendInviteRewardFaceBook.Count; ++i) {
                _listFriendInviteRewardFaceBook[i] = null;
            }
        }
        _listFriendInviteRewardFaceBook = null;

        _hiveInvitedUserList = null;

        if (_listGameFriends != null) {
            for (int i=0; i<_listGameFriends.Count; ++i) {
                _listGameFriends[i] = null;
            }
        }
        _listGameFriends = null;

        if (_listReqFriends != null) {
            for (int i=0; i<_listReqFriends.Count; ++i) {
                _listReqFriends[i] = null;
            }
        }
        _listReqFriends= null;

        if (_listPromoteFriends != null) {
            for (int i=0; i<_listPromoteFriends.Count; ++i) {
                _listPromoteFriends[i] = null;
            }
        }
        _listPromoteFriends = null;
    }

    #region BasePopup_Method

    /// <summary>
    /// Runs base setup, reads the friend limit, makes the next game tab visit reload, clears the
    /// recommend throttle and loads recommendations. It then reopens the tab held in _curTabType,
    /// or game friends when that is None. Any exception is reported through CrashReportToolWrapper
    /// and makes the result false; true is returned only when every step finishes.
    /// </summary>
    public override bool Init(params object[] paramList)
    {
        base.Init(paramList);

        try
        {
            // The SNS badge object is switched on every time the popup opens. No code in this
            // class switches it off.
            _goFriendSNS.gameObject.SetActive(true);

            // The cast truncates the formula value to an int, so 50.9 would become 50.
            _maxCountGameFriends = (int)Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.GAMEFRIEND_MAXLIMIT);

            _isNeedRefreshGameFriendlist = true;

            // Resetting to -1 means the interval check inside refreshPromoteFriendList never
            // blocks the request made just below.
            _lastRefreshTime = -1f;

            refreshPromoteFriendList();

            // 시작시 TAB_NONE 으로 설정하는 이유는 각 tab별 오픈시 On/Off 동작함수에 필터형식으로 되어 있기 때문
            switch (_curTabType)
            {
                // None falls through to the game friend tab. A value left from an earlier tab is
                // reset to None so that the matching handler does not return early.
                case TabType.None:
                case TabType.TAB_GAMEFRIENDS:
                    _curTabType = TabType.None;
                    OnClick_GameFriend();
                    break;
                case TabType.TAB_SNSFRIENDS:
                    _curTabType = TabType.None;
                    OnClick_SNSFriend();
                    break;
                case TabType.TAB_ADDFRIENDS:
                    _curTabType = TabType.None;
                    OnClick_AddFriend();
                    break;
            }

            // 그외 badge 체크할것들... 친구요청 여부, 선물 수령여부 등
            checkBadgeByTabBtn();

            return true;
        }
        catch (System.Exception e)
        {
            CrashReportToolWrapper.LogHandledException(e);
        }

        return false;
    }

    #endregion BasePopup_Method

    #region PopupEvent

    /// <summary>
    /// After the base close, the badges of the tab still on screen are marked as seen. This is
    /// needed because the tab-switch handlers, which normally do it, never run for the last tab
    /// shown. The combined result of checkBadgeByTabBtn is then sent to the UICityMenu page.
    /// </summary>
    public override void OnClick_Exit()
    {
        if (_isOnClick_Exit == true)
        {
            return;
        }
        _isOnClick_Exit = true;

        base.OnClick_Exit();

        // 팝업을 닫을때 맨 처음 tab이 친구목록/친구추가면 on된 사항을 off로 바꿔주거나
        // 열어본 것으로 간주하여 badge 상태를 끄는 처리
        if (_curTabType == TabType.TAB_GAMEFRIENDS)
        {
            offBtnFriendGameBadge();
        }

        if (_curTabType == TabType.TAB_ADDFRIENDS)
        {
            offBtnFriendAddBadge();
        }

        MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPage("UICityMenu", "onSetFriendsBadge", checkBadgeByTabBtn());

        _isOnClick_Exit = false;
    }
    #endregion PopupEvent

    #region TabEvent

    /// <summary>
    /// Reloads the game friend list only when _isNeedRefreshGameFriendlist is set. It then switches
    /// panels, sets the empty-list warning and the gift-to-all lock, and restores the saved sort,
    /// which also rebuilds the panel. Leaving the add tab turns its badges off first, because those
    /// rows were on screen.
    /// </summary>
    public void OnClick_GameFriend()
    {
        // 현재 tab type 및 2중 입력 방지
        if (_curTabType == TabType.TAB_GAMEFRIENDS)
        {
            return;
        }

        if (_isRefreshFriendList == true)
        {
            return;
        }
        _isRefreshFriendList = true;

        if (_curTabType == TabType.TAB_ADDFRIENDS)
        {
            // 친구추가 목록을 보던 상태면 뱃지를 끄는 처리
            offBtnFriendAddBadge();
        }

        _curTabType = TabType.TAB_GAMEFRIENDS;

        // 최초 클릭시 리프레쉬 해줌 각 영역 tab변경시 변경되는 부분이 있기 때문에 맨 처음에 무조건 체크해주는 형태로
        if (_isNeedRefreshGameFriendlist == true)
        {
            refreshFriendList();
            _isNeedRefreshGameFriendlist = false;
        }

        // 게임 친구 목록 활성화 여부
        _panelGameFriends.gameObject.SetActive(true);
        _panelSNSFriends.gameObject.SetActive(false);
        _panelAddFriends.gameObject.SetActive(false);

        // 알림 텍스트 활성화 여부
        _warningMsg.gameObject.SetActive(_listGameFriends.Count <= 0);

        // 우정포인트 버튼 Lock 여부
        if ((_listGameFriends != null) && (_listGameFriends.Find(data => data.IsSendGift == true) == null))
        {
            // Reached when no friend can receive a gift, including when the list is empty. The
            // same lock toggle runs again after each gift and each removal.
            _btnSendGiftToAll.enabled = false;
            _sprSendGiftToAll_lock.enabled = true;
        }
        else
        {
            _btnSendGiftToAll.enabled = true;
            _sprSendGiftToAll_lock.enabled = false;
        }

        // Each tab saves its chosen sort index in PlayerPrefs under its own key and restores it
        // here when the tab opens. 0 is used when nothing was saved.
        int savedSortType = PlayerPrefs.GetInt("friend_sortyType", 0);
        _sortTypePopupList.Init(savedSortType, SORT_TYPE.Attack_Ascending);
        // Called directly to apply the restored sort. This also rebuilds the recycle panel and
        // scrolls it back to the first row.
        OnClick_FriendSortType();

        _isRefreshFriendList = false;

        // Shows the current points and GlobalConst.FRIENDSHIPPOINT_MAX, both formatted with "#,0",
        // which adds thousands separators: 1234 becomes "1,234".
        _lblFrendPoint.text = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(111172), ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.FriendPoint.ToString("#,0"), GlobalConst.FRIENDSHIPPOINT_MAX.ToString("#,0"));
    }

    /// <summary>
    /// Shows the Facebook sub-tab button only when the ENABLE_FACEBOOKTAB formula equals 1. The
    /// formula is read again on every click, even when this tab is already open. Leaving either of
    /// the other tabs marks its badges as seen before the SNS panel appears.
    /// </summary>
    public void OnClick_SNSFriend()
    {
        _goTabFaceBook.SetActive((int)Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.ENABLE_FACEBOOKTAB) == 1);

        // 현재 tab type 및 2중 입력 방지
        if (_curTabType == TabType.TAB_SNSFRIENDS)
        {
            return;
        }

        if (_curTabType == TabType.TAB_GAMEFRIENDS)
        {
            // 친구 목록을 보던 상태였으면 뱃지를 끄는 처리
            offBtnFriendGameBadge();
        }

        if (_curTabType == TabType.TAB_ADDFRIENDS)
        {
            // 친구추가 목록을 보던 상태면 뱃지를 끄는 처리
            offBtnFriendAddBadge();
        }

        _curTabType = TabType.TAB_SNSFRIENDS;

        // 게임 친구 목록 활성화 여부
        _panelGameFriends.gameObject.SetActive(false);
        _panelSNSFriends.gameObject.SetActive(true);
        _panelAddFriends.gameObject.SetActive(false);

        if (_curSNSType == default(SNSTYPE)) {
            OnClick_SNS_HiveTab();
        }
        else {
            OnClick_SNS_FaceBookTab();
        }
    }

    /// <summary>
    /// Panels switch before the reentrancy guard, so a blocked repeat call still leaves the add
    /// panel visible. The request list is reloaded from the server each time this tab is entered.
    /// The recommendation list keeps whatever Init, the last search or the last refresh put there.
    /// </summary>
    public void OnClick_AddFriend()
    {
        // 현재 tab type 및 2중 입력 방지
        if (_curTabType == TabType.TAB_ADDFRIENDS)
        {
            return;
        }

        if (_curTabType == TabType.TAB_GAMEFRIENDS)
        {
            // 친구 목록을 보던 상태였으면 뱃지를 끄는 처리
            offBtnFriendGameBadge();
        }

        _curTabType = TabType.TAB_ADDFRIENDS;

        // 게임 친구 목록 활성화 여부
        _panelGameFriends.gameObject.SetActive(false);
        _panelSNSFriends.gameObject.SetActive(false);
        _panelAddFriends.gameObject.SetActive(true);

        // 2중 입력 방지
        if (_isOnClick_AddFriend == true)
        {
            return;
        }
        _isOnClick_AddFriend = true;

        refreshReqFriendList();
        _isOnClick_AddFriend = false;

        // _listReqFriends cannot be null here. refreshReqFriendList creates it before its server
        // call, even when that call then fails.
        _dragPanelReqFriends.Init(_listReqFriends.Count, delegate_ReqFriends);

        // Same persistence pattern as the game tab, but under the add-friend key and with
        // MetaInfo_Ascending as the default sort.
        int savedSortType = PlayerPrefs.GetInt("addFriend_sortyType", 0);
        _sortTypePopupList.Init(savedSortType, SORT_TYPE.MetaInfo_Ascending);
        OnClick_FriendSortType();
    }
    #endregion TabEvent

    #region onEvent

    // 전체 우정 포인트 보내기 버튼 이벤트 처리
    public void OnClick_SendGiftToAll()
    {
        // Nothing is sent here; resultSendGiftToAllMsgBox does the sending once the user answers
        // the box.
        ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox(Singleton<DataMgr>.Inst.GetStringNameData(111110), MODAL_TYPE.OKCANCEL, resultSendGiftToAllMsgBox);
    }

    /// <summary>
    /// On OK, collects the friends whose IsSendGift is set and sends one request for all of them.
    /// The cap check adds one FRIEND_SENDER_FRIENDSHIPPOINT per recipient to the current points.
    /// Example: with 990 points, three recipients, 10 per recipient and a maximum of 1000, 990 + 30
    /// = 1020 exceeds the maximum and nothing is sent. On success the server's remaining points
    /// replace the local value, the flags are cleared and the panel is rebuilt.
    /// </summary>
    private void resultSendGiftToAllMsgBox(MSGBOX_RESULT result)
    {
        if (result == MSGBOX_RESULT.OK)
        {
            // 선물할 우정 포인트를 가진 리스트 탐색
            List<FriendDetailInfo> selectedList = _listGameFriends.FindAll(data => data.IsSendGift == true);
            // FindAll returns an empty list, not null, so an answer with nobody to gift stops
            // here.
            if ((selectedList == null) || (selectedList.Count <= 0))
            {
                return;
            }

            // 선물한 사람들에게 추가 우정포인트를 받을 우정포인트 한계치 계산
            if (GlobalConst.FRIENDSHIPPOINT_MAX < (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.FriendPoint + (selectedList.Count * Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.FRIEND_SENDER_FRIENDSHIPPOINT))))
            {
                ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox(Singleton<DataMgr>.Inst.GetStringNameData(111142), MODAL_TYPE.OK, null);
                return;
            }

            // 선물하기 목록
            masquerade_netmodule.Req_Friend_GiveGift req = new masquerade_netmodule.Req_Friend_GiveGift();
            for (int j = 0; j < selectedList.Count; ++j)
            {
                req.mGiveGiftUserList.Add(selectedList[j].Info.mUserIdx);
            }
            masquerade_netmodule.Res_Friend_GiveGift res = NetModule.Friend_GiveGift(req);
            if (res == null)
            {
                ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
                return;
            }
            else if (res.mResult != masquerade_netmodule.ERROR.SUCCESS)
            {
                ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(res.mResult);
                return;
            }

            // 선물하기를 성공하면
            // 차감된 우정포인트 적용
            ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.FriendPoint = res.mRemainFP;

            // Clearing every flag is the same as clearing the selected ones, because the batch
            // held exactly the friends whose flag was set.
            for (int i = 0; i < _listGameFriends.Count; ++i)
            {
                _listGameFriends[i].IsSendGift = false;
            }

            // 기능 막기
            if ((_listGameFriends != null) && (_listGameFriends.Find(data => data.IsSendGift == true) == null))
            {
                _btnSendGiftToAll.enabled = false;
                _sprSendGiftToAll_lock.enabled = true;
            }
            else
            {
                _btnSendGiftToAll.enabled = true;
                _sprSendGiftToAll_lock.enabled = false;
            }

            // Re-initialising the panel redraws every row with its cleared gift flag.
            _dragPanelGameFriends.Init(_listGameFriends.Count, delegate_GameFriends);
        }
    }

    // 친구리스트 나열 순서 변경
	public void OnClick_FriendSortType()
    {
        // Does nothing while the sort popup has no entries. On the game tab it saves the chosen
        // index, then sorts and redraws the friend list. On the add tab it saves under the other
        // key and sorts both the recommendation list and the request list, scrolling each panel
        // back to its first row. Any other tab only passes the empty check.
        if(_sortTypePopupList.itemData.Count <= 0)
        {
            return;
        }

        if (_curTabType == TabType.TAB_GAMEFRIENDS)
        {
            PlayerPrefs.SetInt("friend_sortyType", _sortTypePopupList.CurIndex);

            // 정렬
            calculateSort(_sortTypePopupList.GetCurSortType(), ref _listGameFriends);

            _dragPanelGameFriends.Init(_listGameFriends.Count, delegate_GameFriends);
            _dragPanelGameFriends.ViewItemByIndex(0);
            _dragPanelGameFriends.Refresh();
        }
        else if (_curTabType == TabType.TAB_ADDFRIENDS)
        {
            PlayerPrefs.SetInt("addFriend_sortyType", _sortTypePopupList.CurIndex);

            // 정렬
            calculateSort(_sortTypePopupList.GetCurSortType(), ref _listPromoteFriends);

            _dragPanelPromoteFriends.Init(_listPromoteFriends.Count, delegate_PromoteFriends);
            _dragPanelPromoteFriends.ViewItemByIndex(0);

            // 정렬
            calculateSort(_sortTypePopupList.GetCurSortType(), ref _listReqFriends);

            _dragPanelReqFriends.Init(_listReqFriends.Count, delegate_ReqFriends);
            _dragPanelReqFriends.ViewItemByIndex(0);
        }
	}

    /// <summary>
    /// Sorts the list in place by one field of its UserInfo, ascending or descending; equal values
    /// compare as 0. List.Sort is not stable, so rows with equal values may swap between sorts.
    /// Sort types with no case here, such as MetaInfo_Ascending, leave the list unchanged. The ref
    /// parameter is only read and never reassigned.
    /// </summary>
    private void calculateSort(SORT_TYPE sortType, ref List<FriendDetailInfo> list)
    {
        #region SortFunction
        switch (sortType)
        {
            case SORT_TYPE.Attack_Ascending:
                // Ascending compare example: for a with attack 300 and b with 120 it returns 1, so
                // the 120 row comes first.
                list.Sort((FriendDetailInfo a, FriendDetailInfo b) =>
                {
                    if (a.Info.mAttack < b.Info.mAttack)
                    {
                        return -1;
                    }
                    if (a.Info.mAttack == b.Info.mAttack)
                    {
                        return 0;
                    }

                    return 1;
                });
                break;
            case SORT_TYPE.Attack_Descending:
                list.Sort((FriendDetailInfo a, FriendDetailInfo b) =>
                {
                    if (a.Info.mAttack > b.Info.mAttack)
                    {
                        return -1;
                    }
                    if (a.Info.mAttack == b.Info.mAttack)
                    {
                        return 0;
                    }

                    return 1;
                });
                break;
            case SORT_TYPE.Armor_Ascending:
                list.Sort((FriendDetailInfo a, FriendDetailInfo b) =>
                {
                    if (a.Info.mArmor < b.Info.mArmor)
                    {
                        return -1;
                    }
                    if (a.Info.mArmor == b.Info.mArmor)
                    {
                        return 0;
                    }

                    return 1;
                });
                break;
            case SORT_TYPE.Armor_Descending:
                list.Sort((FriendDetailInfo a, FriendDetailInfo b) =>
                {
                    if (a.Info.mArmor > b.Info.mArmor)
                    {
                        return -1;
                    }
                    if (a.Info.mArmor == b.Info.mArmor)
                    {
                        return 0;
                    }

                    return 1;
                });
                break;
            case SORT_TYPE.Level_Ascending:
                list.Sort((FriendDetailInfo a, FriendDetailInfo b) =>
                {
                    if (a.Info.mLevel < b.Info.mLevel)
                    {
                        return -1;
                    }
                    if (a.Info.mLevel == b.Info.mLevel)
                    {
                        return 0;
                    }

                    return 1;
                });
                break;
            case SORT_TYPE.Level_Descending:
                list.Sort((FriendDetailInfo a, FriendDetailInfo b) =>
                {
                    if (a.Info.mLevel > b.Info.mLevel)
                    {
                        return -1;
                    }
                    if (a.Info.mLevel == b.Info.mLevel)
                    {
                        return 0;
                    }

                    return 1;
                });
                break;
            // Connection sorts compare mPassConnectTime in the same three-way manner as the stat
            // fields above.
            case SORT_TYPE.Connection_Ascending:
                list.Sort((FriendDetailInfo a, FriendDetailInfo b) =>
                {
                    if (a.Info.mPassConnectTime < b.Info.mPassConnectTime)
                    {
                        return -1;
                    }
                    if (a.Info.mPassConnectTime == b.Info.mPassConnectTime)
                    {
                        return 0;
                    }

                    return 1;
                });
                break;
            case SORT_TYPE.Connection_Descending:
                list.Sort((FriendDetailInfo a, FriendDetailInfo b) =>
                {
                    if (a.Info.mPassConnectTime > b.Info.mPassConnectTime)
                    {
                        return -1;
                    }
                    if (a.Info.mPassConnectTime == b.Info.mPassConnectTime)
                    {
                        return 0;
                    }

                    return 1;
                });
                break;
        }
        #endregion SortFunction
    }
    #endregion onEvent

    #region UI_Input_Field

    /// <summary>
    /// Checks the search text before asking the server. Empty text shows one message and stops. A
    /// length outside 2 to 10 characters shows another, for example "a" (1 character) or an
    /// 11-character name. Accepted text replaces the promote list with the search results and
    /// rebuilds its panel.
    /// </summary>
    public void OnSubmitSearchKey()
    {
        if (string.IsNullOrEmpty(_inputSearch.value))
        {
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox(Singleton<DataMgr>.Inst.GetStringNameData(111140), MODAL_TYPE.OK, null);
            return;
        }

        if ((_inputSearch.value.Length < 2) || (10 < _inputSearch.value.Length))
        {
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox(string.Format(Singleton<DataMgr>.Inst.GetStringNameData(111129), _inputSearch.value), MODAL_TYPE.OK);
            return;
        }

        refreshPromoteFriendList(_inputSearch.value);
        _dragPanelPromoteFriends.Init(_listPromoteFriends.Count, delegate_PromoteFriends);
    }

    /// <summary>
    /// Asks for a fresh recommendation list, subject to the interval check in
    /// refreshPromoteFriendList. The panel is then rebuilt from whatever the list holds, whether or
    /// not the request ran.
    /// </summary>
    public void OnClick_RefreshPromoteFriends()
    {
        refreshPromoteFriendList();
        _dragPanelPromoteFriends.Init(_listPromoteFriends.Count, delegate_PromoteFriends);
    }
    #endregion

    #region RecyclePanel_Method
    /** Recycle panel에서 서버로 부터 친구목록을 얻는 부분
     * 함수의 파라미터로 사용자가 누른 경우를 명시적으로 표시해주기 위함
     * 웹서버 부하를 줄이기 위함
     */
    private void refreshFriendList(bool isUserView = true)
    {
        // The list is cleared before the request, so a failed request leaves the game friend list
        // empty.
        if (_listGameFriends == null)
        {
            _listGameFriends = new List<FriendDetailInfo>();
        }
        _listGameFriends.Clear();

        // 친구 목록 읽어오기
        masquerade_netmodule.Res_Friend_GetLinkList res = NetModule.Friend_GetLinkList();
        if (res == null)
        {
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
            return;
        }
        else if (res.mResult != masquerade_netmodule.ERROR.SUCCESS)
        {
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(res.mResult);
            return;
        }

        PCData pc = null;
        // Builds one FriendDetailInfo per server entry. CharClass comes from the PCData of the
        // character in use when one is found. IsSendGift is true when mPassGiftTime is 0, and
        // IsBadge comes from UIBadgeMgr.
        for (int i = 0; i < res.mListUserInfo.Count; ++i)
        {
            FriendDetailInfo element = new FriendDetailInfo();
            element.Info = res.mListUserInfo[i];

            pc = Singleton<DataMgr>.Inst.GetPCData((int)element.Info.mUsingCharacterID);
            if (pc != null)
            {
                element.CharClass = pc.CharacterClass;
            }

            element.IsSendGift = (res.mListUserInfo[i].mPassGiftTime == 0);

            element.IsBadge = Singleton<UIBadgeMgr>.Inst.IsBadgeGameFriend(element.Info.mUserIdx);

            _listGameFriends.Add(element);
        }

        // Recomputes the tab badges from the fresh IsBadge values and updates the count label.
        checkBadgeByTabBtn();
        updateCountOfFriends();
    }

    /** Recycle panel에서 서버로 부터 친구 요청 리스트를 얻는 부분
     * 함수의 파라미터로 사용자가 누른 경우를 명시적으로 표시해주기 위함
     * 웹서버 부하를 줄이기 위함
     */
    private void refreshReqFriendList(bool isUserView = true )
    {
        // Uses the same clear-then-fetch pattern as refreshFriendList, so a failed request leaves
        // the request list empty.
        if (_listReqFriends == null)
        {
            _listReqFriends = new List<FriendDetailInfo>();
        }
        _listReqFriends.Clear();


        // 친구 요청 목록 읽어오기
        masquerade_netmodule.Res_Friend_GetRequestLinkList res = NetModule.Friend_GetRequestLinkList();
        if (res == null)
        {
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
            return;
        }
        else if (res.mResult != masquerade_netmodule.ERROR.SUCCESS)
        {
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(res.mResult);
            return;
        }

        PCData pc = null;
        for (int i = 0; i < res.mListUserInfo.Count; ++i)
        {
            FriendDetailInfo element = new FriendDetailInfo();
            element.Info = res.mListUserInfo[i];

            pc = Singleton<DataMgr>.Inst.GetPCData((int)element.Info.mUsingCharacterID);
            element.CharClass = pc.CharacterClass;

            element.IsBadge = Singleton<UIBadgeMgr>.Inst.IsBadgeInviteFriend(element.Info.mUserIdx);

            _listReqFriends.Add(element);
        }
        
        checkBadgeByTabBtn();
    }

    // 친구 추천, 친구 이름 검색 목록을 얻는 부분
    private void refreshPromoteFriendList(string searchKey = "")
    {
        // The flag stops a nested call while one is running. A non-empty searchKey searches the
        // server by name; otherwise the recommendation list is requested, at most once per
        // RECOMMENDFRIEND_REFRESHTERM seconds of Time.time. Each early return clears the flag. The
        // list is replaced only when a result arrives, and every path that reaches the end sorts
        // it with the current sort type.
        if (_isRefreshPromoteFriendList == true)
        {
            return;
        }
        _isRefreshPromoteFriendList = true;

        List<masquerade_netmodule.UserInfo> resultList = null;
        if (string.IsNullOrEmpty(searchKey) == false)
        {
            _labelPromoteFriend.text = Singleton<DataMgr>.Inst.GetStringNameData(111122);
            masquerade_netmodule.Res_Friend_SearchUser res = NetModule.Friend_SearchUser(searchKey);
            if (res == null)
            {
                ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
                _isRefreshPromoteFriendList = false;
                return;
            }
            else if (res.mResult != masquerade_netmodule.ERROR.SUCCESS)
            {
                ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(res.mResult);
                _isRefreshPromoteFriendList = false;
                return;
            }

            resultList = res.mListUserInfo;
            // An empty search result shows a message and keeps the previous list rather than
            // clearing it.
            if (resultList.Count <= 0)
            {
                ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox(string.Format(Singleton<DataMgr>.Inst.GetStringNameData(111128), _inputSearch.value), MODAL_TYPE.OK);
                _isRefreshPromoteFriendList = false;
                return;
            }
        }
        else
        {
            // 추천 친구 목록 리프레쉬
            if (_lastRefreshTime != -1f && Time.time - _lastRefreshTime <= Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.RECOMMENDFRIEND_REFRESHTERM))
            {
                // Refused when the last request was no more than the interval ago. Example: with a
                // 30-second term and a request at time 100, a call at 125 gives 25 <= 30 and is
                // refused, while one at 131 passes. A refused call keeps the old list and does not
                // move _lastRefreshTime.
                ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox(string.Format(Singleton<DataMgr>.Inst.GetStringNameData(111123), Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.RECOMMENDFRIEND_REFRESHTERM)), MODAL_TYPE.OK);
                _isRefreshPromoteFriendList = false;
                return;
            }
            // The time is recorded before the request, so even a failed request starts a new
            // interval.
            _lastRefreshTime = Time.time;

            _labelPromoteFriend.text = Singleton<DataMgr>.Inst.GetStringNameData(111106);
            masquerade_netmodule.Res_Friend_GetRecommandList res = NetModule.Friend_GetRecommandList();
            if (res == null)
            {
                ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
                _isRefreshPromoteFriendList = false;
                return;
            }
            else if (res.mResult != masquerade_netmodule.ERROR.SUCCESS)
            {
                ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(res.mResult);
                _isRefreshPromoteFriendList = false;
                return;
            }

            resultList = res.mListUserInfo;
        }

        // Both successful paths set resultList, so the old entries are replaced only here.
        if (resultList != null)
        {
            _listPromoteFriends.Clear();
            PCData pc = null;
            for (int i = 0; i < resultList.Count; ++i)
            {
                FriendDetailInfo element = new FriendDetailInfo();
                element.Info = resultList[i];

                pc = Singleton<DataMgr>.Inst.GetPCData((int)element.Info.mUsingCharacterID);
                element.CharClass = pc.CharacterClass;

                _listPromoteFriends.Add(element);
            }
        }

        // 정렬
        calculateSort(_sortTypePopupList.GetCurSortType(), ref _listPromoteFriends);

        _isRefreshPromoteFriendList = false;
    }
    #endregion RecyclePanel_Method

    #region InDragPanel_Delegate

    // recycle panel에서 friend game 목록을 그리기 위한 함수
    void delegate_GameFriends(UIListItem item, int index)
    {
        // Recycle panels can ask for slots past the end of the list; those slots are hidden. A row
        // whose object has no UIScrollFriendGame is left untouched. The row receives the popup's
        // game object, its data and the current sort type.
        if (index >= _listGameFriends.Count)
        {
            item.Target.gameObject.SetActive(false);
            return;
        }

        UIScrollFriendGame script = item.Target.GetComponent<UIScrollFriendGame>();
        if (script == null)
        {
            return;
        }

        // 실 데이터 리스트를 넣어주고 UI 표시
        script.gameObject.SetActive(true);
        script.Init(gameObject, _listGameFriends[index].Info, _listGameFriends[index].CharClass, _listGameFriends[index].IsSendGift, _listGameFriends[index].IsBadge, _sortTypePopupList.GetCurSortType());
    }

    // recycle panel에서 친구 요청 목록을 그리기 위한 함수
    void delegate_ReqFriends(UIListItem item, int index)
    {
        if (index >= _listReqFriends.Count)
        {
            item.Target.gameObject.SetActive(false);
            return;
        }

        UIScrollFriendRequest script = item.Target.GetComponent<UIScrollFriendRequest>();
        if (script == null)
        {
            return;
        }

        // 실 데이터 리스트를 넣어주고 UI 표시
        script.gameObject.SetActive(true);
        // The fifth argument is true while the friend count is below the limit. With a limit of 50
        // and 50 friends it is false. The row also receives this popup and its list index.
        script.Init(this, index, _listReqFriends[index].Info, _listReqFriends[index].CharClass, (_maxCountGameFriends > _listGameFriends.Count), _listReqFriends[index].IsBadge, _sortTypePopupList.GetCurSortType());
    }

    // recycle panel에서 친구 추천 및 친구 검색 목록을 그리기 위한 함수
    void delegate_PromoteFriends(UIListItem item, int index)
    {
        if (index >= _listPromoteFriends.Count)
        {
            item.Target.gameObject.SetActive(false);
            return;
        }

        UIScrollFriendPromote script = item.Target.GetComponent<UIScrollFriendPromote>();
        if (script == null)
        {
            return;
        }

        // 실 데이터 리스트를 넣어주고 UI 표시
        script.gameObject.SetActive(true);
        // Uses the same limit flag as the request rows. Recommendation rows get no badge flag.
        script.Init(this, index, _listPromoteFriends[index].Info, _listPromoteFriends[index].CharClass, (_maxCountGameFriends > _listGameFriends.Count), _sortTypePopupList.GetCurSortType());
    }
    #endregion InDragPanel_Delegate

    #region UI_TEXT_CHANGE_ETC

    // 현재 보유중인 친구/최대 친구 보유수 텍스트 변경
    private void updateCountOfFriends()
    {
        // Shows the current and maximum friend counts; 12 friends with a limit of 50 gives
        // "12/50".
        _totalCount.text = _listGameFriends.Count + "/" + _maxCountGameFriends;
    }

    private void setInviteCount(int count)
    {
        // The count is stored before the label is touched, so reward rows and the reward check can
        // read it even when the label is missing.
        _countInviteByHive = count;
        if (_lblHiveInviteAccumulate != null) {
            _lblHiveInviteAccumulate.text = string.Format (Singleton<DataMgr>.Inst.GetStringNameData(111135), count);
        }
    }

    #endregion

    #region HIVE

    /// <summary>
    /// Selects the Hive sub-tab and builds its reward rows once from the reward table. Guests only
    /// get the login view. Other users ask Hive for their friend list asynchronously and, on the
    /// first visit, fetch the invited-user list to set the invite count. The daily-limit label is
    /// filled only when the method gets past those steps, so a failed fetch leaves it unchanged.
    /// </summary>
    public void OnClick_SNS_HiveTab()
    {
        _curSNSType = SNSTYPE.HIVE;
        _goHive.gameObject.SetActive(true);
        _goFaceBook.gameObject.SetActive(false);

        if (_listFriendInviteRewardHive == null || _listFriendInviteRewardHive.Count <= 0) {
            _listFriendInviteRewardHive = new List<InviteRewardData>();

            if (_listInviteRewardByHive == null) {
                _listInviteRewardByHive = Singleton<DataMgr>.Inst.GetInviteRewardDataList(SNSTYPE.HIVE);
            }

            for (int i=0; i<_listInviteRewardByHive.Count; ++i) {
                _listFriendInviteRewardHive.Add(_listInviteRewardByHive[i]);
            }

            _dragPanelHiveRewardList.Init(_listFriendInviteRewardHive.Count, delegate_HiveInviteReward);
        }

        // Both friend views stay hidden until callBack_FriendListByHive decides which one applies.
        _goHiveNoneFriend.SetActive(false);
        _goHiveFriendList.SetActive(false);

        if (HiveMgr.IsGuest) {
            _goHiveLogin.SetActive(true);
        }
        else {
            _goHiveLogin.SetActive(false);

            // The answer arrives later in callBack_FriendListByHive.
            ImmortalMonoBehaviourSingleton<HiveMgr>.Inst.Sns_Friends_Hive(100, callBack_FriendListByHive);

            if (_hiveInvitedUserList == null) {
                masquerade_netmodule.Req_SNS_Hive_GetInvitedUserList req = new masquerade_netmodule.Req_SNS_Hive_GetInvitedUserList();
                _hiveInvitedUserList = NetModule.SNS_Hive_GetInvitedUserList(req);
                if (_hiveInvitedUserList == null) {
                    ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
                    return;
                }
                else if (_hiveInvitedUserList.mResult != masquerade_netmodule.ERROR.SUCCESS) {
                    ShowServerErrorMessageBox(_hiveInvitedUserList.mResult);
                    return;
                }

                setInviteCount(_hiveInvitedUserList.mInviteUserCount);

                // Redraws the reward rows now that _countInviteByHive holds the server count, so
                // the reached tiers are marked.
                _dragPanelHiveRewardList.Init(_listFriendInviteRewardHive.Count, delegate_HiveInviteReward);
            }
        }

        int maxInviteByOneDay = (int)Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.HIVE_FRIEND_INVITE_DAILYLIMIT);
        _lblHiveInviteDailyLimit.text = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(111158), maxInviteByOneDay);
    }

    /// <summary>
    /// The handler is registered before login starts. A login result restarts the whole game
    /// through GameMgr.RestartGame.
    /// </summary>
    public void OnClick_SNS_HiveLogin()
    {
        HiveMgrCallback.OnHiveLoginResult = onHiveLoginResult;
        ImmortalMonoBehaviourSingleton<HiveMgr>.Inst.HiveLogin(string.Empty);
    }

    /// <summary>
    /// The identifiers it receives are not used; only the restart happens.
    /// </summary>
    private void onHiveLoginResult(string vid, string uid, string sessionToken, byte osType, string deviceName, string did)
    {
        UnityEngine.Debug.Log("##[Info] on Hive login result - in setting !!! (Friend Invite)");

        ImmortalMonoBehaviourSingleton<GameMgr>.Inst.RestartGame(true);
    }

    /// <summary>
    /// Handles the Hive friend list result; an error is only logged. The list is used only when the
    /// "service" entry is missing or is not a string. Friends are read from "other" when present,
    /// otherwise from "game". New friends are added to the shared UserInfo.ListFriendHive, and the
    /// list view is shown only when one of those keys held a list.
    /// </summary>
    private void callBack_FriendListByHive(C2SModule.Parameter arg, C2SModule.Error errFriend)
    {
        if (errFriend != null) {
            UnityEngine.Debug.Log("##[Error] - HIVE error ( " + errFriend.code + " ) : " + errFriend.message);
            return;
        }

        object objService = null;
        if (arg.ContainsKey("service")) {
            objService = arg["service"];
        }

        // The as cast yields null when the entry is missing or is not a string. Only in that case
        // does processing continue.
        string str = objService as string; 
        if (str != null) {
            UnityEngine.Debug.LogWarning("##[Warning] [Fail callBackFriendListByHive] servicetype name is not Hive");
            return;   
        }

        UnityEngine.Debug.Log("##[info] Sns.Friends ... servicetype == null");

        List<object> listObj = null;
        if (arg.ContainsKey("other")) {
            listObj = arg["other"] as List<object>;
        }
        else if (arg.ContainsKey("game")) {
            listObj = arg["game"] as List<object>;
        }

        List<HiveFriendInfo> friendsList = new List<HiveFriendInfo>();
        if (listObj != null) {
            string uids = string.Empty;
            // Each element must be a Dictionary<string, object>; the typed foreach casts every
            // element and throws otherwise.
            foreach(Dictionary<string, object> data in listObj) {
                HiveFriendInfo friends = new HiveFriendInfo();
                friends.VID = data["vid"] as string;
                friends.UID = data["uid"] as string;
                friends.NickName = data["nickName"] as string;
                friends.ProfileImageURL = data["profileImageURL"] as string;
                // Convert.ToBoolean on a string returns false for null, parses "true" or "false"
                // in any case, and throws FormatException for any other text.
                friends.MessageBlocked = System.Convert.ToBoolean(data["messageBlocked"] as string);

                uids += "[" + friends.UID + "] ";

                friendsList.Add(friends);
            }

            for (int i=0; i<friendsList.Count; ++i) {
                // A friend already stored under the same UID keeps its existing entry and invite
                // flag, so repeated visits add no duplicates.
                if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ListFriendHive.Find(data=>data.Info.UID == friendsList[i].UID) != null) {
                    continue;
                }

                HiveFriendDetailInfo friendData = new HiveFriendDetailInfo();
                friendData.Info = friendsList[i];

                string res_uid = string.Empty;
                if (_hiveInvitedUserList != null) {
                    res_uid = _hiveInvitedUserList.mListInvitedUser.Find(data => data == friendsList[i].UID);
                }

                // Find on a string list returns null when nothing matches, so a UID missing from
                // the invited list gives false.
                friendData.IsRequestInvite = string.IsNullOrEmpty(res_uid) ? false : true;

                ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ListFriendHive.Add(friendData);
            }

            showScrollFriendListByHive();
        }
    }

    /// <summary>
    /// Shows either the empty view or the list view from the shared ListFriendHive count and
    /// rebuilds the list panel. It then restarts the profile-image coroutine, stopping any earlier
    /// run so only one download loop is active.
    /// </summary>
    private void showScrollFriendListByHive()
    {
        setInviteCount(_hiveInvitedUserList != null ? _hiveInvitedUserList.mInviteUserCount : 0);

        if (_goHiveNoneFriend != null) {
            _goHiveNoneFriend.SetActive(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ListFriendHive.Count <= 0);
        }

        if (_goHiveFriendList != null) {
            _goHiveFriendList.SetActive(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ListFriendHive.Count > 0);
        }

        _dragPanelHiveFriendList.Init(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ListFriendHive.Count, delegate_HiveFriendList);

        if (_iEnumeratorShowProfileImage != null) {
            StopCoroutine(_iEnumeratorShowProfileImage);
            _iEnumeratorShowProfileImage = null;
        }
        _iEnumeratorShowProfileImage = processProfileImage();
        StartCoroutine(_iEnumeratorShowProfileImage);
    }

    private void delegate_HiveFriendList(UIListItem item, int index)
    {
        if (index >= ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ListFriendHive.Count)
        {
            UnityEngine.Debug.LogWarning("##[Warning] delegate_HiveFriendList Friend Count : " + ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ListFriendHive.Count);
            item.Target.gameObject.SetActive(false);
            return;
        }

        UIScrollFriendSNS script = item.Target.GetComponent<UIScrollFriendSNS>();
        if (script == null)
        {
            return;
        }

        // 실 데이터 리스트를 넣어주고 UI 표시
        script.gameObject.SetActive(true);
        // Rows read from the shared ListFriendHive on GameMgr's user info, not from a field of
        // this popup.
        script.Init(this, ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ListFriendHive[index], 0);
    }

    private void delegate_HiveInviteReward(UIListItem item, int index)
    {
        if (index >= _listFriendInviteRewardHive.Count)
        {
            item.Target.gameObject.SetActive(false);
            return;
        }

        UIScrollFriendSNSReward script = item.Target.GetComponent<UIScrollFriendSNSReward>();
        if (script == null)
        {
            return;
        }

        // 실 데이터 리스트를 넣어주고 UI 표시
        script.gameObject.SetActive(true);
        // The third argument marks a tier as reached when its Accumulate_count is at most the
        // invite count. With 3 invites, tiers at 1 and 3 are reached and a tier at 5 is not.
        script.Init(gameObject, _listFriendInviteRewardHive[index], (_listFriendInviteRewardHive[index].Accumulate_count <= _countInviteByHive));
    }

    /// <summary>
    /// Sends a Hive invite message to one friend; an index past the end of the list does nothing.
    /// When Hive accepts, the row is marked invited and redrawn, the server is told, and the invite
    /// count is updated from its reply. A server failure after the message leaves the row marked
    /// invited.
    /// </summary>
    private void onClickHiveInviteMessage(int index)
    {
        if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ListFriendHive.Count <= index) {
            return;
        }

        HiveFriendDetailInfo data = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ListFriendHive[index];

        List<string> listVID = new List<string>();
        listVID.Add(data.Info.VID);

        List<string> listUID = new List<string>();
        listUID.Add (data.Info.UID);

        string message = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(111146), HiveMgr.UserInfo.NickName);
        if (ImmortalMonoBehaviourSingleton<HiveMgr>.Inst.Sns_Hive_InviteMessage(listVID, listUID, message)) {
            data.IsRequestInvite = true;
            _dragPanelHiveFriendList.Refresh();

            masquerade_netmodule.Req_SNS_InviteUser req = new masquerade_netmodule.Req_SNS_InviteUser();
            req.mType = (int)SNSTYPE.HIVE;

            masquerade_netmodule.InvitorInfo info = new masquerade_netmodule.InvitorInfo();
            info.mVID = data.Info.VID;
            info.mUID = data.Info.UID;

            req.mListInvitor.Add(info);

            UnityEngine.Debug.LogWarning("##[Warning] Send Hive InviteUser VID : " + info.mVID + ", mUID : " + info.mUID);

            masquerade_netmodule.Res_SNS_InviteUser res = NetModule.SNS_Hive_InviteUser(req);
            if (res == null) {
                ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
                return;
            }
            else if (res.mResult != masquerade_netmodule.ERROR.SUCCESS) {
                ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(res.mResult);
                return;
            }

            setInviteCount(res.mInviteUserCount);

            if (_hiveInvitedUserList != null) {
                _hiveInvitedUserList.mInviteUserCount = res.mInviteUserCount;
                _hiveInvitedUserList.mListInvitedUser.Add(data.Info.VID);
            }

            if (_listInviteRewardByHive == null) {
                _listInviteRewardByHive = Singleton<DataMgr>.Inst.GetInviteRewardDataList(SNSTYPE.HIVE);
            }

            // show mail message
            if (_listInviteRewardByHive.Find(reward => reward.Accumulate_count == _countInviteByHive) != null) {
                // The match must be exact: with tiers at 1, 5 and 10 this fires when the count
                // becomes 5 but not when it becomes 6. The unread post counter then goes up by one
                // and is sent to the top menu page.
                ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SystemMessage(Singleton<DataMgr>.Inst.GetStringNameData(111171));

                _dragPanelHiveRewardList.Init(_listFriendInviteRewardHive.Count, delegate_HiveInviteReward);

                LobbyInfo.General_CityInfo.mNonReadPostCnt++;
                MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPage("UICityTopMenu", "onSetPostBadge", LobbyInfo.General_CityInfo.mNonReadPostCnt);
            }
        }
    }

    /// <summary>
    /// Walks ListFriendHive and downloads each profile image that UIFriendHiveSaveTexture has not
    /// tried yet. It waits for each download to finish before starting the next.
    /// </summary>
    IEnumerator processProfileImage()
    {
        for (int i=0; i<ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ListFriendHive.Count; ++i) {
            if (Singleton<UIFriendHiveSaveTexture>.Inst.IsTryDownLoad(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ListFriendHive[i].Info.ProfileImageURL) == true) {
                continue;
            }

            yield return StartCoroutine(processDownLoadProfileImage(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ListFriendHive[i].Info.ProfileImageURL));
        }
    }

    /// <summary>
    /// Waits one frame, downloads the URL with WWW, then stores the texture under that URL, or null
    /// when the download reports an error.
    /// </summary>
    private IEnumerator processDownLoadProfileImage(string url)
    {
        yield return null;

	    WWW www = new WWW(url);
	    yield return www;

	    if (www.error != null) {
            UnityEngine.Debug.LogWarning("##[Warning]WWW download had an error : " + www.error + " \nURL : " + url);
            Singleton<UIFriendHiveSaveTexture>.Inst.Save(url, null);
        }
	    else {
		    Singleton<UIFriendHiveSaveTexture>.Inst.Save(url, www.texture);
	    }
    }

    /// <summary>
    /// Stops the image coroutine when the popup is disabled; a later showScrollFriendListByHive
    /// starts a new one.
    /// </summary>
    private void OnDisable()
    {
        if (_iEnumeratorShowProfileImage != null) {
            StopCoroutine(_iEnumeratorShowProfileImage);
            _iEnumeratorShowProfileImage = null;
        }   
    }

    #endregion

    #region Facebook

    /// <summary>
    /// Selects the Facebook sub-tab with both of its views hidden, then asks Hive whether Facebook
    /// is logged in. callBack_CheckLoginByFacebook decides which view to show.
    /// </summary>
    public void OnClick_SNS_FaceBookTab()
    {
        _curSNSType = SNSTYPE.FACEBOOK;
        _goHive.gameObject.SetActive(false);
        _goFaceBook.gameObject.SetActive(true);

        _goFaceBookLogin.SetActive(false);
        _goFaceBookFriendInvite.SetActive(false);
        ImmortalMonoBehaviourSingleton<HiveMgr>.Inst.Sns_Facebook_IsLogin(callBack_CheckLoginByFacebook);
    }

    /// <summary>
    /// The login result is handled by GlobalFunction.CallBack_LoginByFacebook, not by this popup.
    /// </summary>
    public void OnClick_SNS_FaceBookLogin()
    {
        ImmortalMonoBehaviourSingleton<HiveMgr>.Inst.Sns_Facebook_User(GlobalFunction.CallBack_LoginByFacebook);
    }

    public void OnClick_SNS_FaceBookFriendInvite()
    {
        ImmortalMonoBehaviourSingleton<HiveMgr>.Inst.Sns_Facebook_InviteMessage(Singleton<DataMgr>.Inst.GetStringNameData(111155), callBack_InviteSendByFacebook);
    }

    /// <summary>
    /// An error is only logged and leaves both views hidden. The authorization flag is read from
    /// either "isAuthorized" or "is_authorized". When neither key exists, the user counts as not
    /// authorized and the login view is shown.
    /// </summary>
    private void callBack_CheckLoginByFacebook(C2SModule.Parameter arg, C2SModule.Error err)
    {
        if (err != null) {
            UnityEngine.Debug.Log("##[Error] - callBackCheckLoginByFacebook ( " + err.code + " ) : " + err.message);
            return;
        }

        bool isAuthorized = false;
        if (arg.ContainsKey("isAuthorized")) {
            isAuthorized = (bool)arg["isAuthorized"];
        }
        else if (arg.ContainsKey("is_authorized")) {
            isAuthorized = (bool)arg["is_authorized"];
        }

        UnityEngine.Debug.Log("##[Info] CheckLogin : callBack_CheckLoginByFacebook arg[isAuthorized] : " + isAuthorized);

        if (!isAuthorized) {
            showFacebookLogin();
        }
        else {
            showFacebookInvite();
        }
    }


    /// <summary>
    /// Checks the invite result and stops with a log at the first thing missing: an error, a null
    /// argument, no "service" key, a service other than "facebook", or no "facebookId" list. Each
    /// non-empty id becomes an invitor with an empty VID and the id as UID. All invitors go to the
    /// server in one request typed FACEBOOK. Success changes nothing on screen.
    /// </summary>
    private void callBack_InviteSendByFacebook(C2SModule.Parameter arg, C2SModule.Error err)
    {
        if (err != null) {
            UnityEngine.Debug.Log("##[Error] - callBackInviteSendByFacebook ( " + err.code + " ) : " + err.message);
            return;
        }

        if (arg == null) {
            UnityEngine.Debug.LogWarning("##[Warning] [Fail Facebook Invite] C2SModule.Parameter arg != null");
            return;
        }

        if (arg.ContainsKey("service") == false) {
            UnityEngine.Debug.LogWarning("##[Warning] [Fail Facebook Invite] No Exist Key service");
            return;
        }

        string serviceType = arg["service"] as string;
        if (serviceType.Equals("facebook") == false) {
            UnityEngine.Debug.LogWarning("##[Warning] [Fail Facebook Invite] service name is not facebook");
            return;
        }

        if (arg.ContainsKey("facebookId") == false) {
            UnityEngine.Debug.LogWarning("##[Warning] [Fail Facebook Invite] No Exist Key facebookId");
            return;
        }

        List<object> listObj = arg["facebookId"] as List<object>;
        if (listObj == null) {
            UnityEngine.Debug.LogWarning("##[Warning] [Fail Facebook Invite] if (listObj == null)");
            return;
        }

        masquerade_netmodule.Req_SNS_InviteUser req = new masquerade_netmodule.Req_SNS_InviteUser();
        req.mType = (int)SNSTYPE.FACEBOOK;

        for (int i=0; i<listObj.Count; ++i) {

            if (listObj[i] == null) {
                continue;
            }

            string onceSendFacebookID = listObj[i] as string;
            if (string.IsNullOrEmpty(onceSendFacebookID) == true) {
                continue;
            }

            masquerade_netmodule.InvitorInfo info = new masquerade_netmodule.InvitorInfo();
            info.mVID = string.Empty;
            info.mUID = onceSendFacebookID;
            req.mListInvitor.Add(info);
        }

        masquerade_netmodule.Res_SNS_InviteUser res = NetModule.SNS_Hive_InviteUser(req);
        if (res == null) {
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
            return;
        }
        else if (res.mResult != masquerade_netmodule.ERROR.SUCCESS) {
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(res.mResult);
            return;
        }
    }

    /// <summary>
    /// Shows the login view and fills its two reward slots.
    /// </summary>
    private void showFacebookLogin()
    {
        _goFaceBookLogin.SetActive(true);
        _goFaceBookFriendInvite.SetActive(false);

        showFacebookLoginReward();
    }

    /// <summary>
    /// Starts the Facebook invite-me request, which GlobalFunction.CallBack_InviteMeListByFaceBook
    /// handles, then switches to the invite view.
    /// </summary>
    private void successFacebookLogin()
    {
        // 유저의 SNS 가입은 최초로보여준다.
        ImmortalMonoBehaviourSingleton<HiveMgr>.Inst.Sns_Friends_InviteMe_Facebook(1, GlobalFunction.CallBack_InviteMeListByFaceBook);
        showFacebookInvite();
    }

    /// <summary>
    /// Shows the invite view and builds the reward list once. It then asks the server for the
    /// invite count; the count label changes only when that request succeeds.
    /// </summary>
    private void showFacebookInvite()
    {
        _goFaceBookLogin.SetActive(false);
        _goFaceBookFriendInvite.SetActive(true);

        showFacebookInviteReward();

        masquerade_netmodule.Req_SNS_Facebook_GetInviteInfo req = new masquerade_netmodule.Req_SNS_Facebook_GetInviteInfo();
        masquerade_netmodule.Res_SNS_Facebook_GetInviteInfo res = NetModule.SNS_Facebook_GetInviteInfo(req);
        if (res == null) {
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
            return;
        }
        else if (res.mResult != masquerade_netmodule.ERROR.SUCCESS) {
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(res.mResult);
            return;   
        }

        // show facebook invite count
        _lblFaceBookInviteAccumulate.text = string.Format (Singleton<DataMgr>.Inst.GetStringNameData(111135), res.mInviteCount);

        UnityEngine.Debug.Log("##[Info] SNS_Facebook_GetInviteInfo FacebookID : " + res.mFacebookID + ", Count : " + res.mInviteCount);
    }

    /// <summary>
    /// Fills reward slot 0 from the achievement table and slot 1 from the Facebook invite table,
    /// each only until it has been found. Slot 0 uses the LOGIN_SNS achievement that has an
    /// argument equal to "facebook" in any letter case. The inner break leaves only the argument
    /// loop, so when several achievements match, the last one is used. Its first reward that is not
    /// VIPEXP is shown.
    /// </summary>
    private void showFacebookLoginReward()
    {
        if (_faceBookLoginReward.Reward_Amount == 0) {
            List<AchievementData> listAchievement = Singleton<DataMgr>.Inst.GetAchievementDataList();
            if (listAchievement != null) {
                listAchievement = listAchievement.FindAll(data => data.ObjectType == OBJECTTYPE.LOGIN_SNS);
            }

            if (listAchievement != null) {
                AchievementData achievement = null;
                for (int i=0; i<listAchievement.Count; ++i) {
                    for (int j=0; j<listAchievement[i].StructARGU1GROUP.Length; ++j) {
                        if (listAchievement[i].StructARGU1GROUP[j].Argu1_Value.ToLower() != "facebook") {
                            continue;
                        }

                        achievement = listAchievement[i];
                        break;
                    }
                }

                if (achievement != null) {
                    for (int i=0; i<achievement.StructREWARDGROUP.Length; ++i) {
                        // The field is assigned before the VIPEXP check. When every reward is
                        // VIPEXP, it keeps the last one, and a nonzero amount still stops later
                        // lookups.
                        _faceBookLoginReward = achievement.StructREWARDGROUP[i];
                        if (_faceBookLoginReward.Reward_Type == REWARDTYPE.VIPEXP) {
                            continue;
                        }

                        setFacebookLoginReward(0, 
                            _faceBookLoginReward.Reward_Type, 
                            _faceBookLoginReward.Reward_Index, 
                            _faceBookLoginReward.Reward_Amount, 
                            Singleton<DataMgr>.Inst.GetStringNameData(111159));

                        break;
                    }
                }
            }
        }

        if (_faceBookInviteRewardOfFst == null) {
            List<InviteRewardData> listInvite = Singleton<DataMgr>.Inst.GetInviteRewardDataList(SNSTYPE.FACEBOOK);
            if (listInvite != null && listInvite.Count > 0) {
                _faceBookInviteRewardOfFst = listInvite[0];

                setFacebookLoginReward(1, 
                    listInvite[0].Reward_Type, 
                    listInvite[0].Reward_Index, 
                    listInvite[0].Reward_Amount,
                    Singleton<DataMgr>.Inst.GetStringNameData(111149));
            }
        }
    }

    /// <summary>
    /// Writes one reward slot. It skips the slot when any of the three arrays is null or too short
    /// for the index, for example index 1 with a one-element title array. The goods name comes from
    /// GlobalFunction.GetStringByGoods, except for items, which use the item's own name string. The
    /// slot's icon is created or reused through the ref argument.
    /// </summary>
    private void setFacebookLoginReward(int index, REWARDTYPE rewardType, int rewardIndex, int rewardAmount, string title)
    {
        if (_lblLoginRewardTitle == null || _lblLoginRewardTitle.Length <= index) {
            return;
        }

        if (_goParentRewardItem == null || _goParentRewardItem.Length <= index) {
            return;
        }

        if (_lblLoginRewardDesc == null || _lblLoginRewardDesc.Length <= index) {
            return;
        }

        _lblLoginRewardTitle[index].text = title;

        string itemName = GlobalFunction.GetStringByGoods(rewardType);
        if (rewardType == REWARDTYPE.ITEM) {
            ItemBaseData itemData = Singleton<DataMgr>.Inst.GetItemData(rewardIndex);
            itemName = Singleton<DataMgr>.Inst.GetStringNameData(itemData.StringIndex);
        }

        _lblLoginRewardDesc[index].text = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(111137),
            itemName, rewardAmount);

        if (_listRewardItem == null) {
            _listRewardItem = new UIGameItemSimpleIconInfo[2];
        }

        GlobalFunction.ShowRewardItem(_goParentRewardItem[index].transform, ref _listRewardItem[index], rewardType, 0, 0, 0);
    }

    /// <summary>
    /// Builds the Facebook reward list once; later calls return because the list is no longer null.
    /// </summary>
    private void showFacebookInviteReward()
    {
        if (_listFriendInviteRewardFaceBook != null) {
            return;
        }

        _listFriendInviteRewardFaceBook = new List<InviteRewardData>();

        List<InviteRewardData> listInvite = Singleton<DataMgr>.Inst.GetInviteRewardDataList(SNSTYPE.FACEBOOK);
        for (int i=0; i<listInvite.Count; ++i) {
            _listFriendInviteRewardFaceBook.Add(listInvite[i]);
        }

        _dragPanelFaceBookRewardList.Init(_listFriendInviteRewardFaceBook.Count, delegate_FaceBookInviteReward);
    }

    private void delegate_FaceBookInviteReward(UIListItem item, int index)
    {
        if (index >= _listFriendInviteRewardFaceBook.Count)
        {
            item.Target.gameObject.SetActive(false);
            return;
        }

        UIScrollFriendSNSReward script = item.Target.GetComponent<UIScrollFriendSNSReward>();
        if (script == null)
        {
            return;
        }

        // 실 데이터 리스트를 넣어주고 UI 표시
        script.gameObject.SetActive(true);
        // Facebook reward rows always show as not reached, because this popup keeps no Facebook
        // invite count for them.
        script.Init(gameObject, _listFriendInviteRewardFaceBook[index], false);
    }
    
    #endregion

    #region ETC

    // badge mgr로부터 받아온 뱃지 정보를 화면에 적용
    private bool checkBadgeByTabBtn()
    {
        // Works out whether the game tab and the request tab need badges. When a list has not been
        // loaded yet, it asks the server and checks each user with UIBadgeMgr; otherwise it looks
        // for any cached row with IsBadge. It sets both badge objects, tells the city menu to
        // reset or write its friend version, and returns the combined result. A failed
        // request-list fetch shows an error and returns false before the add badge and the city
        // menu are touched.
        bool isExistGameFriendBadge = false;
        if (_listGameFriends == null)
        {
            masquerade_netmodule.Res_Friend_GetLinkList res = NetModule.Friend_GetLinkList();
            if (res != null)
            {
                for (int i = 0; i < res.mListUserInfo.Count; ++i)
                {
                    if (Singleton<UIBadgeMgr>.Inst.IsBadgeGameFriend(res.mListUserInfo[i].mUserIdx))
                    {
                        isExistGameFriendBadge = true;
                        break;
                    }
                }
            }
        }
        else
        {
            if (_listGameFriends.Find(data => data.IsBadge == true) != null)
            {
                isExistGameFriendBadge = true;
            }
        }
        _goFriendGame.SetActive(isExistGameFriendBadge);

        bool isExistInviteFriendBadge = false;
        if (_listReqFriends == null)
        {
            masquerade_netmodule.Res_Friend_GetRequestLinkList res = NetModule.Friend_GetRequestLinkList();
            if (res == null)
            {
                ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
                return false;
            }
            else if (res.mResult != masquerade_netmodule.ERROR.SUCCESS)
            {
                ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(res.mResult);
                return false;
            }

            for (int i = 0; i < res.mListUserInfo.Count; ++i)
            {
                if (Singleton<UIBadgeMgr>.Inst.IsBadgeInviteFriend(res.mListUserInfo[i].mUserIdx))
                {
                    isExistInviteFriendBadge = true;
                    break;
                }
            }
        }
        else
        {
            if (_listReqFriends.Find(data => data.IsBadge == true) != null)
            {
                isExistInviteFriendBadge = true;
            }
        }
        _goFriendAdd.SetActive(isExistInviteFriendBadge);

        bool hasNewBadge = isExistGameFriendBadge || isExistInviteFriendBadge;

        if (hasNewBadge)
        {
            MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPage("UICityMenu", "resetFriendVersion", null);
        }
        else
        {
            MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPage("UICityMenu", "writeFriendVersion", null);
        }

        return hasNewBadge;
    }

    // 게임친구목록 tab -> 다른 tab으로 이동시 뱃지 off
    private void offBtnFriendGameBadge()
    {
        // Clears every game friend's badge, passes the list to UIBadgeMgr.AddGameFriends and
        // recomputes the tab badges. Callers reach it only when leaving or closing the game tab,
        // by which time the list has been loaded.
        for (int i = 0; i < _listGameFriends.Count; ++i)
        {
            _listGameFriends[i].IsBadge = false;
        }
        Singleton<UIBadgeMgr>.Inst.AddGameFriends(_listGameFriends);

        checkBadgeByTabBtn();
    }

    // 친구탭 tab -> 다른 tab으로 이동시 뱃지 off
    private void offBtnFriendAddBadge()
    {
        // Same steps for the request list. Callers reach it only after the add tab has loaded that
        // list.
        for (int i = 0; i < _listReqFriends.Count; ++i)
        {
            _listReqFriends[i].IsBadge = false;
        }
        Singleton<UIBadgeMgr>.Inst.AddInviteFriend(_listReqFriends);

        checkBadgeByTabBtn();
    }
    #endregion ETC

    #region Scroll_Event

    // 게임 친구 목록에서 friendShip 보내기 처리
    public void SendGiftTo(int index)
    {
        // Gifts one friend. The cap check adds a single FRIEND_SENDER_FRIENDSHIPPOINT, so with 995
        // points, 10 per gift and a maximum of 1000 the send is refused. On success the server's
        // remaining points are applied, the row's flag is cleared, the gift-to-all lock is
        // recomputed and the panel is rebuilt.
        _savedFriendIndex = index;

        // 받을 프렌드십 포인트를 미리 받으면 추가 되는 포인트보다 적을 경우 빼도 문제없이 return 처리함
        if (GlobalConst.FRIENDSHIPPOINT_MAX < (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.FriendPoint + Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.FRIEND_SENDER_FRIENDSHIPPOINT)))
        {
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox(Singleton<DataMgr>.Inst.GetStringNameData(111142), MODAL_TYPE.OK);
            return;
        }

        // 서버에 프렌드십 보내기
        masquerade_netmodule.Req_Friend_GiveGift req = new masquerade_netmodule.Req_Friend_GiveGift();
        req.mGiveGiftUserList.Add(_listGameFriends[_savedFriendIndex].Info.mUserIdx);
        masquerade_netmodule.Res_Friend_GiveGift res = NetModule.Friend_GiveGift(req);
        if (res == null)
        {
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
            return;
        }
        else if (res.mResult != masquerade_netmodule.ERROR.SUCCESS)
        {
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(res.mResult);
            return;
        }

        // 보낸 우정포인트를 차감 및 적용
        ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.FriendPoint = res.mRemainFP;
        _listGameFriends[_savedFriendIndex].IsSendGift = false;

        // 기능 상태 변경
        if ((_listGameFriends != null) && (_listGameFriends.Find(data => data.IsSendGift == true) == null))
        {
            _btnSendGiftToAll.enabled = false;
            _sprSendGiftToAll_lock.enabled = true;
        }
        else
        {
            _btnSendGiftToAll.enabled = true;
            _sprSendGiftToAll_lock.enabled = false;
        }

        _dragPanelGameFriends.Init(_listGameFriends.Count, delegate_GameFriends);
    }

    private bool _isShowDetailInfo = false;

    // 게임 친구 목록에서 친구 리스트의 친구 우측 AVATAR 클릭시
    // 유저 상세보기 창을 오픈하는 처리
    public void ShowDetailInfo(int index)
    {
        // Allows one request at a time. The flag is cleared on every path before the detail popup
        // opens, and each list has its own flag.
        if (_isShowDetailInfo == true)
        {
            return;
        }
        _isShowDetailInfo = true;

        masquerade_netmodule.Res_General_GetOtherUserInfo res = NetModule.General_GetOtherUserInfo(_listGameFriends[index].Info.mUserIdx);
        if (res == null)
        {
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
            _isShowDetailInfo = false;
            return;
        }
        else if (res.mResult != masquerade_netmodule.ERROR.SUCCESS)
        {
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(res.mResult);
            _isShowDetailInfo = false;
            return;
        }
        _isShowDetailInfo = false;

        MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupUserDetailInfo", res.mOtherUserInfo);
    }

    // 친구삭제 처리
    private void onDeleteFriend(int index)
    {
        // Stores the row index for resultDeleteMsgBox and asks for confirmation using the friend's
        // nickname.
        _savedFriendIndex = index;
        ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox(string.Format(Singleton<DataMgr>.Inst.GetStringNameData(111118), _listGameFriends[_savedFriendIndex].Info.mNickname), MODAL_TYPE.OKCANCEL, resultDeleteMsgBox);
    }

    /// <summary>
    /// On OK, asks the server to remove the friend. When the server answers
    /// ERR_FRIEND_DELETE_LINK_NO_FRIEND, the friend is also removed locally, and the error is still
    /// shown.
    /// </summary>
    private void resultDeleteMsgBox(MSGBOX_RESULT result)
    {
        if (result == MSGBOX_RESULT.OK)
        {
            masquerade_netmodule.Res_Friend_DeleteLink res = NetModule.Friend_DeleteLink(_listGameFriends[_savedFriendIndex].Info.mUserIdx);
            if (res == null)
            {
                ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
                return;
            }
            else if (res.mResult != masquerade_netmodule.ERROR.SUCCESS)
            {
                // 이미 나의 친구목록에서 처리된 경우 리스트에서 다시 정보를 받아 삭제만 업데이트 시킴
                if (res.mResult == masquerade_netmodule.ERR_ID.ERR_FRIEND_DELETE_LINK_NO_FRIEND)
                {
                    removeFriend();
                }
                ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(res.mResult);
                _dragPanelGameFriends.Refresh();
                return;
            }

            // 친구 리스트에서 표시 제거
            removeFriend();
        }
    }

    /// <summary>
    /// UIBadgeMgr drops the friend before RemoveAt, because after removal the same index would
    /// point to another friend. Tab badges, the gift lock and the count label are then refreshed to
    /// match the shorter list.
    /// </summary>
    private void removeFriend()
    {
        Singleton<UIBadgeMgr>.Inst.DeleteGameFriend(_listGameFriends[_savedFriendIndex].Info.mUserIdx);
        _listGameFriends.RemoveAt(_savedFriendIndex);

        checkBadgeByTabBtn();

        _dragPanelGameFriends.Refresh();

        if ((_listGameFriends != null) && (_listGameFriends.Find(data => data.IsSendGift == true) == null))
        {
            _btnSendGiftToAll.enabled = false;
            _sprSendGiftToAll_lock.enabled = true;
        }
        else
        {
            _btnSendGiftToAll.enabled = true;
            _sprSendGiftToAll_lock.enabled = false;
        }

        updateCountOfFriends();
    }

    // 친구 요청들어온 사람의 친구관계 수락 처리
    public void AcceptReqFriend(int index)
    {
        // Stores the index for resultAcceptReqFriendMsgBox before the confirmation opens.
        _savedFriendIndex = index;
        ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox(string.Format(Singleton<DataMgr>.Inst.GetStringNameData(111124), _listReqFriends[_savedFriendIndex].Info.mNickname), MODAL_TYPE.OKCANCEL, resultAcceptReqFriendMsgBox);
    }

    /// <summary>
    /// Once the server accepts, the badge entry is deleted before the row leaves the request list.
    /// The friend list is reloaded at once, so the limit flag on the remaining rows counts the new
    /// friend. The reload flag is set so the game tab fetches again on its next visit.
    /// </summary>
    private void resultAcceptReqFriendMsgBox(MSGBOX_RESULT result)
    {
        if (result == MSGBOX_RESULT.OK)
        {
            // 서버와 통신 시작
            masquerade_netmodule.Res_Friend_AcceptLink res = NetModule.Friend_AcceptLink(_listReqFriends[_savedFriendIndex].Info.mUserIdx);
            if (res == null)
            {
                ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
                return;
            }
            else if (res.mResult != masquerade_netmodule.ERROR.SUCCESS)
            {
                ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(res.mResult);
                return;
            }

            // 서버로 부터 받아온 뱃지 리사이클 리스트에서 삭제
            Singleton<UIBadgeMgr>.Inst.DeleteInviteFriend(_listReqFriends[_savedFriendIndex].Info.mUserIdx);

            // 리사이클 패널 요청 리스트에서 삭제 + 친구목록 갱신
            _listReqFriends.RemoveAt(_savedFriendIndex);
            refreshFriendList(false);

            _isNeedRefreshGameFriendlist = true;

            // 리사이클 패널 변경 및 갱신
            _dragPanelPromoteFriends.Refresh();
            _dragPanelReqFriends.Refresh();
        }
    }

    // 친구 요청 들어온 사람의 친구 거절 처리
    public void DenyReqFriend(int index)
    {
        _savedFriendIndex = index;
        ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox(string.Format(Singleton<DataMgr>.Inst.GetStringNameData(111141), _listReqFriends[_savedFriendIndex].Info.mNickname), MODAL_TYPE.OKCANCEL, resultDenyReqFriendMsgBox);
    }

    /// <summary>
    /// Follows the same order as accepting: badge entry first, then the row, then a redraw. The
    /// friend list is not touched.
    /// </summary>
    private void resultDenyReqFriendMsgBox(MSGBOX_RESULT result)
    {
        if (result == MSGBOX_RESULT.OK)
        {
            // 서버와 통신 시작
            masquerade_netmodule.Res_Friend_DenyLink res = NetModule.Friend_DenyLink(_listReqFriends[_savedFriendIndex].Info.mUserIdx);
            if (res == null)
            {
                ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
                return;
            }
            else if (res.mResult != masquerade_netmodule.ERROR.SUCCESS)
            {
                ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(res.mResult);
                return;
            }

            // 서버로 부터 받아온 뱃지 리사이클 리스트에서 삭제
            Singleton<UIBadgeMgr>.Inst.DeleteInviteFriend(_listReqFriends[_savedFriendIndex].Info.mUserIdx);
            _listReqFriends.RemoveAt(_savedFriendIndex);
            _dragPanelReqFriends.Refresh();
        }
    }

    /// <summary>
    /// Guards ShowReqDetailInfo in the same way _isShowDetailInfo guards the game list.
    /// </summary>
    private bool _isGeneral_GetOtherUserInfo = false;

    // 친구 리스트 우측 AVATAR 클릭시 유저 상세보기 창을 오픈하는 처리
    public void ShowReqDetailInfo(int index)
    {
        if (_isGeneral_GetOtherUserInfo == true)
        {
            return;
        }
        _isGeneral_GetOtherUserInfo = true;

        masquerade_netmodule.Res_General_GetOtherUserInfo res = NetModule.General_GetOtherUserInfo(_listReqFriends[index].Info.mUserIdx);
        if (res == null)
        {
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
            _isGeneral_GetOtherUserInfo = false;
            return;
        }
        else if (res.mResult != masquerade_netmodule.ERROR.SUCCESS)
        {
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(res.mResult);
            _isGeneral_GetOtherUserInfo = false;
            return;
        }
        _isGeneral_GetOtherUserInfo = false;

        MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupUserDetailInfo", res.mOtherUserInfo);
    }

    // 추천친구 및 친구검색 리스트에서 친구요청 처리
    public void AddPromoteFriend(int index)
    {
        _savedFriendIndex = index;
        ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox(string.Format(Singleton<DataMgr>.Inst.GetStringNameData(111127), _listPromoteFriends[_savedFriendIndex].Info.mNickname), MODAL_TYPE.OKCANCEL, resultAddPromoteFriendMsgBox);
    }

    /// <summary>
    /// After a successful request, the user is removed from the recommendation list and both
    /// add-tab panels redraw.
    /// </summary>
    private void resultAddPromoteFriendMsgBox(MSGBOX_RESULT result)
    {
        if (result == MSGBOX_RESULT.OK)
        {
            masquerade_netmodule.ResBase res = NetModule.Friend_RequestLink(_listPromoteFriends[_savedFriendIndex].Info.mUserIdx);
            if (res == null)
            {
                ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
                return;
            }
            else if (res.mResult != masquerade_netmodule.ERROR.SUCCESS)
            {
                ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(res.mResult);
                return;
            }

            // 추천 리스트에서 삭제
            _listPromoteFriends.RemoveAt(_savedFriendIndex);

            _dragPanelPromoteFriends.Refresh();
            _dragPanelReqFriends.Refresh();
        }
    }

    /// <summary>
    /// Guards ShowPromoteDetailInfo in the same way as the other two detail flags.
    /// </summary>
    private bool _isGeneral_GetOtherUserInfo2 = false;

    // 친구 추천 및 친구 검색 목록에서 리스트에서 우측 AVATAR 클릭시 유저 상세보기 창 오픈 처리
    public void ShowPromoteDetailInfo(int index)
    {
        if (_isGeneral_GetOtherUserInfo2 == true)
        {
            return;
        }
        _isGeneral_GetOtherUserInfo2 = true;

        // 서버에 유저 상세보기 정보 전달 요청
        masquerade_netmodule.Res_General_GetOtherUserInfo res = NetModule.General_GetOtherUserInfo(_listPromoteFriends[index].Info.mUserIdx);
        if (res == null)
        {
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
            _isGeneral_GetOtherUserInfo2 = false;
            return;
        }
        else if (res.mResult != masquerade_netmodule.ERROR.SUCCESS)
        {
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(res.mResult);
            _isGeneral_GetOtherUserInfo2 = false;
            return;
        }
        _isGeneral_GetOtherUserInfo2 = false;

        // 상세 정보 보기 창 오픈
        MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupUserDetailInfo", res.mOtherUserInfo);
    }
    #endregion Scroll_Event

    /// <summary>
    /// None means no tab is shown, which lets every tab handler run on its first call.
    /// </summary>
    enum TabType
    {
        None = 0,
        TAB_GAMEFRIENDS,
        TAB_SNSFRIENDS,
        TAB_ADDFRIENDS,
    }
}
