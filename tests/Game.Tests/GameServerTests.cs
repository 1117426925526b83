using System;
using System.IO;
using GameServer;
using masquerade_netmodule;
using UnityEngine;
using Xunit;

/// <summary>The server stand-in on 127.0.0.1, reached through the game's own NetModule and NetSession.</summary>
[Collection("Game")]
public class GameServerTests : IDisposable
{
	readonly GameServerHost _server = new GameServerHost { Logger = null };
	readonly string _folder = StartTests.NewFolder();

	public GameServerTests()
	{
		Environment.SetEnvironmentVariable("GAME_PERSISTENT_PATH", _folder);
		GameStatics.Reset();
		EngineHost.Reset();
		_server.Start();
		NetModule.ServerIP = GameServerHost.Address;
		NetModule.ServerPort = _server.TcpPort;
		Singleton<DataMgr>.Inst.DataLoad();
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo = new UserInfo(); // as GameMgr.Start does
	}

	public void Dispose()
	{
		_server.Dispose();
		EngineHost.Reset();
		// A folder that can't be removed is left behind rather than failing the test.
		try { Directory.Delete(_folder, true); } catch (IOException) { }
	}

	static Res_General_Login_Hive Login(string vid)
	{
		// The device id follows the vid, so each account signs in from its own device.
		return NetModule.General_Login_Hive(vid, string.Empty, "hive-session", 1, "test-device", "did-" + vid, 0);
	}

	[Fact]
	public void NewAccount_NicknameAndChosenClassAreReadBack()
	{
		Res_General_Login_Hive login = Login("vid-new");
		Assert.Equal(ERROR.SUCCESS, login.mResult);
		Assert.Equal(1, login.mNewAccount);
		// A new account has an empty name until ChangeUserName sets one.
		Assert.Equal(string.Empty, NetModule.General_GetUserInfo().mName);

		Assert.Equal(ERROR.SUCCESS, NetModule.ChangeUserName("Tester", null).mResult);
		// The test relies on this call filling UserInfo.CharacterList for the search below.
		Assert.True(NetModule.GetCharacterList());
		CharacterSlot phaedra = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.CharacterList.Find(s => s.Data.CharacterClass == CHARACTERCLASS.PHAEDRA);
		Assert.Equal(ERROR.SUCCESS, NetModule.SetSelectCharacter(phaedra.Info.mCharID).mResult);

		Res_General_GetUserInfo info = NetModule.General_GetUserInfo();
		Assert.Equal(ERROR.SUCCESS, info.mResult);
		Assert.Equal("Tester", info.mName);
		Assert.Equal(CHARACTERCLASS.PHAEDRA, Singleton<DataMgr>.Inst.GetPCData(info.mActivePCID).CharacterClass);
	}

	[Fact]
	public void SecondLogin_LeavesTheFirstSessionInvalidAndFlaggedAsDualLogin()
	{
		Assert.Equal(1, Login("vid-twice").mNewAccount);

		// the same account signs in on another device
		NetSession other = new GameObject("other device").AddComponent<NetSession>();
		other.setServerInfo(GameServerHost.Address, _server.TcpPort, 3);
		Res_General_Login_Hive second = other.fn_General_Login_Hive(new Req_General_Login_Hive { mVID = "vid-twice", mUID = string.Empty, mVIDSessionKey = "hive-session", mOSType = 1, mDeviceName = "other", mDID = "did-other" });
		Assert.Equal(ERROR.SUCCESS, second.mResult);
		Assert.Equal(0, second.mNewAccount);

		// Once the account signs in elsewhere, the first client's session is refused and that
		// session raises the dual-login flag.
		Assert.Equal(ERROR.INVALID_SESSION, NetModule.General_GetUserInfo().mResult);
		Assert.True(NetModule.NET().fn_GetDualLogin());
		// The newer session still works.
		Assert.Equal(ERROR.SUCCESS, other.fn_General_GetUserInfo().mResult);
	}
}
