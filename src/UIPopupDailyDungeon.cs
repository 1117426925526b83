/*
 * Builds the daily dungeon popup: a row of weekday tabs, a list of level rows, and a detail panel
 * with the selected stage's image, title, and recommended versus current attack and armor. Init
 * asks the server for the player's state, stores the remaining ticket count and the cleared
 * dungeon id, maps the open day to a DAYTYPE and opens that tab. Each tab switch re-initializes
 * every UIDailyDungeonSimpleInfo row for that day and restores a level saved per day in
 * PlayerPrefs. A row click calls back into delegate_SelectLevel, which saves the level and
 * refreshes the panel. A successful start request fills GameMgr's battle state and then loads the
 * stage scene.
 */
using System;
using UnityEngine;

/// <summary>
/// One selectable level row; the popup calls Init on every row whenever the weekday tab changes and
/// gets the row's level back through the delegate on click.
/// </summary>
public class UIDailyDungeonSimpleInfo : UIScrollListBase
{
	[SerializeField] private UIToggle _toggleSelected;
	[SerializeField] private UIGameItemSimpleIconInfo _rewardItem;
	[SerializeField] private UILabel _rewardItemCount;
	[SerializeField] private GameObject _goClear;

	private DelegateInt _delegateSelected;
	/// <summary>
	/// Stays -1 until Init runs, so a click before Init would report -1 to the popup.
	/// </summary>
	private int _level = -1;

	void OnDestroy()
	{
		_toggleSelected = null;
		_rewardItemCount = null;
		_delegateSelected = null;
		_goClear = null;
	}

	/// <summary>
	/// Looks up the dungeon for this day and level; if none exists it logs and returns, leaving the
	/// clear marker, reward icon and count label as they were.
	/// </summary>
	public void Init (DAYTYPE type, int level, int clearedDungeonID, DelegateInt delegateSelected)
	{
		_level = level;
		_delegateSelected = delegateSelected;
		DungeonData dungeonData = Singleton<DataMgr>.Inst.GetDungeonData(type, _level);
		if (dungeonData == null)
		{
			Debug.LogError("##[Error]## Not exist dungeon data " + type + " " + _level);
			return;
		}

		// The clear marker is shown only when the server's cleared dungeon id equals this level's
		// dungeon Index.
		_goClear.SetActive(clearedDungeonID == dungeonData.Index);

		_rewardItem.gameObject.SetActive(true);
		_rewardItem.InitByRewardType(dungeonData.ClearReward_Type, 0, 0, dungeonData.ClearRewardItem_Index, false, true);

		// Without item data the label holds just the formatted count; with it, the item name and a
		// space come first.
		string itemName = string.Empty;
		ItemBaseData itemData = Singleton<DataMgr>.Inst.GetItemData(dungeonData.ClearRewardItem_Index);
		if (itemData != null)
		{
			itemName = Singleton<DataMgr>.Inst.GetStringNameData(itemData.StringIndex) + " ";
		}
		_rewardItemCount.text = itemName + string.Format(Singleton<DataMgr>.Inst.GetStringNameData(130115), dungeonData.ClearRewardItem_Count);
	}

	/// <summary>
	/// Passes this row's level to the popup, which saves it and refreshes the detail panel.
	/// </summary>
	public void OnClick_Selected()
	{
		if (_delegateSelected != null)
			_delegateSelected(_level);
	}

	/// <summary>
	/// Only turns the toggle on; the popup calls this to mark the row matching a restored or
	/// clicked level.
	/// </summary>
	public void SelectForced()
	{
		_toggleSelected.Set(true);
	}
}

public class UIPopupDailyDungeon : BasePopup 
{
	[SerializeField] private UIToggle[] _weekToggles;
	[SerializeField] private UIDailyDungeonSimpleInfo[] _dailyDungeons;
	[SerializeField] private UILabel _lblStageTitle;
	[SerializeField] private UISprite _sprStageImage;
	[SerializeField] private UILabel _recommandAttack;
	[SerializeField] private UILabel _myAttack;
	[SerializeField] private UILabel _recommandArmor;
	[SerializeField] private UILabel _myArmor;
	[SerializeField] private UILabel _noticeEquipEnhance;
	[SerializeField] private UIButton _btnStart;

	/// <summary>
	/// Day the server reports as open; only this day's dungeon can be started.
	/// </summary>
	private DAYTYPE _today;
	private DAYTYPE _selectedWeekType;
	private int _selectedLevel = 1;
	private int _clearedDungeonID;
	/// <summary>
	/// Set only while the start request call runs, so an OnClick_Start arriving in that span
	/// returns early.
	/// </summary>
	private bool _isOnClick_Start;

	void OnDestroy()
	{
		if (_weekToggles != null)
		{
			for (int i = 0 ; i < _weekToggles.Length ; ++i)
			{
				_weekToggles[i] = null;
			}
		}
		_weekToggles = null;
		
		if (_dailyDungeons != null)
		{
			for (int i = 0 ; i < _dailyDungeons.Length ; ++i)
			{
				_dailyDungeons[i] = null;
			}
		}
		_dailyDungeons = null;

		_sprStageImage = null;
		_lblStageTitle = null;
		_recommandAttack = null;
		_myAttack = null;
		_recommandArmor = null;
		_myArmor = null;
		_noticeEquipEnhance = null;
	}

	/// <summary>
	/// paramList[0], when given, must be a boxed int dungeon index that picks the level to
	/// preselect; 0 or no parameter means the saved level is used. Any exception is logged and
	/// reported as failure.
	/// </summary>
	public override bool Init (params object[] paramList)
	{
		base.Init(paramList);

		try
		{
			int selectedDungeonIndex = 0;
			if (paramList != null && paramList.Length > 0)
			{
				selectedDungeonIndex = (int)paramList[0];
			}

			// Applies equipped items to the character properties so setDifficult later reads
			// current attack and armor.
			ItemMgr.ApplyEquippedItemsToCharProp(null, -1, null, null);

			// A null reply is treated as a lost connection and a nonzero mResult as a server
			// error; both make Init return false.
			masquerade_netmodule.Res_WeekDungeon_GetMyInfo ack = NetModule.WeekDungeon_GetMyInfo();
			if (ack == null)
			{
				ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
				return false;
			}

			if (ack.mResult != 0)
			{
				ShowServerErrorMessageBox(ack.mResult);
				return false;
			}

			_clearedDungeonID = ack.mPlayedDungeonID;

			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.DailyDungeonTicketCount = ack.mRemainTicket;
			// Clears every tab before only the open day's tab is turned on below.
			for (int i = 0; i < _weekToggles.Length; i++)
			{
				_weekToggles[i].Set(false);
			}

			// Server day numbers 1 to 7 map to SUN through SAT, e.g. 3 becomes TUE; any other
			// value falls back to SUN.
			switch (ack.mOpenDungeonType)
			{
				case 1:
					_today = DAYTYPE.SUN;
					break;
				case 2:
					_today = DAYTYPE.MON;
					break;
				case 3:
					_today = DAYTYPE.TUE;
					break;
				case 4:
					_today = DAYTYPE.WED;
					break;
				case 5:
					_today = DAYTYPE.THU;
					break;
				case 6:
					_today = DAYTYPE.FRI;
					break;
				case 7:
					_today = DAYTYPE.SAT;
					break;
				default:
					_today = DAYTYPE.SUN;
					break;
			}

			_selectedWeekType = _today;
			// Indexes the toggle array by the DAYTYPE's integer value, so the tabs must be ordered
			// the same way as that enum.
			_weekToggles[(int)_selectedWeekType].Set(true);
			OnSelectedWeekTab(_selectedWeekType, selectedDungeonIndex);

			return true;
		}
		catch (System.Exception e)
		{
			CrashReportToolWrapper.LogHandledException(e);
            return false;
		}		
	}

	public override void OnTop ()
	{
        
	}

	public void OnClick_Monday()
	{
		OnSelectedWeekTab(DAYTYPE.MON);
	}

	public void OnClick_Tuesday()
	{
		OnSelectedWeekTab(DAYTYPE.TUE);
	}

	public void OnClick_Wednesday()
	{
		OnSelectedWeekTab(DAYTYPE.WED);
	}

	public void OnClick_Thursday()
	{
		OnSelectedWeekTab(DAYTYPE.THU);
	}

	public void OnClick_Friday()
	{
		OnSelectedWeekTab(DAYTYPE.FRI);
	}

	public void OnClick_Saturday()
	{
		OnSelectedWeekTab(DAYTYPE.SAT);
	}

	public void OnClick_Sunday()
	{
		OnSelectedWeekTab(DAYTYPE.SUN);
	}

	/// <summary>
	/// A nonzero selectedDungeonIndex overrides the saved level with that dungeon's Level; if the
	/// lookup fails the level stays 1.
	/// </summary>
	void OnSelectedWeekTab(DAYTYPE type, int selectedDungeonIndex = 0)
	{
		_selectedWeekType = type;
		_selectedLevel = 1;

		if (selectedDungeonIndex == 0)
		{
			// The key contains the enum's name, so each weekday keeps its own remembered level,
			// defaulting to 1.
			_selectedLevel = PlayerPrefs.GetInt("SelectedDailyDungeonLevel_" + _selectedWeekType, 1);
		}
		else
		{
			DungeonData dungeonData = Singleton<DataMgr>.Inst.GetDungeonData(selectedDungeonIndex);
			if (dungeonData != null)
			{
				_selectedLevel = dungeonData.Level;
			}
		}
		
		// Row i shows level i + 1, so the rows cover levels 1 up to the array length.
		for (int i = 0; i < _dailyDungeons.Length; ++i)
		{
			_dailyDungeons[i].Init(type, i + 1, _clearedDungeonID, delegate_SelectLevel);
		}

		// Runs the same path as a row click, which also saves the level and marks the matching
		// row.
		delegate_SelectLevel(_selectedLevel);

		// 티켓이 없으면 버튼 비활성화
		_btnStart.SetState(_selectedWeekType == _today && ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.DailyDungeonTicketCount > 0);
	}

	/// <summary>
	/// Saves the level before checking the data, so a level with no dungeon data is still stored
	/// while the panel keeps its previous content.
	/// </summary>
	void delegate_SelectLevel(int level)
	{
		PlayerPrefs.SetInt("SelectedDailyDungeonLevel_" + _selectedWeekType, level);

		_selectedLevel = level;
		DungeonData dungeonData = Singleton<DataMgr>.Inst.GetDungeonData(_selectedWeekType, _selectedLevel);
		if (dungeonData == null)
			return;

		ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetItemIcon(dungeonData.AtlasName, dungeonData.ResourceName, ref _sprStageImage);
		_lblStageTitle.text = Singleton<DataMgr>.Inst.GetStringNameData(dungeonData.StringIndex);

		// The level must lie between 1 and the number of rows; e.g. level 3 selects row index 2.
		_dailyDungeons[_selectedLevel - 1].SelectForced();

		setDifficult(dungeonData);
	}

	/// <summary>
	/// Checks run in this order: open day, tickets, full inventory, dungeon data, then the re-entry
	/// flag. Each failed check returns without contacting the server.
	/// </summary>
	public void OnClick_Start()
	{
		if (_selectedWeekType != _today)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox(Singleton<DataMgr>.Inst.GetStringNameData(130112), MODAL_TYPE.OK, null, false);
			return;
		}
		
		if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.DailyDungeonTicketCount <= 0)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox(Singleton<DataMgr>.Inst.GetStringNameData(130111), MODAL_TYPE.OK, null, false);
			return;
		}

		if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().CheckInventoryFull())
			return;

		DungeonData dungeonData = Singleton<DataMgr>.Inst.GetDungeonData(_selectedWeekType, _selectedLevel);
		if (dungeonData == null)
			return;

	
		if (_isOnClick_Start)
			return;
		
		_isOnClick_Start = true;
		masquerade_netmodule.Res_WeekDungeon_StartStage ack = NetModule.WeekDungeon_StartStage(_selectedLevel);
		_isOnClick_Start = false;

		if (ack == null)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
			return;
		}
		
		if (ack.mResult != 0)
		{
			ShowServerErrorMessageBox(ack.mResult);
			return;
		}

		// These values are set before LoadStage so the battle can read the session key, continue
		// cost, continues left and starting level.
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.BattleSesssionKey = ack.mPlaySessionKey;
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.SpecialStageNextContinueNeedRuby	= ack.mNextContinueNeedRuby;
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.SpecialStageRevivalCount			= ack.mRemainContinueCount;
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.StageType = STAGE_TYPE.DailyDungeon;
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.DailyDungeonGameStartLevel = _selectedLevel;
		ImmortalMonoBehaviourSingleton<Loading>.Inst.LoadStage(dungeonData.BackGroundScene_Name, dungeonData.Prefap_Name, true, OPERATIONPOINT.Max);
	}

	/// <summary>
	/// Compares the active character's attack and armor, rounded to whole numbers, against the
	/// dungeon's recommended ranges. With null data the recommendation and guide labels are
	/// cleared, while the player's own values are still shown.
	/// </summary>
	void setDifficult(DungeonData dungeonData)
	{
		float myAttack = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.CharProp.GetAttackPower();
		float myArmor = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.CharProp.GetBaseArmorPower();
		
		_myAttack.text = GlobalFunction.ChangeAbilityToString(ABILITY.INC_ATTACK, myAttack);
		_myArmor.text = GlobalFunction.ChangeAbilityToString(ABILITY.INC_ARMOR, myArmor);

		if (dungeonData != null)
		{
			GameUIMgr.SetCPTextWithColor(ref _recommandAttack, dungeonData.RecommendedAttack_Min, dungeonData.RecommendedAttack_Max , Mathf.RoundToInt(myAttack));
			GameUIMgr.SetCPTextWithColor(ref _recommandArmor, dungeonData.RecommendedArmor_Min, dungeonData.RecommendedArmor_Max , Mathf.RoundToInt(myArmor));

			_noticeEquipEnhance.text = GameUIMgr.GetCommentEnhanceGuide(dungeonData.RecommendedAttack_Min, Mathf.RoundToInt(myAttack), dungeonData.RecommendedArmor_Min, Mathf.RoundToInt(myArmor));
		}
		else
		{
			_recommandAttack.text = string.Empty;
			_recommandArmor.text = string.Empty;
			_noticeEquipEnhance.text = string.Empty;
		}
	}
	
	/// <summary>
	/// Asks the adventure popup to refresh before closing this one, then checks missions only if
	/// closing left no other popup open.
	/// </summary>
	public override void OnClick_Exit()
	{
        MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPopup("UIPopupAdventure", "onRefreshUI");
		if (MonoBehaviourSingleton<LobbyMgr>.Inst != null)
			MonoBehaviourSingleton<LobbyMgr>.Inst.CloseUIPopup(this);

		// check complete missions
		if (!MonoBehaviourSingleton<LobbyMgr>.Inst.IsExistOpenPopup())
			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetMission_CheckComplete(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.MySpace);
	}
}
