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

	/// <summary>
	/// What a popup's prefab gives its scroll list and the blank placeholder doesn't: the row template
	/// (a prefab of the row's class) and a cell size. UIWndMgr keeps the one instance the game opens.
	/// </summary>
	static void WithRows(string popupClass, string panel, string row)
	{
		BasePopup popup = MonoBehaviourSingleton<UIWndMgr>.Inst.GetBasePopup(popupClass);
		UIDraggableRecyclePanel list = Driver.Field<UIDraggableRecyclePanel>(popup, panel);
		list.TemplatePrefab = Resources.Load<GameObject>("UI/Lobby/Scroll/" + row);
		list.CellWidth = list.CellHeight = 100;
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

	/// <summary>The rows a popup's prefab holds in a serialized array (the blank prefab has none): blank copies of the row's prefab.</summary>
	static T[] PrefabRows<T>(string popupClass, string field, int count) where T : MonoBehaviour
	{
		BasePopup popup = MonoBehaviourSingleton<UIWndMgr>.Inst.GetBasePopup(popupClass);
		GameObject row = Resources.Load<GameObject>(typeof(T).Name);
		T[] rows = Enumerable.Range(0, count).Select(i =>
		{
			GameObject go = UnityEngine.Object.Instantiate(row);
			go.transform.SetParent(popup.transform, false);
			return go.GetComponent<T>();
		}).ToArray();
		popup.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(popup, rows);
		return rows;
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
			UIChestboxItem[] slots = PrefabRows<UIChestboxItem>("UIChestbox", "_chestBoxItems", 4);
			search.SendMessage("OnClick_Chestbox");
			RunUntil(d, () => Popup<UIChestbox>() != null);
			UIChestbox chestbox = Popup<UIChestbox>();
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
	public void WanderingMerchant_BuysAStackForGoldAndRefreshesTheOffersForRuby()
	{
		using (var server = StartTests.CityServer())
		{
			Driver d = StartTests.ToCity(server);
			Account me = Me(server);
			int gold, ruby;
			lock (server.Sync)
			{
				GameHandlers.OpenWanderShop(me);
				gold = me.Data.GameMoney;
				ruby = me.Data.Ruby;
			}

			WithRows("UIPopupWanderMerchant", "_dragPanelItems", "UIScrollWanderMerchantItem");
			RunUntil(d, () => Popup<UICityTopMenu>() != null);
			Popup<UICityTopMenu>().SendMessage("OnClick_OpenWanderShop");
			RunUntil(d, () => Popup<UIPopupWanderMerchant>() != null);
			UIPopupWanderMerchant merchant = Popup<UIPopupWanderMerchant>();

			// the buy box prefab's message (the same row the shop's buy box shows)
			var flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Static;
			typeof(GameUIMgr).GetMethod("initMsgBoxBuyItem", flags).Invoke(ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst, null);
			object buyBox = typeof(GameUIMgr).GetField("_uiMsgBoxBuyItem", flags).GetValue(null);
			buyBox.GetType().GetField("_defaultMsgID", flags).SetValue(buyBox, 102405);

			// buy: the one offer (five of Merchant row 1's item for 500 gold), confirmed in the buy box
			UIScrollWanderMerchantItem row = Rows<UIScrollWanderMerchantItem>(merchant, "_dragPanelItems").Single();
			row.SendMessage("OnClick_Item");
			RunUntil(d, () => Driver.Field<ShopItem>(row, "_shopItem").mItemCount == 0);
			lock (server.Sync)
			{
				Assert.Equal(gold - 500, me.Data.GameMoney);
				Assert.Equal(5, me.FindCharacter(me.ActivePCID).Items.Single(i => i.Id == 600000001).Count);
				Assert.Equal(0, me.Search.WanderItems[0].Count);
			}
			Assert.Equal(gold - 500, ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Gold);

			// refresh: once a visit, for MERCHANT_REFRESHRUBY_1ST ruby; the sold slot is stocked again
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
}
