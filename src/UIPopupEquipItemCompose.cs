/*
 * Runs the compose flow for one equipment item: the player picks a second item as material, sees
 * the next-star preview and the gold cost, confirms, and the server returns the new item. Init
 * takes the target item and resets the material. refreshUI redraws every part and repopulates the
 * material list, and the material click handler toggles the selection and redraws. OnClick_Compose
 * validates and opens a confirmation box; onConfirmCompose sends the request, applies the result
 * to the local inventory, then plays an effect whose callback closes the popup and opens the
 * result views. _isProgressing stays set from the compose click until that effect ends, blocking
 * exit and close in the meantime.
 */
using UnityEngine;
using System;
using masquerade_netmodule;

public class UIPopupEquipItemCompose : UIPopupInventoryModifyItemBase
{
    [SerializeField] UIGameBeforeComposeIconInfo _beforeComposeIconInfo;
    [SerializeField] UIAnimEffContainer _animEffContainer;
    [SerializeField] NSUIEffect _insertMaterialEff;

    /// <summary>
    /// Gold cost computed in refreshUI from the item's star level and sent with the compose
    /// request.
    /// </summary>
    int _costValue;
    EquipItem_Client _equipItemClient;
    Res_Equip_Compose _res_Equip_Compose;

    EquipItem_Client _resultItemClient = null;

    public override bool Init(params System.Object[] paramList)
    {
        base.Init(paramList);

        try
        {
            _equipItemClient = (EquipItem_Client)paramList[0];
            // Zero means no material is selected; refreshUI shows an empty slot and
            // OnClick_Compose refuses to proceed.
            _materialItemIdx = 0;

            _insertMaterialEff.Stop();

            _animEffContainer.Init();

            if (false == refreshUI())
                return false;

            return true;
        }
        catch (System.Exception e)
        {
            CrashReportToolWrapper.LogHandledException(e);
            return false;
        }
    }

    /// <summary>
    /// Calls destroy before releasing this class's own references.
    /// </summary>
    void OnDestroy()
    {
        destroy();

        _beforeComposeIconInfo = null;
        _insertMaterialEff = null;
        _animEffContainer = null;

        _equipItemClient = null;
    }

    bool refreshUI()
    {
        try
        {
            // Equip Item
            _equipItemIconInfo.InitByIID(_equipItemClient.ItemIdx);

            // Material Item
            if (0 == _materialItemIdx)
                _materialItemIconInfo.InitEmpty();
            else
                _materialItemIconInfo.InitByIID(_materialItemIdx);

            // Before Compose
            _beforeComposeIconInfo.gameObject.SetActive(true);
            // The preview shows one star higher, capped at StarGrade_Max, e.g. star 3 of max 5
            // previews 4, while star 5 of max 5 stays at 5.
            if (_equipItemClient.ItemData.StarLevel < _equipItemClient.ItemData.StarGrade_Max)
                _beforeComposeIconInfo.Init(_equipItemClient.ItemData.StarLevel + 1, _equipItemClient.ItemData.MinorParts);
            else
                _beforeComposeIconInfo.Init(_equipItemClient.ItemData.StarLevel, _equipItemClient.ItemData.MinorParts);
            _resultItemIconInfo.gameObject.SetActive(false);

            // Cost uses the item's current star level; see getComposeCost.
            _costValue = getComposeCost(_equipItemClient.StarLevel);
            SetCost(ITEMTYPE.GOLD, _costValue);
            // Runs on every refresh, so the material candidates are rebuilt after each material
            // click.
            refreshEquipMaterialList(_equipItemClient.ItemData.MajorParts, _equipItemClient.ItemIdx,
                (int)Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.ENABLECOMPOSE_ENHANCELVMIN), 99, _equipItemClient.StarLevel, _equipItemClient.StarLevel);

            // Set Tap
            switch (_equipItemClient.ItemData.MajorParts)
            {
                case MAJORPARTS.WEAPON:
                    initActivatedTab(InventoryTabType.Weapon);
                    changeMaterialItemList(InventoryTabType.Weapon);
                    break;
                case MAJORPARTS.ARMOR:
                    initActivatedTab(InventoryTabType.Armor);
                    changeMaterialItemList(InventoryTabType.Armor);
                    break;
                case MAJORPARTS.ACCESSORY:
                    initActivatedTab(InventoryTabType.Accessory);
                    changeMaterialItemList(InventoryTabType.Accessory);
                    break;
            }

            return true;
        }
        catch (System.Exception e) { CrashReportToolWrapper.LogHandledException(e); }
        
        return false;
    }

    protected override void onDelegateMaterialItemClick(Int64 itemIdx, int itemID)
    {
        // Clicking the already selected material deselects it; clicking another one replaces the
        // selection and plays the insert effect.
        if (_materialItemIdx == itemIdx)
            _materialItemIdx = 0;
        else
        {
            _insertMaterialEff.Play();
            _materialItemIdx = itemIdx;
        }
        refreshUI();
    }

    public override void OnClick_Exit()
    {
        if (true == _isProgressing)
            return;
        base.OnClick_Exit();
    }

    public override void OnClosePopup()
    {
        // Skips the inventory refresh while a compose is in flight; onResultComposeEffect clears
        // the flag before it closes the popup.
        if (true == _isProgressing)
            return;

        MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPopup("UIPopupInventory", "refreshUI");
    }

    #region ButtonMsg
    public void OnClick_Compose()
    {
        if (true == _isProgressing)
            return;
        // Set before validation so repeated clicks are ignored; every early return below clears
        // it, and otherwise it stays set until the confirmation answer or the end of the effect.
        _isProgressing = true;

        if (0 == _materialItemIdx)
        {
            _isProgressing = false;
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox(108125, MODAL_TYPE.OK);
            return;
        }
        // Unlike the other checks, this one returns without showing a message.
        if (_equipItemClient.EnhanceLevel < Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.ENABLECOMPOSE_ENHANCELVMIN))
        {
            _isProgressing = false;
            return;
        }
        if (_costValue > ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Gold)
        {
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMsgBoxGoldInSufficient();
            _isProgressing = false;
            return;
        }

        // _isProgressing remains true while the box is open; onConfirmCompose clears it on No or
        // on failure.
        ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox(108139, MODAL_TYPE.YESNO, onConfirmCompose);
    }

    void onConfirmCompose(MSGBOX_RESULT result)
    {
        if (result == MSGBOX_RESULT.YES)
        {
            // A null response is handled as a lost connection and a non-zero mResult as a server
            // error; both end the compose before any local state changes.
            _res_Equip_Compose = NetModule.Equip_Compose(_equipItemClient.ItemIdx, _materialItemIdx, _costValue);
            if (null == _res_Equip_Compose)
            {
                ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
                _isProgressing = false;
                return;
            }
            if (_res_Equip_Compose.mResult != 0)
            {
                ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(_res_Equip_Compose.mResult);
                _isProgressing = false;
                return;
            }

            // Gold is set from the server's remaining amount rather than by subtracting _costValue
            // locally.
            ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Gold = _res_Equip_Compose.mRemainGamemoney;

            // Create Result Item
            _resultItemClient = new EquipItem_Client();
            _resultItemClient.ItemInfo = _res_Equip_Compose.mEquipInfo;
            _resultItemClient.ItemData = Singleton<DataMgr>.Inst.GetEquipItemData(_res_Equip_Compose.mEquipInfo.mID);
            ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().AddItem_Equip(_resultItemClient);
            Singleton<UIBadgeMgr>.Inst.AddNewItemIdx(_resultItemClient.ItemIdx);

            // If the target item was worn, the new item is equipped in its place.
            if (_equipItemClient.IsEquipped)
                ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().EquipEquipment(_resultItemClient.ItemIdx);

            // Remove Material Item
            ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().ConsumeMaterial(_res_Equip_Compose.mDeleteItemIdx1);
            ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().ConsumeMaterial(_res_Equip_Compose.mDeleteItemIdx2);

            if (null != _resultItemIconInfo)
                _resultItemIconInfo.InitByIID(_resultItemClient.ItemIdx);

            _res_Equip_Compose = null;

            // Play Effect
            _animEffContainer.Play("eauip_compose", onResultComposeEffect, true);
        }
        else
            _isProgressing = false;
    }

    void onResultComposeEffect()
    {
        // Must be cleared before OnClick_Exit, which returns early while a compose is in progress.
        _isProgressing = false;

        OnClick_Exit();
        MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPopup("UIPopupInventory", "CloseChildPopupAll");
        MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupEquipItemSimpleInfo", _resultItemClient);
        MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupEquipItemSuccess", 108126);
    }
    #endregion

    /// <summary>
    /// Stars 2 to 6 each have their own formula; any other value, such as 1 or 7, falls back to
    /// COMPOSECOST_1, e.g. star 4 costs COMPOSECOST_4.
    /// </summary>
    int getComposeCost(int starGrade)
    {
        switch (starGrade)
        {
            case 2:
                return (int)Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.COMPOSECOST_2);
            case 3:
                return (int)Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.COMPOSECOST_3);
            case 4:
                return (int)Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.COMPOSECOST_4);
            case 5:
                return (int)Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.COMPOSECOST_5);
            case 6:
                return (int)Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.COMPOSECOST_6);
            default:
                return (int)Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.COMPOSECOST_1);
        }
    }
}
