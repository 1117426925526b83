/*
 * Icon cell for a mask upgrade material. Init shows its icon, its name and a count built from "x"
 * and ItemCnt, with the new and remove badges turned off. ShowNewBadge toggles the new badge
 * later, and a click reports this cell's list index to the parent popup.
 */
using UnityEngine;

public class UIGameMaskPieceItemIconInfo : UIBaseItemIconInfo
{
    [SerializeField]
    private UILabel _labelCount;
    [SerializeField]
    private GameObject _goNew;
    [SerializeField]
    private GameObject _goRemove;

    private BasePopup _parentUI;
    private MaterialItem_Client _maskUpMaterialItemClient;

    /// <summary>
    /// Returns true on every path. selected is passed straight to SetItemSelected.
    /// </summary>
    public bool Init(BasePopup parentUI, MaterialItem_Client maskUpMaterialItemClient, bool selected)
    {
        _parentUI = parentUI;

        _maskUpMaterialItemClient = maskUpMaterialItemClient;

        SetIconAsItem(maskUpMaterialItemClient.ItemData.AtlasName, maskUpMaterialItemClient.ItemData.ResourceName);
        SetItemName(Singleton<DataMgr>.Inst.GetStringNameData(maskUpMaterialItemClient.ItemData.StringIndex));
        _labelCount.text = Text.Str("x", maskUpMaterialItemClient.ItemCnt);

        _goNew.SetActive(false);
        _goRemove.SetActive(false);

        SetItemSelected(selected);

        if (_goNew != null)
            _goNew.SetActive(false);

        return true;
    }

    public void ShowNewBadge(bool show)
    {
        if (_goNew != null)
            _goNew.SetActive(show);
    }  

    public void OnClick_Select()
    {
        if(_parentUI == null)
            return;

        // The parent gets selectedMaskPieceItem with ListItem.Index; a parent with no such handler
        // raises no error.
        _parentUI.gameObject.SendMessage("selectedMaskPieceItem", ListItem.Index, SendMessageOptions.DontRequireReceiver);
    }
}
