/*
 * Shows one item of the wandering merchant's stock and handles buying it. Init shows the gold or
 * ruby price and draws the item from its data entry. A click checks for a full inventory, a
 * purchase already running, or an item already sold. It then maps the money type to a currency and
 * opens a confirm box. On confirmation the balance is checked, the server performs the purchase,
 * and the new items are added. The row is then drawn as sold.
 */
using UnityEngine;
using masquerade_netmodule;

public class UIScrollWanderMerchantItem : UIScrollListBase {
	public UILabel			ItemCount;
	public UILabel			ItemName;
	public GameObject		GrpGold;
	public UILabel 			CostGold;
	public GameObject		GrpRuby;
	public UILabel			CostRuby;
	public UISprite			SoldImage;
	public UISprite 		GameIcon;
	public UISprite			StarGrade;

	private GameObject		_parent;
	private ShopItem		_shopItem		= null;
	/// <summary>
	/// Chosen at click time and read by the confirm callback, which has no other link to the price
	/// currency.
	/// </summary>
	private CURRENCY		_currency		= CURRENCY.NONE;
	private	bool			_isBuyingProcess = false;

	private void OnDestroy(){
		ItemCount = null;
		ItemName = null;
		GrpGold = null;
		CostGold = null;
		GrpRuby = null;
		CostRuby = null;
		SoldImage = null;
		GameIcon = null;
		StarGrade = null;
		_parent = null;
		_shopItem = null;
	}

	public void Init(GameObject parent, ShopItem shopItem)
	{
		_parent		= parent;
		_shopItem   = shopItem;

		// Money types other than ruby or gold leave both price groups in whatever state they had.
		if (_shopItem.mMoneyType		== (int)Shop.SHOP_MONEY.RUBY) {
			GrpGold.SetActive (false);
			GrpRuby.SetActive (true);

			CostRuby.text = _shopItem.mPrice.ToString ("#,0");
		}
		else if (_shopItem.mMoneyType	== (int)Shop.SHOP_MONEY.GOLD) {
			GrpGold.SetActive (true);
			GrpRuby.SetActive (false);

			CostGold.text = _shopItem.mPrice.ToString ("#,0");
		}

		updateItemInfo ();
	}

	private void updateItemInfo()
	{
		ItemBaseData data = Singleton<DataMgr>.Inst.GetItemData (_shopItem.mItemID);

		GameUIMgr.Inst.SetItemIcon (data.AtlasName, data.ResourceName, ref GameIcon);
		GameUIMgr.Inst.SetImageStarGrade (data.ItemType, data.StarLevel, ref StarGrade);
		ItemName.text = Singleton<DataMgr>.Inst.GetItemName (_shopItem.mItemID);

		// The count label appears only for stacks larger than one.
		NGUITools.SetActive (ItemCount.gameObject, _shopItem.mItemCount > 1);
		ItemCount.text = _shopItem.mItemCount.ToString ("#,0");
		SoldImage.gameObject.SetActive (!isPurchase ());
	}

	private bool isPurchase()
	{
		// A row is buyable only while both count and price are positive, and a completed purchase
		// sets the count to 0.
		return _shopItem.mItemCount > 0 && _shopItem.mPrice > 0;
	}

	#region UI_EVENT
	public void OnClick_Item()
	{
		// A full inventory stops the purchase silently here.
		if (GameMgr.Inst.UserInfo.GetItemMgr ().CheckInventoryFull ())
			return;

		if (_isBuyingProcess) return;

		if (!isPurchase ()) return;

		// Reset first so an unmapped money type is caught below instead of reusing the previous
		// click's currency.
		_currency = CURRENCY.NONE;
		switch (_shopItem.mMoneyType) {
		case (int)Shop.SHOP_MONEY.RUBY:	_currency = CURRENCY.RUBY;	 break;
		case (int)Shop.SHOP_MONEY.GOLD:	_currency = CURRENCY.GOLD;	 break;
		case (int)Shop.SHOP_MONEY.FRIENDSHIPPOINT: _currency = CURRENCY.FRIENDSHIPPOINT;	break;
		}

		if (_currency == CURRENCY.NONE) {
			Debug.LogWarning ("##[Warning]## Currency is none in wandershop!!");
			return;
		}

		GameUIMgr.Inst.ShowMsgBoxBuyItem (_currency
			, Singleton<DataMgr>.Inst.GetItemName (_shopItem.mItemID)
			, _shopItem.mPrice
			, onConfirmBuyItem);
	}

	private void onConfirmBuyItem(MSGBOX_RESULT result)
	{
		if (result == MSGBOX_RESULT.NO)
			return;

		// Ruby and gold are checked locally against the price, while friendship points are left to
		// the server.
		switch (_currency) {
		case CURRENCY.RUBY: {
				if (GameMgr.Inst.UserInfo.Ruby < _shopItem.mPrice) { 
					GameUIMgr.Inst.ShowMsgBoxRubyInSufficient ();
					return;
				}
				break;
			}
		case CURRENCY.GOLD: {
				if (GameMgr.Inst.UserInfo.Gold < _shopItem.mPrice){
					GameUIMgr.Inst.ShowMsgBoxGoldInSufficient ();
					return;
				}
				break;
			}
		case CURRENCY.FRIENDSHIPPOINT:
			break;
		}

		_isBuyingProcess = true;
		Res_WanderShop_BuyItem res = NetModule.WanderShop_BuyItem (_shopItem.mSlotID);

		if (res == null) {
			GameUIMgr.Inst.ShowAlertDisconnectedMsgbox ();
			_isBuyingProcess = false;
			return;
		}

		if (res.mResult != 0) {
			GameUIMgr.Inst.ShowServerErrorMessageBox (res.mResult);	
			_isBuyingProcess = false;
			return;
		}
		// The server reports which currency it charged, and only that balance is overwritten.
		switch (res.mMoneyType) {
		case (int)Shop.SHOP_MONEY.RUBY:			GameMgr.Inst.UserInfo.Ruby = res.mRemainMoney;			break;
		case (int)Shop.SHOP_MONEY.GOLD:			GameMgr.Inst.UserInfo.Gold = res.mRemainMoney;			break;
		case (int)Shop.SHOP_MONEY.FRIENDSHIPPOINT:	GameMgr.Inst.UserInfo.FriendPoint = res.mRemainMoney;	break;
		}

 		GameMgr.Inst.UserInfo.GetItemMgr().AddListItem(res.mItemVersion, res.mListAddItem_Equip, res.mListAddItem, res.mNewMask);

		// Zeroing the count makes isPurchase false, so the redraw shows the sold image and later
		// clicks are ignored.
		_shopItem.mItemCount = 0;
		updateItemInfo();

		_isBuyingProcess = false;
	}
	#endregion
}
