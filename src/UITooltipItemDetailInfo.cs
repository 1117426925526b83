/*
 * Shows a detail tooltip for one item: its icon and name, then either the equipment ability group
 * or a description line picked by item type. The two Init overloads differ only in where the item
 * data comes from, an ID looked up through DataMgr or a ready ItemBaseData, and both end in
 * commonFunc. commonFunc sets the visible group and the gamble hammer label, then places a pooled
 * popup background under this panel; a click on that background calls OnClick_Confirm, which
 * recycles the background and hides the tooltip.
 */
using UnityEngine;

public class UITooltipItemDetailInfo : MonoBehaviour
{
    // ----------------------------------------------
    // Components
    // ----------------------------------------------
    [SerializeField]
    private UILabel _name;
    [SerializeField]
    private UIBaseItemIconInfo _itemIconInfo;
    [SerializeField]
    private GameObject _goEquipAbility;
    [SerializeField]
    private UIGameAbilitySimpleInfo[] _mainAbilityInfos;

    //-------------------------------------------------
    // 재료 정보
    [SerializeField]
    private GameObject _goItemDesc;
    [SerializeField]
    private UILabel _lblItemDesc;
    [SerializeField] private UILabel _statusGambleHammer;

    private UIPanel _myself = null;
    private UIPanel _backPanel = null;

    //---------------------------------------------------------------------
    // Public : Init
    //---------------------------------------------------------------------
    public void Init(int dataID, bool isGambleHammer = false)
    {
        // The icon is filled from the item's data ID, and the name label is then read back from
        // that icon component.
        _itemIconInfo.InitByDataID(dataID, false, true);
        _name.text = _itemIconInfo.GetItemName();
        commonFunc(Singleton<DataMgr>.Inst.GetItemData(dataID), isGambleHammer);
    }

    public void Init(ItemBaseData itemBaseData, bool isGambleHammer = false)
    {
        // Works like the ID overload, but uses the given data's Index for the icon and skips the
        // DataMgr lookup.
        _itemIconInfo.InitByDataID(itemBaseData.Index, false, true);
        _name.text = _itemIconInfo.GetItemName();
        commonFunc(itemBaseData, isGambleHammer);
    }

    private void commonFunc(ItemBaseData itemBaseData, bool isGambleHammer)
    {
        // Equipment shows the ability group and hides the description; every other type does the
        // reverse.
        switch (itemBaseData.ItemType)
        {
            case ITEMTYPE.EQUIPMENT:
                {
                    _goEquipAbility.SetActive(true);
                    _goItemDesc.SetActive(false);
                }
                break;
            default:
                {
                    _goEquipAbility.SetActive(false);
                    _goItemDesc.SetActive(true);

                    switch (itemBaseData.ItemType)
                    {
                        // Mask pieces, and any type not listed here, leave _lblItemDesc with
                        // whatever text it already had, such as text from an earlier Init.
                        case ITEMTYPE.MASKPIECE:
                            break;
                        case ITEMTYPE.JEWEL:
                            {
                                _lblItemDesc.text = Singleton<DataMgr>.Inst.GetStringNameData(108069);
                            }
                            break;
                        case ITEMTYPE.SPIRIT:
                            {
                                // The spirit description string is formatted with the name of the
                                // skill that DataMgr links to this spirit.
                                _lblItemDesc.text = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(108002), Singleton<DataMgr>.Inst.GetSkillNameBySpirit(itemBaseData.Index));
                            }
                            break;
                        case ITEMTYPE.MATERIAL:
                            {
                                _lblItemDesc.text = Singleton<DataMgr>.Inst.GetStringNameData(108007);
                            }
                            break;
                        case ITEMTYPE.GOODS:
                            {
                                _lblItemDesc.text = Singleton<DataMgr>.Inst.GetStringNameData(108006);
                            }
                            break;
                        case ITEMTYPE.ENHANCESTONE:
                            {
                                _lblItemDesc.text = Singleton<DataMgr>.Inst.GetStringNameData(108003);
                            }
                            break;
                        case ITEMTYPE.METEORPOWDER:
                            {
                                _lblItemDesc.text = Singleton<DataMgr>.Inst.GetStringNameData(108004);
                            }
                            break;
                        case ITEMTYPE.DRILLINGTOOL:
                            {
                                _lblItemDesc.text = Singleton<DataMgr>.Inst.GetStringNameData(108005);
                            }
                            break;
                    }
                }
                break;
        }
        // The gamble hammer status label is shown only when the caller passed isGambleHammer as
        // true.
        _statusGambleHammer.gameObject.SetActive(isGambleHammer);

        _myself = gameObject.GetComponent<UIPanel>();
        // The background depth is 10 below this panel so it draws behind the tooltip, e.g. a panel
        // depth of 30 gives 20.
        loadBackground(_myself.depth - 10);
    }

    //-----------------------------------------------------------------
    // Private : 
    //-----------------------------------------------------------------
    private void loadBackground(int depth)
    {
        if (_backPanel != null)
        {
            // Recycling an earlier background first keeps repeated Init calls from stacking
            // backgrounds.
            ObjectPoolExtensions.Recycle(_backPanel.gameObject);
        }
        _backPanel = MonoBehaviourSingleton<ResourceMgr>.Inst.LoadPopupBackground();
        _backPanel.depth = depth;
        UIButton btn = _backPanel.gameObject.GetComponent<UIButton>();
        // Set replaces any earlier click handler, so a click on the background confirms and closes
        // this tooltip.
        EventDelegate.Set(btn.onClick, OnClick_Confirm);
    }
    #region EVENT
    public void OnClick_Confirm()
    {
        if (_backPanel != null)
        {
            // Nulling the field after recycling keeps the next loadBackground from recycling the
            // same object again.
            ObjectPoolExtensions.Recycle(_backPanel.gameObject);
            _backPanel = null;
        }

        gameObject.SetActive(false);
    }
    #endregion //EVENT
}
