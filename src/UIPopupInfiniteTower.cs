/*
 * Shows the infinite tower lobby popup. It loads the player's tower position and tickets from the
 * server, builds a scrollable floor list (top floor first) with friends grouped by floor, and lets
 * the player pick a floor, open the gold chest or start the stage. Init must run first: it fills
 * the shared UserInfo values (current floor, ticket count) that every click handler and row
 * binding reads, then calls InitFloorInfoList and starts the once-per-second ticket recharge
 * coroutine, which OnClosePopup stops. Floor rows subscribe to _onChangeFloor as they are bound,
 * and RefreshFloorInfo raises it so only the chosen row shows its selected mark.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIPopupInfiniteTower : BasePopup
{
    [SerializeField]
    private UIDraggableRecyclePanel _dragPanelFloorList;

    [SerializeField]
    private UILabel _floorLabel;

    [SerializeField]
    private UILabel _ticketCountLabel;

    [SerializeField]
    private UILabel _remainRechargeTime;

    [SerializeField]
    private UILabel _goldChestValueLabel;

    [SerializeField]
    private GameObject _lockGoldChest;

    [SerializeField]
    private UILabel _recommendedPowerLabel;

    [SerializeField]
    private UIPanel _friendListPanel;
    [SerializeField]
    private UIDraggableRecyclePanel _dragPanelFriendList;

    private List<masquerade_netmodule.Infinite_FriendInfo> _friendList;
    /// <summary>
    /// Tower rows keyed by Floor, rebuilt by InitFloorInfoList from DataMgr's list;
    /// delegate_SetFloorInfo and OnClick_Start look rows up here.
    /// </summary>
    private Dictionary<int, InfiniteTowerData> _infiniteTowerDataDic;
    /// <summary>
    /// Friends grouped by floor, with keys 1 to the tower row count and each list possibly empty,
    /// so ShowFriendList can use a list's Count directly.
    /// </summary>
    private Dictionary<int, List<masquerade_netmodule.Infinite_FriendInfo>> _friendDicByFloor;
    private Coroutine _CountDownRemainTimeAddTicket;
    /// <summary>
    /// Seconds left until the next ticket; seeded from the server in Init and after opening the
    /// gold chest, and counted down by processRemainTimeAddTicket.
    /// </summary>
    private int _remainTimeAddTicket;
    /// <summary>
    /// Floor whose friends the friend panel shows; -1 until ShowFriendList picks one.
    /// </summary>
    private int _selectedFriendListFloor = -1;
    /// <summary>
    /// Floor the player has highlighted; starts at the server-reported floor and changes through
    /// RefreshFloorInfo. OnClick_Start proceeds only when it equals the current floor.
    /// </summary>
    private int _selectedFloor;
    /// <summary>
    /// Guards OnClick_Start against re-entry while the start-stage request is in flight.
    /// </summary>
    private bool _isOnClick_Start = false;
    /// <summary>
    /// False while InitFloorInfoList builds the list; delegate_SetFloorInfo broadcasts the initial
    /// selection only while it is false.
    /// </summary>
    private bool _isDoneInitFloorList;

    /// <summary>
    /// Raised with the newly selected floor; each bound floor row subscribes so it can toggle its
    /// selected mark.
    /// </summary>
    private event DelegateChangeFloor _onChangeFloor;

    public delegate void DelegateChangeFloor(int selectedFloor);

    /// <summary>
    /// Drops references to serialized widgets, cached data and event handlers when the popup is
    /// destroyed.
    /// </summary>
    void OnDestroy()
    {
        _dragPanelFloorList = null;
        _floorLabel = null;
        _ticketCountLabel = null;
        _remainRechargeTime = null;
        _goldChestValueLabel = null;
        _lockGoldChest = null;
        _recommendedPowerLabel = null;
        _friendListPanel = null;
        _dragPanelFriendList = null;

        if (_friendList != null)
        {
            for (int i = 0; i < _friendList.Count; ++i)
                _friendList[i] = null;
        }
        _friendList = null;

        if (_infiniteTowerDataDic != null)
        {
            // Keys are copied to a list first so assignments through the indexer do not happen
            // while Keys is being enumerated.
            List<int> tmpFloorList = new List<int>(_infiniteTowerDataDic.Keys);

            for (int i = 0; i < tmpFloorList.Count; ++i)
                _infiniteTowerDataDic[tmpFloorList[i]] = null;

            tmpFloorList = null;
        }
        _infiniteTowerDataDic = null;

        _friendDicByFloor = null;
        _CountDownRemainTimeAddTicket = null;
        _onChangeFloor = null;
    }

    /// <summary>
    /// Returns false after showing a disconnect or server error box when either server request
    /// fails; any exception is logged and also yields false.
    /// </summary>
    public override bool Init(params object[] paramList)
    {
        base.Init(paramList);

        try
        {
            masquerade_netmodule.Res_InfiniteTop_GetMyInfo res = NetModule.InfiniteTop_GetMyInfo();
            if (res == null)
            {
                ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
                return false;
            }

            if (res.mResult != (int)masquerade_netmodule.ERROR.SUCCESS)
            {
                ShowServerErrorMessageBox(res.mResult);
                return false;
            }

            // The position spot ID is turned into a floor through the tower data; if no row
            // matches, InfiniteTowerCurFloor and _selectedFloor keep their earlier values.
            ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.InfiniteTowerPositionSpotID = res.mPositionStageID;
            InfiniteTowerData curTowerData = Singleton<DataMgr>.Inst.GetInfiniteTowerData(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.InfiniteTowerPositionSpotID);
            if (curTowerData != null)
            {
                ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.InfiniteTowerCurFloor = curTowerData.Floor;
                _selectedFloor = curTowerData.Floor;
            }
            ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.InfiniteTowerTicketCount = res.mTicketCount;
            onRefreshTicketCount();

            _remainTimeAddTicket = res.mRemainTimeAddTicket;
            // The floor list is built before the recharge coroutine starts; if building fails, the
            // popup reports failure and no coroutine runs.
            if (!InitFloorInfoList())
            {
                return false;
            }
            _CountDownRemainTimeAddTicket = StartCoroutine(processRemainTimeAddTicket());
            return true;
        }
        catch (System.Exception ex)
        {
            CrashReportToolWrapper.LogHandledException(ex);
            return false;
        }
    }

    /// <summary>
    /// Stops the recharge countdown so it no longer writes to UserInfo or the label after the popup
    /// closes.
    /// </summary>
    public override void OnClosePopup()
    {
        if (_CountDownRemainTimeAddTicket != null)
        {
            StopCoroutine(_CountDownRemainTimeAddTicket);
            _CountDownRemainTimeAddTicket = null;
        }
    }

    public override void OnBackFromTop()
    {
    }

    public override void OnTop()
    {
    }

    /// <summary>
    /// Needs at least one ticket, otherwise shows a notice; with tickets it asks for confirmation
    /// and continues in delegate_OpenGoldChest.
    /// </summary>
    public void OnClick_GoldChest()
    {
        if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.InfiniteTowerTicketCount <= 0)
        {
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox(Singleton<DataMgr>.Inst.GetStringNameData(130006), MODAL_TYPE.OK, null);
            return;
        }
        ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox(Singleton<DataMgr>.Inst.GetStringNameData(130007), MODAL_TYPE.YESNO, delegate_OpenGoldChest);
    }

    /// <summary>
    /// Only a YES answer sends the request; on success processOpenGoldChest shows the reward.
    /// </summary>
    void delegate_OpenGoldChest(MSGBOX_RESULT result)
    {
        if (result == MSGBOX_RESULT.YES)
        {
            masquerade_netmodule.Res_InfiniteTop_UseGoldbox res = NetModule.InfiniteTop_UseGoldbox();
            if (res == null)
            {
                ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
                return;
            }

            if (res.mResult != (int)masquerade_netmodule.ERROR.SUCCESS)
            {
                ShowServerErrorMessageBox(res.mResult);
                return;
            }

            StartCoroutine(processOpenGoldChest(res));
        }
    }
    /// <summary>
    /// After a one-second wait, opens the reward popup with the gold gained, then stores the
    /// server's gold, ticket count and recharge time.
    /// </summary>
    IEnumerator processOpenGoldChest(masquerade_netmodule.Res_InfiniteTop_UseGoldbox res)
    {
        yield return new WaitForSeconds(1.0f);

        // The gain is computed before Gold is overwritten: with 1000 gold held and mRemainGold
        // 1500, the popup receives 500.
        MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupInfiniteTowerGoldBox", res.mRemainGold - ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Gold);
        ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Gold = res.mRemainGold;
        ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.InfiniteTowerTicketCount = res.mRemainTicket;
        onRefreshTicketCount();
        // The running countdown picks this value up on its next tick.
        _remainTimeAddTicket = res.mRemainTimeAddTicket;
    }

    /// <summary>
    /// Starts the stage only when the selected floor equals the current floor (lower and higher
    /// selections get different notices), enough tickets are held, the inventory is not full and no
    /// start request is pending.
    /// </summary>
    public void OnClick_Start()
    {
        if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.InfiniteTowerCurFloor > _selectedFloor)
        {
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox(Singleton<DataMgr>.Inst.GetStringNameData(130004), MODAL_TYPE.OK, null);
            return;
        }
        else if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.InfiniteTowerCurFloor < _selectedFloor)
        {
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox(Singleton<DataMgr>.Inst.GetStringNameData(130005), MODAL_TYPE.OK, null);
            return;
        }

        // Ticket cost comes from a formula keyed by the current floor, cast to int.
        int needTicket = (int)Singleton<DataMgr>.Inst.GetFormulaValueByLevel(FORMULA.INFINITE_TICKET_USE, ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.InfiniteTowerCurFloor);
        if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.InfiniteTowerTicketCount < needTicket)
        {
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox(Singleton<DataMgr>.Inst.GetStringNameData(130006), MODAL_TYPE.OK, null);
            return;
        }

        if(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().CheckInventoryFull())
            return;

        if (_isOnClick_Start)
            return;

        // The flag wraps the synchronous request, so a second click during the call returns early.
        _isOnClick_Start = true;

        masquerade_netmodule.Res_InfiniteTop_StartStage res = NetModule.InfiniteTop_StartStage();

        _isOnClick_Start = false;

        if (res == null)
        {
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
            return;
        }
        if (res.mResult != (int)masquerade_netmodule.ERROR.SUCCESS)
        {
            ShowServerErrorMessageBox(res.mResult);
            return;
        }

        if (!_infiniteTowerDataDic.ContainsKey(_selectedFloor))
        {
            Debug.LogWarning("##[Warning] Not found infiniteTowerData " + _selectedFloor + "Floor");
            return;
        }

        InfiniteTowerData towerData = _infiniteTowerDataDic[_selectedFloor];

        // Tickets are deducted locally using the same cost checked above.
        ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.InfiniteTowerTicketCount -= needTicket;
        onRefreshTicketCount();

        // Session key, continue cost and stage type are stored on GameMgr before the stage load
        // begins.
        ImmortalMonoBehaviourSingleton<GameMgr>.Inst.BattleSesssionKey = res.mPlaySessionKey;
        ImmortalMonoBehaviourSingleton<GameMgr>.Inst.SpecialStageNextContinueNeedRuby = res.mContinueNeedRuby;
        ImmortalMonoBehaviourSingleton<GameMgr>.Inst.StageType = STAGE_TYPE.InfiniteTower;
        ImmortalMonoBehaviourSingleton<Loading>.Inst.LoadStage(towerData.BackGroundScene_Name, towerData.Prefap_Name, true, OPERATIONPOINT.Max);
    }

    /// <summary>
    /// Formats the ticket label from the current count and the limit, both read from UserInfo.
    /// </summary>
    void onRefreshTicketCount()
    {
        _ticketCountLabel.text = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(130014), 
            ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.InfiniteTowerTicketCount, ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Infinite_Ticket_Limit);
    }

    /// <summary>
    /// Loops once per second until stopped in OnClosePopup. Below the ticket limit it adds a ticket
    /// whenever the countdown reaches zero and resets it to the recovery-period formula; at the
    /// limit it shows a fixed string and leaves the countdown untouched.
    /// </summary>
    IEnumerator processRemainTimeAddTicket()
    {
        while (true)
        {
            if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.InfiniteTowerTicketCount < ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Infinite_Ticket_Limit)
            {
                if (_remainTimeAddTicket <= 0)
                {
                    ++ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.InfiniteTowerTicketCount;
                    onRefreshTicketCount();

                    _remainTimeAddTicket = (int)Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.INFINITE_TICKET_RECOVERY_PERIOD);
                }

                // Remaining seconds are shown as zero-padded minutes and seconds: 125 gives 02 and
                // 05.
                int min = _remainTimeAddTicket / 60;
                int sec = _remainTimeAddTicket % 60;
                _remainRechargeTime.text = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(130013),
                    (min < 10) ? "0" + min : min.ToString(),
                    (sec < 10) ? "0" + sec : sec.ToString());

                // Because the zero check runs before display, a countdown of 0 adds the ticket and
                // resets first, so zero is never shown.
                --_remainTimeAddTicket;
            }
            else
            {
                _remainRechargeTime.text = Singleton<DataMgr>.Inst.GetStringNameData(109015);
            }

            yield return new WaitForSeconds(1.0f);
        }
    }

    /// <summary>
    /// Rebuilds the friend buckets and floor dictionary, repopulates the floor panel, scrolls to
    /// the current floor and selects it. Returns false after an error box if the friends request
    /// fails.
    /// </summary>
    public bool InitFloorInfoList()
    {
        _isDoneInitFloorList = false;
        
        masquerade_netmodule.Res_InfiniteTop_GetFriendsInfo res = NetModule.InfiniteTop_GetFriendsInfo();
        if (res == null)
        {
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
            _isDoneInitFloorList = true;
            return false;
        }

        if (res.mResult != (int)masquerade_netmodule.ERROR.SUCCESS)
        {
            ShowServerErrorMessageBox(res.mResult);

            _isDoneInitFloorList = true;
            return false;
        }

        if (_friendDicByFloor == null)
            _friendDicByFloor = new Dictionary<int, List<masquerade_netmodule.Infinite_FriendInfo>>();
        else
            _friendDicByFloor.Clear();

        // Keys are 1..Count, matching floor numbers; friends on a floor without a bucket are
        // dropped by the ContainsKey check.
        for (int i = 0; i < Singleton<DataMgr>.Inst.InfiniteTowerDataList.Count; ++i)
        {
            _friendDicByFloor.Add(i + 1, new List<masquerade_netmodule.Infinite_FriendInfo>());
        }

        InfiniteTowerData towerData = null;
        // Friends whose position ID matches no tower row are skipped.
        for (int i = 0; i < res.mFriendList.Count; ++i)
        {
            towerData = Singleton<DataMgr>.Inst.GetInfiniteTowerData(res.mFriendList[i].mPositionStageID);
            if (towerData == null)
                continue;

            if (_friendDicByFloor.ContainsKey(towerData.Floor))
            {
                _friendDicByFloor[towerData.Floor].Add(res.mFriendList[i]);
            }
        }

        if (_infiniteTowerDataDic == null)
            _infiniteTowerDataDic = new Dictionary<int, InfiniteTowerData>();
        else
            _infiniteTowerDataDic.Clear();

        // Floor numbers must be unique: a duplicate Floor makes Add throw, which Init catches and
        // reports as failure.
        for (int i = 0; i < Singleton<DataMgr>.Inst.InfiniteTowerDataList.Count; ++i)
        {
            _infiniteTowerDataDic.Add(Singleton<DataMgr>.Inst.InfiniteTowerDataList[i].Floor, Singleton<DataMgr>.Inst.InfiniteTowerDataList[i]);
        }

        _dragPanelFloorList.RemoveAll();
        // Row count equals the number of floors; delegate_SetFloorInfo binds each row.
        _dragPanelFloorList.Init(_infiniteTowerDataDic.Count, delegate_SetFloorInfo);

        // The list shows the top floor first, so the current floor sits at Count minus floor: with
        // 30 floors and current floor 28, index 2 is shown.
        int idx = _infiniteTowerDataDic.Count - ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.InfiniteTowerCurFloor;
        _dragPanelFloorList.ViewItemByIndex(idx);

        if(_infiniteTowerDataDic.ContainsKey(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.InfiniteTowerCurFloor))
        {
            // The row's Index, not its floor, is passed, since RefreshFloorInfo looks rows up by
            // that ID.
            RefreshFloorInfo(_infiniteTowerDataDic[ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.InfiniteTowerCurFloor].Index);
        }

        _isDoneInitFloorList = true;
        return true;
    }

    /// <summary>
    /// Binds a floor row at a list index in reverse order: with 30 rows, index 0 is floor 30 and
    /// index 29 is floor 1. Rows are flagged cleared below the current floor, locked above it and
    /// selected at _selectedFloor.
    /// </summary>
    void delegate_SetFloorInfo(UIListItem item, int index)
    {
        UIScrollInfiniteTowerFloor floorInfo_scroll = item.Target.GetComponent<UIScrollInfiniteTowerFloor>();
        if (floorInfo_scroll == null)
            return;

        int towerIndex = Singleton<DataMgr>.Inst.InfiniteTowerDataList.Count - index;
        if (!_infiniteTowerDataDic.ContainsKey(towerIndex))
            return;

        InfiniteTowerData infiniteTowerData = _infiniteTowerDataDic[towerIndex];
        if (infiniteTowerData == null)
            return;

        floorInfo_scroll.gameObject.SetActive(true);
        floorInfo_scroll.Init(
            this,
            infiniteTowerData,
            (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.InfiniteTowerCurFloor > infiniteTowerData.Floor),
            (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.InfiniteTowerCurFloor < infiniteTowerData.Floor),
            infiniteTowerData.Floor == _selectedFloor,
            _friendDicByFloor.ContainsKey(infiniteTowerData.Floor) ? _friendDicByFloor[infiniteTowerData.Floor] : null);

        // Each binding adds the row's handler to the event so later selections update its mark.
        _onChangeFloor += floorInfo_scroll.OnChangedFloor;

        // During the initial build, binding the selected floor's row broadcasts the selection to
        // the rows already subscribed.
        if (!_isDoneInitFloorList && infiniteTowerData.Floor == _selectedFloor)
            _onChangeFloor(_selectedFloor);
    }

    /// <summary>
    /// Looks up a tower row by its ID, updates the floor title and gold-chest reward for its floor,
    /// and makes that floor the selection, notifying subscribed rows.
    /// </summary>
    public void RefreshFloorInfo(int index)
    {
        InfiniteTowerData data = Singleton<DataMgr>.Inst.GetInfiniteTowerData(index);
        if (data == null)
            return;

        _floorLabel.text = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(130001), data.Floor);

        _selectedFloor = data.Floor;
        _onChangeFloor(_selectedFloor);

        _goldChestValueLabel.text = Singleton<DataMgr>.Inst.GetFormulaValueByLevel(FORMULA.INFINITE_GOLD_BOX_REWARD, data.Floor).ToString();
    }

    public void OnClick_CloseFriendList()
    {
        NGUITools.SetActive(_friendListPanel.gameObject, false);
    }


    /// <summary>
    /// Opens the friend panel only for a floor that has a bucket, sizing the list to that bucket's
    /// count; rows are bound by delegate_SetFriendInfo.
    /// </summary>
    public void ShowFriendList(int floor)
    {
        if (!_friendDicByFloor.ContainsKey(floor))
            return;

        _selectedFriendListFloor = floor;

        _dragPanelFriendList.RemoveAll();
        _dragPanelFriendList.Init(_friendDicByFloor[_selectedFriendListFloor].Count, delegate_SetFriendInfo);
        NGUITools.SetActive(_friendListPanel.gameObject, true);
    }

    /// <summary>
    /// Binds the friend at the given index within the bucket of _selectedFriendListFloor.
    /// </summary>
    void delegate_SetFriendInfo(UIListItem item, int index)
    {
        if (!_friendDicByFloor.ContainsKey(_selectedFriendListFloor))
            return;

        if (0 > index && 0 >= _friendDicByFloor[_selectedFriendListFloor].Count)
            return;

        UIScrollInfiniteTowerFriend friendInfo_scroll = item.Target.GetComponent<UIScrollInfiniteTowerFriend>();
        if (friendInfo_scroll == null)
            return;

        friendInfo_scroll.gameObject.SetActive(true);
        friendInfo_scroll.Init(_friendDicByFloor[_selectedFriendListFloor][index]);
    }
}
