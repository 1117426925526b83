using System;
using System.IO;
using GameServer;
using Play;
using UnityEngine;
using Xunit;

/// <summary>The string rows: a server refusal shows its result code's text, not the code alone.</summary>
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
}
