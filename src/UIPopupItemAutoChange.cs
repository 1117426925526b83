/*
 * Popup that automatically equips better gear and shows how the character's stats change. Init
 * records attack, armor and life first. It then equips either the items whose indices were passed
 * in, or the item GetBatterEquipItem returns for each part, and after every equip the equipped
 * items are reapplied to the character's properties. If nothing changed, Init shows a message and
 * returns false; otherwise it displays the before/after differences. Confirm notifies the
 * inventory popup and the field map page, then closes.
 */
using UnityEngine;
using System.Collections.Generic;

using ClientAndMaster;
using masquerade_enum;


public class UIPopupItemAutoChange : BasePopup
{
    [SerializeField] private UIGameItemSimpleIconInfo[] _itemIcons;
    [SerializeField] private UIGameAbilitySimpleInfo _offenceInfo;
    [SerializeField] private UIGameAbilitySimpleInfo _defenceInfo;
    [SerializeField] private UIGameAbilitySimpleInfo _lifeInfo;

    /// <summary>
    /// Stats captured at the start of Init, before any equipping, so each displayed difference
    /// covers all the changes made.
    /// </summary>
    float _prevOffence = 0f;
    float _prevDefence = 0f;
    float _prevLife = 0f;

    public override bool Init(params object[] paramList)
    {
        _isFakePage = false;

        _prevOffence = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.CharProp.GetAttackPower(false, false, false);
        _prevDefence = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.CharProp.GetBaseArmorPower(false, false, false);
        _prevLife = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.CharProp.GetLife();

        int iChageCount = 0;
        EquipItem_Client clientInfo = null;

        if (paramList.Length >= 1)
        {
            // With a list passed in, every icon is first reset to its empty placeholder, so parts
            // the list does not cover still show one.
            for (int i = 0; i < _itemIcons.Length; i++)
                findBatterItem((MINORPARTS)i);

            List<long> equipItemIdxList = (List<long>)paramList[0];

            if (equipItemIdxList != null)
            {
                for (int i = 0; i < equipItemIdxList.Count; i++)
                {
                    clientInfo = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetEquipItemByItemIdx(equipItemIdxList[i]);

                    if (clientInfo == null)
                        continue;

                    // The item's own minor part selects the icon slot. If two items share a part,
                    // the later one replaces the icon, and both are counted as changes.
                    if (this.findBatterItem(clientInfo.ItemData.MinorParts, clientInfo))
                        ++iChageCount;
                }
            }
        }
        else
        {
            // The icon index doubles as the MINORPARTS value, so _itemIcons must be ordered by
            // part.
            for (int i = 0; i < _itemIcons.Length; i++)
            {
                clientInfo = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetBatterEquipItem((MINORPARTS)i);

                if (findBatterItem((MINORPARTS)i, clientInfo))
                    ++iChageCount;
            }
        }

        if (iChageCount <= 0)
        {
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox(108091, MODAL_TYPE.OK);
            return false;
        }

        this.showChangedAbility();

        return true;
    }

    void OnDestroy()
    {
        if (_itemIcons != null)
        {
            for (int i = 0; i < _itemIcons.Length; ++i)
            {
                _itemIcons[i] = null;
            }

            _itemIcons = null;
        }

        _offenceInfo = null;
        _defenceInfo = null;
        _lifeInfo = null;
    }

    /// <summary>
    /// 전투력 높은 장비 자동 착용입니다.
    /// </summary>
    private bool findBatterItem(MINORPARTS parts, EquipItem_Client equipItemClient = null)
    {
        // A null item, or one already equipped in that part, gets a placeholder icon named
        // "icon_item_0" plus the part index + 1; for example, part 2 gives "icon_item_03". It
        // returns false and is not counted.
        if (equipItemClient == null ||
            equipItemClient == ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetEquippedItemClientBy(parts))
        {
            _itemIcons[(int)parts].InitEmpty();
            _itemIcons[(int)parts].SetIconAsItem("main", Text.Str("icon_item_0", ((int)parts + 1)));
            return false;
        }

        // Equips the item locally and reapplies the equipped items right away, so later stat reads
        // and the final comparison include it.
        ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().EquipEquipment(equipItemClient.ItemIdx);
        _itemIcons[(int)parts].InitByIID(equipItemClient.ItemIdx);

        ItemMgr.ApplyEquippedItemsToCharProp();

        return true;
    }

    ///<summary>
    /// 공.방.체력 증감치 출력.
    ///
    /// @페이지에 들어와서 캐릭터 스탯이 바뀌는건 막고 싶었으나 증감치 출력을 위해 씬을 다시 로드시키는 구조라 차선책으로 적용.
    /// </summary>
    private void showChangedAbility()
    {
        _offenceInfo.InitWithComparisonDiffInfo(ABILITY.INC_ATTACK, _prevOffence,
            ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.CharProp.GetAttackPower(false, false, false));
        _defenceInfo.InitWithComparisonDiffInfo(ABILITY.INC_ARMOR, _prevDefence,
            ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.CharProp.GetBaseArmorPower(false, false, false));
        _lifeInfo.InitWithComparisonDiffInfo(ABILITY.INC_LIFE, _prevLife,
            ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.CharProp.GetLife());
    }

    /// <summary>
    /// 확인 버튼입니다.
    /// </summary>
    public void OnClick_Confirm()
    {
        MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPopup("UIPopupInventory", "refreshUI");
        MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPage("UIFieldMapMenu", "onConfirmAutoEquip");

        OnClick_Exit();
    }
}
