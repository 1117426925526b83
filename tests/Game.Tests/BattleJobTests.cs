using System;
using GameServer;
using Play;
using UnityEngine;
using Xunit;

/// <summary>Jobs 25-29: arena, world boss, corps battle, daily dungeon, infinite tower, from the city.</summary>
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
			EngineHost.Frame();
			d.Update();
		}
		throw new Exception(typeof(T).Name + " was not shown");
	}

	static void Frames(Driver d, int frames)
	{
		for (int i = 0; i < frames; i++)
		{
			EngineHost.Frame();
			d.Update();
		}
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

	/// <summary>
	/// A stage scene the data names outside the Stage table (worldboss, Dungeon and InfiniteTower
	/// rows) holds InGameMain as every stage scene does.
	/// </summary>
	static void StageScene(string name)
	{
		EngineHost.Scenes[name] = new[] { typeof(InGameMain) };
	}

	/// <summary>Runs frames until the scene is loaded.</summary>
	static void Loaded(Driver d, string scene, int frames = 300)
	{
		for (int i = 0; i < frames && Application.loadedLevelName != scene; i++)
		{
			EngineHost.Frame();
			d.Update();
		}
		Assert.Equal(scene, Application.loadedLevelName);
	}

	[Fact]
	public void WorldBoss_ShowsTheBossAndStartsAFightForATicket()
	{
		using (var server = StartTests.CityServer())
		{
			Driver d = StartTests.ToCity(server);
			StageScene("Stage_WorldBoss");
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
		}
	}

	[Fact]
	public void Arena_ShowsSeasonAndSearchesAnOpponent()
	{
		using (var server = StartTests.CityServer())
		{
			Driver d = StartTests.ToCity(server);
			Challenge(d).SendMessage("OnClick_Arena");
			UIArenaSingle arena = Shown<UIArenaSingle>(d);

			Assert.Equal("5/5", Driver.Field<UILabel>(arena, "_lblSeasonInfoByTicket").text);
			Assert.Equal("Division 1", Driver.Field<UILabel>(arena, "_lblSeasonInfoByDivision").text);
			Assert.Equal("Rank 1 ( top )", Driver.Field<UILabel>(arena, "_lblSeasonInfoByRank").text);

			arena.SendMessage("OnClick_Searching");
			Shown<UIArenaSearching>(d);
			Frames(d, 200);

			// the match goes on to the ready screen, a popup this tree doesn't have
			Assert.NotNull(MonoBehaviourSingleton<LobbyMgr>.Inst.GetUIPopupBy("UIArenaSingleReady"));
			Account a = ServerAccount(server);
			Assert.Equal(0, a.Battle.BrowsedUserIdx); // alone on the server: a bot
			Assert.Equal(5, a.Battle.ArenaTickets.Current); // browsing takes no ticket
		}
	}
}
