/*
 * Compares the character's stats with the current mask against a candidate mask and shows both
 * mask names. Init temporarily equips the new mask to build a stat snapshot. It then re-equips the
 * previous mask and hands both property sets to the base class's SetInfo.
 */
using UnityEngine;

public class UIPopupMaskItemCompare : UICharacterDetailInfo
{
    [SerializeField]
    UILabel _leftMaskLabel = null;

    [SerializeField]
    UILabel _rightMaskLabel = null;

    public override bool Init(params object[] paramList)
    {
        base.Init(paramList);
        try
        {
            MaskItem_Client preMaskItem = (MaskItem_Client)paramList[0];
            MaskItem_Client newMaskItem = (MaskItem_Client)paramList[1];
            // A level of 0 or less shows the bare name. Otherwise the level is appended, giving
            // "name + 3" for level 3.
            if (preMaskItem.EnhanceLevel <= 0)
            {
                _leftMaskLabel.text = (string)Singleton<DataMgr>.Inst.GetStringNameData(preMaskItem.ItemData.StringIndex);
            }
            else
            {
                _leftMaskLabel.text = Text.Str((string)Singleton<DataMgr>.Inst.GetStringNameData(preMaskItem.ItemData.StringIndex), " + ", preMaskItem.EnhanceLevel);
            }
            if (newMaskItem.EnhanceLevel <= 0)
            {
                _rightMaskLabel.text = (string)Singleton<DataMgr>.Inst.GetStringNameData(newMaskItem.ItemData.StringIndex);
            }
            else
            {
                _rightMaskLabel.text = Text.Str((string)Singleton<DataMgr>.Inst.GetStringNameData(newMaskItem.ItemData.StringIndex), " + ", newMaskItem.EnhanceLevel);
            }
            ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().EquipMask(newMaskItem.MaskID);
            // A fresh CharacterProperty, built from the active slot's data and level, receives the
            // equipped items while the new mask is on.
            CharacterProperty newCharProp = new CharacterProperty(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.Data, ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.Info.mLevel);
            ItemMgr.ApplyEquippedItemsToCharProp(newCharProp, -1);
            // Re-equipping the previous mask before reapplying items puts the equipment back as it
            // was. Without this step, the candidate mask would stay equipped.
            ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().EquipMask(preMaskItem.MaskID);
            ItemMgr.ApplyEquippedItemsToCharProp();
            SetInfo(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.CharProp, newCharProp);
            return true;
        }
        catch (System.Exception ex)
        {
            CrashReportToolWrapper.LogHandledException(ex);
            return false;
        }
    }

    void OnDestroy()
    {
        destroy();
        _leftMaskLabel = null;
        _rightMaskLabel = null;
    }
}
