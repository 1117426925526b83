/*
 * Builds a category-tabbed shop popup. It first fetches three server responses: cash package info,
 * regular package info and gacha info. Then, for each category, it joins the locally loaded shop
 * table rows against those responses to make ShopItem_Client entries. Init takes the starting
 * category from its first parameter and makes the three requests in order, stopping at the first
 * null or nonzero result, so showShopCategory runs only when all three succeed. Category lists are
 * built on first use and cached; the recycle panel draws rows through delegateDetailShopItem,
 * which reads the list for the current category. Exit clears the cache and the responses and then
 * notifies lobby pages.
 */
using System.Collections.Generic;
using UnityEngine;
using masquerade_netmodule;

/// <summary>
/// Tab index 0 to 5 matches HOTEVENT, EQUIPMENT, RUBY, GOLD, FUNCTIONAL and TOPAZSHOP, in that
/// order, as mapped in both showShopCategory and OnEnable.
/// </summary>
public class UIPopupShop : BasePopup {
    /// <summary>
    /// toggleButtonEnable indexes this array directly, so it needs at least six entries to reach
    /// index 5 for TOPAZSHOP.
    /// </summary>
    [SerializeField] UIToggle[] _toggleButtons;
    [SerializeField] UIDraggableRecyclePanel _dragPanelProductList;
    [SerializeField] UILabel _lblEmptyProductMsg;
    [SerializeField] GameObject _goWarning;

    /// <summary>
    /// Created on first use in refreshCommonShopItems and set to null on exit. A category's list is
    /// built once and reused after that, so later changes reach it only through updateBuyCanCount.
    /// </summary>
    Dictionary<SHOPCATEGORY, List<ShopItem_Client>> _dicCommonShopItems;
    /// <summary>
    /// Key that delegateDetailShopItem and updateBuyCanCount use to pick the cached list, so it
    /// must already be a key in the cache when they run.
    /// </summary>
    SHOPCATEGORY _curShopCategory;
    /// <summary>
    /// Kept by Init and read by checkShopItems and updateBuyCanCount; all three must be set before
    /// any category list is built.
    /// </summary>
    Res_Shop_GetPackageItemInfo_Money _res_Shop_GetPackageItemInfo_Money;
    Res_Shop_GetPackageItemInfo _res_Shop_GetPackageItemInfo;
    Res_Shop_GetGachaItemInfo _res_Shop_GetGachaItemInfo;

    public override bool Init(params object[] paramList)
    {
        base.Init(paramList);

        try
        {
            if (paramList.Length > 0)
            {
                // The first parameter is unboxed as SHOPCATEGORY. An object of an incompatible
                // type throws InvalidCastException, which the catch below turns into a false
                // return.
                _curShopCategory = (SHOPCATEGORY)paramList[0];
            }
            else
            {
                _curShopCategory = SHOPCATEGORY.HOTEVENT;
            }
            // Hidden here; refreshCommonShopItems shows it again when the chosen category ends up
            // with zero items.
            _lblEmptyProductMsg.gameObject.SetActive(false);

            // 요청
            _res_Shop_GetPackageItemInfo_Money = NetModule.Shop_GetPackageItemInfo_Money();
            // A null response counts as a lost connection and a nonzero mResult as a server error
            // code. Either one ends Init with false before the next request is sent, so a failed
            // first call means the other two are never made.
            if (_res_Shop_GetPackageItemInfo_Money == null)
            {
                ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
                return false;
            }
            if (_res_Shop_GetPackageItemInfo_Money.mResult != 0)
            {
                ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(_res_Shop_GetPackageItemInfo_Money.mResult);
                return false;
            }

            _res_Shop_GetPackageItemInfo = NetModule.Shop_GetPackageItemInfo();
            if (_res_Shop_GetPackageItemInfo == null)
            {
                ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
                return false;
            }
            if (_res_Shop_GetPackageItemInfo.mResult != 0)
            {
                ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(_res_Shop_GetPackageItemInfo.mResult);
                return false;
            }
            
            // Gacha data is needed by checkShopItems for RANDOMBOX and FREERANDOMBOX rows; it gets
            // the same null and error handling.
            _res_Shop_GetGachaItemInfo = NetModule.Shop_GetGachaItemInfo();
            if (_res_Shop_GetGachaItemInfo == null)
            {
                ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
                return false;
            }
            if (_res_Shop_GetGachaItemInfo.mResult != 0)
            {
                ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(_res_Shop_GetGachaItemInfo.mResult);
                return false;
            }

            // Runs only after all three responses succeeded, because building the first item list
            // dereferences each of them.
            showShopCategory(_curShopCategory);

            return true;
        }
        catch (System.Exception ex)
        {
            // Any exception in Init, including one from building the first list, is reported and
            // makes Init return false instead of propagating.
            CrashReportToolWrapper.LogHandledException(ex);
            return false;
        }
    }

    void refreshUI()
    {
        _dragPanelProductList.Refresh();
    }

    /// <summary>
    /// _curShopCategory에 알맞게 샵 열기.
    /// </summary>
    void showShopCategory(SHOPCATEGORY curShopCategory)
    {
        // Sets the toggle first, then builds or reuses the list. A value outside the six handled
        // cases is stored but leaves the tabs and the list unchanged.
        _curShopCategory = curShopCategory;
        switch (_curShopCategory)
        {
            case SHOPCATEGORY.HOTEVENT: toggleButtonEnable(0); OnClick_HotEvent(); break;
            case SHOPCATEGORY.EQUIPMENT: toggleButtonEnable(1); OnClick_Equipment(); break;
            case SHOPCATEGORY.RUBY: toggleButtonEnable(2); OnClick_Ruby(); break;
            case SHOPCATEGORY.GOLD: toggleButtonEnable(3); OnClick_Gold(); break;
            case SHOPCATEGORY.FUNCTIONAL: toggleButtonEnable(4); OnClick_Functional(); break;
            case SHOPCATEGORY.TOPAZSHOP: toggleButtonEnable(5); OnClick_Topaz(); break;
        }
    }

    public override void OnClick_Exit()
    {
        // Base exit runs first. The cache and all three responses are then dropped, so no item
        // list survives to a later opening and a new build needs Init to fetch fresh responses.
        base.OnClick_Exit();
        if (_dicCommonShopItems != null) _dicCommonShopItems.Clear();
        _dicCommonShopItems = null;
        
        _res_Shop_GetPackageItemInfo_Money = null;
        _res_Shop_GetPackageItemInfo = null;
        _res_Shop_GetGachaItemInfo = null;

        // Puts the top menu back to friendship points, since refreshCommonShopItems may have
        // switched it to topaz.
        MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPage("UICityTopMenu", "showEtcCurrency", CURRENCY.FRIENDSHIPPOINT);
        // 무료 뽑기가 열려있나 쳌. 있으면 갱신
        if(LobbyInfo.CurrLobbyPage == UIPage.UIFieldMapMenu)
        {
            // The field map page receives SetFreeGacha; on any other page, RefreshFreeGacha goes
            // to the city menu.
            MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPage(UIPage.UIFieldMapMenu, "SetFreeGacha", null);
        }
        else
        {
            MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPage(UIPage.UICityMenu, "RefreshFreeGacha", null);
        }
        ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.CheckAutoEquipPopup();
    }

    public override void OnClosePopup()
    {
        base.OnClosePopup();
        // Clears every tab while closed. OnEnable selects the tab for _curShopCategory again when
        // the popup is re-enabled.
        for (int i=0;i< _toggleButtons.Length;i++)
        {
            _toggleButtons[i].value = false;
        }
        MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPage(UIPage.UICityMenu, "onRefreshCharacter", null);
    }

    void OnEnable()
    {
        // Only restores the tab highlight; it neither rebuilds nor refreshes the product list.
        switch(_curShopCategory)
        {
            case SHOPCATEGORY.HOTEVENT: toggleButtonEnable(0); break;
            case SHOPCATEGORY.EQUIPMENT: toggleButtonEnable(1); break;
            case SHOPCATEGORY.RUBY: toggleButtonEnable(2); break;
            case SHOPCATEGORY.GOLD: toggleButtonEnable(3); break;
            case SHOPCATEGORY.FUNCTIONAL: toggleButtonEnable(4); break;
            case SHOPCATEGORY.TOPAZSHOP: toggleButtonEnable(5); break;
        }
    }

    public void OnClick_Link()
    {
        // Opens the URL stored in the description string table under this id.
        Application.OpenURL(Singleton<DataMgr>.Inst.GetStringDescData( 102318 ));
    }

    /// <summary>
    /// Clears every toggle before setting the chosen one, so exactly one tab stays on. index must
    /// be inside the array, e.g. 5 for TOPAZSHOP.
    /// </summary>
    void toggleButtonEnable(int index)
    {
        for (int i = 0; i < _toggleButtons.Length; i++)
        {
            _toggleButtons[i].value = false;
        }
        _toggleButtons[index].value = true;
    }

    /// <summary>
    /// Each tab handler passes a fixed category to refreshCommonShopItems and does not touch the
    /// toggles.
    /// </summary>
    public void OnClick_HotEvent()
    {
        refreshCommonShopItems(SHOPCATEGORY.HOTEVENT);
    }
    public void OnClick_Equipment()
    {
        refreshCommonShopItems(SHOPCATEGORY.EQUIPMENT);
    }
    public void OnClick_Ruby()
    {
        refreshCommonShopItems(SHOPCATEGORY.RUBY);
    }
    public void OnClick_Gold()
    {
        refreshCommonShopItems(SHOPCATEGORY.GOLD);
    }
    public void OnClick_Functional()
    {
        refreshCommonShopItems(SHOPCATEGORY.FUNCTIONAL);
    }
    public void OnClick_Topaz()
    {
        refreshCommonShopItems(SHOPCATEGORY.TOPAZSHOP);
    }

    /// <summary>
    /// Builds the category list on first request, binds the recycle panel to its count, and updates
    /// the empty message, the cash warning and the top currency display.
    /// </summary>
    void refreshCommonShopItems(SHOPCATEGORY shopCategory)
    {
        _curShopCategory = shopCategory;

        if (_dicCommonShopItems == null) _dicCommonShopItems = new Dictionary<SHOPCATEGORY, List<ShopItem_Client>>();
        if (!_dicCommonShopItems.ContainsKey(shopCategory))
        {            
            // Table rows are fetched with SELLINGTYPE.NONE as the second filter and matched
            // against the server responses in checkShopItems.
            List<ShopData> listShopData = Singleton<DataMgr>.Inst.GetShopDataBy(shopCategory, SELLINGTYPE.NONE);
            List<ShopItem_Client> listCommonShopItems_Client = checkShopItems( listShopData );
            _dicCommonShopItems[shopCategory] = listCommonShopItems_Client;
        }

        List<ShopItem_Client> dicShopList = _dicCommonShopItems[shopCategory];
        // The panel receives only a row count and a fill callback. Rows look up their item by
        // index in the cached list, so that list must stay cached while the panel is bound.
        _dragPanelProductList.Init(dicShopList.Count, delegateDetailShopItem);
        // An empty category, e.g. one whose table rows found no server match, shows the
        // empty-product label instead of rows.
        _lblEmptyProductMsg.gameObject.SetActive(dicShopList.Count <= 0);

        // The warning shows only in the Korean locale and only when at least one item in this
        // category is priced in cash. A missing object skips the check.
        if (_goWarning != null)
            _goWarning.SetActive(Singleton<LocalizeMgr>.Inst.LocalizeLanguage == SystemLanguage.Korean
                && dicShopList.FindIndex(shopItem => shopItem.Data.Currency == CURRENCY.CASH) != -1);

        // 재화 갱신
        if (shopCategory == SHOPCATEGORY.TOPAZSHOP)
        {
            // The topaz tab shows topaz in the top menu; every other tab shows friendship points.
            MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPage("UICityTopMenu", "showEtcCurrency", CURRENCY.TOPAZ);
        }
        else
        {
            MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPage("UICityTopMenu", "showEtcCurrency", CURRENCY.FRIENDSHIPPOINT);
        }
    }

    /// <summary>
    /// Fill callback for the recycle panel. It hides the row first and shows it again only when the
    /// index is in range, the row has a UIShopAwesomeItemInfo component, and that component's Init
    /// accepts the item. Any failure leaves the row hidden.
    /// </summary>
    void delegateDetailShopItem(UIListItem item, int index)
    {
        item.Target.SetActive(false);
        if (index < 0 || index >= _dicCommonShopItems[_curShopCategory].Count) return;

        UIShopAwesomeItemInfo info = item.Target.GetComponent<UIShopAwesomeItemInfo>();
        if (info == null) return;
        if (!info.Init(gameObject, _dicCommonShopItems[_curShopCategory][index])) return;
        
        item.Target.SetActive(true);
    }

    /// <summary>
    /// Copies stock and remaining-purchase counts from one item onto cached items of the current
    /// category and onto the matching cash package entry. This keeps the stored server response in
    /// step with the cached items; the rows are then redrawn.
    /// </summary>
    void updateBuyCanCount(ShopItem_Client shopItemClient)
    {
        List<ShopItem_Client> shopItems = _dicCommonShopItems[_curShopCategory];
        for (int i = 0; i < shopItems.Count; ++i)
        {
            // Items match by SellingType, not by item index, so every item sharing a selling type
            // takes the same counts.
            if (shopItems[i].Data.SellingType == shopItemClient.Data.SellingType)
            {
                shopItems[i].mMaxStockCnt = shopItemClient.mMaxStockCnt;
                shopItems[i].mBuyCanCnt = shopItemClient.mBuyCanCnt;

                // Package List에서도 개수 변경
                int packageIndex = -1;
                // The table row's Index is looked up as mShopID. Items with no cash package entry
                // are updated only in the cache.
                if((packageIndex = _res_Shop_GetPackageItemInfo_Money.mPackageList.FindIndex(
                    pinfo => pinfo.mShopID == shopItems[i].Data.Index)) != -1)
                {
                    _res_Shop_GetPackageItemInfo_Money.mPackageList[packageIndex].mMaxStockCnt = shopItemClient.mMaxStockCnt;
                    _res_Shop_GetPackageItemInfo_Money.mPackageList[packageIndex].mBuyCanCnt = shopItemClient.mBuyCanCnt;
                }
            }
        }

        _dragPanelProductList.Refresh();
    }

    /// <summary>
    /// Joins table rows with server data. Each row is routed by selling type or currency to one of
    /// the three responses, and rows with no matching server entry are dropped. The result keeps
    /// table order but may be shorter.
    /// </summary>
    List<ShopItem_Client> checkShopItems(List<ShopData> listShopData)
    {
        List<ShopItem_Client> listShopItems_Client = new List<ShopItem_Client>();
        // Both indexes are reused across iterations; each branch reassigns its index before
        // reading it.
        int CashPackageIndex = -1;
        int PackageIndex = -1;
        for (int i = 0; i < listShopData.Count; ++i)
        {
            ShopData shopData = listShopData[i];

            // 기여도 상품(index : 30000001)은 오퍼월 상태가 VALIDATE인 경우만 보여준다.
            if(shopData.Index == 30000001 && ImmortalMonoBehaviourSingleton<HiveMgr>.Inst.Promotion_GetOfferwallState() != -14)
            {
                continue;
            }

            // Random-box rows match the gacha list by mGachaItemID and take price, money type and
            // free-time fields from it. Their stock counts stay at zero.
            if (shopData.SellingType == SELLINGTYPE.RANDOMBOX || shopData.SellingType == SELLINGTYPE.FREERANDOMBOX)
            {
                PackageIndex = _res_Shop_GetGachaItemInfo.mGachaList.FindIndex(gachaItem => gachaItem.mGachaItemID == shopData.Index);
                if (PackageIndex == -1)
                    continue;

                ShopItem_Client ShopItemClient = new ShopItem_Client(); 

                ShopItemClient.Data = shopData;
                ShopItemClient.ItemID = _res_Shop_GetGachaItemInfo.mGachaList[PackageIndex].mGachaItemID;
                ShopItemClient.MoneyType = _res_Shop_GetGachaItemInfo.mGachaList[PackageIndex].mMoneyType;
                ShopItemClient.OriginalPrice = _res_Shop_GetGachaItemInfo.mGachaList[PackageIndex].mOriginalPrice;
                ShopItemClient.RealPrice = _res_Shop_GetGachaItemInfo.mGachaList[PackageIndex].mRealPrice;
                ShopItemClient.RemainFreeTime = _res_Shop_GetGachaItemInfo.mGachaList[PackageIndex].mRemainFreeTime;
                listShopItems_Client.Add(ShopItemClient);
            }
            else if (shopData.Currency == CURRENCY.CASH)
            {
                // Non-random-box cash rows match the cash package list by mShopID and take only
                // stock and purchase counts. ItemID, MoneyType and prices keep their default
                // values.
                CashPackageIndex = _res_Shop_GetPackageItemInfo_Money.mPackageList.FindIndex(pinfo => pinfo.mShopID == shopData.Index);
                if (CashPackageIndex == -1)
                    continue;

                ShopItem_Client ShopItemClient = new ShopItem_Client();
                ShopItemClient.Data = shopData;
                ShopItemClient.mMaxStockCnt = _res_Shop_GetPackageItemInfo_Money.mPackageList[CashPackageIndex].mMaxStockCnt;
                ShopItemClient.mBuyCanCnt = _res_Shop_GetPackageItemInfo_Money.mPackageList[CashPackageIndex].mBuyCanCnt;
                listShopItems_Client.Add(ShopItemClient);
            }
            else
            {
                // Every other row matches the regular package list by mShopItemID. Its mMaxBuyCnt
                // and mCanBuyCnt fill the same stock fields the cash branch uses, and
                // RemainFreeTime is set to zero explicitly.
                PackageIndex = _res_Shop_GetPackageItemInfo.mPackageList.FindIndex(shopiteminfo => shopiteminfo.mShopItemID == shopData.Index);
                if (PackageIndex == -1)
                    continue;

                ShopItem_Client ShopItemClient = new ShopItem_Client();
                ShopItemClient.Data = shopData;
                ShopItemClient.ItemID = _res_Shop_GetPackageItemInfo.mPackageList[PackageIndex].mShopItemID;
                ShopItemClient.MoneyType = _res_Shop_GetPackageItemInfo.mPackageList[PackageIndex].mMoneyType;
                ShopItemClient.OriginalPrice = _res_Shop_GetPackageItemInfo.mPackageList[PackageIndex].mOriginalPrice;
                ShopItemClient.RealPrice = _res_Shop_GetPackageItemInfo.mPackageList[PackageIndex].mRealPrice;
                ShopItemClient.mMaxStockCnt = _res_Shop_GetPackageItemInfo.mPackageList[PackageIndex].mMaxBuyCnt;
                ShopItemClient.mBuyCanCnt = _res_Shop_GetPackageItemInfo.mPackageList[PackageIndex].mCanBuyCnt;
                ShopItemClient.RemainFreeTime = 0;
                listShopItems_Client.Add(ShopItemClient);
            }
        }
        return listShopItems_Client;
    }
}

/// <summary>
/// One shop row for display: a table row plus server-provided price, money type, free-gacha timer
/// and stock counts. Which fields are filled depends on the branch taken in checkShopItems.
/// </summary>
public class ShopItem_Client
{
    public ShopData Data;
    public int ItemID;
    public byte MoneyType;
    public int OriginalPrice;
    public int RealPrice;
    public int RemainFreeTime;
    // mMaxStockCnt=(short)   mBuyCanCnt=(short)
    public short mMaxStockCnt;
    public short mBuyCanCnt;
}
