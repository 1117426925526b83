using System;
using System.IO;
using GameServer;
using Play;
using UnityEngine;
using Xunit;

/// <summary>From the first scene, as the start joins them, to the city.</summary>
[Collection("Game")]
public class StartTests
{
	/// <summary>Boots the game in a fresh persistent folder against a server stand-in and runs frames until done or the limit.</summary>
	public static Driver Run(GameServerHost server, string persistent, Func<Driver, bool> done, int frames = 1500)
	{
		Environment.SetEnvironmentVariable("GAME_PERSISTENT_PATH", persistent);
		GameStatics.Reset();
		EngineHost.Reset();
		Play.Program.Boot(server);
		var driver = new Driver();
		for (int i = 0; i < frames && !done(driver); i++)
		{
			if (!EngineHost.Frame())
				break;
			driver.Update();
		}
		return driver;
	}

	/// <summary>A server whose new accounts have played the tutorial, so the city stays open for a job's test.</summary>
	public static GameServerHost CityServer()
	{
		AccountSeed seed = AccountSeed.Load(Path.Combine(AppContext.BaseDirectory, "account.json"));
		seed.Tutorials.Add(1001001);
		string file = Path.Combine(NewFolder(), "account.json");
		File.WriteAllText(file, seed.ToJson());
		var server = new GameServerHost(accountFile: file) { Logger = null };
		server.Start();
		return server;
	}

	/// <summary>Starts the game against the server and plays a new player into the city.</summary>
	public static Driver ToCity(GameServerHost server)
	{
		Driver driver = Run(server, NewFolder(), d => d.InCity);
		Assert.True(driver.InCity);
		return driver;
	}

	public static string NewFolder()
	{
		string dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		return dir;
	}

	[Fact]
	public void SecondStart_SameAccountGoesToTheCityWithoutAskingForANickname()
	{
		string persistent = NewFolder();
		string state = Path.Combine(persistent, "gameserver-accounts.json");
		string name;
		using (var first = new GameServerHost(stateFile: state) { Logger = null })
		{
			first.Start();
			name = Run(first, persistent, d => d.InCity).Nickname;
		}
		using (var second = new GameServerHost(stateFile: state) { Logger = null })
		{
			second.Start();
			Driver again = Run(second, persistent, d => d.InCity);
			Assert.True(again.InCity);
			Assert.DoesNotContain("UITitle.OnClick_OK_CreateNickName", again.Taps);
			Assert.DoesNotContain("UITitle.OnClick_HiveGuestLogin", again.Taps);
			Assert.Equal(name, ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.BaseInfo.mName);
		}
	}

	/// <summary>One new player's way from the first scene to the city, shared by the three jobs' tests.</summary>
	public class NewPlayer : IDisposable
	{
		public readonly GameServerHost Server = new GameServerHost { Logger = null };
		public readonly Driver Driver;
		public readonly Account Account;

		public NewPlayer()
		{
			Server.Start();
			Driver = Run(Server, NewFolder(), d => d.InCity);
			lock (Server.Sync)
				Account = Server.FindAccountByLoginId(HiveMgr.UserInfo.VID);
		}

		public void Dispose()
		{
			Server.Dispose();
		}
	}
}

[Collection("Game")]
public class NewPlayerTests : IClassFixture<StartTests.NewPlayer>
{
	readonly StartTests.NewPlayer _run;

	public NewPlayerTests(StartTests.NewPlayer run)
	{
		_run = run;
	}

	[Fact]
	public void Launch_SignsInAsTheLocalGuestAndLogsIntoTheServer()
	{
		Assert.NotNull(_run.Account);
		Assert.Equal(_run.Account.UserIdx, NetModule.GetUserIdx());
	}

	[Fact]
	public void NewAccount_NicknameTypedOnTheTitleBecomesTheAccountName()
	{
		Assert.Equal(_run.Driver.Nickname, _run.Account.Data.Name);
		Assert.Equal(_run.Driver.Nickname, ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.BaseInfo.mName);
	}

	[Fact]
	public void ChoosingAClass_SelectsItsCharacterAndReachesTheCity()
	{
		Assert.True(_run.Driver.InCity);
		Assert.Equal(101, _run.Account.ActivePCID);
		Assert.Equal(101, ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterID);
	}
}
