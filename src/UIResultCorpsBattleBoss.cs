/*
 * Shows the result of a corps battle boss stage and runs the optional gamble hammer on its
 * rewards. Init reports the boss kill to the server and keeps the reply in _res_EndBoss. When the
 * star animation ends it calls showMainRewardInfo. That method copies stamina, ruby, gold and exp
 * from the reply into the user info, draws the reward icons, installs a newly learned skill and
 * sets up the gamble hammer button. OnClick_GambleHammer sends the rewarded items as materials.
 * After a delay, refreshGamblingInfo redraws the reward grid from the gamble reply kept in
 * _resGambleHammer. The gamble path depends on fields that are filled only after the stars finish.
 */
using GameDB;
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIResultCorpsBattleBoss : MonoBehaviour
{
	[SerializeField]
	private UIStarGroup _starGroup;

	[SerializeField]
	private GameObject _goMainRewardInfo;

	[SerializeField]
	private UIControlExpGrowth _uiControlExpGrowth;

	[SerializeField]
	private UILabel _lblClearTime;

	[SerializeField]
	private UILabel _lblGainGold;

	[SerializeField]
	private GameObject _goGainGoldBonus;

	[SerializeField]
	private UILabel _lblGainGoldBonus;

	[SerializeField]
	private GameObject _goGambleHammerBtn;

	[SerializeField]
	private UILabel _lblGambleHammerCount;

	[SerializeField]
	private GameObject _goGambleRubyCost;

	[SerializeField]
	private UILabel _lblGambleRubyCost;

	[SerializeField]
	private GameObject _goGambleHammerBtnLock;

	[SerializeField]
	private NSUIEffect _goEffHammering;

	[SerializeField]
	private UIGrid _gridRewardItemIcon;

	/// <summary>
	/// Reward icon widgets made by GlobalFunction.ShowRewardItemList. The list is passed by ref, so
	/// the same widgets are reused when the gamble result is drawn.
	/// </summary>
	private List<UIGameItemSimpleIconInfo> _listRewardItem;

	/// <summary>
	/// Server reply stored by Init and read later by showMainRewardInfo and OnClick_GambleHammer.
	/// </summary>
	private masquerade_netmodule.Res_CorpsBattle_EndBossGame _res_EndBoss;

	/// <summary>
	/// Boss stage row. It gives the clear gold, the gamble enable flag and the gamble ruby cost.
	/// </summary>
	private StageData _stageData;

	/// <summary>
	/// Items built from the reply's added-item list through the item manager. OnClick_GambleHammer
	/// turns them into gamble materials.
	/// </summary>
	public List<masquerade_netmodule.ItemInfo> ListAddItem;

	/// <summary>
	/// Set while a gamble request or its effect is running, so extra clicks are ignored. It is
	/// cleared by onFinishEffect or by a failed reply.
	/// </summary>
	private bool _isOnClick_GambleHammer;

	/// <summary>
	/// Sort components under the hammer effect. They are looked up once and bound to this object's
	/// UIPanel on first use.
	/// </summary>
	private UISortBehavior[] _sortBehaviors;

	private masquerade_netmodule.Res_GambleHammer_Use _resGambleHammer;

	/// <summary>
	/// Delay in seconds between a successful gamble and the redraw of the reward grid.
	/// </summary>
	[SerializeField]
	private float _changeTimingGamebleRewardIcon = 0.8f;

	/// <summary>
	/// Clears widget references and empties both item lists entry by entry before dropping them.
	/// </summary>
	private void OnDestroy()
	{
		this._starGroup = null;
		this._goMainRewardInfo = null;
		this._uiControlExpGrowth = null;
		this._lblClearTime = null;
		this._lblGainGold = null;
		this._goGainGoldBonus = null;
		this._lblGainGoldBonus = null;
		this._goGambleHammerBtn = null;
		this._lblGambleHammerCount = null;
		this._goGambleRubyCost = null;
		this._lblGambleRubyCost = null;
		this._goGambleHammerBtnLock = null;
		this._goEffHammering = null;
		this._goEffHammering = null;
		this._gridRewardItemIcon = null;
		if (this._listRewardItem != null)
		{
			for (int i = 0; i < this._listRewardItem.Count; i++)
			{
				this._listRewardItem[i] = null;
			}
		}
		this._listRewardItem = null;
		this._res_EndBoss = null;
		this._stageData = null;
		if (this.ListAddItem != null)
		{
			for (int j = 0; j < this.ListAddItem.Count; j++)
			{
				this.ListAddItem[j] = null;
			}
		}
		this.ListAddItem = null;
		this._resGambleHammer = null;
	}

	/// <summary>
	/// Returns false when a table row is missing, the reply is null or carries an error, or an
	/// exception is thrown. On success the result panel stays hidden until the three-star animation
	/// calls showMainRewardInfo.
	/// </summary>
	public bool Init()
	{
		bool result;
		try
		{
			this._goMainRewardInfo.SetActive(false);
			CorpsBattleData corpsBattleData = Singleton<DataMgr>.Inst.GetCorpsBattleData(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.CorpsBattleIndex);
			if (corpsBattleData == null)
			{
				Debug.LogWarning("##[Info][Warning] Not Find CorpsBattleData GameMgr.Inst.CorpsBattleIndex : " + ImmortalMonoBehaviourSingleton<GameMgr>.Inst.CorpsBattleIndex);
				result = false;
			}
			else
			{
				this._stageData = Singleton<DataMgr>.Inst.GetStageData(corpsBattleData.StageIndex_Boss);
				if (this._stageData == null)
				{
					Debug.LogWarning("##[Info][Warning] Not Find StageData corpsBattleData.StageIndex_Corps : " + corpsBattleData.StageIndex_Corps);
					result = false;
				}
				else
				{
					masquerade_netmodule.Req_CorpsBattle_EndBossGame req_CorpsBattle_EndBossGame = new masquerade_netmodule.Req_CorpsBattle_EndBossGame();
					req_CorpsBattle_EndBossGame.mCorpBattleIdx = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.CorpsBattleServerIdx;
					req_CorpsBattle_EndBossGame.mCorpPlaySessionKey = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.BattleSesssionKey;
					// The request always reports the boss as killed. Clear time, max combo and
					// kill count come from StageMgr.
					req_CorpsBattle_EndBossGame.mKillBoss = 1;
					req_CorpsBattle_EndBossGame.mClearTime = ImmortalMonoBehaviourSingleton<StageMgr>.Inst.GetClearTimeForNetModule();
					req_CorpsBattle_EndBossGame.mComboCount = ImmortalMonoBehaviourSingleton<StageMgr>.Inst.MaxComboCount;
					req_CorpsBattle_EndBossGame.mKillNPCCount = ImmortalMonoBehaviourSingleton<StageMgr>.Inst.TotalMonsterKillCount;
					this._res_EndBoss = NetModule.CorpsBattle_EndBossGame(req_CorpsBattle_EndBossGame);
					if (this._res_EndBoss == null)
					{
						ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
						result = false;
					}
					else if (this._res_EndBoss.mResult != 0)
					{
						ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(this._res_EndBoss.mResult, new DelegateMsgBoxResult(MonoBehaviourSingleton<InGameUIHandler>.Inst.OnMsgBoxResultToFieldMap), false, false);
						result = false;
					}
					else
					{
						this._starGroup.gameObject.SetActive(true);
						this._starGroup.PlayStar(3, new DefaultDelegate(this.showMainRewardInfo));
						// Stops the hammer effect so it is not showing before any gamble.
						if (this._goEffHammering != null)
						{
							this._goEffHammering.Stop();
						}
						result = true;
					}
				}
			}
		}
		catch (Exception ex)
		{
			CrashReportToolWrapper.LogHandledException(ex);
			result = false;
		}
		return result;
	}

	/// <summary>
	/// Star animation callback. It shows the stage row's fixed clear gold with the bonus hidden,
	/// then overwrites stamina, ruby and gold with the reply's remaining values.
	/// </summary>
	private void showMainRewardInfo()
	{
		this._goMainRewardInfo.SetActive(true);
		this._lblClearTime.text = ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetStringRemainTime(ImmortalMonoBehaviourSingleton<StageMgr>.Inst.TotalClearTimeOfStage);
		this._lblGainGold.text = this._stageData.AlwaysClearReward_Gold.ToString("#,0");
		this._goGainGoldBonus.SetActive(false);
		this._lblGainGoldBonus.text = string.Empty;
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Stamina = this._res_EndBoss.mRemainStamina;
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Ruby = this._res_EndBoss.mRemainRuby;
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Gold = this._res_EndBoss.mRemainGold;
		this.ListAddItem = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetItemInfoListByDeductMyInven(this._res_EndBoss.mListAddItem);
		// Draws the boss rewards, both equipment and other items, into the grid.
		// refreshGamblingInfo later redraws the same list with the gamble result.
		GlobalFunction.ShowRewardItemList(3, this._gridRewardItemIcon.transform, ref this._listRewardItem, this._res_EndBoss.mItemVersion, this._res_EndBoss.mListAddItem_Equip, this._res_EndBoss.mListAddItem, this._res_EndBoss.mNewMask, 0, 0);
		int level = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetLevel();
		int exp = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetExp();
		int exp2 = this._res_EndBoss.mExp;
		// The gain is computed before SetExp replaces the stored exp. With 1200 stored and 1500 in
		// the reply, gainExp is 300. The level is read before and after SetExp so the bar can show
		// a level-up.
		int gainExp = exp2 - ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetExp();
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.SetExp(exp2);
		int newLevel = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetLevel();
		List<masquerade_netmodule.NewSkillInfo> mNewSkill = this._res_EndBoss.mNewSkill;
		int newskillindex = 0;
		// A new skill counts only when its mGetPos equals the new level. Otherwise 0 is passed and
		// EquipNewSkill does nothing.
		if (mNewSkill != null && mNewSkill.Count != 0)
		{
			masquerade_netmodule.NewSkillInfo newSkillInfo = mNewSkill.Find((masquerade_netmodule.NewSkillInfo skill) => skill.mGetPos == newLevel);
			newskillindex = ((newSkillInfo == null) ? 0 : newSkillInfo.mNewSkillID);
		}
		this.EquipNewSkill(newskillindex);
		this._uiControlExpGrowth.ShowExp(level, newLevel, exp, gainExp, 2f, null, this._res_EndBoss.mNewSkill, null);
		// Runs last, after ruby has been updated from the reply, so the ruby label shows the
		// current amount.
		this.checkOpenContentByGambleHammer();
	}

	public void OnClick_FieldMap()
	{
		MonoBehaviourSingleton<InGameUIHandler>.Inst.OnButtonCorpsBattleEnd(false);
	}

	/// <summary>
	/// Hides the button when the stage disables gambling. Otherwise flag means locked. An
	/// OPEN_GAMBLEHAMMER value of 0 or less unlocks it. A positive value names a spot that needs a
	/// clear level above 0; the spot is the value times 10000, so 3 gives 30000.
	/// </summary>
	private void checkOpenContentByGambleHammer()
	{
		this._goGambleHammerBtn.SetActive(this._stageData.EnableGH);
		if (!this._stageData.EnableGH)
		{
			return;
		}
		bool flag = true;
		if (Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.OPEN_GAMBLEHAMMER) <= 0.0)
		{
			flag = false;
			NGUITools.SetActive(this._goGambleHammerBtnLock, false);
		}
		else
		{
			SpotInfo_Client spotInfo_Client = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.FindSpot((int)Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.OPEN_GAMBLEHAMMER) * 10000);
			flag = (spotInfo_Client == null || spotInfo_Client.Info == null || spotInfo_Client.Info.mClearLevel <= 0);
		}
		NGUITools.SetActive(this._goGambleHammerBtnLock, flag);
		if (flag)
		{
			return;
		}
		if (this._stageData == null)
		{
			Debug.Log("##[Error] Not Find StageData : " + ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetCurrSpot().StageID);
			return;
		}
		// The server is asked for the remaining free gamble count only when gambling is unlocked.
		// A null reply also force-destroys the stage.
		masquerade_netmodule.Res_GambleHammer_GetInfo res_GambleHammer_GetInfo = NetModule.GambleHammer_GetInfo();
		if (res_GambleHammer_GetInfo == null)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
			ImmortalMonoBehaviourSingleton<StageMgr>.Inst.ForceDestroy();
			return;
		}
		if (res_GambleHammer_GetInfo.mResult != 0)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(res_GambleHammer_GetInfo.mResult, null, false, false);
			return;
		}
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.RemainGambleCount = res_GambleHammer_GetInfo.mRemainGambleCnt;
		// With at least one free gamble, the count label is shown and the ruby cost is hidden.
		// With none, the ruby cost and the user's ruby are shown instead. Both labels use string
		// 116011.
		bool flag2 = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.RemainGambleCount >= 1;
		this._lblGambleHammerCount.enabled = flag2;
		this._lblGambleHammerCount.text = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(116011), ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.RemainGambleCount.ToString("#,0"), ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GambleHammer_DailyLimit.ToString("#,0"));
		this._goGambleRubyCost.SetActive(!flag2);
		this._lblGambleRubyCost.text = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(116011), this._stageData.CostOfGH.ToString("#,0"), ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Ruby.ToString("#,0"));
	}

	/// <summary>
	/// Refuses with message 112901 when no free gamble is left and ruby is below the
	/// GAMBLEHAMMER_GAMBLINGRUBY formula value.
	/// </summary>
	public void OnClick_GambleHammer()
	{
		if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.RemainGambleCount <= 0 && ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Ruby < (int)Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.GAMBLEHAMMER_GAMBLINGRUBY))
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox(112901, MODAL_TYPE.OK, null, false);
			return;
		}
		masquerade_netmodule.Req_GambleHammer_Use req_GambleHammer_Use = new masquerade_netmodule.Req_GambleHammer_Use();
		req_GambleHammer_Use.mStageID = this._stageData.Index;
		// Materials are the rewarded items except unknown types, gold and item index 700000000.
		// Every non-null equipment reward from the boss reply is added as well.
		for (int i = 0; i < this.ListAddItem.Count; i++)
		{
			if (this.ListAddItem[i] != null)
			{
				ItemBaseData itemData = Singleton<DataMgr>.Inst.GetItemData(this.ListAddItem[i].mID);
				if (itemData != null)
				{
					if (itemData.ItemType != ITEMTYPE.UNKNOWN && itemData.ItemType != ITEMTYPE.GOLD)
					{
						if (itemData.Index != 700000000)
						{
							masquerade_netmodule.GambleMaterial item = new masquerade_netmodule.GambleMaterial
							{
								mItemIdx = this.ListAddItem[i].mIdx,
								mItemCnt = this.ListAddItem[i].mCnt
							};
							req_GambleHammer_Use.mlistMaterial.Add(item);
						}
					}
				}
			}
		}
		for (int j = 0; j < this._res_EndBoss.mListAddItem_Equip.Count; j++)
		{
			if (this._res_EndBoss.mListAddItem_Equip[j] != null)
			{
				masquerade_netmodule.GambleMaterial item2 = new masquerade_netmodule.GambleMaterial
				{
					mItemIdx = this._res_EndBoss.mListAddItem_Equip[j].mIdx,
					mItemCnt = this._res_EndBoss.mListAddItem_Equip[j].mCnt
				};
				req_GambleHammer_Use.mlistMaterial.Add(item2);
			}
		}
		// Ruby is sent only when no free gamble remains, and the amount is the stage's CostOfGH.
		if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.RemainGambleCount <= 0)
		{
			req_GambleHammer_Use.mUseRuby = this._stageData.CostOfGH;
		}
		// Repeated clicks are dropped here, after the request is built but before it is sent.
		if (this._isOnClick_GambleHammer)
		{
			return;
		}
		this._isOnClick_GambleHammer = true;
		masquerade_netmodule.Res_GambleHammer_Use res_GambleHammer_Use = NetModule.GambleHammer_Use(req_GambleHammer_Use);
		if (res_GambleHammer_Use == null)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
			ImmortalMonoBehaviourSingleton<StageMgr>.Inst.ForceDestroy();
			this._isOnClick_GambleHammer = false;
		}
		else if (res_GambleHammer_Use.mResult != 0)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(res_GambleHammer_Use.mResult, null, false, false);
			this._isOnClick_GambleHammer = false;
		}
		else
		{
			this._resGambleHammer = res_GambleHammer_Use;
			this._goGambleHammerBtn.SetActive(false);
			// On success the button is hidden, so the screen allows one gamble. The user's free
			// count, ruby and gold come from the reply, and each removed material is consumed from
			// the local inventory.
			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.RemainGambleCount = res_GambleHammer_Use.mRemainFreeGambleCnt;
			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Ruby = res_GambleHammer_Use.mRemainRuby;
			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Gold = res_GambleHammer_Use.mRemainGold;
			for (int k = 0; k < res_GambleHammer_Use.mListRemoveItem.Count; k++)
			{
				ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().ConsumeMaterial(res_GambleHammer_Use.mListRemoveItem[k].mIdx, res_GambleHammer_Use.mListRemoveItem[k].mCnt, false);
			}
			if (this._goEffHammering != null)
			{
				// Sort behaviors are looked up and bound to this object's UIPanel only on the
				// first gamble, then reused.
				if (this._sortBehaviors == null)
				{
					this._sortBehaviors = this._goEffHammering.GetComponentsInChildren<UISortBehavior>(true);
					for (int l = 0; l < this._sortBehaviors.Length; l++)
					{
						this._sortBehaviors[l].SetTargetWidgetWithPanel(base.GetComponent<UIPanel>());
					}
				}
				this._goEffHammering.Play(new DefaultDelegate(this.onFinishEffect));
			}
			// Invoke finds the method by its string name, so renaming refreshGamblingInfo stops
			// the delayed redraw.
			base.Invoke("refreshGamblingInfo", this._changeTimingGamebleRewardIcon);
		}
	}

	/// <summary>
	/// Effect end callback. After a successful gamble, the click guard is released only here.
	/// </summary>
	private void onFinishEffect()
	{
		this._isOnClick_GambleHammer = false;
	}

	private void refreshGamblingInfo()
	{
		// Replaces the reward icons with the gamble reply's items and passes 0 as the item
		// version.
		GlobalFunction.ShowRewardItemList(3, this._gridRewardItemIcon.transform, ref this._listRewardItem, 0L, this._resGambleHammer.mListAddItem_Equip, this._resGambleHammer.mListAddItem, this._resGambleHammer.mListNewMask, 0, 0);
	}

	/// <summary>
	/// A value of 0 means no new skill. Otherwise the skill is registered with the badge manager
	/// and then installed into an empty slot of the current preset.
	/// </summary>
	private void EquipNewSkill(int newskillindex)
	{
		if (newskillindex == 0)
		{
			return;
		}
		Singleton<UIBadgeMgr>.Inst.AddNewSkillID(newskillindex);
		if (Singleton<DataMgr>.Inst.IsActiveSkillData(newskillindex))
		{
			// Active slots are scanned in order. A slot already holding the skill ends the search,
			// and the first empty slot reached gets an install request.
			for (int i = 0; i < ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.UsingPresetInfo.mActiveSkillID.Length; i++)
			{
				if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.UsingPresetInfo.mActiveSkillID[i] == newskillindex)
				{
					return;
				}
				if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.UsingPresetInfo.mActiveSkillID[i] == 0)
				{
					masquerade_netmodule.Res_Preset_InstallSkill res_Preset_InstallSkill = new masquerade_netmodule.Res_Preset_InstallSkill();
					res_Preset_InstallSkill = NetModule.Preset_InstallSkill((byte)SKILL_TYPE.ACITVE, (byte)i, newskillindex, ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.UsingPresetInfo.mPresetID);
					// The slot takes the skill id the server returns. On a null or failed reply,
					// the scan moves on to the next empty slot.
					if (res_Preset_InstallSkill != null && res_Preset_InstallSkill.mResult == 0)
					{
						ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.UsingPresetInfo.mActiveSkillID[i] = (int)res_Preset_InstallSkill.mSkillID;
						break;
					}
				}
			}
		}
		else
		{
			// Passive skills go into the first empty slot whose install succeeds; this branch does
			// not check whether the skill is already present.
			for (int j = 0; j < ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.UsingPresetInfo.mPassiveSkillID.Length; j++)
			{
				if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.UsingPresetInfo.mPassiveSkillID[j] == 0)
				{
					masquerade_netmodule.Res_Preset_InstallSkill res_Preset_InstallSkill2 = new masquerade_netmodule.Res_Preset_InstallSkill();
					res_Preset_InstallSkill2 = NetModule.Preset_InstallSkill((byte)SKILL_TYPE.PASSIVE, (byte)j, newskillindex, ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.UsingPresetInfo.mPresetID);
					if (res_Preset_InstallSkill2 != null && res_Preset_InstallSkill2.mResult == 0)
					{
						ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.UsingPresetInfo.mPassiveSkillID[j] = (int)res_Preset_InstallSkill2.mSkillID;
						break;
					}
				}
			}
		}
	}
}
