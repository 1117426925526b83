/*
 * Shows which candidate equipment items would improve on what is currently worn, one per minor
 * part, and lets the player go on to change them or decline. Init filters the incoming index list
 * down to the best upgrade per minor part and returns false when none remains.
 * onChangeNewEquipItem fills the icon slots from that list. Confirm hands the list to the
 * auto-change popup, and Cancel notifies the field map menu page.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class UIPopupAutoEquip : BasePopup
{
    [SerializeField] UIGameItemIconInfo[] _equipItemIcons;
    [SerializeField] UIGrid _equipItemGrid;

    /// <summary>
    /// Filled by Init and passed on by OnClick_Confirm; it is cleared at the start of each Init.
    /// </summary>
    List<Int64> _newEquipItemIdxList = new List<Int64>();

    public override bool Init(params System.Object[] paramList)
    {
        _isFakePage = false;

        _newEquipItemIdxList.Clear();
        List<Int64> tempList = (List<Int64>)paramList[0];
        if (null == tempList || 0 >= tempList.Count)
            return false;

        Dictionary<MINORPARTS, EquipItem_Client> tempDic = new Dictionary<MINORPARTS, EquipItem_Client>();
        EquipItem_Client newEquipItem = null;
        EquipItem_Client equippedItem = null;
        for (int i = 0; i < tempList.Count; ++i)
        {
            newEquipItem = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetEquipItemByItemIdx(tempList[i]);
            if (null == newEquipItem)
                continue;

            equippedItem = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetEquippedItemClientBy(newEquipItem.ItemData.MinorParts);
            // Abilities are truncated to int here, so a candidate at 10.7 against an equipped item
            // at 10.2 is skipped as equal.
            if (null != equippedItem && (int)newEquipItem.MainAbilityValue <= (int)equippedItem.MainAbilityValue)   // We don't need to change equip item
                continue;
            // Among candidates for the same minor part the higher main ability wins, compared
            // without truncation; on a tie the first one seen is kept.
            if (tempDic.ContainsKey(newEquipItem.ItemData.MinorParts))
            {
                if (newEquipItem.MainAbilityValue <= tempDic[newEquipItem.ItemData.MinorParts].MainAbilityValue)   // already added item.
                    continue;
                tempDic[newEquipItem.ItemData.MinorParts] = newEquipItem;
            }
            else
                tempDic.Add(newEquipItem.ItemData.MinorParts, newEquipItem);
        }

        foreach (KeyValuePair<MINORPARTS, EquipItem_Client> pair in tempDic)
            _newEquipItemIdxList.Add(pair.Value.ItemIdx);

        if (0 >= _newEquipItemIdxList.Count)
            return false;

        onChangeNewEquipItem();

        return true;
    }

    void OnDestroy()
    {
        for (int i = _equipItemIcons.Length - 1; 0 <= i; --i)
            _equipItemIcons[i] = null;
        _equipItemIcons = null;

        _newEquipItemIdxList = null;
    }

    void onChangeNewEquipItem()
    {
        for (int i = 0; i < _equipItemIcons.Length; ++i)
        {
            // Slots beyond the list length are hidden, and items past the number of icon slots get
            // no icon.
            if (i < _newEquipItemIdxList.Count)
            {
                _equipItemIcons[i].gameObject.SetActive(true);
                _equipItemIcons[i].InitByIID(_newEquipItemIdxList[i]);
            }
            else
                _equipItemIcons[i].gameObject.SetActive(false);
        }
        _equipItemGrid.Reposition();
    }

    #region ButtonMsg
    public void OnClick_Confirm()
    {
        OnClick_Exit();

        MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupItemAutoChange", _newEquipItemIdxList);
    }

    public void OnClick_Cancel()
    {
        OnClick_Exit();
        MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPage("UIFieldMapMenu", "onConfirmAutoEquip");
    }
    #endregion
}
