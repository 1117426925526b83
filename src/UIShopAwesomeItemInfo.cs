using UnityEngine;
using masquerade_netmodule;

/// <summary>
/// One product row of the shop: icon, name, price in its currency (the list price struck out when
/// discounted) and, for limited items, how many can still be bought. A tap buys it after the
/// buy box's yes: a random box through the draw's popup, any other row at once.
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
		if (shopItem == null || shopItem.Data == null)
		{
			return false;
		}

		_parent = parent;
		_shopItem = shopItem;
		ShopData data = shopItem.Data;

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
			_lblOriginalPrice.gameObject.SetActive(shopItem.OriginalPrice > shopItem.RealPrice);
			_lblOriginalPrice.text = shopItem.OriginalPrice.ToString("#,0");
		}
		if (_lblStock != null)
		{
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
		// A cash row is bought through the store, which this tap doesn't start.
		if (_shopItem == null || _isBuyingProcess || _shopItem.Data.Currency == CURRENCY.CASH)
			return;

		if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().CheckInventoryFull())
			return;

		// A limited row that is sold out takes no tap.
		if (_shopItem.mMaxStockCnt > 0 && _shopItem.mBuyCanCnt <= 0)
			return;

		if (!GlobalFunction.CheckGoodsInSufficient(_shopItem.Data.Currency, _shopItem.RealPrice))
			return;

		ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMsgBoxBuyItem(_shopItem.Data.Currency
			, Singleton<DataMgr>.Inst.GetStringNameData(_shopItem.Data.StringIndex)
			, _shopItem.RealPrice
			, onConfirmBuyItem);
	}

	private void onConfirmBuyItem(MSGBOX_RESULT result)
	{
		if (result == MSGBOX_RESULT.NO)
			return;

		if (isGacha())
			buyGachaItem();
		else
			buyPackageItem();
	}

	private void buyPackageItem()
	{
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
		userInfo.Ruby = res.mRemainRuby;
		userInfo.Gold = res.mRemainGold;
		userInfo.FriendPoint = res.mRemainFP;
		userInfo.Topaz = res.mRemainTopaz;
		userInfo.Stamina = res.mRemainStamina;
		userInfo.GetItemMgr().AddListItem(res.mItemVersion, res.mListAddItem_Equip, res.mListAddItem, new System.Collections.Generic.List<int>());

		// A limited row counts down; the shop hands the new count to its rows of that kind.
		if (_shopItem.mMaxStockCnt > 0)
		{
			_shopItem.mBuyCanCnt--;
			if (_parent != null)
				_parent.SendMessage("updateBuyCanCount", _shopItem, SendMessageOptions.DontRequireReceiver);
		}
	}

	private void buyGachaItem()
	{
		if (requestBuyGachaItem(_shopItem.RealPrice) == null)
			return;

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
		_res_Shop_BuyGachaItem = res;
		return res;
	}

	private void onResultBuyGachaItem()
	{
		if (_res_Shop_BuyGachaItem == null)
			return;

		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().AddListItem(_res_Shop_BuyGachaItem.mItemVersion, _res_Shop_BuyGachaItem.mListAddItem_Equip, _res_Shop_BuyGachaItem.mListAddItem, _res_Shop_BuyGachaItem.mNewMask);
		_res_Shop_BuyGachaItem = null;
	}
}
