using UnityEngine;
using masquerade_netmodule;

/// <summary>
/// One product row of the shop: icon, name, price in its currency (the list price struck out when
/// discounted) and, for limited items, how many can still be bought. A tap buys a cash row through
/// the store; any other after the buy box's yes: a random box through the draw's popup, the rest at once.
/// </summary>
public class UIShopAwesomeItemInfo : UIScrollListBase
{
	[SerializeField] private UISprite _sprIcon = null;
	[SerializeField] private UILabel _lblName = null;
	[SerializeField] private UISprite _sprCurrency = null;
	[SerializeField] private UILabel _lblPrice = null;
	[SerializeField] private UILabel _lblOriginalPrice = null;
	[SerializeField] private UILabel _lblStock = null;

	private GameObject _parent = null;
	private ShopItem_Client _shopItem = null;
	private bool _isBuyingProcess = false;
	private Res_Shop_BuyGachaItem _res_Shop_BuyGachaItem = null;

	public bool Init(GameObject parent, ShopItem_Client shopItem)
	{
		// A row without shop data is rejected and its fields are left unchanged.
		if (shopItem == null || shopItem.Data == null)
		{
			return false;
		}

		_parent = parent;
		_shopItem = shopItem;
		ShopData data = shopItem.Data;

		// Each widget is optional; a widget that is not assigned is skipped.
		if (_sprIcon != null)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetItemIcon(data.AtlasName, data.ResourceName, ref _sprIcon);
		}
		if (_lblName != null)
		{
			_lblName.text = Singleton<DataMgr>.Inst.GetStringNameData(data.StringIndex);
		}
		if (_sprCurrency != null)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetIconByCurrency(data.Currency, ref _sprCurrency);
		}
		if (_lblPrice != null)
		{
			_lblPrice.text = shopItem.RealPrice.ToString("#,0");
		}
		if (_lblOriginalPrice != null)
		{
			// The struck-out list price shows only when it is above the real price, for example
			// 1,000 over 800.
			_lblOriginalPrice.gameObject.SetActive(shopItem.OriginalPrice > shopItem.RealPrice);
			_lblOriginalPrice.text = shopItem.OriginalPrice.ToString("#,0");
		}
		if (_lblStock != null)
		{
			// Stock shows only for limited rows, as buyable count over maximum, for example "3/5".
			_lblStock.gameObject.SetActive(shopItem.mMaxStockCnt > 0);
			_lblStock.text = Text.Str(shopItem.mBuyCanCnt, "/", shopItem.mMaxStockCnt);
		}
		return true;
	}

	private bool isGacha()
	{
		return _shopItem.Data.SellingType == SELLINGTYPE.RANDOMBOX || _shopItem.Data.SellingType == SELLINGTYPE.FREERANDOMBOX;
	}

	public void OnClick_Item()
	{
		// _isBuyingProcess blocks a second tap while a buy is running. For cash it stays set until
		// the store callback clears it.
		if (_shopItem == null || _isBuyingProcess)
			return;

		if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().CheckInventoryFull())
			return;

		// A limited row that is sold out takes no tap.
		if (_shopItem.mMaxStockCnt > 0 && _shopItem.mBuyCanCnt <= 0)
			return;

		// Cash rows go straight to the store and skip both the balance check and the buy box.
		if (_shopItem.Data.Currency == CURRENCY.CASH)
		{
			buyCashItem();
			return;
		}

		if (!GlobalFunction.CheckGoodsInSufficient(_shopItem.Data.Currency, _shopItem.RealPrice))
			return;

		ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMsgBoxBuyItem(_shopItem.Data.Currency
			, Singleton<DataMgr>.Inst.GetStringNameData(_shopItem.Data.StringIndex)
			, _shopItem.RealPrice
			, onConfirmBuyItem);
	}

	private void onConfirmBuyItem(MSGBOX_RESULT result)
	{
		// Only NO cancels; any other result goes on to buy.
		if (result == MSGBOX_RESULT.NO)
			return;

		if (isGacha())
			buyGachaItem();
		else
			buyPackageItem();
	}

	private void buyPackageItem()
	{
		// The request returns its reply directly, so the flag covers only the call itself.
		_isBuyingProcess = true;
		Res_Shop_BuyPackageItem res = NetModule.Shop_BuyPackageItem(_shopItem.Data.Index, _shopItem.MoneyType, _shopItem.RealPrice);
		_isBuyingProcess = false;
		if (res == null)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
			return;
		}
		if (res.mResult != 0)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(res.mResult);
			return;
		}

		global::UserInfo userInfo = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo;
		// Balances are overwritten with the server's remaining values, not adjusted locally.
		userInfo.Ruby = res.mRemainRuby;
		userInfo.Gold = res.mRemainGold;
		userInfo.FriendPoint = res.mRemainFP;
		userInfo.Topaz = res.mRemainTopaz;
		userInfo.Stamina = res.mRemainStamina;
		// A package buy adds no new masks, so an empty list is passed.
		userInfo.GetItemMgr().AddListItem(res.mItemVersion, res.mListAddItem_Equip, res.mListAddItem, new System.Collections.Generic.List<int>());

		// A limited row counts down; the shop hands the new count to its rows of that kind.
		if (_shopItem.mMaxStockCnt > 0)
		{
			// The server sends no count back for this buy, so the local count is lowered only
			// after a successful reply.
			_shopItem.mBuyCanCnt--;
			if (_parent != null)
				_parent.SendMessage("updateBuyCanCount", _shopItem, SendMessageOptions.DontRequireReceiver);
		}
	}

	private void buyCashItem()
	{
		// When no product ID is mapped to the price value, nothing is bought and the row stays
		// unlocked.
		string productId = Singleton<DataMgr>.Inst.GetProductID(_shopItem.Data.PriceValue);
		if (string.IsNullOrEmpty(productId))
			return;
		_isBuyingProcess = true;
		Singleton<UIThrobber>.Inst.ShowThrobber(string.Empty);
		ImmortalMonoBehaviourSingleton<HiveMgr>.Inst.Inapp_Purchase(productId, 1, onInappPurchaseCallback);
	}

	/// <summary>
	/// The store's answer: a paid purchase's receipt goes to the server, and the store transaction
	/// is finished only after the server took it; then the row takes the server's counts.
	/// </summary>
	private void onInappPurchaseCallback(C2SModule.Parameter arg, C2SModule.Error err)
	{
		Singleton<UIThrobber>.Inst.HideThrobber();
		if (err != null && err.code != C2SModule.Error.Code.NONE)
		{
			Debug.Log("##[info] Failed to purchase shop item !!! : errcode : " + err.code);
			ImmortalMonoBehaviourSingleton<HiveMgr>.Inst.Inapp_Finish(false);
			_isBuyingProcess = false;
			return;
		}
		if (arg == null || !arg.ContainsKey("pid"))
			return;

		InAppProductList.Proudctreceipt.PID = arg["pid"] as string;
		InAppProductList.Proudctreceipt.Quantity = 1;
		// The data and signature are taken from the receipt dictionary under fixed keys. A missing
		// key throws.
		System.Collections.Generic.Dictionary<string, object> receipt = arg["receipt"] as System.Collections.Generic.Dictionary<string, object>;
		InAppProductList.Proudctreceipt.ReceiptData = (string)receipt["GOOGLEPLAY_RECEIPT"];
		InAppProductList.Proudctreceipt.Signature = (string)receipt["GOOGLEPLAY_SIGNATURE"];
		string localPrice = string.Empty;
		float microPrice = 0f;
		// The local price string and micro price filled here go to the server along with the
		// receipt.
		InAppProductList.GetPriceInfo(InAppProductList.Proudctreceipt.PID, ref localPrice, ref microPrice);

		Res_Shop_BuyPackageItem_Money res = NetModule.Shop_BuyPackageItem_Money(_shopItem.Data.Index, InAppProductList.Proudctreceipt, InAppProductList.Proudctreceipt.Signature, localPrice, microPrice);
		_isBuyingProcess = false;
		// After a null or failed reply, Inapp_Finish is not called and the store transaction stays
		// open.
		if (res == null)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
			return;
		}
		if (res.mResult != 0)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(res.mResult);
			return;
		}
		ImmortalMonoBehaviourSingleton<HiveMgr>.Inst.Inapp_Finish(true);
		ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox(string.Format(Singleton<DataMgr>.Inst.GetStringNameData(102317), Singleton<DataMgr>.Inst.GetStringNameData(_shopItem.Data.StringIndex)), MODAL_TYPE.OK);
		LobbyInfo.General_CityInfo.mNonReadPostCnt += res.mAddPostCount;
		MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPage("UICityTopMenu", "onSetPostBadge", LobbyInfo.General_CityInfo.mNonReadPostCnt);

		// The server's counts replace the local ones, unlike the package path, which counts down
		// by itself.
		_shopItem.mMaxStockCnt = res.mMaxBuyCount;
		_shopItem.mBuyCanCnt = res.mBuyCanCount;
		if (_parent != null)
			_parent.SendMessage("updateBuyCanCount", _shopItem, SendMessageOptions.DontRequireReceiver);
	}

	private void buyGachaItem()
	{
		// A failed first draw opens no popup.
		if (requestBuyGachaItem(_shopItem.RealPrice) == null)
			return;

		// The first draw's reply goes to the popup; every repeat goes through
		// CallbackRequestBuyItem.
		MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupShopGachaItemOpen", gameObject, true, _shopItem.Data, _shopItem.RealPrice, _res_Shop_BuyGachaItem, false);
		UIPopupShopGachaItemOpen popup = MonoBehaviourSingleton<LobbyMgr>.Inst.GetUIPopupBy("UIPopupShopGachaItemOpen") as UIPopupShopGachaItemOpen;
		if (popup != null)
			popup.CallbackRequestBuyItem = requestBuyGachaItem;
	}

	/// <summary>
	/// One draw of the row for the given price; the draw's popup calls it again for a repeat. The
	/// drawn items are the inventory's once the popup has shown them (onResultBuyGachaItem).
	/// </summary>
	private Res_Shop_BuyGachaItem requestBuyGachaItem(int price)
	{
		_isBuyingProcess = true;
		Res_Shop_BuyGachaItem res = NetModule.Shop_BuyGachaItem(_shopItem.Data.Index, 1, _shopItem.MoneyType, price);
		_isBuyingProcess = false;
		if (res == null)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
			return null;
		}
		if (res.mResult != 0)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(res.mResult);
			return null;
		}

		global::UserInfo userInfo = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo;
		userInfo.Ruby = res.mRemainRuby;
		userInfo.Gold = res.mRemainGold;
		userInfo.FriendPoint = res.mRemainFP;
		userInfo.Topaz = res.mRemainTopaz;
		userInfo.Stamina = res.mRemainStamina;
		_shopItem.RemainFreeTime = res.mRemainFreeTime;
		// Each draw replaces the stored reply, so a reply's items must be added through
		// onResultBuyGachaItem before the next draw is made.
		_res_Shop_BuyGachaItem = res;
		return res;
	}

	private void onResultBuyGachaItem()
	{
		if (_res_Shop_BuyGachaItem == null)
			return;

		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().AddListItem(_res_Shop_BuyGachaItem.mItemVersion, _res_Shop_BuyGachaItem.mListAddItem_Equip, _res_Shop_BuyGachaItem.mListAddItem, _res_Shop_BuyGachaItem.mNewMask);
		// Cleared so that a second call adds nothing twice.
		_res_Shop_BuyGachaItem = null;
	}
}
