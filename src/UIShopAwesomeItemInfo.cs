using UnityEngine;

/// <summary>
/// One product row of the shop: icon, name, price in its currency (the list price struck out when
/// discounted) and, for limited items, how many can still be bought.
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
}
