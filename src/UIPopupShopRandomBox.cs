/*
 * Runs the event random-box popup. Init fetches the event gacha info from the server, keeps the
 * first entry, the ticket-scrap count, the matching shop data and the scraps per ticket, then
 * fills the winner list and ticket display. The ticket, single and multi purchase paths all call
 * buyRandomBox, which sends the request, copies every returned balance into the user info and
 * opens UIPopupShopGachaItemOpen with the result. processTicketEffect animates scraps filling
 * whole tickets and then snaps the display to the final count.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Linq;
using Global;
using ClientCommon;
using masquerade_netmodule;

public class UIPopupShopRandomBox : BasePopup 
{
	#region inspector
	[SerializeField] UILabel _lblBackText;
	
	[SerializeField] UILabel _lblRandomBoxName;
	
	[SerializeField] UITexture _imgRandomBoxImg1;
	[SerializeField] UITexture _imgRandomBoxImg2;

	[SerializeField] UILabel _lblBestProductMaskName;
	[SerializeField] UIDraggableRecyclePanel _dragpanelWinUserList;

	[SerializeField] UISlider _sliderTicketScraps;
	[SerializeField] UILabel _lblTicketScrapCount;
	[SerializeField] UIButton _btnBuyTicket;
	[SerializeField] UILabel _lblBuyTicket;
	[SerializeField] NSUIEffect _goEffect;

	[SerializeField] UISprite _sprHalfTicket1;
	[SerializeField] UISprite _sprHalfTicket2;

	/// <summary>
	/// The multi-buy flows charge for _buyMany-1 boxes: with 11, the price of 10 is asked and sent.
	/// </summary>
	[SerializeField] short _buyOne = 1;

	[SerializeField] short _buyMany = 11;
	[SerializeField] UILabel _lblBuyOne;
	[SerializeField] UILabel _lblBuyMany;

	#endregion

	#region variables

	ShopData _shopData;
	EventGachaItemInfo _eventGachaItemInfo;
	
	/// <summary>
	/// Raw scrap count; whole tickets are this divided by _scrapofTicket_Max.
	/// </summary>
	int _scrapOfTicket;
	/// <summary>
	/// Scraps needed for one whole ticket, read from the SCRAPOFTICKET_MAX formula.
	/// </summary>
	int _scrapofTicket_Max;

	int _curTicketCount;

	bool _isBuyingProcess = false;
	#endregion

	#region base

	public override bool Init (params object[] paramList)
	{
		base.Init(paramList);

        try
        {
		    masquerade_netmodule.Res_Shop_GetEventGachaItemInfo res = NetModule.Shop_GetEventGachaItemInfo();
            if (res == null)
            {
                ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
                return false;
            }

		    if (res.mResult != 0)
		    {
			    ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(res.mResult);
			    return false;
		    }
		
            // An empty gacha list fails Init; only the first entry is ever used.
            if (res.mGachaList.Count <= 0)
            {
                return false;
            }

            _eventGachaItemInfo = res.mGachaList[0];
            _scrapOfTicket = res.mTicketCount;
            _shopData = DataMgr.Inst.GetShopData(_eventGachaItemInfo.mGachaID);
            _scrapofTicket_Max = (int)DataMgr.Inst.GetFormulaValue(FORMULA.SCRAPOFTICKET_MAX);

            // The effect and both half-ticket sprites are reset before refreshTicketCount sets the
            // display.
            _goEffect.Stop();
            _sprHalfTicket1.gameObject.SetActive(false);
            _sprHalfTicket2.gameObject.SetActive(false);

            _lblRandomBoxName.text = DataMgr.Inst.GetStringNameData(_shopData.StringIndex);
            _lblBackText.text = _lblRandomBoxName.text;

            refreshBestProductInfo();
            refreshTicketCount(_scrapOfTicket);

            // The labels use the table PriceValue, while the purchase checks and requests use
            // mRealPrice from the server. With a PriceValue of 100, they read "100" and "1,000".
            _lblBuyOne.text = (_buyOne * _shopData.PriceValue).ToString("#,0");
            _lblBuyMany.text = ((_buyMany-1) * _shopData.PriceValue).ToString("#,0");
        }
        catch (Exception exception)
        {
            // Any exception in setup, such as a null _shopData at the name lookup, is logged and
            // makes Init return false.
            CrashReportToolWrapper.LogHandledException(exception);
            return false;
        }
		return true;
	}

    private void refreshBestProductInfo()
    {
        _dragpanelWinUserList.Init(_eventGachaItemInfo.mWinUserList.Count, delegateWinUserInfo);
    }

	/// <summary>
	/// With 25 scraps and 10 per ticket, this shows "x2", turns the half-ticket sprite on because
	/// 25 % 10 = 5, and enables the buy button because at least one ticket exists.
	/// </summary>
	private void refreshTicketCount(int tickScrapCount)
	{
		_scrapOfTicket = tickScrapCount;
		_curTicketCount = _scrapOfTicket/ _scrapofTicket_Max;

		_lblTicketScrapCount.text = Text.Str("x", _curTicketCount.ToString("#,0"));
		_sprHalfTicket1.gameObject.SetActive(((_scrapOfTicket) % _scrapofTicket_Max) > 0);
		_sprHalfTicket2.gameObject.SetActive(false);

		_btnBuyTicket.SetState(_curTicketCount > 0);
		
	}

	private void simulateTicketCount(int newTicketScrapCount)
	{
	    StartCoroutine(processTicketEffect(newTicketScrapCount));
	}

	/// <summary>
	/// Waits 0.5 s, then plays one fill animation per whole ticket gained, counting from the
	/// current leftover scraps.
	/// </summary>
	private IEnumerator processTicketEffect(int newTicketScrapCount)
	{
		yield return new WaitForSeconds(0.5f);
		
		float curVelocity = 0.0f;
		float duration = 0.0f;

		// Counts the scraps gained plus the leftover remainder. With 25 scraps now, 47 new and 10
		// per ticket: 47 - 25 + 5 = 27, so the loop runs twice (27, then 17, stopping at 7).
		int totalTicketScrapCount = newTicketScrapCount - _scrapOfTicket + (_scrapOfTicket % _scrapofTicket_Max);
		while(totalTicketScrapCount >= _scrapofTicket_Max)
		{
			_sprHalfTicket1.gameObject.SetActive(true);
			_sprHalfTicket2.gameObject.SetActive(true);

			_curTicketCount += 1;
			_lblTicketScrapCount.text = Text.Str("x", _curTicketCount.ToString("#,0"));

			duration = _goEffect.Duration;
			_goEffect.Play();
			_sliderTicketScraps.value = 0.0f;
			_sliderTicketScraps.foregroundWidget.gameObject.SetActive(true);
			// For the effect's duration, the slider eases toward 1 with SmoothDamp and a 0.5 s
			// smoothing time, advancing one frame per yield.
			while(duration >= 0)
			{
				_sliderTicketScraps.value = Mathf.SmoothDamp(_sliderTicketScraps.value, 1, ref curVelocity, 0.5f);
				yield return null;
				duration -= Time.deltaTime;
			}
			_goEffect.Stop();
			_sliderTicketScraps.value = 0.0f;

			totalTicketScrapCount -= _scrapofTicket_Max;
		}

		_sliderTicketScraps.foregroundWidget.gameObject.SetActive(false);
		// The final refresh recomputes everything from the new total, so 47 scraps end at 4
		// tickets whatever the loop counted.
		refreshTicketCount(newTicketScrapCount);
	}
	#endregion

	#region delegate
	private void delegateWinUserInfo( UIListItem item, int index)
	{
		item.Target.SetActive(false);

		if (index < 0 || index >= _eventGachaItemInfo.mWinUserList.Count)
		{
			return;
		}

		UIShopRandomBoxWinnerSimpleInfo simpleUserInfo = item.Target.GetComponent<UIShopRandomBoxWinnerSimpleInfo>();
		if (simpleUserInfo == null)
		{
			return;
		}

		if (!simpleUserInfo.Init(_eventGachaItemInfo.mWinUserList[index]))
		{
			return;
		}

		item.Target.SetActive(true);
	}
	
	#endregion

	#region Request
	public void OnClick_OpenBoxByTicket()
	{	
		// The ticket path skips the inventory check and the confirm box. It sends the scrap money
		// type and a price of one ticket's worth of scraps.
		buyRandomBox(_buyOne, (byte)(MONEY_EXCHANGE.SCRAPOFTICKET), _scrapofTicket_Max);
	}

	public void OnClick_OpenOneBox()
	{
		// Buying stops when the inventory is full or when CheckGoodsInSufficient returns false.
		if(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().CheckInventoryFull() )
		{
			return;
		}
		
		if (!GlobalFunction.CheckGoodsInSufficient(_shopData.Currency, _eventGachaItemInfo.mRealPrice))
		{
			return;
		}

		ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMsgBoxBuyItem(_shopData.Currency, _lblRandomBoxName.text, _eventGachaItemInfo.mRealPrice, onConfirmBuyItemOne);
	}

	void onConfirmBuyItemOne(MSGBOX_RESULT result)
	{
		// Any result other than NO goes ahead with the purchase.
		if (result == MSGBOX_RESULT.NO)
		{
			return;
		}
		buyRandomBox(_buyOne, _eventGachaItemInfo.mMoneyType, _eventGachaItemInfo.mRealPrice);
	}

	public void OnClick_OpenManyBox()
	{
		if(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().CheckInventoryFull() )
		{
			return;
		}
		
		// The check and the request use mRealPrice times _buyMany-1; for example, 50 each with
		// _buyMany 11 gives 500.
		if (!GlobalFunction.CheckGoodsInSufficient(_shopData.Currency, _eventGachaItemInfo.mRealPrice * ( _buyMany - 1)))
		{
			return;
		}


		ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMsgBoxBuyItem(_shopData.Currency, _lblRandomBoxName.text, _eventGachaItemInfo.mRealPrice * ( _buyMany - 1), onConfirmBuyItemMany);
	}

	void onConfirmBuyItemMany(MSGBOX_RESULT result)
	{
		if (result == MSGBOX_RESULT.NO)
		{
			return;
		}
		buyRandomBox(_buyMany, _eventGachaItemInfo.mMoneyType, _eventGachaItemInfo.mRealPrice * (_buyMany - 1));
	}

	
	private void buyRandomBox(short mBuyCount, byte mMoneyType, int mPrice)
	{
		// The request returns synchronously, so each path lowers the flag again before leaving.
		if (_isBuyingProcess)
		{
			return;
		}
		_isBuyingProcess = true;

		Res_Shop_BuyEventGachaItem res = NetModule.Shop_BuyEventGachaItem(_shopData.Index, mBuyCount, mMoneyType, mPrice);
        if (res == null)
        {
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
            _isBuyingProcess = false;
            return;
        }

        if (res.mResult != 0)
        {
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(res.mResult);
            _isBuyingProcess = false;
            return;
        }

		// Every balance is overwritten from the response, not just the currency that was spent.
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Ruby = res.mRemainRuby;
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Gold = res.mRemainGold;
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.FriendPoint = res.mRemainFP;
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Topaz = res.mRemainTopaz;
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GachaTicketScrapCount = res.mRemainGachaTicket;
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Stamina = res.mRemainStamina;

		// Besides the response, the result popup gets a flag for a scrap-ticket payment and a
		// display count. The count is mBuyCount - 1 above _buyOne, so 11 becomes 10 while 1 stays
		// 1.
		MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupShopGachaItemOpen", gameObject, false, _shopData, _eventGachaItemInfo, res, mMoneyType == (byte)(MONEY_EXCHANGE.SCRAPOFTICKET), (short)((mBuyCount) > _buyOne ? (mBuyCount  - 1) : (mBuyCount)));

		_isBuyingProcess = false;
	}
	#endregion

}
