/*
 * Runs the mission popup: daily, weekly and monthly tabs, a recycled scrolling list of the current
 * tab's missions, and a detail pane for the selected mission showing progress, reward and a
 * take-reward button. Init asks UserInfo for the mission list, refreshes tab badges, reads the
 * reset schedule, opens a tab and starts a once-per-second countdown of the tab's reset time.
 * _curTabType and _selectedIndex index into UserInfo.GetListMissionDetail and are shared by the
 * list callback, setMissionDesc and OnClick_TakeReward. Taking a reward calls the server, copies
 * the returned balances, VIP state and items into UserInfo, marks the returned missions as state
 * 2, then redraws the pane, the list and the badges.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using masquerade_netmodule;

public class UIPopupMission : BasePopup
{
	[SerializeField]	private UIDraggableRecyclePanel		_dragPnl_MissionList		= null;

	[SerializeField]	private NSUIBadgeButton				_btnTabDaily				= null;
	[SerializeField]	private NSUIBadgeButton				_btnTabWeekly				= null;
	[SerializeField]	private NSUIBadgeButton				_btnTabMonthly				= null;

	[SerializeField]	private UILabel						_lblMissionInfoTitle		= null;
	[SerializeField]	private UILabel						_lblMissionInfoRemainTime	= null;
	[SerializeField]	private UILabel						_lblMissionInfoDesc			= null;
	[SerializeField]	private UISlider					_sliderMissionInfoReteGoal	= null;
	[SerializeField]	private UILabel						_lblMissionInfoReteGoal		= null;
	[SerializeField]	private GameObject					_goMissionInfoRewardItem	= null;
	[SerializeField]	private GameObject					_goParentRewardItem			= null;
	[SerializeField]	private UILabel						_lblMissionInfoRewardItemName = null;
	[SerializeField]	private UIButton					_btnMissionInfoRewardBtn	= null;
	[SerializeField]	private UISprite					_sprMissionInfoRewardBtnBG	= null;
	[SerializeField]	private UISprite					_sprMissionInfoRewardBtnEff	= null;
	[SerializeField]	private UILabel						_lblMissionInfoRewardBtn	= null;
	[SerializeField]	private NSUIEffect					_effTakeReward = null;

	/// <summary>
	/// Max means no tab is shown; onClick_TabOnPanel ignores a request for the tab that is already
	/// current.
	/// </summary>
	private MISSIONTYPE						_curTabType					= MISSIONTYPE.Max;

	private MissionInfo_Client				_curMissionInfo				= null;

	/// <summary>
	/// Index into the current tab's mission list; -1 until a tab is opened, then reset to 0 on each
	/// tab change.
	/// </summary>
	private int								_selectedIndex				= -1;

	/// <summary>
	/// Reset schedule filled by checkRemainTimeByFumula from the formula table; these defaults
	/// apply only before that call and feed the getRemainTimeBy methods.
	/// </summary>
	private int								_targetDayOfMonthly			= 1;
	private int								_targetHourOfDay			= 5;
	private int								_targetMinuteOfDay			= 0;
	private DayOfWeek						_targetWeekly				= DayOfWeek.Monday;

	/// <summary>
	/// Seconds until the next reset, written by the getRemainTimeBy methods.
	/// </summary>
	private float							_remainTime					= 0.0f;

	/// <summary>
	/// Reward icon created once under _goParentRewardItem and reinitialised for every mission
	/// shown.
	/// </summary>
	private UIGameItemSimpleIconInfo		_simpleIcon					= null;

	/// <summary>
	/// Guard so a second tap cannot send another reward request while one is being handled; every
	/// path after it is set clears it again.
	/// </summary>
	private bool							_onClick_TakeReward			= false;

	/// <summary>
	/// Reward response kept when it contains gacha results, so onResultBuyGachaItem can add its
	/// items to the inventory.
	/// </summary>
	private Res_Mission_Reward				_ret_GachaItem				= null;

	public override bool Init(params object[] paramList )
	{
		base.Init( paramList );

		// Any exception during setup is logged and Init returns false instead of throwing.
		try {
			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.RequestMissionList();

			checkBadge();

			checkRemainTimeByFumula();

			// Reopens the last tab when the popup is initialised again, otherwise starts on DAILY.
			MISSIONTYPE	tempType	= (_curTabType == MISSIONTYPE.Max) ? MISSIONTYPE.DAILY : _curTabType;

			// Clearing the current tab forces onClick_TabOnPanel to rebuild even if the same tab
			// is requested, so the list matches fresh data.
			_curTabType = MISSIONTYPE.Max;

			onClick_TabOnPanel(tempType);
						
			if (_effTakeReward != null) {
				_effTakeReward.Stop();
			}

			// Cancelling first keeps repeated Init calls from stacking several repeating
			// countdowns.
			if (IsInvoking("invokeTimeCountDown")) {
				CancelInvoke("invokeTimeCountDown");
			}

			// Zero delay fills the remain-time label at once, then every second.
			InvokeRepeating("invokeTimeCountDown", 0.0f, 1.0f);
		} catch (Exception err) {
			CrashReportToolWrapper.LogHandledException(err);
			return false;
		}
		return true;
	}

	/// <summary>
	/// Stops the countdown while the popup is hidden; Init starts it again.
	/// </summary>
	void OnDisable()
	{
		if (IsInvoking("invokeTimeCountDown")) {
			CancelInvoke("invokeTimeCountDown");
		}
	}

	/// <summary>
	/// After closing, asks the city menu pages to redraw, since a claimed reward here can change
	/// the data they show, then checks the auto-equip popup.
	/// </summary>
	public override void OnClosePopup()
	{
		base.OnClosePopup();	
		MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPage("UICityTopMenu", "onRefreshUI");
		MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPage("UICityMenu", "onRefreshUI");
		ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.CheckAutoEquipPopup();
	}	

	/// <summary>
	/// Switching to the already-current tab returns early and keeps the selection; otherwise
	/// selection goes back to the first row and the list is rebuilt with the tab's mission count.
	/// </summary>
	void onClick_TabOnPanel( MISSIONTYPE tabType )
	{
		if (_curTabType == tabType) {
			return;
		}

		_curTabType			= tabType;

		_selectedIndex		= 0;

		_dragPnl_MissionList.Init(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetListMissionDetail(_curTabType).Count
		                      , delegate_MissionItem);

		// Cleared so the previous tab's time does not linger until the next countdown tick.
		_lblMissionInfoRemainTime.text = string.Empty;
									  
		// An empty tab shows a blank pane rather than indexing row 0.
		if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetListMissionDetail(_curTabType).Count > 0) {
			setMissionDesc(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetListMissionDetail(_curTabType)[_selectedIndex]);
		}
		else {
			setMissionDesc(null);		
		}
	}

	/// <summary>
	/// Fills one recycled row; rows whose index is past the end of the current tab's list are
	/// hidden instead of bound.
	/// </summary>
	void delegate_MissionItem( UIListItem item, int index )
	{
		if (index >= ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetListMissionDetail(_curTabType).Count) {
			item.Target.gameObject.SetActive(false);
			return;
		}

		UIScrollMissionCategory	item_view = item.Target.GetComponent<UIScrollMissionCategory>();

		if (item_view == null) {
			return;
		}

		item_view.gameObject.SetActive(true);

		MissionInfo_Client		detailInfo	= ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetListMissionDetail(_curTabType)[index];

		// The row is drawn highlighted only when its index is the selected one.
		item_view.Init(gameObject, detailInfo, (_selectedIndex == index));
	}

	/// <summary>
	/// True when progress has reached the goal and the reward is not in state 2; for GoalCount 10
	/// and mPoint 12 it returns true, while state 2 returns false whatever the progress.
	/// </summary>
	private bool isCompleteOnUnReward( MissionInfo_Client detailInfo )
	{
		if (detailInfo.Info.mReward == 2) {
			return false;
		}

		return (detailInfo.Data.GoalCount <= detailInfo.Info.mPoint);
	}

	/// <summary>
	/// Refresh redraws the rows so the highlight moves to the new index; the index is used without
	/// a range check.
	/// </summary>
	void onClickMissionSimpleInfo( int index )
	{
		_selectedIndex = index;
		_dragPnl_MissionList.Refresh();
		setMissionDesc(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetListMissionDetail(_curTabType)[index]);
	}

	/// <summary>
	/// Every widget is cleared first so a null mission, or one without Info, leaves an empty pane;
	/// each serialized reference is null-checked because it may be unassigned.
	/// </summary>
	private void setMissionDesc( MissionInfo_Client missionInfo )
	{
		_curMissionInfo = missionInfo;

		if (_lblMissionInfoTitle != null) {
			_lblMissionInfoTitle.text = string.Empty;
		}

		if (_lblMissionInfoDesc != null) {
			_lblMissionInfoDesc.text = string.Empty;
		}

		if (_sliderMissionInfoReteGoal != null) {
			_sliderMissionInfoReteGoal.value = 0.0f;
		}

		if (_lblMissionInfoReteGoal != null) {
			_lblMissionInfoReteGoal.text = string.Empty;
		}

		if (_goMissionInfoRewardItem != null) {
			_goMissionInfoRewardItem.SetActive(false);
		}

		if (_lblMissionInfoRewardItemName != null) {
			_lblMissionInfoRewardItemName.text = string.Empty;
		}

		if (_btnMissionInfoRewardBtn != null) {
			_btnMissionInfoRewardBtn.gameObject.SetActive(false);
		}

		if (missionInfo == null || missionInfo.Info == null) {
			return;
		}

		if (_lblMissionInfoTitle != null) {
			_lblMissionInfoTitle.text = Singleton<DataMgr>.Inst.GetStringNameData(missionInfo.Data.Index);
		}

		if (_lblMissionInfoDesc != null) {
			_lblMissionInfoDesc.text = Singleton<DataMgr>.Inst.GetStringDescData(missionInfo.Data.Index);
		}

		// Progress is capped at the goal: mPoint 15 with GoalCount 10 gives slider 1.0 and label
		// "10/10".
		int		rewardGoal	= Mathf.Min(missionInfo.Info.mPoint, missionInfo.Data.GoalCount);

		if (_sliderMissionInfoReteGoal != null) {
			_sliderMissionInfoReteGoal.value = (float)rewardGoal / (float)missionInfo.Data.GoalCount;
		}

		if (_lblMissionInfoReteGoal != null) {
			// The "#,0" format groups thousands, so 12345 prints as "12,345".
			_lblMissionInfoReteGoal.text = rewardGoal.ToString("#,0") + "/" + missionInfo.Data.GoalCount.ToString("#,0");
		}

		MissionData.REWARDGROUP	missionReward = missionInfo.Data.StructREWARDGROUP;

		if (_goMissionInfoRewardItem != null) {
			_goMissionInfoRewardItem.SetActive(true);
		}

		// The icon is loaded only on first use and reused afterwards.
		if (_simpleIcon == null) {
			_simpleIcon	= MonoBehaviourSingleton<ResourceMgr>.Inst.LoadUIGameItemSimpleIconInfo(_goParentRewardItem.transform);
		}

		_simpleIcon.InitByRewardType(missionReward.Reward_Type, 1, 0, missionReward.Reward_Index);

		// Currency-like rewards show their amount, item and gacha rewards show the icon's item
		// name, and any other type leaves the name label empty.
		switch (missionReward.Reward_Type) {
		case REWARDTYPE.GOLD:
		case REWARDTYPE.RUBY:
		case REWARDTYPE.TOPAZ:
		case REWARDTYPE.ACTIONPOINT:
		case REWARDTYPE.FRIENDSHIPPOINT:
		case REWARDTYPE.VIPEXP:
			if (_lblMissionInfoRewardItemName != null) {
				_lblMissionInfoRewardItemName.text = "x " + missionReward.Reward_Amount.ToString("#,0");
			}
			break;
		case REWARDTYPE.ITEM:
		case REWARDTYPE.GACHA:
			if (_lblMissionInfoRewardItemName != null) {
				_lblMissionInfoRewardItemName.text = _simpleIcon.GetItemName();
			}
			break;
		}

		if (_btnMissionInfoRewardBtn != null) {
			_btnMissionInfoRewardBtn.gameObject.SetActive(true);
		}

		if (missionInfo.Info.mReward == 2) {	// 완료 및 보상 수령
			if (_btnMissionInfoRewardBtn != null) {
				_btnMissionInfoRewardBtn.enabled = false;
			}

			if (_sprMissionInfoRewardBtnBG != null) {
				_sprMissionInfoRewardBtnBG.spriteName = "bg_list";
			}

			if (_sprMissionInfoRewardBtnEff != null) {
				_sprMissionInfoRewardBtnEff.enabled = false;
			}

			if (_lblMissionInfoRewardBtn != null) {
				_lblMissionInfoRewardBtn.text = Singleton<DataMgr>.Inst.GetStringNameData(102031);
			}

			if (_lblMissionInfoRewardBtn != null) {
				_lblMissionInfoRewardBtn.color = ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetColorTextOn();
			}
		}
		else {
			// Until claimed, the button is enabled and highlighted only when mPoint has reached
			// GoalCount.
			bool	isComplete	= (missionInfo.Data.GoalCount <= missionInfo.Info.mPoint);

			if (_btnMissionInfoRewardBtn != null) {
				_btnMissionInfoRewardBtn.enabled = isComplete;
			}

			if (_sprMissionInfoRewardBtnBG != null) {
				_sprMissionInfoRewardBtnBG.spriteName = (isComplete ? "btn_y" : "btn_b");
			}

			if (_sprMissionInfoRewardBtnEff != null) {
				_sprMissionInfoRewardBtnEff.enabled = isComplete;
			}

			if (_lblMissionInfoRewardBtn != null) {
				_lblMissionInfoRewardBtn.text = Singleton<DataMgr>.Inst.GetStringNameData(102030);
			}

			if (_lblMissionInfoRewardBtn != null) {
				_lblMissionInfoRewardBtn.color = (isComplete ? ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetColorTextOn() : ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetColorTextOff());
			}
		}
	}

	/// <summary>
	/// Runs every second from Init; writes nothing when no mission is shown, and blanks the label
	/// when the current tab's UserInfo reset timer is zero or less.
	/// </summary>
	private void invokeTimeCountDown() 
	{
		if (_curMissionInfo != null) {
			switch (_curTabType) {
			case MISSIONTYPE.DAILY:
				if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.RemainDailyReset > 0.0f) {
					_lblMissionInfoRemainTime.text	= ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetStringRemainTime(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.RemainDailyReset);
				}
				else {
					_lblMissionInfoRemainTime.text	= string.Empty;
				}
				break;
			case MISSIONTYPE.WEEKLY:
				if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.RemainWeeklyReset > 0.0f) {
					_lblMissionInfoRemainTime.text	= ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetStringRemainTime(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.RemainWeeklyReset);
				}
				else {
					_lblMissionInfoRemainTime.text	= string.Empty;
				}
				break;
			case MISSIONTYPE.MONTHLY:
				if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.RemainMonthlyReset > 0.0f) {
					_lblMissionInfoRemainTime.text	= ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetStringRemainTime(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.RemainMonthlyReset);
				}
				else {
					_lblMissionInfoRemainTime.text	= string.Empty;
				}
				break;
			}
		}
	}

	/// <summary>
	/// Reads the reset day, hour, minute and weekday from the formula table, truncating each value
	/// to int.
	/// </summary>
	private void checkRemainTimeByFumula()
	{
		_targetDayOfMonthly		= (int)Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.MONTHLYRESETTIME_DAY);
		_targetHourOfDay		= (int)Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.DAILYRESETTIME_HOUR);
		_targetMinuteOfDay		= (int)Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.DAILYRESETTIME_MINUTE);

		int		iDayCount		= (int)Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.WEEKLYRESETTIME_DOW);
		
		// A table value of 2 becomes DayOfWeek 1, Monday.
		_targetWeekly			= (DayOfWeek)(iDayCount - 1);		// System에서는 일요일이 0, 토요일이 6 이므로 보정 해준다.
	}

	/// <summary>
	/// Fills _remainTime for the current tab; any other tab value leaves it unchanged.
	/// </summary>
	private void getRemainTime()
	{
		if (_curTabType == MISSIONTYPE.DAILY) {
			getRemainTimeByDaily();
		}
		else if (_curTabType == MISSIONTYPE.MONTHLY) {
			getRemainTimeByMonthly();
		}
		else if (_curTabType == MISSIONTYPE.WEEKLY) {
			getRemainTimeByWeekly();
		}
	}

	/// <summary>
	/// Targets today at the reset time and moves to tomorrow if it has passed: at 06:00 with a
	/// 05:00 reset, today gives -3600 seconds, so tomorrow 05:00 gives 82800.
	/// </summary>
	private void getRemainTimeByDaily()
	{
		DateTime	tempTime	= new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, _targetHourOfDay, _targetMinuteOfDay, 0);
		TimeSpan	diffTimeSpan	= tempTime.Subtract(DateTime.Now);

		_remainTime	= (float)diffTimeSpan.TotalSeconds;

		if (_remainTime < 0.0f) {
			tempTime		= tempTime.AddDays(1);
			diffTimeSpan	= tempTime.Subtract(DateTime.Now);
			_remainTime		= (float)diffTimeSpan.TotalSeconds;
		}
	}

	private void getRemainTimeByMonthly()
	{
		// Targets this month's reset day and time and moves one month on if it has passed; the
		// reset day must exist in the current month or the DateTime constructor throws.
		DateTime	tempTime	= new DateTime(DateTime.Now.Year, DateTime.Now.Month, _targetDayOfMonthly, _targetHourOfDay, _targetMinuteOfDay, 0);
		TimeSpan	diffTimeSpan	= tempTime.Subtract(DateTime.Now);

		_remainTime	= (float)diffTimeSpan.TotalSeconds;

		if (_remainTime < 0.0f) {
			tempTime		= tempTime.AddMonths(1);
			diffTimeSpan	= tempTime.Subtract(DateTime.Now);
			_remainTime		= (float)diffTimeSpan.TotalSeconds;
		}
	}

	private void getRemainTimeByWeekly()
	{
		DateTime	tempTime		= DateTime.Now;
		TimeSpan	diffTimeSpan	= TimeSpan.Zero;

		// Difference between weekday numbers: a Monday (1) target seen on a Friday (5) gives -4,
		// which the last branch turns into 3 days ahead.
		int			addDay			= Convert.ToInt32(_targetWeekly) - Convert.ToInt32(DateTime.Now.DayOfWeek);

		if (addDay > 0) {
			DateTime	tempDate	= DateTime.Now.AddDays((double)addDay);
			tempTime				= new DateTime(tempDate.Year, tempDate.Month, tempDate.Day, _targetHourOfDay, _targetMinuteOfDay, 0);

			diffTimeSpan			= tempTime.Subtract(DateTime.Now);
		}
		else if (addDay == 0) {
			tempTime				= new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, _targetHourOfDay, _targetMinuteOfDay, 0);
			diffTimeSpan			= tempTime.Subtract(DateTime.Now);

			if ((float)diffTimeSpan.TotalSeconds < 0.0f) {
				DateTime	tempDate	= DateTime.Now.AddDays(7);
				tempTime				= new DateTime(tempDate.Year, tempDate.Month, tempDate.Day, _targetHourOfDay, _targetMinuteOfDay, 0);
			}
		}
		else if (addDay < 0) {
			DateTime	tempDate		= DateTime.Now.AddDays((double)(addDay + 7));
			tempTime					= new DateTime(tempDate.Year, tempDate.Month, tempDate.Day, _targetHourOfDay, _targetMinuteOfDay, 0);
		}

		// The final difference is recomputed from tempTime for all branches.
		diffTimeSpan	= tempTime.Subtract(DateTime.Now);
		_remainTime		= (float)diffTimeSpan.TotalSeconds;
	}

	/// <summary>
	/// Tab button handlers; each only forwards its mission type.
	/// </summary>
	public void OnClick_TabDaily()
	{
		onClick_TabOnPanel(MISSIONTYPE.DAILY);
	}

	public void OnClick_TabWeekly()
	{
		onClick_TabOnPanel(MISSIONTYPE.WEEKLY);
	}

	public void OnClick_TabMonthly()
	{
		onClick_TabOnPanel(MISSIONTYPE.MONTHLY);
	}

	/// <summary>
	/// Works on the selected row of the current tab; capacity checks come before the re-entry
	/// guard, so a full inventory or full currency returns without touching it.
	/// </summary>
	public void OnClick_TakeReward()
	{
		MissionInfo_Client detailInfo	= ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetListMissionDetail(_curTabType)[_selectedIndex];
		if (detailInfo == null) {
			return;
		}

		if (detailInfo.Data == null) {
			return;
		}

		int		invenCount	= 0;

		// Item and gacha rewards need one free inventory slot; other types are checked against
		// their currency limit, and a true result from GlobalFunction aborts.
		if (detailInfo.Data.StructREWARDGROUP.Reward_Type == REWARDTYPE.ITEM || detailInfo.Data.StructREWARDGROUP.Reward_Type == REWARDTYPE.GACHA) {
			invenCount++;
		}
		else {
			if (GlobalFunction.CheckFullGoodsByTakeReward(detailInfo.Data.StructREWARDGROUP.Reward_Type, detailInfo.Data.StructREWARDGROUP.Reward_Amount)) {
				return;
			}
		}

		if (invenCount > 0) {
			if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().CheckInventoryFullByAddCount(invenCount)) {
				return;
			}
		}

		if (_onClick_TakeReward == true) {
			return;
		}

		_onClick_TakeReward	= true;

		// The server call returns the response object directly; null is shown as a disconnection
		// and a nonzero mResult as a server error, both clearing the guard.
		Res_Mission_Reward	ret	= NetModule.GetMission_Reward( detailInfo.Data.Index );
		if( ret == null ){
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
			_onClick_TakeReward	= false;
			return;
		}

		if( ret.mResult != 0 )
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(ret.mResult);
			_onClick_TakeReward	= false;
			return;

		}

		// Balances are replaced with the server's remaining values, not added to.
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Gold			= ret.mRemainGold;
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Ruby			= ret.mRemainRuby;
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Topaz			= ret.mRemainTopaz;
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Stamina		= ret.mRemainStamina;

		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.VIPExp			= ret.mChangeVIPExp;

		// The level-up popup is compared against the old level, so it must run before VIPLevel is
		// overwritten, and opens only in the lobby.
		if ((ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.VIPLevel < ret.mVIPLevel) && ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.IsLobby()) {
			MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupVIPLevelUp", ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.VIPLevel, (int)ret.mVIPLevel);			
		}

		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.VIPLevel		= ret.mVIPLevel;
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ApplyVIPRewardByVIPLevel();

		// Gacha results are passed to the gacha-open popup in a shop response built from this
		// reward; their items are added later by onResultBuyGachaItem, while other rewards are
		// added at once.
		if (ret.mListGacha_Result != null && ret.mListGacha_Result.Count > 0) {
			_ret_GachaItem	= ret;

			Res_Shop_BuyGachaItem	buyGachaItem = new Res_Shop_BuyGachaItem();

			buyGachaItem.mRemainRuby		= ret.mRemainRuby;
			buyGachaItem.mRemainGold		= ret.mRemainGold;
			buyGachaItem.mRemainTopaz		= ret.mRemainTopaz;
			buyGachaItem.mRemainStamina		= ret.mRemainStamina;
			buyGachaItem.mItemVersion		= ret.mItemVersion;
			buyGachaItem.mListAddItem		= ret.mListAddItem;
			buyGachaItem.mListAddItem_Jewel	= ret.mListAddItem_Jewel;
			buyGachaItem.mListAddItem_Equip	= ret.mListAddItem_Equip;
			buyGachaItem.mListGacha_Result	= ret.mListGacha_Result;

			MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupShopGachaItemOpen", gameObject, true, null, 0, buyGachaItem, true);
		}
		else {
			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().AddListItem(ret.mItemVersion, ret.mListAddItem_Equip, ret.mListAddItem, ret.mNewMask);
		}

		LobbyInfo.General_CityInfo.mMissionRewardCount--;

		// Each mission id returned is marked state 2, searching only the current tab's list; ids
		// not found there are logged and skipped.
		for (int i = 0; i < ret.mListMissionID.Count; ++i) {
			MissionInfo_Client	rewardClear	= ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetListMissionDetail(_curTabType).Find(data => data.Data.Index == ret.mListMissionID[i]);

			if (rewardClear == null) {
				Debug.LogWarning("##[Warning] Not Fine MissionDetailInfo Index : " + ret.mListMissionID[i]);
				continue;
			}

			rewardClear.Info.mReward = 2;
		}

		// Redraws the pane for the same selected index so the button shows its new state.
		if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetListMissionDetail(_curTabType).Count > 0) {
			setMissionDesc(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetListMissionDetail(_curTabType)[_selectedIndex]);
		}
		else {
			setMissionDesc(null);		
		}

		_dragPnl_MissionList.Refresh();

		checkBadge();

		if (_effTakeReward != null) {
			_effTakeReward.Play();
		}

		// Cleared only after all updates, so a tap during them is ignored.
		_onClick_TakeReward	= false;
	}

	/// <summary>
	/// Adds the stored gacha reward's items to the inventory; does nothing if no gacha reward was
	/// stored.
	/// </summary>
	private void onResultBuyGachaItem()
	{
		if (_ret_GachaItem == null) {
			return;
		}

		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().AddListItem(_ret_GachaItem.mItemVersion, _ret_GachaItem.mListAddItem_Equip, _ret_GachaItem.mListAddItem, _ret_GachaItem.mNewMask);
	}

	/// <summary>
	/// Requests the completed-mission list from the server, reporting a null response or nonzero
	/// result the same way as the reward request.
	/// </summary>
	private void netModuleCheckMissionComplete()
	{
		Res_Mission_CheckComplete	ret	= NetModule.GetMission_CheckComplete();
		if( ret == null ){
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
			return;
		}

		if( ret.mResult != 0 )
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(ret.mResult);
			return;
		}

		for (int i = 0; i < ret.mCompleteMissionList.Count; ++i) {
			int		missionId	= ret.mCompleteMissionList[i];
		}
	}

	/// <summary>
	/// Shows each tab's badge when any of its missions has reward state 1; FindAll returns an empty
	/// list rather than null when nothing matches.
	/// </summary>
	private void checkBadge()
	{
		List<MissionInfo_Client>	missionList	= null;

		missionList	= ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetListMissionDetail(MISSIONTYPE.DAILY);

		missionList	= missionList.FindAll(data => data.Info.mReward == 1);
		_btnTabDaily.ShowBadegeNew(missionList != null && missionList.Count > 0);

		missionList	= ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetListMissionDetail(MISSIONTYPE.WEEKLY);

		missionList	= missionList.FindAll(data => data.Info.mReward == 1);
		_btnTabWeekly.ShowBadegeNew(missionList != null && missionList.Count > 0);

		missionList	= ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetListMissionDetail(MISSIONTYPE.MONTHLY);

		missionList	= missionList.FindAll(data => data.Info.mReward == 1);
		_btnTabMonthly.ShowBadegeNew(missionList != null && missionList.Count > 0);
	}

	/// <summary>
	/// Drops the serialized and cached references when the popup is destroyed.
	/// </summary>
	private void OnDestroy()
	{
		_dragPnl_MissionList			= null;
		_btnTabDaily					= null;
		_btnTabWeekly					= null;
		_btnTabMonthly					= null;
		_lblMissionInfoTitle			= null;
		_lblMissionInfoDesc				= null;
		_sliderMissionInfoReteGoal		= null;
		_lblMissionInfoReteGoal			= null;
		_goMissionInfoRewardItem		= null;
		_goParentRewardItem				= null;
		_simpleIcon						= null;
		_lblMissionInfoRewardItemName	= null;
		_btnMissionInfoRewardBtn		= null;
		_sprMissionInfoRewardBtnBG		= null;
		_sprMissionInfoRewardBtnEff		= null;
		_lblMissionInfoRewardBtn		= null;
	}
}
