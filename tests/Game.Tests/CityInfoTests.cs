using System;
using System.IO;
using GameServer;
using Play;
using UnityEngine;
using Xunit;

/// <summary>The city summary (General_GetCityInfo) shows what the account holds.</summary>
[Collection("Game")]
public class CityInfoTests
{
	static void Frames(int count)
	{
		for (int i = 0; i < count; i++)
			EngineHost.Frame();
	}

	[Fact]
	public void City_ShowsTheRewardsPostWanderShopSearchChestAndMineTheAccountHolds()
	{
		// a player who reached a daily mission's and an achievement's goal without taking their rewards
		AccountSeed seed = AccountSeed.Load(Path.Combine(AppContext.BaseDirectory, "account.json"));
		seed.Tutorials.Add(1001001);
		seed.Characters.Find(x => x.CharId == 101).Missions.AddRange(new[] { new MissionProgress { MissionId = 2001, Point = 3 }, new MissionProgress { MissionId = 3001, Point = 5 } });
		string file = Path.Combine(StartTests.NewFolder(), "account.json");
		File.WriteAllText(file, seed.ToJson());
		using (var server = new GameServerHost(accountFile: file) { Logger = null })
		{
			server.Start();
			Driver d = StartTests.ToCity(server);
			// on entry the city menu shows the mission and achievement rewards waiting
			UICityMenu menu = UnityEngine.Object.FindObjectOfType<UICityMenu>();
			Assert.True(Driver.Field<NSUIBadgeButton>(menu, "_btnMission").IsShowBadge());
			Assert.True(Driver.Field<NSUIBadgeButton>(menu, "_btnAchive").IsShowBadge());

			BasePage top = MonoBehaviourSingleton<UIWndMgr>.Inst.GetBasePage("UICityTopMenu");
			NSUIBadgeButton post = Driver.Field<NSUIBadgeButton>(top, "_btnPost");
			lock (server.Sync)
			{
				Account a = server.FindAccountByLoginId(HiveMgr.UserInfo.VID);
				a.SendGift(null, Post.BoxGift, (byte)GIFT_TYPE.GOLD, 100);
				a.SearchOpenWanderShop(TimeSpan.FromHours(1));
				a.Search.Dispatches.Add(new SearchDispatch { Idx = 1, MapId = 308001, SearcherIdx = 101, EndsAt = DateTime.UtcNow });
				a.Search.ChestSlots.Add(new ChestSlot { SlotNo = 0, ChestId = GameHandlers.NormalChestId, OpensAt = DateTime.UtcNow });
				a.SearchAddMine((byte)MINE_TYPE.EMPTY, 1, 308001);
			}

			// the player closes the offer shown on entry, leaves the app and comes back: the city asks for its summary again
			MonoBehaviourSingleton<LobbyMgr>.Inst.CloseAllPopup();
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SendMessage("OnApplicationPause", false);
			Frames(5);
			Assert.True(post.IsShowBadge());
			Assert.True(Driver.Field<UIButton>(top, "_btnWanderShop").gameObject.activeSelf);

			// city menu -> adventure -> search: the finished search, the opened chest and the found mine
			UnityEngine.Object.FindObjectOfType<UICityMenu>().SendMessage("OnClickAdventure");
			Frames(30);
			UnityEngine.Object.FindObjectOfType<UIPopupAdventure>().SendMessage("OnClick_Search");
			Frames(30);
			UIPopupSearch search = UnityEngine.Object.FindObjectOfType<UIPopupSearch>();
			NSUIBadgeButton searchButton = Driver.Field<NSUIBadgeButton>(search, "_btnSearch"), chest = Driver.Field<NSUIBadgeButton>(search, "_btnChestbox"), mine = Driver.Field<NSUIBadgeButton>(search, "_btnMine");
			Assert.Equal(Singleton<DataMgr>.Inst.GetStringNameData(111004), searchButton.Str);   // "Search complete"
			Assert.True(searchButton.IsShowBadge() && chest.IsShowBadge() && mine.IsShowBadge());
		}
	}
}
