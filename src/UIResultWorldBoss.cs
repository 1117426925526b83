/*
 * Shows the result screen after a world boss battle. Init reports the capped damage to the server
 * with the battle session key, then fills the boss picture, remaining HP, battle time and damage
 * from the GameMgr and StageMgr state. It then fetches a slice of the ranking around the player's
 * daily rank. It also sets the reward flags that UIPopupWorldBoss shows and clears on its next
 * Init. Init returns false on a failed request, missing data or an exception.
 */
using UnityEngine;
using Protocol;

public class UIResultWorldBoss : MonoBehaviour
{
	[SerializeField] UIDraggableRecyclePanel	_dragPanel_CharList = default(UIDraggableRecyclePanel);
	[SerializeField] UITexture					_textureBoss = default(UITexture);
	[SerializeField] UILabel					_lblBossName = default(UILabel);
	[SerializeField] UIProgressBar				_progressBossHP = default(UIProgressBar);
	[SerializeField] UILabel					_lblBossHPRate = default(UILabel);
	[SerializeField] UILabel					_lblBattleTime = default(UILabel);
	[SerializeField] UILabel					_lblDamage = default(UILabel);

	/// <summary>
	/// Ranking slice read by delegateCharList; it stays null if the request fails.
	/// </summary>
	masquerade_netmodule.Res_Worldboss_GetRanking	_res_Worldboss_GetRanking;

	void OnDestroy() {
		_dragPanel_CharList = null;

		_lblBossName = null;
		_lblBattleTime = null;
		_lblDamage = null;

		_progressBossHP = null;
		_lblBossHPRate = null;
	}

	public bool Init() {
		try {
			// The damage sent is capped at the boss HP held at battle start: with 1,000 HP and
			// 1,500 dealt, 1,000 is sent.
			long damage = ImmortalMonoBehaviourSingleton<StageMgr>.Inst.TotalDamageToWorldBoss <= ImmortalMonoBehaviourSingleton<GameMgr>.Inst.WorldBossHP ? ImmortalMonoBehaviourSingleton<StageMgr>.Inst.TotalDamageToWorldBoss : ImmortalMonoBehaviourSingleton<GameMgr>.Inst.WorldBossHP;

			masquerade_netmodule.Res_Worldboss_EndGame resEndGame = NetModule.Worldboss_EndGame(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.BattleSesssionKey, damage);
			if (null == resEndGame) {
				ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
				return false;
			}
			else if (0 != resEndGame.mResult) {
				ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(resEndGame.mResult, null);
				return false;
			}

			WorldBossData worldbossdata = Singleton<DataMgr>.Inst.GetWorldBossData(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.WorldBossID);
			if (null == worldbossdata) {
				return false;
			}
			NPCData npcdata = Singleton<DataMgr>.Inst.GetNPCData(worldbossdata.NPCIndex);
			if (null == npcdata) {
				return false;
			}

			_textureBoss.mainTexture = AssetBundleMgr.LoadAssetUI<Texture2D>(Text.Str("UI/texture/npc/", worldbossdata.BossResourceName_main), ".png");
			_lblBossName.text = Singleton<DataMgr>.Inst.GetStringNameData(npcdata.StringIndex);
			// Uses the uncapped damage, so the rate can drop below zero. With 1,000 HP, 1,500
			// dealt and 5,000 full HP the rate is -0.1, which Mathf.Max below turns into 0, shown
			// as 0.00%.
			float bossHpRate = (float)(System.Convert.ToDouble(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.WorldBossHP - ImmortalMonoBehaviourSingleton<StageMgr>.Inst.TotalDamageToWorldBoss) / ImmortalMonoBehaviourSingleton<GameMgr>.Inst.WorldBossFullHP);

			//프로그래스바 상태: 가득 차지 않았으면 100%로 보이지 않도록 0.9999로 제한.
			if ((bossHpRate < 1.0f) && bossHpRate > 0.9999f) {
				bossHpRate = 0.9999f;
			}
			_progressBossHP.value = Mathf.Max(bossHpRate, 0);
			_lblBossHPRate.text = Text.Str((_progressBossHP.value * 100).ToString("0.00"), "%");

			_lblBattleTime.text = ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetStringRemainTime(ImmortalMonoBehaviourSingleton<StageMgr>.Inst.TotalClearTimeOfStage);
			// Zero or less prints "0" directly, because the "##,#" format alone prints nothing for
			// zero.
			_lblDamage.text = 0 < ImmortalMonoBehaviourSingleton<StageMgr>.Inst.TotalDamageToWorldBoss ? ImmortalMonoBehaviourSingleton<StageMgr>.Inst.TotalDamageToWorldBoss.ToString("##,#") : "0";

			refreshCharList(resEndGame.mDailyRank);

			if (1 == resEndGame.mFirstJoinReward) {
				ImmortalMonoBehaviourSingleton<GameMgr>.Inst.IsWorldBossFirstJoinReward = true;
			}

			if (1 == resEndGame.mWinGift) {
				ImmortalMonoBehaviourSingleton<GameMgr>.Inst.IsWorldBossWinGift = true;
			}
		}
		catch (System.Exception e) {
			CrashReportToolWrapper.LogHandledException(e);
			return false;
		}

		return true;
	}

	void refreshCharList(int myRank) {
		// Both values are floored around the player's rank. Rank 10 requests start 6 and size 13,
		// while rank 2 requests start 0 and size 7.
		int startRank = Mathf.Max(myRank - 4, 0);
		int size = Mathf.Max(myRank + 3, 7);
		_res_Worldboss_GetRanking = NetModule.Worldboss_GetRanking(0, startRank, size);
		if (null == _res_Worldboss_GetRanking) {
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
			return;
		}
		else if (0 != _res_Worldboss_GetRanking.mResult) {
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(_res_Worldboss_GetRanking.mResult, null);
			return;
		}
		_dragPanel_CharList.Init(_res_Worldboss_GetRanking.mUserList.Count, delegateCharList);
	}

	void delegateCharList(UIListItem item, int index) {
		// The row is hidden first, so an out-of-range index, a missing component or a failed
		// InitAsWorldBoss leaves a recycled row hidden. It is shown again only after a successful
		// init.
		item.Target.SetActive(false);
		if (index >= _res_Worldboss_GetRanking.mUserList.Count) {
			return;
		}
		UIScrollCorpsBattlePartyUser corpsuser = item.Target.GetComponent<UIScrollCorpsBattlePartyUser>();
		if (null == corpsuser) {
			return;
		}

		string charname = Text.Str("Lv.", _res_Worldboss_GetRanking.mUserList[index].mLevel, " ", _res_Worldboss_GetRanking.mUserList[index].mUserName);
		if (!corpsuser.InitAsWorldBoss(_res_Worldboss_GetRanking.mUserList[index].mRank,
									   _res_Worldboss_GetRanking.mUserList[index].mTotalDamage,
									   _res_Worldboss_GetRanking.mUserList[index].mBadgeID,
									   _res_Worldboss_GetRanking.mUserList[index].mCharID,
									   _res_Worldboss_GetRanking.mUserList[index].mUserIdx,
									   charname)) {
			return;
		}
		item.Target.SetActive(true);
	}

	public void OnClick_End() {
		MonoBehaviourSingleton<InGameUIHandler>.Inst.OnButtonWorldBossEnd();
	}
}
