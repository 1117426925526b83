using System;
using System.IO;
using System.Linq;
using GameServer;
using Play;
using UnityEngine;
using Xunit;

/// <summary>The string rows: a server refusal shows its result code's text, not the code alone; the labels the battle screens build from the rows.</summary>
[Collection("Game")]
public class StringRowsTests
{
	[Fact]
	public void Mission_RewardTakenMeanwhileIsRefusedWithTheResultCodesText()
	{
		AccountSeed seed = AccountSeed.Load(Path.Combine(AppContext.BaseDirectory, "account.json"));
		seed.Tutorials.Add(1001001);
		seed.Characters.Find(x => x.CharId == 101).Missions.Add(new MissionProgress { MissionId = 2001, Point = 3 });
		string file = Path.Combine(StartTests.NewFolder(), "account.json");
		File.WriteAllText(file, seed.ToJson());
		using (var server = new GameServerHost(accountFile: file) { Logger = null })
		{
			server.Start();
			Driver d = StartTests.ToCity(server);
			UICityMenu menu = null;
			for (int i = 0; i < 100 && (menu = UnityEngine.Object.FindObjectOfType<UICityMenu>()) == null; i++)
			{
				foreach (BasePopup shown in UnityEngine.Object.FindObjectsOfType<BasePopup>())
					shown.SendMessage("OnClick_Exit");   // what the first entry opens over the city
				EngineHost.Frame();
				d.Update();
			}
			Assert.NotNull(menu);
			menu.SendMessage("OnClick_Menu_Mission");
			UIPopupMission popup = null;
			for (int i = 0; i < 60 && (popup == null || !popup.gameObject.activeInHierarchy); i++)
			{
				EngineHost.Frame();
				d.Update();
				popup = UnityEngine.Object.FindObjectOfType<UIPopupMission>();
			}
			Assert.NotNull(popup);
			popup.OnClick_TabDaily();

			// the daily reward is taken on another device while the list is shown
			lock (server.Sync)
				server.FindAccountByLoginId(HiveMgr.UserInfo.VID).FindCharacter(101).FindMission(2001).Rewarded = true;
			popup.OnClick_TakeReward();

			UIMsgBox box = UnityEngine.Object.FindObjectOfType<UIMsgBox>();
			Assert.NotNull(box);
			Assert.Equal("The mission reward was already taken.\n[30057]", Driver.Field<UILabel>(box, "_contents").text);
		}
	}

	/// <summary>Runs frames (the start's driver answering what it answers) until the screen is shown.</summary>
	static T Shown<T>(Driver d) where T : MonoBehaviour
	{
		for (int i = 0; i < 300; i++)
		{
			T found = UnityEngine.Object.FindObjectOfType<T>();
			if (found != null && found.gameObject.activeInHierarchy)
				return found;
			EngineHost.Frame();
			d.Update();
		}
		throw new Exception(typeof(T).Name + " was not shown");
	}

	[Fact]
	public void AbilityNameArenaBracketsTowerFloorAndDungeonGradeAreShown()
	{
		using (var server = StartTests.CityServer())
		{
			Driver d = StartTests.ToCity(server);
			UICityMenu menu = Shown<UICityMenu>(d);

			// an ability's name (an ABILITY value is its string id): the character detail's first row
			menu.SendMessage("OnClick_Sub_Inventory");
			Shown<UIPopupInventory>(d).SendMessage("OnClick_CharDetailInfo");
			UIPopupCharDetailInfo detail = Shown<UIPopupCharDetailInfo>(d);
			Assert.Equal("Attack", Driver.Field<UILabel>(Driver.Field<UIGameAbilitySimpleInfo[]>(detail, "_abilities")[0], "_abilType").text);
			detail.SendMessage("OnClick_Exit");

			// the arena's ten season reward brackets, the list dragged to its last
			menu.OnClickChallenge();
			Shown<UIPopupChallenge>(d).SendMessage("OnClick_Arena");
			UIArenaSingle arena = Shown<UIArenaSingle>(d);
			arena.OnClick_SeasonRewardList();
			Driver.Field<UIDraggableRecyclePanel>(arena, "_dragPanelRewardList").MoveRelative(new Vector3(0, 1000, 0));
			UIScrollArenaReward last = arena.GetComponentsInChildren<UIScrollArenaReward>().Single(r => r.ListItem.Index == 9);
			Assert.Equal("50001~100000", Driver.Field<UILabel>(last, "_lblRank").text);
			Assert.Equal("1", Driver.Field<UILabel>(last, "_lblReward").text);
			arena.SendMessage("OnClick_Exit");

			// the tower's floor rows, the top floor first
			Shown<UIPopupChallenge>(d).transform.Find("btnInfiniteTower").SendMessage("OnClick");
			Assert.Equal("Floor 2", Shown<UIScrollInfiniteTowerFloor>(d).FloorLabel.text);
			Shown<UIPopupInfiniteTower>(d).SendMessage("OnClick_Exit");

			// the daily dungeon's result after the game's step for a won stage: the first level's grade
			menu.OnClickAdventure();
			Shown<UIPopupAdventure>(d).SendMessage("OnClick_DailyDungeon");
			Driver.Field<UIButton>(Shown<UIPopupDailyDungeon>(d), "_btnStart").SendMessage("OnClick");
			Shown<InGameUIHandler>(d).SendMessage("showResultSuccess");
			Assert.Equal("Normal cleared", Driver.Field<UILabel>(Shown<UIResultDailyDungeon>(d), "_lblDailyDungeonGrade").text);
		}
	}
}
