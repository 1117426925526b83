/*
 * Shows the clear screen for an infinite tower or daily dungeon run. Init reports the result to
 * the server for the given stage type. It then updates the player's gold, ruby and items from the
 * reply and fills the stats, exp bar and reward list. The reward rows are rebuilt into
 * _showRewardItemList, which the recycle panel reads back through delegateRewardList as rows come
 * into view. Restart and exit both load the lobby and then force-destroy the stage; restart also
 * queues the stage's popup to open there.
 */
using System;
using System.Collections.Generic;
using masquerade_netmodule;
using UnityEngine;

public class UIResultSpecialStage : MonoBehaviour
{
    [SerializeField]
    private UILabel _killCount;

    [SerializeField]
    private UILabel _multiKillCount;

    [SerializeField]
    private UILabel _comboCount;

    [SerializeField]
    private UILabel _clearTime;

    [SerializeField]
    private UILabel _restartLabel;

    [SerializeField]
    private UILabel _curLv;

    [SerializeField]
    private UISprite _lvMaxImg;

    [SerializeField]
    private UISlider _expBar;

    [SerializeField]
    private UILabel _expTxt;

    [SerializeField]
    private UIDraggableRecyclePanel _scrollPanelItemList;

    /// <summary>
    /// Rows the reward panel draws, in order: gold, ruby, jewels, then other items. Gold and ruby
    /// rows are made-up ItemInfo entries marked by mID 1 and 2, with the amount in mCnt.
    /// </summary>
    private List<ItemInfo> _showRewardItemList;

    /// <summary>
    /// Set in Init and read again by OnClick_Restart to pick which lobby popup to queue.
    /// </summary>
    private STAGE_TYPE _stageType = STAGE_TYPE.InfiniteTower;

    /// <summary>
    /// Returns true when the result was reported and the screen filled. Returns false on a null
    /// reply, a nonzero server result or any exception. Stage types other than the two handled fall
    /// through the switch and return true with nothing sent or shown.
    /// </summary>
    public bool Init(STAGE_TYPE stageType)
    {
        try
        {
            _stageType = stageType;

            switch (_stageType)
            {
                case STAGE_TYPE.InfiniteTower:
                    _restartLabel.text = Singleton<DataMgr>.Inst.GetStringNameData(102008);

                    // Reports a win (mWin 1) for the tower spot the player is on, with the clear
                    // time, best combo and total kills taken from StageMgr.
                    Req_InfiniteTop_EndStage req_InfiniteTop_EndStage = new Req_InfiniteTop_EndStage();
                    req_InfiniteTop_EndStage.mPlayStageID = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.InfiniteTowerPositionSpotID;
                    req_InfiniteTop_EndStage.mPlaySessionKey = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.BattleSesssionKey;
                    req_InfiniteTop_EndStage.mWin = 1;
                    req_InfiniteTop_EndStage.mClearTime = ImmortalMonoBehaviourSingleton<StageMgr>.Inst.GetClearTimeForNetModule();
                    req_InfiniteTop_EndStage.mComboCount = ImmortalMonoBehaviourSingleton<StageMgr>.Inst.MaxComboCount;
                    req_InfiniteTop_EndStage.mKillNPCCount = ImmortalMonoBehaviourSingleton<StageMgr>.Inst.TotalMonsterKillCount;
                    Res_InfiniteTop_EndStage res_InfiniteTop_EndStage = NetModule.InfiniteTop_EndStage(req_InfiniteTop_EndStage);
                    // A null reply is handled as a lost connection: the stage is torn down and
                    // Init fails.
                    if (res_InfiniteTop_EndStage == null)
                    {
                        ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowDisconnectedMsgbox(false);
                        ImmortalMonoBehaviourSingleton<StageMgr>.Inst.ForceDestroy();
                        return false;
                    }
                    else if (res_InfiniteTop_EndStage.mResult != 0)
                    {
                        // A nonzero result shows the server error, and closing it sends the player
                        // to the field map.
                        ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(res_InfiniteTop_EndStage.mResult, new DelegateMsgBoxResult(MonoBehaviourSingleton<InGameUIHandler>.Inst.OnMsgBoxResultToFieldMap), false, false);
                        return false;
                    }

                    // Gains are derived before the local totals are overwritten, as the server's
                    // remaining amount minus the client's. With 1000 gold locally and mRemainGold
                    // 1250, the row shows 250. A zero or negative difference produces no row.
                    int towerGold = res_InfiniteTop_EndStage.mRemainGold - ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Gold;
                    int towerRuby = res_InfiniteTop_EndStage.mRemainRuby - ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Ruby;
                    ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Gold = res_InfiniteTop_EndStage.mRemainGold;
                    ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Ruby = res_InfiniteTop_EndStage.mRemainRuby;

                    showClearInfo();
                    showExpUI(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetLevel(), ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetExp());

                    // Built before AddListItem merges the reply into the inventory, so it runs
                    // against the inventory as it stood before this reward.
                    List<ItemInfo> rewardList = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetItemInfoListByDeductMyInven(res_InfiniteTop_EndStage.mListAddItem);

                    ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().AddListItem(res_InfiniteTop_EndStage.mItemVersion, res_InfiniteTop_EndStage.mListAddItem_Equip, res_InfiniteTop_EndStage.mListAddItem, res_InfiniteTop_EndStage.mNewMask);

                    showRewardItemList(_scrollPanelItemList, towerGold, towerRuby, res_InfiniteTop_EndStage.mListAddItem_Equip, res_InfiniteTop_EndStage.mListAddItem_Jewel, rewardList);
                    break;
                case STAGE_TYPE.DailyDungeon:
                    _restartLabel.text = Singleton<DataMgr>.Inst.GetStringNameData(102009);

                    Req_WeekDungeon_EndStage req_WeekDungeon_EndStage = new Req_WeekDungeon_EndStage();
                    req_WeekDungeon_EndStage.mPlaySessionKey = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.BattleSesssionKey;
                    // Same report as the tower branch, but with mClear 1 and no stage id; the
                    // session key identifies the run.
                    req_WeekDungeon_EndStage.mClear = 1;
                    req_WeekDungeon_EndStage.mClearTime = ImmortalMonoBehaviourSingleton<StageMgr>.Inst.GetClearTimeForNetModule();
                    req_WeekDungeon_EndStage.mComboCount = ImmortalMonoBehaviourSingleton<StageMgr>.Inst.MaxComboCount;
                    req_WeekDungeon_EndStage.mKillNPCCount = ImmortalMonoBehaviourSingleton<StageMgr>.Inst.TotalMonsterKillCount;
                    Res_WeekDungeon_EndStage res_WeekDungeon_EndStage = NetModule.WeekDungeon_EndStage(req_WeekDungeon_EndStage);
                    // This branch uses the alert variant for a lost connection, and its server
                    // error box below closes with no follow-up callback.
                    if (res_WeekDungeon_EndStage == null)
                    {
                        ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
                        ImmortalMonoBehaviourSingleton<StageMgr>.Inst.ForceDestroy();
                        return false;
                    }
                    else if (res_WeekDungeon_EndStage.mResult != 0)
                    {
                        ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(res_WeekDungeon_EndStage.mResult, null, false, false);
                        return false;
                    }

                    // One daily ticket is taken off locally, and only after the server accepted
                    // the clear.
                    ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.DailyDungeonTicketCount = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.DailyDungeonTicketCount - 1;
                    int diffGold = res_WeekDungeon_EndStage.mRemainGold - ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Gold;
                    int diffRuby = res_WeekDungeon_EndStage.mRemainRuby - ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Ruby;
                    ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Gold = res_WeekDungeon_EndStage.mRemainGold;
                    ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Ruby = res_WeekDungeon_EndStage.mRemainRuby;

                    showClearInfo();
                    showExpUI(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetLevel(), ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetExp());

                    List<ItemInfo> rewardList2 = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetItemInfoListByDeductMyInven(res_WeekDungeon_EndStage.mListAddItem);

                    ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().AddListItem(res_WeekDungeon_EndStage.mItemVersion, res_WeekDungeon_EndStage.mListAddItem_Equip, res_WeekDungeon_EndStage.mListAddItem, res_WeekDungeon_EndStage.mNewMask);

                    showRewardItemList(_scrollPanelItemList, diffGold, diffRuby, res_WeekDungeon_EndStage.mListAddItem_Equip, res_WeekDungeon_EndStage.mListAddItem_Jewel, rewardList2);

                    // The completion event goes to the tracker only on this success path.
                    ImmortalMonoBehaviourSingleton<HiveMgr>.Inst.Tracker_SendEvent(HiveMgr.TRACKER_EVENT.DailyDungeonComplete);
                    break;
            }

            return true;
        }
        catch (Exception ex)
        {
            // Any exception from the network call or the UI setup is logged as handled and turned
            // into a false return instead of propagating.
            CrashReportToolWrapper.LogHandledException(ex);
            return false;
        }
    }

    /// <summary>
    /// Rebuilds the row list in place and resets the panel to the new count; the same list object
    /// is reused across calls.
    /// </summary>
    private void showRewardItemList(UIDraggableRecyclePanel uiDragList, int gold, int ruby, List<ItemInfo_Equip> equipList, List<ItemInfo_Jewel> jewelList, List<ItemInfo> etcList)
    {
        if (_showRewardItemList == null)
        {
            _showRewardItemList = new List<ItemInfo>();
        }
        _showRewardItemList.Clear();

        // Only a positive amount gets a row, so a run that earned no gold adds none.
        if (gold > 0)
        {
            ItemInfo itemInfo = new ItemInfo();
            itemInfo.mID = 1;
            itemInfo.mCnt = (short)gold;
            _showRewardItemList.Add(itemInfo);
        }

        if (ruby > 0)
        {
            ItemInfo itemInfo = new ItemInfo();
            itemInfo.mID = 2;
            itemInfo.mCnt = (short)ruby;
            _showRewardItemList.Add(itemInfo);
        }

        // 보석은 따로!
        for (int i = 0; i < jewelList.Count; i++)
        {
            _showRewardItemList.Add(jewelList[i]);
        }

        // 나머지는 같이!
        for (int i = 0; i < etcList.Count; i++)
        {
            _showRewardItemList.Add(etcList[i]);
        }

        // The panel then asks delegateRewardList for each visible row by index.
        uiDragList.Init(_showRewardItemList.Count, delegateRewardList, null);
    }

    /// <summary>
    /// Hides the row first and shows it again only if the index is in range and the row's init call
    /// succeeds, so a failed or stale row stays hidden. mID 1 and 2 take the money path; every
    /// other entry is set up from its mIdx.
    /// </summary>
    private void delegateRewardList(UIListItem item, int index)
    {
        item.Target.SetActive(false);

        if (index < 0 || index >= _showRewardItemList.Count)
        {
            return;
        }

        UIGameRewardItemSimpleInfo rewardItem = item.Target.GetComponent<UIGameRewardItemSimpleInfo>();
        if (_showRewardItemList[index].mID == 1)
        {
            if (!rewardItem.InitByMoney(base.gameObject, ITEMTYPE.GOLD, _showRewardItemList[index].mCnt, false))
            {
                return;
            }
        }
        else if (_showRewardItemList[index].mID == 2)
        {
            if (!rewardItem.InitByMoney(base.gameObject, ITEMTYPE.RUBY, _showRewardItemList[index].mCnt, false))
            {
                return;
            }
        }
        else if (!rewardItem.InitByIID(base.gameObject, _showRewardItemList[index].mIdx, _showRewardItemList[index].mCnt, false, false, false))
        {
            return;
        }

        item.Target.SetActive(true);
    }

    /// <summary>
    /// Tooltip handler keyed by row index, which it does not range-check. Gold, ruby and action
    /// point rows open nothing.
    /// </summary>
    private void onClickRewardItemSimpleInfo(int index)
    {
        ITEMTYPE itemType = GlobalFunction.GetItemType(_showRewardItemList[index].mID);
        if (itemType == ITEMTYPE.GOLD || itemType == ITEMTYPE.RUBY || itemType == ITEMTYPE.ACTIONPOINT)
        {
            return;
        }

        // 장비는 툴팁 보여주지 않기
        if (itemType != ITEMTYPE.EQUIPMENT)
        {
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowUITooltipItemSimpleInfo(_showRewardItemList[index].mIdx, _showRewardItemList[index].mID, 1);
        }
    }

    /// <summary>
    /// Copies the run's totals from StageMgr; the clear time goes through the remaining-time
    /// formatter.
    /// </summary>
    private void showClearInfo()
    {
        _killCount.text = ImmortalMonoBehaviourSingleton<StageMgr>.Inst.TotalMonsterKillCount.ToString();
        _multiKillCount.text = ImmortalMonoBehaviourSingleton<StageMgr>.Inst.MaxMultiKillCount.ToString();
        _comboCount.text = ImmortalMonoBehaviourSingleton<StageMgr>.Inst.MaxComboCount.ToString();
        _clearTime.text = ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetStringRemainTime(ImmortalMonoBehaviourSingleton<StageMgr>.Inst.TotalClearTimeOfStage);
    }

    /// <summary>
    /// The lobby page and popup are set before LoadLobby, so they are in place before the load
    /// starts. For other stage types, NextLobbyPopup keeps whatever it held before. The daily
    /// dungeon popup gets a single parameter, 0.
    /// </summary>
    public void OnClick_Restart()
    {
        LobbyInfo.NextLobbyPage = "UICity";

        switch (_stageType)
        {
            case STAGE_TYPE.InfiniteTower:
                {
                    LobbyInfo.NextLobbyPopup = "UIPopupInfiniteTower";
                    break;
                }
            case STAGE_TYPE.DailyDungeon:
                {
                    LobbyInfo.NextLobbyPopup = "UIPopupDailyDungeon";
                    LobbyInfo.NextLobbyPopupParamList = new object[]
                    {
                        0
                    };
                    break;
                }
        }

        ImmortalMonoBehaviourSingleton<Loading>.Inst.LoadLobby(MYSPACE.Lobby, ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.MyCity, true, OPERATIONPOINT.Max, 0, false, false);

        // The stage is destroyed only after the lobby load has been requested.
        ImmortalMonoBehaviourSingleton<StageMgr>.Inst.ForceDestroy();
    }

    public void OnClick_Exit()
    {
        LobbyInfo.NextLobbyPage = "UICity";

        ImmortalMonoBehaviourSingleton<Loading>.Inst.LoadLobby(MYSPACE.Lobby, ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.MyCity, true, OPERATIONPOINT.Max, 0, false, false);

        ImmortalMonoBehaviourSingleton<StageMgr>.Inst.ForceDestroy();
    }

    /// <summary>
    /// Level 50 and above counts as max: the max badge shows, and the bar and text are blanked.
    /// Below that, progress is the share of the gap between this level's and the next level's
    /// accumulated exp.
    /// </summary>
    private void showExpUI(int lv, int exp)
    {
        if (lv >= 50)
        {
            NGUITools.SetActive(_lvMaxImg.gameObject, true);

            _curLv.text = ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetStringUserInfoByLevel("Lv.", lv.ToString(), string.Empty);
            _expBar.value = 0F;
            _expTxt.text = string.Empty;
        }
        else
        {
            EXPData curExpData = Singleton<DataMgr>.Inst.GetExpData(lv + 1);
            EXPData prevExpData = Singleton<DataMgr>.Inst.GetExpData(lv);

            _curLv.text = ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetStringUserInfoByLevel("Lv.", lv.ToString(), string.Empty);
            // Example: accumulated 1000 at this level, 1500 at the next and exp 1200 give
            // (1200-1000)/(1500-1000) = 0.4, shown as 40.00%.
            _expBar.value = (float)(exp - prevExpData.Accumulate_EXP) / (float)(curExpData.Accumulate_EXP - prevExpData.Accumulate_EXP);
            _expTxt.text = (_expBar.value * 100F).ToString("F2") + "%";

            NGUITools.SetActive(_lvMaxImg.gameObject, false);
        }
    }

    /// <summary>
    /// Drops the serialized references and clears each stored reward entry before releasing the
    /// list.
    /// </summary>
    private void OnDestroy()
    {
        _killCount = null;
        _multiKillCount = null;
        _comboCount = null;
        _clearTime = null;
        _restartLabel = null;

        _curLv = null;
        _lvMaxImg = null;
        _expBar = null;
        _expTxt = null;

        _scrollPanelItemList = null;

        if (_showRewardItemList != null)
        {
            for (int i = 0; i < _showRewardItemList.Count; i++)
            {
                _showRewardItemList[i] = null;
            }
        }

        _showRewardItemList = null;
    }
}
