/*
 * Builds a list of item indices for automatic selection from the player's inventory, filtered by
 * star-grade toggles the player sets in the popup. Init reads the tab, item type, an excluded item
 * index and a callback from its parameters, builds a per-character save prefix, and restores each
 * toggle from PlayerPrefs. The star click handlers write a toggle's current state back under the
 * same key, so the choices persist per character class. GetSelectedItemIdxList walks the relevant
 * inventory lists and keeps items whose star level has its toggle on, optionally stopping at a
 * maximum count.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class UIBaseItemAutoSelect : BasePopup
{
    /// <summary>
    /// Callback type that receives the chosen item indices; Init stores one from its fourth
    /// parameter.
    /// </summary>
    public delegate void DelegateAutoSelect(List<Int64> selectedList);

    [SerializeField] UIToggle[] _toggleStars;
    /// <summary>
    /// Suffix appended to the active character class to form _saveKey, so each class keeps its own
    /// toggle settings.
    /// </summary>
    [SerializeField] string _toggleSaveKey;

    protected InventoryTabType _tabType;
    protected ITEMTYPE _itemType;
    protected DelegateAutoSelect _onAutoSelect;
    /// <summary>
    /// Per-character prefix; each toggle is stored under this prefix followed by its index, e.g.
    /// toggle 2 is saved under _saveKey + "2".
    /// </summary>
    string _saveKey = string.Empty;

    /// <summary>
    /// Item index that GetSelectedItemIdxList never returns for the equipment tabs, read from
    /// Init's third parameter.
    /// </summary>
    Int64 _exceptItemIdx;

    /// <summary>
    /// Drops the toggle and callback references; afterwards _toggleStars is null, so Init and the
    /// selection methods must not run again on this instance.
    /// </summary>
    protected void destroy()
    {
        if (null != _toggleStars)
        {
            for (int i = 0; i < _toggleStars.Length; ++i)
                _toggleStars[i] = null;
            _toggleStars = null;
        }
        _onAutoSelect = null;
    }

    /// <summary>
    /// Expects paramList as tab type, item type, excluded item index and callback, in that order;
    /// the casts throw if the count or types differ.
    /// </summary>
    public override bool Init(params System.Object[] paramList)
    {
        _isFakePage = false;
        _tabType = (InventoryTabType)paramList[0];
        _itemType = (ITEMTYPE)paramList[1];
        _exceptItemIdx = (Int64)paramList[2];
        _onAutoSelect = (DelegateAutoSelect)paramList[3];
        _saveKey = System.String.Concat(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterClass, _toggleSaveKey);

        // PlayerPrefs.GetInt returns 0 for a missing key, so a toggle that was never saved starts
        // off.
        for (int i = 0; i < _toggleStars.Length; ++i)
            _toggleStars[i].Set(PlayerPrefs.GetInt(System.String.Concat(_saveKey, i)) == 1);

        return true;
    }

    /// <summary>
    /// Each handler maps a one-based star button to its zero-based toggle and saves whatever value
    /// that toggle holds when the click arrives.
    /// </summary>
    public void OnClick_Star_1()
    {
        saveToggleValue(0);
    }
    public void OnClick_Star_2()
    {
        saveToggleValue(1);
    }
    public void OnClick_Star_3()
    {
        saveToggleValue(2);
    }
    public void OnClick_Star_4()
    {
        saveToggleValue(3);
    }
    public void OnClick_Star_5()
    {
        saveToggleValue(4);
    }
    public void OnClick_Star_6()
    {
        saveToggleValue(5);
    }
    public void OnClick_Star_7()
    {
        saveToggleValue(6);
    }

    void saveToggleValue(int index)
    {
        // Out-of-range indices are ignored, e.g. OnClick_Star_7 does nothing when only five
        // toggles are configured.
        if (0 > index || _toggleStars.Length <= index) return;
        PlayerPrefs.SetInt(System.String.Concat(_saveKey, index), _toggleStars[index].value ? 1 : 0);
    }

    /// <summary>
    /// Maps a one-based star grade to toggle starGrade - 1; grades below 1 or above the toggle
    /// count count as off, e.g. with six toggles a 7-star item is never selected.
    /// </summary>
    bool isToggleOn(int starGrade)
    {
        if (1 > starGrade || _toggleStars.Length < starGrade)
            return false;
        return _toggleStars[starGrade - 1].value;
    }

    /// <summary>
    /// A maxCount of 0 means no limit; otherwise the method returns as soon as the list reaches
    /// maxCount, e.g. maxCount 3 yields at most three indices. Tab types other than the handled
    /// ones return an empty list.
    /// </summary>
    public List<Int64> GetSelectedItemIdxList(int maxCount = 0)
    {
        List<Int64> itemList = new List<Int64>();
        switch (_tabType)
        {
            case InventoryTabType.Weapon:
            case InventoryTabType.Armor:
            case InventoryTabType.Accessory:
                // The three equipment tabs share one filter loop; only the major part passed to
                // GetEquipItemList differs.
                List<EquipItem_Client> equipList = null;
                if (_tabType == InventoryTabType.Weapon)
                    equipList = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetEquipItemList(MAJORPARTS.WEAPON, true, 0, 1, 99, 1, 7);
                else if (_tabType == InventoryTabType.Armor)
                    equipList = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetEquipItemList(MAJORPARTS.ARMOR, true, 0, 1, 99, 1, 7);
                else
                    equipList = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetEquipItemList(MAJORPARTS.ACCESSORY, true, 0, 1, 99, 1, 7);

                int compare = 0;
                // Sorts ascending by star level, then enhance level, then main ability, so the
                // lowest-ranked items are taken first when maxCount cuts the list short.
                equipList.Sort((EquipItem_Client a, EquipItem_Client b) =>
                {
                    compare = a.StarLevel.CompareTo(b.StarLevel);
                    if (0 != compare) return compare;

                    compare = a.EnhanceLevel.CompareTo(b.EnhanceLevel);
                    if (0 != compare) return compare;

                    return a.MainAbilityValue.CompareTo(b.MainAbilityValue);
                });

                for (int i = 0; i < equipList.Count; ++i)
                {
                    // Equipped items, locked items and the excluded index are never offered.
                    if (equipList[i].IsEquipped || equipList[i].IsLock || equipList[i].ItemIdx == _exceptItemIdx)
                        continue;
                    if (!isToggleOn(equipList[i].StarLevel))
                        continue;

                    itemList.Add(equipList[i].ItemIdx);

                    if (0 != maxCount && maxCount <= itemList.Count)
                        return itemList;
                }
                break;

            // Consumables come from up to five lists in fixed order: enhance stones, meteor
            // powder, drilling tools, materials, then goods. ITEMTYPE.Max enables all five blocks,
            // and any other item type enables only its own block. maxCount counts across all
            // blocks, so an early block can fill the quota.
            case InventoryTabType.Consumable:
                List<MaterialItem_Client> materialList = null;
                if (ITEMTYPE.ENHANCESTONE == _itemType || ITEMTYPE.Max == _itemType)
                {
                    materialList = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetMaterialItemList(ITEMTYPE.ENHANCESTONE, 0, 7);
                    for (int i = 0; i < materialList.Count; ++i)
                    {
                        if (materialList[i].IsLock)
                            continue;
                        if (!isToggleOn(materialList[i].StarLevel))
                            continue;
                        // Stacks with no remaining count are skipped even when their star toggle
                        // is on.
                        if (0 >= materialList[i].ItemCnt)
                            continue;

                        itemList.Add(materialList[i].ItemIdx);

                        if (0 != maxCount && maxCount <= itemList.Count)
                            return itemList;
                    }
                }
                if (ITEMTYPE.METEORPOWDER == _itemType || ITEMTYPE.Max == _itemType)
                {
                    materialList = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetMaterialItemList(ITEMTYPE.METEORPOWDER, 0, 7);
                    for (int i = 0; i < materialList.Count; ++i)
                    {
                        if (materialList[i].IsLock)
                            continue;
                        if (!isToggleOn(materialList[i].StarLevel))
                            continue;
                        if (0 >= materialList[i].ItemCnt)
                            continue;

                        itemList.Add(materialList[i].ItemIdx);

                        if (0 != maxCount && maxCount <= itemList.Count)
                            return itemList;
                    }
                }
                if (ITEMTYPE.DRILLINGTOOL == _itemType || ITEMTYPE.Max == _itemType)
                {
                    materialList = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetMaterialItemList(ITEMTYPE.DRILLINGTOOL, 0, 7);
                    for (int i = 0; i < materialList.Count; ++i)
                    {
                        if (materialList[i].IsLock)
                            continue;
                        if (!isToggleOn(materialList[i].StarLevel))
                            continue;
                        if (0 >= materialList[i].ItemCnt)
                            continue;

                        itemList.Add(materialList[i].ItemIdx);

                        if (0 != maxCount && maxCount <= itemList.Count)
                            return itemList;
                    }
                }
                if (ITEMTYPE.MATERIAL == _itemType || ITEMTYPE.Max == _itemType)
                {
                    materialList = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetMaterialItemList(ITEMTYPE.MATERIAL, 0, 7);
                    for (int i = 0; i < materialList.Count; ++i)
                    {
                        if (materialList[i].IsLock)
                            continue;
                        if (!isToggleOn(materialList[i].StarLevel))
                            continue;
                        if (0 >= materialList[i].ItemCnt)
                            continue;

                        itemList.Add(materialList[i].ItemIdx);

                        if (0 != maxCount && maxCount <= itemList.Count)
                            return itemList;
                    }
                }
                if (ITEMTYPE.GOODS == _itemType || ITEMTYPE.Max == _itemType)
                {
                    List<GoodsItem_Client> goodsList = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetGoodsItemList();
                    for (int i = 0; i < goodsList.Count; ++i)
                    {
                        if (goodsList[i].IsLock)
                            continue;
                        if (!isToggleOn(goodsList[i].StarLevel))
                            continue;
                        if (0 >= goodsList[i].ItemCnt)
                            continue;

                        itemList.Add(goodsList[i].ItemIdx);

                        if (0 != maxCount && maxCount <= itemList.Count)
                            return itemList;
                    }
                }
                break;
        }
        return itemList;
    }
}
