/*
 * Shows a single cash growth-pack offer and runs its in-app purchase. Init refuses to open unless
 * the configured shop id is in the city's shop id list and both its table row and package row
 * exist. It then fills labels from the package's first product amount and from the growth formula
 * at levels 10, 15, 20, 25 and 30. Buying starts a platform purchase; its callback sends the
 * receipt to the server, updates the mail badge and finishes the transaction. Confirming the
 * result message closes the popup one second later and may show the first-purchase popup.
 */
using System.Collections.Generic;
using masquerade_netmodule;
using UnityEngine;

public class UIPopupShopBeginner : BasePopup
{
    /// <summary>
    /// Shop table id set in the inspector. It is also the string-name id in the success message and
    /// the id sent in the purchase request.
    /// </summary>
    [SerializeField] int _shopID;
    [SerializeField] UITexture[] _textures;
    [SerializeField] UILabel _lblName;
    [SerializeField] UILabel _lblLevel0;
    [SerializeField] UILabel _lblLevel10;
    [SerializeField] UILabel _lblLevel15;
    [SerializeField] UILabel _lblLevel20;
    [SerializeField] UILabel _lblLevel25;
    [SerializeField] UILabel _lblLevel30;
    [SerializeField] UILabel _lblCostCash;
    [SerializeField] GameObject _goWarning;

    ShopData _shopData;
    bool _isProcessingPurchase;
    /// <summary>
    /// Set from the purchase response and read by delayedCloseWindow; a value of 1 shows the
    /// first-purchase popup.
    /// </summary>
    byte _firstInAppPurchase;

    public override bool Init(params object[] paramList)
    {
        base.Init(paramList);
        _isFakePage = false;
        _isShowBackImage = false;

        // Init fails unless the city info lists this shop id.
        if (LobbyInfo.General_CityInfo.mListShopID.FindIndex(dataid => dataid == _shopID) == -1)
            return false;

        _shopData = Singleton<DataMgr>.Inst.GetShopData(_shopID);
        if (_shopData == null)
            return false;

        // Package data is looked up through the shop row's Index_Min. Its first product amount is
        // the level 0 reward.
        ShopPackageData shopPackageData = Singleton<DataMgr>.Inst.GetShopPackageData(_shopData.Index_Min);
        if (shopPackageData == null)
            return false;

        _lblName.text = Singleton<DataMgr>.Inst.GetStringNameData(_shopData.Index);
        _lblLevel0.text = shopPackageData.StructPRODUCTGROUP[0].Amount.ToString("#,0");
        // Growth-formula values are cast to float and formatted with group separators, e.g. 12500
        // shows as 12,500 in an en-US culture.
        _lblLevel10.text = ((float)Singleton<DataMgr>.Inst.GetFormulaValueByLevel(FORMULA.GROWTHPACK, 10)).ToString("#,0");
        _lblLevel15.text = ((float)Singleton<DataMgr>.Inst.GetFormulaValueByLevel(FORMULA.GROWTHPACK, 15)).ToString("#,0");
        _lblLevel20.text = ((float)Singleton<DataMgr>.Inst.GetFormulaValueByLevel(FORMULA.GROWTHPACK, 20)).ToString("#,0");
        _lblLevel25.text = ((float)Singleton<DataMgr>.Inst.GetFormulaValueByLevel(FORMULA.GROWTHPACK, 25)).ToString("#,0");
        _lblLevel30.text = ((float)Singleton<DataMgr>.Inst.GetFormulaValueByLevel(FORMULA.GROWTHPACK, 30)).ToString("#,0");
        // The description string for this shop id is a format string; its placeholder receives the
        // cash price text for PriceValue.
        _lblCostCash.text = string.Format(Singleton<DataMgr>.Inst.GetStringDescData(_shopData.Index), Singleton<DataMgr>.Inst.GetCashData(_shopData.PriceValue));
        _goWarning.SetActive(Singleton<LocalizeMgr>.Inst.LocalizeLanguage == SystemLanguage.Korean);

        return true;
    }

    void OnDestroy()
    {
        for (int i = 0; i < _textures.Length; ++i)
            _textures[i] = null;
        _lblName = null;
        _lblLevel0 = null;
        _lblLevel10 = null;
        _lblLevel15 = null;
        _lblLevel20 = null;
        _lblLevel25 = null;
        _lblLevel30 = null;
        _lblCostCash = null;
        _goWarning = null;
    }

    public override void OnClick_Exit()
    {
        // Exit asks for confirmation first; the popup closes only in onConfirm on YES.
        ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox(102404, MODAL_TYPE.YESNO, onConfirm);
    }

    void onConfirm(MSGBOX_RESULT result)
    {
        if (result == MSGBOX_RESULT.YES)
        {
            base.OnClick_Exit();
            // Tells the field map page that the beginner shop was dismissed.
            MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPage(UIPage.UIFieldMapMenu, "onConfirmPopupShopBeginner", null);
        }
    }

    public void OnClick_BuyItem()
    {
        // Ignores taps while a purchase is in progress. The flag is cleared on the inventory-full
        // and missing-product-id returns and on a failed purchase callback.
        if (_isProcessingPurchase)
            return;
        _isProcessingPurchase = true;

        if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().CheckInventoryFull())
        {
            _isProcessingPurchase = false;
            return;
        }

        // Only cash-priced items start a purchase here.
        if (_shopData.Currency == CURRENCY.CASH)
        {
            string productId = Singleton<DataMgr>.Inst.GetProductID(_shopData.PriceValue);
            if (string.IsNullOrEmpty(productId))
            {
                _isProcessingPurchase = false;
                return;
            }
            // The throbber stays up until the purchase callback hides it.
            Singleton<UIThrobber>.Inst.ShowThrobber(string.Empty);

            ImmortalMonoBehaviourSingleton<HiveMgr>.Inst.Inapp_Purchase(productId, 1, onInappPurchaseCallback);

            return;
        }
    }

    void onInappPurchaseCallback(C2SModule.Parameter arg, C2SModule.Error err)
    {
        Debug.Log("##[info] Inapp.Purchase - callback");

        // A nonzero error code hides the throbber, finishes the transaction as failed and lets
        // buying start again.
        if (err != null && err.code != (C2SModule.Error.Code)0)
        {
            Debug.Log("##[info] Failed to purchase shop item !!! : errcode : " + err.code);
            Singleton<UIThrobber>.Inst.HideThrobber();
            ImmortalMonoBehaviourSingleton<HiveMgr>.Inst.Inapp_Finish(false); // 트랜잭션 초기화
            _isProcessingPurchase = false;
            return;
        }

        // Receipt and signature are read from the callback's receipt dictionary and stored in the
        // shared InAppProductList receipt, which is then sent to the server.
        if (arg != null && arg.ContainsKey("pid"))
        {
            InAppProductList.Proudctreceipt.PID = arg["pid"] as string;
            InAppProductList.Proudctreceipt.Quantity = 1;
            Dictionary<string, object> paramReceipt = arg["receipt"] as Dictionary<string, object>;
            // 구글 플레이 스토어는 꼭 체크
            InAppProductList.Proudctreceipt.ReceiptData = (string)paramReceipt["GOOGLEPLAY_RECEIPT"];
            InAppProductList.Proudctreceipt.Signature = (string)paramReceipt["GOOGLEPLAY_SIGNATURE"];
        
            Debug.Log("##[info] InAppProductList.Proudctreceipt.PID : " + InAppProductList.Proudctreceipt.PID);
            Debug.Log("##[info] InAppProductList.Proudctreceipt.Quantity : " + InAppProductList.Proudctreceipt.Quantity);
            Debug.Log("##[info] InAppProductList.Proudctreceipt.ReceiptData : " + InAppProductList.Proudctreceipt.ReceiptData);
            Debug.Log("##[info] InAppProductList.Proudctreceipt.Signature : " + InAppProductList.Proudctreceipt.Signature);

            // 가격정보 얻어오기
            string localPrice = string.Empty;
            float microPrice = 0f;
            // Local price text and micro price are looked up by product id and sent along with the
            // receipt.
            InAppProductList.GetPriceInfo(InAppProductList.Proudctreceipt.PID, ref localPrice, ref microPrice);

            Res_Shop_BuyPackageItem_Money res = NetModule.Shop_BuyPackageItem_Money(_shopID, InAppProductList.Proudctreceipt, InAppProductList.Proudctreceipt.Signature, localPrice, microPrice);
            // On a null or nonzero result, the throbber is hidden and an error box is shown before
            // returning.
            if (res == null)
            {
                Singleton<UIThrobber>.Inst.HideThrobber();
                ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
                return;
            }
            if (res.mResult != 0)
            {
                Singleton<UIThrobber>.Inst.HideThrobber();
                ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(res.mResult);
                return;
            }
            _firstInAppPurchase = res.mFirstInAppPurchase;

            // The success message's OK leads to onConfirmMsgBox, which closes the popup.
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox(string.Format(Singleton<DataMgr>.Inst.GetStringNameData(102317), Singleton<DataMgr>.Inst.GetStringNameData(_shopID)), MODAL_TYPE.OK, onConfirmMsgBox);
            // 우편
            LobbyInfo.General_CityInfo.mNonReadPostCnt += res.mAddPostCount;
            // Adds the server's new mail count to the unread total and pushes the total to the top
            // menu badge.
            MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPage("UICityTopMenu", "onSetPostBadge", LobbyInfo.General_CityInfo.mNonReadPostCnt);
            
            Singleton<UIThrobber>.Inst.HideThrobber();
            
            // The platform transaction is marked successful only after the server accepted the
            // receipt.
            ImmortalMonoBehaviourSingleton<HiveMgr>.Inst.Inapp_Finish(true);
        }
    }

    void onConfirmMsgBox(MSGBOX_RESULT result)
    {
        // Invoke finds delayedCloseWindow by name, so renaming that method stops the one-second
        // delayed close.
        base.Invoke("delayedCloseWindow", 1f);
    }

    void delayedCloseWindow()
    {
        // Closes through the base exit, skipping this class's confirmation prompt.
        base.OnClick_Exit();
        if (_firstInAppPurchase == 1)
        {
            MonoBehaviourSingleton<LobbyMgr>.Inst.ShowFirstInAppPurchase();
        }
    }

    public void OnClick_Link()
    {
        Application.OpenURL(Singleton<DataMgr>.Inst.GetStringDescData(102318));
    }
}
