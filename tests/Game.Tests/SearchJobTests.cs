using System;
using System.Linq;
using GameServer;
using masquerade_netmodule;
using Play;
using UnityEngine;
using Xunit;

/// <summary>Jobs 30-33: search-map dispatch, mines, chest boxes and the wandering merchant, from the city.</summary>
[Collection("Game")]
public class SearchJobTests
{
	/// <summary>Runs frames, answering message boxes yes (Driver.Update answers each box object once only), until the condition holds.</summary>
	static void RunUntil(Driver d, Func<bool> done, int frames = 300)
	{
		for (int i = 0; i < frames && !done(); i++)
		{
			EngineHost.Frame();
			AnswerYes();
		}
		Assert.True(done());
	}

	static void AnswerYes()
	{
		UIMsgBox box = UnityEngine.Object.FindObjectOfType<UIMsgBox>();
		if (box != null)
			box.SendMessage("OnButtonYes");
		UIMsgBoxBuyItem buy = UnityEngine.Object.FindObjectOfType<UIMsgBoxBuyItem>();
		if (buy != null)
			buy.SendMessage("OnClick_Yes");
	}

	/// <summary>The shown rows of a popup's recycle list.</summary>
	static T[] Rows<T>(MonoBehaviour popup, string panel) where T : MonoBehaviour
	{
		return Driver.Field<UIDraggableRecyclePanel>(popup, panel).GetComponentsInChildren<T>(true).Where(r => r.gameObject.activeSelf).ToArray();
	}

	static T Popup<T>() where T : MonoBehaviour
	{
		T popup = UnityEngine.Object.FindObjectOfType<T>();
		return popup != null && popup.gameObject.activeInHierarchy ? popup : null;
	}

	static Account Me(GameServerHost server)
	{
		lock (server.Sync)
			return server.FindAccountByLoginId(HiveMgr.UserInfo.VID);
	}

	/// <summary>City menu -> adventure -> search: the search popup, as the player opens it.</summary>
	static UIPopupSearch OpenSearch(Driver d)
	{
		RunUntil(d, () => Popup<UICityMenu>() != null);
		Popup<UICityMenu>().SendMessage("OnClickAdventure");
		RunUntil(d, () => Popup<UIPopupAdventure>() != null);
		Popup<UIPopupAdventure>().SendMessage("OnClick_Search");
		RunUntil(d, () => Popup<UIPopupSearch>() != null);
		return Popup<UIPopupSearch>();
	}

	[Fact]
	public void ChestBox_AssignedChestIsSpedUpWithRubyAndOpenedForItsGold()
	{
		using (var server = StartTests.CityServer())
		{
			Driver d = StartTests.ToCity(server);
			Account me = Me(server);
			int gold, ruby;
			lock (server.Sync)
			{
				me.SearchAddChest(GameHandlers.NormalChestId, 1);
				gold = me.Data.GameMoney;
				ruby = me.Data.Ruby;
			}

			UIPopupSearch search = OpenSearch(d);
			search.SendMessage("OnClick_Chestbox");
			RunUntil(d, () => Popup<UIChestbox>() != null);
			UIChestbox chestbox = Popup<UIChestbox>();
			UIChestboxItem[] slots = Driver.Field<UIChestboxItem[]>(chestbox, "_chestBoxItems");
			Assert.Equal("x 1", Driver.Field<UILabel>(chestbox, "_lblNormalBoxCount").text);

			// assign: the normal chest goes into the first free slot and starts opening
			chestbox.SendMessage("OnClick_NormalBox");
			lock (server.Sync)
			{
				Assert.Equal(0, me.Search.Chests[GameHandlers.NormalChestId]);
				Assert.Equal(GameHandlers.NormalChestId, me.Search.ChestSlots.Single(s => s.SlotNo == 0).ChestId);
			}
			Assert.Equal("x 0", Driver.Field<UILabel>(chestbox, "_lblNormalBoxCount").text);
			Assert.True(slots[0].IsRemainTime);

			// speed up and open: the slot's ruby price is asked (answered yes), then the chest opens
			slots[0].SendMessage("OnClick_Select");
			RunUntil(d, () => slots[0].IsEmpty);
			lock (server.Sync)
			{
				Assert.Empty(me.Search.ChestSlots);
				Assert.Equal(ruby - 10, me.Data.Ruby);
				Assert.Equal(gold + 100, me.Data.GameMoney);
			}
			Assert.Equal(ruby - 10, ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Ruby);
			Assert.Equal(gold + 100, ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Gold);
		}
	}

	[Fact]
	public void WanderingMerchant_OffersTheTablesProductsRefusesTooLittleGoldAndSellsAStack()
	{
		using (var server = StartTests.CityServer())
		{
			Driver d = StartTests.ToCity(server);
			Account me = Me(server);
			int gold, ruby;
			lock (server.Sync)
			{
				me.SearchOpenWanderShop(TimeSpan.FromHours(2));
				gold = me.Data.GameMoney;
				ruby = me.Data.Ruby;
			}

			RunUntil(d, () => Popup<UICityTopMenu>() != null);
			Popup<UICityTopMenu>().SendMessage("OnClick_OpenWanderShop");
			RunUntil(d, () => Popup<UIPopupWanderMerchant>() != null);
			UIPopupWanderMerchant merchant = Popup<UIPopupWanderMerchant>();

			// the offers: Merchant row 1's fixed product, then one of its other products
			MerchantData.PRODUCTGROUP[] products = Singleton<DataMgr>.Inst.GetMerchantData(1).StructPRODUCTGROUP;
			UIScrollWanderMerchantItem[] rows = Rows<UIScrollWanderMerchantItem>(merchant, "_dragPanelItems");
			ShopItem[] offers = rows.Select(r => Driver.Field<ShopItem>(r, "_shopItem")).ToArray();
			Assert.Equal(2, offers.Length);
			Assert.Equal(new[] { 600000001, 5, 500 }, new[] { offers[0].mItemID, offers[0].mItemCount, offers[0].mPrice });
			Assert.Contains(products, p => !p.beFixed && p.ItemIndex == offers[1].mItemID && p.Amount == offers[1].mItemCount && p.Price == offers[1].mPrice);
			Assert.True(offers[1].mPrice > gold);

			// too little gold: the buy box's yes shows the game's not-enough-gold message, nothing is bought
			rows[1].SendMessage("OnClick_Item");
			UIMsgBoxBuyItem buyBox = Popup<UIMsgBoxBuyItem>();
			buyBox.SendMessage("OnClick_Yes");
			UIMsgBox notEnough = Popup<UIMsgBox>();
			Assert.Equal(Singleton<DataMgr>.Inst.GetStringNameData(112013), Driver.Field<UILabel>(notEnough, "_contents").text);
			lock (server.Sync)
				Assert.Equal(gold, me.Data.GameMoney);
			Assert.NotEqual(0, offers[1].mItemCount);
			notEnough.SendMessage("OnButtonConfirm");

			// buy: the fixed offer, confirmed in the buy box
			rows[0].SendMessage("OnClick_Item");
			Popup<UIMsgBoxBuyItem>().SendMessage("OnClick_Yes");
			Assert.Equal(0, offers[0].mItemCount);
			lock (server.Sync)
			{
				Assert.Equal(gold - 500, me.Data.GameMoney);
				Assert.Equal(5, me.FindCharacter(me.ActivePCID).Items.Single(i => i.Id == 600000001).Count);
				Assert.Equal(0, me.Search.WanderItems[0].Count);
			}
			Assert.Equal(gold - 500, ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Gold);

			// refresh: once a visit, for MERCHANT_REFRESHRUBY_1ST ruby; the table's offers are stocked again
			merchant.SendMessage("OnClick_Refresh");
			RunUntil(d, () => Driver.Field<byte>(merchant, "_refreshCount") == 1);
			lock (server.Sync)
			{
				Assert.Equal(ruby - 10, me.Data.Ruby);
				Assert.Equal(5, me.Search.WanderItems[0].Count);
			}
			Assert.Equal(ruby - 10, ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Ruby);
			Assert.Equal(5, Driver.Field<System.Collections.Generic.List<ShopItem>>(merchant, "_listShopItem")[0].mItemCount);
		}
	}

	[Fact]
	public void SearchMap_SendsAnOwnCharacterSpeedsTheSearchUpAndTakesTheFoundChest()
	{
		using (var server = StartTests.CityServer())
		{
			Driver d = StartTests.ToCity(server);
			Account me = Me(server);
			int ruby;
			lock (server.Sync)
				ruby = me.Data.Ruby;

			OpenSearch(d).SendMessage("OnClick_Search");
			RunUntil(d, () => Popup<UISearchMap>() != null);
			UISearchMap map = Popup<UISearchMap>();
			// the map's one area board: the LERAD region (Search row 308001)
			UISearchMapAreaBoard board = Driver.Field<System.Collections.Generic.List<UISearchMapAreaBoard>>(map, "_areaBoards").Single();
			Assert.Equal(308001, board.GetSearchData().Index);
			Assert.Equal(UISearchMapAreaBoard.STATUS_TYPE.WAIT, board.GetSearchStatus());

			// dispatch: the area, then the player's PHAEDRA (the own characters that aren't playing are the hunters), then send
			board.SendMessage("OnClick_AreaInBoard");
			UIScrollSearchMapUserInfo phaedra = Rows<UIScrollSearchMapUserInfo>(map, "_dragPanelFriends")
				.Single(r => Driver.Field<HunterDetailInfo>(r, "_hunterDetailInfo").Info.mUsingCharacterID == 102);
			phaedra.SendMessage("OnClick_Select");
			map.SendMessage("OnClick_SendSearch");
			lock (server.Sync)
				Assert.Equal(102, me.Search.Dispatches.Single(x => x.MapId == 308001).CharId);
			Assert.Equal(UISearchMapAreaBoard.STATUS_TYPE.SEARCHING, board.GetSearchStatus());

			// speed up: the whole search left costs the row's Ruby_QuickSearch (asked, answered yes)
			board.SendMessage("OnClick_AreaInBoard");
			RunUntil(d, () => board.GetSearchStatus() == UISearchMapAreaBoard.STATUS_TYPE.COMPLETE);
			lock (server.Sync)
				Assert.Equal(ruby - 10, me.Data.Ruby);
			Assert.Equal(ruby - 10, ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Ruby);

			// confirm: the search found a chest box; the hunter rests
			board.SendMessage("OnClick_AreaInBoard");
			Assert.True(Driver.Field<GameObject>(map, "_goRewardPanel").activeSelf);
			Assert.Equal("UIChestbox", Driver.Field<string>(map, "_popupClassName"));
			lock (server.Sync)
			{
				Assert.Empty(me.Search.Dispatches);
				Assert.Equal(1, me.Search.Chests[GameHandlers.NormalChestId]);
				Assert.True(me.Search.Resting.ContainsKey(102));
			}
		}
	}

	[Fact]
	public void Mine_FriendDigsAnEmptyMineTheDugOutMineIsCollectedAndAPlunderStarts()
	{
		using (var server = StartTests.CityServer())
		{
			Driver d = StartTests.ToCity(server);
			Account me = Me(server);
			Account friend, rival;
			Mine mine, site, rivalMine;
			int gold, ruby;
			lock (server.Sync)
			{
				bool isNew;
				friend = server.Login("digger-id", out isNew);
				friend.Data.Name = "Digger";
				friend.ActivePCID = 102;
				me.Friends.Add(friend.UserIdx);
				friend.Friends.Add(me.UserIdx);
				rival = server.Login("rival-id", out isNew);
				rival.Data.Name = "Rival";
				rival.ActivePCID = 103;
				rivalMine = rival.SearchAddMine((byte)MINE_TYPE.DIG, 1, 308001);
				rivalMine.DefenderIdx = 102;
				rivalMine.DefenderCharId = 102;
				rivalMine.DefenderName = "Rival";
				rivalMine.Gold = 1200;
				rivalMine.EndsAt = DateTime.UtcNow.AddHours(4);
				mine = me.SearchAddMine((byte)MINE_TYPE.EMPTY, 1, 308001);
				site = me.SearchAddMine((byte)MINE_TYPE.PLUNDER, 1, 308001);
				gold = me.Data.GameMoney;
				ruby = me.Data.Ruby;
			}

			OpenSearch(d).SendMessage("OnClick_Mine");
			RunUntil(d, () => Popup<UIPopupMine>() != null);
			UIPopupMine mines = Popup<UIPopupMine>();
			Func<Mine, UIScrollMineInfo> row = m => Rows<UIScrollMineInfo>(mines, "_dragPanelMineList").Single(r => Driver.Field<MineInfo>(r, "_mineInfo").mMineIdx == m.Idx);

			// dig: the empty mine, the friend as its defender, OK
			row(mine).SendMessage("OnClick_MineInfo");
			RunUntil(d, () => Popup<UIPopupMineDefense>() != null);
			UIPopupMineDefense defense = Popup<UIPopupMineDefense>();
			Rows<UIScrollMineUserInfo>(defense, "_dragPanelFriendList").Single().SendMessage("OnClick_Select");
			defense.SendMessage("OnClick_OK");
			lock (server.Sync)
			{
				Assert.Equal((byte)MINE_TYPE.DIG, mine.Type);
				Assert.Equal(friend.UserIdx, mine.DefenderIdx);
				mine.EndsAt = DateTime.UtcNow; // the dig's hours go by
			}

			// collect: the dug-out mine's progress popup, OK: its gold, ruby and material come in
			RunUntil(d, () => Popup<UIPopupMineDefense>() == null);
			row(mine).SendMessage("OnClick_MineInfo");
			RunUntil(d, () => Popup<UIPopupMineProgress>() != null);
			Popup<UIPopupMineProgress>().SendMessage("OnClick_OK");
			lock (server.Sync)
			{
				Assert.DoesNotContain(mine, me.Search.Mines);
				Assert.Equal(gold + 1200, me.Data.GameMoney);
				Assert.Equal(ruby + 1, me.Data.Ruby);
				Assert.Equal(1, me.FindCharacter(me.ActivePCID).Items.Single(i => i.Id == 1800000001).Count);
			}
			Assert.Equal(gold + 1200, ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Gold);

			// plunder: the plunder site lists the rival's mine being dug; choosing it starts the plunder battle
			RunUntil(d, () => Popup<UIPopupMineProgress>() == null);
			row(site).SendMessage("OnClick_MineInfo");
			RunUntil(d, () => Popup<UIPopupMinePlunderTarget>() != null);
			UIMinePlunderTargetInfo[] targets = Popup<UIPopupMinePlunderTarget>().PlunderTargetInfos;
			Assert.Single(targets, t => t.gameObject.activeSelf);
			targets[0].SendMessage("OnClick_Plunder");
			RunUntil(d, () => Popup<UIPopupMinePlunderStart>() != null);
			lock (server.Sync)
			{
				Assert.Equal(rivalMine.Idx, me.Search.Plunder.TargetMineIdx);
				Assert.Equal(site.Idx, me.Search.Plunder.SiteMineIdx);
			}
			Assert.Equal(me.Search.Plunder.Idx, ImmortalMonoBehaviourSingleton<GameMgr>.Inst.PlunderIdx);
			Assert.Equal(STAGE_TYPE.PVP_PLUNDER, ImmortalMonoBehaviourSingleton<GameMgr>.Inst.StageType);
		}
	}
}
