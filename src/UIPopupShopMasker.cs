/*
 * Shows a purchase popup for a cash-priced product found through GetShopDataByDailyRuby, and runs
 * its in-app purchase. Init refuses to open while LobbyInfo.MonthlyRemainNextBuyTime is non-zero,
 * then fills the labels from the string table. OnClick_BuyItem starts the store purchase through
 * HiveMgr. onInappPurchaseCallback forwards the store receipt to NetModule.Shop_BuyMonthlyItem and
 * copies the server's ruby, timer and post values into shared client state. A success box then
 * closes the popup one second later through delayedCloseWindow, which reads the
 * _firstInAppPurchase flag that the callback stored.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;
using Global;
using ClientCommon;

public class UIPopupShopMasker : BasePopup 
{
	#region inspector

	[SerializeField] UILabel _lblProductName;
    [SerializeField] UILabel _lblMsg1;
    [SerializeField] UILabel _lblMsg2;
    [SerializeField] GameObject _goWarning;
	#endregion

	#region variables

	ShopData _shopData;
    /// <summary>
    /// Set as a purchase starts and cleared when no product id is found or the store reports an
    /// error; while it is set, further buy clicks do nothing.
    /// </summary>
    bool _isProcessingPurchase = false;
    /// <summary>
    /// Copied from the server response in the purchase callback and read after the popup closes; a
    /// value of 1 opens the first-purchase display.
    /// </summary>
    byte _firstInAppPurchase;
	#endregion

	#region base

	public override bool Init (params object[] paramList)
	{
        // A non-zero wait until the next buy makes Init return false before any setup. The
        // purchase callback overwrites this same value from the server, so a later Init sees the
        // new wait.
        if (LobbyInfo.MonthlyRemainNextBuyTime != 0)
        {
            Debug.Log("##[error] MonthlyRemainNextBuyTime is not zero !!");
            return false;
        }

        base.Init(paramList);
        
        _isFakePage = false;
        _isShowBackImage = false;
       
        _shopData = DataMgr.Inst.GetShopDataByDailyRuby();
        if (_shopData == null)
        {
            Debug.Log("##[error] Masker Shop Data is null !!");
            return false;
        }

        _lblProductName.text = DataMgr.Inst.GetStringNameData(39999971);
        // The price argument comes from GetCashData for the product's PriceValue, inserted into a
        // string-table template.
        _lblMsg1.text = string.Format(DataMgr.Inst.GetStringNameData(102340), DataMgr.Inst.GetCashData(_shopData.PriceValue));

        // The formula result is cast to int and used as a string-table index, so the second
        // message shows text rather than a number.
        int dailyRuby = (int)DataMgr.Inst.GetFormulaValue(FORMULA.DAILYRUBY_GACHA);
        _lblMsg2.text = string.Format(DataMgr.Inst.GetStringNameData(102301), DataMgr.Inst.GetStringNameData(dailyRuby));


        // The warning object is active only when the localized language is Korean and is hidden
        // for every other language.
        _goWarning.SetActive(LocalizeMgr.Inst.LocalizeLanguage == SystemLanguage.Korean);


        return true;
	}

	public override void OnClick_Exit ()
	{
        // Exit first asks a yes/no question; the popup closes only through onConfirm on YES.
        ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox(102404, MODAL_TYPE.YESNO, onConfirm);
	}

    void onConfirm(MSGBOX_RESULT result)
    {
        if (result == MSGBOX_RESULT.YES)
        {
            base.OnClick_Exit();
        }
    }

    public void OnClick_Link()
    {
        Application.OpenURL(DataMgr.Inst.GetStringDescData(102318));
    }

    public void OnClick_BuyItem()
    {
        // Only CASH products go through the store flow; any other currency returns without
        // feedback.
        if (_shopData.Currency != CURRENCY.CASH)
        {
            return;
        }

        if (_isProcessingPurchase)
        {
            return;
        }
        // The flag is raised before the product-id lookup so that a second click during the lookup
        // or the store call is ignored.
        _isProcessingPurchase = true;

        string productId = DataMgr.Inst.GetProductID(_shopData.PriceValue);
        if (string.IsNullOrEmpty(productId))
        {
            // With no product id the flag is lowered again, so the player can retry.
            _isProcessingPurchase = false;
            return;
        }

        // The throbber is hidden again on the store-error, server-failure and success paths of the
        // callback.
        Singleton<UIThrobber>.Inst.ShowThrobber(string.Empty);
        ImmortalMonoBehaviourSingleton<HiveMgr>.Inst.Inapp_Purchase(productId, 1, onInappPurchaseCallback);
    }

    private void onInappPurchaseCallback(C2SModule.Parameter arg, C2SModule.Error err)
    {
        Debug.Log("##[info] Inapp.Purchase - callback");

        // A null error, or one whose code is NONE, counts as success; any other code calls
        // Inapp_Finish(false) and unlocks the buy button.
        if (err != null && err.code != C2SModule.Error.Code.NONE)
        {
            Debug.Log("##[info] Failed to purchase shop item !!! : errcode : " + err.code);
            Singleton<UIThrobber>.Inst.HideThrobber();
            ImmortalMonoBehaviourSingleton<HiveMgr>.Inst.Inapp_Finish(false);
            _isProcessingPurchase = false;
            return;
        }

        // The receipt fields are written into the shared InAppProductList.Proudctreceipt object,
        // which is then passed whole to the server call. Quantity is fixed at 1, matching the
        // quantity passed to Inapp_Purchase.
        if (arg != null && arg.ContainsKey("pid"))
        {
            InAppProductList.Proudctreceipt.PID = arg["pid"] as string;
            InAppProductList.Proudctreceipt.Quantity = 1;

            Dictionary<string, object> receipt = arg["receipt"] as Dictionary<string, object>;
            InAppProductList.Proudctreceipt.ReceiptData = (string)receipt["GOOGLEPLAY_RECEIPT"];
            InAppProductList.Proudctreceipt.Signature = (string)receipt["GOOGLEPLAY_SIGNATURE"];

            Debug.Log("##[info] InAppProductList.Proudctreceipt.PID : " + InAppProductList.Proudctreceipt.PID);
            Debug.Log("##[info] InAppProductList.Proudctreceipt.Quantity : " + InAppProductList.Proudctreceipt.Quantity);
            Debug.Log("##[info] InAppProductList.Proudctreceipt.ReceiptData : " + InAppProductList.Proudctreceipt.ReceiptData);
            Debug.Log("##[info] InAppProductList.Proudctreceipt.Signature : " + InAppProductList.Proudctreceipt.Signature);

            // Currency code and price start as an empty string and 0 and are passed by ref so that
            // GetPriceInfo can fill them for the purchased product id. Both are sent to the server
            // with the receipt.
            string productCurrencyCode = string.Empty;
            float productPrice = 0.0f;            
            InAppProductList.GetPriceInfo(InAppProductList.Proudctreceipt.PID, ref productCurrencyCode, ref productPrice);

            // The server call returns its response directly: null is treated as a lost connection
            // and a non-zero mResult as a server error.
            masquerade_netmodule.Res_Shop_BuyMonthlyItem res = NetModule.Shop_BuyMonthlyItem(_shopData.Index, InAppProductList.Proudctreceipt, InAppProductList.Proudctreceipt.Signature, productCurrencyCode, productPrice);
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

            // Kept for delayedCloseWindow, which runs after the success box and its delay.
            _firstInAppPurchase = res.mFirstInAppPurchase;

            // Ruby, the monthly receive timer and the next-buy wait are taken from the server
            // rather than computed on the client.
            ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Ruby = res.mRemainRuby;
            LobbyInfo.General_CityInfo.mMonthlyRemainTime = res.mRemainNextRecvTime;
            LobbyInfo.MonthlyRemainNextBuyTime = res.mRemainNextBuyItem;

            Singleton<UIThrobber>.Inst.HideThrobber();
            // Inapp_Finish(true) is reached only after the server accepted the receipt.
            ImmortalMonoBehaviourSingleton<HiveMgr>.Inst.Inapp_Finish(true);

            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox(string.Format(DataMgr.Inst.GetStringNameData(102317), DataMgr.Inst.GetStringNameData(_shopData.StringIndex)), 
                MODAL_TYPE.OK, onConfirmMsgBox);

            // The unread-post count grows by the posts the purchase added, and the new total is
            // pushed to the UICityTopMenu page's onSetPostBadge handler.
            LobbyInfo.General_CityInfo.mNonReadPostCnt += res.mAddPostCount;
            MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPage("UICityTopMenu", "onSetPostBadge", LobbyInfo.General_CityInfo.mNonReadPostCnt);
        }
    }

    void onConfirmMsgBox(MSGBOX_RESULT result)
    {
        // Invoke looks the method up by its string name, so renaming delayedCloseWindow breaks the
        // close. The popup closes 1 second after any button on the OK box.
        Invoke("delayedCloseWindow", 1.0f);
    }

    void delayedCloseWindow()
    {
        // The popup closes first; the first-purchase display opens only when the server flag was
        // 1.
        base.OnClick_Exit();
        if (_firstInAppPurchase == 1)
        {
            MonoBehaviourSingleton<LobbyMgr>.Inst.ShowFirstInAppPurchase();
        }
    }

    #endregion
}
