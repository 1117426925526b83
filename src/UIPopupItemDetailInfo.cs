/*
 * Detail popup for one owned item, which is passed in as a BaseItem_Client. Init stores the item
 * and calls refreshUI, which shows the jewel-only widgets and lock buttons only for JEWEL items
 * and sets the sell button from the item's lock and sell flags. Lock and unlock go through
 * lockItem. It calls the server, copies the returned lock state and item version into client data,
 * and has the inventory popup redraw its list. Selling opens the sell popup with the same item
 * object.
 */
using UnityEngine;
using masquerade_netmodule;

public class UIPopupItemDetailInfo : BasePopup
{
    [SerializeField]
    UIButton _btnLock = null;

    [SerializeField]
    UIButton _btnUnlock = null;

    [SerializeField]
    UIBaseItemIconInfo _itemIconInfo = null;

    [SerializeField]
    UILabel _lblEnhanceLevel = null;

    [SerializeField]
    UIProgressBar _progressEnhanceExp = null;

    [SerializeField]
    UIGameAbilitySimpleInfo _mainAbilityInfos = null;

    [SerializeField]
    UILabel _desc = null;

    [SerializeField]
    UIButton _btnEnhance = null;

    [SerializeField]
    UIButton _btnUpgrade = null;

    [SerializeField]
    UIButton _btnSell = null;

    [SerializeField]
    UIButton _btnEquip = null;

    /// <summary>
    /// The item shown by this popup. Init sets it from paramList[0], and lockItem updates it in
    /// place, so other holders of the same object see the new lock state.
    /// </summary>
    BaseItem_Client _baseItemClient = null;

    /// <summary>
    /// Re-entry guard for lockItem. It is cleared as soon as Item_Lock returns, before the response
    /// is checked.
    /// </summary>
    bool _isLockItem = false;

    #region Init & Close
    public override bool Init(params object[] paramList)
    {
        base.Init(paramList);
        try
        {
            _isFakePage = false;
            // A wrong-typed argument throws InvalidCastException and an empty list throws
            // IndexOutOfRangeException. The catch logs the exception and Init returns false.
            _baseItemClient = (BaseItem_Client)paramList[0];
            refreshUI();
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
        _btnLock = null;
        _btnUnlock = null;
        _itemIconInfo = null;
        _lblEnhanceLevel = null;
        _progressEnhanceExp = null;
        _mainAbilityInfos = null;
        _desc = null;
        _btnEnhance = null;
        _btnUpgrade = null;
        _btnSell = null;
        _btnEquip = null;
        _baseItemClient = null;
    }

    /// <summary>
    /// 关闭弹出面板调用
    /// </summary>
    public override void OnClosePopup()
    {
        // Tells the jewel equipment popup to hide its arrows, undoing what OnClick_Equip turned
        // on.
        MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPopup("UIPopupJewelItemEquipment", "showArrowUI", false);
    }
    #endregion

    #region UI
    void refreshUI()
    {
        _itemIconInfo.InitByIID(_baseItemClient.ItemIdx, false, true);
        _lblEnhanceLevel.gameObject.SetActive(_baseItemClient.ItemType == ITEMTYPE.JEWEL);
        _progressEnhanceExp.gameObject.SetActive(_baseItemClient.ItemType == ITEMTYPE.JEWEL);
        _mainAbilityInfos.gameObject.SetActive(_baseItemClient.ItemType == ITEMTYPE.JEWEL);
        _btnEnhance.gameObject.SetActive(_baseItemClient.ItemType == ITEMTYPE.JEWEL);
        _btnUpgrade.gameObject.SetActive(_baseItemClient.ItemType == ITEMTYPE.JEWEL);
        _btnEquip.gameObject.SetActive(_baseItemClient.ItemType == ITEMTYPE.JEWEL);
        if (_baseItemClient.ItemType == ITEMTYPE.JEWEL)
        {
            refreshJewelInfo();
        }
        _desc.text = (string)Singleton<DataMgr>.Inst.GetStringDescData(_baseItemClient.ItemID);
        if (_baseItemClient.ItemType == ITEMTYPE.JEWEL)
        {
            // Only one of the two buttons is visible: the lock button while the item is locked,
            // the unlock button while it is unlocked.
            _btnLock.gameObject.SetActive(_baseItemClient.IsLock);
            _btnUnlock.gameObject.SetActive(!_baseItemClient.IsLock);
        }
        else
        {
            _btnLock.gameObject.SetActive(false);
            _btnUnlock.gameObject.SetActive(false);
        }
        // Selling is enabled only when the item is not locked and its IsSell flag is set.
        _btnSell.SetState(!_baseItemClient.IsLock && _baseItemClient.IsSell);
    }

    void refreshJewelInfo()
    {
    }
    #endregion

    #region OnClick
    public void OnClick_Enhance()
    {
        if (_baseItemClient.ItemType != ITEMTYPE.JEWEL)return;
        MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupJewelItemEnhance", _baseItemClient.ItemIdx);
    }

    public void OnClick_Upgrade()
    {
        if (_baseItemClient.ItemType != ITEMTYPE.JEWEL)return;
    }

    public void OnClick_Lock()
    {
        lockItem(true);
    }

    public void OnClick_Unlock()
    {
        lockItem(false);
    }

    void lockItem(bool lockItem)
    {
        if (_isLockItem)
            return;
        _isLockItem = true;

        // Sends the requested lock state for this item index and gets the response back directly.
        // A null response means no reply, and a nonzero mResult is a server error code.
        Res_Item_Lock response = NetModule.Item_Lock(_baseItemClient.ItemIdx, lockItem);

        _isLockItem = false;

        if (response == null)
        {
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
            return;
        }

        if (response.mResult != 0)
        {
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(response.mResult, null, false, false);
            return;
        }

        // Storing the returned item version keeps the client's item data in step with the server.
        ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().ItemVersion = response.mItemVersion;
        // The lock state comes from the server's reply, not from the requested value. Any nonzero
        // mLock counts as locked.
        _baseItemClient.IsLock = response.mLock == 0 ? false : true;
        _btnLock.gameObject.SetActive(_baseItemClient.IsLock);
        _btnUnlock.gameObject.SetActive(!_baseItemClient.IsLock);
        // For equipped items, the sell button state is left as it was.
        if (!_baseItemClient.IsEquipped)
        {
            _btnSell.SetState(!_baseItemClient.IsLock);
        }
        MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPopup("UIPopupInventory", "refreshItemListUI");
    }

    public void OnClick_Equip()
    {
        if (_baseItemClient.ItemType != ITEMTYPE.JEWEL)
            return;
        MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPopup("UIPopupJewelItemEquipment", "showArrowUI", true);
    }

    public void OnClick_Sell()
    {
        // A locked item never reaches the sell popup. The BaseItem_Client is passed as the sell
        // popup's first parameter.
        if (!_baseItemClient.IsLock)
        {
            MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupItemSell", _baseItemClient);
        }
    }
    #endregion
}
