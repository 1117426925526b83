/*
 * Plays the reveal of items drawn from a shop gacha and lets the player open them, buy the same
 * draw again or close. Init reads positional parameters, builds the slot list through refreshUI,
 * binds each slot to one server result and starts a one-box or many-box animation whose end
 * callback unlocks input. Slots count down _boxCount through onOpenGachaItem and shift pending
 * ticket scraps, and the after-open buttons appear when no box is left. Event draws must claim
 * their non-ticket items through the server before the popup closes or buys again.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using masquerade;
using masquerade_netmodule;

/// <summary>
/// 상점에서 뽑기할 때 공개연출을 보여주는 UI
/// </summary>
public class UIPopupShopGachaItemOpen : BasePopup
{
	[SerializeField]
	private GameObject _grpGachaItemOne;

	[SerializeField]
	private GameObject _grpGachaItemMany;

	[SerializeField]
	private GameObject _grpGachaItemManyBase;

	[SerializeField]
	private GameObject _grpGachaItemManyNormal;

	[SerializeField]
	private GameObject _grpGachaItemManySpecial;

	[SerializeField]
	private GameObject _grpBefore;

	[SerializeField]
	private GameObject _goMessage;

	[SerializeField]
	private GameObject _grpAfter;

	[SerializeField]
	private GameObject _grpTicket;

	[SerializeField]
	private UILabel _lblTicketScrapCount;

	[SerializeField]
	private UISprite _sprMoneyType;

	[SerializeField]
	private UILabel _lblCostBuyRepeat;

	[SerializeField]
	private GameObject _goBuyRepeat;

	[SerializeField]
	private GameObject _goOpenAtOnce;

	[SerializeField]
	private GameObject _goInventory;

	[SerializeField]
	private GameObject _goRemainMoney;

	[SerializeField]
	private UISprite _sprRemainMoneyType;

	[SerializeField]
	private UILabel _lblRemainMoneyType;

	/// <summary>
	/// Seconds waited after each reveal in processOpenEffect.
	/// </summary>
	[SerializeField]
	private float _effectTerm = 0.5f;

	[SerializeField]
	private UIAnimEffContainer _animEffContainerOne;

	[SerializeField]
	private UIAnimEffContainer _animEffContainerMany;

	/// <summary>
	/// Chooses between the normal and event flows in Init, OnClick_Buy_Repeat and OnClick_Confirm.
	/// </summary>
	private bool _normalGacha = true;

	/// <summary>
	/// When true, the after-open group hides the repeat buy, remaining money and inventory buttons.
	/// </summary>
	private bool _useGachaTicket;

	private ShopData _shopData;

	/// <summary>
	/// Rebuilt by refreshUI; its order defines slot positions, with base-group children first and
	/// then normal or special children.
	/// </summary>
	private List<UIShopGachaItem> _listGachaItems = new List<UIShopGachaItem>();

	public DelegateRequestBuyItem CallbackRequestBuyItem;

	private GameObject _parentUI;

	private Res_Shop_BuyGachaItem _res_Shop_BuyGachaItem;

	private Res_Shop_BuyEventGachaItem _res_Shop_BuyEventGachaItem;

	private EventGachaItemInfo _eventGachaItemInfo;

	/// <summary>
	/// Boxes still unopened; set by refreshUI and reduced by onOpenGachaItem until zero or below
	/// switches to the after-open group.
	/// </summary>
	private int _boxCount;

	/// <summary>
	/// Scraps gained in the current draw, shown on top of the user's stored scrap count; refreshUI
	/// resets it to zero.
	/// </summary>
	private int _ticketScrapCount;

	public int TicketScrapCount => _ticketScrapCount;

	/// <summary>
	/// Number of results in the draw; one or fewer selects the single-box animation.
	/// </summary>
	private short _buyCount;

	/// <summary>
	/// Repeat cost, shown with thousands separators (3000 shows as 3,000) and cast to int for the
	/// currency check and buy requests.
	/// </summary>
	private float _buyRepeatDCRate;

	/// <summary>
	/// Blocks repeat buys while a request or opening animation runs; the animation end callbacks
	/// clear it.
	/// </summary>
	private bool _isOnClick_Buy;

	private bool _isOnClick_OpenAll;

	private bool _isOnClick_Confirm;

	private void OnDestroy()
	{
		_grpGachaItemOne = null;
		_grpGachaItemMany = null;
		_grpGachaItemManyBase = null;
		_grpGachaItemManyNormal = null;
		_grpGachaItemManySpecial = null;
		_grpBefore = null;
		_goMessage = null;
		_grpAfter = null;
		_grpTicket = null;
		_lblTicketScrapCount = null;
		_sprMoneyType = null;
		_lblCostBuyRepeat = null;
		_goBuyRepeat = null;
		_goInventory = null;
		if (_listGachaItems != null)
		{
			for (int i = 0; i < _listGachaItems.Count; i++)
			{
				_listGachaItems[i] = null;
			}
		}
		_listGachaItems = null;
		CallbackRequestBuyItem = null;
		_parentUI = null;
		_res_Shop_BuyGachaItem = null;
		_shopData = null;
		_eventGachaItemInfo = null;
		_res_Shop_BuyEventGachaItem = null;
		_animEffContainerOne = null;
		_animEffContainerMany = null;
	}

	/// <summary>
	/// Parameters are positional: [0] the parent UI told when every box is open, [1] the
	/// normal-draw flag, [2] the shop data, which the normal path allows to be null.
	/// </summary>
	public override bool Init(params object[] paramList)
	{
		base.Init(paramList);
		try
		{
			// The back key is ignored; the popup closes through OnClick_Confirm or a failed
			// currency check on repeat buy.
			_isFakePage = false;
			_isIgnoreBackKey = true;
			if (_animEffContainerOne != null)
			{
				_animEffContainerOne.Init();
			}
			if (_animEffContainerMany != null)
			{
				_animEffContainerMany.Init();
			}
			_parentUI = (GameObject)paramList[0];
			_normalGacha = (bool)paramList[1];
			_shopData = (ShopData)paramList[2];
			if (_normalGacha)
			{
				// Normal draw: [3] is the repeat cost as an int, [4] the buy result, [5] whether a
				// ticket paid for the draw.
				float num = (int)paramList[3];
				_res_Shop_BuyGachaItem = (Res_Shop_BuyGachaItem)paramList[4];
				_useGachaTicket = (bool)paramList[5];
				_buyCount = (short)_res_Shop_BuyGachaItem.mListGacha_Result.Count;
				if (_shopData != null)
				{
					ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetIconByCurrency(_shopData.Currency, ref _sprMoneyType);
				}
				_buyRepeatDCRate = num;
				_lblCostBuyRepeat.text = Text.Str("x", _buyRepeatDCRate.ToString("#,0"));
				// The special many-box group is used when the shop data is fixed-type.
				refreshUI(_res_Shop_BuyGachaItem.mListGacha_Result.Count, (_shopData != null) ? _shopData.Usable_FixType : false);
				// Slot i binds to result i in list order.
				for (int i = 0; i < _boxCount; i++)
				{
					_listGachaItems[i].Init(base.gameObject, (byte)i, _res_Shop_BuyGachaItem.mListGacha_Result[i].mItemType, _res_Shop_BuyGachaItem.mListGacha_Result[i].mItemID, _res_Shop_BuyGachaItem.mListGacha_Result[i].mItemCount, (_shopData != null) ? _shopData.Currency : CURRENCY.NONE);
				}
				_grpTicket.SetActive(false);
				_goMessage.SetActive(false);
				_isOnClick_OpenAll = false;
			}
			else
			{
				// An event draw: [3] the event gacha, [4] its buy result, [5] ticket flag, [6] the
				// count paid for, which with the draw's price makes the repeat cost.
				_eventGachaItemInfo = (EventGachaItemInfo)paramList[3];
				_res_Shop_BuyEventGachaItem = (Res_Shop_BuyEventGachaItem)paramList[4];
				_useGachaTicket = (bool)paramList[5];
				_buyCount = (short)_res_Shop_BuyEventGachaItem.mListGacha_Result.Count;
				_buyRepeatDCRate = _eventGachaItemInfo.mRealPrice * (short)paramList[6];
				_lblCostBuyRepeat.text = Text.Str("x", _buyRepeatDCRate.ToString("#,0"));
				refreshUI(_buyCount);
				// Event results carry their own slot, so result j binds to the list entry at its
				// mItemSlot rather than at position j.
				for (int j = 0; j < _boxCount; j++)
				{
					_listGachaItems[_res_Shop_BuyEventGachaItem.mListGacha_Result[j].mItemSlot].Init(base.gameObject, _res_Shop_BuyEventGachaItem.mListGacha_Result[j].mItemSlot, _res_Shop_BuyEventGachaItem.mListGacha_Result[j].mItemType, _res_Shop_BuyEventGachaItem.mListGacha_Result[j].mItemID, _res_Shop_BuyEventGachaItem.mListGacha_Result[j].mItemCount, _shopData.Currency, isEventGacha: true);
				}
				_grpTicket.SetActive(true);
				refreshTickScrapCount();
				_isOnClick_OpenAll = false;
			}
			refreshRemainCost();
			// Input stays locked through _isOnClick_Buy until the chosen animation's end callback
			// runs.
			if (_buyCount <= 1)
			{
				_isOnClick_Buy = true;
				_animEffContainerOne.Play("shop_gacha_1", onResultAnimOne, true);
			}
			else
			{
				_isOnClick_Buy = true;
				_animEffContainerMany.Play("shop_gacha_10", onResultAnimMany, false);
			}
			return true;
		}
		catch (Exception ex)
		{
			// Any failure, such as a parameter of the wrong type, is logged and Init reports
			// false.
			CrashReportToolWrapper.LogHandledException(ex);
			return false;
		}
	}

	/// <summary>
	/// Resets the pending scrap count, records the box count and rebuilds the slot list from the
	/// groups matching the layout, leaving the before-open group visible.
	/// </summary>
	private void refreshUI(int boxcount, bool isSpecial = false)
	{
		_ticketScrapCount = 0;
		_boxCount = boxcount;
		_listGachaItems.Clear();
		if (_boxCount <= 1)
		{
			_grpGachaItemOne.SetActive(true);
			_grpGachaItemMany.SetActive(false);
			_grpGachaItemManyBase.SetActive(false);
			_grpGachaItemManyNormal.SetActive(false);
			_grpGachaItemManySpecial.SetActive(false);
			_goOpenAtOnce.SetActive(false);
			// Single-box mode uses the component on the one-box group itself as its only slot.
			UIShopGachaItem component = _grpGachaItemOne.GetComponent<UIShopGachaItem>();
			_listGachaItems.Add(component);
		}
		else
		{
			UIShopGachaItem[] array = null;
			_grpGachaItemOne.SetActive(false);
			_grpGachaItemMany.SetActive(true);
			_grpGachaItemManyBase.SetActive(true);
			_grpGachaItemManyNormal.SetActive(!isSpecial);
			_grpGachaItemManySpecial.SetActive(isSpecial);
			_goOpenAtOnce.SetActive(false);
			if (!isSpecial)
			{
				// includeInactive is true so slots under inactive children are collected too.
				array = _grpGachaItemManyBase.GetComponentsInChildren<UIShopGachaItem>(true);
				_listGachaItems.AddRange(array);
				array = _grpGachaItemManyNormal.GetComponentsInChildren<UIShopGachaItem>(true);
				_listGachaItems.AddRange(array);
			}
			else
			{
				array = _grpGachaItemManyBase.GetComponentsInChildren<UIShopGachaItem>(true);
				_listGachaItems.AddRange(array);
				array = _grpGachaItemManySpecial.GetComponentsInChildren<UIShopGachaItem>(true);
				_listGachaItems.AddRange(array);
			}
		}
		_grpBefore.SetActive(true);
		_grpAfter.SetActive(false);
	}

	/// <summary>
	/// Shows the user's balance in the shop's currency; currencies outside the four cases leave the
	/// label text unchanged.
	/// </summary>
	private void refreshRemainCost()
	{
		CURRENCY currency = ((_shopData != null) ? _shopData.Currency : CURRENCY.NONE);
		ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetIconByCurrency(currency, ref _sprRemainMoneyType);
		switch (currency)
		{
		case CURRENCY.RUBY:
			_lblRemainMoneyType.text = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Ruby.ToString("#,0");
			break;
		case CURRENCY.GOLD:
			_lblRemainMoneyType.text = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Gold.ToString("#,0");
			break;
		case CURRENCY.FRIENDSHIPPOINT:
			_lblRemainMoneyType.text = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.FriendPoint.ToString("#,0");
			break;
		case CURRENCY.TOPAZ:
			_lblRemainMoneyType.text = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Topaz.ToString("#,0");
			break;
		}
	}

	/// <summary>
	/// Shows stored plus pending scraps as a fraction of the formula maximum: 7 stored, 3 pending
	/// and a maximum of 10 display as 1.0.
	/// </summary>
	private void refreshTickScrapCount()
	{
		float num = (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GachaTicketScrapCount + _ticketScrapCount) / (float)Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.SCRAPOFTICKET_MAX);
		_lblTicketScrapCount.text = num.ToString("#,0.0");
	}

	/// <summary>
	/// Opens the single slot once its animation ends, by message and by switching it to opened
	/// state, then unlocks repeat buy.
	/// </summary>
	private void onResultAnimOne()
	{
		if (_listGachaItems.Count == 1)
		{
			_listGachaItems[0].SendMessage("onResultOpen", SendMessageOptions.DontRequireReceiver);
			_listGachaItems[0].OpenState();
			_isOnClick_Buy = false;
		}
	}

	/// <summary>
	/// Many-box end: slots accept taps again, the open-all button appears and repeat buy unlocks.
	/// </summary>
	private void onResultAnimMany()
	{
		for (int i = 0; i < _listGachaItems.Count; i++)
		{
			_listGachaItems[i].IgnoreInput(false);
		}
		_goOpenAtOnce.SetActive(true);
		_isOnClick_Buy = false;
	}

	/// <summary>
	/// Counts down unopened boxes: with 10 left, an open of 3 leaves 7, and reaching zero shows the
	/// after-open group and notifies the parent UI.
	/// </summary>
	private void onOpenGachaItem(int count)
	{
		_boxCount -= count;
		if (_boxCount <= 0)
		{
			_grpBefore.SetActive(false);
			_grpAfter.SetActive(true);
			// A ticket-paid draw hides repeat buy, remaining money and inventory.
			_goBuyRepeat.SetActive(!_useGachaTicket);
			_goRemainMoney.SetActive(!_useGachaTicket);
			_goInventory.SetActive(!_useGachaTicket);
			if (_parentUI != null)
			{
				_parentUI.SendMessage("onResultBuyGachaItem", SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	/// <summary>
	/// A slot turning into a ticket scrap adds one pending scrap and refreshes the label.
	/// </summary>
	private void onChangeToTicketScrap()
	{
		_ticketScrapCount++;
		refreshTickScrapCount();
	}

	/// <summary>
	/// The reverse change removes one pending scrap.
	/// </summary>
	private void onChangeToItem()
	{
		_ticketScrapCount--;
		refreshTickScrapCount();
	}

	/// <summary>
	/// Init and repeat buys clear this guard, so open-all runs once per draw.
	/// </summary>
	public void OnClick_OpenAll()
	{
		if (_isOnClick_OpenAll)
		{
			return;
		}
		_isOnClick_OpenAll = true;
		_goOpenAtOnce.SetActive(false);
		StartCoroutine(processOpenEffect());
	}

	/// <summary>
	/// Locks every slot, opens each still-closed slot with a pause after each one opened, waits a
	/// frame and unlocks the slots again.
	/// </summary>
	private IEnumerator processOpenEffect()
	{
		for (int i = 0; i < _listGachaItems.Count; i++)
		{
			_listGachaItems[i].IgnoreInput(true);
		}
		for (int j = 0; j < _listGachaItems.Count; j++)
		{
			if (!_listGachaItems[j].IsOpen)
			{
				_listGachaItems[j].Open(_shopData.Currency);
				yield return new WaitForSeconds(_effectTerm);
			}
		}
		yield return null;
		for (int k = 0; k < _listGachaItems.Count; k++)
		{
			_listGachaItems[k].IgnoreInput(false);
		}
	}

	/// <summary>
	/// Left empty so this popup's own exit does nothing.
	/// </summary>
	public override void OnClick_Exit()
	{
	}

	/// <summary>
	/// Order: guard, inventory-full check, currency check, animation reset, then the new buy.
	/// </summary>
	public void OnClick_Buy_Repeat()
	{
		if (_isOnClick_Buy)
		{
			return;
		}
		_isOnClick_Buy = true;
		if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().CheckInventoryFull())
		{
			_isOnClick_Buy = false;
			return;
		}
		// When the currency check returns false the popup closes instead of buying.
		if (!GlobalFunction.CheckGoodsInSufficient(_shopData.Currency, (int)_buyRepeatDCRate))
		{
			_isOnClick_Buy = false;
			base.OnClick_Exit();
			return;
		}
		if (_animEffContainerOne != null)
		{
			_animEffContainerOne.Init();
		}
		if (_animEffContainerMany != null)
		{
			_animEffContainerMany.Init();
		}
		if (_normalGacha)
		{
			if (CallbackRequestBuyItem != null)
			{
				_res_Shop_BuyGachaItem = CallbackRequestBuyItem((int)_buyRepeatDCRate);
			}
			// A null response or nonzero result code abandons the repeat and unlocks the button.
			if (_res_Shop_BuyGachaItem == null || _res_Shop_BuyGachaItem.mResult != 0)
			{
				_isOnClick_Buy = false;
				return;
			}
			refreshUI(_buyCount, _shopData.Usable_FixType);
			for (int i = 0; i < _boxCount; i++)
			{
				_listGachaItems[i].Init(base.gameObject, (byte)i, _res_Shop_BuyGachaItem.mListGacha_Result[i].mItemType, _res_Shop_BuyGachaItem.mListGacha_Result[i].mItemID, _res_Shop_BuyGachaItem.mListGacha_Result[i].mItemCount, _shopData.Currency);
			}
			_isOnClick_Buy = false;
			_isOnClick_OpenAll = false;
		}
		else
		{
			// The event flow first claims the current non-ticket items, then buys as many boxes as
			// there are slots.
			if (!onConfirmEventGacha())
			{
				_isOnClick_Buy = false;
				return;
			}
			if (!buyEventGacha((short)_listGachaItems.Count, _eventGachaItemInfo.mMoneyType, (int)_buyRepeatDCRate))
			{
				_isOnClick_Buy = false;
				return;
			}
			_isOnClick_Buy = false;
			refreshUI(_res_Shop_BuyEventGachaItem.mListGacha_Result.Count);
			for (int j = 0; j < _boxCount; j++)
			{
				_listGachaItems[_res_Shop_BuyEventGachaItem.mListGacha_Result[j].mItemSlot].Init(base.gameObject, _res_Shop_BuyEventGachaItem.mListGacha_Result[j].mItemSlot, _res_Shop_BuyEventGachaItem.mListGacha_Result[j].mItemType, _res_Shop_BuyEventGachaItem.mListGacha_Result[j].mItemID, _res_Shop_BuyEventGachaItem.mListGacha_Result[j].mItemCount, _shopData.Currency, isEventGacha: true);
			}
			refreshTickScrapCount();
			_isOnClick_OpenAll = false;
		}
		refreshRemainCost();
		// Locked again for the animation; its end callback unlocks it.
		_isOnClick_Buy = true;
		if (_buyCount <= 1)
		{
			_animEffContainerOne.Play("shop_gacha_1", onResultAnimOne, true);
		}
		else
		{
			_animEffContainerMany.Play("shop_gacha_10", onResultAnimMany, false);
		}
	}

	/// <summary>
	/// Event draws claim their non-ticket items before closing; the claim result does not stop the
	/// close.
	/// </summary>
	public void OnClick_Confirm()
	{
		if (_isOnClick_Confirm)
		{
			return;
		}
		_isOnClick_Confirm = true;
		if (!_normalGacha)
		{
			onConfirmEventGacha();
		}
		base.OnClick_Exit();
		_isOnClick_Confirm = false;
		ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.CheckAutoEquipPopup();
	}

	public void OnClick_Inventory()
	{
		MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupInventory");
	}

	/// <summary>
	/// Sends the slot indexes of non-ticket items to the server, then copies the returned balances,
	/// scrap count and item version into the user info.
	/// </summary>
	private bool onConfirmEventGacha()
	{
		List<byte> list = new List<byte>();
		for (int i = 0; i < _listGachaItems.Count; i++)
		{
			if (!_listGachaItems[i].IsTicket)
			{
				list.Add(_listGachaItems[i].SlotIndex);
			}
		}
		Res_Shop_ReceiveEventGachaItem val = NetModule.Shop_ReceiveEventGachaItem(_eventGachaItemInfo.mGachaID, list);
		if (val == null)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
			return false;
		}
		if (val.mResult != 0)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(val.mResult);
			return false;
		}
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GachaTicketScrapCount = val.mRemainTicketCount;
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Ruby = val.mRemainRuby;
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Gold = val.mRemainGold;
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.FriendPoint = val.mRemainFP;
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Topaz = val.mRemainTopaz;
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Stamina = val.mRemainStamina;
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().ItemVersion = val.mItemVersion;
		for (int j = 0; j < val.mListModifyItem.Count; j++)
		{
			// Each modified item goes through ConsumeMaterial with isRest set.
			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().ConsumeMaterial(val.mListModifyItem[j].mItemIdx, val.mListModifyItem[j].mItemCount, isRest: true);
		}
		// Without a ticket the random box popup simulates its ticket count; with a ticket it
		// refreshes from the returned value.
		if (!_useGachaTicket)
		{
			MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPopup("UIPopupShopRandomBox", "simulateTicketCount", val.mRemainTicketCount);
		}
		else
		{
			MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPopup("UIPopupShopRandomBox", "refreshTicketCount", val.mRemainTicketCount);
		}
		return true;
	}

	/// <summary>
	/// Keeps the response only on success, so a failure leaves the previous draw's result in
	/// _res_Shop_BuyEventGachaItem.
	/// </summary>
	private bool buyEventGacha(short mBuyCount, byte mMoneyType, int mPrice)
	{
		Res_Shop_BuyEventGachaItem val = NetModule.Shop_BuyEventGachaItem(_shopData.Index, mBuyCount, mMoneyType, mPrice);
		if (val == null)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
			return false;
		}
		if (val.mResult != 0)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(val.mResult);
			return false;
		}
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Ruby = val.mRemainRuby;
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Gold = val.mRemainGold;
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.FriendPoint = val.mRemainFP;
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Topaz = val.mRemainTopaz;
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GachaTicketScrapCount = val.mRemainGachaTicket;
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Stamina = val.mRemainStamina;
		_res_Shop_BuyEventGachaItem = val;
		return true;
	}
}
