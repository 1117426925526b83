/*
 * Runs the inventory popup, which shows the active character's equipped slots, attack, armor and
 * life, and a recycled scrolling list of owned items under weapon, armor, accessory and consumable
 * tabs. Init resets the tab and sort state, then calls refreshUI. refreshUI fetches fresh item
 * lists from the item manager, sets the tab badges and rebuilds the list through changeSortType.
 * Tab and sort clicks re-sort the active list and re-initialise the shared panel, which fills each
 * visible cell through delegateInvenItemInfo. Clicking an icon opens a child detail popup:
 * equipped items open on the left, everything else on the right, and two remembered item indexes
 * let each side compare itself with the other.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIPopupInventory : BasePopup
{
    /// <summary>
    /// Filled by refreshUI with the active character class and onClick_ItemIcon, so clicking an
    /// equipped slot opens the same detail popups as clicking a list cell.
    /// </summary>
    [SerializeField]	UIEquipmentSlotList _equipSlotList															= null;
	[SerializeField]	UILabel				_lblCharLvAndClass														= null;
	[SerializeField]	UILabel				_lblOffence																= null;
	[SerializeField]	UILabel				_lblDefence																= null;
	[SerializeField]	UILabel				_lblLife																= null;
	[SerializeField]	UIDraggableRecyclePanel _dragPanelItem														= null;
	[SerializeField] 	UIToggle			_weaponTab																= null;
	[SerializeField] 	UIToggle			_armorTab																= null;
	[SerializeField] 	UIToggle			_accessoryTab															= null;
	[SerializeField] 	UIToggle			_consumableTab															= null;
    [SerializeField]    NSUIBadgeButton     _tabButtonWeapon                                                        = null;
    [SerializeField]    NSUIBadgeButton     _tabButtonArmor                                                         = null;
    [SerializeField]    NSUIBadgeButton     _tabButtonAccessory                                                     = null;
    [SerializeField]    NSUIBadgeButton     _tabButtonConsumable                                                    = null;
    [SerializeField]	UILabel				_lblIvenItemCount														= null;
	[SerializeField]	UIButton			_btnSortDescending														= null;
	[SerializeField]	UIButton			_btnSortAscending														= null;
	[SerializeField]	UIPanel				_pnlBlockClick															= null;
	[SerializeField]	NSUIEffect			_effGradeUp_Char														= null;
	/// <summary>
	/// Init stops each non-null entry; a null array is tolerated.
	/// </summary>
	[SerializeField]	NSUIEffect[]		_effGradeUp_Items														= null;
    [SerializeField]    NSUIEffect[]        _equipEffs                                                              = null;
    /// <summary>
    /// The left position is used for detail popups of equipped items, and the right position for
    /// unequipped equipment and for non-equipment items.
    /// </summary>
    [SerializeField]	Vector3 			_leftDetailInfoPos														= Vector3.zero;
	[SerializeField]	Vector3 			_rightDetailInfoPos														= Vector3.zero;
											
    /// <summary>
    /// Replaced on every refreshNewItemListUI and set to null by OnClosePopup. The tab handlers and
    /// the cell delegate read Count without a null check, so refreshUI must have run before any of
    /// them.
    /// </summary>
    List<EquipItem_Client>	_weaponItemList																	= null;
    List<EquipItem_Client>  _armorItemList                                                                  = null;
    List<EquipItem_Client>  _accessoryItemList                                                              = null;
    List<BaseItem_Client>   _consumableItemList                                                             = null;
										
	/// <summary>
	/// Selects which list the single shared drag panel reads. It must be set before the panel is
	/// re-initialised, because the cell delegate switches on it.
	/// </summary>
	InventoryTabType		_activeTab																		= InventoryTabType.Weapon;
	/// <summary>
	/// Kept across tab switches, so a newly opened tab is sorted the same way as the previous one.
	/// </summary>
	SORT_TYPE				_curSortType																	= SORT_TYPE.MetaInfo_Descending;
	bool					_isOnClosePopup																	= false;
    /// <summary>
    /// Item index of the equipped item whose detail is open; 0 means none. Together with
    /// _openedInvenItemIdx, it supplies the "other" item each detail popup compares against.
    /// </summary>
    long					_openedEquipItemIdx																= 0;
    long					_openedInvenItemIdx																= 0;

	#region Init
	/// <summary>
	/// Resets the state and reapplies equipped items before refreshUI reads CharProp stats. Any
	/// exception is logged and reported as a failed Init by returning false.
	/// </summary>
	public override bool Init(params object[] paramList)
    {
        // This call is outside the try block, so exceptions thrown here propagate to the caller
        // instead of being logged.
        base.Init(paramList);

        try
        {
			_isOnClosePopup 			= false;
			_activeTab					= InventoryTabType.Weapon;
			_curSortType				= SORT_TYPE.MetaInfo_Descending;

			ItemMgr.ApplyEquippedItemsToCharProp(null);

            refreshUI();

            ImmortalMonoBehaviourSingleton<AudioMgr>.Inst.BGMPlay(BGM_TYPE.Character);

            if(_pnlBlockClick != null)
            {
            	// The click-blocking panel starts hidden.
            	_pnlBlockClick.gameObject.SetActive(false);
            }

            if(_effGradeUp_Char != null)
            {
                _effGradeUp_Char.Stop();
            }

            if(_effGradeUp_Items != null)
            {
            	for(int i = 0; i < _effGradeUp_Items.Length; ++i)
            	{
		            if(_effGradeUp_Items[i] != null)
		            {
		                _effGradeUp_Items[i].Stop();
		            }
		        }
            }

            return true;
        }
        catch(System.Exception e)
        {
            CrashReportToolWrapper.LogHandledException(e);
            return false;
        }
    }

    /// <summary>
    /// Drops every serialized reference and both kinds of list. Each list is emptied element by
    /// element before its reference is released.
    /// </summary>
    void OnDestroy()
    {
    	_equipSlotList 			= null;
		_lblCharLvAndClass 		= null;
		_lblOffence 			= null;
		_lblDefence 			= null;
		_lblLife 				= null;
		_dragPanelItem 			= null;
		_tabButtonWeapon		= null;
	    _tabButtonArmor         = null;
	    _tabButtonAccessory     = null;
		_tabButtonConsumable    = null;
		_lblIvenItemCount 		= null;
		_btnSortDescending 		= null;
		_btnSortAscending 		= null;
		_pnlBlockClick 			= null;
		_effGradeUp_Char 		= null;
		_effGradeUp_Items 		= null;
		_equipEffs              = null;
		_leftDetailInfoPos      = Vector3.zero;
		_rightDetailInfoPos		= Vector3.zero;
		_dragPanelItem			= null;

    	if(_weaponItemList != null)
    	{
    		for(int i = 0; i < _weaponItemList.Count; ++i)
    		{
    			_weaponItemList[i] = null;
    		}
    	}
    	_weaponItemList = null;

        if(_armorItemList != null)
        {
        	for(int i = 0; i < _armorItemList.Count; ++i)
        	{
        		_armorItemList[i] = null;
        	}
        }
    	_armorItemList = null;

        if(_accessoryItemList != null)
        {
        	for(int i = 0; i < _accessoryItemList.Count; ++i)
        	{
        		_accessoryItemList[i] = null;
        	}
        }
    	_accessoryItemList = null;

        if(_consumableItemList != null)
        {
        	for(int i = 0; i < _consumableItemList.Count; ++i)
        	{
        		_consumableItemList[i] = null;
        	}
        }
    	_consumableItemList = null;
    }

    /// <summary>
    /// Drops the lists and clears all new-item badges, so the next opening starts with no "new"
    /// markers. It then messages the city menu and field map pages by method name so they refresh
    /// the character and badge views.
    /// </summary>
    public override void OnClosePopup()
	{
		_weaponItemList 													= null;
        _armorItemList                                                      = null;
        _accessoryItemList                                                  = null;
        _consumableItemList                                                 = null;

		Singleton<UIBadgeMgr>.Inst.ClearNewItemAll();
		MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPage("UICityMenu", "onRefreshCharacter");
		MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPage("UIFieldMapMenu", "onRefreshNewBadge");

		ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ClearTweener();
	}
	#endregion			


	#region UIEvents
	/// <summary>
	/// Equipped items are reapplied first so the detail popup sees CharProp values that match the
	/// current gear.
	/// </summary>
	public void OnClick_CharDetailInfo()
	{
		ItemMgr.ApplyEquippedItemsToCharProp(null);
		MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupCharDetailInfo", new object[] {
			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot,
			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.BaseInfo.mName
		});
	}

	public void OnClick_AutoEquip()
	{
		MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupItemAutoChange");
	}

	public void OnClick_AutoSell()
	{
		// Passes the active tab as the first parameter; the remaining three parameters are fixed
		// values.
		MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupItemAutoSell", new object[] {
			_activeTab,
			ITEMTYPE.Max,
			0L,
			null
		});
	}

	public void OnClick_Weapon()
	{
		// Clicking the tab that is already active does nothing, which avoids a re-sort and a jump
		// back to the top of the list.
		if(_activeTab == InventoryTabType.Weapon)
		{
			return;
        }
        _activeTab 			                                                = InventoryTabType.Weapon;
        // Sort first, then re-initialise the panel with the new list's count, then scroll to index
        // 0. The panel must get the count of the list the delegate will now read.
        sortEquipItemList(_curSortType);
		_dragPanelItem.Init(_weaponItemList.Count, delegateInvenItemInfo);
		_dragPanelItem.ViewItemByIndex(0);
    }

    public void OnClick_Armor()
	{
		if(_activeTab == InventoryTabType.Armor)
		{
			return;
        }
        _activeTab 			                                                = InventoryTabType.Armor;
		sortEquipItemList(_curSortType);
		_dragPanelItem.Init(_armorItemList.Count, delegateInvenItemInfo);
		_dragPanelItem.ViewItemByIndex(0);
    }

    public void OnClick_Accessory()
	{
		if(_activeTab == InventoryTabType.Accessory)
		{
			return;
        }
        _activeTab 			                                                = InventoryTabType.Accessory;
		sortEquipItemList(_curSortType);
		_dragPanelItem.Init(_accessoryItemList.Count, delegateInvenItemInfo);
		_dragPanelItem.ViewItemByIndex(0);
    }

	public void OnClick_Consumable()
	{
		if(_activeTab == InventoryTabType.Consumable)
		{
			return;
        }
        _activeTab                                                          = InventoryTabType.Consumable;
		// No consumable case exists in sortEquipItemList, so this call returns without sorting and
		// consumables keep the item manager's order.
		sortEquipItemList(_curSortType);
		_dragPanelItem.Init(_consumableItemList.Count, delegateInvenItemInfo);
		_dragPanelItem.ViewItemByIndex(0);
    }

    public void OnClick_SortAscending()
	{
		changeSortType(SORT_TYPE.MetaInfo_Ascending);
	}

	public void OnClick_SortDescending()
	{
		changeSortType(SORT_TYPE.MetaInfo_Descending);
	}
	#endregion

	#region UIInvenItemInfo
	/// <summary>
	/// Called by the drag panel for each visible cell with its data index. The cell is hidden
	/// first, so a missing icon component or an out-of-range index leaves it hidden. For example,
	/// with 5 weapons, slotIdx 5 returns early and the cell stays inactive.
	/// </summary>
	void delegateInvenItemInfo(UIListItem item, int slotIdx)
	{
        item.Target.SetActive(false);
		UIBaseItemIconInfo ItemInfo = item.Target.GetComponent<UIBaseItemIconInfo>();
        if(ItemInfo == null)
		{
			return;
		}

        switch(_activeTab)
        {
            case InventoryTabType.Weapon:
                {
                    if(slotIdx < 0 || slotIdx >= _weaponItemList.Count)
                    {
                        return;
                    }
                    ItemInfo.InitByIID(_weaponItemList[slotIdx].ItemIdx, true);
                }
                break;

            case InventoryTabType.Armor:
                {
                    if(slotIdx < 0 || slotIdx >= _armorItemList.Count)
                    {
                        return;
                    }
			        ItemInfo.InitByIID(_armorItemList[slotIdx].ItemIdx, true);
                }
                break;

            case InventoryTabType.Accessory:
                {
                    if(slotIdx < 0 || slotIdx >= _accessoryItemList.Count)
                    {
                        return;
                    }
                    ItemInfo.InitByIID(_accessoryItemList[slotIdx].ItemIdx, true);
                }
                break;

            case InventoryTabType.Consumable:
                {
                    if(slotIdx < 0 || slotIdx >= _consumableItemList.Count)
                    {
                        return;
                    }
                    ItemInfo.InitByIID(_consumableItemList[slotIdx].ItemIdx, true);
                }
                break;
        }

		// Reassigned on every fill because cells are recycled and may have been built for other
		// data.
		ItemInfo.OnClickItemIcon 											= onClick_ItemIcon;
        item.Target.SetActive(true);
        ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SyncTweener();
	}
	#endregion

    /// <summary>
    /// Shows only the button of the current sort type; the ascending button is visible while
    /// ascending is active. It then re-sorts and rebuilds the active tab's list, scrolls to the top
    /// and sets the matching toggle, so the toggle agrees with _activeTab after Init resets the tab
    /// to Weapon.
    /// </summary>
    void changeSortType(SORT_TYPE sortType)
	{
		_curSortType = sortType;

		_btnSortAscending.gameObject.SetActive(_curSortType == SORT_TYPE.MetaInfo_Ascending);
		_btnSortDescending.gameObject.SetActive(_curSortType == SORT_TYPE.MetaInfo_Descending);

		switch(_activeTab)
        {
            case InventoryTabType.Weapon:
                {
                    sortEquipItemList(_curSortType);
                    _dragPanelItem.Init(_weaponItemList.Count, delegateInvenItemInfo);
                    _dragPanelItem.ViewItemByIndex(0);
                    _weaponTab.Set(true);
                }
                break;

            case InventoryTabType.Armor:
                {
                    sortEquipItemList(_curSortType);
                    _dragPanelItem.Init(_armorItemList.Count, delegateInvenItemInfo);
                    _dragPanelItem.ViewItemByIndex(0);
                    _armorTab.Set(true);
                }
                break;

            case InventoryTabType.Accessory:
                {
                    sortEquipItemList(_curSortType);
                    _dragPanelItem.Init(_accessoryItemList.Count, delegateInvenItemInfo);
                    _dragPanelItem.ViewItemByIndex(0);
                    _accessoryTab.Set(true);
                }
                break;

            case InventoryTabType.Consumable:
                {
                    // Consumables skip sorting; only the panel is rebuilt.
                    _dragPanelItem.Init(_consumableItemList.Count, delegateInvenItemInfo);
                    _dragPanelItem.ViewItemByIndex(0);
                    _consumableTab.Set(true);
                }
                break;
        }
	}

	/// <summary>
	/// Sorts the active equipment list in place. Consumable tab (null list) and lists with fewer
	/// than 2 items return untouched. Items flagged new come first, then items are ordered by star
	/// level and then by enhance level in the chosen direction. For example, when descending, two
	/// old 5-star items at +2 and +7 compare as 7 against 2, giving a positive result, so the +7
	/// item comes first.
	/// </summary>
	void sortEquipItemList(SORT_TYPE sortType)
	{
        List<EquipItem_Client> sortItemList = null;
        switch(_activeTab)
        {
            case InventoryTabType.Weapon:
                sortItemList = _weaponItemList;
                break;

            case InventoryTabType.Armor:
                sortItemList = _armorItemList;
                break;

            case InventoryTabType.Accessory:
                sortItemList = _accessoryItemList;
                break;
        }

		if(sortItemList == null || sortItemList.Count < 2)
		{
			return;
		}

		sortItemList.Sort(delegate(EquipItem_Client a, EquipItem_Client b)
		{
			// The new-item check overrides the sort direction: a new 1-star item still precedes an
			// old 5-star item in both directions.
			if(Singleton<UIBadgeMgr>.Inst.CheckNewItemIdx(a.ItemIdx) &&
				!Singleton<UIBadgeMgr>.Inst.CheckNewItemIdx(b.ItemIdx))
			{
				return -1;
			}
			else if(!Singleton<UIBadgeMgr>.Inst.CheckNewItemIdx(a.ItemIdx) &&
				Singleton<UIBadgeMgr>.Inst.CheckNewItemIdx(b.ItemIdx))
			{
				return 1;
			}

			switch(sortType)
			{
				case SORT_TYPE.MetaInfo_Ascending:
					{
						int compStarLv = a.StarLevel.CompareTo(b.StarLevel);
						if(compStarLv != 0)
						{
							return compStarLv;
						}
						else
						{
							return a.EnhanceLevel.CompareTo(b.EnhanceLevel);
						}
					}

				case SORT_TYPE.MetaInfo_Descending:
					{
						int compStarLv = b.StarLevel.CompareTo(a.StarLevel);
						if(compStarLv != 0)
						{
							return compStarLv;
						}
						else
						{
							return b.EnhanceLevel.CompareTo(a.EnhanceLevel);
						}
					}
			}

			// Reached only for sort types without a case, which makes every pair compare as equal.
			// List.Sort is not stable, so equal items may change order.
			return 0;
		});
    }
    
    void playEquipEffect(int slotIndex)
    {
	}


    #region RefreshUI
    /// <summary>
    /// The label shows current/max count with a red colour prefix once the current count reaches
    /// the maximum. For example, 100/100 is red and 99/100 is white.
    /// </summary>
    void refreshInvenItemCount()
    {
        int curCount            = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetInventoryItemCount();
        int maxCount            = (int)Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.DISPLAYINVENTORY_MAX);
		_lblIvenItemCount.text	= Text.Str(curCount >= maxCount ? "[FF0000]" : "[FFFFFF]", curCount, "/", maxCount);
	}

    /// <summary>
    /// The order matters: badges, equipped slots and the level label come first, then equipped
    /// items are applied before the stats are read, then the lists are rebuilt, and finally any
    /// open detail popups refresh.
    /// </summary>
    void refreshUI()
	{
		checkTabNewBadge();

		// refresh Equip ItemList
		_equipSlotList.InitByInven(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterClass, onClick_ItemIcon);

		_lblCharLvAndClass.text= ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetStringUserInfoByLevel("Lv.",
			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetLevel().ToString(),
			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetName());

		// Applied again right before the attack, armor and life reads, so the labels reflect the
		// current equipment.
		ItemMgr.ApplyEquippedItemsToCharProp(null);

		{
			float offencePoint = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.CharProp.GetAttackPower(false, false, false);

			_lblOffence.text = GlobalFunction.ChangeAbilityToString(ABILITY.INC_ATTACK, offencePoint);
		}
		{
			float deffencePoint = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.CharProp.GetBaseArmorPower(false, false, false);
			_lblDefence.text = GlobalFunction.ChangeAbilityToString(ABILITY.INC_ARMOR, deffencePoint);
		}
		{			
			float lifePoint = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.CharProp.GetLife();
			_lblLife.text = GlobalFunction.ChangeAbilityToString(ABILITY.INC_LIFE, lifePoint);
		}
		
		refreshNewItemListUI();
		refreshItemDetailInfoPopup();
	}

    void refreshItemListUI()
	{		
		_dragPanelItem.Refresh();
    }

    /// <summary>
    /// Fetches fresh lists for all four tabs. Each loop turns its tab badge on at the first new
    /// item and stops. These loops only switch badges on; checkTabNewBadge is what also switches
    /// them off. changeSortType then re-sorts and rebuilds the visible list.
    /// </summary>
    void refreshNewItemListUI()
	{
        _weaponItemList 													= ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetEquipItemList(MAJORPARTS.WEAPON, false);
        _armorItemList                                                      = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetEquipItemList(MAJORPARTS.ARMOR, false);
        _accessoryItemList                                                  = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetEquipItemList(MAJORPARTS.ACCESSORY, false);
        _consumableItemList                                                 = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetConsumableItemList();

		for(int i = 0; i < _weaponItemList.Count; ++i)
        {
            if(Singleton<UIBadgeMgr>.Inst.CheckNewItemIdx(_weaponItemList[i].ItemIdx))
            {
                if(_tabButtonWeapon != null)
                {
                    _tabButtonWeapon.ShowBadegeNew(true);
                }
                break;
            }
        }

		for(int i = 0; i < _armorItemList.Count; ++i)
        {
            if(Singleton<UIBadgeMgr>.Inst.CheckNewItemIdx(_armorItemList[i].ItemIdx))
            {
                if(_tabButtonArmor != null)
                {
                    _tabButtonArmor.ShowBadegeNew(true);
                }
                break;
            }
        }

		for(int i = 0; i < _accessoryItemList.Count; ++i)
        {
            if(Singleton<UIBadgeMgr>.Inst.CheckNewItemIdx(_accessoryItemList[i].ItemIdx))
            {
                if(_tabButtonAccessory != null)
                {
                    _tabButtonAccessory.ShowBadegeNew(true);
                }
                break;
            }
        }

		for(int i = 0; i < _consumableItemList.Count; ++i)
		{
			if(Singleton<UIBadgeMgr>.Inst.CheckNewItemIdx(_consumableItemList[i].ItemIdx))
			{
				if(_tabButtonConsumable != null)
				{
					_tabButtonConsumable.ShowBadegeNew(true);
				}
				break;
			}
		}

		changeSortType(_curSortType);

		refreshInvenItemCount();
        ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SyncTweener();
	}

    /// <summary>
    /// Tells each active equipped-item detail popup to compare against the current inventory
    /// selection. _openedInvenItemIdx is 0 after that selection was closed.
    /// </summary>
    void changeOpenedItemInfo()
    {
        UIPopupEquipItemDetailInfo itemInfoPopup = null;
        for(int i = 0; i < _childInnerPopupList.Count; ++i)
        {
            itemInfoPopup = (UIPopupEquipItemDetailInfo)_childInnerPopupList[i];
			if(itemInfoPopup != null && itemInfoPopup.IsEquipped && itemInfoPopup.gameObject.activeInHierarchy)
            {
                _childInnerPopupList[i].SendMessage("changeOtherItemInfo", _openedInvenItemIdx, SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    /// <summary>
    /// Clears the remembered index on whichever side matches the item's equipped state. Closing an
    /// inventory item also pushes the cleared index to the open equipped-side popups. Indexes that
    /// resolve to no equipment item are ignored.
    /// </summary>
    void closeItemInfoPopup(long itemIdx)
    {
        EquipItem_Client itemClient = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetEquipItemByItemIdx(itemIdx);
        if(itemClient == null)
        {
            return;
        }

        if(itemClient.IsEquipped)
        {
            _openedEquipItemIdx																= 0;
        }
        else
        {
            _openedInvenItemIdx = 0;
            changeOpenedItemInfo();
        }
    }

    /// <summary>
    /// DontRequireReceiver lets child popups without a refreshUI method receive the message without
    /// an error.
    /// </summary>
    void refreshItemDetailInfoPopup()
	{
		for(int i = 0; i < _childInnerPopupList.Count; ++i)
		{
			if(_childInnerPopupList[i] != null && _childInnerPopupList[i].gameObject.activeInHierarchy)
			{
				_childInnerPopupList[i].SendMessage("refreshUI", SendMessageOptions.DontRequireReceiver);
			}
		}
	}

    #endregion

    /// <summary>
    /// Looks the item up by its item index. Equipment splits by equipped state into a left or right
    /// detail popup, each passed the last item opened on the other side for comparison. Items that
    /// cannot be found are ignored.
    /// </summary>
    void onClick_ItemIcon(long itemIdx, int itemID)
    {
        BaseItem_Client itemClient = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetBaseItemClientByItemIdx(itemIdx);
        if(itemClient == null)
        {
            return;
        }

		if(itemClient.ItemType == ITEMTYPE.EQUIPMENT)
		{
			EquipItem_Client equipItem 														= (EquipItem_Client)itemClient;
			if(equipItem.IsEquipped)
			{
				_openedEquipItemIdx															= equipItem.ItemIdx;

				// The comparison partner is the last opened inventory item; its index is 0 when no
				// inventory item is open.
				EquipItem_Client otherItem													= ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetEquipItemByItemIdx(_openedInvenItemIdx);
				MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopupAsChild(this, "UIPopupEquipItemDetailInfo", _leftDetailInfoPos, new object[] { equipItem, otherItem } );
			}
			else
			{
				_openedInvenItemIdx															= equipItem.ItemIdx;
				
				EquipItem_Client otherItem													= ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetEquipItemByItemIdx(_openedEquipItemIdx);
				MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopupAsChild(this, "UIPopupEquipItemDetailInfo", _rightDetailInfoPos, new object[] { equipItem, otherItem } );
				
				// Equipped-side popups that are already open switch their comparison to the newly
				// opened inventory item.
				changeOpenedItemInfo();
			}
		}
        else
        {
            // Non-equipment items also occupy the inventory slot index, so equipped-side popups
            // compare against whatever was opened last on the right.
            _openedInvenItemIdx = itemClient.ItemIdx;
            MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopupAsChild(this, "UIPopupItemDetailInfo", _rightDetailInfoPos, new object[] { itemClient });
		}
    }
    
    /// <summary>
    /// Sets each tab badge on or off from UIBadgeMgr's new-item counts. Unlike
    /// refreshNewItemListUI, this method dereferences the tab buttons without null checks.
    /// </summary>
    void checkTabNewBadge()
    {
        _tabButtonWeapon.ShowBadegeNew((Singleton<UIBadgeMgr>.Inst.GetNewEquipItemCountByMajorPart(MAJORPARTS.WEAPON) > 0));
        _tabButtonArmor.ShowBadegeNew((Singleton<UIBadgeMgr>.Inst.GetNewEquipItemCountByMajorPart(MAJORPARTS.ARMOR) > 0));
        _tabButtonAccessory.ShowBadegeNew((Singleton<UIBadgeMgr>.Inst.GetNewEquipItemCountByMajorPart(MAJORPARTS.ACCESSORY) > 0));
        _tabButtonConsumable.ShowBadegeNew((Singleton<UIBadgeMgr>.Inst.GetNewConsumableItemCount() > 0));
    }
}
