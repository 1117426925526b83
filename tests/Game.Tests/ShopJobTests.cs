using System;
using System.Collections.Generic;
using GameServer;
using Play;
using UnityEngine;
using Xunit;

/// <summary>Shop, cash packages, monthly pass, gacha and settings, reached from the city.</summary>
[Collection("Game")]
public class ShopJobTests
{
	static Account AccountOf(GameServerHost server)
	{
		lock (server.Sync)
			return server.FindAccountByLoginId(HiveMgr.UserInfo.VID);
	}

	/// <summary>Runs frames (message boxes answered) until the popup is open.</summary>
	static T OpenedPopup<T>(Driver d, int frames = 300, string name = null) where T : BasePopup
	{
		for (int i = 0; i < frames; i++)
		{
			BasePopup popup = MonoBehaviourSingleton<LobbyMgr>.Inst.GetUIPopupBy(name ?? typeof(T).Name);
			if (popup != null && !popup.IsClosed && popup.gameObject.activeInHierarchy)
				return (T)popup;
			Frames(d, 1);
		}
		throw new Exception((name ?? typeof(T).Name) + " did not open");
	}

	/// <summary>
	/// The city's menu page. Its blank placeholder holds the free-gacha label as its own child, so the
	/// page's "hide the label's parent" hides the whole page: it is reached through LobbyMgr, not
	/// FindObjectOfType.
	/// </summary>
	static UICityMenu CityMenu()
	{
		return (UICityMenu)Driver.Field<BasePage>(MonoBehaviourSingleton<LobbyMgr>.Inst, "_uiPageCityMenu");
	}

	/// <summary>The player closes the offers the first city entry shows (each asks yes/no before closing).</summary>
	static void CloseBanners(Driver d)
	{
		foreach (string name in new[] { "UIPopupShopMasker", "UIPopupShopBeginner", "UIPopupShopLimitedMonthly" })
		{
			BasePopup popup = MonoBehaviourSingleton<LobbyMgr>.Inst.GetUIPopupBy(name);
			if (popup != null && !popup.IsClosed)
			{
				popup.SendMessage("OnClick_Exit");
				Frames(d, 3);
			}
		}
	}

	/// <summary>Runs frames; a message box is answered yes (or OK) each time it shows.</summary>
	static void Frames(Driver d, int count)
	{
		for (int i = 0; i < count; i++)
		{
			EngineHost.Frame();
			UIMsgBox box = UnityEngine.Object.FindObjectOfType<UIMsgBox>();
			if (box != null && box.gameObject.activeInHierarchy)
			{
				Messages.Add(Driver.Field<UILabel>(box, "_contents").text);
				box.SendMessage(Driver.Field<GameObject>(box, "_button_TwoCount").activeSelf ? "OnButtonYes" : "OnButtonConfirm");
			}
			d.Update();
		}
	}

	static readonly List<string> Messages = new List<string>();

	/// <summary>The shop's row of the given shop id, as the list shows it.</summary>
	static UIShopAwesomeItemInfo Row(UIPopupShop shop, int shopId)
	{
		foreach (UIShopAwesomeItemInfo row in shop.GetComponentsInChildren<UIShopAwesomeItemInfo>())
			if (Driver.Field<ShopItem_Client>(row, "_shopItem").Data.Index == shopId)
				return row;
		throw new Exception("no row " + shopId);
	}

	/// <summary>The player taps a row and answers yes to the buy box.</summary>
	static void Buy(Driver d, UIShopAwesomeItemInfo row)
	{
		EventDelegate.Execute(row.GetComponent<UIButton>().onClick);
		AnswerYes<UIMsgBoxBuyItem>(d, "OnClick_Yes");
	}

	[Fact]
	public void Shop_EachTabOpened_GoldRubyAndRandomBoxRowsBought()
	{
		using (var server = StartTests.CityServer())
		{
			Driver d = StartTests.ToCity(server);
			CloseBanners(d);
			TapCityButton("btn_shop");
			UIPopupShop shop = OpenedPopup<UIPopupShop>(d);
			UIToggle[] tabs = Driver.Field<UIToggle[]>(shop, "_toggleButtons");
			Assert.True(tabs[0].value);
			foreach (UIToggle tab in tabs)
				EventDelegate.Execute(tab.GetComponent<UIButton>().onClick);
			var lists = Driver.Field<Dictionary<SHOPCATEGORY, List<ShopItem_Client>>>(shop, "_dicCommonShopItems");
			Assert.Equal(6, lists.Count);
			Assert.Equal(50000001, Assert.Single(lists[SHOPCATEGORY.TOPAZSHOP]).ItemID);
			// the equipment row is for the Lambast class the player chose
			Assert.Equal(40000001, Assert.Single(lists[SHOPCATEGORY.EQUIPMENT]).ItemID);
			Account a = AccountOf(server);

			// a row sold for gold: the Lambast sword
			EventDelegate.Execute(tabs[1].GetComponent<UIButton>().onClick);
			Buy(d, Row(shop, 40000001));
			lock (server.Sync)
			{
				Assert.Equal(500, a.Data.GameMoney);
				Assert.Contains(a.FindCharacter(101).Equips, e => e.Id == 110011000);
			}
			Assert.Equal(500, ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Gold);

			// a row sold for ruby: 1000 gold
			EventDelegate.Execute(tabs[3].GetComponent<UIButton>().onClick);
			Buy(d, Row(shop, 20000001));
			lock (server.Sync)
			{
				Assert.Equal(90, a.Data.Ruby);
				Assert.Equal(1500, a.Data.GameMoney);
			}
			Assert.Equal(90, ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Ruby);

			// a random box for ruby: the draw's popup opens and buys again through the row
			EventDelegate.Execute(tabs[4].GetComponent<UIButton>().onClick);
			Buy(d, Row(shop, 30000003));
			UIPopupShopGachaItemOpen open = OpenedPopup<UIPopupShopGachaItemOpen>(d);
			Assert.NotNull(open.CallbackRequestBuyItem);
			Frames(d, 60);
			open.OnClick_Buy_Repeat();
			lock (server.Sync)
			{
				Character c = a.FindCharacter(101);
				// two boxes of 20 ruby, each 100 ruby or 2 enhance stones
				int rubyBoxes = (a.Data.Ruby - 50) / 100;
				Item stones = c.Items.Find(i => i.Id == 1700000001);
				Assert.Equal(50 + 100 * rubyBoxes, a.Data.Ruby);
				Assert.Equal(2 * (2 - rubyBoxes), stones == null ? 0 : stones.Count);
			}
			open.OnClick_Confirm();
			Frames(d, 3);
			Assert.True(open.IsClosed);

			// a row sold for cash, paid at the store: 100 ruby, by post
			int ruby = a.Data.Ruby;
			EventDelegate.Execute(tabs[2].GetComponent<UIButton>().onClick);
			try
			{
				C2SModule.Inapp.TestOnlyPaid = true;
				EventDelegate.Execute(Row(shop, 10000001).GetComponent<UIButton>().onClick);
			}
			finally
			{
				C2SModule.Inapp.TestOnlyPaid = false;
			}
			Frames(d, 3);
			lock (server.Sync)
			{
				Assert.Equal(ruby, a.Data.Ruby);
				Assert.Equal(100, Assert.Single(a.Posts, p => p.GiftType == (byte)GIFT_TYPE.DIA).Amount);
				Assert.StartsWith("test-receipt:ruby_100", Assert.Single(a.Data.ShopReceipts));
			}
		}
	}

	/// <summary>The city server (StartTests.CityServer) with the seed account changed.</summary>
	static GameServerHost SeededServer(Action<AccountSeed> setup)
	{
		AccountSeed seed = AccountSeed.Load(System.IO.Path.Combine(AppContext.BaseDirectory, "account.json"));
		seed.Tutorials.Add(1001001);
		setup(seed);
		string file = System.IO.Path.Combine(StartTests.NewFolder(), "account.json");
		System.IO.File.WriteAllText(file, seed.ToJson());
		var server = new GameServerHost(accountFile: file) { Logger = null };
		server.Start();
		return server;
	}

	[Fact]
	public void CashOffers_OpenedAndLeftUnpaid_NothingGiven()
	{
		using (var server = SeededServer(seed => { seed.GameMoney = 0; seed.Stamina = 0; }))
		{
			var gameLog = new List<string>();
			var errors = new List<string>();
			Application.LogCallback onLog = (text, stack, type) => { gameLog.Add(text); if (type == LogType.Error || type == LogType.Exception) errors.Add(text); };
			Application.logMessageReceived += onLog;
			try
			{
				// the first city entry offers the limited monthly pack and the growth pack (and the pass)
				Driver d = StartTests.ToCity(server);
				Account a = AccountOf(server);
				foreach (BasePopup offer in new BasePopup[] { OpenedPopup<UIPopupShopLimitedMonthly>(d), OpenedPopup<UIPopupShopBeginner>(d) })
				{
					offer.SendMessage("OnClick_BuyItem");
					Frames(d, 3);
				}
				// a tap beside the growth pack (its background's button; the offer hides only the background's image) closes it
				UIPopupShopBeginner beginner = OpenedPopup<UIPopupShopBeginner>(d);
				UIPanel back = ((Stack<UIPanel>)typeof(BasePopup).GetField("_backPanelStack", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(beginner)).Peek();
				Assert.False(back.GetComponentInChildren<UISprite>(true).gameObject.activeSelf);
				back.SendMessage("OnClick");
				Frames(d, 3);
				Assert.True(beginner.IsClosed);
				// the shop's gold row without gold: the gold pack is offered
				CloseBanners(d);
				TapCityButton("btn_shop");
				UIPopupShop shop = OpenedPopup<UIPopupShop>(d);
				EventDelegate.Execute(Driver.Field<UIToggle[]>(shop, "_toggleButtons")[1].GetComponent<UIButton>().onClick);
				EventDelegate.Execute(Row(shop, 40000001).GetComponent<UIButton>().onClick);
				UIPopupShopSpecialPackage special = OpenedPopup<UIPopupShopSpecialPackage>(d);
				Assert.Equal(60000005, Driver.Field<ShopData>(special, "_shopData").Index);
				special.OnClick_BuyItem();
				Frames(d, 3);
				special.SendMessage("OnClick_Exit");
				// the ruby tab's row sold for cash (100 ruby) goes to the store
				errors.Clear();
				EventDelegate.Execute(Driver.Field<UIToggle[]>(shop, "_toggleButtons")[2].GetComponent<UIButton>().onClick);
				EventDelegate.Execute(Row(shop, 10000001).GetComponent<UIButton>().onClick);
				Frames(d, 3);
				Assert.Empty(errors);
				shop.SendMessage("OnClick_Exit");
				Frames(d, 3);

				// a stage start without stamina: the stamina box, then the action pack is offered
				CityMenu().SendMessage("OnClickAdventure");
				OpenedPopup<UIPopupAdventure>(d).SendMessage("OnClick_Adventre");
				for (int i = 0; i < 120 && UnityEngine.Object.FindObjectOfType<UISpot>() == null; i++)
					Frames(d, 1);
				Array.Find(UnityEngine.Object.FindObjectsOfType<UISpot>(), s => s.SpotID == 1301010000).SendMessage("OnClick"); // spot 1-1
				OpenedPopup<UIPopupStartStage>(d).SendMessage("OnGameStart");
				special = OpenedPopup<UIPopupShopSpecialPackage>(d);
				Assert.Equal(60000004, Driver.Field<ShopData>(special, "_shopData").Index);
				special.OnClick_BuyItem();
				Frames(d, 3);

				Assert.Equal(5, gameLog.FindAll(l => l.Contains("Failed to purchase")).Count);
				lock (server.Sync)
				{
					Assert.Null(a.StagePlaying);
					Assert.Equal(0, a.Data.Stamina);
					Assert.Equal(100, a.Data.Ruby);
					Assert.Equal(0, a.Data.GameMoney);
					Assert.Empty(a.Data.ShopBought);
					Assert.Empty(a.Data.ShopReceipts);
				}
			}
			finally
			{
				Application.logMessageReceived -= onLog;
			}
		}
	}

	[Fact]
	public void Settings_PushAndSoundAreKept()
	{
		using (var server = StartTests.CityServer())
		{
			Driver d = StartTests.ToCity(server);
			UnityEngine.Object.FindObjectOfType<UICity>().SendMessage("OnClick_OpenOption");
			UIPopupSet set = OpenedPopup<UIPopupSet>(d);

			set.SendMessage("OnToggle_PushAll_Off");
			set.SendMessage("OnClick_BGMMinus");
			Frames(d, 5);

			Account a = AccountOf(server);
			Assert.Equal(0, a.Data.Push.PushAll);
			Assert.Equal(0, a.Data.Push.Notice);
			Assert.Equal(0.9f, PlayerPrefs.GetFloat("BGMVolume", 1f), 3);
		}
	}

	[Fact]
	public void Frame_ChangedFromTheProfile()
	{
		// VIP 1 gives the VIP frame
		using (var server = SeededServer(seed => { seed.VipLevel = 1; seed.VipExp = 100; }))
		{
			Driver d = StartTests.ToCity(server);
			CloseBanners(d);
			UnityEngine.Object.FindObjectOfType<UICity>().SendMessage("OnClick_ChangeFrame");
			UIPopupSet frames = OpenedPopup<UIPopupSet>(d, name: "UIPopupChangeFrame");
			UIGameFrameSimpleInfo vipFrame = Array.Find(frames.GetComponentsInChildren<UIGameFrameSimpleInfo>(), f => Driver.Field<int>(f, "_index") == 2000);
			EventDelegate.Execute(vipFrame.GetComponent<UIButton>().onClick);
			Frames(d, 3);
			lock (server.Sync)
				Assert.Equal(2000, AccountOf(server).FindCharacter(101).BadgeId);
			Assert.Equal(2000, ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.Info.mBadgeID);
		}
	}

	[Fact]
	public void CashPackage_PaidReceiptIsGrantedByTheServer_TheFirstPurchaseGiftShown()
	{
		using (var server = StartTests.CityServer())
		{
			var gameLog = new List<string>();
			Application.LogCallback onLog = (text, stack, type) => gameLog.Add(text);
			Application.logMessageReceived += onLog;
			try
			{
				// the first city entry offers the growth pack the city info lists
				Driver d = StartTests.ToCity(server);
				Assert.Contains(60000001, LobbyInfo.General_CityInfo.mListShopID);
				UIPopupShopBeginner beginner = OpenedPopup<UIPopupShopBeginner>(d);
				Account a = AccountOf(server);
				int ruby = a.Data.Ruby;
				int unread = LobbyInfo.General_CityInfo.mNonReadPostCnt;
				try
				{
					C2SModule.Inapp.TestOnlyPaid = true;
					beginner.OnClick_BuyItem();
				}
				finally
				{
					C2SModule.Inapp.TestOnlyPaid = false;
				}
				Frames(d, 5);
				// package 1 (100 ruby) comes by post, counted on the city's post badge
				Assert.Equal(unread + 1, LobbyInfo.General_CityInfo.mNonReadPostCnt);
				lock (server.Sync)
				{
					Assert.Equal(ruby, a.Data.Ruby);
					Post gift = Assert.Single(a.Posts);
					Assert.Equal((byte)GIFT_TYPE.DIA, gift.GiftType);
					Assert.Equal(100, gift.Amount);
					Assert.Equal(1, a.ShopBoughtCount(60000001));
					Assert.StartsWith("test-receipt:growth_pack", Assert.Single(a.Data.ShopReceipts));
				}
				// the store purchase is finished only after the server took the receipt
				int bought = gameLog.FindIndex(l => l.Contains("ReceiptData"));
				int finished = gameLog.FindIndex(l => l.Contains("hive - Inapp_Finish"));
				Assert.True(bought >= 0 && finished > bought);
				// the account's first store purchase: the popup closes and the first purchase gift is shown
				UIPopupShopFirst first = OpenedPopup<UIPopupShopFirst>(d, 120);
				Assert.Equal("Ruby 50", Driver.Field<UILabel[]>(first, "_lblNames")[0].text);
			}
			finally
			{
				Application.logMessageReceived -= onLog;
			}
		}
	}

	[Fact]
	public void MonthlyPass_BoughtFromTheCityOffer_DailyRubyTakenOnTheNextStart()
	{
		using (var server = StartTests.CityServer())
		{
			string folder = StartTests.NewFolder();
			Driver d = StartTests.Run(server, folder, x => x.InCity);
			Assert.True(d.InCity);
			// the first city entry offers the pass
			UIPopupShopMasker masker = OpenedPopup<UIPopupShopMasker>(d);
			Account a = AccountOf(server);
			int ruby = a.Data.Ruby;
			try
			{
				C2SModule.Inapp.TestOnlyPaid = true;
				masker.OnClick_BuyItem();
			}
			finally
			{
				C2SModule.Inapp.TestOnlyPaid = false;
			}
			Frames(d, 5);
			lock (server.Sync)
			{
				Assert.Equal(GameHandlers.MonthlyPassDays, a.Data.MonthlyDaysLeft);
				Assert.Equal(0, a.Data.MonthlyNextRecvTime);
				Assert.Equal(100, a.Data.MonthlyAddRuby);
				Assert.Equal(ruby, a.Data.Ruby);
			}
			Assert.NotEqual(0, LobbyInfo.MonthlyRemainNextBuyTime);

			// the player starts the game again: the city offers the day's ruby, taken when the popup closes
			d = StartTests.Run(server, folder, x => x.InCity);
			Assert.True(d.InCity);
			UIPopupShopMonthlyPackage daily = OpenedPopup<UIPopupShopMonthlyPackage>(d);
			Assert.Equal("x100", Driver.Field<UILabel>(daily, "_lblReceiveRuby").text);
			daily.OnClick_Exit();
			Frames(d, 3);
			lock (server.Sync)
			{
				Assert.Equal(ruby + 100, a.Data.Ruby);
				Assert.Equal(GameHandlers.MonthlyPassDays - 1, a.Data.MonthlyDaysLeft);
				Assert.Equal(GameHandlers.SecondsPerDay, a.Data.MonthlyNextRecvTime);
			}
			Assert.Equal(ruby + 100, ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Ruby);
			Assert.True(daily.IsClosed);
			// the pass runs: the city doesn't offer it again
			Assert.True(MonoBehaviourSingleton<LobbyMgr>.Inst.GetUIPopupBy("UIPopupShopMasker") == null
				|| MonoBehaviourSingleton<LobbyMgr>.Inst.GetUIPopupBy("UIPopupShopMasker").IsClosed);
		}
	}

	/// <summary>The player answers yes to the box the game shows (it is found active in the scene).</summary>
	static void AnswerYes<T>(Driver d, string handler) where T : MonoBehaviour
	{
		T box = UnityEngine.Object.FindObjectOfType<T>();
		Assert.True(box != null && box.gameObject.activeInHierarchy, typeof(T).Name + " not shown");
		box.SendMessage(handler);
		Frames(d, 3);
	}

	/// <summary>The player taps a button of the city menu.</summary>
	static void TapCityButton(string name)
	{
		EventDelegate.Execute(CityMenu().transform.Find(name).GetComponent<UIButton>().onClick);
	}

	/// <summary>The player spreads the city menu's character button and taps one of its sub buttons.</summary>
	static void TapCitySubButton(Driver d, string name)
	{
		UICityMenu menu = CityMenu();
		TapCityButton("btn_character");
		Frames(d, 15);
		GameObject button = Array.Find(Driver.Field<GameObject[]>(Driver.Field<NSUISpreadTrigger>(menu, "_triggerCharacter"), "_goSubObjects"), g => g.name == name);
		Assert.True(button.activeSelf, name + " not spread");
		EventDelegate.Execute(button.GetComponent<UIButton>().onClick);
	}

	/// <summary>The player buys one event random box for ruby from the city; the draw's popup opens.</summary>
	static UIPopupShopGachaItemOpen BuyOneEventBox(Driver d)
	{
		CloseBanners(d);
		// the city menu's random box button shows while the city info reports an event box
		Assert.Equal(1, LobbyInfo.General_CityInfo.mExistEventGacha);
		TapCitySubButton(d, "btn_sub_randombox");
		UIPopupShopRandomBox box = OpenedPopup<UIPopupShopRandomBox>(d);

		box.OnClick_OpenOneBox();
		AnswerYes<UIMsgBoxBuyItem>(d, "OnClick_Yes");
		return OpenedPopup<UIPopupShopGachaItemOpen>(d);
	}

	[Fact]
	public void EventRandomBox_BoughtWithRuby_TheDrawnProductIsKept()
	{
		using (var server = StartTests.CityServer())
		{
			Driver d = StartTests.ToCity(server);
			Account a = AccountOf(server);
			int ruby = a.Data.Ruby;
			UIPopupShopGachaItemOpen open = BuyOneEventBox(d);
			GachaDraw drawn;
			lock (server.Sync)
				drawn = Assert.Single(a.Data.EventGachaDrawn);
			// the price was taken (a drawn ruby product is the account's at once)
			int paid = ruby - 30 + (drawn.Type == PRODUCTTYPE.RUBY ? drawn.Count : 0);
			lock (server.Sync)
				Assert.Equal(paid, a.Data.Ruby);
			Assert.Equal(paid, ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Ruby);

			// the player keeps the box's product and closes the draw
			open.OnClick_Confirm();
			Frames(d, 3);
			lock (server.Sync)
			{
				Assert.Empty(a.Data.EventGachaDrawn);
				Assert.Equal(0, a.Data.GachaTicket);
				if (drawn.Type == PRODUCTTYPE.RUBY)
					Assert.Equal(ruby - 30 + drawn.Count, a.Data.Ruby);
				else
				{
					Assert.Equal(ruby - 30, a.Data.Ruby);
					Assert.Contains(a.FindCharacter(101).Items, i => i.Id == drawn.Id && i.Count >= drawn.Count);
				}
			}
			Assert.True(open.IsClosed);
		}
	}

	[Fact]
	public void EventRandomBox_OneDrawnBoxTappedIntoScraps_TheProductIsTakenBack()
	{
		using (var server = StartTests.CityServer())
		{
			Driver d = StartTests.ToCity(server);
			Account a = AccountOf(server);
			int ruby = a.Data.Ruby;
			UIPopupShopGachaItemOpen open = BuyOneEventBox(d);
			GachaDraw drawn;
			lock (server.Sync)
				drawn = Assert.Single(a.Data.EventGachaDrawn);

			// the reveal ends with the one box face up; the player taps it into scraps
			UIShopGachaItem slot = Driver.Field<List<UIShopGachaItem>>(open, "_listGachaItems")[0];
			for (int i = 0; i < 300 && !slot.IsOpen; i++)
				Frames(d, 1);
			slot.OnClick_Ticket();
			Assert.True(slot.IsTicket);
			open.OnClick_Confirm();
			Frames(d, 3);
			lock (server.Sync)
			{
				Assert.Empty(a.Data.EventGachaDrawn);
				Assert.Equal(Singleton<DataMgr>.Inst.GetShopData(drawn.ShopId).EventGachaTicket, a.Data.GachaTicket);
				Assert.Equal(ruby - 30, a.Data.Ruby);
				Assert.DoesNotContain(a.FindCharacter(101).Items, i => i.Id == drawn.Id);
			}
			Assert.Equal(a.Data.GachaTicket, ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GachaTicketScrapCount);
			Assert.True(open.IsClosed);
		}
	}

	[Fact]
	public void RandomBoard_FreeBoxOpened_BoardKeptAndRenewedForRuby()
	{
		using (var server = StartTests.CityServer())
		{
			Driver d = StartTests.ToCity(server);
			CloseBanners(d);
			TapCitySubButton(d, "btn_sub_randomboard");
			UIShopRandomBoard board = OpenedPopup<UIShopRandomBoard>(d);
			Account a = AccountOf(server);
			int ruby = a.Data.Ruby;

			// the free draw: tap box 6 (slot 5) and confirm
			board.OnClick_Buy_One_Free();
			Driver.Field<UIShopRandomBoardItemClick[]>(board, "_listRBItems")[5].SendMessage("OnClick");
			board.OnClick_Buy_Real();
			Frames(d, 3);
			lock (server.Sync)
			{
				RandomBoard kept = a.BoardOf(30000099);
				GachaDraw box = Assert.Single(kept.Opened);
				Assert.Equal(5, box.Slot);
				Assert.Equal(ruby, a.Data.Ruby);
				Assert.Equal(24 * 60 * 60, kept.FreeTicketTime);
				if (box.Type == PRODUCTTYPE.GOLD)
					Assert.Equal(1000 + box.Count, a.Data.GameMoney);
				else
					Assert.Contains(a.FindCharacter(101).Items, i => i.Id == box.Id && i.Count >= box.Count);
			}
			Assert.Equal("99/100", Driver.Field<UILabel>(board, "_lblRemainBoxCount").text);

			// a new board for the refresh price: every box closed again
			board.OnClick_Buy_Reset();
			AnswerYes<UIMsgBoxRandomBoard>(d, "OnButtonYes");
			lock (server.Sync)
			{
				Assert.Empty(a.BoardOf(30000099).Opened);
				Assert.Equal(ruby - 50, a.Data.Ruby);
			}
			Assert.Equal("100/100", Driver.Field<UILabel>(board, "_lblRemainBoxCount").text);
		}
	}

	[Fact]
	public void Language_ChosenInSettings_KeptAndTheLobbyReloaded()
	{
		using (var server = StartTests.CityServer())
		{
			Driver d = StartTests.ToCity(server);
			CloseBanners(d);
			UnityEngine.Object.FindObjectOfType<UICity>().SendMessage("OnClick_OpenOption");
			UIPopupSet set = OpenedPopup<UIPopupSet>(d);
			SystemLanguage before = Singleton<LocalizeMgr>.Inst.LocalizeLanguage;
			SystemLanguage chosen = before == SystemLanguage.Korean ? SystemLanguage.English : SystemLanguage.Korean;
			set.OnClick_ShowLanguagePanel();
			UIPopupSelectLanguage languages = OpenedPopup<UIPopupSelectLanguage>(d);

			// the player taps the language's button, then OK
			Driver.Field<List<UIPopupSelectLanguage.SelectLanguageData>>(languages, "_selectLanguageDataList").Find(l => l.Language == chosen).BtnLanguage.SendMessage("OnClick");
			LobbyMgr lobby = MonoBehaviourSingleton<LobbyMgr>.Inst;
			languages.transform.Find("btn_ok").SendMessage("OnClick");
			Frames(d, 1); // the restart question is answered yes
			Assert.Equal(chosen.ToString(), PlayerPrefs.GetString("Set_Language"));
			Assert.Equal(chosen, Singleton<LocalizeMgr>.Inst.LocalizeLanguage);
			// the lobby loads again, into the city
			for (int i = 0; i < 600 && (MonoBehaviourSingleton<LobbyMgr>.Inst == lobby || MonoBehaviourSingleton<LobbyMgr>.Inst == null); i++)
				Frames(d, 1);
			Assert.NotSame(lobby, MonoBehaviourSingleton<LobbyMgr>.Inst);
			Assert.True(set.IsClosed);
		}
	}
}
