/*
 * Shows the result screen of a corps battle run. Init reports the run to the server and fills the
 * screen only when the reply succeeds: the labels, the remaining-monster bar, the gold and the
 * kill ranking of the corps members. The ranking uses the shared member list held by GameMgr. Init
 * adds this player's kills to their entry and sorts the list by kill count, and the recycle panel
 * then calls delegateCharList for each visible row. Init returns false on a lost connection, a
 * server error code, a missing table row or any exception. Both buttons pass the clear state that
 * Init stored to the in-game handler.
 */
using GameDB;
using System;
using UnityEngine;

public class UIResultCorpsBattle : MonoBehaviour
{
	[SerializeField]
	private UIDraggableRecyclePanel _dragPanel_CharList;

	[SerializeField]
	private UIControlExpGrowth _uiControlExpGrowth;

	[SerializeField]
	private UILabel _resultTitle;

	[SerializeField]
	private UILabel _lblCorpsName;

	[SerializeField]
	private UIProgressBar _progressRate;

	[SerializeField]
	private UILabel _lblProgressRate;

	[SerializeField]
	private UILabel _lblClearTime;

	[SerializeField]
	private UILabel _lblMonsterKillCount;

	[SerializeField]
	private UILabel _lblGainGold;

	public UISprite AlonClear;

	/// <summary>
	/// Table row for the current battle, set in Init. delegateCharList reads it again to turn kill
	/// counts into rates, so rows are only drawn correctly after Init has set it.
	/// </summary>
	private CorpsBattleData _corpsBattleData;

	/// <summary>
	/// True when the server reported no remaining monsters; both buttons pass it unchanged.
	/// </summary>
	private bool _isClear;

	/// <summary>
	/// Drops references to the serialized widgets and the table row when the object is destroyed.
	/// </summary>
	private void OnDestroy()
	{
		this._dragPanel_CharList = null;
		this._resultTitle = null;
		this._lblCorpsName = null;
		this._progressRate = null;
		this._lblProgressRate = null;
		this._lblMonsterKillCount = null;
		this.AlonClear = null;
		this._corpsBattleData = null;
	}

	/// <summary>
	/// goldCount is only displayed, with group separators. The player's stored gold total comes
	/// from the server reply instead.
	/// </summary>
	public bool Init(int goldCount)
	{
		bool result;
		try
		{
			masquerade_netmodule.Req_CorpsBattle_EndGame req_CorpsBattle_EndGame = new masquerade_netmodule.Req_CorpsBattle_EndGame();
			req_CorpsBattle_EndGame.mCorpBattleIdx = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.CorpsBattleServerIdx;
			req_CorpsBattle_EndGame.mCorpPlaySessionKey = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.BattleSesssionKey;
			req_CorpsBattle_EndGame.mDefeatNPCCount = ImmortalMonoBehaviourSingleton<StageMgr>.Inst.TotalMonsterKillCount;
			req_CorpsBattle_EndGame.mClearTime = ImmortalMonoBehaviourSingleton<StageMgr>.Inst.GetClearTimeForNetModule();
			req_CorpsBattle_EndGame.mComboCount = ImmortalMonoBehaviourSingleton<StageMgr>.Inst.MaxComboCount;
			masquerade_netmodule.Res_CorpsBattle_EndGame res_CorpsBattle_EndGame = NetModule.CorpsBattle_EndGame(req_CorpsBattle_EndGame);
			// A null reply is treated as a lost connection. A non-zero mResult is a server error,
			// and its message box returns the player to the field map.
			if (res_CorpsBattle_EndGame == null)
			{
				ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
				result = false;
			}
			else if (res_CorpsBattle_EndGame.mResult != 0)
			{
				ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(res_CorpsBattle_EndGame.mResult, new DelegateMsgBoxResult(MonoBehaviourSingleton<InGameUIHandler>.Inst.OnMsgBoxResultToFieldMap), false, false);
				result = false;
			}
			else
			{
				this._corpsBattleData = Singleton<DataMgr>.Inst.GetCorpsBattleData(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.CorpsBattleIndex);
				if (this._corpsBattleData == null)
				{
					Debug.Log("##[Info][Error] Not Find CorpsBattleData : " + ImmortalMonoBehaviourSingleton<GameMgr>.Inst.CorpsBattleIndex);
					result = false;
				}
				else
				{
					// The reply's mChangeGold overwrites the stored gold total.
					ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Gold = res_CorpsBattle_EndGame.mChangeGold;
					// A remaining count of zero or less counts as a clear and selects string
					// 112121 for the title. Any count above zero selects 112122.
					this._isClear = (res_CorpsBattle_EndGame.mRemainNPCCnt <= 0);
					this._resultTitle.text = Singleton<DataMgr>.Inst.GetStringNameData((!this._isClear) ? 112122 : 112121);
					NPCData nPCData = Singleton<DataMgr>.Inst.GetNPCData(this._corpsBattleData.BossIndex);
					// The rank text falls back to the plain rank number when no rank row exists.
					// The name label fills string 112103 with the boss name (empty if the NPC row
					// is missing) and this rank text.
					string str = this._corpsBattleData.Rank.ToString();
					CorpsBattleRankData corpsBattleRankData = Singleton<DataMgr>.Inst.GetCorpsBattleRankData(this._corpsBattleData.Rank);
					if (corpsBattleRankData != null)
					{
						str = Singleton<DataMgr>.Inst.GetStringNameData(corpsBattleRankData.StringIndex);
					}
					this._lblCorpsName.text = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(112103), (nPCData == null) ? string.Empty : Singleton<DataMgr>.Inst.GetStringNameData(nPCData.StringIndex), str);
					// The bar shows the share of monsters still alive, capped at 1. For example,
					// 30 left of 120 gives 0.25 and the label 30/120. A negative count is set to 0
					// first, so the label never shows it.
					if (res_CorpsBattle_EndGame.mRemainNPCCnt > 0)
					{
						this._progressRate.value = Mathf.Min(1f, (float)res_CorpsBattle_EndGame.mRemainNPCCnt / (float)this._corpsBattleData.MonsterNumber);
					}
					else
					{
						res_CorpsBattle_EndGame.mRemainNPCCnt = 0;
						this._progressRate.value = 0f;
					}
					this._lblProgressRate.text = res_CorpsBattle_EndGame.mRemainNPCCnt + "/" + this._corpsBattleData.MonsterNumber;
					this._lblClearTime.text = ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetStringRemainTime(ImmortalMonoBehaviourSingleton<StageMgr>.Inst.TotalClearTimeOfStage);
					this._lblMonsterKillCount.text = ImmortalMonoBehaviourSingleton<StageMgr>.Inst.TotalMonsterKillCount.ToString();
					this._lblGainGold.text = goldCount.ToString("#,0");
					// The local member list gets this run's kills added to the current player's
					// entry before sorting. The ranking therefore includes them without another
					// server call.
					masquerade_netmodule.CorpBattleUser corpBattleUser = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.CorpsBattleUserList.Find((masquerade_netmodule.CorpBattleUser data) => data.mUserIdx == ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.UserIdx);
					if (corpBattleUser != null)
					{
						corpBattleUser.mKillCount += ImmortalMonoBehaviourSingleton<StageMgr>.Inst.TotalMonsterKillCount;
					}
					// Sorts by kill count, highest first. Equal counts compare as 0, and List.Sort
					// is not stable, so tied members can end up in either order.
					ImmortalMonoBehaviourSingleton<GameMgr>.Inst.CorpsBattleUserList.Sort((masquerade_netmodule.CorpBattleUser a, masquerade_netmodule.CorpBattleUser b) => (a.mKillCount <= b.mKillCount) ? ((a.mKillCount != b.mKillCount) ? 1 : 0) : (-1));
					this._dragPanel_CharList.Init(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.CorpsBattleUserList.Count, new UIDraggableRecyclePanel.ChangeIndexDelegate(this.delegateCharList), null);
					// When the player is below the fifth row, the panel scrolls to four rows above
					// them; for index 7 it shows from index 3. A player missing from the list
					// gives -1 and no scroll.
					int num = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.CorpsBattleUserList.FindIndex((masquerade_netmodule.CorpBattleUser data) => data.mUserIdx == ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.UserIdx);
					if (num > 4)
					{
						num -= 4;
						this._dragPanel_CharList.ViewItemByIndex(num);
					}
					NGUITools.SetActive(this.AlonClear.gameObject, false);
					int level = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetLevel();
					int exp = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetExp();
					int exp2 = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetExp();
					int gainExp = exp2 - ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetExp();
					ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.SetExp(exp2);
					int level2 = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetLevel();
					this._uiControlExpGrowth.ShowExp(level, level2, exp, gainExp, 2f, null, null, null);
					result = true;
				}
			}
		}
		catch (Exception ex)
		{
			// Any exception is sent to the crash tool, and the screen counts as failed.
			CrashReportToolWrapper.LogHandledException(ex);
			result = false;
		}
		return result;
	}

	/// <summary>
	/// Recycle panel callback. It hides the row first and shows it again only when index is inside
	/// the member list and the row's Init succeeds.
	/// </summary>
	private void delegateCharList(UIListItem item, int index)
	{
		item.Target.SetActive(false);
		if (index >= ImmortalMonoBehaviourSingleton<GameMgr>.Inst.CorpsBattleUserList.Count)
		{
			return;
		}
		UIScrollCorpsBattlePartyUser component = item.Target.GetComponent<UIScrollCorpsBattlePartyUser>();
		if (component == null)
		{
			return;
		}
		int grade;
		// Tied kill counts share a rank, but the code compares only with the entry just before
		// this one. Kills of 50, 50, 40 give ranks 1, 1, 3.
		if (index > 0 && ImmortalMonoBehaviourSingleton<GameMgr>.Inst.CorpsBattleUserList[index - 1].mKillCount == ImmortalMonoBehaviourSingleton<GameMgr>.Inst.CorpsBattleUserList[index].mKillCount)
		{
			grade = index - 1;
		}
		else
		{
			grade = index;
		}
		// The rate is this member's kills over the battle's monster total; 30 of 120 gives 0.25,
		// which the row shows as a percentage.
		if (!component.Init(grade + 1, ImmortalMonoBehaviourSingleton<GameMgr>.Inst.CorpsBattleUserList[index], (float)ImmortalMonoBehaviourSingleton<GameMgr>.Inst.CorpsBattleUserList[index].mKillCount / (float)this._corpsBattleData.MonsterNumber))
		{
			return;
		}
		item.Target.SetActive(true);
	}

	public void OnClick_Close()
	{
		MonoBehaviourSingleton<InGameUIHandler>.Inst.OnButtonCorpsBattleEnd(this._isClear);
	}

	public void OnClick_OK()
	{
		MonoBehaviourSingleton<InGameUIHandler>.Inst.OnButtonCorpsBattleEnd(this._isClear);
	}
}
