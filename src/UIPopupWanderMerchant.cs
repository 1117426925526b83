/*
 * Shows the wandering merchant's stock and its one paid list refresh. Init asks the server for the
 * shop state, stores the remaining time, refresh count and item list, then hands the list to the
 * recycle panel, which fills each row through delegate_Items. Update counts the remaining time
 * down every frame. Refreshing is a click, then a ruby check, then a confirm box, then a server
 * call. That call replaces the list, the timer and the ruby balance, and then advances the refresh
 * count.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using masquerade_netmodule;

public class UIPopupWanderMerchant : BasePopup {
	[SerializeField]
	private UIDraggableRecyclePanel	_dragPanelItems;
	public UILabel			RemainTime;
	public UILabel			CostCount;
	public UIButton			RefreshBtn;
	public GameObject		RefreshContent;
	public UILabel			NoRefreshLable;

	/// <summary>
	/// Seconds left before the stock changes, counted down in Update with real (unscaled) frame
	/// time.
	/// </summary>
	private float			_remainTime;
	private byte			_refreshCount;
	private List<ShopItem>	_listShopItem;
	/// <summary>
	/// Ruby cost of each refresh, indexed by how many refreshes are already used, so its length is
	/// the number of refreshes allowed.
	/// </summary>
	private int[]			_consumeRubyCount;
	private bool			_isBuyingProcess = false;

	private void OnDestroy(){
		_dragPanelItems = null;
		RemainTime = null;
		CostCount = null;
		RefreshBtn = null;
		RefreshContent = null;
		NoRefreshLable = null;
	}

	private void Update()
	{
		// Once the value drops to zero or below, the label is no longer written and keeps the last
		// text it showed.
		if (_remainTime > 0.0f) {
			RemainTime.text = GameUIMgr.Inst.GetStringRemainTime (_remainTime);
			_remainTime -= RealTime.deltaTime;
		}
	}

	public override bool Init(params object[] paramList)
	{
		base.Init (paramList);

		try {
			Res_WanderShop_ViewStatusInfo res = NetModule.WanderShop_ViewStatusInfo ();

			if (res == null) {
				GameUIMgr.Inst.ShowAlertDisconnectedMsgbox ();
				return false;
			}

			if (res.mResult != 0) {
				GameUIMgr.Inst.ShowServerErrorMessageBox (res.mResult);
				return false;
			}

			// Only one entry is filled, so one paid refresh is offered: with count 0 the cost
			// shown is entry 0, and after refreshing, count 1 equals the length and the button is
			// disabled.
			_consumeRubyCount = new int[1];
			_consumeRubyCount [0] = (int)Singleton<DataMgr>.Inst.GetFormulaValue (FORMULA.MERCHANT_REFRESHRUBY_1ST);

			_remainTime = res.mRemainTime;
			_refreshCount = res.mRefreshCount;
			_listShopItem = res.mListShopItem;

			refreshRefreshCount (_refreshCount);

			// Rows are built lazily: the panel calls delegate_Items for each visible slot.
			_dragPanelItems.Init (_listShopItem.Count, delegate_Items, null);
			return true;
		} catch (Exception e) {
			CrashReportToolWrapper.LogHandledException (e);
			return false;
		}
	}

	private void refreshRefreshCount(byte count)
	{
		_refreshCount = count;

		if (_refreshCount < _consumeRubyCount.Length) {
			NoRefreshLable.gameObject.SetActive (false);
			RefreshContent.SetActive (true);
			RefreshBtn.SetState (true);
			CostCount.text = _consumeRubyCount [_refreshCount].ToString ("#,0");
		} else {
			NoRefreshLable.gameObject.SetActive (true);
			RefreshContent.SetActive (false);
			RefreshBtn.SetState (false);
			CostCount.text = string.Empty;
		}
	}

	private void delegate_Items(UIListItem item, int index)
	{
		// The panel can ask for more slots than there are items, so surplus slots are hidden.
		if (index >= _listShopItem.Count) {
			item.Target.gameObject.SetActive (false);
			return;
		}

		UIScrollWanderMerchantItem scrollItem = item.Target.GetComponent<UIScrollWanderMerchantItem> ();
		if (scrollItem == null) {
			return;
		}

		scrollItem.gameObject.SetActive (true);
		// The popup passes itself as the row's parent.
		scrollItem.Init (gameObject, _listShopItem [index]);
	}

	#region UI_EVENT
	public void OnClick_Close()
	{
		LobbyMgr.Inst.SendMessageToPage ("UICityTopMenu", "onRefreshUI", null);
		base.OnClick_Exit ();
		GameUIMgr.Inst.CheckAutoEquipPopup ();
	}

	public void OnClick_Refresh()
	{
		if (_isBuyingProcess) return;

		// Guards the array index below once every refresh is used.
		if (_refreshCount >= _consumeRubyCount.Length) return;

		if (_consumeRubyCount [_refreshCount] > GameMgr.Inst.UserInfo.Ruby) {
			GameUIMgr.Inst.ShowMsgBoxRubyInSufficient ();
			return;
		}

		GameUIMgr.Inst.ShowMsgBoxWanderShopRefresh (_consumeRubyCount [_refreshCount], onConfirmRefresh);
	}

	private void onConfirmRefresh(MSGBOX_RESULT result)
	{
		if (result == MSGBOX_RESULT.YES) {
			// Blocks further refresh clicks while the request is out, and each exit path clears it
			// again.
			_isBuyingProcess = true;
			Res_WanderShop_RefreshItemList res = NetModule.WanderShop_RefreshItemList ();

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

			_remainTime = res.mRemainTime;
			// The server's remaining balance replaces the local one rather than the cost being
			// subtracted here.
			GameMgr.Inst.UserInfo.Ruby = res.mRemainRuby;
			_listShopItem = res.mListShopItem;
			// Refresh reuses the panel with the new item count instead of calling Init again.
			_dragPanelItems.Refresh (_listShopItem.Count);

			_refreshCount++;
			// Re-evaluates the button and cost label against the new count.
			refreshRefreshCount (_refreshCount);

			_isBuyingProcess = false;
		}
	}
	#endregion
}
