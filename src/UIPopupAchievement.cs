/*
 * Shows the player's achievements as two recycled scroll lists: category rows with an average
 * progress value and a count of claimable entries, and the detail entries of the selected
 * category, filtered and sorted by the finish-type popup. Init asks the user data for the
 * achievement list, fills the popup, builds the category panel and then selects a category, either
 * the default one or the one holding an achievement passed in. Selecting a category or a filter
 * rebuilds _showAchievementList, which backs the detail panel. Claiming a reward sends a network
 * request and updates currency, VIP state and items. It marks the claimed missions, and the finish
 * effect then rebuilds both lists.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using masquerade.ingame;
using masquerade_netmodule;

public class UIPopupAchievement : BasePopup 
{
    #region SERIALIZE
    /// <summary>
    /// String IDs for the filter popup entries; the first is the initial popup value, and their
    /// order fixes what CurIndex 0, 1 and 2 mean in makeSortListAchievement and
    /// resetListAchievementDetail.
    /// </summary>
    [SerializeField]
    private int[] _stringID_FinishType;

	[SerializeField]
	private UIPopupList _popupListFinishType;
	[SerializeField]
	private UIDraggableRecyclePanel _dragPnl_AchievementList;
	[SerializeField]
	private UIDraggableRecyclePanel _dragPnl_AchievementDetailList;

	[SerializeField]
	private UILabel _lblCategoryName;
	#endregion SERIALIZE

	/// <summary>
	/// The selected category; CATEGORY.Max is assigned before calling onClick_Category so its
	/// same-category guard cannot skip the first selection.
	/// </summary>
	private CATEGORY _curTabType = CATEGORY.NORMAL;
	/// <summary>
	/// Filtered and sorted entries of the selected category; detail panel indices and
	/// OnClickAchievementContent indices point into this list.
	/// </summary>
	private List<AchievementInfo_Client> _showAchievementList;
	/// <summary>
	/// Last filter index applied by OnClick_FinishType; -1 means none, so the next call always
	/// rebuilds.
	/// </summary>
	private int _saveSortIndex = -1;
	/// <summary>
	/// True from the start of a claim request until onClickTakeRewardFinishEffect, or until the
	/// request fails; while set, further claims and category clicks are ignored.
	/// </summary>
	private bool _onClick_TakeReward;


	#region UI Phases & Networks
	public override bool 	Init(params object[] paramList) {
		base.Init(paramList);
		try
		{
			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.RequestAchievementList();

			// The popup shows the first filter's text; the item list is then rebuilt in the same
			// order as _stringID_FinishType.
			this._popupListFinishType.value = Singleton<DataMgr>.Inst.GetStringNameData( this._stringID_FinishType[ 0 ] );
			this._popupListFinishType.items.Clear();
			for (int i = 0; i < this._stringID_FinishType.Length; i++ )
			{
				this._popupListFinishType.items.Add(Singleton<DataMgr>.Inst.GetStringNameData(this._stringID_FinishType[i]));
			}

			this._saveSortIndex = -1;

			// The category panel is built before any category is selected, so onClick_Category
			// only has to rebuild the detail list.
			initAchievementList();

			if (paramList == null || paramList.Length <= 0 || paramList[0] == null) 
			{
				// Without a usable parameter the current tab (NORMAL at first) is reselected
				// through the Max sentinel, which builds its detail list.
				CATEGORY check = _curTabType;
				_curTabType = CATEGORY.Max;
				onClick_Category(check);
			}
			else if (paramList != null) 
			{
				// The parameter must be an AchievementInfo_Client; any other type throws, and the
				// catch below then makes Init return false.
				AchievementInfo_Client newAchievementData = (AchievementInfo_Client)paramList[0];
				if (newAchievementData != null && newAchievementData.Data != null) 
				{
					_curTabType = CATEGORY.Max;
					onClick_Category(newAchievementData.Data.Category);
					// Looks up the passed achievement by data index in the freshly built and
					// filtered list, so the detail panel can scroll to it.
					int index = _showAchievementList.FindIndex(delegate(AchievementInfo_Client data)
					{
						return data.Data.Index == newAchievementData.Data.Index;
					});
					_dragPnl_AchievementDetailList.ViewItemByIndex(index);
					// Also scrolls the category panel to the row of the category that was just
					// selected.
					_dragPnl_AchievementList.ViewItemByIndex(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetIndexAchievementCategory(_curTabType));
				}
			}
			return true;
		}
		catch(Exception e)
		{
			CrashReportToolWrapper.LogHandledException(e);
			return false;
		}
	}
	
	public override void 	OnClosePopup() 
	{
		base.OnClosePopup();


		// Tells the city pages to refresh, since claimed rewards may have changed what they show,
		// before the completion check request.
		MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPage("UICityTopMenu", "onRefreshUI");   
		MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPage("UICityMenu", "onRefreshUI");   
		ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.CheckAutoEquipPopup(); 

		// A null response is treated as a lost connection and a non-success code as a server
		// error; the popup is already closed in both cases.
		Res_Mission_CheckComplete Result =NetModule.GetMission_CheckComplete();
		if(Result == null)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();	
			return;
		}
			
		if(Result.mResult != (int) ERROR.SUCCESS) 
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(Result.mResult);
			return;
		}	
	}	
	#endregion


	#region Network Achievement - Initialize
	/// <summary>
	/// Sizes the category panel by the number of entries in the achievement detail dictionary; the
	/// panel calls delegate_AchievementItem for each visible row.
	/// </summary>
	private void initAchievementList()
	{
		if(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetDicAchievementDetail() == null)
			return;

		_dragPnl_AchievementList.Init(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetDicAchievementDetail().Count, delegate_AchievementItem);

		return;
	}

	private void delegate_AchievementItem(UIListItem item, int index) 
	{
		// Hides the row when the data is missing or the index lies beyond either the dictionary or
		// the category key list, which are expected to be the same length.
		if(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetDicAchievementDetail() == null
			|| ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetKeyListByAchievement() == null
			|| index < 0 
			|| ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetDicAchievementDetail().Count <= index
			|| ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetKeyListByAchievement().Count <= index) 
		{
			item.Target.gameObject.SetActive(false);
			return;
		}

		UIScrollAchievementCategory scrollCategory = item.Target.GetComponent<UIScrollAchievementCategory>();
		if (scrollCategory == null) 
		{
			return;
		}

		// The key list maps a row index to its category, so rows follow the key list order.
		CATEGORY category = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetKeyListByAchievement()[index];
		float totalProcess = 0;
		List<AchievementInfo_Client> listInfo = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetListAchievementDetail(category);
		// Progress is the mean of each entry's point/goal, capped at 1 each; goals 10 and 4 with
		// points 5 and 8 give 0.5 and 1.0 (capped from 2), so 0.75. An empty category stays 0.
		if(listInfo.Count > 0)
		{
			for(int i =0;i<listInfo.Count;i++)
			{
				int max = listInfo[i].Data.GoalCount;
				int cur = listInfo[i].Info.mPoint;

				float process = (float)cur/(float)max;

				if(process >= 1.0f)
					process = 1.0f;

				totalProcess += process;
			}

			totalProcess /= listInfo.Count;
		}

		// Entries with reward state 1 are counted as claimable for the row's badge.
		List<AchievementInfo_Client> listTakeReward = listInfo.FindAll(delegate(AchievementInfo_Client data)
		                                                                    {
			                                                                    return data.Info.mReward == 1;
		                                                                    });

		scrollCategory.gameObject.SetActive(true);
		// The last argument highlights the row of the currently selected category.
		scrollCategory.Init(base.gameObject, category, totalProcess, listTakeReward.Count, this._curTabType == category);
	}

    /// <summary>
    /// True only when the second argument has a type and at least one nonzero value.
    /// </summary>
    private bool isBitValue(AchievementData achievementData)
	{
		if(achievementData.Argu2_Type != OBJARGUMENT.NONE)
		{
			for(int i=0; i<achievementData.Argu2_Value.Length; ++i)
			{
				if(achievementData.Argu2_Value[i] != 0)
					return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Maps a mask of n consecutive low bits to n, for example 7 (binary 111) to 3; any other
	/// value, including masks with gaps such as 5, gives 0.
	/// </summary>
	public int getCountByBitValue(int bitValue)
	{
		switch(bitValue)
		{
		case 1 : return 1;
		case 3 : return 2;
		case 7 : return 3;
		case 15 : return 4;
		case 31 : return 5;
		case 63 : return 6;
		case 127 : return 7;
		case 255 : return 8;
		case 511 : return 9;
		case 1023 : return 10;
		}
		return 0;
	}
	#endregion Network Achievement - Initialize

	#region UI Event
	private void onClickAchievementSimpleInfo(int index)
	{
		if(_onClick_TakeReward)
			return;

		// Row index maps to a category through the same key list the category panel uses.
		CATEGORY category = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetKeyListByAchievement()[index];
		if(_curTabType == category)
			return;

		onClick_Category(category);
		// Refreshes the category rows so the highlight moves to the new selection.
		_dragPnl_AchievementList.Refresh();
	}

	private void onClick_Category(CATEGORY category)
	{
		if(_curTabType == category)
			return;

		_curTabType = category;
		
		// Fills the heading format string with the category's own name, looked up by using the
		// enum value as a string ID.
		_lblCategoryName.text = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(102178), Singleton<DataMgr>.Inst.GetStringNameData((int)category));
		resetListAchievementDetail();
	}


	private void delegate_AchievementDetailItem(UIListItem item, int index)
	{
		// Rows past the end of the filtered list are hidden, since the panel can ask for more rows
		// than there are entries.
		if(index >= _showAchievementList.Count)
		{
			item.Target.gameObject.SetActive(false);
			return;
		}

		UIScrollAchievementContent content_scroll = item.Target.GetComponent<UIScrollAchievementContent>();
		if (content_scroll == null) 
		{
			return;
		}

		content_scroll.gameObject.SetActive(true);
		content_scroll.Init(this, _showAchievementList[index]);
	}

	/// <summary>
	/// Claims the reward of the entry at index. It first checks capacity: item and gacha rewards
	/// are counted against free inventory slots, and any other reward type aborts the claim when
	/// the player's goods would overflow.
	/// </summary>
	public void OnClickAchievementContent(int index, DefaultDelegate dele)
	{
		AchievementInfo_Client achievementInfo = _showAchievementList[index];
		if (achievementInfo == null || achievementInfo.Data == null) {
			return;
		}
		int itemCount = 0;
		for (int i = 0; i < achievementInfo.Data.StructREWARDGROUP.Length; ++i) {
			if(achievementInfo.Data.StructREWARDGROUP[i].Reward_Type == REWARDTYPE.ITEM
			   || achievementInfo.Data.StructREWARDGROUP[i].Reward_Type == REWARDTYPE.GACHA)
				++itemCount;
			else if(GlobalFunction.CheckFullGoodsByTakeReward(achievementInfo.Data.StructREWARDGROUP[i].Reward_Type, achievementInfo.Data.StructREWARDGROUP[i].Reward_Amount))
				return;
		}


		if(itemCount > 0)
		{
			//받는 장비 개수가 인벤토리 남은 개수보다 큰경우 return
			if(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().CheckInventoryFullByAddCount(itemCount))
				return;
		}

		// The reentrancy check comes after the capacity checks, so a blocked claim leaves the flag
		// unchanged.
		if(_onClick_TakeReward)
		{
			return;
		}

		this._onClick_TakeReward = true;
		// Synchronous request by achievement data index; on failure the flag is cleared so the
		// player can retry.
		Res_Mission_Reward ret = NetModule.GetMission_Reward(achievementInfo.Data.Index);
		if(ret == null)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();	
			this._onClick_TakeReward = false;
			return;
		}
			
		if(ret.mResult != (int) ERROR.SUCCESS) 
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(ret.mResult);	
			this._onClick_TakeReward = false;
			return;
		}

		// 루비 / 골드 / 스테미나 갱신
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Gold = ret.mRemainGold;
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Ruby = ret.mRemainRuby;	
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Topaz = ret.mRemainTopaz;	
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Stamina = ret.mRemainStamina;
		//vip 여부 확인 후 팝업
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.VIPExp = ret.mChangeVIPExp;
		// The level-up popup is opened before VIPLevel is overwritten, so it receives the old
		// level and the new one; it opens only in the lobby.
		if( ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.VIPLevel < ret.mVIPLevel && ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.IsLobby() )
			MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupVIPLevelUp", ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.VIPLevel, (int)ret.mVIPLevel);
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.VIPLevel = ret.mVIPLevel;
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ApplyVIPRewardByVIPLevel();

		// Records whether a gacha popup takes over, which decides whether the finish effect shows
		// its own message.
		_isTakeGacha = false;

		// With gacha results, adding items is left to onResultBuyGachaItem, and the response is
		// kept for that; otherwise items are added at once.
		if(ret.mListGacha_Result != null && ret.mListGacha_Result.Count > 0)
		{
			this._ret_GachaItem = ret;
			MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupShopGachaItemOpen", this.gameObject, true, null, 0, createRes_Shop_BuyGachaItem(ret), true);
			_isTakeGacha = true;
		}
		else
		{
			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().AddListItem(ret.mItemVersion, ret.mListAddItem_Equip, ret.mListAddItem, ret.mNewMask);
		}

		// 업적 탭에 표시하고 있는 뱃지 표기 갱신
		LobbyInfo.General_CityInfo.mAchievementRewardCount--;
		for(int i =0; i<ret.mListMissionID.Count;i++)
		{
			// Each returned mission is marked claimed (state 2); missions not in the current
			// filtered list are only logged.
			AchievementInfo_Client achievementInfo_Client = _showAchievementList.Find(delegate(AchievementInfo_Client data)
			                                                                          {
				return data.Data.Index == ret.mListMissionID[i];
			});

			if(achievementInfo_Client == null)
			{
				Debug.LogWarning("##[Warning] Not Fine MissionDetailInfo Index : " + ret.mListMissionID[i]);
				continue;
			}

			achievementInfo_Client.Info.mReward = 2;
		}

		// Runs the caller's callback only after a successful claim.
		if( dele != null )
			dele();
	}

	/// <summary>
	/// Copies the claim response into the shop gacha response shape so the shop gacha popup can
	/// show the results.
	/// </summary>
	private Res_Shop_BuyGachaItem createRes_Shop_BuyGachaItem(Res_Mission_Reward ret)
	{
		Res_Shop_BuyGachaItem _Res_Shop_BuyGachaItem = new Res_Shop_BuyGachaItem();
		_Res_Shop_BuyGachaItem.mRemainRuby = ret.mRemainRuby;
		_Res_Shop_BuyGachaItem.mRemainGold = ret.mRemainGold;
		_Res_Shop_BuyGachaItem.mRemainTopaz = ret.mRemainTopaz;
		_Res_Shop_BuyGachaItem.mRemainStamina = ret.mRemainStamina;
		_Res_Shop_BuyGachaItem.mItemVersion = ret.mItemVersion;
		_Res_Shop_BuyGachaItem.mListAddItem = ret.mListAddItem;
		_Res_Shop_BuyGachaItem.mListAddItem_Jewel = ret.mListAddItem_Jewel;
		_Res_Shop_BuyGachaItem.mListAddItem_Equip = ret.mListAddItem_Equip;
		_Res_Shop_BuyGachaItem.mListGacha_Result = ret.mListGacha_Result;
		_Res_Shop_BuyGachaItem.mNewMask = ret.mNewMask;
		return _Res_Shop_BuyGachaItem;
	}

	private Res_Mission_Reward _ret_GachaItem = null;
	private bool _isTakeGacha = false;
	/// <summary>
	/// Adds the items kept from the last gacha claim; does nothing when no gacha claim stored a
	/// response.
	/// </summary>
	private void onResultBuyGachaItem()
	{
		if(_ret_GachaItem == null)
			return;

		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().AddListItem(_ret_GachaItem.mItemVersion, _ret_GachaItem.mListAddItem_Equip, _ret_GachaItem.mListAddItem, _ret_GachaItem.mNewMask);
	}

	/// <summary>
	/// Ends a claim: rebuilds the detail list and the category rows, resets _saveSortIndex so
	/// OnClick_FinishType reapplies the current filter, shows the completion message unless a gacha
	/// popup was shown, and clears the claim flag.
	/// </summary>
	private void onClickTakeRewardFinishEffect()
	{
		resetListAchievementDetail();

		_dragPnl_AchievementList.Refresh();
		_saveSortIndex = -1;
		OnClick_FinishType();
		if(!_isTakeGacha)
		{
			_isTakeGacha = false;
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SystemMessage(Singleton<DataMgr>.Inst.GetStringNameData(102329));
		}
		_onClick_TakeReward = false;
	}

	/// <summary>
	/// Filter by popup index: 0 keeps all entries, 1 drops reward state 0, 2 keeps only state 0;
	/// any other index returns an empty list.
	/// </summary>
	public List<AchievementInfo_Client> makeSortListAchievement(CATEGORY type)
	{
		List<AchievementInfo_Client> temp_List = new List<AchievementInfo_Client>();

		List<AchievementInfo_Client> allList = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetListAchievementDetail(type);
		for(int i=0;i<allList.Count;i++)
		{
			if(this._popupListFinishType.CurIndex == 0)
			{
				temp_List.Add(allList[i]);
			}
			else if(this._popupListFinishType.CurIndex == 1)
			{
				if(allList[i].Info.mReward == 0)
					continue;
				temp_List.Add(allList[i]);
			}
			else if(this._popupListFinishType.CurIndex == 2)
			{
				if(allList[i].Info.mReward == 1)
					continue;
				if(allList[i].Info.mReward == 2)
					continue;
				temp_List.Add(allList[i]);
			}
		}

		return temp_List;
	}

	private void resetListAchievementDetail()
	{
		// Filter first, then sort by the same popup index, then rebuild the detail panel with the
		// new count.
		_showAchievementList = makeSortListAchievement(_curTabType);


		if(_popupListFinishType.CurIndex == 0)
		{
			// For "all", entries are ordered by reward state 1, then 0, then 2, and by ascending
			// mission ID within a state; states [2,0,1] sort to [1,0,2].
			_showAchievementList.Sort(delegate(AchievementInfo_Client a, AchievementInfo_Client b)
			                          {
				if(a.Info.mReward == 1 && b.Info.mReward == 0)
				{
					return -1;
				}
				else if(a.Info.mReward == 1 && b.Info.mReward == 2)
				{
					return -1;
				}
				else if(a.Info.mReward == 0 && b.Info.mReward == 2)
				{
					return -1;
				}
				else
				{
					if(a.Info.mReward == b.Info.mReward)
					{
						if(a.Info.mMissionID < b.Info.mMissionID)
							return -1;
						else if(a.Info.mMissionID == b.Info.mMissionID)
							return 0;
						else 
							return 1;
					}
					else
					{
						return 1;
					}
				}
			});
		}
		else if(_popupListFinishType.CurIndex == 1)
		{
			// With state 0 filtered out, this orders state 1 before 2 (0 would come last), then by
			// mission ID.
			_showAchievementList.Sort(delegate(AchievementInfo_Client a, AchievementInfo_Client b)
			                          {
				if(a.Info.mReward == 1 && b.Info.mReward == 2)
				{
					return -1;
				}
				else if(a.Info.mReward == 1 && b.Info.mReward == 0)
				{
					return -1;
				}
				else if(a.Info.mReward == 2 && b.Info.mReward == 0)
				{
					return -1;
				}
				else
				{
					if(a.Info.mReward == b.Info.mReward)
					{
						if(a.Info.mMissionID < b.Info.mMissionID)
							return -1;
						else if(a.Info.mMissionID == b.Info.mMissionID)
							return 0;
						else 
							return 1;
					}
					else
					{
						return 1;
					}
				}
			                          });
		}
		else if(_popupListFinishType.CurIndex == 2)
		{
			// Ascending reward state, then mission ID.
			_showAchievementList.Sort(delegate(AchievementInfo_Client a, AchievementInfo_Client b)
			                          {
				if(a.Info.mReward < b.Info.mReward)
				{
					return -1;
				}
				else
				{
					if(a.Info.mReward == b.Info.mReward)
					{
						if(a.Info.mMissionID < b.Info.mMissionID)
							return -1;
						else if(a.Info.mMissionID == b.Info.mMissionID)
							return 0;
						else 
							return 1;
					}
					else
					{
						return 1;
					}
				}
			                          });
		}

		_dragPnl_AchievementDetailList.Init(_showAchievementList.Count, delegate_AchievementDetailItem, null);
	}

	/// <summary>
	/// Ignores a negative popup index and repeat selections of the filter already applied.
	/// </summary>
	public void OnClick_FinishType()
	{
		if(_popupListFinishType.CurIndex < 0)
			return;

		if(this._saveSortIndex == _popupListFinishType.CurIndex)
			return;

		this._saveSortIndex = _popupListFinishType.CurIndex;
		resetListAchievementDetail();
	}

	#endregion UI Event

	#region Destroy
	/// <summary>
	/// Drops the panel references when the object is destroyed.
	/// </summary>
	private void OnDestroy()
	{
		_dragPnl_AchievementList = null;
		_dragPnl_AchievementDetailList = null;
	}
	#endregion Destroy
}
