/*
 * Popup that lists the player's quests in progress in a recycling scroll panel and shows the
 * selected one's text, countdown and rewards. Init orders the quests with new ones first and
 * selects the first row. The panel calls callback_changeContentEvent to draw each visible row. A
 * selection goes through onClickQuestSimpleInfo to showQuestInfo and then refreshes the rows so
 * the highlight follows _selectedIndex. While a quest with time left is shown, a repeating invoke
 * updates the remaining time every second. Exit clears IsNew on every listed quest before closing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIPopupQuestList : BasePopup {

	[SerializeField]
	private UIDraggableRecyclePanel _draggablePanel;

	[SerializeField]
	private UILabel _lblQuestTitle;

	[SerializeField]
	private UILabel _lblQuestContent;

	[SerializeField]
	private UILabel _lblRemainTime;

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
	private GameObject _goExp;

	[SerializeField]
	private UILabel _lblRewardExp;

	[SerializeField]
	private GameObject _goRewardSkillInfo;

	[SerializeField]
	private UIGameSkillIconInfo _rewardSkill;

	[SerializeField]
	private UILabel _lblRewardSkillName;

	[SerializeField]
	private UIGrid _goParentRewardItem;

	/// <summary>
	/// Icon pool reused by slot index; showItemIcon grows it, and showQuestInfo hides the slots it
	/// does not use.
	/// </summary>
	private List<UIGameItemSimpleIconInfo> _listRewardItem;

	private QuestInfo_Client _currQuestInfoClient;

	/// <summary>
	/// New quests come first, and each group is in ascending Data.Index order.
	/// </summary>
	private List<QuestInfo_Client> _myQuestList;

	/// <summary>
	/// Row index drawn as selected; -1 until Init runs.
	/// </summary>
	private int _selectedIndex = -1;

	private void OnDestroy() {
		_draggablePanel = null;
		_lblQuestTitle = null;
		_lblQuestContent = null;
		_lblRemainTime = null;
		_gridRewardGoods = null;
		_goGold = null;
		_lblRewardGold = null;
		_goRuby = null;
		_lblRewardRuby = null;
		_goExp = null;
		_lblRewardExp = null;
		_goRewardSkillInfo = null;
		_rewardSkill = null;
		_lblRewardSkillName = null;
		_currQuestInfoClient = null;
		if(_myQuestList != null) {
			for(int i = 0; i < _myQuestList.Count; i = checked(i + 1)) {
				_myQuestList[i] = null;
			}
		}
		_myQuestList = null;
		_goParentRewardItem = null;
		if(_listRewardItem != null) {
			for(int i = 0; i < _listRewardItem.Count; i = checked(i + 1)) {
				_listRewardItem[i] = null;
			}
		}
		_listRewardItem = null;
	}

	public override bool Init(params object[] paramList) {
		base.Init(paramList);
		try {
			List<QuestInfo_Client> questListIng = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetQuestListIng();
			// With no quests in progress, a message box is shown and Init returns false.
			if(questListIng.Count <= 0) {
				ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox(107014, MODAL_TYPE.OK, null);
				return false;
			}
			if(_myQuestList == null) {
				_myQuestList = new List<QuestInfo_Client>();
			} else {
				_myQuestList.Clear();
			}
			// Sorts by Data.Index before splitting, so indexes 30 (new), 10 and 20 (new) end up as
			// 20, 30, 10.
			questListIng.Sort(delegate(QuestInfo_Client item1, QuestInfo_Client item2) {
				int index = item1.Data.Index;
				return index.CompareTo(item2.Data.Index);
			});
			_myQuestList.AddRange(questListIng.FindAll((QuestInfo_Client item) => item.IsNew));
			_myQuestList.AddRange(questListIng.FindAll((QuestInfo_Client item) => !item.IsNew));
			_selectedIndex = 0;
			// The panel learns the row count and calls callback_changeContentEvent for each row it
			// draws.
			_draggablePanel.Init(_myQuestList.Count, callback_changeContentEvent);
			_lblRemainTime.text = string.Empty;
			// The list is known to be non-empty here, so row 0 exists.
			onClickQuestSimpleInfo(0);
			return true;
		} catch(Exception ex) {
			CrashReportToolWrapper.LogHandledException(ex);
		}
		return false;
	}

	/// <summary>
	/// Stops the countdown while the popup is disabled; it restarts only when showQuestInfo runs
	/// again.
	/// </summary>
	private void OnDisable() {
		if(IsInvoking("invokeTimeCountDown")) {
			CancelInvoke("invokeTimeCountDown");
		}
	}

	/// <summary>
	/// Does nothing without a current quest and its Info. Once the remaining time reaches 0, a
	/// fixed table string replaces the countdown.
	/// </summary>
	private void invokeTimeCountDown() {
		if(_currQuestInfoClient != null && _currQuestInfoClient.Info != null) {
			float remainTimeByRealTime = Util.GetRemainTimeByRealTime(_currQuestInfoClient.CloseTime, _currQuestInfoClient.SaveRealTime);
			if(remainTimeByRealTime > 0f) {
				_lblRemainTime.text = ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetStringRemainTime(remainTimeByRealTime);
			} else {
				_lblRemainTime.text = Singleton<DataMgr>.Inst.GetStringNameData(107017);
			}
		}
	}

	private void callback_changeContentEvent(UIListItem item, int index) {
		// The row starts hidden and is shown only for a valid index, a present UIScrollQuestTitle
		// and a successful Init.
		item.Target.SetActive(false);
		if(index < 0 || index >= _myQuestList.Count) {
			return;
		}
		UIScrollQuestTitle component = item.Target.GetComponent<UIScrollQuestTitle>();
		if(component == null) {
			return;
		}
		// The row whose index matches _selectedIndex is drawn as selected.
		if(!component.Init(base.gameObject, _myQuestList[index], _selectedIndex == index)) {
			return;
		}
		item.Target.SetActive(true);
	}

	private void onClickQuestSimpleInfo(int index) {
		_selectedIndex = index;
		// showQuestInfo fails only for a null quest. The current quest is then null, so the
		// countdown and goto do nothing.
		if(showQuestInfo(_myQuestList[index])) {
			_currQuestInfoClient = _myQuestList[index];
		} else {
			_currQuestInfoClient = null;
		}
		// Redraws the visible rows so the selection highlight moves.
		_draggablePanel.Refresh();
	}

	private bool showQuestInfo(QuestInfo_Client questinfoclient) {
		if(questinfoclient == null) {
			return false;
		}
		if(_listRewardItem == null) {
			_listRewardItem = new List<UIGameItemSimpleIconInfo>();
		}
		_lblQuestTitle.text = Singleton<DataMgr>.Inst.GetStringNameData(questinfoclient.Data.StringIndex);
		// The description is a format string whose {0} gets the player's name.
		_lblQuestContent.text = string.Format(Singleton<DataMgr>.Inst.GetStringDescData(questinfoclient.Data.StringIndex), ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.BaseInfo.mName);
		_lblRemainTime.gameObject.SetActive(questinfoclient.Info.mRemainOpenTime > 0);
		if(questinfoclient.Info.mRemainOpenTime > 0) {
			// Any running countdown is cancelled first so only one repeating invoke runs.
			if(IsInvoking("invokeTimeCountDown")) {
				CancelInvoke("invokeTimeCountDown");
			}
			InvokeRepeating("invokeTimeCountDown", 0f, 1f);
		}
		QuestRewardData questRewardData = Singleton<DataMgr>.Inst.GetQuestRewardData(questinfoclient.Data.QuestRewardIndex);
		// Each reward row is shown only when its amount is nonzero; "#,0" adds group separators.
		_goGold.SetActive(questRewardData.Reward_Money != 0);
		_lblRewardGold.text = questRewardData.Reward_Money.ToString("#,0");
		_goRuby.SetActive(questRewardData.Reward_Ruby != 0);
		_lblRewardRuby.text = questRewardData.Reward_Ruby.ToString("#,0");
		_goExp.SetActive(questRewardData.Reward_Exp != 0);
		_lblRewardExp.text = questRewardData.Reward_Exp.ToString("#,0");
		_gridRewardGoods.Reposition();
		// Counts the icons shown so far and is also the next icon slot.
		int num = 0;
		// The character class picks the skill and item rewards; a class other than PHAEDRA or
		// REAPER falls into the LAMBAST branch.
		switch(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.CharProp.CharClass) {
		case CHARACTERCLASS.LAMBAST:
		default:
			_goRewardSkillInfo.SetActive(questRewardData.Reward_SkillIndexForLambast != 0);
			if(questRewardData.Reward_SkillIndexForLambast != 0) {
				_rewardSkill.InitSkill(base.gameObject, questRewardData.Reward_SkillIndexForLambast, false);
				_lblRewardSkillName.text = Singleton<DataMgr>.Inst.GetStringNameData(questRewardData.Reward_SkillIndexForLambast);
			}
			// Only entries with a positive item index and amount become icons. The class loops
			// have no cap of 4.
			for(int j = 0; j < questRewardData.StructREWARDFORLAMBAST.Length; j = checked(j + 1)) {
				if(questRewardData.StructREWARDFORLAMBAST[j].Reward_ItemIndexForLambast > 0 && questRewardData.StructREWARDFORLAMBAST[j].Reward_Amount_ItemForLambast > 0) {
					showItemIcon(num, REWARDTYPE.ITEM, questRewardData.StructREWARDFORLAMBAST[j].Reward_Amount_ItemForLambast, questRewardData.StructREWARDFORLAMBAST[j].Reward_ItemIndexForLambast);
					num = checked(num + 1);
				}
			}
			break;
		case CHARACTERCLASS.PHAEDRA:
			_goRewardSkillInfo.SetActive(questRewardData.Reward_SkillIndexForPheadra != 0);
			if(questRewardData.Reward_SkillIndexForPheadra != 0) {
				_rewardSkill.InitSkill(base.gameObject, questRewardData.Reward_SkillIndexForPheadra, false);
				_lblRewardSkillName.text = Singleton<DataMgr>.Inst.GetStringNameData(questRewardData.Reward_SkillIndexForPheadra);
			}
			for(int i = 0; i < questRewardData.StructREWARDFORPHAEDRA.Length; i = checked(i + 1)) {
				if(questRewardData.StructREWARDFORPHAEDRA[i].Reward_ItemIndexForPhaedra > 0 && questRewardData.StructREWARDFORPHAEDRA[i].Reward_Amount_ItemForPhaedra > 0) {
					showItemIcon(num, REWARDTYPE.ITEM, questRewardData.StructREWARDFORPHAEDRA[i].Reward_Amount_ItemForPhaedra, questRewardData.StructREWARDFORPHAEDRA[i].Reward_ItemIndexForPhaedra);
					num = checked(num + 1);
				}
			}
			break;
		case CHARACTERCLASS.REAPER:
			_goRewardSkillInfo.SetActive(questRewardData.Reward_SkillIndexForReaper != 0);
			if(questRewardData.Reward_SkillIndexForReaper != 0) {
				_rewardSkill.InitSkill(base.gameObject, questRewardData.Reward_SkillIndexForReaper, false);
				_lblRewardSkillName.text = Singleton<DataMgr>.Inst.GetStringNameData(questRewardData.Reward_SkillIndexForReaper);
			}
			for(int k = 0; k < questRewardData.StructREWARDFORREAPER.Length; k = checked(k + 1)) {
				if(questRewardData.StructREWARDFORREAPER[k].Reward_ItemIndexForReaper > 0 && questRewardData.StructREWARDFORREAPER[k].Reward_Amount_ItemForReaper > 0) {
					showItemIcon(num, REWARDTYPE.ITEM, questRewardData.StructREWARDFORREAPER[k].Reward_Amount_ItemForReaper, questRewardData.StructREWARDFORREAPER[k].Reward_ItemIndexForReaper);
					num = checked(num + 1);
				}
			}
			break;
		}
		// General rewards are added only while fewer than 4 icons are shown, so 3 class items
		// leave room for one.
		for(int l = 0; l < questRewardData.StructREWARDITEM.Length; l = checked(l + 1)) {
			if(num >= 4) {
				break;
			}
			if(questRewardData.StructREWARDITEM[l].Reward_Amount_Item != 0 && questRewardData.StructREWARDITEM[l].Reward_ItemIndex != 0) {
				showItemIcon(num, REWARDTYPE.ITEM, questRewardData.StructREWARDITEM[l].Reward_Amount_Item, questRewardData.StructREWARDITEM[l].Reward_ItemIndex);
				num = checked(num + 1);
			}
		}
		// Hides slots left over from a quest shown earlier, e.g. 4 before and 2 now hides slots 2
		// and 3.
		for(int m = num; m < _listRewardItem.Count; m = checked(m + 1)) {
			if(!(_listRewardItem[m] == null)) {
				_listRewardItem[m].gameObject.SetActive(false);
			}
		}
		return true;
	}

	private void showItemIcon(int index, REWARDTYPE type, int count, int itemID) {
		// Icons are requested with consecutive indexes, so the pool grows by at most one new
		// GameObject carrying the component.
		if(_listRewardItem.Count <= index) {
			_listRewardItem.Add(new GameObject(typeof(UIGameItemSimpleIconInfo).ToString(), typeof(UIGameItemSimpleIconInfo)).GetComponent<UIGameItemSimpleIconInfo>());
		}
		UIGameItemSimpleIconInfo component = _listRewardItem[index];
		// The icon is passed by ref and may be replaced, so the result is written back to the
		// pool.
		GlobalFunction.ShowRewardItem(_goParentRewardItem.transform, ref component, type, count, 0L, itemID);
		_listRewardItem[index] = component;
		_goParentRewardItem.Reposition();
	}

	/// <summary>
	/// Closes the list first, then goes to the first objective whose stage is not in mClearStageID.
	/// If every stage is cleared, it only closes.
	/// </summary>
	public void OnClick_GotoQuestSpot() {
		if(_currQuestInfoClient != null) {
			OnClick_Exit();
			for(int i = 0; i < _currQuestInfoClient.Data.StructOBJECTIVE.Length; i = checked(i + 1)) {
				// FindIndex runs at once, so the lambda sees the current i.
				if(_currQuestInfoClient.Info.mClearStageID.FindIndex((int info) => info == _currQuestInfoClient.Data.StructOBJECTIVE[i].ObjectiveStageIndex) == -1) {
					ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.SetCurrSpot(_currQuestInfoClient.Data.StructOBJECTIVE[i].ObjectiveSpotIndex);
					MonoBehaviourSingleton<LobbyMgr>.Inst.ShowFieldMap();
					MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPage("UIFieldMapMenu", "onRefreshUI", null);
					MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupStartStage", new object[] {
						ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetCurrSpot(), _currQuestInfoClient, _currQuestInfoClient.Data.StructOBJECTIVE[i].ObjectiveStageIndex
					});
					break;
				}
			}
		}
	}

	public override void OnClick_Exit() {
		// Clearing IsNew means the next Init orders these quests only by Data.Index.
		for(int i = 0; i < _myQuestList.Count; i = checked(i + 1)) {
			_myQuestList[i].IsNew = false;
		}
		MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPage("UICityMenu", "checkSideMenuBadge", false);
		MonoBehaviourSingleton<LobbyMgr>.Inst.CloseUIPopup(this);
	}
}
