/*
 * Base popup for screens that choose material items from an inventory grid. Each tab has its own
 * cached list: weapons, armor and accessories are filled by refreshEquipMaterialList, and
 * consumable materials by refreshMaterialList. Clicking a tab goes through changeMaterialItemList,
 * which updates the toggles and reinitializes the recycle panel. The panel then pulls each visible
 * slot through onRefreshEquipItemList or onRefreshMaterialItemList. Sort buttons reorder the
 * active equipment list in place, and slots whose ItemIdx equals _materialItemIdx are drawn as
 * selected. While _isProgressing is true, tab and sort clicks are ignored.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ClientAndMaster;
using masquerade_enum;


public class UIPopupInventoryModifyItemBase : BasePopup
{
    [SerializeField] protected UIGameItemIconInfo _equipItemIconInfo;
    [SerializeField] protected UIGameItemIconInfo _materialItemIconInfo;
    [SerializeField] protected UIGameItemIconInfo _resultItemIconInfo;
    [SerializeField] protected UIToggle _weaponTab;
    [SerializeField] protected UIToggle _armorTab;
    [SerializeField] protected UIToggle _accessoryTab;
    [SerializeField] protected UIToggle _consumableTab;
    [SerializeField] protected UIDraggableRecyclePanel _dragPanelMaterialItems;
    [SerializeField] protected UIButton _btnSortDescending;
    [SerializeField] protected UIButton _btnSortAscending;
    [SerializeField] protected UIButton _btnAutoSell;
    [SerializeField] protected UIButton _btnAutoSelect;

    [SerializeField] protected UISprite _costTypeSprite;
    [SerializeField] protected UILabel _costLabel;

    [SerializeField] protected UILabel _lblIvenItemCount;

    protected List<EquipItem_Client> _weaponItemList = null;
    protected List<EquipItem_Client> _armorItemList = null;
    protected List<EquipItem_Client> _accessoryItemList = null;
    protected List<MaterialItem_Client> _materialItemList = null;

    /// <summary>
    /// None means no tab is active. changeMaterialItemList rebuilds only when the requested tab
    /// differs from this one, so resetting to None forces a full rebuild on the next click.
    /// </summary>
    protected InventoryTabType _activeTab = InventoryTabType.None;
    protected bool _isSortAscendingEquip = false;
    /// <summary>
    /// Grid slots whose ItemIdx equals this value are shown as selected.
    /// </summary>
    protected long _materialItemIdx = 0;

    /// <summary>
    /// While true, every tab and sort click handler returns immediately.
    /// </summary>
    protected bool _isProgressing = false;

    /// <summary>
    /// Releases all serialized and cached references. Afterwards the equipment slot callback finds
    /// a null list and leaves its slot hidden.
    /// </summary>
    protected void destroy()
    {
        _equipItemIconInfo = null;
        _materialItemIconInfo = null;
        _resultItemIconInfo = null;
        _weaponTab = null;
        _armorTab = null;
        _accessoryTab = null;
        _consumableTab = null;
        _dragPanelMaterialItems = null;
        _btnSortDescending = null;
        _btnSortAscending = null;
        _btnAutoSell = null;
        _btnAutoSelect = null;
        _costTypeSprite = null;
        _costLabel = null;
        _lblIvenItemCount = null;
        _weaponItemList = null;
        _armorItemList = null;
        _accessoryItemList = null;
        _materialItemList = null;
    }


    /// <summary>
    /// Hides all four tabs, then shows only the ones passed in. Each argument must box an int or an
    /// int-based enum value, because unboxing to int throws on other types. Values that match no
    /// tab, such as None, are ignored.
    /// </summary>
    protected void initActivatedTab(params object[] tapTypes)
    {
        _weaponTab.gameObject.SetActive(false);
        _armorTab.gameObject.SetActive(false);
        _accessoryTab.gameObject.SetActive(false);
        _consumableTab.gameObject.SetActive(false);

        for (int i = 0; i < tapTypes.Length; ++i)
        {
            InventoryTabType tabType = (InventoryTabType)(int)tapTypes[i];

            switch (tabType)
            {
                case InventoryTabType.Weapon: _weaponTab.gameObject.SetActive(true); break;
                case InventoryTabType.Armor: _armorTab.gameObject.SetActive(true); break;
                case InventoryTabType.Accessory: _accessoryTab.gameObject.SetActive(true); break;
                case InventoryTabType.Consumable: _consumableTab.gameObject.SetActive(true); break;
            }
        }

        // Resetting the active tab here makes the first tab click after setup always run
        // initActivatedMaterialItemList.
        _activeTab = InventoryTabType.None;
    }

    /// <summary>
    /// Reloads only the list for the given part and leaves the other cached lists as they were. Any
    /// other MAJORPARTS value does nothing. The filter bounds are passed straight through to the
    /// item manager.
    /// </summary>
    protected void refreshEquipMaterialList(MAJORPARTS majorParts, long exceptItem = 0, int minEnhance = 1, int maxEnhance = 99, int minStarGrade = 1, int maxStarGrade = 7)
    {
        switch (majorParts)
        {
            case MAJORPARTS.WEAPON: _weaponItemList = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetEquipItemList(MAJORPARTS.WEAPON, true, exceptItem, minEnhance, maxEnhance, minStarGrade, maxStarGrade); break;
            case MAJORPARTS.ARMOR: _armorItemList = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetEquipItemList(MAJORPARTS.ARMOR, true, exceptItem, minEnhance, maxEnhance, minStarGrade, maxStarGrade); break;
            case MAJORPARTS.ACCESSORY: _accessoryItemList = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetEquipItemList(MAJORPARTS.ACCESSORY, true, exceptItem, minEnhance, maxEnhance, minStarGrade, maxStarGrade); break;
        }
    }

    protected void refreshMaterialList(ITEMTYPE materialItemType, int minStarGrade = 1, int maxStarGrade = 7)
    {
        // Stones and powders read star grade 0 from their ids, so the query keeps the fixed range 0 to 7
        // rather than the star-grade arguments.
        _materialItemList = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetMaterialItemList(materialItemType, 0, 7);
    }

    /// <summary>
    /// Reselecting the active tab only redraws the visible slots, with no resort and no count
    /// refresh. Switching tabs updates all four toggles and rebuilds the panel.
    /// </summary>
    protected void changeMaterialItemList(InventoryTabType tabType)
    {
        if (_activeTab == tabType)
              _dragPanelMaterialItems.Refresh();
        else
        {
            _activeTab = tabType;

            _weaponTab.Set(_activeTab == InventoryTabType.Weapon);
            _armorTab.Set(_activeTab == InventoryTabType.Armor);
            _accessoryTab.Set(_activeTab == InventoryTabType.Accessory);
            _consumableTab.Set(_activeTab == InventoryTabType.Consumable);

            initActivatedMaterialItemList();
        }
    }

    /// <summary>
    /// Equipment lists are sorted before Init so that slot indices refer to the sorted order. The
    /// list for the active tab must already be filled, because its Count sizes the panel. When the
    /// tab is None, no Init runs, but the count label is still refreshed.
    /// </summary>
    protected void initActivatedMaterialItemList()
    {
        if (_activeTab == InventoryTabType.Weapon || _activeTab == InventoryTabType.Armor || _activeTab == InventoryTabType.Accessory)
            changeSortTypeEquipmentMaterial();

        switch (_activeTab)
        {
            case InventoryTabType.Weapon: _dragPanelMaterialItems.Init(_weaponItemList.Count, onRefreshEquipItemList); break;
            case InventoryTabType.Armor: _dragPanelMaterialItems.Init(_armorItemList.Count, onRefreshEquipItemList); break;
            case InventoryTabType.Accessory: _dragPanelMaterialItems.Init(_accessoryItemList.Count, onRefreshEquipItemList); break;
            case InventoryTabType.Consumable: _dragPanelMaterialItems.Init(_materialItemList.Count, onRefreshMaterialItemList); break;
        }

        refreshInvenItemCount();
    }


    public void OnClick_WeaponTab() { if (_isProgressing) return; changeMaterialItemList(InventoryTabType.Weapon); }
    public void OnClick_ArmorTab() { if (_isProgressing) return; changeMaterialItemList(InventoryTabType.Armor); }
    public void OnClick_AccessoryTab() { if (_isProgressing) return; changeMaterialItemList(InventoryTabType.Accessory); }
    public void OnClick_ConsumableTab() { if(_isProgressing) return; changeMaterialItemList(InventoryTabType.Consumable); }


    /// <summary>
    /// Recycle-panel callback for one visible slot. The slot is hidden first, so an index past the
    /// end of a list that has shrunk leaves it empty instead of showing a stale icon.
    /// </summary>
    virtual protected void onRefreshEquipItemList(UIListItem item, int slotIndex)
    {
        List<EquipItem_Client> itemList = null;

        switch (_activeTab)
        {
            case InventoryTabType.Weapon: itemList = _weaponItemList; break;
            case InventoryTabType.Armor: itemList = _armorItemList; break;
            case InventoryTabType.Accessory: itemList = _accessoryItemList; break;
        }

        // 리스트에서 사라질 수도 있기 때문에 비활성화 해둔다.
        item.Target.SetActive(false);

        if (itemList == null) return;
        if (slotIndex < 0 || slotIndex >= itemList.Count) return;

        UIGameItemIconInfo itemIcon = item.Target.GetComponent<UIGameItemIconInfo>();
        if (itemIcon == null) return;

        // Click handlers are reassigned on every refresh because the recycled slot objects are
        // reused for different items.
        itemIcon.InitByIID(itemList[slotIndex].ItemIdx, false, true);
        itemIcon.OnClickItemIcon = onDelegateMaterialItemClick;
        itemIcon.OnClickSubItem = onDelegateSubMaterialItemClick;

        item.Target.SetActive(true);
        // The selection highlight is applied after activation, which also keeps it correct as the
        // selected index changes.
        itemIcon.SetItemSelected(itemList[slotIndex].ItemIdx == _materialItemIdx);
    }

    /// <summary>
    /// Consumable version of the slot callback. It always reads _materialItemList, whatever the
    /// active tab is.
    /// </summary>
    virtual protected void onRefreshMaterialItemList(UIListItem item, int slotIndex)
    {
        // 리스트에서 사라질 수도 있기 때문에 비활성화 해둔다.
        item.Target.SetActive(false);

        if (slotIndex < 0 || slotIndex >= _materialItemList.Count) return;

        UIGameItemIconInfo itemIcon = item.Target.GetComponent<UIGameItemIconInfo>();
        if (itemIcon == null) return;

        itemIcon.InitByIID(_materialItemList[slotIndex].ItemIdx, false, true);
        itemIcon.OnClickItemIcon = onDelegateMaterialItemClick;
        itemIcon.OnClickSubItem = onDelegateSubMaterialItemClick;

        item.Target.SetActive(true);
        itemIcon.SetItemSelected(_materialItemList[slotIndex].ItemIdx == _materialItemIdx);
    }

    virtual protected void onDelegateMaterialItemClick(long itemIdx, int itemID) { }
    virtual protected void onDelegateSubMaterialItemClick(long itemIdx, int itemID) { }

    /// <summary>
    /// The chosen direction stays in _isSortAscendingEquip and is not reset, so it also applies to
    /// later tab switches.
    /// </summary>
    public void OnClick_Descending()
    {
        if (_isProgressing) return;

        _isSortAscendingEquip = false;

        changeSortTypeEquipmentMaterial();
        initActivatedMaterialItemList();
    }

    public void OnClick_Ascending()
    {
        if (_isProgressing) return;

        _isSortAscendingEquip = true;

        changeSortTypeEquipmentMaterial();
        initActivatedMaterialItemList();
    }

    /// <summary>
    /// Sorts the active equipment list in place by StarLevel, then EnhanceLevel. Descending order
    /// gives, for example, (5★,+3), (5★,+1), (4★,+9). Only the button for the current direction is
    /// left visible. On the consumable tab the list is null, so the method returns before touching
    /// either button.
    /// </summary>
    private void changeSortTypeEquipmentMaterial()
    {
        List<EquipItem_Client> itemList = null;

        switch (_activeTab)
        {
            case InventoryTabType.Weapon: itemList = _weaponItemList; break;
            case InventoryTabType.Armor: itemList = _armorItemList; break;
            case InventoryTabType.Accessory: itemList = _accessoryItemList; break;
        }

        if (itemList == null)
            return;

        _btnSortDescending.gameObject.SetActive(false);
        _btnSortAscending.gameObject.SetActive(false);

        if (_activeTab == InventoryTabType.Weapon || _activeTab == InventoryTabType.Armor || _activeTab == InventoryTabType.Accessory)
        {
            if (_isSortAscendingEquip)
            {
                itemList.Sort((a, b) =>
                {
                // 오름차순
                int result = a.StarLevel.CompareTo(b.StarLevel);

                    if (result != 0) return result;

                    return a.EnhanceLevel.CompareTo(b.EnhanceLevel);
                });

                _btnSortAscending.gameObject.SetActive(true);
            }
            else
            {
                itemList.Sort((a, b) =>
                {
                // 내림차순
                int result = b.StarLevel.CompareTo(a.StarLevel);

                    if (result != 0) return result;

                    return b.EnhanceLevel.CompareTo(a.EnhanceLevel);
                });

                _btnSortDescending.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Shows the gold or ruby icon; any other cost type leaves the sprite unchanged. Affordability
    /// is checked against UserInfo.Gold. For example, a cost of 500 with 300 gold renders as
    /// "[FF0000]500[-]".
    /// </summary>
    protected void SetCost(ITEMTYPE costType, int cost)
    {
        switch (costType)
        {
            case ITEMTYPE.GOLD: ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetGoodsIcon(REWARDTYPE.GOLD, ref _costTypeSprite); break;
            case ITEMTYPE.RUBY: ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetGoodsIcon(REWARDTYPE.RUBY, ref _costTypeSprite); break;
        }

        if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Gold >= cost)
            _costLabel.text = cost.ToString();
        else
            _costLabel.text = Text.Str("[FF0000]", cost, "[-]");
    }

    /// <summary>
    /// Shows "count/max" in red once the count reaches the formula limit. For example, 100/100 is
    /// red and 99/100 is white.
    /// </summary>
    private void refreshInvenItemCount()
    {
        int invenItemCount = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetInventoryItemCount();
        int invenMaxInvenItemCount = (int)Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.DISPLAYINVENTORY_MAX);

        _lblIvenItemCount.text = Text.Str(invenItemCount >= invenMaxInvenItemCount ? "[FF0000]" : "[FFFFFF]", invenItemCount, "/", invenMaxInvenItemCount);
    }
}
