using System;
using System.Collections.Generic;
using GameServer;
using Play;
using UnityEngine;
using Xunit;

/// <summary>Jobs 34-38: shop, cash packages, monthly pass, gacha and settings, reached from the city.</summary>
[Collection("Game")]
public class ShopJobTests
{
	static Account AccountOf(GameServerHost server)
	{
		lock (server.Sync)
			return server.FindAccountByLoginId(HiveMgr.UserInfo.VID);
	}

	/// <summary>Runs frames (message boxes answered) until the popup is open.</summary>
	static T OpenedPopup<T>(Driver d, int frames = 300) where T : BasePopup
	{
		for (int i = 0; i < frames; i++)
		{
			BasePopup popup = MonoBehaviourSingleton<LobbyMgr>.Inst.GetUIPopupBy(typeof(T).Name);
			if (popup != null && !popup.IsClosed && popup.gameObject.activeInHierarchy)
				return (T)popup;
			Frames(d, 1);
		}
		throw new Exception(typeof(T).Name + " did not open");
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

	/// <summary>
	/// The popup as the game will open it (UIWndMgr keeps one instance per class), given values its
	/// prefab holds in the inspector, which this tree's blank placeholders don't have.
	/// </summary>
	static T PrefabValues<T>(Action<T> values) where T : BasePopup
	{
		T popup = (T)MonoBehaviourSingleton<UIWndMgr>.Inst.GetBasePopup(typeof(T).Name);
		values(popup);
		return popup;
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

	[Fact]
	public void ShopBrowse_TabsListTheRowsTheServerOffers()
	{
		using (var server = StartTests.CityServer())
		{
			Driver d = StartTests.ToCity(server);
			CloseBanners(d);
			// the shop prefab's six category tabs (hot event, equipment, ruby, gold, functional, topaz)
			PrefabValues<UIPopupShop>(p =>
			{
				var tabs = new UIToggle[6];
				for (int i = 0; i < tabs.Length; i++)
				{
					tabs[i] = new GameObject("tab" + i).AddComponent<UIToggle>();
					tabs[i].transform.SetParent(p.transform, false);
				}
				typeof(UIPopupShop).GetField("_toggleButtons", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(p, tabs);
			});
			CityMenu().OnClickShop();
			UIPopupShop shop = OpenedPopup<UIPopupShop>(d);

			shop.SendMessage("OnClick_Ruby");
			shop.SendMessage("OnClick_Gold");
			shop.SendMessage("OnClick_Equipment");
			var tabs = Driver.Field<Dictionary<SHOPCATEGORY, List<ShopItem_Client>>>(shop, "_dicCommonShopItems");

			ShopItem_Client ruby = Assert.Single(tabs[SHOPCATEGORY.RUBY]);
			Assert.Equal(10000001, ruby.Data.Index);
			ShopItem_Client gold = Assert.Single(tabs[SHOPCATEGORY.GOLD]);
			Assert.Equal(20000001, gold.ItemID);
			Assert.Equal((byte)CURRENCY.RUBY, gold.MoneyType);
			Assert.Equal(10, gold.RealPrice);
			// the equipment row is for the Lambast class the player chose
			Assert.Equal(40000001, Assert.Single(tabs[SHOPCATEGORY.EQUIPMENT]).ItemID);
			Assert.False(Driver.Field<UILabel>(shop, "_lblEmptyProductMsg").gameObject.activeSelf);
		}
	}

	[Fact]
	public void Settings_FramePushAndSoundAreKept()
	{
		using (var server = StartTests.CityServer())
		{
			Driver d = StartTests.ToCity(server);
			UnityEngine.Object.FindObjectOfType<UICity>().SendMessage("OnClick_OpenOption");
			UIPopupSet set = OpenedPopup<UIPopupSet>(d);

			set.SendMessage("selectFrameSimpleInfo", 2000);
			set.SendMessage("OnToggle_PushAll_Off");
			set.SendMessage("OnClick_BGMMinus");
			Frames(d, 5);

			Account a = AccountOf(server);
			Assert.Equal(2000, a.FindCharacter(101).BadgeId);
			Assert.Equal(2000, ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.Info.mBadgeID);
			Assert.Equal(0, a.Data.Push.PushAll);
			Assert.Equal(0, a.Data.Push.Notice);
			Assert.Equal(0.9f, PlayerPrefs.GetFloat("BGMVolume", 1f), 3);
		}
	}

	static void SetField(object target, string name, object value)
	{
		target.GetType().GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(target, value);
	}

	[Fact]
	public void CashPackage_UnpaidGivesNothing_PaidReceiptIsGrantedByTheServer()
	{
		using (var server = StartTests.CityServer())
		{
			Driver d = StartTests.ToCity(server);
			CloseBanners(d);
			var serverLog = new List<string>();
			server.Logger = line => { lock (serverLog) serverLog.Add(line); };
			var gameLog = new List<string>();
			Application.LogCallback onLog = (text, stack, type) => gameLog.Add(text);
			Application.logMessageReceived += onLog;
			try
			{
				// the beginner popup's inspector shop id; the city info lists the growth pack on sale
				PrefabValues<UIPopupShopBeginner>(p => SetField(p, "_shopID", 60000001));
				Assert.Contains(60000001, LobbyInfo.General_CityInfo.mListShopID);
				MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupShopBeginner");
				UIPopupShopBeginner beginner = OpenedPopup<UIPopupShopBeginner>(d);
				Account a = AccountOf(server);
				int ruby = a.Data.Ruby;

				// billing answers unpaid: the purchase never reaches the server and nothing is given
				beginner.OnClick_BuyItem();
				Frames(d, 5);
				lock (server.Sync)
				{
					Assert.Equal(ruby, a.Data.Ruby);
					Assert.Empty(a.Data.ShopBought);
					Assert.Empty(a.Data.ShopReceipts);
				}
				lock (serverLog) Assert.DoesNotContain(serverLog, l => l.Contains("shop 60000001"));
				Assert.Contains(gameLog, l => l.Contains("Failed to purchase shop item"));

				gameLog.Clear();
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
				lock (server.Sync)
				{
					Assert.Equal(ruby + 100, a.Data.Ruby); // package 1: 100 ruby
					Assert.Equal(1, a.ShopBoughtCount(60000001));
					Assert.StartsWith("test-receipt:growth_pack", Assert.Single(a.Data.ShopReceipts));
				}
				// the store purchase is finished only after the server took the receipt
				int bought = gameLog.FindIndex(l => l.Contains("ReceiptData"));
				int finished = gameLog.FindIndex(l => l.Contains("hive - Inapp_Finish"));
				Assert.True(bought >= 0 && finished > bought);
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
				Assert.Equal(30, a.Data.MonthlyDaysLeft);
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
				Assert.Equal(29, a.Data.MonthlyDaysLeft);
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

	/// <summary>The player buys one event random box for ruby from the city; the draw's popup opens.</summary>
	static UIPopupShopGachaItemOpen BuyOneEventBox(Driver d)
	{
		CloseBanners(d);
		// the city menu's random box button shows while the city info reports an event box
		Assert.Equal(1, LobbyInfo.General_CityInfo.mExistEventGacha);
		MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupShopRandomBox");
		UIPopupShopRandomBox box = OpenedPopup<UIPopupShopRandomBox>(d);

		// the buy box prefab's message
		var flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Static;
		typeof(GameUIMgr).GetMethod("initMsgBoxBuyItem", flags).Invoke(ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst, null);
		SetField(typeof(GameUIMgr).GetField("_uiMsgBoxBuyItem", flags).GetValue(null), "_defaultMsgID", 102405);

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
			// the board prefab's shop row (the free draw of the shop's gacha list) and its boxes
			PrefabValues<UIShopRandomBoard>(p =>
			{
				SetField(p, "_randomBoardItemID", 30000099);
				GameObject boxes = Driver.Field<GameObject>(p, "_goRBItems");
				var box = Resources.Load<UIShopRandomBoardItemClick>("UI/shop/UIShopRandomBoardItemClick");
				for (int i = 0; i < GameHandlers.BoardBoxes; i++)
					UnityEngine.Object.Instantiate(box).transform.SetParent(boxes.transform, false);
			});
			MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIShopRandomBoard");
			UIShopRandomBoard board = OpenedPopup<UIShopRandomBoard>(d);
			Account a = AccountOf(server);
			int ruby = a.Data.Ruby;

			// the free draw: pick box 5 and confirm
			board.OnClick_Buy_One_Free();
			board.OnClick_SelectItem(5);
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
			// the language prefab's buttons
			PrefabValues<UIPopupSelectLanguage>(p =>
			{
				var buttons = new List<UIPopupSelectLanguage.SelectLanguageData>();
				foreach (SystemLanguage language in new[] { SystemLanguage.Korean, SystemLanguage.English })
				{
					var button = new GameObject("btn_" + language).AddComponent<UIButton>();
					button.transform.SetParent(p.transform, false);
					buttons.Add(new UIPopupSelectLanguage.SelectLanguageData { Language = language, BtnLanguage = button });
				}
				SetField(p, "_selectLanguageDataList", buttons);
			});
			set.OnClick_ShowLanguagePanel();
			UIPopupSelectLanguage languages = OpenedPopup<UIPopupSelectLanguage>(d);

			languages.SendMessage(chosen == SystemLanguage.Korean ? "OnClick_LanguageKR" : "OnClick_LanguageUS", Vector3.zero);
			LobbyMgr lobby = MonoBehaviourSingleton<LobbyMgr>.Inst;
			languages.OnClick_LanguageOK();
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
