/*
 * Runs a 100-slot pick board whose state comes from the server. Init and each reset fetch the
 * board info through NetModule, then a chain of refresh methods draws the featured item, the
 * revealed slots and the remaining box and purchase counts. Buying moves through _buyMode: a buy
 * button starts slot picking, a slot click opens the confirm box, and OnClick_Buy_Real sends the
 * chosen slot and applies the returned items and balances. Update counts down the free-ticket
 * timer and applies pinch zoom to the slot container.
 */
using System.Collections.Generic;
using UnityEngine;
using masquerade_netmodule;

public class UIShopRandomBoard : BasePopup
{
	/// <summary>
	/// Board size. The remaining count is 100 minus the number of revealed slots the server lists.
	/// For example, 37 revealed gives the label "63/100" and a probability of "1/63".
	/// </summary>
	private const int _totalBoxCount = 100;

	[SerializeField]
	private int _randomBoardItemID;
	[SerializeField]
	private UILabel _lblProductName;

	[SerializeField]
	private UILabel _lblGuideMsg3;

	[SerializeField]
	private UIShopRandomBoardItemIconInfo _itemIconInfo;
	[SerializeField]
	private UILabel _lblItemName;
	[SerializeField]
	private UILabel _lblProbability;

	[SerializeField]
	private GameObject _goBuyInfo;
	[SerializeField]
	private UILabel _lblRemainBoxCount;

	[SerializeField]
	private UIButton _btnBuyOne;
	[SerializeField]
	private UIButton _btnBuyOneFree;
	[SerializeField]
	private UIButton _btnBuyCancel;
	[SerializeField]
	private UILabel _lblRemainBuyCount;
	[SerializeField]
	private UILabel _lblResetCost;
	[SerializeField]
	private UILabel _lblBuyOneCost;

	[SerializeField]
	private GameObject _goNotify;
	[SerializeField]
	private GameObject _goConfirmBox;
	[SerializeField]
	private UILabel _lblConfirmMsg;
	[SerializeField]
	private GameObject _goConfirmCost;
	[SerializeField]
	private UILabel _lblRealCost;
	[SerializeField]
	private GameObject _goConfirmFree;

	[SerializeField]
	private UIScrollView _scrollViewRBItems;
	[SerializeField]
	private GameObject _goRBItems;
	/// <summary>
	/// Filled from the children of _goRBItems in hierarchy order. An array position is the slot
	/// index, so server slot IDs index straight into it.
	/// </summary>
	private UIShopRandomBoardItemClick[] _listRBItems;
	[SerializeField]
	private float _minZoomFactor = 0.4f;
	[SerializeField]
	private float _maxZoomFactor = 1.0f;
	/// <summary>
	/// Uniform scale of _goRBItems. Pinching keeps it between _minZoomFactor and _maxZoomFactor,
	/// Init starts it at the minimum, and picking a slot jumps it to the maximum.
	/// </summary>
	private float _zoomScaleFactor;
	private Vector3 _zoomScale = Vector3.one;
	/// <summary>
	/// Container position divided by the scale at pinch start. Multiplying it by the new factor
	/// moves the position in proportion to the zoom.
	/// </summary>
	private Vector3 _oldPanelScrollViewPos = Vector3.zero;
	private Touch _oldFinger1;
	private Touch _oldFinger2;

	private Res_Shop_GetPersonGachaInfo _res_Shop_GetPersonGachaInfo;
	private string _stringGuideMsg;
	private ShopData _shopData;

	private int _remainBoxCount;
	/// <summary>
	/// Seconds left on the free ticket, counted down in Update. While it is above zero the paid
	/// button shows; at zero the free button shows.
	/// </summary>
	private float _remainTime;
	/// <summary>
	/// 0 means idle, 1 means waiting for a slot pick, and 2 means a slot is picked and the confirm
	/// box is open. OnClick_SelectItem acts only in mode 1 and OnClick_Buy_Real only in mode 2.
	/// </summary>
	private int _buyMode;
	private int _costPerOne = 10;
	/// <summary>
	/// Slot indices sent with a purchase. OnClick_SelectItem clears it and adds one slot, and the
	/// remaining box count drops by its Count after a successful buy.
	/// </summary>
	private List<short>	_listBuyItems = new List<short>();
	/// <summary>
	/// Set once the featured item, matched on both type and ID, is among the revealed slots. It
	/// switches the probability label and the reset prompt.
	/// </summary>
	private bool _soldoutBestProduct;
	/// <summary>
	/// Blocks a second reset or purchase while one is pending. The callbacks clear it first, so
	/// every return path leaves it cleared.
	/// </summary>
	private bool _isBuyingProcess;
	private int _selectedSlotIndex;

	public override bool Init(params object[] paramList)
	{
		base.Init(paramList);

		try
		{
			_zoomScaleFactor = _minZoomFactor;
			_isBuyingProcess = false;

			// Must be set before refreshRandomBoardInfo, which reads _shopData.Index. That call
			// returns false on a missing response or a server error, and Init then returns false
			// too.
			_shopData = Singleton<DataMgr>.Inst.GetShopData(_randomBoardItemID);
			if (!refreshRandomBoardInfo())
				return false;

			_costPerOne = _res_Shop_GetPersonGachaInfo.mRealPrice;
			_lblResetCost.text = Text.Str("x", _res_Shop_GetPersonGachaInfo.mRefreshNeedRuby.ToString("#,0"));
			_lblBuyOneCost.text = Text.Str("x", _costPerOne.ToString("#,0"));
			_lblRealCost.text = _lblBuyOneCost.text;

			_stringGuideMsg = Singleton<DataMgr>.Inst.GetStringNameData(105057);
			_remainTime = _res_Shop_GetPersonGachaInfo.mRemainTimeFreeTicket;
			refreshRemainTime();

			_lblProductName.text = Singleton<DataMgr>.Inst.GetStringNameData(_shopData.StringIndex);
			// Must run before refreshPeekedItems, which indexes _listRBItems by slot ID.
			refreshRandomBoardItemUI();
			refreshBestOneProduct();
			refreshPeekedItems();

			_remainBoxCount = _totalBoxCount - _res_Shop_GetPersonGachaInfo.mPeekItemList.Count;
			refreshRemainBoxCount();
			refreshRemainBuyCount();

			_goConfirmBox.SetActive(false);
			_goNotify.SetActive(false);
			_buyMode = 0;

			return true;
		}
		catch (System.Exception exception)
		{
			CrashReportToolWrapper.LogHandledException(exception);
		}

		return false;
	}

	void Update()
	{
		if (_remainTime > 0.0f)
		{
			// RealTime.deltaTime keeps the countdown running independently of the game's time
			// scale.
			_remainTime -= RealTime.deltaTime;
			_lblGuideMsg3.text = string.Format(_stringGuideMsg, ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetStringRemainTime(_remainTime));

			if (_remainTime <= 0.0f)
			{
				_remainTime = 0.0f;
				_btnBuyOne.gameObject.SetActive(false);
				_btnBuyOneFree.gameObject.SetActive(true);
			}
		}

		updateZoom();
		// Runs every frame so the content stays inside the panel after zoom changes its size.
		_scrollViewRBItems.RestrictWithinBounds(true);
	}

	private void updateZoom()
	{
		// With two fingers down the scroll view is disabled, so the gesture only zooms and does
		// not pan; any other touch count re-enables it.
		if (Input.touchCount == 2)
		{
			if (Input.touches[0].phase == TouchPhase.Began || Input.touches[1].phase == TouchPhase.Began)
			{
				_oldFinger1 = Input.touches[0];
				_oldFinger2 = Input.touches[1];
				_scrollViewRBItems.enabled = false;
				_oldPanelScrollViewPos = _goRBItems.transform.position / _zoomScaleFactor;
			}
			else if (Input.touches[0].phase == TouchPhase.Moved || Input.touches[1].phase == TouchPhase.Moved)
			{
				float oldTouchDistance = Vector2.Distance(_oldFinger1.position, _oldFinger2.position);
				float currentTouchDistance = Vector2.Distance(Input.touches[0].position, Input.touches[1].position);

				// Each pixel of change in finger distance adds 0.001. For example, fingers moving
				// from 300 to 500 apart add 0.2, taking 0.4 to 0.6, then the clamp caps the result
				// at 1.0.
				_zoomScaleFactor += (currentTouchDistance - oldTouchDistance) * 0.001f;
				_zoomScaleFactor = Mathf.Clamp(_zoomScaleFactor, _minZoomFactor, _maxZoomFactor);

				// The stored touches are replaced on every move, so each frame adds only the
				// incremental change in distance.
				_oldFinger1 = Input.touches[0];
				_oldFinger2 = Input.touches[1];

				_goRBItems.transform.position = _oldPanelScrollViewPos * _zoomScaleFactor;
				_zoomScale.x = _zoomScaleFactor;
				_zoomScale.y = _zoomScaleFactor;
				_zoomScale.z = 1.0f;
				_goRBItems.transform.localScale = _zoomScale;
			}
			else
			{
				_scrollViewRBItems.enabled = true;
			}
		}
		else
		{
			_scrollViewRBItems.enabled = true;
		}
	}

	private bool refreshRandomBoardInfo()
	{
		_res_Shop_GetPersonGachaInfo = NetModule.Shop_GetPersonGachaInfo(_shopData.Index);
		if (_res_Shop_GetPersonGachaInfo == null)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
			return false;
		}

		if (_res_Shop_GetPersonGachaInfo.mResult != 0)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(_res_Shop_GetPersonGachaInfo.mResult);
			return false;
		}

		// The featured item counts as taken when a revealed slot matches both its type and its ID.
		int index = _res_Shop_GetPersonGachaInfo.mPeekItemList.FindIndex(data => (data.mItemType == _res_Shop_GetPersonGachaInfo.mFirstItemType) &&
																	(data.mItemID == _res_Shop_GetPersonGachaInfo.mFirstItemID));
		if (index != -1)
			_soldoutBestProduct = true;
		else
			_soldoutBestProduct = false;

		return true;
	}

	private void refreshRemainTime()
	{
		if (_remainTime > 0.0f)
		{
			_lblGuideMsg3.text = string.Format(_stringGuideMsg, ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetStringRemainTime(_remainTime));
			_btnBuyOne.gameObject.SetActive(true);
			_btnBuyOneFree.gameObject.SetActive(false);
			// Both branches hide the cancel button, so after this call the purchase flow shows
			// only the paid or the free button.
			_btnBuyCancel.gameObject.SetActive(false);
		}
		else
		{
			_lblGuideMsg3.text = string.Format(_stringGuideMsg, 0);
			_btnBuyOne.gameObject.SetActive(false);
			_btnBuyOneFree.gameObject.SetActive(true);
			_btnBuyCancel.gameObject.SetActive(false);
		}
	}

	private void refreshRandomBoardItemUI()
	{
		// Passing true includes inactive children. SetSlotIndex turns each slot face-down and
		// unselected with item type 0, which makes it clickable again.
		_listRBItems = _goRBItems.GetComponentsInChildren<UIShopRandomBoardItemClick>(true);

		for (short i = 0 ; i < _listRBItems.Length ; ++i)
		{
			_listRBItems[i].SetSlotIndex(i);
		}
	}

	private void refreshBestOneProduct()
	{
		_itemIconInfo.InitData(_res_Shop_GetPersonGachaInfo.mFirstItemType, _res_Shop_GetPersonGachaInfo.mFirstItemID, _res_Shop_GetPersonGachaInfo.mFirstItemCount);

		_lblItemName.text = _itemIconInfo.GetItemName();
	}

	private void refreshPeekedItems()
	{
		for (int i = 0 ; i < _res_Shop_GetPersonGachaInfo.mPeekItemList.Count ; ++i)
		{
			// Flips each revealed slot to show its item. The win effect is keyed on item ID alone
			// here.
			_listRBItems[_res_Shop_GetPersonGachaInfo.mPeekItemList[i].mSlotID].Init(_res_Shop_GetPersonGachaInfo.mPeekItemList[i].mSlotID,
																			_res_Shop_GetPersonGachaInfo.mPeekItemList[i].mItemType,
																			_res_Shop_GetPersonGachaInfo.mPeekItemList[i].mItemID,
																			_res_Shop_GetPersonGachaInfo.mPeekItemList[i].mItemCount,
																			(_res_Shop_GetPersonGachaInfo.mPeekItemList[i].mItemID == _res_Shop_GetPersonGachaInfo.mFirstItemID));
		}
	}

	private void refreshRemainBoxCount()
	{
		_lblRemainBoxCount.text = Text.Str(_remainBoxCount, "/", _totalBoxCount);

		// Once the featured item is taken, a text from the string table replaces the "1/n" odds.
		if (_soldoutBestProduct == false)
			_lblProbability.text = Text.Str("1/", _remainBoxCount);
		else
			_lblProbability.text = Singleton<DataMgr>.Inst.GetStringNameData(102331);
	}

	private void refreshRemainBuyCount()
	{
		// Shows the server's remaining purchase count, which is decremented locally after each
		// successful buy.
		_lblRemainBuyCount.text = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(105061), _res_Shop_GetPersonGachaInfo.mRemainBuyCount);
	}

	//////////////////////////////////////////////////////////////////////////
	// UI event callbacks
	//////////////////////////////////////////////////////////////////////////
	public void OnClick_ProductList()
	{
		MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIShopRandomBoardProductListInfo", _res_Shop_GetPersonGachaInfo);
	}

	public void OnClick_Buy_Reset()
	{
		if (_isBuyingProcess == true)
			return;

		_isBuyingProcess = true;

		// The prompt differs by whether the featured item is already taken. The guard set just
		// above is cleared in onConfirmReset.
		if (_soldoutBestProduct == false)
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMsgBoxRandomBoard(105069, 105070, 99996, new DelegateMsgBoxResult(onConfirmReset));
		else
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMsgBoxRandomBoard(105077, 105070, 99996, new DelegateMsgBoxResult(onConfirmReset));
	}

	private void onConfirmReset(MSGBOX_RESULT result)
	{
		_isBuyingProcess = false;

		if (result == MSGBOX_RESULT.NO)
			return;

		// On success this stores the returned ruby balance, refetches the whole board, rebuilds
		// every slot and returns to mode 0. The timer and the buy buttons are left as they were.
		Res_Shop_RefreshPersonGacha res = NetModule.Shop_RefreshPersonGacha(_shopData.Index);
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

		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Ruby = res.mRemainRuby;

		if (refreshRandomBoardInfo() == false)
			return;

		refreshRandomBoardItemUI();
		refreshBestOneProduct();
		refreshPeekedItems();

		_remainBoxCount = _totalBoxCount - _res_Shop_GetPersonGachaInfo.mPeekItemList.Count;
		refreshRemainBoxCount();
		refreshRemainBuyCount();

		_goConfirmBox.SetActive(false);
		_goNotify.SetActive(false);
		_buyMode = 0;
	}

	public void OnClick_Buy_One_Free()
	{
		// Enters slot picking: the notice appears and the cancel button replaces the free button.
		// OnClick_Buy_One does the same for the paid button.
		_goNotify.SetActive(true);
		_btnBuyOneFree.gameObject.SetActive(false);
		_btnBuyCancel.gameObject.SetActive(true);

		_buyMode = 1;		// Select Item 1
	}

	public void OnClick_Buy_One()
	{
		_goNotify.SetActive(true);
		_btnBuyOne.gameObject.SetActive(false);
		_btnBuyCancel.gameObject.SetActive(true);

		_buyMode = 1;
	}

	public void OnClick_Buy_Cancel()
	{
		_goNotify.SetActive(false);
		_btnBuyCancel.gameObject.SetActive(false);

		_buyMode = 0;

		// Restores whichever buy button matches the timer, the same rule refreshRemainTime uses.
		if (_remainTime > 0.0f)
			_btnBuyOne.gameObject.SetActive(true);
		else
			_btnBuyOneFree.gameObject.SetActive(true);
	}

	/// <summary>
	/// Reached through SendMessage from UIShopRandomBoardItemClick, which passes its slot index.
	/// </summary>
	public void OnClick_SelectItem(short slotIndex)
	{
		if (_buyMode != 1)
			return;

		if (0 <= slotIndex && slotIndex < _listRBItems.Length)
			_listRBItems[slotIndex].Select(true);

		_selectedSlotIndex = slotIndex;

		_zoomScaleFactor = _maxZoomFactor;

		// The clip offset moves by the slot's scaled position while the scroll view moves by its
		// negative, which brings the slot into view. For example, a slot at (120,-80) at scale 1.0
		// gives an offset of (120,-80) and a position of (-120,80).
		_scrollViewRBItems.panel.clipOffset = _listRBItems[slotIndex].transform.localPosition * _zoomScaleFactor;
		_scrollViewRBItems.transform.localPosition = -_listRBItems[slotIndex].transform.localPosition * _zoomScaleFactor;

		_zoomScale.x = _zoomScaleFactor;
		_zoomScale.y = _zoomScaleFactor;
		_zoomScale.z = 1.0f;
		_goRBItems.transform.localScale = _zoomScale;
		// Makes the scroll view recompute its bounds after the new scale, so the
		// RestrictWithinBounds call in Update uses them.
		_scrollViewRBItems.InvalidateBounds();

		_listBuyItems.Clear();
		_listBuyItems.Add(slotIndex);

		_buyMode = 2;

		_goNotify.SetActive(false);
		_goConfirmBox.SetActive(true);

		// Shows the cost part of the confirm box while the timer runs, and the free part
		// otherwise.
		_goConfirmCost.SetActive(_remainTime > 0.0f);
		_goConfirmFree.SetActive(_remainTime <= 0.0f);

		// The slot number shown is one-based, matching the slot labels.
		_lblConfirmMsg.text = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(105091), Singleton<DataMgr>.Inst.GetStringNameData(102251), (slotIndex + 1));
	}

	public void OnClick_Buy_Cancel_Real()
	{
		_isBuyingProcess = false;
		// Returns to mode 1, so another slot can be picked without pressing a buy button again.
		_buyMode = 1;

		_goNotify.SetActive(true);
		_goConfirmBox.SetActive(false);
		_listRBItems[_selectedSlotIndex].Select(false);
	}

	public void OnClick_Buy_Real()
	{
		if (_buyMode != 2)
			return;

		if (_isBuyingProcess == true)
			return;

		_isBuyingProcess = true;
		// Calls the handler directly with YES, so no extra dialog appears before the request.
		onConfirmBuyItem(MSGBOX_RESULT.YES);
	}

	private void onConfirmBuyItem(MSGBOX_RESULT result)
	{
		_isBuyingProcess = false;

		if (result == MSGBOX_RESULT.NO)
			return;

		Res_Shop_BuyPersonGachaItem res = NetModule.Shop_BuyPersonGachaItem(_shopData.Index, _listBuyItems);
		if (res == null)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
			return;
		}
		if (res.mResult != 0)
		{
			if (res.mResult == 32262)	// 'RandomBoard'번 상품의 구매 가능횟수가 부족합니다.
				ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox(string.Format(Singleton<DataMgr>.Inst.GetStringNameData(102332), _lblProductName.text), MODAL_TYPE.OK);
			else
				ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(res.mResult);
			// On failure the popup stays in mode 2 with the confirm box open, so the player can
			// retry or cancel.
			return;
		}

		// Reveals every returned slot, keying the win effect on the featured ID, and plays each
		// slot's effect.
		for (int i = 0 ; i < res.mGachaInfo.Count ; ++i)
		{
			_listRBItems[res.mGachaInfo[i].mSlotID].Init(res.mGachaInfo[i].mSlotID,
															res.mGachaInfo[i].mItemType,
															res.mGachaInfo[i].mItemID,
															res.mGachaInfo[i].mItemCount,
															(res.mGachaInfo[i].mItemID == _res_Shop_GetPersonGachaInfo.mFirstItemID));
			_listRBItems[res.mGachaInfo[i].mSlotID].PlayEffect();
		}

		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Ruby = res.mRemainRuby;
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Gold = res.mRemainGold;
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.FriendPoint = res.mRemainFP;
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Stamina = res.mRemainStamina;

		// The server returns the next free time, and refreshRemainTime redraws the buttons from
		// it.
		_remainTime = res.mRemainFreeNextTime;
		refreshRemainTime();

		_remainBoxCount -= _listBuyItems.Count;
		refreshRemainBoxCount();

		--_res_Shop_GetPersonGachaInfo.mRemainBuyCount;
		refreshRemainBuyCount();

		_buyMode = 0;

		_goNotify.SetActive(false);
		_goConfirmBox.SetActive(false);

		// An empty board brings up a prompt whose callback resets the board whatever the answer.
		if (_remainBoxCount <= 0)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMsgBoxRandomBoard(105068, 105072, new DelegateMsgBoxResult(onConfirmFreeReset));
		}
		else
		{
			// Only this purchase's results are searched. The probability label keeps its old text
			// until onConfirmContinue refreshes it on YES; NO resets the board.
			int index = res.mGachaInfo.FindIndex(data => (data.mItemType == _res_Shop_GetPersonGachaInfo.mFirstItemType) &&
															(data.mItemID == _res_Shop_GetPersonGachaInfo.mFirstItemID));
			if (index != -1)
			{
				_soldoutBestProduct = true;
				ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMsgBoxRandomBoard(105067, 105071, 105070, new DelegateMsgBoxResult(onConfirmContinue));
			}
		}

		// 30000099 : 예약이 있던 무료구매권에 대해서 타이머 재거리 기능.
		ShopData sd = Singleton<DataMgr>.Inst.GetShopData(30000099);
		// The reset cycle is multiplied by 3600, so a cycle of 24 registers 86400.
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.GameSetting.PushRegister(PUSHTYPE.PURCHASEFREE, sd.PurchaseFree_ResetCycle * 60 * 60);
	}

	private void onConfirmFreeReset(MSGBOX_RESULT result)
	{
		onConfirmReset(MSGBOX_RESULT.YES);
	}

	private void onConfirmContinue(MSGBOX_RESULT result)
	{
		if (result == MSGBOX_RESULT.YES)
			refreshRemainBoxCount();
		else
			onConfirmReset(MSGBOX_RESULT.YES);
	}

	public override void OnClick_Exit()
	{
		base.OnClick_Exit();

		// 자동 착장
		ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.CheckAutoEquipPopup();
	}
}
