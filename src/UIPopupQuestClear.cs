/*
 * Popup that shows the NPC and closing text of a finished quest, then claims its reward and
 * switches to a reward panel. Init takes a quest index and shows only the description panel.
 * OnClick_Comfirm sends the reward request and applies the server's exp, ruby and gold totals to
 * the user info. It also runs the exp growth animation, tries to equip a skill tied to the new
 * level through EquipNewSkill, and adds skills that carry no level. It then lists the reward items
 * and marks the quest as rewarded. OnClick_Exit first skips a running level-up animation, and only
 * a call made with no level-up pending closes the popup and notifies the field map menu.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIPopupQuestClear : BasePopup {

	[SerializeField]
	private GameObject _goQuestDesc;

	[SerializeField]
	private UITexture _texNPC;

	[SerializeField]
	private UILabel _lblNPCName;

	[SerializeField]
	private UILabel _lblQuestTitle;

	[SerializeField]
	private UILabel _lblQuestContent;

	[SerializeField]
	private GameObject _goQuestReward;

	[SerializeField]
	private UIControlExpGrowth _uiControlExpGrowth;

	[SerializeField]
	private UIGrid _gridRewardGoods;

	[SerializeField]
	private GameObject _goGold;

	[SerializeField]
	private UILabel _lblRewardGold;

	[SerializeField]
	private GameObject _goRuby;

	[SerializeField]
	private UILabel _lblRewardRuby;

	[SerializeField]
	private GameObject _goSkill;

	[SerializeField]
	private UIGameSkillIconInfo _rewardSkill;

	[SerializeField]
	private UILabel _lblRewardSkillName;

	[SerializeField]
	private UIGrid _gridRewardItemIcon;

	/// <summary>
	/// Icon pool filled through ref by GlobalFunction.ShowRewardItemList.
	/// </summary>
	private List<UIGameItemSimpleIconInfo> _listRewardItem;

	private QuestData _questData;

	private List<masquerade_netmodule.ItemInfo> _itemInfoList = new List<masquerade_netmodule.ItemInfo>();

	/// <summary>
	/// True while a level-up animation is running; cleared by LevelUPFin or by the first exit
	/// press.
	/// </summary>
	private bool _isLevelUp;

	/// <summary>
	/// ID of the last skill with mGetPos 0 added from the reward.
	/// </summary>
	private int _addedNewSkill;

	private void OnDestroy() {
		_goQuestDesc = null;
		_texNPC = null;
		_lblNPCName = null;
		_lblQuestTitle = null;
		_lblQuestContent = null;
		_goQuestReward = null;
		_uiControlExpGrowth = null;
		_gridRewardGoods = null;
		_goGold = null;
		_lblRewardGold = null;
		_goRuby = null;
		_lblRewardRuby = null;
		_goSkill = null;
		_rewardSkill = null;
		_lblRewardSkillName = null;
		_gridRewardItemIcon = null;
		if(_listRewardItem != null) {
			for(int i = 0; i < _listRewardItem.Count; i = checked(i + 1)) {
				_listRewardItem[i] = null;
			}
		}
		_listRewardItem = null;
		if(_itemInfoList != null) {
			for(int i = 0; i < _itemInfoList.Count; i = checked(i + 1)) {
				_itemInfoList[i] = null;
			}
		}
		_itemInfoList = null;
		_questData = null;
	}

	public override bool Init(params object[] paramList) {
		base.Init(paramList);
		try {
			_isFakePage = false;
			// paramList[0] is the quest index; an unknown index makes Init return false without
			// logging.
			_questData = Singleton<DataMgr>.Inst.GetQuestData((int)paramList[0]);
			if(_questData == null) {
				return false;
			}
			// The reward panel stays hidden until the reward is confirmed.
			_goQuestDesc.SetActive(true);
			_goQuestReward.SetActive(false);
			CityNPCData cityNPCData = Singleton<DataMgr>.Inst.GetCityNPCData(_questData.WhoisNPCRewarder);
			if(cityNPCData != null) {
				string path = Text.Str("UI/texture/npc/npc_", cityNPCData.ImageIndex);
				Texture2D texture2D = AssetBundleMgr.LoadAssetUI<Texture2D>(path, ".png");
				if(texture2D != null) {
					_texNPC.mainTexture = texture2D;
				}
				_lblNPCName.text = Singleton<DataMgr>.Inst.GetStringNameData(cityNPCData.StringIndex);
			}
			_lblQuestTitle.text = Singleton<DataMgr>.Inst.GetStringNameData(_questData.StringIndex);
			// The rewarder text is a format string whose {0} gets the player's name.
			_lblQuestContent.text = string.Format(Singleton<DataMgr>.Inst.GetStringDescData(_questData.NPCRewarder_StringIndex), ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.BaseInfo.mName);
			// The skill row stays hidden unless the confirmed reward holds a skill with mGetPos 0.
			_goSkill.SetActive(false);
			return true;
		} catch(Exception ex) {
			CrashReportToolWrapper.LogHandledException(ex);
		}
		return false;
	}

	public void OnClick_Comfirm() {
		// On a null response or an error result the popup stays on the description panel and
		// nothing is applied.
		masquerade_netmodule.Res_Quest_Reward res_Quest_Reward = NetModule.Quest_Reward(_questData.Index);
		if(res_Quest_Reward == null) {
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
			return;
		}
		if(res_Quest_Reward.mResult != 0) {
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(res_Quest_Reward.mResult);
			return;
		}
		_goQuestDesc.SetActive(false);
		_goQuestReward.SetActive(true);
		// The level and exp are read before SetExp so the animation can start from the old values.
		int level = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetLevel();
		int exp = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetExp();
		// mExp is the new total, so num is the gain: current 120 and mExp 170 give 50.
		int num = res_Quest_Reward.mExp - ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetExp();
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.SetExp(res_Quest_Reward.mExp);
		// Read again after SetExp; a higher value than level means the player leveled up.
		int level2 = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetLevel();
		if(level < level2) {
			_isLevelUp = true;
			// On a level-up, LevelUPFin is also passed as the last callback; otherwise that slot
			// is null.
			_uiControlExpGrowth.ShowExp(level, level2, exp, num, 2f, LevelUPFin, res_Quest_Reward.mNewSkill, LevelUPFin);
		} else {
			_isLevelUp = false;
			_uiControlExpGrowth.ShowExp(level, level2, exp, num, 2f, LevelUPFin, res_Quest_Reward.mNewSkill, null);
		}
		List<masquerade_netmodule.NewSkillInfo> mNewSkill = res_Quest_Reward.mNewSkill;
		int num2 = 0;
		if(mNewSkill != null && mNewSkill.Count > 0) {
			// Picks the new-skill entry whose mGetPos equals the current level, e.g. the one at 5
			// for level 5. With no match num2 stays 0 and EquipNewSkill does nothing. This search
			// also runs when there was no level-up.
			masquerade_netmodule.NewSkillInfo newSkillInfo = mNewSkill.Find((masquerade_netmodule.NewSkillInfo skill) => skill.mGetPos == level2);
			num2 = ((newSkillInfo != null) ? newSkillInfo.mNewSkillID : 0);
		}
		EquipNewSkill(num2);
		QuestRewardData questRewardData = Singleton<DataMgr>.Inst.GetQuestRewardData(_questData.QuestRewardIndex);
		int num3 = 0;
		if(questRewardData != null) {
			// The shown amount comes from the reward table, while the balance is set from the
			// server's mRuby total.
			num3 = questRewardData.Reward_Ruby;
		}
		// The row is hidden when the table has no entry or gives 0; "#,0" adds group separators,
		// e.g. 12000 becomes "12,000".
		_goRuby.SetActive(num3 > 0);
		_lblRewardRuby.text = num3.ToString("#,0");
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Ruby = res_Quest_Reward.mRuby;
		int num4 = 0;
		if(questRewardData != null) {
			num4 = questRewardData.Reward_Money;
		}
		_goGold.SetActive(num4 > 0);
		_lblRewardGold.text = num4.ToString("#,0");
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Gold = res_Quest_Reward.mGameMoney;
		// The null check is repeated on every pass. Entries with mGetPos 0 and a nonzero ID are
		// learned, badged and shown; with several such entries, the last one stays on screen.
		for(int i = 0; res_Quest_Reward.mNewSkill != null && i < res_Quest_Reward.mNewSkill.Count; i = checked(i + 1)) {
			if(res_Quest_Reward.mNewSkill[i].mNewSkillID != 0) {
				if(res_Quest_Reward.mNewSkill[i].mGetPos == 0) {
					ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.SkillAdd(res_Quest_Reward.mNewSkill[i].mNewSkillID);
					_addedNewSkill = res_Quest_Reward.mNewSkill[i].mNewSkillID;
					Singleton<UIBadgeMgr>.Inst.AddNewSkillID(_addedNewSkill);
					_goSkill.SetActive(true);
					_rewardSkill.InitSkill(base.gameObject, _addedNewSkill, false);
					_lblRewardSkillName.text = Singleton<DataMgr>.Inst.GetStringNameData(_addedNewSkill);
				}
			}
		}
		// Builds the item icons under the icon grid from the response's equipment, item and mask
		// lists.
		GlobalFunction.ShowRewardItemList(4, _gridRewardItemIcon.transform, ref _listRewardItem, res_Quest_Reward.mItemVersion, res_Quest_Reward.mListAddItem_Equip, res_Quest_Reward.mListAddItem, res_Quest_Reward.mNewMask);
		_gridRewardItemIcon.Reposition();
		// The quest is set locally to status 3 after the claim, and the quest list is rebuilt from
		// that.
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.UpdateQuestStatus(_questData.Index, 3);
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.UpdateMyQuestList();
		_gridRewardGoods.Reposition();
		MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPage("UIFieldMapMenu", "onRefreshUI", null);
	}

	/// <summary>
	/// Puts a newly gained skill into the first empty slot of the preset in use; 0 means there is
	/// nothing to equip.
	/// </summary>
	private void EquipNewSkill(int newskillindex) {
		if(newskillindex == 0) {
			return;
		}
		Singleton<UIBadgeMgr>.Inst.AddNewSkillID(newskillindex);
		if(Singleton<DataMgr>.Inst.IsActiveSkillData(newskillindex)) {
			// Active skills are checked slot by slot: a slot already holding the skill ends the
			// search, and an empty slot (0) gets an install request of type 1.
			for(int i = 0; i < ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.UsingPresetInfo.mActiveSkillID.Length; i = checked(i + 1)) {
				if(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.UsingPresetInfo.mActiveSkillID[i] == newskillindex) {
					return;
				}
				if(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.UsingPresetInfo.mActiveSkillID[i] == 0) {
					masquerade_netmodule.Res_Preset_InstallSkill res_Preset_InstallSkill = new masquerade_netmodule.Res_Preset_InstallSkill();
					res_Preset_InstallSkill = NetModule.Preset_InstallSkill(1, (byte)i, newskillindex, ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.UsingPresetInfo.mPresetID);
					// On success the slot takes the ID the server returned and the search stops.
					// On failure the loop moves on to the next empty slot.
					if(res_Preset_InstallSkill != null && res_Preset_InstallSkill.mResult == 0) {
						ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.UsingPresetInfo.mActiveSkillID[i] = (int)res_Preset_InstallSkill.mSkillID;
						break;
					}
				}
			}
			return;
		}
		// Passive skills use install type 0 and are not checked for being already equipped.
		for(int j = 0; j < ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.UsingPresetInfo.mPassiveSkillID.Length; j = checked(j + 1)) {
			if(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.UsingPresetInfo.mPassiveSkillID[j] == 0) {
				masquerade_netmodule.Res_Preset_InstallSkill res_Preset_InstallSkill2 = new masquerade_netmodule.Res_Preset_InstallSkill();
				res_Preset_InstallSkill2 = NetModule.Preset_InstallSkill(0, (byte)j, newskillindex, ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.UsingPresetInfo.mPresetID);
				if(res_Preset_InstallSkill2 != null && res_Preset_InstallSkill2.mResult == 0) {
					ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.UsingPresetInfo.mPassiveSkillID[j] = (int)res_Preset_InstallSkill2.mSkillID;
					break;
				}
			}
		}
	}

	/// <summary>
	/// Callback from the exp growth control that marks the level-up animation as done.
	/// </summary>
	private void LevelUPFin() {
		_isLevelUp = false;
	}

	public override void OnClick_Exit() {
		// The first press during a level-up only skips the animation. OnClick_Exit is passed as
		// the callback, and that call closes the popup because the flag is already cleared.
		if(_isLevelUp) {
			_isLevelUp = false;
			_uiControlExpGrowth.skipExpGrowth(OnClick_Exit);
			return;
		}
		MonoBehaviourSingleton<LobbyMgr>.Inst.CloseUIPopup(this);
		MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPage("UIFieldMapMenu", "onConfirmQuestClear", null);
	}
}
