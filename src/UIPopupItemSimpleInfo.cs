/*
 * Small popup that shows an item's icon and name, both looked up by its data ID in the data
 * manager.
 */
using UnityEngine;

public class UIPopupItemSimpleInfo : BasePopup
{
    [SerializeField]
    UIBaseItemIconInfo _equipItemIconInfo = null;

    [SerializeField]
    UILabel _desc = null;

    #region Init
    public override bool Init(params object[] paramList)
    {
        try
        {
            _isFakePage = false;
            int itemID = (int)paramList[0];
            ItemBaseData itemData = Singleton<DataMgr>.Inst.GetItemData(itemID);
            // An unknown ID makes Init return false without touching the widgets.
            if (itemData == null)
                return false;
            _equipItemIconInfo.InitByDataID(itemID, false, true);
            // The label gets the item's name string, not its description.
            _desc.text = (string)Singleton<DataMgr>.Inst.GetStringNameData(itemData.StringIndex);
            return true;
        }
        catch (System.Exception ex)
        {
            CrashReportToolWrapper.LogHandledException(ex);
            return false;
        }
    }
    #endregion

    #region OnClick
    /// <summary>
    /// 确认关闭确认物品详情面板
    /// </summary>
    public void OnClick_Confirm()
    {
        // Only hides the object; nothing else is reset.
        gameObject.SetActive(false);
    }
    #endregion
}
