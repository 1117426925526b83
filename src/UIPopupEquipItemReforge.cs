/*
 * Shows a popup that raises an equipment item's reforge step by one. It previews the current and
 * next reforge level, the main ability value before and after, and the meteor powder and gold the
 * next step needs. Init stores the item and fills the view through refreshUI, then
 * refreshMaterial. OnClick_Reforge checks limits locally, calls the server synchronously and, on
 * success, starts an effect. onChangeEquipInfo applies the server result after
 * _changeEquipInfoDelayTime seconds, and the inherited _isProgressing flag blocks further clicks
 * and closing until the effect's callback clears it.
 */
using masquerade;
using masquerade_netmodule;
using UnityEngine;

public class UIPopupEquipItemReforge : UIPopupInventoryModifyItemBase
{
    [SerializeField]
    private UIMaterialInfo _materialInfo;
    [SerializeField]
    private UILabel _curReforgeLabel;
    [SerializeField]
    private UILabel _nextReforgeLabel;
    [SerializeField]
    private UIGameAbilitySimpleInfo _mainAbilityInfo;
    [SerializeField]
    private UIAnimEffContainer _animEffContainer;
    [SerializeField]
    private float _changeEquipInfoDelayTime = 1f;

    private EquipItem_Client _equipItemClient;
    /// <summary>
    /// Reforge row one step above the item's current one; when no such row exists it falls back to
    /// the current row, so at max level both share an Index.
    /// </summary>
    private ReforgeData _reforgeNextData;
    private int _cost;
    private int _meteorPowderCnt;

    /// <summary>
    /// Holds the server reply from OnClick_Reforge until the delayed onChangeEquipInfo uses it;
    /// onResultReforgeEffect clears it.
    /// </summary>
    private Res_Equip_Reforge _res_Equip_Reforge;
    
    public override bool Init(params object[] paramList)
    {
        try
        {
            // paramList[0] must be an EquipItem_Client; a missing or wrong argument throws, is
            // logged, and Init returns false.
            _equipItemClient = (EquipItem_Client)paramList[0];

            _animEffContainer.Init();

            // refreshUI has to run first because it sets _cost, which refreshMaterial displays.
            refreshUI();
            refreshMaterial();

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
        _curReforgeLabel = null;
        _nextReforgeLabel = null;
        _mainAbilityInfo = null;
        _animEffContainer = null;
        _equipItemClient = null;
        _reforgeNextData = null;
    }

    public override void OnClick_Exit()
    {
        if (_isProgressing)
            return;

        base.OnClick_Exit();
    }

    /// <summary>
    /// While a reforge is in progress nothing happens; otherwise the inventory popup is asked to
    /// redraw so it shows the reforged item.
    /// </summary>
    public override void OnClosePopup()
    {
        if (_isProgressing)
            return;

        MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPopup("UIPopupInventory", "refreshUI");
    }

    void refreshUI()
    {
        _equipItemIconInfo.InitByIID(_equipItemClient.ItemIdx);

        // A nonzero mReforgeID on the item instance wins over its data row's ReforgeIndex, and the
        // next row is that id plus one, e.g. mReforgeID 12 gives current 12 and next 13.
        var curReforgeData = Singleton<DataMgr>.Inst.GetReforgeData(_equipItemClient.ItemInfo.mReforgeID != 0 ? _equipItemClient.ItemInfo.mReforgeID : _equipItemClient.ItemData.ReforgeIndex);
        _reforgeNextData = Singleton<DataMgr>.Inst.GetReforgeData(_equipItemClient.ItemInfo.mReforgeID != 0 ? _equipItemClient.ItemInfo.mReforgeID + 1 : _equipItemClient.ItemData.ReforgeIndex + 1);
        if (_reforgeNextData == null)
            _reforgeNextData = curReforgeData;

        // Counts the powder type the next step needs, and through the ref argument stores the
        // chosen material stack's index in _materialItemIdx, which the server request later sends.
        _meteorPowderCnt = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetMaterialItemCountBy(ITEMTYPE.METEORPOWDER, _reforgeNextData.MeteorPowderIndex, ref _materialItemIdx);
        _materialInfo.Init(_reforgeNextData.MeteorPowderIndex, _reforgeNextData.NeedMeteorPowder, _meteorPowderCnt);

        _curReforgeLabel.text = Text.Str(curReforgeData.Level, "/", curReforgeData.Max_Level);
        _nextReforgeLabel.text = Text.Str(_reforgeNextData.Level, "/", _reforgeNextData.Max_Level);

        // Differing indices mean a next step exists, so both values are shown; each is the ability
        // without reforge plus the row's Reforge_Growth, e.g. base 100 with growth 10 and 15 shows
        // 110 then 115.
        if (curReforgeData.Index != _reforgeNextData.Index)
        {
            _mainAbilityInfo.InitWithComparison(_equipItemClient.MainAbilityType, 
                                                _equipItemClient.MainAbilityValueWithoutReforge + curReforgeData.Reforge_Growth, 
                                                _equipItemClient.MainAbilityValueWithoutReforge + _reforgeNextData.Reforge_Growth,
                                                ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.UITextColorOption.ColorMainAbil,
                                                _equipItemClient.IsGoodMainAbility ? ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.UITextColorOption.ColorGoodMainAbil : ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.UITextColorOption.ColorMainAbil, Color.green);
        }
        else
        {
            _mainAbilityInfo.Init(_equipItemClient.MainAbilityType, 
                                _equipItemClient.MainAbilityValueWithoutReforge + curReforgeData.Reforge_Growth, 
                                ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.UITextColorOption.ColorMainAbil, 
                                _equipItemClient.IsGoodMainAbility ? ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.UITextColorOption.ColorGoodMainAbil : ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.UITextColorOption.ColorMainAbil);
        }

        // The gold cost comes from the next row; at max level this is the current row's cost.
        _cost = _reforgeNextData.Reforge_Cost;
    }

    void refreshMaterial()
    {
        SetCost(ITEMTYPE.GOLD, _cost);
        
        initActivatedTab(InventoryTabType.Consumable);
        refreshMaterialList(ITEMTYPE.METEORPOWDER, 1, 7);
        changeMaterialItemList(InventoryTabType.Consumable);
    }

    //*******************************************************
    // Public
    //*******************************************************
    public void OnClick_Reforge()
    {
        if (_isProgressing)
            return;

        // The flag is set before the checks so repeat clicks during the synchronous call or the
        // effect are ignored; every early return below clears it.
        _isProgressing = true;

        // Returns without any message when the enhance level is under the formula minimum or the
        // star level is under 6.
        if (_equipItemClient.EnhanceLevel < Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.ENABLEREFORGE_ENHANCELVMIN) ||
            _equipItemClient.StarLevel < 6)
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
        if (_reforgeNextData == null || _reforgeNextData.NeedMeteorPowder > _meteorPowderCnt)
        {
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMsgBoxMaterial(108136, _equipItemClient.ItemData.MeteorPowderIndex,
                                                                              _meteorPowderCnt, _equipItemClient.ItemData.NeedMeteorPowder,
                                                                              ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Gold, _cost,
                                                                              MODAL_TYPE.OK);
            _isProgressing = false;
            return;
        }

        // A null reply is treated as a lost connection; otherwise mResult decides success.
        _res_Equip_Reforge = NetModule.Equip_Reforge(_equipItemClient.ItemIdx, _materialItemIdx, (short)_reforgeNextData.NeedMeteorPowder, _cost);
        if (_res_Equip_Reforge == null)
        {
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
            _isProgressing = false;
            return;
        }

        if (_res_Equip_Reforge.mResult != (ushort)ERROR.SUCCESS)
        {
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(_res_Equip_Reforge.mResult);
            _isProgressing = false;
            return;
        }

        // Gold is replaced with the server's remaining amount rather than reduced locally by
        // _cost.
        ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Gold = _res_Equip_Reforge.mRemainGameMoney;
        _animEffContainer.Play("eauip_reforge", onResultReforgeEffect);

        // Invoke finds onChangeEquipInfo by name, so renaming that method makes this call do
        // nothing.
        Invoke("onChangeEquipInfo", _changeEquipInfoDelayTime);
    }

    /// <summary>
    /// Copies the server's equip info, reloads the data row by its id, consumes the material with
    /// the server's index and count, then redraws, which recomputes the next step.
    /// </summary>
    void onChangeEquipInfo()
    {
        _equipItemClient.ItemInfo = _res_Equip_Reforge.mEquipInfo;
        _equipItemClient.ItemData = Singleton<DataMgr>.Inst.GetEquipItemData(_res_Equip_Reforge.mEquipInfo.mID);
        ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().ConsumeMaterial(_res_Equip_Reforge.mMaterialInfo.mIdx, _res_Equip_Reforge.mMaterialInfo.mCnt, true);

        refreshUI();
    }

    void onResultReforgeEffect()
    {
        // Clears the flag, redraws the cost and material list, and drops the stored reply.
        _isProgressing = false;

        refreshMaterial();

        _res_Equip_Reforge = null;

        var curReforgeData = Singleton<DataMgr>.Inst.GetReforgeData(_equipItemClient.ItemInfo.mReforgeID != 0 ? _equipItemClient.ItemInfo.mReforgeID : _equipItemClient.ItemData.ReforgeIndex);
        // Closes the popup once the updated level reaches the max level of _reforgeNextData; the
        // flag is already false here, so OnClick_Exit is not blocked.
        if (curReforgeData.Level >= _reforgeNextData.Max_Level)
            OnClick_Exit();
    }
}
