/*
 * Shows a popup that raises an equipment item's star grade, previewing as the result the data row
 * whose id is 1000 above the item's. It also shows the meteor powder needed and a gold cost picked
 * by the new star grade. Init fills the view through refreshUI; OnClick_Upgrade checks limits
 * locally and asks for confirmation, and onConfirmUpgrade sends the request synchronously. On
 * success an effect plays, and its callback applies the server's item data, closes this popup and
 * the inventory's child popups, and opens the item info and success popups. The inherited
 * _isProgressing flag blocks repeat clicks and exit from the click until the effect ends or the
 * flow stops.
 */
using UnityEngine;
using masquerade;
using masquerade_netmodule;

public class UIPopupEquipItemUpgrade : UIPopupInventoryModifyItemBase
{
    [SerializeField]
    private UIMaterialInfo _materialInfo;
    [SerializeField]
    private UIAnimEffContainer _upgradeEff;
    [SerializeField]
    private float _showEquipInfoDelayTime = 1f;

    private int _cost;
    private int _meteorPowderCnt;

    private EquipItem_Client _equipItemClient;
    private Res_Equip_UpgradeStar _res_Item_UpgradeStarEquip;

    public override bool Init(params object[] paramList)
    {
        try
        {
            _equipItemClient = (EquipItem_Client)paramList[0];
            _upgradeEff.Init();

            // Returns false when no higher row exists or an exception was logged, so the opener
            // learns that Init failed.
            if (!refreshUI())
                return false;

            return true;
        }
        catch(System.Exception ex)
        {
            CrashReportToolWrapper.LogHandledException(ex);
        }

        return false;
    }

    void OnDestroy()
    {
        destroy();

        _materialInfo = null;
        _upgradeEff = null;
        _equipItemClient = null;
    }

    bool refreshUI()
    {
        try
        {
            EquipItemData nextLvData = null;

            // For example, ItemID 21005 looks up 22005; a null result means there is no higher
            // grade, so this is logged and refreshUI returns false.
            int resElementIdx = _equipItemClient.ItemID + 1000;
            nextLvData = Singleton<DataMgr>.Inst.GetEquipItemData(resElementIdx);

            if (nextLvData == null)
            {
                Debug.Log("##[Error] EquipItem is null !!");
                return false;
            }

            _equipItemIconInfo.InitByIID(_equipItemClient.ItemIdx);
            _resultItemIconInfo.InitByDataID(nextLvData.Index);

            // Also stores the chosen powder stack's index in _materialItemIdx through the ref
            // argument; the upgrade request sends it.
            _meteorPowderCnt = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetMaterialItemCountBy(ITEMTYPE.METEORPOWDER, _equipItemClient.ItemData.MeteorPowderIndex, ref _materialItemIdx);
            _materialInfo.Init(_equipItemClient.ItemData.MeteorPowderIndex, _equipItemClient.ItemData.NeedMeteorPowder, _meteorPowderCnt);

            // The cost is picked by the result row's star grade, not the current one.
            _cost = getUpgradeCost(nextLvData.StarGrade);

            SetCost(ITEMTYPE.GOLD, _cost);

            initActivatedTab(InventoryTabType.Consumable);
            refreshMaterialList(ITEMTYPE.METEORPOWDER, 1, 7);
            changeMaterialItemList(InventoryTabType.Consumable);

            return true;
        }
        catch (System.Exception ex)
        {
            CrashReportToolWrapper.LogHandledException(ex);
        }

        return false;
    }

    /// <summary>
    /// Overrides the base handler with an empty body, so clicking a material entry has no effect in
    /// this popup.
    /// </summary>
    protected override void onDelegateMaterialItemClick(long itemIdx, int itemID)
    {
    }

    public override void OnClick_Exit()
    {
        if (_isProgressing)
            return;

        base.OnClick_Exit();
    }

    public void OnClick_Upgrade()
    {
        if (_isProgressing)
            return;

        // The flag stays set while the confirmation box is open; onConfirmUpgrade clears it on NO
        // or failure.
        _isProgressing = true;

        // Returns without any message when the enhance level is under the formula minimum; unlike
        // reforge, there is no star level check.
        if (_equipItemClient.EnhanceLevel < Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.ENABLESTARUP_ENHANCELVMIN))
        {
            _isProgressing = false;
            return;
        }

        if (_cost > ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Gold)
        {
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMsgBoxGoldInSufficient();
            _isProgressing = false;
            return;
        }
        if (_equipItemClient.ItemData.NeedMeteorPowder > _meteorPowderCnt)
        {
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMsgBoxMaterial(108090, _equipItemClient.ItemData.MeteorPowderIndex,
                                                                              _meteorPowderCnt, _equipItemClient.ItemData.NeedMeteorPowder,
                                                                              ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Gold, _cost,
                                                                              MODAL_TYPE.OK);
            _isProgressing = false;
            return;
        }

        // The string template is filled with the current star level and the item name; the answer
        // goes to onConfirmUpgrade.
        ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox(string.Format(Singleton<DataMgr>.Inst.GetStringNameData(108074), _equipItemClient.StarLevel, _equipItemClient.Name), MODAL_TYPE.YESNO, onConfirmUpgrade);
    }

    void onConfirmUpgrade(MSGBOX_RESULT result)
    {
        if(result == MSGBOX_RESULT.YES)
        {
            _res_Item_UpgradeStarEquip = NetModule.Equip_UpgradeStar(_equipItemClient.ItemIdx, _materialItemIdx, (short)_equipItemClient.ItemData.NeedMeteorPowder, _cost);
            if (_res_Item_UpgradeStarEquip == null)
            {
                ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
                _isProgressing = false;
                return;
            }

            if (_res_Item_UpgradeStarEquip.mResult != (ushort)ERROR.SUCCESS)
            {
                ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(_res_Item_UpgradeStarEquip.mResult);
                _isProgressing = false;
                return;
            }

            // Gold is replaced with the server's remaining amount rather than reduced locally.
            ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Gold = _res_Item_UpgradeStarEquip.mRemainGameMoney;
            _upgradeEff.Play("eauip_upgrade", onResultUpgradeEffect);
        }
        else
        {
            _isProgressing = false;
        }
    }
    
    void onResultUpgradeEffect()
    {
        // Copies the server's equip info and reloads the data row by its new id, so
        // _equipItemClient reflects the upgraded item before it is passed to the info popup.
        _equipItemClient.ItemInfo = _res_Item_UpgradeStarEquip.mEquipInfo;
        _equipItemClient.ItemData = Singleton<DataMgr>.Inst.GetEquipItemData(_res_Item_UpgradeStarEquip.mEquipInfo.mID);

        // Flags the upgraded item as new for badge display.
        Singleton<UIBadgeMgr>.Inst.AddNewItemIdx(_equipItemClient.ItemIdx);

        ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().ConsumeMaterial(_res_Item_UpgradeStarEquip.mMaterialInfo.mIdx, _res_Item_UpgradeStarEquip.mMaterialInfo.mCnt, true);
        _res_Item_UpgradeStarEquip = null;

        // The flag must be cleared before OnClick_Exit, which returns without closing while it is
        // set.
        _isProgressing = false;

        OnClick_Exit();

        // The inventory's child popups are closed and it is redrawn before the info and success
        // popups open; 108121 is the string id the success popup shows as its label.
        MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPopup("UIPopupInventory", "CloseChildPopupAll");
        MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPopup("UIPopupInventory", "refreshUI");

        MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupEquipItemSimpleInfo", _equipItemClient);
        MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupEquipItemSuccess", 108121);
    }

    /// <summary>
    /// Maps star grades 2 to 7 to their formula costs; any other grade, e.g. 1 or 8, falls back to
    /// the grade 2 cost.
    /// </summary>
    int getUpgradeCost(int starGrade)
    {
        switch(starGrade)
        {
            case 2: return (int)Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.STARUP_COST_FOREQUIP_2);
            case 3: return (int)Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.STARUP_COST_FOREQUIP_3);
            case 4: return (int)Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.STARUP_COST_FOREQUIP_4);
            case 5: return (int)Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.STARUP_COST_FOREQUIP_5);
            case 6: return (int)Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.STARUP_COST_FOREQUIP_6);
            case 7: return (int)Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.STARUP_COST_FOREQUIP_7);
        }

        return (int)Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.STARUP_COST_FOREQUIP_2);
    }
}
