/*
 * Shows the reward popup after a corps battle: Init takes the battle ID and game ID, fills the
 * labels with the boss name, claims the rewards from the server, lays out the reward icons and
 * lists attending users by kill count. The row delegate reads the stored server reply to rank each
 * user, and exit reopens the corps battle popup.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using masquerade_netmodule;

public class UICorpsBattleReward : BasePopup
{
    [SerializeField]
    private UIDraggableRecyclePanel _dragPanelCharList;
    [SerializeField]
    private UILabel _lblTitle;
    [SerializeField]
    private UILabel _lblCorpsName;
    [SerializeField]
    private UILabel _lblCorpsMsg;
    [SerializeField]
    private UIGrid _gridParentRewardItem;


    private List<UIGameItemSimpleIconInfo> _listRewardItem;

    private CorpsBattleData _corpsBattleData;

    private Res_CorpsBattle_RewardGame _resRewardCorpBattle;


	private void OnDestroy()
	{
		_dragPanelCharList = null;
		_lblTitle = null;
		_lblCorpsName = null;
		_lblCorpsMsg = null;
		_corpsBattleData = null;
		_resRewardCorpBattle = null;
	}

	public override bool Init(params object[] paramList)
	{
		base.Init(paramList);

		try
		{
			_isFakePage = false;

			// Both arguments are unboxed, so they must be a boxed int and a boxed long; any other
			// type throws and is caught below, returning false. An unknown battle ID likewise
			// throws at BossIndex.
			int corpBattleID = (int)paramList[0];
			long gameID = (long)paramList[1];

			_corpsBattleData = Singleton<DataMgr>.Inst.GetCorpsBattleData(corpBattleID);
			NPCData npcdata = Singleton<DataMgr>.Inst.GetNPCData(_corpsBattleData.BossIndex);

			_lblTitle.text = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(112115), npcdata != null ? Singleton<DataMgr>.Inst.GetStringNameData(npcdata.StringIndex) : string.Empty);
			_lblCorpsName.text = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(112130), npcdata != null ? Singleton<DataMgr>.Inst.GetStringNameData(npcdata.StringIndex) : string.Empty);
			_lblCorpsMsg.text = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(112116), npcdata != null ? Singleton<DataMgr>.Inst.GetStringNameData(npcdata.StringIndex) : string.Empty);


			// The labels are set before this call, so they stay filled even when it fails.
			_resRewardCorpBattle = NetModule.CorpsBattle_RewardGame(gameID);
			if (_resRewardCorpBattle == null)
			{
				ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
				return false;
			}

			if (_resRewardCorpBattle.mResult != 0)
			{
				ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(_resRewardCorpBattle.mResult, null, false, false);
				return false;
			}

			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Gold = _resRewardCorpBattle.mRemainGold;

			GlobalFunction.ShowRewardItemList(RewardType.General, _gridParentRewardItem.transform, ref _listRewardItem, _resRewardCorpBattle.mItemVersion, _resRewardCorpBattle.mListAddItem_Equip, _resRewardCorpBattle.mListAddItem, _resRewardCorpBattle.mNewMask, 0, 0);
			_gridParentRewardItem.Reposition();

			// Sorts by kill count, highest first; List.Sort is not stable, so users with equal
			// kills may come in any order.
			_resRewardCorpBattle.mlistAttendUser.Sort((a, b)=> {
				if (a.mKillCount > b.mKillCount)
					return -1;
				else if (a.mKillCount == b.mKillCount)
					return 0;
				else
					return 1;
			});


			_dragPanelCharList.Init(_resRewardCorpBattle.mlistAttendUser.Count, delegateCharList);

			long myUserIdx = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.UserIdx;
			int idx = _resRewardCorpBattle.mlistAttendUser.FindIndex(data => data.mUserIdx == myUserIdx);
			// Scrolls only when the user sits past index 4, to four rows above them; for example
			// index 7 views index 3. A user not in the list gives -1 and no scroll.
			if(idx > 4)
			{
				idx -= 4;
				_dragPanelCharList.ViewItemByIndex(idx);
			}

		}
		catch (Exception exception)
		{
			CrashReportToolWrapper.LogHandledException(exception);
			return false;
		}

		return true;
	}

    private void delegateCharList(UIListItem item, int index)
    {
        item.Target.SetActive(false);

        if (index >= _resRewardCorpBattle.mlistAttendUser.Count)
        {
            return;
        }

        var script = item.Target.GetComponent<UIScrollCorpsBattlePartyUser>();
        if (script == null)
        {
            return;
        }

		// Tied kill counts share a rank: walking back over equal counts gives kills 9, 7, 7, 5 the
		// ranks 1, 2, 2, 4.
		int ranking = index;
		while(ranking > 0 && _resRewardCorpBattle.mlistAttendUser[ranking - 1].mKillCount == _resRewardCorpBattle.mlistAttendUser[index].mKillCount)
		{
			ranking--;
		}

        // The share is kills over the battle's MonsterNumber in float division, for example 12 of
        // 40 gives 0.3.
        if (script.Init(ranking + 1, _resRewardCorpBattle.mlistAttendUser[index], (float)_resRewardCorpBattle.mlistAttendUser[index].mKillCount / (float)_corpsBattleData.MonsterNumber) == false)
        {
            return;
        }

        item.Target.SetActive(true);
    }

    #region ButtonEvent

    /// <summary>
    /// Closes every popup and opens the corps battle popup again, then runs the auto-equip check
    /// and shows the boss tooltip.
    /// </summary>
    public override void OnClick_Exit()
    {
        if (MonoBehaviourSingleton<LobbyMgr>.Inst != null)
        {
            MonoBehaviourSingleton<LobbyMgr>.Inst.CloseAllPopup();
            MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UICorpsBattle");
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.CheckAutoEquipPopup();
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowUITooltipBoss();
		}
    }
    #endregion
}
