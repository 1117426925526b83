using System;
using GameServer;
using Play;
using UnityEngine;
using Xunit;

/// <summary>Arena, world boss, corps battle, daily dungeon, infinite tower, from the city.</summary>
[Collection("Game")]
public class BattleJobTests
{
	/// <summary>Runs frames (answering message boxes) until the popup is shown.</summary>
	static T Shown<T>(Driver d, int frames = 300) where T : MonoBehaviour
	{
		for (int i = 0; i < frames; i++)
		{
			T popup = UnityEngine.Object.FindObjectOfType<T>();
			if (popup != null && popup.gameObject.activeInHierarchy)
				return popup;
			Frame(d);
		}
		throw new Exception(typeof(T).Name + " was not shown");
	}

	static void Frames(Driver d, int frames)
	{
		for (int i = 0; i < frames; i++)
			Frame(d);
	}

	/// <summary>
	/// One frame; a message box is answered yes (or OK) each time it shows. The start's driver
	/// answers the box only once per object (it forgets its taps under another tuple type).
	/// </summary>
	static void Frame(Driver d)
	{
		EngineHost.Frame();
		UIMsgBox box = UnityEngine.Object.FindObjectOfType<UIMsgBox>();
		if (box != null && box.gameObject.activeInHierarchy)
		{
			Console.WriteLine("[Test] message box: " + Driver.Field<UILabel>(box, "_contents").text);
			box.SendMessage(Driver.Field<GameObject>(box, "_button_TwoCount").activeSelf ? "OnButtonYes" : "OnButtonConfirm");
		}
		d.Update();
	}

	static Account ServerAccount(GameServerHost server)
	{
		lock (server.Sync)
			return server.FindAccountByLoginId(HiveMgr.UserInfo.VID);
	}

	/// <summary>
	/// The city's menu page, through LobbyMgr: its blank placeholder holds the free-gacha label as
	/// its own child, so hiding that label's parent hides the page itself.
	/// </summary>
	static UICityMenu CityMenu()
	{
		return (UICityMenu)Driver.Field<BasePage>(MonoBehaviourSingleton<LobbyMgr>.Inst, "_uiPageCityMenu");
	}

	static UIPopupChallenge Challenge(Driver d)
	{
		CityMenu().OnClickChallenge();
		return Shown<UIPopupChallenge>(d);
	}

	/// <summary>Runs frames until the scene is loaded.</summary>
	static void Loaded(Driver d, string scene, int frames = 300)
	{
		for (int i = 0; i < frames && Application.loadedLevelName != scene; i++)
			Frame(d);
		Assert.Equal(scene, Application.loadedLevelName);
	}

	[Fact]
	public void WorldBoss_AFightForATicketPostsTheJoinRewardAndRanksThePlayer()
	{
		using (var server = StartTests.CityServer())
		{
			Driver d = StartTests.ToCity(server);
			Challenge(d).SendMessage("OnClick_WorldBoss");
			UIPopupWorldBoss boss = Shown<UIPopupWorldBoss>(d);

			Assert.Equal("Golem", Driver.Field<UILabel>(boss, "_lblBossName").text);
			Assert.Equal("100.00%", Driver.Field<UILabel>(boss, "_lblBossHp").text);
			Assert.Equal("-", Driver.Field<UILabel>(boss, "_lblMyCharRank").text); // no damage dealt yet

			boss.SendMessage("OnClick_Start");
			Loaded(d, "Stage_WorldBoss");

			Account a = ServerAccount(server);
			Assert.Equal(2, a.Data.WorldBossTicket);
			Assert.Equal(a.Battle.BossSession, ImmortalMonoBehaviourSingleton<GameMgr>.Inst.BattleSesssionKey);
			Assert.Equal(STAGE_TYPE.WorldBoss, ImmortalMonoBehaviourSingleton<GameMgr>.Inst.StageType);

			// the game's step after a won stage ends the fight; the first join's reward is posted
			Frames(d, 60);
			UnityEngine.Object.FindObjectOfType<InGameUIHandler>().SendMessage("showResultSuccess");
			Shown<UIResultWorldBoss>(d).OnClick_End();
			Loaded(d, "Lobby_forest");
			boss = Shown<UIPopupWorldBoss>(d);
			Frames(d, 5);
			Assert.Equal(1, a.Battle.BossPlays);
			Assert.Equal(100, Assert.Single(a.Posts, p => p.Box == Post.BoxGift).Amount); // worldbossreward's join reward
			// the ranking lists the one player who fought
			UIScrollWorldBossRanker ranker = Shown<UIScrollWorldBossRanker>(d);
			Assert.Equal("icon_grade_1", Driver.Field<UISprite>(ranker, "_sprRank").spriteName);
		}
	}

	[Fact]
	public void WorldBoss_StartWithoutATicketLeftOnTheServerIsRefusedAndNoFightLoads()
	{
		using (var server = StartTests.CityServer())
		{
			Driver d = StartTests.ToCity(server);
			Account a = ServerAccount(server);
			lock (server.Sync)
				a.Data.WorldBossTicket = 0; // used up elsewhere since the city showed 3
			Challenge(d).SendMessage("OnClick_WorldBoss");
			UIPopupWorldBoss boss = Shown<UIPopupWorldBoss>(d);

			boss.SendMessage("OnClick_Start");
			Frames(d, 60);

			Assert.Equal("Lobby_forest", Application.loadedLevelName);
			Assert.Null(a.Battle.BossSession);
			Assert.Equal(0, a.Data.WorldBossTicket);
			Assert.Equal(3, ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.WorldBossTicket);
		}
	}

	[Fact]
	public void CorpsBattle_SummonedStartedAndItsRewardTakenOnceOver()
	{
		using (var server = StartTests.CityServer())
		{
			Driver d = StartTests.ToCity(server);
			Challenge(d).SendMessage("OnClick_CropsBattle");
			Shown<UICorpsBattle>(d);
			Assert.Equal(5, ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.TicketCropsBattle);

			// the first rank's row of the summon tab, confirmed yes
			Shown<UIScrollCorpsBattleSummon>(d).OnClick_Summon();
			Frames(d, 5);

			Account a = ServerAccount(server);
			Assert.Equal(4, a.Battle.CorpsTickets.Current);
			Assert.Equal(4, ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.TicketCropsBattle);
			masquerade_netmodule.CorpBattleInfo mine = Assert.Single(LobbyInfo.ListCorpsBattle);
			Assert.Equal(a.UserIdx, mine.mOwnerUserIdx);
			Assert.Equal(10, mine.mRemainNPCCnt);

			// the playing tab's row opens the start screen; its start enters the corps stage
			Shown<UIScrollCorpsBattlePlaying>(d).OnClick_Confirm();
			Shown<UICorpsBattleStart>(d).OnClick_GameStart();
			Loaded(d, "Stage_Corps");
			Assert.Equal(a.Battle.CorpsSession, ImmortalMonoBehaviourSingleton<GameMgr>.Inst.BattleSesssionKey);
			Assert.Equal(STAGE_TYPE.CorpsBattle, ImmortalMonoBehaviourSingleton<GameMgr>.Inst.StageType);

			// the stage's rooms are level art: the corps result needs the stage's info panel that
			// only a started room makes, so the player leaves through the pause menu, and the
			// battle's time runs out meanwhile
			lock (server.Sync)
				a.Battle.SummonedCorps.End = DateTime.UtcNow;
			Frames(d, 60);
			UnityEngine.Object.FindObjectOfType<InGameUIHandler>().SendMessage("OnButtonStagePause");
			Shown<UIStagePause>(d).SendMessage("OnButtonGameExit");
			Loaded(d, "Lobby_forest");

			// back on the playing tab, the battle that is over offers its reward
			Shown<UICorpsBattle>(d);
			Shown<UIScrollCorpsBattlePlaying>(d).OnClick_Confirm();
			Shown<UICorpsBattleReward>(d);
			Assert.Contains(a.UserIdx, a.Battle.SummonedCorps.Rewarded);
		}
	}

	[Fact]
	public void DailyDungeon_StartsTodaysDungeonForATicketAndItsClearPaysTheRowsReward()
	{
		using (var server = StartTests.CityServer())
		{
			Driver d = StartTests.ToCity(server);
			CityMenu().OnClickAdventure();
			Shown<UIPopupAdventure>(d).SendMessage("OnClick_DailyDungeon");
			UIPopupDailyDungeon dungeon = Shown<UIPopupDailyDungeon>(d);
			Assert.Equal(3, ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.DailyDungeonTicketCount);
			string today = ((DAYTYPE)((int)DateTime.UtcNow.DayOfWeek + 1)).ToString();
			Assert.Equal("dungeon_" + today.ToLowerInvariant(), Driver.Field<UISprite>(dungeon, "_sprStageImage").spriteName);

			Driver.Field<UIButton>(dungeon, "_btnStart").SendMessage("OnClick");
			Loaded(d, "Stage_Dungeon");

			Account a = ServerAccount(server);
			Assert.Equal(2, a.Battle.DungeonTickets.Current);
			Assert.Equal(a.Battle.DungeonSession, ImmortalMonoBehaviourSingleton<GameMgr>.Inst.BattleSesssionKey);
			Assert.Equal(STAGE_TYPE.DailyDungeon, ImmortalMonoBehaviourSingleton<GameMgr>.Inst.StageType);

			// the game's step after a won stage: the result screen shows the Dungeon row's clear reward, 3 enhance stones
			Frames(d, 60);
			UnityEngine.Object.FindObjectOfType<InGameUIHandler>().SendMessage("showResultSuccess");
			Shown<UIResultDailyDungeon>(d);
			lock (server.Sync)
				Assert.Equal(3, a.FindCharacter(a.ActivePCID).Items.Find(i => i.Id == 1700000001).Count);
			Assert.Equal(3, ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetItemCount(ITEMTYPE.ENHANCESTONE, 1700000001));
		}
	}

	[Fact]
	public void InfiniteTower_OpenedFromTheChallengesAGoldBoxThenTheCurrentFloorForTicketsAndItsGold()
	{
		using (var server = StartTests.CityServer())
		{
			Driver d = StartTests.ToCity(server);
			Challenge(d).transform.Find("btnInfiniteTower").SendMessage("OnClick");
			UIPopupInfiniteTower tower = Shown<UIPopupInfiniteTower>(d);
			GameMgr game = ImmortalMonoBehaviourSingleton<GameMgr>.Inst;
			Assert.Equal(1, game.UserInfo.InfiniteTowerCurFloor);
			Assert.Equal("Tickets 3/3", Driver.Field<UILabel>(tower, "_ticketCountLabel").text);
			UIScrollInfiniteTowerFloor top = Shown<UIScrollInfiniteTowerFloor>(d); // the floor list, top floor first
			Assert.Equal(2, Driver.Field<int>(top, "_floor"));
			Assert.True(top.Lock.activeSelf);

			// a ticket for the gold box (confirmed yes): Formula INFINITE_GOLD_BOX_REWARD
			Account a = ServerAccount(server);
			int gold = a.Data.GameMoney;
			tower.OnClick_GoldChest();
			Assert.Equal("100", Driver.Field<UILabel>(Shown<UIPopupInfiniteTowerGoldBox>(d), "_goldLabel").text);
			Assert.Equal(gold + 100, a.Data.GameMoney);
			Assert.Equal(gold + 100, game.UserInfo.Gold);
			Assert.Equal("Tickets 2/3", Driver.Field<UILabel>(tower, "_ticketCountLabel").text);

			tower.OnClick_Start();
			Loaded(d, "Stage_Tower");

			Assert.Equal(1, a.Battle.TowerTickets.Current);
			Assert.Equal(1, game.UserInfo.InfiniteTowerTicketCount);
			Assert.Equal(a.Battle.TowerSession, game.BattleSesssionKey);
			Assert.Equal(STAGE_TYPE.InfiniteTower, game.StageType);

			// the game's step after a won stage: the result screen shows the InfiniteTower row's gold for floor 1
			Frames(d, 60);
			UnityEngine.Object.FindObjectOfType<InGameUIHandler>().SendMessage("showResultSuccess");
			UIResultSpecialStage result = Shown<UIResultSpecialStage>(d);
			Assert.Equal(gold + 200, a.Data.GameMoney);
			Assert.Equal(gold + 200, game.UserInfo.Gold);
			masquerade_netmodule.ItemInfo shown = Driver.Field<System.Collections.Generic.List<masquerade_netmodule.ItemInfo>>(result, "_showRewardItemList")[0];
			Assert.Equal(new[] { 1, 100 }, new[] { shown.mID, shown.mCnt }); // gold
		}
	}

	[Fact]
	public void Arena_SearchReadyFightResultThenJoinAndSeasonRewardsPosted()
	{
		using (var server = StartTests.CityServer())
		{
			Driver d = StartTests.ToCity(server);
			Challenge(d).SendMessage("OnClick_Arena");
			UIArenaSingle arena = Shown<UIArenaSingle>(d);

			Assert.Equal("5/5", Driver.Field<UILabel>(arena, "_lblSeasonInfoByTicket").text);
			Assert.Equal("Division 1", Driver.Field<UILabel>(arena, "_lblSeasonInfoByDivision").text);
			Assert.Equal("Rank 1 ( top )", Driver.Field<UILabel>(arena, "_lblSeasonInfoByRank").text);
			UIScrollArenaRanker ranker = Shown<UIScrollArenaRanker>(d); // the season ranking's one row: me
			Assert.Equal("icon_grade_1", Driver.Field<UISprite>(ranker, "_sprRank").spriteName);

			// search -> the ready screen shows both fighters and, after its countdown, starts the fight
			arena.SendMessage("OnClick_Searching");
			UIArenaSingleReady ready = Shown<UIArenaSingleReady>(d, 400);
			Assert.Equal(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.BaseInfo.mName, Driver.Field<UILabel>(ready, "_lblMyName").text);
			Assert.Equal("Bot", Driver.Field<UILabel>(ready, "_lblTargetName").text); // alone on the server: a bot
			Loaded(d, "Stage_Arena");

			Account a = ServerAccount(server);
			GameMgr game = ImmortalMonoBehaviourSingleton<GameMgr>.Inst;
			Assert.Equal(4, a.Battle.ArenaTickets.Current);
			Assert.Equal(a.Battle.PvpSession, game.BattleSesssionKey);
			Assert.Equal(STAGE_TYPE.PVP_PERSONAL, game.StageType);
			Assert.True(game.IsPVPEnemyBOT);

			// the game's step after a won stage: the arena result ends the fight on the server
			Frames(d, 60);
			UnityEngine.Object.FindObjectOfType<InGameUIHandler>().SendMessage("showResultSuccess");
			UIResultArena result = Shown<UIResultArena>(d);
			Assert.Null(a.Battle.PvpSession);
			Assert.Equal(1, a.Battle.JoinCount);
			Assert.Equal("10", Driver.Field<UILabel>(result, "_lblArenaPoint").text);

			// back in the city the arena opens again; one fight joined earns the join reward, posted
			lock (server.Sync)
				a.Battle.SeasonRewardWaiting = true; // the season ended meanwhile
			result.OnButtonToOutgame();
			Loaded(d, "Lobby_forest");
			arena = Shown<UIArenaSingle>(d);
			Assert.Equal("1/1", Driver.Field<UILabel>(arena, "_lblJoinRewardInfo").text);
			Driver.Field<UIButton>(arena, "_btnJoinReward").SendMessage("OnClick");
			Frames(d, 5);
			Post post = Assert.Single(a.Posts, p => p.Box == Post.BoxGift && p.GiftType == (byte)GIFT_TYPE.GOLD);
			Assert.Equal(100, post.Amount); // the Arena row's RewardAmount, as the arena shows it
			Assert.True(a.Battle.JoinRewardTaken);

			// the season's rewards by rank are listed; rank 1's is posted when claimed
			arena.OnClick_SeasonRewardList();
			Assert.Equal("icon_grade_1", Driver.Field<UISprite>(Shown<UIScrollArenaReward>(d), "_sprRank").spriteName);
			arena.OnClick_SeasonRewardGet();
			Post season = Assert.Single(a.Posts, p => p.Box == Post.BoxGift && p.GiftType == (byte)GIFT_TYPE.TOPAZ);
			Assert.Equal(100, season.Amount);
			Assert.False(a.Battle.SeasonRewardWaiting);
		}
	}
}
