/*
 * Shows the corps battle popup with two tabs: rank rows from local data that the player can start
 * a battle from, and a server-fetched list of ongoing battles. Init loads the rank list, fetches
 * battles through netModuleCorpsBattle_GetList into the shared LobbyInfo.ListCorpsBattle, then
 * opens a tab. Each tab click binds its recycle panel to a row delegate that fills one row per
 * index. Starting a battle calls the server, fetches the list again and switches to the playing
 * tab. Tab changes and exit pass the current tab's state to UIBadgeMgr.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using masquerade_netmodule;

public class UICorpsBattle : BasePopup
{
    public enum TabType
    {
        None = 0,
        TAB_Summon = 1,
        TAB_Playing = 2,
    }

    [SerializeField]
    private UIDraggableRecyclePanel _dragPanel_CorpsBattleSummon;
    [SerializeField]
    private UIDraggableRecyclePanel _dragPanel_CorpsBattlePlaying;
    [SerializeField]
    private UIToggle _toggleCorpsBattleSummon;
    [SerializeField]
    private UIToggle _toggleCorpsBattlePlaying;

    [SerializeField]
    private GameObject _goBadgeCorpsBattleSummon;
    [SerializeField]
    private GameObject _goBadgeCorpsBattlePlaying;


    /// <summary>
    /// _curTabType also guards the tab handlers, which do nothing when asked for the tab already
    /// shown.
    /// </summary>
    private TabType _curTabType = TabType.None;
    /// <summary>
    /// Rank rows for the summon tab; loaded once from DataMgr and kept across later Init calls.
    /// </summary>
    private List<CorpsBattleRankData> _summonkList = null;


    /// <summary>
    /// Time.unscaledTime at the last successful list fetch; handed to every playing row together
    /// with its entry.
    /// </summary>
    public float _saveRemainRealTime = 0;

    private void OnDestroy()
    {
        _dragPanel_CorpsBattlePlaying = null;
        _dragPanel_CorpsBattleSummon = null;
    }

    public override bool Init(params object[] paramList)
    {
        base.Init(paramList);

        try
        {
            if (paramList != null)
            {
                if (paramList.Length > 0)
                {
                    // The first argument is unboxed to TabType and only picks the starting tab;
                    // the owner check below can override it.
                    _curTabType = (TabType)paramList[0];
                }
            }

            if (_summonkList == null)
            {
                _summonkList = Singleton<DataMgr>.Inst.GetListCorpsBattleRankData();
            }

            if (_summonkList == null)
            {
                Debug.LogWarning(Text.Str("##[Warning] GetListCorpsBattleRankData Is Null !!!"));
                return false;
            }

            // A failed fetch has already shown its alert, so Init only reports failure.
            bool result = netModuleCorpsBattle_GetList();
            if (result == false)
                return false;


            // If any listed battle belongs to the current user, the playing tab opens regardless
            // of the requested tab.
            var corp = LobbyInfo.ListCorpsBattle.Find(data => data.mOwnerUserIdx == ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.UserIdx);
            if(corp != null)
            {
                _curTabType = TabType.TAB_Playing;
            }


            switch (_curTabType)
            {
                case TabType.None:
                case TabType.TAB_Summon:
                    // Reset to None so the handler's already-on-this-tab guard does not skip the
                    // panel setup, and so no badge hand-off for a previous tab runs on first open.
                    _curTabType = TabType.None;
                    OnClick_TabCorpsBattleSummon();
                    break;

                case TabType.TAB_Playing:
                    _curTabType = TabType.None;
                    OnClick_TabCorpsBattlePlaying();
                    break;
            }

            // Unity's Invoke finds the method by this name string, so renaming
            // invokeCheckAutoEquipPopup silently stops the delayed call.
            base.Invoke("invokeCheckAutoEquipPopup", 0.1f);


        }
        catch (Exception exception)
        {
            CrashReportToolWrapper.LogHandledException(exception);
            return false;
        }

        return true;
    }

    void invokeCheckAutoEquipPopup()
    {
        ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.CheckAutoEquipPopup();
    }

    /// <summary>
    /// A null response shows the disconnect alert and a non-zero mResult shows the server error,
    /// both returning false. On success it updates the ticket count and top-menu currency, replaces
    /// LobbyInfo.ListCorpsBattle, sorts it in place and stamps the fetch time.
    /// </summary>
    private bool netModuleCorpsBattle_GetList()
    {
        Res_CorpsBattle_GetList res_CorpsBattle_GetList = NetModule.CorpsBattle_GetList();

        if (res_CorpsBattle_GetList == null)
        {
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
            return false;
        }

        if (res_CorpsBattle_GetList.mResult != 0)
        {
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(res_CorpsBattle_GetList.mResult, null, false, false);
            return false;
        }

        MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPage("UICityTopMenu", "showEtcCurrency", CURRENCY.CORPSBATTLETICKET);

        ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.TicketCropsBattle = res_CorpsBattle_GetList.mCorpsBattleTicket;

        LobbyInfo.ListCorpsBattle = res_CorpsBattle_GetList.mListCorpBattleInfo;
        sortCorpsBattleList(LobbyInfo.ListCorpsBattle);

        _saveRemainRealTime = Time.unscaledTime;

        return true;
    }

    /// <summary>
    /// The row is hidden first so a recycled row stays hidden when the index is out of range, the
    /// component is missing or its Init fails.
    /// </summary>
    private void delegateCorpsBattleList(UIListItem item, int index)
    {
        item.Target.gameObject.SetActive(false);

        if (index < 0 || index >= _summonkList.Count)
        {
            return;
        }

        var script = item.Target.gameObject.GetComponent<UIScrollCorpsBattleSummon>();
        if (script == null)
        {
            return;
        }

        bool result = script.Init(base.gameObject, _summonkList[index]);
        if (result == false)
        {
            return;
        }

        item.Target.gameObject.SetActive(true);

    }

    /// <summary>
    /// Same pattern as the summon delegate, reading LobbyInfo.ListCorpsBattle and passing the fetch
    /// time stamp.
    /// </summary>
    private void delegatePlayingList(UIListItem item, int index)
    {
        item.Target.gameObject.SetActive(false);

        if (index < 0 || index >= LobbyInfo.ListCorpsBattle.Count)
        {
            return;
        }

        var script = item.Target.gameObject.GetComponent<UIScrollCorpsBattlePlaying>();
        if (script == null)
        {
            return;
        }

        bool result = script.Init(base.gameObject, LobbyInfo.ListCorpsBattle[index], _saveRemainRealTime);
        if (result == false)
        {
            return;
        }

        item.Target.gameObject.SetActive(true);

    }

    /// <summary>
    /// The current user's battles come first, ordered by mRemainTime ascending. The rest are
    /// grouped by mStatus with 2 first, then 3, then 1, and equal statuses by mRemainTime
    /// ascending; for example other users' battles with statuses 1, 3, 2 end up as 2, 3, 1.
    /// </summary>
    private void sortCorpsBattleList(List<CorpBattleInfo> list)
    {
        list.Sort((a, b)=>
        {
            if (a.mOwnerUserIdx != ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.UserIdx && b.mOwnerUserIdx == ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.UserIdx)
            {
                //return 1 이면 a, b자리바꿈.
                return 1;
            }
            else if(a.mOwnerUserIdx == ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.UserIdx && b.mOwnerUserIdx != ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.UserIdx)
            {
                return -1;
            }
            else if (a.mOwnerUserIdx == ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.UserIdx && b.mOwnerUserIdx == ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.UserIdx)
            {
                return a.mRemainTime.CompareTo(b.mRemainTime);
            }


            // Only reached when neither battle is the current user's; a negative result places a
            // before b.
            if (b.mStatus == 1)
            {
                if (a.mStatus == 1)
                {
                    return a.mRemainTime.CompareTo(b.mRemainTime);
                }
                else if (a.mStatus == 2)
                {
                    return -1;
                }
                else if (a.mStatus == 3)
                {
                    return -1;
                }
                else
                {
                    return -1;
                }
            }
            else if (b.mStatus == 2)
            {
                if (a.mStatus == 1)
                {                  
                    return 1;
                }
                else if (a.mStatus == 2)
                {
                    return a.mRemainTime.CompareTo(b.mRemainTime);                   
                }
                else if (a.mStatus == 3)
                {
                    return 1;
                }
                else
                {
                    return -1;
                }
            }
            else if (b.mStatus == 3)
            {
                if (a.mStatus == 1)
                {
                    return 1;
                }
                else if (a.mStatus == 2)
                {
                    return -1;
                }
                else if (a.mStatus == 3)
                {
                    return a.mRemainTime.CompareTo(b.mRemainTime);
                }
                else
                {                  
                    return -1;
                }
            }
            else
            {
                return a.mRemainTime.CompareTo(b.mRemainTime);
            }
        });
    }

    /// <summary>
    /// Opens a battle at the rank of the chosen summon row; out-of-range indices are ignored. Null
    /// and error replies are handled as in the list fetch.
    /// </summary>
    private void onSummonCorpsBattle(int index)
    {
        if (index < 0 || index >= _summonkList.Count)
        {
            return;
        }

        Res_CorpsBattle_Open res_CorpsBattle_Open = NetModule.CorpsBattle_Open((byte)_summonkList[index].Rank);
        if (res_CorpsBattle_Open == null)
        {
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
            return;
        }

        if (res_CorpsBattle_Open.mResult != 0)
        {
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(res_CorpsBattle_Open.mResult, null, false, false);
            return;
        }

        // The ticket count comes from the server reply, not from a local decrement.
        ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.TicketCropsBattle = res_CorpsBattle_Open.mRemainCorpsBattleTicketCnt;

        CorpsBattleData corpBattleData = Singleton<DataMgr>.Inst.GetCorpsBattleData(res_CorpsBattle_Open.mCorpsBattleID);
        if (corpBattleData == null)
        {
            // A missing battle data row returns here, before the refresh and tab switch.
            return;
        }

        // The rank number is the fallback label when no rank name data is found.
        string temp = corpBattleData.Rank.ToString();

        CorpsBattleRankData data = Singleton<DataMgr>.Inst.GetCorpsBattleRankData(corpBattleData.Rank);
        if (data != null)
        {
            temp = Singleton<DataMgr>.Inst.GetStringNameData(data.StringIndex);
        }

        NPCData npcData = Singleton<DataMgr>.Inst.GetNPCData(corpBattleData.BossIndex);
        // The confirmation message is shown only when the boss NPC data exists; the refresh below
        // runs either way.
        if (npcData != null)
        {
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox(
                string.Format(Singleton<DataMgr>.Inst.GetStringNameData(112144), Singleton<DataMgr>.Inst.GetStringNameData(npcData.StringIndex), temp), MODAL_TYPE.OK);
        }

        // Fetch again so the new battle is listed and sorted before the playing tab binds to the
        // list.
        netModuleCorpsBattle_GetList();

        OnClick_TabCorpsBattlePlaying();


    }

    /// <summary>
    /// Drops the entry at index and rebinds the playing panel to the new count; index must lie
    /// inside the list or RemoveAt throws.
    /// </summary>
    private void onTimeEndCorpBattleInfo(int index)
    {
        LobbyInfo.ListCorpsBattle.RemoveAt(index);
        _dragPanel_CorpsBattlePlaying.Init(LobbyInfo.ListCorpsBattle.Count, delegatePlayingList);
    }


    #region [ Button function ]

    /// <summary>
    /// Leaving the playing tab passes the current battle list to UIBadgeMgr before switching.
    /// </summary>
    public void OnClick_TabCorpsBattleSummon()
    {
        if (_curTabType == TabType.TAB_Summon)
        {
            return;
        }

        if (_curTabType == TabType.TAB_Playing)
        {
            Singleton<UIBadgeMgr>.Inst.AddCorpsBattlePlayingList(LobbyInfo.ListCorpsBattle);
        }

        _curTabType = TabType.TAB_Summon;

        _dragPanel_CorpsBattleSummon.gameObject.SetActive(true);
        _dragPanel_CorpsBattlePlaying.gameObject.SetActive(false);

        _toggleCorpsBattleSummon.value = true;

        _dragPanel_CorpsBattleSummon.Init(_summonkList.Count, delegateCorpsBattleList);

        checkTabBadge();
    }

    /// <summary>
    /// Leaving the summon tab clears UIBadgeMgr's rank list before switching.
    /// </summary>
    public void OnClick_TabCorpsBattlePlaying()
    {
        if (_curTabType == TabType.TAB_Playing)
        {
            return;
        }

        if (_curTabType == TabType.TAB_Summon)
        {
            Singleton<UIBadgeMgr>.Inst.ClearCorpsBattleRankList();
        }

        _curTabType = TabType.TAB_Playing;

        _dragPanel_CorpsBattleSummon.gameObject.SetActive(false);
        _dragPanel_CorpsBattlePlaying.gameObject.SetActive(true);

        _toggleCorpsBattlePlaying.value = true;

        _dragPanel_CorpsBattlePlaying.Init(LobbyInfo.ListCorpsBattle.Count, delegatePlayingList);
        checkTabBadge();
    }


    /// <summary>
    /// The summon-tab badge follows the playing-list check and the playing-tab badge follows the
    /// rank count; a null battle list hides the summon badge.
    /// </summary>
    private void checkTabBadge()
    {
        if (LobbyInfo.ListCorpsBattle != null)
        {
            _goBadgeCorpsBattleSummon.SetActive(Singleton<UIBadgeMgr>.Inst.CheckCorpsBattlePlaying(LobbyInfo.ListCorpsBattle));
        }
        else
        {
            _goBadgeCorpsBattleSummon.SetActive(false);
        }

        _goBadgeCorpsBattlePlaying.SetActive(Singleton<UIBadgeMgr>.Inst.GetCountCorpsBattleRank() > 0);
    }

    /// <summary>
    /// Does the same badge hand-off as a tab switch for whichever tab is open, then restores the
    /// top menu's currency, notifies the challenge popup and closes; nothing closes when LobbyMgr
    /// has no instance.
    /// </summary>
    public override void OnClick_Exit()
    {
        if (_curTabType == TabType.TAB_Playing)
        {
            Singleton<UIBadgeMgr>.Inst.AddCorpsBattlePlayingList(LobbyInfo.ListCorpsBattle);
        }
        else if (_curTabType == TabType.TAB_Summon)
        {
            Singleton<UIBadgeMgr>.Inst.ClearCorpsBattleRankList();
        }

        if (MonoBehaviourSingleton<LobbyMgr>.Inst != null)
        {
            MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPage("UICityTopMenu", "showEtcCurrency", CURRENCY.FRIENDSHIPPOINT);
            MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPopup("UIPopupChallenge", "corpBattleBadgeCheck", null);
            MonoBehaviourSingleton<LobbyMgr>.Inst.CloseUIPopup(this);
        }
    }

    #endregion

}
