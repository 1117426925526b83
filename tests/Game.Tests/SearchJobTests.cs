using System;
using System.Linq;
using GameServer;
using masquerade_netmodule;
using Play;
using UnityEngine;
using Xunit;

/// <summary>Search-map dispatch, mines, chest boxes and the wandering merchant, from the city.</summary>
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

	/// <summary>
	/// One search of the map's area as the player runs it: a resting own character woken for ruby (asked,
	/// answered yes), the area, the hunter, send; the search sped up for ruby (asked, answered yes),
	/// confirmed, and its find's panel closed.
	/// </summary>
	static void Search(Driver d, UISearchMap map, UISearchMapAreaBoard board)
	{
		Func<UIScrollSearchMapUserInfo> hunter = () => Rows<UIScrollSearchMapUserInfo>(map, "_dragPanelFriends")
			.OrderBy(r => Driver.Field<HunterDetailInfo>(r, "_hunterDetailInfo").UserStatus).First();
		if (Driver.Field<HunterDetailInfo>(hunter(), "_hunterDetailInfo").UserStatus == (int)SEARCH_USERSTATUS_DETAIL.REST)
		{
			hunter().SendMessage("OnClick_Select");
			Popup<UIMsgBoxBuyItem>().SendMessage("OnClick_Yes");
		}
		board.SendMessage("OnClick_AreaInBoard");
		hunter().SendMessage("OnClick_Select");
		map.SendMessage("OnClick_SendSearch");
		board.SendMessage("OnClick_AreaInBoard");
		RunUntil(d, () => board.GetSearchStatus() == UISearchMapAreaBoard.STATUS_TYPE.COMPLETE);
		board.SendMessage("OnClick_AreaInBoard");
		Assert.True(Driver.Field<GameObject>(map, "_goRewardPanel").activeSelf);
		map.SendMessage("OnClick_RewardConfirm");
	}

	[Fact]
	public void SearchMap_SearchesBringTheMerchantWhoSellsAMineAFriendDigsAndAPlunderSite()
	{
		using (var server = StartTests.CityServer())
		{
			Driver d = StartTests.ToCity(server);
			Account me = Me(server);
			Account friend, rival;
			Mine rivalMine;
			lock (server.Sync)
			{
				me.Data.Ruby = 1000; // for the speed-ups and wake-ups
				bool isNew;
				rival = server.Login("rival-id", out isNew);
				rival.Data.Name = "Rival";
				rival.ActivePCID = 103;
				rivalMine = rival.SearchAddMine((byte)MINE_TYPE.DIG, 1, 308001);
				rivalMine.DefenderIdx = 102;
				rivalMine.DefenderCharId = 102;
				rivalMine.DefenderName = "Rival";
				rivalMine.Gold = 1200;
				rivalMine.EndsAt = DateTime.UtcNow.AddHours(4);
			}

			OpenSearch(d).SendMessage("OnClick_Search");
			RunUntil(d, () => Popup<UISearchMap>() != null);
			UISearchMap map = Popup<UISearchMap>();
			// the map's one area board: the LERAD region (Search row 308001); the hunters are the own characters that aren't playing
			UISearchMapAreaBoard board = Driver.Field<System.Collections.Generic.List<UISearchMapAreaBoard>>(map, "_areaBoards").Single();
			Assert.Equal(308001, board.GetSearchData().Index);
			// searches until the merchant has come and an empty mine and a plunder site are found
			Func<bool> found = () =>
			{
				lock (server.Sync)
					return me.Search.WanderLeavesAt > DateTime.UtcNow && me.Search.Mines.Exists(m => m.Type == (byte)MINE_TYPE.EMPTY) && me.Search.Mines.Exists(m => m.Type == (byte)MINE_TYPE.PLUNDER);
			};
			for (int i = 0; i < 40 && !found(); i++)
				Search(d, map, board);
			Assert.True(found());

			// the merchant: back in the city its button shows; its offers are Merchant row 1's fixed product and one of its others
			map.SendMessage("OnClick_Exit");
			Popup<UIPopupSearch>().SendMessage("OnClick_Exit");
			Popup<UIPopupAdventure>().SendMessage("OnClick_Exit");
			UICityTopMenu top = Popup<UICityTopMenu>();
			Assert.True(Driver.Field<UIButton>(top, "_btnWanderShop").gameObject.activeSelf);
			top.SendMessage("OnClick_OpenWanderShop");
			RunUntil(d, () => Popup<UIPopupWanderMerchant>() != null);
			UIPopupWanderMerchant merchant = Popup<UIPopupWanderMerchant>();
			MerchantData.PRODUCTGROUP[] products = Singleton<DataMgr>.Inst.GetMerchantData(1).StructPRODUCTGROUP;
			UIScrollWanderMerchantItem[] rows = Rows<UIScrollWanderMerchantItem>(merchant, "_dragPanelItems");
			ShopItem[] offers = rows.Select(r => Driver.Field<ShopItem>(r, "_shopItem")).ToArray();
			Assert.Equal(2, offers.Length);
			Assert.Equal(new[] { 600000001, 5, 500 }, new[] { offers[0].mItemID, offers[0].mItemCount, offers[0].mPrice });
			Assert.Contains(products, p => !p.beFixed && p.ItemIndex == offers[1].mItemID && p.Amount == offers[1].mItemCount && p.Price == offers[1].mPrice);

			// buy: the fixed offer, confirmed in the buy box
			int gold, ruby;
			lock (server.Sync)
			{
				gold = me.Data.GameMoney;
				ruby = me.Data.Ruby;
			}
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
			merchant.SendMessage("OnClick_Exit");

			// the found mine: a friend digs it
			Mine mine, site;
			lock (server.Sync)
			{
				bool isNew;
				friend = server.Login("digger-id", out isNew);
				friend.Data.Name = "Digger";
				friend.ActivePCID = 102;
				me.Friends.Add(friend.UserIdx);
				friend.Friends.Add(me.UserIdx);
				mine = me.Search.Mines.First(m => m.Type == (byte)MINE_TYPE.EMPTY);
				site = me.Search.Mines.First(m => m.Type == (byte)MINE_TYPE.PLUNDER);
			}
			OpenSearch(d).SendMessage("OnClick_Mine");
			RunUntil(d, () => Popup<UIPopupMine>() != null);
			UIPopupMine mines = Popup<UIPopupMine>();
			Func<Mine, UIScrollMineInfo> row = m => Rows<UIScrollMineInfo>(mines, "_dragPanelMineList").Single(r => Driver.Field<MineInfo>(r, "_mineInfo").mMineIdx == m.Idx);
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
				gold = me.Data.GameMoney;
				ruby = me.Data.Ruby;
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

			// plunder: the found plunder site lists the rival's mine being dug; choosing it starts the plunder battle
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
			Assert.Equal(STAGE_TYPE.PVP_PLUNDER, ImmortalMonoBehaviourSingleton<GameMgr>.Inst.StageType);
		}
	}
}
