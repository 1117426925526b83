/*
 * Runs the personal arena popup: season info, season or friend rankings, ticket and season
 * countdowns, join reward progress and the season reward list. Init plays the arena music, reads
 * the ticket and join caps from formula data at level 1, and then calls refreshSeasonInfo followed
 * by refreshSeasonRanking. Each of these makes a synchronous NetModule request: a null response
 * shows the disconnect box, an error code shows a server error, and either failure makes Init
 * return false. refreshSeasonInfo restarts a one-second invokeTimeCountDown, which works out
 * remaining times from the server values and the unscaled time at which they arrived. Both ranking
 * lists share one recycle panel, and _rankListType tells ShowPlayerDetailInfo which list an index
 * belongs to.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

// 개인 아레나 메인 팝업
public class UIArenaSingle : BasePopup
{
    #region Old UIPopupArenaSingle
    /// <summary>
    /// Recycle panel shared by the season and friend rankings; each refresh empties it with
    /// RemoveAll before binding the new list.
    /// </summary>
    [SerializeField]
    private UIDraggableRecyclePanel _dragPanelRank;

    [SerializeField]
    private UIToggle _toggleSeason;

    [SerializeField]
    private UIToggle _toggleFriends;

    [SerializeField]
    private UILabel _lblRemainTimeLabel;

    [SerializeField]
    private UICharFace _uiCharFace;

    [SerializeField]
    private UISprite _sprMyCharRank;

    [SerializeField]
    private UILabel _lblMyCharRank;

    [SerializeField]
    private UILabel _lblMyScore;

    [SerializeField]
    private UILabel _lblSeasonInfoByDivision;

    [SerializeField]
    private UILabel _lblSeasonInfoByRemainTime;

    [SerializeField]
    private UILabel _lblSeasonInfoByTicket;

    [SerializeField]
    private UILabel _lblSeasonInfoByArenaScore;

    [SerializeField]
    private UILabel _lblSeasonInfoByRank;

    [SerializeField]
    private UILabel _lblSeasonInfoByRewardBtn;

    // 시즌 보상
    [SerializeField]
    private GameObject _goSeasonRewardList;

    [SerializeField]
    private GameObject _goSeasonRewardGet;

    // 참여 보상
    [SerializeField]
    private UILabel _lblJoinRewardCount;

    [SerializeField]
    private UISlider _sliderJoinReward;

    [SerializeField]
    private UILabel _lblJoinRewardInfo;

    [SerializeField]
    private UIButton _btnJoinReward;

    [SerializeField]
    private GameObject _goClaimJoinReward;

    [SerializeField]
    private GameObject _goDoneClaimJoinReward;

    /// <summary>
    /// True when the server reports mTakeRewardItem == 1; chooses between the season reward list
    /// object and the claim object.
    /// </summary>
    private bool _isSeasonReward = false;
    /// <summary>
    /// Set once the join reward is claimed; OnClick_JoinReward refuses any further claim while it
    /// is true.
    /// </summary>
    private bool _isJoinReward = false;
    private int _joinCount = 0;

    private int _arenaTicketMaxCnt; // 아레나 티켓 최대 개수
    private int _arenaJoinMaxCnt; // 아레나 참여 보상 최대 수치
    /// <summary>
    /// Denominator of the percentile in refreshRanking; zero or less switches that label to the
    /// fixed-text form.
    /// </summary>
    private int _groupTotalUserCount;

    enum RankListType
    {
        Season = 0,
        Friends,
        Max
    }
    /// <summary>
    /// Which list the shared panel currently holds.
    /// </summary>
    private RankListType _rankListType = RankListType.Season;

    /// <summary>
    /// Built from the season ranking response plus local user data; passed to the ready popup and
    /// used to spot the player's own row in the friend list.
    /// </summary>
    private masquerade_netmodule.RankingInfo _myRankingInfo = new masquerade_netmodule.RankingInfo();
    private List<masquerade_netmodule.RankingInfo> _listSeasonRanking = new List<masquerade_netmodule.RankingInfo>();
    private List<masquerade_netmodule.RankingInfo> _listFriendsRanking = new List<masquerade_netmodule.RankingInfo>();

    /// <summary>
    /// Guards ShowPlayerDetailInfo against a second request while one is already running.
    /// </summary>
    private bool _isShowPlayerDetailInfo = false;

    /// <summary>
    /// Server seconds remaining, paired with the unscaled time it was received;
    /// Util.GetRemainTimeByRealTime combines the two on every tick.
    /// </summary>
    private float _seasonRemainTime = 0f;
    private float _saveSeasonRemainRealTime = 0f;

    /// <summary>
    /// Raw server value at receipt; it is not counted down itself, only read together with
    /// _saveTicketRemainRealTime.
    /// </summary>
    private float _ticketUpRemainTime = 0f;
    private float _saveTicketRemainRealTime = 0f;
    /// <summary>
    /// Tick counter that throttles the season info request made after the ticket timer runs out.
    /// </summary>
    private float _ticketUpCheckDelay = 0f;
    #endregion // Old UIPopupArenaSingle

    [SerializeField]
    private GameObject _goArenaSeasonReward;
    [SerializeField]
    private UIDraggableRecyclePanel _dragPanelRewardList;

    /// <summary>
    /// Personal arena data, loaded lazily on first use by the join reward label or the reward list.
    /// </summary>
    private ArenaData _arenaData = null;

    #region BasePopup
    /// <summary>
    /// Drops every reference on destroy, emptying each list slot before releasing the list itself.
    /// </summary>
    void OnDestroy()
    {
        _dragPanelRank = null;
        _lblSeasonInfoByDivision = null;
        _lblMyScore = null;
        _lblSeasonInfoByRank = null;
        _lblSeasonInfoByTicket = null;
        _lblSeasonInfoByArenaScore = null;
        _lblRemainTimeLabel = null;
        _toggleSeason = null;
        _toggleFriends = null;
        _myRankingInfo = null;
        if(_listSeasonRanking != null)
        {
            for (var i = 0; i < _listSeasonRanking.Count; ++i)
            {
                _listSeasonRanking[i] = null;
            }
        }
        _listSeasonRanking = null;
        if (_listFriendsRanking != null)
        {
            for (var i = 0; i < _listFriendsRanking.Count; ++i)
            {
                _listFriendsRanking[i] = null;
            }
        }
        _listFriendsRanking = null;
        _dragPanelRewardList = null;
        _arenaData = null;

		_goSeasonRewardList = null;
		_goSeasonRewardGet = null;
		_lblJoinRewardCount = null;
		_sliderJoinReward = null;
		_lblJoinRewardInfo = null;
		_btnJoinReward = null;
		_goClaimJoinReward = null;
		_goDoneClaimJoinReward = null;
	}
    /// <summary>
    /// base.Init runs first; any exception is reported to the crash tool and makes the popup fail
    /// to initialise.
    /// </summary>
    public override bool Init(params object[] paramList)
    {
        base.Init(paramList);
        try
        {
            ImmortalMonoBehaviourSingleton<AudioMgr>.Inst.BGMPlay(BGM_TYPE.PopupArana);

            MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPage("UICityTopMenu", "showEtcCurrency", CURRENCY.TOPAZ);

            // 시즌 보상 팝업 닫기
            _goArenaSeasonReward.SetActive(false);

            // Both caps are read at level 1 and feed the "count/max" labels and the join reward
            // checks.
            _arenaTicketMaxCnt = (int)Singleton<DataMgr>.Inst.GetFormulaValueByLevel(FORMULA.ARENATICKET_MAX, 1);
            _arenaJoinMaxCnt = (int)Singleton<DataMgr>.Inst.GetFormulaValueByLevel(FORMULA.REWARD_JOINARENACOUNT, 1);

            _lblRemainTimeLabel.text = string.Empty;
            _lblSeasonInfoByRemainTime.text = string.Empty;

            // Puts the toggles in step with _rankListType before the season ranking is loaded into
            // the panel.
            _toggleSeason.Set(true);
            _toggleFriends.Set(false);
            _rankListType = RankListType.Season;

            // Season info goes first so the ticket count and timers exist; the ranking request
            // follows only if it succeeds.
            if (false == refreshSeasonInfo())
                return false;

            if (false == refreshSeasonRanking())
                return false;

            return true;
        }
        catch (Exception e)
        {
            CrashReportToolWrapper.LogHandledException(e);
            return false;
        }
    }

    /// <summary>
    /// Undoes Init's effects on the top menu currency and the background music.
    /// </summary>
    public override void OnClosePopup()
    {
        MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPage("UICityTopMenu", "showEtcCurrency", CURRENCY.FRIENDSHIPPOINT);

        ImmortalMonoBehaviourSingleton<AudioMgr>.Inst.BGMPlay(BGM_TYPE.City);
    }

    public override void OnTop()
    {
    }
    #endregion

    #region UIEvent
    /// <summary>
    /// Ignored when the season list is already shown; otherwise the list is fetched again, and the
    /// type is set whatever the refresh returns.
    /// </summary>
    public void OnClick_SeasonRank()
    {
        if (_rankListType == RankListType.Season)
            return;

        refreshSeasonRanking();

        _rankListType = RankListType.Season;
    }

    /// <summary>
    /// Switching to friends changes _rankListType only when the friend request succeeds.
    /// </summary>
    public void OnClick_FriendRank()
    {
        if (_rankListType == RankListType.Friends)
            return;

        if (false == refreshFriendsRanking())
            return;

        _rankListType = RankListType.Friends;
    }

    /// <summary>
    /// An open shop is closed and reopened so that it always shows the topaz category.
    /// </summary>
    public void OnClick_Shop()
    {
        BasePopup popup = MonoBehaviourSingleton<LobbyMgr>.Inst.GetUIPopupBy("UIPopupShop");
        if (popup == null || popup.IsClosed)
        {
            MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupShop", SHOPCATEGORY.TOPAZSHOP);
        }
        else
        {
            MonoBehaviourSingleton<LobbyMgr>.Inst.CloseUIPopup("UIPopupShop");
            MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupShop", SHOPCATEGORY.TOPAZSHOP);
        }
    }

    /// <summary>
    /// The message converts the server seconds to minutes, e.g. 200 seconds gives 3.33 and prints
    /// "3"; the value is the one received, not the counted-down time.
    /// </summary>
    public void OnClick_Searching()
    {
        // 로컬에서 티켓이 0 이하이면 상대 검색 요청 안함
        if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.PVPUserInfo.mTicketCount <= 0)
        {
            string strDesc = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(102183), (_ticketUpRemainTime / 60F).ToString("0"));
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox(strDesc, MODAL_TYPE.OK, null, false);
            return;
        }

        // Avoids stacking a second searching popup.
        if (MonoBehaviourSingleton<LobbyMgr>.Inst.IsShowUIPopupBy("UIArenaSearching"))
            return;

        MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIArenaSearching", PVPTYPE.PERSONAL, false);
    }

    /// <summary>
    /// Stores the ticket count and points from a browse response, resets the ticket timer baseline,
    /// and opens the ready popup; a non-zero mBot passes null instead of the opponent info.
    /// </summary>
    private void onBrowsingDone(masquerade_netmodule.Res_PVP_BrowsingUser res)
    {
        ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.PVPUserInfo.mTicketCount = res.mTicketCount;
        _lblSeasonInfoByTicket.text = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.PVPUserInfo.mTicketCount + "/" + _arenaTicketMaxCnt;

        _ticketUpRemainTime = res.mRemainTicketUpTime;
        _saveTicketRemainRealTime = Time.unscaledTime;

        ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.PVPPoint = res.mPVPPoint;
        _lblSeasonInfoByArenaScore.text = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.PVPPoint.ToString();

        MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIArenaSingleReady",
            _myRankingInfo,
            (res.mBot == 0) ? res.mPVPUserInfo : null,
            res.mPlusEvent_Factor, res.mMultiplyEvent_Factor);
    }

    /// <summary>
    /// Fetches the PVP user info and redraws tickets, timers, the season reward state and the join
    /// reward progress from it.
    /// </summary>
    private bool refreshSeasonInfo()
    {
        UnityEngine.Debug.Log("##[Info] UIArenaSingle - refreshSeasonInfo");

        masquerade_netmodule.Res_PVP_GetUserInfo userInfo = NetModule.PVP_GetUserInfo();
        if (userInfo == null)
        {
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
            return false;
        }
        if (userInfo.mResult != (int)masquerade_netmodule.ERROR.SUCCESS)
        {
            ShowServerErrorMessageBox(userInfo.mResult);
            return false;
        }

        // The whole response object becomes the stored PVP user info.
        ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.PVPUserInfo = userInfo;
        if(userInfo.mIsFirstPlay == 1)
        {
            // A first play in the season shows the new-season tooltip.
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowUITooltipArenaNewSeason();
        }

        ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.PVPUserInfo.mTicketCount = userInfo.mTicketCount;
        _lblSeasonInfoByTicket.text = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.PVPUserInfo.mTicketCount + "/" + _arenaTicketMaxCnt;

        _seasonRemainTime = userInfo.mRemainSeasonTime;
        _saveSeasonRemainRealTime = Time.unscaledTime;

        // A claimable season reward hides the reward list button and shows the claim object.
        _isSeasonReward = (userInfo.mTakeRewardItem == 1);
        _goSeasonRewardList.gameObject.SetActive(!_isSeasonReward);
        _goSeasonRewardGet.gameObject.SetActive(_isSeasonReward);

        _ticketUpRemainTime = userInfo.mRemainTicketUpTime;
        _saveTicketRemainRealTime = Time.unscaledTime;
        // Cancelling first keeps repeated refreshes, including ones made from the countdown
        // itself, from stacking timers; the first tick runs at once.
        if (IsInvoking("invokeTimeCountDown"))
            CancelInvoke("invokeTimeCountDown");
        InvokeRepeating("invokeTimeCountDown", 0f, 1f);

        _isJoinReward = (userInfo.mIsJoinReward == 1);
        _joinCount = userInfo.mJoinCount;
        // Progress is count over cap, e.g. 7 joins with a cap of 10 give 0.7 and the label "7/10".
        _sliderJoinReward.value = (float)_joinCount / (float)_arenaJoinMaxCnt;
        _lblJoinRewardInfo.text = _joinCount + "/" + _arenaJoinMaxCnt;

        // Enabled only when the reward is unclaimed and the count has reached the cap: 10 of 10
        // enables it, 9 of 10 does not.
        _btnJoinReward.SetState(userInfo.mIsJoinReward == 0 && !(_joinCount < _arenaJoinMaxCnt));

        _goClaimJoinReward.gameObject.SetActive((userInfo.mIsJoinReward == 0));
        _goDoneClaimJoinReward.gameObject.SetActive(!(userInfo.mIsJoinReward == 0));

        // 참여 보상 갯수 표시
        if (userInfo.mIsJoinReward == 0)
        {
            if (_arenaData == null)
            {
                _arenaData = Singleton<DataMgr>.Inst.GetArenaData(PVPTYPE.PERSONAL);
            }
            _lblJoinRewardCount.text = "×" + ((_arenaData != null) ? _arenaData.RewardAmount.ToString() : "0");
        }

        return true;
    }

    /// <summary>
    /// The list and panel are cleared before the request, so a failed request leaves the panel
    /// empty.
    /// </summary>
    private bool refreshSeasonRanking()
    {
        _listSeasonRanking.Clear();
        _dragPanelRank.RemoveAll();

        masquerade_netmodule.Res_PVP_GetSeasonRanking nextInfo = NetModule.PVP_GetSeasonRanking();
        if (nextInfo == null)
        {
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
            return false;
        }
        if (nextInfo.mResult != (int)masquerade_netmodule.ERROR.SUCCESS)
        {
            ShowServerErrorMessageBox(nextInfo.mResult);
            return false;
        }

        _myRankingInfo.mUserIdx = nextInfo.mUserIdx;
        // The character comes from the active slot, while ranking, points and movement come from
        // the server.
        _myRankingInfo.mCharID = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.Info.mCharID;
        _myRankingInfo.mRanking = nextInfo.mRanking;
        ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.PVPPoint = nextInfo.mPVPPoint;
        _myRankingInfo.mPVPPoint = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.PVPPoint;
        _myRankingInfo.mRankingMove = nextInfo.mRankingMove;
        _myRankingInfo.mNickname = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.BaseInfo.mName;

        _lblSeasonInfoByDivision.text = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(102222), nextInfo.mGroupID.ToString());
        _groupTotalUserCount = nextInfo.mGroupTotalUserCount;

        _lblSeasonInfoByArenaScore.text = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.PVPPoint.ToString();

        PCData pcInfo = Singleton<DataMgr>.Inst.GetPCData(_myRankingInfo.mCharID);
        setMyCharInfo(pcInfo.CharacterClass,
            ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.BaseInfo.mName,
            _myRankingInfo.mPVPPoint,
            _myRankingInfo.mRanking);

        // The response list replaces the local one; the panel is bound only when it has entries,
        // but the rank label is refreshed either way.
        _listSeasonRanking = nextInfo.mListRank;
        if (_listSeasonRanking.Count > 0)
        {
            _dragPanelRank.Init(_listSeasonRanking.Count, delegate_SeasonRanking);
        }
        refreshRanking();

        return true;
    }

    /// <summary>
    /// Called by the panel for each item it shows; out-of-range indexes are ignored.
    /// </summary>
    private void delegate_SeasonRanking(UIListItem item, int index)
    {
        if (index < 0 || _listSeasonRanking.Count <= index)
            return;

        setRankerInfo(item, index, _listSeasonRanking[index]);
    }

    /// <summary>
    /// Formats the rank label. Ranks of 3 or less, or an unknown group size, show the rank plus a
    /// text string; otherwise the percentile is truncated, e.g. rank 25 of 200 gives 12.5 and
    /// prints "25 (12%)".
    /// </summary>
    private void refreshRanking()
    {
        string strTemp = string.Empty;
        if (_myRankingInfo.mRanking <= 3 || _groupTotalUserCount <= 0)
        {
            strTemp = _myRankingInfo.mRanking + " ( " + Singleton<DataMgr>.Inst.GetStringNameData(102330) + " )";
        }
        else
        {
            strTemp = _myRankingInfo.mRanking + " (" + (int)((float)_myRankingInfo.mRanking / _groupTotalUserCount * 100F) + "%)";
        }
        _lblSeasonInfoByRank.text = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(102224), strTemp);
    }

    /// <summary>
    /// Fetches friend rankings and drops entries with a rank of zero or less, walking backwards so
    /// RemoveAt does not skip elements. The rank label is left as it was.
    /// </summary>
    private bool refreshFriendsRanking()
    {
        _listFriendsRanking.Clear();
        _dragPanelRank.RemoveAll();

        masquerade_netmodule.Res_PVP_GetFriendRanking nextInfo = NetModule.PVP_GetFriendRanking();
        if (nextInfo == null)
        {
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
            return false;
        }
        if (nextInfo.mResult != (int)masquerade_netmodule.ERROR.SUCCESS)
        {
            ShowServerErrorMessageBox(nextInfo.mResult);
            return false;
        }

        _listFriendsRanking = nextInfo.mListRank;
        for (int i = _listFriendsRanking.Count - 1; i >= 0; --i)
        {
            if (_listFriendsRanking[i].mRanking <= 0)
            {
                _listFriendsRanking.RemoveAt(i);
            }
        }

        if (_listFriendsRanking.Count > 0)
        {
            _dragPanelRank.Init(_listFriendsRanking.Count, delegate_FriendsRanking);
        }

        return true;
    }

    private void delegate_FriendsRanking(UIListItem item, int index)
    {
        if (index < 0 || _listFriendsRanking.Count <= index)
            return;

        // When the player's own row is bound, the header shows the friend-list rank and points;
        // this runs each time that row is drawn.
        if (_listFriendsRanking[index].mUserIdx == _myRankingInfo.mUserIdx)
        {
            PCData pcInfo = Singleton<DataMgr>.Inst.GetPCData(_listFriendsRanking[index].mCharID);
            setMyCharInfo(pcInfo.CharacterClass,
                ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.BaseInfo.mName,
                _listFriendsRanking[index].mPVPPoint,
                _listFriendsRanking[index].mRanking);
        }
        setRankerInfo(item, index, _listFriendsRanking[index]);
    }

    /// <summary>
    /// Fills one ranker row; the row is activated before the character lookup, so a missing PCData
    /// leaves it active but not initialised.
    /// </summary>
    private void setRankerInfo(UIListItem item, int index, masquerade_netmodule.RankingInfo rankingInfo)
    {
        UIScrollArenaRanker component = item.Target.GetComponent<UIScrollArenaRanker>();
        if (component == null)
            return;

        component.gameObject.SetActive(true);

        PCData pcInfo = Singleton<DataMgr>.Inst.GetPCData(rankingInfo.mCharID);
        if (pcInfo == null)
            return;

        component.Init(this, index,
            rankingInfo.mRanking, rankingInfo.mRankingMove,
            rankingInfo.mBadgeID,
            pcInfo.CharacterClass,
            rankingInfo.mNickname,
            rankingInfo.mPVPPoint);
    }

    /// <summary>
    /// Ranks of 3 or less show a grade sprite; the default case sends any other such rank, e.g. 0,
    /// to the first-place icon. Higher ranks show a number label. The badge always comes from the
    /// active character slot.
    /// </summary>
    private void setMyCharInfo(CHARACTERCLASS mainCharClass, string nickName, int score, int ranking)
    {
        if (ranking <= 3)
        {
            NGUITools.SetActive(_sprMyCharRank.gameObject, true);
            NGUITools.SetActive(_lblMyCharRank.gameObject, false);
            switch (ranking)
            {
                default:
                case 1:
                    _sprMyCharRank.spriteName = "icon_grade_1";
                    break;
                case 2:
                    _sprMyCharRank.spriteName = "icon_grade_2";
                    break;
                case 3:
                    _sprMyCharRank.spriteName = "icon_grade_3";
                    break;
            }
        }
        else
        {
            NGUITools.SetActive(_sprMyCharRank.gameObject, false);
            NGUITools.SetActive(_lblMyCharRank.gameObject, true);
            _lblMyCharRank.text = ranking.ToString();
        }

        _uiCharFace.Init(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.Info.mBadgeID,
            mainCharClass,
            nickName,
            string.Empty);

        _lblMyScore.text = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(102223), score.ToString());
    }

    /// <summary>
    /// The index is read against the list named by _rankListType; an index out of range, or a
    /// request already in progress, returns without doing anything.
    /// </summary>
    public void ShowPlayerDetailInfo(int index)
    {
        masquerade_netmodule.RankingInfo rankinginfo = null;
        if (_rankListType == RankListType.Season)
        {
            if (index < 0 || _listSeasonRanking.Count <= index)
                return;

            rankinginfo = _listSeasonRanking[index];
        }
        else if (_rankListType == RankListType.Friends)
        {
            if (index < 0 || _listFriendsRanking.Count <= index)
                return;

            rankinginfo = _listFriendsRanking[index];
        }
        if (rankinginfo == null)
            return;

        if (_isShowPlayerDetailInfo == true)
            return;
        _isShowPlayerDetailInfo = true;

        masquerade_netmodule.Res_General_GetOtherUserInfo res = NetModule.General_GetOtherUserInfo(rankinginfo.mUserIdx);
        // The flag is cleared straight after the synchronous call, before the result is checked,
        // so an error never leaves it set.
        _isShowPlayerDetailInfo = false;

        if (res == null)
        {
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
            return;
        }
        if (res.mResult != (int)masquerade_netmodule.ERROR.SUCCESS)
        {
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(res.mResult, null, false, false);
            return;
        }

        MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupUserDetailInfo", res.mOtherUserInfo);
    }

    /// <summary>
    /// Stops the countdown while disabled; only refreshSeasonInfo starts it again.
    /// </summary>
    void OnDisable()
    {
        if (IsInvoking("invokeTimeCountDown"))
            CancelInvoke("invokeTimeCountDown");
    }

    /// <summary>
    /// Runs once per second. The season label clears at zero, and the ticket label clears at the
    /// ticket cap or when the timer has run out.
    /// </summary>
    private void invokeTimeCountDown()
    {
        float remainTime = Util.GetRemainTimeByRealTime(_seasonRemainTime, _saveSeasonRemainRealTime);
        if (remainTime > 0f)
        {
            _lblRemainTimeLabel.text = ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetStringRemainTime(remainTime);
        }
        else
        {
            _lblRemainTimeLabel.text = string.Empty;
        }

        remainTime = Util.GetRemainTimeByRealTime(_ticketUpRemainTime, _saveTicketRemainRealTime);
        if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.PVPUserInfo.mTicketCount >= _arenaTicketMaxCnt)
        {
            _lblSeasonInfoByRemainTime.text = string.Empty;
        }
        else if (remainTime > 0f)
        {
            _lblSeasonInfoByRemainTime.text = ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetStringRemainTime(Mathf.Max(remainTime, 0f));
        }
        else
        {
            // After the ticket timer runs out, season info is requested again at most once every
            // 10 ticks: the delay is set to 10 and drops to 9 on the same tick, reaches 0 nine
            // ticks later, and the next tick refreshes again.
            _lblSeasonInfoByRemainTime.text = string.Empty;

            if (_ticketUpCheckDelay <= 0f)
            {
                _ticketUpCheckDelay = 10f;
                refreshSeasonInfo();
            }
            _ticketUpCheckDelay--;
        }
    }

    #region 참여 보상
    /// <summary>
    /// Refuses when the reward is already claimed or when joins are short of the cap, e.g. a cap of
    /// 10 with 7 joins reports 3 remaining. Otherwise it claims on the server and marks the reward
    /// as done locally.
    /// </summary>
    public void OnClick_JoinReward()
    {
        if (_isJoinReward)
        {
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SystemMessage(Singleton<DataMgr>.Inst.GetStringNameData(102188));
            return;
        }

        if (_joinCount < _arenaJoinMaxCnt)
        {
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SystemMessage(string.Format(Singleton<DataMgr>.Inst.GetStringNameData(102186), (_arenaJoinMaxCnt - _joinCount).ToString()));
            return;
        }

        masquerade_netmodule.ResBase resBase = NetModule.PVP_JoinReward();
        if (resBase == null)
        {
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
            return;
        }
        if (resBase.mResult != (int)masquerade_netmodule.ERROR.SUCCESS)
        {
            ShowServerErrorMessageBox(resBase.mResult);
            return;
        }

        _isJoinReward = true;
        _btnJoinReward.SetState(false);
        _goClaimJoinReward.gameObject.SetActive(false);
        _goDoneClaimJoinReward.gameObject.SetActive(true);

        // Increments the locally held unread post count and pushes it to the top menu badge.
        LobbyInfo.General_CityInfo.mNonReadPostCnt++;
        MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPage("UICityTopMenu", "onSetPostBadge", LobbyInfo.General_CityInfo.mNonReadPostCnt);

        ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox(102185, MODAL_TYPE.OK);
    }
    #endregion // 참여 보상

    #region 시즌 보상
    /// <summary>
    /// Opens the reward list sub-panel, with one row per reward group in the personal arena data;
    /// nothing opens if that data cannot be loaded.
    /// </summary>
    public void OnClick_SeasonRewardList()
    {
        if (_arenaData == null)
        {
            _arenaData = Singleton<DataMgr>.Inst.GetArenaData(PVPTYPE.PERSONAL);
        }
        if (_arenaData == null)
            return;

        _goArenaSeasonReward.SetActive(true);
        _dragPanelRewardList.Init(_arenaData.StructREWARDGROUP.Length, delegate_SeasonReward);
    }

    /// <summary>
    /// On success the season reward is treated as taken, and the list button replaces the claim
    /// object.
    /// </summary>
    public void OnClick_SeasonRewardGet()
    {
        masquerade_netmodule.Res_PVP_ConfirmReward resConfirmReward = NetModule.PVP_ConfirmReward();
        if (resConfirmReward == null)
        {
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
            return;
        }
        if (resConfirmReward.mResult != (int)masquerade_netmodule.ERROR.SUCCESS)
        {
            ShowServerErrorMessageBox(resConfirmReward.mResult);
            return;
        }

        ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SystemMessage(Singleton<DataMgr>.Inst.GetStringNameData(102185));

        _isSeasonReward = false;
        _goSeasonRewardList.gameObject.SetActive(!_isSeasonReward);
        _goSeasonRewardGet.gameObject.SetActive(_isSeasonReward);
    }

    /// <summary>
    /// Binds one reward group to a row; indexes outside the group array are ignored.
    /// </summary>
    private void delegate_SeasonReward(UIListItem item, int index)
    {
        if (index < 0 || _arenaData.StructREWARDGROUP.Length <= index)
            return;
        UIScrollArenaReward component = item.Target.GetComponent<UIScrollArenaReward>();
        if (component == null)
            return;
        component.gameObject.SetActive(true);

        component.Init(_arenaData.StructREWARDGROUP[index]);
    }
    #endregion // 시즌 보상

    /// <summary>
    /// Notifies the challenge popup before closing; the mission completion check runs only when no
    /// popup remains open.
    /// </summary>
    public override void OnClick_Exit()
    {
        MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPopup("UIPopupChallenge", "onRefreshUI", null);

        if (MonoBehaviourSingleton<LobbyMgr>.Inst != null)
        {
            MonoBehaviourSingleton<LobbyMgr>.Inst.CloseUIPopup(this);
        }

        if (!MonoBehaviourSingleton<LobbyMgr>.Inst.IsExistOpenPopup())
            ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetMission_CheckComplete( ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.MySpace );
    }

    /// <summary>
    /// Hides the season reward sub-panel without closing the arena popup.
    /// </summary>
    public void OnClick_ExitAreaSeasonReward()
    {
        _goArenaSeasonReward.SetActive(false);
    }
    #endregion
}
