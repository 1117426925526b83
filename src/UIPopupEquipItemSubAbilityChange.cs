/*
 * Lets the player reroll the random sub-abilities of one equipment item by spending a selected
 * material item and rubies, optionally locking some ability slots up to a limit set by the
 * material. Init takes the item, builds the material lists and picks a tab. Clicking a material
 * stores its index in _materialItemIdx and, for a stackable material, lowers its local count by
 * one until returnSelectedMaterial gives that unit back. Each material change goes through
 * refreshUI, which redraws the abilities and the cost and clears all locks. OnClick_Reset sends
 * the request and plays a slot animation, then delegateReset applies the server's result;
 * _isProgressing blocks exit, close and another reset until that callback runs.
 */
using UnityEngine;
using System.Collections.Generic;
using masquerade;

public class UIPopupEquipItemSubAbilityChange : UIPopupInventoryModifyItemBase
{
    [SerializeField] private UILabel _lockMaxCountLabel;
    [SerializeField] private UIToggle[] _lockButtons;
    [SerializeField] private UIGameAbilitySimpleInfo[] _abilities;
    [SerializeField] private NSUIEffect _insertMaterialEff;
    [SerializeField] private UIAnimEffContainer _animEffContainer;
    /// <summary>
    /// Per-slot effects: entry i pairs with lock toggle i, so locked slots can be left out of the
    /// reroll animation.
    /// </summary>
    [SerializeField] private NSUIEffect[] _abilitySlotEff;

    private EquipItem_Client _equipItemClient;
    /// <summary>
    /// Holds the server response from OnClick_Reset until delegateReset reads it after the
    /// animation.
    /// </summary>
    private masquerade_netmodule.Res_Equip_ResetSubability _res_Equip_ResetSubability;
    /// <summary>
    /// initProtectCount overwrites this on every refreshUI, so the initial 2 only lasts until the
    /// first refresh.
    /// </summary>
    private int _maxProtectCount = 2;


    public override bool Init(params object[] paramList)
    {
        base.Init(paramList);

        try
        {
            _animEffContainer.Init();

            // A missing or wrongly typed first parameter throws here and lands in the catch, so
            // Init returns false.
            _equipItemClient = (EquipItem_Client)paramList[0];
            if (_equipItemClient == null)
            {
                return false;
            }

            _equipItemIconInfo.InitByIID(_equipItemClient.ItemIdx, false, true);

            // Starts with no material and no tab, so refreshAll chooses the tab from the item's
            // major parts.
            _materialItemIdx = 0;
            _activeTab = InventoryTabType.None;

            refreshAll();
            _insertMaterialEff.Stop();
            _animEffContainer.Init();
            return true;
        }
        catch (System.Exception e)
        {
            CrashReportToolWrapper.LogHandledException(e);
            return false;
        }
    }

    private void OnDestroy()
    {
        destroy();

        _lockMaxCountLabel = null;

        if (_lockButtons != null)
        {
            for (int i = 0; i < _lockButtons.Length; ++i)
            {
                _lockButtons[i] = null;
            }
            _lockButtons = null;
        }

        if (_abilities != null)
        {
            for (int i = 0; i < _abilities.Length; ++i)
            {
                _abilities[i] = null;
            }
            _abilities = null;
        }

        _insertMaterialEff = null;
        _animEffContainer = null;

        _equipItemClient = null;

    }

    protected override void onDelegateMaterialItemClick(long itemIdx, int itemID)
    {
        BaseItem_Client baseItemClient = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetBaseItemClientByItemIdx(itemIdx);
        if (baseItemClient == null)
        {
            return;
        }

        // Locked items can't be picked as material; the click is ignored.
        if (baseItemClient.IsLock == true)
        {
            return;
        }

        if (baseItemClient.ItemType == ITEMTYPE.EQUIPMENT)
        {
            // Clicking the selected equipment again deselects it; equipment counts are never
            // changed locally.
            if (_materialItemIdx == itemIdx)
            {
                _materialItemIdx = 0;
                _materialItemIconInfo.InitEmpty();
            }
            else
            {
                // Clicking a different item first gives back the previous selection's unit, so
                // only one material is held at a time.
                returnSelectedMaterial();
                _materialItemIdx = itemIdx;
                _insertMaterialEff.Play(null);
            }
        }
        else
        {
            if (_materialItemIdx == itemIdx)
            {
                _materialItemIdx = 0;
                _materialItemIconInfo.InitEmpty();

                // For stackables the count goes back up on deselect and down on select, so the
                // list shows what would remain. Example: a stack of 3 shows 2 once selected and 3
                // again after a second click.
                ++baseItemClient.ItemCnt;
            }
            else
            {
                returnSelectedMaterial();
                _materialItemIdx = itemIdx;
                _insertMaterialEff.Play(null);

                --baseItemClient.ItemCnt;
            }
        }

        refreshActivateTab(_activeTab);
        refreshUI();
    }

    // for bind
    public override void OnClick_Exit()
    {
        if (_isProgressing == true)
        {
            return;
        }

        base.OnClick_Exit();
    }

    public override void OnClosePopup()
    {
        if (_isProgressing == true)
        {
            return;
        }

        // Closing gives back a held stackable unit and has the inventory popup redraw with the
        // restored counts.
        returnSelectedMaterial();

        MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPopup("UIPopupInventory", "refreshUI");
        _equipItemClient = null;
    }

    /// <summary>
    /// Gives back the unit taken from a stackable material when it was selected, and clears the
    /// selection.
    /// </summary>
    private void returnSelectedMaterial()
    {
        BaseItem_Client selectedItemClient = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetBaseItemClientByItemIdx(_materialItemIdx);
        if (selectedItemClient != null && selectedItemClient.ItemType != ITEMTYPE.EQUIPMENT)
        {
            ++selectedItemClient.ItemCnt;
        }
        _materialItemIdx = 0;
    }

    private void refreshMaterialList()
    {
        // Loads equipment candidates filtered by the target's major parts and item index, then
        // option-ticket candidates; the numeric arguments pass through unchanged.
        refreshEquipMaterialList(_equipItemClient.ItemData.MajorParts, _equipItemClient.ItemIdx, 1, 99, 4, 6);
        refreshMaterialList(ITEMTYPE.OPTIONTICKET, 1, 7);
    }

    private void refreshActivateTab(InventoryTabType activeTab)
    {
        // Tabs not listed here, including None, leave the material list as it is.
        switch (activeTab)
        {
            case InventoryTabType.Weapon:
                changeMaterialItemList(InventoryTabType.Weapon);
                break;
            case InventoryTabType.Armor:
                changeMaterialItemList(InventoryTabType.Armor);
                break;
            case InventoryTabType.Accessory:
                changeMaterialItemList(InventoryTabType.Accessory);
                break;
            case InventoryTabType.Consumable:
                changeMaterialItemList(InventoryTabType.Consumable);
                break;
        }
    }

    private void refreshUI()
    {
        if (_materialItemIdx != 0)
        {
            _materialItemIconInfo.InitByIID(_materialItemIdx, false, true);
        }
        else
        {
            _materialItemIconInfo.InitEmpty();
        }



        updateUISubAbilities();
        updateCost();
        // Runs last, so every material change resets the lock toggles and the limit that goes with
        // the new material.
        initProtectCount();
    }

    private void refreshAll()
    {
        refreshMaterialList();

        // A tab kept from before is reused; only None triggers the choice below.
        InventoryTabType activeTab = _activeTab;

        if (activeTab == InventoryTabType.None)
        {

            switch (_equipItemClient.ItemData.MajorParts)
            {
                case MAJORPARTS.WEAPON:
                    initActivatedTab(new object[] { InventoryTabType.Weapon, InventoryTabType.Consumable });
                    // The equipment tab wins if it has items or if no consumable materials exist.
                    // Example: 0 weapons and 2 consumables gives Consumable; 0 and 0 gives Weapon.
                    activeTab = (_weaponItemList.Count > 0 || _materialItemList.Count <= 0) ? InventoryTabType.Weapon : InventoryTabType.Consumable;
                    break;
                case MAJORPARTS.ARMOR:
                    initActivatedTab(new object[] { InventoryTabType.Armor, InventoryTabType.Consumable });
                    activeTab = (_armorItemList.Count > 0 || _materialItemList.Count <= 0) ? InventoryTabType.Armor : InventoryTabType.Consumable;
                    break;
                case MAJORPARTS.ACCESSORY:
                    initActivatedTab(new object[] { InventoryTabType.Accessory, InventoryTabType.Consumable });
                    activeTab = (_accessoryItemList.Count > 0 || _materialItemList.Count <= 0) ? InventoryTabType.Accessory : InventoryTabType.Consumable;
                    break;
            }

        }

        refreshActivateTab(activeTab);
        refreshUI();
    }

    private void initProtectCount()
    {
        // No material, or a material that is neither equipment nor an option ticket, or a star
        // level other than 4, 5 or 6, allows 0 locks.
        _maxProtectCount = 0;
        BaseItem_Client baseItemClient = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetBaseItemClientByItemIdx(_materialItemIdx);

        if (baseItemClient != null)
        {
            if (baseItemClient.ItemType == ITEMTYPE.EQUIPMENT || baseItemClient.ItemType == ITEMTYPE.OPTIONTICKET)
            {
                if (baseItemClient.StarLevel == 4)
                {
                    _maxProtectCount = (int)Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.CHANGEABILITY_PROTECT_4);
                }
                else if (baseItemClient.StarLevel == 5)
                {
                    _maxProtectCount = (int)Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.CHANGEABILITY_PROTECT_5);
                }
                else if (baseItemClient.StarLevel == 6)
                {
                    _maxProtectCount = (int)Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.CHANGEABILITY_PROTECT_6);
                }
            }
        }

        // The toggles are cleared and the label shows 0 locks against the new maximum.
        for (int i = 0; i < _lockButtons.Length; ++i)
        {
            _lockButtons[i].Set(false);
        }

        _lockMaxCountLabel.text = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(108130), 0, _maxProtectCount);
    }

    private void updateUISubAbilities()
    {
        for (int i = 0; i < _abilities.Length; ++i)
        {
            // A slot is shown only when its index is within the item's sub-ability count and its
            // type is not NONE; every slot is still initialised.
            _abilities[i].gameObject.SetActive(i < _equipItemClient.RandomSubAbilityCount && _equipItemClient.GetRandomSubAbilityType(i) != ABILITY.NONE);
            _abilities[i].InitRandomSubAbil(_equipItemClient.GetRandomSubAbilityType(i), _equipItemClient.GetRandomSubAbilityValue(i), _equipItemClient.IsGoodRandomSubAbility(i));
        }
    }

    private void updateCost()
    {
        // The cost depends only on the equipment's star level, through getNeedRubyCount.
        SetCost(ITEMTYPE.RUBY, getNeedRubyCount(_equipItemClient.StarLevel));
    }

    public void OnClick_SubAbility1_Lock()
    {
        lockAbility(0);
    }

    public void OnClick_SubAbility2_Lock()
    {
        lockAbility(1);
    }

    public void OnClick_SubAbility3_Lock()
    {
        lockAbility(2);
    }

    private void lockAbility(int index)
    {
        // Runs after a toggle changes, so the count already includes the clicked slot. Example:
        // maximum 1 and two toggles set gives 1 < 2, and the clicked toggle is turned back off.
        if (_maxProtectCount < getLockCount())
        {
            _lockButtons[index].Set(false);
            return;
        }

        updateCost();

        _lockMaxCountLabel.text = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(108130), getLockCount(), _maxProtectCount);
    }

    private int getLockCount()
    {
        int count = 0;
        for (int i = 0; i < _lockButtons.Length; ++i)
        {
            if (_lockButtons[i].value == true)
            {
                ++count;
            }
        }

        return count;
    }

    private void setMaxProtectLockCount(int count)
    {
        _maxProtectCount = count;
        int lockCount = getLockCount();
        // Clears set toggles from the lowest index until the count fits. Example: maximum 1 with
        // slots 0 and 2 locked clears slot 0, leaving 1, and stops.
        if (_maxProtectCount < lockCount)
        {
            for (int i = 0; i < _lockButtons.Length; ++i)
            {
                if (_lockButtons[i].value == true)
                {
                    _lockButtons[i].value = false;
                    --lockCount;

                    if (_maxProtectCount >= lockCount)
                    {
                        break;
                    }
                }
            }
        }
    }

    public void OnClick_Reset()
    {
        if (_isProgressing)
        {
            return;
        }
        // Set before any check, so each early return below must reset it or exit, close and reset
        // stay blocked.
        _isProgressing = true;

        if (_materialItemIdx == 0)
        {
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox(112612, MODAL_TYPE.OK, null, false);
            _isProgressing = false;
            return;
        }

        if (getNeedRubyCount(_equipItemClient.StarLevel) > ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Ruby)
        {
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMsgBoxRubyInSufficient();
            _isProgressing = false;
            return;
        }

        // Lock indices are sent as byte slot positions of the set toggles.
        List<byte> lockIndex = new List<byte>();
        for (int i = 0; i < _lockButtons.Length; ++i)
        {
            if (_lockButtons[i].value == true)
            {
                lockIndex.Add((byte)i);
            }
        }

        List<masquerade_netmodule.ItemSubAbility> sendAbilities = new List<masquerade_netmodule.ItemSubAbility>();
        for (int i = 0; i < _equipItemClient.RandomSubAbilityCount; ++i)
        {
            sendAbilities.Add(new masquerade_netmodule.ItemSubAbility()
            {
                subAbilityID = (int)_equipItemClient.GetRandomSubAbilityType(i),
                ability_value = _equipItemClient.GetRandomSubAbilityValue(i)
            });
        }

        _res_Equip_ResetSubability = NetModule.Equip_ResetSubability(_equipItemClient.ItemIdx, _materialItemIdx, getNeedRubyCount(_equipItemClient.StarLevel), lockIndex);
        if (_res_Equip_ResetSubability == null)
        {
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
            // On failure the material selection is dropped, and a stackable material's local count,
            // reduced on selection, is given back.
            returnSelectedMaterial();
            _materialItemIconInfo.InitEmpty();
            _isProgressing = false;
            return;
        }

        if (_res_Equip_ResetSubability.mResult != 0)
        {
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(_res_Equip_ResetSubability.mResult);
            returnSelectedMaterial();
            _materialItemIconInfo.InitEmpty();
            _isProgressing = false;
            return;
        }

        // The ruby balance is taken from the server rather than computed locally.
        ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Ruby = _res_Equip_ResetSubability.mRemainRuby;

        _animEffContainer.ExceptEffectList.Clear();
        for (int i = 0; i < _abilitySlotEff.Length; ++i)
        {
            // The loop stops at the shorter of the effect and toggle arrays.
            if (i >= _lockButtons.Length)
            {
                break;
            }

            // Locked slots and slots whose toggle is hidden keep their effect from playing, so
            // only rerolled slots animate.
            if (_lockButtons[i].value == true || (_lockButtons[i].gameObject.activeInHierarchy == false))
            {
                _animEffContainer.ExceptEffectList.Add(_abilitySlotEff[i]);
            }
        }
        // _isProgressing stays true until the animation calls delegateReset.
        _animEffContainer.Play("eauip_subability", delegateReset);         
    }

    private void delegateReset()
    {
        _isProgressing = false;

        // The item's info is replaced by the server's, and its data is reloaded from the returned
        // ID.
        _equipItemClient.ItemInfo = _res_Equip_ResetSubability.mEquipInfo;
        _equipItemClient.ItemData = Singleton<DataMgr>.Inst.GetEquipItemData(_res_Equip_ResetSubability.mEquipInfo.mID);

        // The material use reported by the server, index and count, is applied to the local item
        // manager.
        ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().ConsumeMaterial(_res_Equip_ResetSubability.mMaterialInfo.mIdx, _res_Equip_ResetSubability.mMaterialInfo.mCnt);
        _materialItemIdx = 0;
        _materialItemIconInfo.InitEmpty();

        // Leaving the tab as None makes refreshAll choose the equipment or consumable tab again; a
        // Consumable tab is kept.
        if (_activeTab != InventoryTabType.Consumable)
        {
            _activeTab = InventoryTabType.None;
        }

        refreshAll();
    }

    private int getNeedRubyCount(int starGrade)
    {
        // Star levels 6 and 7 have their own cost formulas; every other level uses the base
        // formula.
        switch (starGrade)
        {
            case 6:
                return (int)Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.CHANGEABILITY_BASECOST_6);
            case 7:
                return (int)Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.CHANGEABILITY_BASECOST_7);
        }

        return (int)Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.CHANGEABILITY_BASECOST);
    }
}
