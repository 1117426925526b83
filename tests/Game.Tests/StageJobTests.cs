using System;
using System.IO;
using System.Linq;
using GameServer;
using Play;
using UnityEngine;
using Xunit;

/// <summary>
/// The city, field map, stage play and its rewards and the tutorial, from the start with
/// nothing set: the screens' parts come from their prefab files. A stage's rooms are level art
/// this tree doesn't have, so no fight runs: the stage is left where the game ends it, at the
/// result screen InGameUIHandler makes when a stage is cleared.
/// </summary>
[Collection("Game")]
public class StageJobTests
{
	const int Spot1_1 = 1301010000, Spot1_2 = 1301020000, Spot1_10 = 1301100000, Spot2_1 = 1302010000, Stage1_1 = 10101;

	static void Frames(Driver d, int n, Func<bool> until, bool answer = true)
	{
		for (int i = 0; i < n && !until(); i++)
		{
			EngineHost.Frame();
			if (answer)
				d.Update();
		}
	}

	static T Find<T>() where T : UnityEngine.Object
	{
		return UnityEngine.Object.FindObjectOfType<T>();
	}

	/// <summary>City → adventure → field map, as the player taps it.</summary>
	static UIFieldMapMenu ToFieldMap(Driver d)
	{
		Frames(d, 300, () => Find<UICityMenu>() != null);
		Find<UICityMenu>().SendMessage("OnClickAdventure");
		Frames(d, 60, () => Find<UIPopupAdventure>() != null, false);
		Find<UIPopupAdventure>().SendMessage("OnClick_Adventre");
		Frames(d, 120, () => Find<UIFieldMapMenu>() != null && Find<UISpot>() != null);
		return Find<UIFieldMapMenu>();
	}

	static UISpot SpotButton(int id)
	{
		return UnityEngine.Object.FindObjectsOfType<UISpot>().First(s => s.SpotID == id);
	}

	/// <summary>Field map → spot 1-1 → start popup → start: the stage scene is loaded.</summary>
	static InGameUIHandler StartStage1_1(Driver d)
	{
		ToFieldMap(d);
		SpotButton(Spot1_1).SendMessage("OnClick");
		Frames(d, 60, () => Find<UIPopupStartStage>() != null);
		Find<UIPopupStartStage>().SendMessage("OnGameStart");
		Frames(d, 300, () => Find<InGameUIHandler>() != null && Time.timeSinceLevelLoad > 1f);
		return Find<InGameUIHandler>();
	}

	/// <summary>The stage is cleared: the handler makes its result screen, which ends the stage on the server.</summary>
	static UIResultNormalStage ClearStage(Driver d, InGameUIHandler stage)
	{
		stage.SendMessage("showResultSuccess");
		Frames(d, 300, () => Find<UIResultNormalStage>() != null && Driver.Field<bool>(Find<UIResultNormalStage>(), "_isLevelUp") == false
			&& Find<UIResultNormalStage>().ListAddItem != null);
		return Find<UIResultNormalStage>();
	}

	/// <summary>The city server's seed (StartTests.CityServer) with one more spot open for each character.</summary>
	static GameServerHost ServerWithSpot(int spot)
	{
		AccountSeed seed = AccountSeed.Load(Path.Combine(AppContext.BaseDirectory, "account.json"));
		seed.Tutorials.Add(1001001);
		foreach (Character c in seed.Characters)
			c.Spots.Add(new Spot { SpotId = spot });
		string file = Path.Combine(StartTests.NewFolder(), "account.json");
		File.WriteAllText(file, seed.ToJson());
		var server = new GameServerHost(accountFile: file) { Logger = null };
		server.Start();
		return server;
	}

	static Account AccountOf(GameServerHost server)
	{
		return server.FindAccountByLoginId(HiveMgr.UserInfo.VID);
	}

	[Fact]
	public void StagePlay_StartTakesStaminaAndTheClearPaysTheStagesRewardsAndOpensTheNextSpot()
	{
		using (var server = StartTests.CityServer())
		{
			Driver d = StartTests.ToCity(server);
			InGameUIHandler stage = StartStage1_1(d);
			Assert.NotNull(stage);
			StageData data = Singleton<DataMgr>.Inst.GetStageData(Stage1_1);
			int gold, ruby;
			lock (server.Sync)
			{
				Account a = AccountOf(server);
				Assert.Equal(30 - data.TryAP, a.Data.Stamina);
				Assert.Equal(Stage1_1, a.StagePlaying.StageId);
				gold = a.Data.GameMoney;
				ruby = a.Data.Ruby;
			}
			Assert.Equal(30 - data.TryAP, ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Stamina);

			UIResultNormalStage result = ClearStage(d, stage);
			Assert.NotNull(result);
			Assert.True(Driver.Field<UIStarGroup>(result, "_starGroup").gameObject.activeSelf);
			Assert.Contains(result.ListAddItem, i => i.mID == 600000001);
			lock (server.Sync)
			{
				Account a = AccountOf(server);
				Character c = a.FindCharacter(a.ActivePCID);
				Assert.Null(a.StagePlaying);
				// no fight ran, so the clear time is 0: inside both star times, a first 3-star clear
				Assert.Equal(3, c.Spots.Find(s => s.SpotId == Spot1_1).ClearLevel);
				Assert.Contains(c.Spots, s => s.SpotId == Spot1_2);
				Assert.Equal(gold + data.AlwaysClearReward_Gold + data.FirstClearReward_2Star_Gold, a.Data.GameMoney);
				Assert.Equal(ruby + data.FirstClearReward_3Star_Ruby, a.Data.Ruby);
				Assert.Equal(data.AlwaysClearReward_EXP, c.Exp);
				Assert.Equal(2, c.Items.Find(i => i.Id == 600000001).Count);
				Assert.Equal(a.Data.GameMoney, ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Gold);
			}
			UserInfo user = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo;
			Assert.Equal(3, user.FindSpot(Spot1_1).Info.mClearLevel);
			Assert.NotNull(user.FindSpot(Spot1_2).Info);

			// retry from the result screen starts the stage again on the server
			result.SendMessage("OnClick_RetryGame");
			Frames(d, 10, () => false);
			lock (server.Sync)
			{
				Account a = AccountOf(server);
				Assert.Equal(Stage1_1, a.StagePlaying.StageId);
				Assert.Equal(30 - 2 * data.TryAP, a.Data.Stamina);
			}
		}
	}

	/// <summary>A clear past the last level's experience leaves the character at the last level.</summary>
	[Fact]
	public void StagePlay_AClearPastTheLastLevelsExpKeepsTheLastLevel()
	{
		using (var server = StartTests.CityServer())
		{
			Driver d = StartTests.ToCity(server);
			EXPData last = Singleton<DataMgr>.Inst.GetExpDataLast();
			lock (server.Sync)
			{
				Account a = AccountOf(server);
				Character c = a.FindCharacter(a.ActivePCID);
				c.Exp = last.Accumulate_EXP;
				c.Level = (short)last.Index;
			}
			ClearStage(d, StartStage1_1(d));
			Assert.Equal(last.Index, ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetLevel());
		}
	}

	/// <summary>
	/// Repeat battle, unlocked by a 3-star clear: the start popup's repeat button counts down and
	/// starts the stage; the next clear's result counts down again and starts it from there.
	/// </summary>
	[Fact]
	public void RepeatBattle_AfterAThreeStarClearRestartsTheStageFromTheStartPopupAndFromTheResult()
	{
		using (var server = StartTests.CityServer())
		{
			Driver d = StartTests.ToCity(server);
			StageData data = Singleton<DataMgr>.Inst.GetStageData(Stage1_1);
			GameMgr game = ImmortalMonoBehaviourSingleton<GameMgr>.Inst;
			ClearStage(d, StartStage1_1(d)).SendMessage("OnClick_ToFieldmap");
			Frames(d, 300, () => Find<UIFieldMapMenu>() != null && Find<UISpot>() != null);
			SpotButton(Spot1_1).SendMessage("OnClick");
			Frames(d, 60, () => Find<UIPopupStartStage>() != null);

			Find<UIPopupStartStage>().SendMessage("OnClick_RepeatBattle");
			Assert.True(game.IsRepeatBattle);
			Frames(d, 400, () => Find<InGameUIHandler>() != null && Time.timeSinceLevelLoad > 1f);
			lock (server.Sync)
			{
				Assert.Equal(Stage1_1, AccountOf(server).StagePlaying.StageId);
				Assert.Equal(30 - 2 * data.TryAP, AccountOf(server).Data.Stamina);
			}

			UIResultNormalStage result = ClearStage(d, Find<InGameUIHandler>());
			Assert.NotNull(result);
			Assert.True(game.IsRepeatBattle);
			lock (server.Sync)
				Assert.Null(AccountOf(server).StagePlaying);
			// the countdown waits out the level-up the second clear's experience brings
			Frames(d, 600, () => AccountOf(server).StagePlaying != null);
			int stamina = 30 - 3 * data.TryAP + (int)Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.LEVELUP_REWARD_ACTIONPOINT);
			lock (server.Sync)
			{
				Assert.Equal(Stage1_1, AccountOf(server).StagePlaying.StageId);
				Assert.Equal(stamina, AccountOf(server).Data.Stamina);
			}
			Assert.Equal(stamina, game.UserInfo.Stamina);
		}
	}

	[Fact]
	public void GambleHammer_TradesTheClearsItemsForADrawAndUsesAFreeHammer()
	{
		using (var server = StartTests.CityServer())
		{
			Driver d = StartTests.ToCity(server);
			UIResultNormalStage result = ClearStage(d, StartStage1_1(d));
			int free = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.RemainGambleCount;
			Assert.Equal((int)Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.GAMBLEHAMMER_DAILYLIMIT), free);

			result.SendMessage("OnClick_GambleHammer");
			lock (server.Sync)
			{
				Account a = AccountOf(server);
				Character c = a.FindCharacter(a.ActivePCID);
				Assert.Equal(1, a.Data.GambleHammerUsed);
				Assert.True(a.StageLastClear.Gambled);
				// the two enhance stones of the clear went as material
				Assert.DoesNotContain(c.Items, i => i.Id == 600000001);
			}
			Assert.Equal(free - 1, ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.RemainGambleCount);

		}
	}

	/// <summary>
	/// The field map's star chest: its labels count the clears' stars, the first chest is paid once,
	/// its reward list shows both chests, and the list's first opening shows a city tutorial step.
	/// </summary>
	[Fact]
	public void StarPointChest_ThreeStarsOfClearsPayTheFirstChestOnce()
	{
		using (var server = StartTests.CityServer())
		{
			Driver d = StartTests.ToCity(server);
			UIResultNormalStage result = ClearStage(d, StartStage1_1(d));
			result.SendMessage("OnClick_ToFieldmap");
			UIFieldMapMenu map = null;
			Frames(d, 300, () => (map = Find<UIFieldMapMenu>()) != null && Find<UISpot>() != null);
			UIStarPointReward chest = Driver.Field<UIStarPointReward>(map, "_uiStarPointReward");
			Assert.Equal("Star rewards", Driver.Field<UILabel>(chest, "_mainLabel").text);
			Assert.Equal("3/3", Driver.Field<UILabel>(chest, "_rewardLabel").text);

			chest.SendMessage("OnClickGetReward");
			lock (server.Sync)
			{
				Account a = AccountOf(server);
				Character c = a.FindCharacter(a.ActivePCID);
				Assert.Equal(3, c.RewardClearStar);
				Assert.Contains(c.Items, i => i.Id == 700000001 && i.Count == 1);
			}
			// the next chest wants 6 stars: refused, nothing more given
			chest.SendMessage("OnClickGetReward");
			lock (server.Sync)
			{
				Character c = AccountOf(server).FindCharacter(AccountOf(server).ActivePCID);
				Assert.Equal(3, c.RewardClearStar);
				Assert.DoesNotContain(c.Items, i => i.Id == 700000002);
			}
			// the reward list shows both chests, the claimed one locked
			chest.SendMessage("OnClickRewardList");
			Frames(d, 30, () => Find<UIPopupStarPointReward>() != null);
			UIScrollStarPointReward[] rows = UnityEngine.Object.FindObjectsOfType<UIScrollStarPointReward>().Where(r => r.gameObject.activeInHierarchy).ToArray();
			Assert.Equal(2, rows.Length);
			Assert.Single(rows, r => Driver.Field<GameObject>(r, "_lock").activeSelf);

			// the list's first opening shows its tutorial step, which a tap clears on the server
			UITutorialPageInfo step = UnityEngine.Object.FindObjectsOfType<UITutorialPageInfo>().Single(p => p.transform.parent == ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.transform);
			// the tap is taken once the page's opening effect has played
			Frames(d, 60, () => Driver.Field<bool>(step, "isFinalEffect"));
			step.SendMessage("OnClick");
			lock (server.Sync)
				Assert.Contains(1002001, AccountOf(server).Data.Tutorials);
			Assert.Contains(1002001, ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ListTutorialClear);
		}
	}

	/// <summary>
	/// Spot 1-10's first clear flags the review prompt, which the field map answers by setting
	/// the star watch on the server, and opens spot 2-1, the first of a map in another city's theme:
	/// the world map's area takes the player there, and leaving the adventure loads that city's lobby.
	/// </summary>
	[Fact]
	public void FieldMap_Spot1_10SetsTheStarWatchAndASpotOfAnotherCityLoadsItsLobby()
	{
		using (var server = ServerWithSpot(Spot1_10))
		{
			Driver d = StartTests.ToCity(server);
			UIFieldMapMenu map = ToFieldMap(d);
			Assert.False(SpotButton(Spot1_1).IsLock);
			Assert.True(SpotButton(Spot1_2).IsLock);
			// a spot tap runs only the spot: nothing logs an error
			var errors = new System.Collections.Generic.List<string>();
			Application.LogCallback onLog = (text, stack, type) => { if (type == LogType.Error || type == LogType.Exception) errors.Add(text); };
			Application.logMessageReceived += onLog;
			// a locked spot opens no start popup
			SpotButton(Spot1_2).SendMessage("OnClick");
			Frames(d, 30, () => false);
			Assert.Null(Find<UIPopupStartStage>());

			SpotButton(Spot1_10).SendMessage("OnClick");
			Frames(d, 60, () => Find<UIPopupStartStage>() != null);
			Application.logMessageReceived -= onLog;
			Assert.Empty(errors);
			Find<UIPopupStartStage>().SendMessage("OnGameStart");
			Frames(d, 300, () => Find<InGameUIHandler>() != null && Time.timeSinceLevelLoad > 1f);
			ClearStage(d, Find<InGameUIHandler>()).SendMessage("OnClick_ToFieldmap");
			Frames(d, 300, () => (map = Find<UIFieldMapMenu>()) != null && Find<UISpot>() != null
				&& ImmortalMonoBehaviourSingleton<GameMgr>.Inst.ShowReivewPopUp == false);
			lock (server.Sync)
			{
				Assert.Equal(1, AccountOf(server).Data.AndroidStarWatch);
				Assert.Contains(AccountOf(server).FindCharacter(AccountOf(server).ActivePCID).Spots, s => s.SpotId == Spot2_1);
			}

			map.SendMessage("OnClickWorldMap");
			Frames(d, 30, () => Find<UIPopupWorldMap>() != null);
			Frames(d, 2, () => false);
			// the title is the string the popup's Init names, the first time it opens
			Assert.Equal("World map", Driver.Field<NSLabel>(Find<UIPopupWorldMap>(), "_name").text);
			Driver.Field<System.Collections.Generic.List<UIAreaButton>>(Find<UIPopupWorldMap>(), "_areaList")[0].SendMessage("OnClickButton");
			Frames(d, 5, () => false);
			Assert.Equal(THEME.NORTHERNSCUTUM, Driver.Field<UIMap>(map, "_currentUIMap").Theme);
			map.SendMessage("GotoPrevMap");
			Frames(d, 5, () => false);
			Assert.Equal(THEME.EASTERNLERAD, Driver.Field<UIMap>(map, "_currentUIMap").Theme);
			Assert.True(Driver.Field<GameObject>(map, "_nextMapButton").activeSelf);
			map.SendMessage("GotoNextMap");
			Frames(d, 5, () => false);

			SpotButton(Spot2_1).SendMessage("OnClick");
			Frames(d, 60, () => Find<UIPopupStartStage>() != null);
			Find<UIPopupStartStage>().OnClick_Exit();
			Driver.Field<UIMap>(map, "_currentUIMap").SendMessage("GotoCity");
			Frames(d, 30, () => Find<UIPopupAdventure>() != null, false);
			Find<UIPopupAdventure>().OnClick_Exit();
			Frames(d, 300, () => Application.loadedLevelName == "Lobby_stone" && Find<UICity>() != null);
			Assert.Equal("Lobby_stone", Application.loadedLevelName);
			Assert.Equal(THEME.SCUTUM, ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.MyCity);
		}
	}

	/// <summary>Class switch from the city menu: the select page shows the tapped class, whose character becomes the active one on the server, and nothing logs an error.</summary>
	[Fact]
	public void ClassSwitch_FromTheCityMenuMakesTheTappedClassActiveWithNoError()
	{
		using (var server = StartTests.CityServer())
		{
			Driver d = StartTests.ToCity(server);
			Frames(d, 300, () => Find<UICityMenu>() != null);
			var errors = new System.Collections.Generic.List<string>();
			Application.LogCallback onLog = (text, stack, type) => { if (type == LogType.Error || type == LogType.Exception) errors.Add(text); };
			Application.logMessageReceived += onLog;
			try
			{
				Find<UICityMenu>().SendMessage("OnClick_Menu_Class");
				UIPageSelectClass page = Find<UIPageSelectClass>();
				page.SendMessage("OnClickPhaedra");
				Assert.True(Driver.Field<GameObject[]>(page, "_goClassDesc")[1].activeSelf);
				Assert.False(Driver.Field<GameObject[]>(page, "_goClassDesc")[0].activeSelf);
				page.SendMessage("OnClick_SelectClass");
				Frames(d, 60, () => AccountOf(server).ActivePCID == 102, false);
			}
			finally
			{
				Application.logMessageReceived -= onLog;
			}
			Assert.Equal(102, AccountOf(server).ActivePCID);
			Assert.Equal(102, ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterID);
			Assert.Empty(errors);
		}
	}

	/// <summary>
	/// The tutorials the server lists as cleared (Tutorial_GetCompleteList on the city's
	/// entry) keep the player in the city; a new account, whose battle tutorial can't be cleared
	/// here (its step is saved when the battle starts, and a stage's rooms are art this tree
	/// doesn't have), is sent back to the tutorial stage.
	/// </summary>
	[Fact]
	public void Tutorial_ACityEntryWithTheBattleTutorialClearedStaysButANewAccountIsSentBack()
	{
		using (var server = StartTests.CityServer())
		{
			Driver d = StartTests.ToCity(server);
			Frames(d, 200, () => false);
			Assert.Contains(1001001, ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ListTutorialClear);
			Assert.StartsWith("Lobby_", Application.loadedLevelName);
		}
		using (var server = new GameServerHost { Logger = null })
		{
			server.Start();
			Driver d = StartTests.ToCity(server);
			Frames(d, 300, () => Application.loadedLevelName == "Stage_Tutorial");
			Assert.Empty(ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ListTutorialClear);
			Assert.Equal("Stage_Tutorial", Application.loadedLevelName);
		}
	}
}
