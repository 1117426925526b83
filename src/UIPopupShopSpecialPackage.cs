/*
 * Shows a one-hour-throttled popup that sells one of two cash packages, action points when the
 * first Init parameter is 0 and gold otherwise. Init checks the throttle, the city's shop list and
 * the data tables, then fills the labels. OnClick_BuyItem starts a store purchase, and its
 * callback sends the receipt to the server through NetModule. After a successful purchase the OK
 * box schedules delayedCloseWindow one second later. _firstInAppPurchase carries the server's
 * first-purchase flag from the callback to that close step.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using masquerade_netmodule;

public class UIPopupShopSpecialPackage : BasePopup
{
	/// <summary>
	/// Inspector-set shop IDs: Init uses _shopIDActionPoint when paramList[0] is 0 and this one for
	/// any other value.
	/// </summary>
	[SerializeField] private int _shopIDGold;
	[SerializeField] private int _shopIDActionPoint;

	[SerializeField] private UITexture[] _textures;
	[SerializeField] private UILabel _lblProductName;
	[SerializeField] private UILabel _lblNoticeMsg1;
	[SerializeField] private UILabel _lblNoticeMsg2;
	[SerializeField] private GameObject _goAP;
	[SerializeField] private GameObject _goGold;
	[SerializeField] private UILabel _lblCount1;
	[SerializeField] private UILabel _lblCount2;
	[SerializeField] private GameObject _goWarning;

	private ShopData _shopData;
	private ShopPackageData _shopPackageData;
	/// <summary>
	/// Blocks re-entry into OnClick_BuyItem; it is reset on that method's early exits and on a
	/// store error in the callback.
	/// </summary>
	private bool _isProcessingPurchase;
	/// <summary>
	/// Copied from the server response; a value of 1 makes delayedCloseWindow open the
	/// first-purchase screen.
	/// </summary>
	private byte _firstInAppPurchase;

	public override bool Init(params object[] paramList)
	{
		base.Init(paramList);
		_isFakePage = false;

		// limit 1 hour
		var lsPPKey = "UIPopupShopSpecialPackage-" + (int)paramList[0];
		// A missing key parses as 0, so the elapsed time is huge and the first showing always
		// passes.
		long outTicks = 0;
		long.TryParse(PlayerPrefs.GetString(lsPPKey, "0"), out outTicks);
		long minHour = 3600;
		// Ticks are 100 ns units, so multiplying by 1e-7 gives seconds; a stamp 30 minutes old
		// gives 18,000,000,000 ticks, which is 1800 seconds, below 3600, so Init returns false.
		if ((long)((System.DateTime.Now.Ticks - outTicks) * 0.0000001f) < minHour)
			return false;

		// The stamp is written before the shop checks below, so an Init that fails later still
		// starts a new hour.
		PlayerPrefs.SetString(lsPPKey, System.DateTime.Now.Ticks.ToString());

		int shopID = ((int)paramList[0] == 0) ? _shopIDActionPoint : _shopIDGold;
		// The selected shop ID must appear in the city's shop list before any table lookup.
		if (LobbyInfo.General_CityInfo.mListShopID.FindIndex((dataid) => dataid == shopID) == -1)
			return false;

		_shopData = Singleton<DataMgr>.Inst.GetShopData(shopID);
		if (_shopData == null)
			return false;

		// The package row is keyed by the shop entry's Index_Min.
		_shopPackageData = Singleton<DataMgr>.Inst.GetShopPackageData(_shopData.Index_Min);
		if (_shopPackageData == null)
			return false;

		_lblProductName.text = Singleton<DataMgr>.Inst.GetStringNameData(_shopData.Index);
		// The notice format receives the cash price and the product name, which is why the name
		// label is filled first.
		_lblNoticeMsg1.text = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(_shopData.NoticeStringIndex), 
			Singleton<DataMgr>.Inst.GetCashData(_shopData.PriceValue), _lblProductName.text);
		_lblNoticeMsg2.text = Singleton<DataMgr>.Inst.GetStringDescData(_shopData.NoticeStringIndex);

		if ((int)paramList[0] == 0)
		{
			_goAP.SetActive(true);
			_goGold.SetActive(false);
			// Reads product groups 0 and 1, so the package needs at least two; "#,0" groups
			// thousands, for example 12000 becomes 12,000 under a comma-grouping culture.
			_lblCount1.text = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(102346)
						, _shopPackageData.StructPRODUCTGROUP[0].Amount.ToString("#,0"));
			_lblCount2.text = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(102346)
						, _shopPackageData.StructPRODUCTGROUP[1].Amount.ToString("#,0"));
		}
		else
		{
			_goAP.SetActive(false);
			_goGold.SetActive(true);
			_lblCount1.text = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(102347)
						, _shopPackageData.StructPRODUCTGROUP[0].Amount.ToString("#,0"));
			_lblCount2.text = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(102347)
						, _shopPackageData.StructPRODUCTGROUP[1].Amount.ToString("#,0"));
		}

		// The warning object is shown only when the UI language is Korean.
		_goWarning.SetActive(Singleton<LocalizeMgr>.Inst.LocalizeLanguage == SystemLanguage.Korean);
		return true;
	}

	void OnDestroy()
	{
		// Drops the serialized references when the popup is destroyed.
		for (var i = 0; i < _textures.Length; ++i)
			_textures[i] = null;
		_lblProductName = null;
		_lblNoticeMsg1 = null;
		_lblNoticeMsg2 = null;
		_goAP = null;
		_goGold = null;
		_lblCount1 = null;
		_lblCount2 = null;
		_goWarning = null;
	}

	public override void OnClick_Exit()
	{
		// The popup closes only if the user answers YES in onConfirmClose.
		ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox(102404, MODAL_TYPE.YESNO, onConfirmClose, false);
	}

	void onConfirmClose(MSGBOX_RESULT result)
	{
		if (result != MSGBOX_RESULT.YES) return;
		base.OnClick_Exit();
	}

	public void OnClick_BuyItem()
	{
		UnityEngine.Debug.Log("##[info] UIPopupShopSpecialPopup - OnClick_BuyItem");
		if (_isProcessingPurchase) return;
		_isProcessingPurchase = true;

		// A full inventory stops the purchase before the store is contacted.
		if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().CheckInventoryFull())
		{
			_isProcessingPurchase = false;
			return;
		}

		// Only cash-priced entries start a store purchase; other currencies do nothing here.
		if (_shopData.Currency == CURRENCY.CASH)
		{
			string productID = Singleton<DataMgr>.Inst.GetProductID(_shopData.PriceValue);
			if (System.String.IsNullOrEmpty(productID))
			{
				UnityEngine.Debug.LogWarning("##[Warning] GetProductID => System.String.IsNullOrEmpty(productID)");
				_isProcessingPurchase = false;
				return;
			}

			// The throbber stays up until a callback path hides it.
			Singleton<UIThrobber>.Inst.ShowThrobber(string.Empty);
			ImmortalMonoBehaviourSingleton<HiveMgr>.Inst.Inapp_Purchase(productID, 1, onInappPurchaseCallback);
		}
	}

	void onInappPurchaseCallback(C2SModule.Parameter arg, C2SModule.Error err)
	{
		UnityEngine.Debug.Log("##[info] Inapp.Purchase - callback");

		// A store error finishes the transaction as failed and lets the user try again.
		if (err != null && err.code != C2SModule.Error.Code.NONE)
		{
			UnityEngine.Debug.Log("##[info] Failed to purchase shop item !!! : errcode : " + err.code.ToString());
			Singleton<UIThrobber>.Inst.HideThrobber();
			ImmortalMonoBehaviourSingleton<HiveMgr>.Inst.Inapp_Finish(false);
			_isProcessingPurchase = false;
			return;
		}

		if (arg == null || arg.ContainsKey("pid") == false)
			return;

		// The receipt goes into the shared static InAppProductList.Proudctreceipt, which is then
		// passed whole to the server call.
		InAppProductList.Proudctreceipt.PID = arg["pid"] as string;
		InAppProductList.Proudctreceipt.Quantity = 1;
		Dictionary<string, object> receipt = arg["receipt"] as Dictionary<string, object>;
		InAppProductList.Proudctreceipt.ReceiptData = (string)receipt["GOOGLEPLAY_RECEIPT"];
		InAppProductList.Proudctreceipt.Signature = (string)receipt["GOOGLEPLAY_SIGNATURE"];

		UnityEngine.Debug.Log("##[info] InAppProductList.Proudctreceipt.PID : " + InAppProductList.Proudctreceipt.PID);
		UnityEngine.Debug.Log("##[info] InAppProductList.Proudctreceipt.Quantity : " + InAppProductList.Proudctreceipt.Quantity);
		// Logs only whether the receipt and signature are present, never their contents.
		UnityEngine.Debug.Log("##[info] InAppProductList.Proudctreceipt.ReceiptData : " + (string.IsNullOrEmpty(InAppProductList.Proudctreceipt.ReceiptData) ? "(empty)" : "(hidden)"));
		UnityEngine.Debug.Log("##[info] InAppProductList.Proudctreceipt.Signature : " + (string.IsNullOrEmpty(InAppProductList.Proudctreceipt.Signature) ? "(empty)" : "(hidden)"));

		string strProductID = string.Empty;
		float fPrice = 0.0f;
		// Resolves the product ID and price for the PID through the ref arguments.
		InAppProductList.GetPriceInfo(InAppProductList.Proudctreceipt.PID, ref strProductID, ref fPrice);

		Res_Shop_BuyPackageItem_Money resShopBuyPackageItemMoney =
				NetModule.Shop_BuyPackageItem_Money(_shopData.Index, InAppProductList.Proudctreceipt, 
					InAppProductList.Proudctreceipt.Signature, strProductID, fPrice);
		// A null response is treated as a lost connection.
		if (resShopBuyPackageItemMoney == null)
		{
			Singleton<UIThrobber>.Inst.HideThrobber();
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
			return;
		}

		// 서버 에러 처리.
		if (resShopBuyPackageItemMoney.mResult != 0)
		{
			// A nonzero mResult is a server error code, shown to the user as is.
			Singleton<UIThrobber>.Inst.HideThrobber();
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(resShopBuyPackageItemMoney.mResult);
			return;
		}
		
		_firstInAppPurchase = resShopBuyPackageItemMoney.mFirstInAppPurchase;

		Singleton<UIThrobber>.Inst.HideThrobber();
		// The store transaction is marked successful only after the server has accepted the
		// receipt.
		ImmortalMonoBehaviourSingleton<HiveMgr>.Inst.Inapp_Finish(true);
		ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox(string.Format(Singleton<DataMgr>.Inst.GetStringNameData(102317), _lblProductName.text), MODAL_TYPE.OK, onConfirmMsgBox, false);

		// Adds the mail delivered by the purchase to the unread count and refreshes the top-menu
		// badge.
		LobbyInfo.General_CityInfo.mNonReadPostCnt += resShopBuyPackageItemMoney.mAddPostCount;
		MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPage("UICityTopMenu", "onSetPostBadge", LobbyInfo.General_CityInfo.mNonReadPostCnt);
	}

	void onConfirmMsgBox(MSGBOX_RESULT result)
	{
		// Invoke finds the method by name, so the string must match delayedCloseWindow.
		base.Invoke("delayedCloseWindow", 1f);
	}

	void delayedCloseWindow()
	{
		base.OnClick_Exit();
		// The first-purchase screen opens after this popup has closed.
		if (_firstInAppPurchase == 1)
		{
			MonoBehaviourSingleton<LobbyMgr>.Inst.ShowFirstInAppPurchase();
		}
	}

	#region UTIL_RELATED
	public void OnClick_Link()
	{
		// Opens the address held in description string 102318.
		Application.OpenURL(Singleton<DataMgr>.Inst.GetStringDescData(102318));
	}
	#endregion // UTIL_RELATED
}
