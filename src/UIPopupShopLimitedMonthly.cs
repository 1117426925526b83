/*
 * Offers the cash package for the current month and handles its in-app purchase. Init derives the
 * shop ID from a serialized base plus the month, and fails unless the city's shop list, the shop
 * data and its package data all have it. Buying starts the store purchase; the callback sends the
 * receipt to the server, updates the post badge and closes the popup a second after the message is
 * confirmed.
 */
using System;
using System.Collections.Generic;
using masquerade;
using UnityEngine;

public class UIPopupShopLimitedMonthly : BasePopup
{
	/// <summary>
	/// Base ID; Init adds the month, so a base of 100 becomes 107 in July.
	/// </summary>
	[SerializeField]
	private int _shopIDMonthly;

	[SerializeField]
	private UILabel _lblProductName;

	[SerializeField]
	private UILabel _lblNoticeMsg1;

	[SerializeField]
	private UILabel _lblNoticeMsg2;

	[SerializeField]
	private UILabel[] _lblNames;

	[SerializeField]
	private GameObject _goWarning;

	private ShopData _shopData;

	private ShopPackageData _shopPackageData;

	private bool _isProcessingPurchase;

	private byte _firstInAppPurchase;

	public override bool Init(params object[] paramList)
	{
		base.Init(paramList);
		_isFakePage = false;
		_isShowBackImage = false;
		// The two-digit month string, such as "07", parses to 1 through 12.
		int num = int.Parse(DateTime.Now.ToString("MM"));
		_shopIDMonthly += num;
		// The shop must appear in the city's shop list or the popup fails to open.
		if (LobbyInfo.General_CityInfo.mListShopID.FindIndex((int dataid) => dataid == _shopIDMonthly) == -1)
		{
			return false;
		}
		_shopData = Singleton<DataMgr>.Inst.GetShopData(_shopIDMonthly);
		if (_shopData == null)
		{
			return false;
		}
		_shopPackageData = Singleton<DataMgr>.Inst.GetShopPackageData(_shopData.Index_Min);
		if (_shopPackageData == null)
		{
			return false;
		}
		_lblProductName.text = Singleton<DataMgr>.Inst.GetStringNameData(_shopData.Index);
		_lblNoticeMsg1.text = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(_shopData.NoticeStringIndex), Singleton<DataMgr>.Inst.GetCashData(_shopData.PriceValue));
		_lblNoticeMsg2.text = Singleton<DataMgr>.Inst.GetStringDescData(_shopData.NoticeStringIndex);
		// Each product group fills the label at the same index, so _lblNames needs at least as
		// many entries as groups.
		for (int i = 0; i < _shopPackageData.StructPRODUCTGROUP.Length; i++)
		{
			switch (_shopPackageData.StructPRODUCTGROUP[i].ProductType)
			{
			case PRODUCTTYPE.RUBY:
				_lblNames[i].text = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(102348), _shopPackageData.StructPRODUCTGROUP[i].Amount.ToString("#,0"));
				break;
			case PRODUCTTYPE.GOLD:
				_lblNames[i].text = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(102347), _shopPackageData.StructPRODUCTGROUP[i].Amount.ToString("#,0"));
				break;
			case PRODUCTTYPE.ACTIONPOINT:
				_lblNames[i].text = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(102346), _shopPackageData.StructPRODUCTGROUP[i].Amount.ToString("#,0"));
				break;
			default:
				// Other products show name, " x" and amount, such as "Name x1,000".
				_lblNames[i].text = Text.Str(Singleton<DataMgr>.Inst.GetStringNameData(_shopPackageData.StructPRODUCTGROUP[i].Index), " x", _shopPackageData.StructPRODUCTGROUP[i].Amount.ToString("#,0"));
				break;
			}
		}
		// The warning shows only when the localized language is Korean.
		_goWarning.SetActive(Singleton<LocalizeMgr>.Inst.LocalizeLanguage == SystemLanguage.Korean);
		return true;
	}

	public override void OnClick_Exit()
	{
		// Closing asks yes or no, and onConfirm closes only on YES.
		ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox(102404, MODAL_TYPE.YESNO, onConfirm);
	}

	private void onConfirm(MSGBOX_RESULT result)
	{
		if (result == MSGBOX_RESULT.YES)
		{
			base.OnClick_Exit();
		}
	}

	public void OnClick_Link()
	{
		Application.OpenURL(Singleton<DataMgr>.Inst.GetStringDescData(102318));
	}

	/// <summary>
	/// The guard is cleared on the inventory-full and missing-product returns.
	/// </summary>
	public void OnClick_BuyItem()
	{
		if (_isProcessingPurchase)
		{
			return;
		}
		_isProcessingPurchase = true;
		if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().CheckInventoryFull())
		{
			_isProcessingPurchase = false;
			return;
		}
		if (_shopData.Currency == CURRENCY.CASH)
		{
			string productID = Singleton<DataMgr>.Inst.GetProductID(_shopData.PriceValue);
			if (string.IsNullOrEmpty(productID))
			{
				_isProcessingPurchase = false;
			}
			else
			{
				Singleton<UIThrobber>.Inst.ShowThrobber(string.Empty);
				ImmortalMonoBehaviourSingleton<HiveMgr>.Inst.Inapp_Purchase(productID, 1, onInappPurchaseCallback);
			}
		}
	}

	private void onInappPurchaseCallback(C2SModule.Parameter arg, C2SModule.Error err)
	{
		Debug.Log("##[info] Inapp.Purchase - callback");
		// A nonzero error hides the throbber, finishes the purchase as failed and releases the
		// guard.
		if (err != null && err.code != 0)
		{
			Debug.Log("##[info] Failed to purchase shop item !!! : errcode : " + err.code);
			Singleton<UIThrobber>.Inst.HideThrobber();
			ImmortalMonoBehaviourSingleton<HiveMgr>.Inst.Inapp_Finish(isPurchaseSuccess: false);
			_isProcessingPurchase = false;
		}
		else
		{
			// A callback without a pid is ignored.
			if (arg == null || !arg.ContainsKey("pid"))
			{
				return;
			}
			InAppProductList.Proudctreceipt.PID = arg["pid"] as string;
			InAppProductList.Proudctreceipt.Quantity = 1;
			// Receipt and signature strings from the receipt dictionary go into the shared
			// receipt, and the product's region and price are sent with it.
			Dictionary<string, object> dictionary = arg["receipt"] as Dictionary<string, object>;
			InAppProductList.Proudctreceipt.ReceiptData = (string)dictionary["GOOGLEPLAY_RECEIPT"];
			InAppProductList.Proudctreceipt.Signature = (string)dictionary["GOOGLEPLAY_SIGNATURE"];
			Debug.Log("##[info] InAppProductList.Proudctreceipt.PID : " + InAppProductList.Proudctreceipt.PID);
			Debug.Log("##[info] InAppProductList.Proudctreceipt.Quantity : " + InAppProductList.Proudctreceipt.Quantity);
			string regionCode = string.Empty;
			float PurchasePriceMicros = 0f;
			InAppProductList.GetPriceInfo(InAppProductList.Proudctreceipt.PID, ref regionCode, ref PurchasePriceMicros);
			masquerade_netmodule.Res_Shop_BuyPackageItem_Money val = NetModule.Shop_BuyPackageItem_Money(_shopIDMonthly, InAppProductList.Proudctreceipt, InAppProductList.Proudctreceipt.Signature, regionCode, PurchasePriceMicros);
			if (val == null)
			{
				Singleton<UIThrobber>.Inst.HideThrobber();
				ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
			}
			else if (val.mResult != 0)
			{
				Singleton<UIThrobber>.Inst.HideThrobber();
				ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(val.mResult);
			}
			else
			{
				// On success the first-purchase flag is kept for delayedCloseWindow, unread posts
				// grow by the added count and the purchase finishes as successful.
				_firstInAppPurchase = val.mFirstInAppPurchase;
				ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox(string.Format(Singleton<DataMgr>.Inst.GetStringNameData(102317), Singleton<DataMgr>.Inst.GetStringNameData(_shopIDMonthly)), MODAL_TYPE.OK, onConfirmMsgBox);
				LobbyInfo.General_CityInfo.mNonReadPostCnt += val.mAddPostCount;
				MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPage("UICityTopMenu", "onSetPostBadge", LobbyInfo.General_CityInfo.mNonReadPostCnt);
				Singleton<UIThrobber>.Inst.HideThrobber();
				ImmortalMonoBehaviourSingleton<HiveMgr>.Inst.Inapp_Finish(isPurchaseSuccess: true);
			}
		}
	}

	private void onConfirmMsgBox(MSGBOX_RESULT result)
	{
		// Invoke finds the method by name, so renaming delayedCloseWindow breaks the close.
		Invoke("delayedCloseWindow", 1f);
	}

	/// <summary>
	/// Closes, then shows the first-purchase popup when the server flag was 1.
	/// </summary>
	private void delayedCloseWindow()
	{
		base.OnClick_Exit();
		if (_firstInAppPurchase == 1)
		{
			MonoBehaviourSingleton<LobbyMgr>.Inst.ShowFirstInAppPurchase();
		}
	}
}
