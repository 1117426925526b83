using System;
using System.Collections.Generic;
using System.IO;
using GameServer;
using Play;
using UnityEngine;
using Xunit;

/// <summary>Skills, quests, missions, achievements and attendance, reached from the city.</summary>
[Collection("Game")]
public class GrowthJobTests
{
	const int Spirit = 400000001;
	const int Special1 = 1010001, Special1Lv2 = 1010002, Special2 = 1020001;
	const int SearchQuest = 9001, Spot1_1 = 1301010000, Stage1_1 = 10101, EnhanceStone = 1700000001;

	/// <summary>The city server's seed (StartTests.CityServer) with what a test's Lambast has earned before.</summary>
	static GameServerHost GrowthServer(Action<AccountSeed, Character> setup)
	{
		AccountSeed seed = AccountSeed.Load(Path.Combine(AppContext.BaseDirectory, "account.json"));
		seed.Tutorials.Add(1001001);
		setup(seed, seed.Characters.Find(x => x.CharId == 101));
		string file = Path.Combine(StartTests.NewFolder(), "account.json");
		File.WriteAllText(file, seed.ToJson());
		var server = new GameServerHost(accountFile: file) { Logger = null };
		server.Start();
		return server;
	}

	static Account AccountOf(GameServerHost server)
	{
		lock (server.Sync)
			return server.FindAccountByLoginId(HiveMgr.UserInfo.VID);
	}

	static UserInfo User { get { return ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo; } }

	static void Frames(Driver d, int frames)
	{
		for (int i = 0; i < frames; i++)
		{
			EngineHost.Frame();
			d.Update();
		}
	}

	/// <summary>Runs frames (answering message boxes) until the screen is shown and active.</summary>
	static T Shown<T>(Driver d, int frames = 60) where T : MonoBehaviour
	{
		for (int i = 0; i < frames; i++)
		{
			EngineHost.Frame();
			d.Update();
			T found = UnityEngine.Object.FindObjectOfType<T>();
			if (found != null && found.gameObject.activeInHierarchy)
				return found;
		}
		return null;
	}

	/// <summary>The city's menu, once the player has closed what the first entry opens over it.</summary>
	static UICityMenu CityMenu(Driver d)
	{
		for (int i = 0; i < 100; i++)
		{
			UICityMenu menu = UnityEngine.Object.FindObjectOfType<UICityMenu>();
			if (menu != null)
				return menu;
			foreach (BasePopup popup in UnityEngine.Object.FindObjectsOfType<BasePopup>())
				popup.SendMessage("OnClick_Exit");
			EngineHost.Frame();
			d.Update();
		}
		throw new InvalidOperationException("the city's menu is not shown");
	}

	static T Open<T>(Driver d, string menuHandler) where T : MonoBehaviour
	{
		CityMenu(d).SendMessage(menuHandler);
		T screen = Shown<T>(d);
		Assert.NotNull(screen);
		return screen;
	}

	/// <summary>The skill list's row of a skill, as the popup's list draws it.</summary>
	static UIGameSkillSimpleInfo SkillRow(UIPopupSkill popup, int skillId)
	{
		return Array.Find(popup.GetComponentsInChildren<UIGameSkillSimpleInfo>(), r => r._index == skillId);
	}

	[Fact]
	public void Skill_UpgradedTwiceAndASecondSkillPaySpiritAndGoldForTheNextLevel()
	{
		using (var server = GrowthServer((s, c) => c.Items.Add(new Item { Id = Spirit, Count = 5 })))
		{
			Driver d = StartTests.ToCity(server);
			UIPopupSkill popup = Open<UIPopupSkill>(d, "OnClick_Sub_Skill");
			foreach (int skill in new[] { Special1, Special1Lv2, Special2 })
			{
				SkillRow(popup, skill).Onclick();
				popup.Onclick_SkillEnhance();
				Frames(d, 90);   // the upgrade's effect and banner end before the next
			}

			Account a = AccountOf(server);
			Character c = a.FindCharacter(101);
			Assert.Contains(Special1 + 2, c.Skills);
			Assert.Contains(Special2 + 1, c.Skills);
			Assert.DoesNotContain(Special1Lv2, c.Skills);
			Assert.Equal(new[] { Special1 + 2, Special2 + 1 }, c.Presets[0].ActiveSkills);
			Assert.Equal(600, a.Data.GameMoney);   // 100 + 200 + 100
			Assert.Equal(1, c.Items.Find(i => i.Id == Spirit).Count);   // 1 + 2 + 1
			Assert.Equal(600, User.Gold);
			Assert.True(User.IsObtainActiveSkill(Special1 + 2));
			Assert.Equal(1, User.GetItemMgr().GetItemCount(ITEMTYPE.SPIRIT, Spirit));
			Assert.NotNull(SkillRow(popup, Special2 + 1));
		}
	}

	[Fact]
	public void Skill_LiftedFromItsSlotAndSlottedAgain()
	{
		using (var server = StartTests.CityServer())
		{
			Driver d = StartTests.ToCity(server);
			UIPopupSkill popup = Open<UIPopupSkill>(d, "OnClick_Sub_Skill");
			SkillRow(popup, Special1).Onclick();
			SkillRow(popup, Special1).OnClickLift();
			Preset preset = AccountOf(server).FindCharacter(101).Presets[0];
			Assert.Equal(new[] { 0, Special2 }, preset.ActiveSkills);

			// the equip panel's first active slot takes the selected skill
			SkillRow(popup, Special1).OnClickEquip();
			UIEquipSkill panel = Driver.Field<UIEquipSkill>(popup, "_skillEquipPopup");
			Assert.True(panel.gameObject.activeSelf);
			Driver.Field<UISkillSlot[]>(panel, "_activeSkillSlot")[0].OnClickSlot(popup._selectSkillIndex);
			panel.OnClick_Ok();

			Assert.False(panel.gameObject.activeSelf);
			Assert.Equal(new[] { Special1, Special2 }, preset.ActiveSkills);
			Assert.Equal(new[] { Special1, Special2 }, User.UsingPresetInfo.mActiveSkillID);
		}
	}

	/// <summary>
	/// The search quest the city's marker offers is taken, which opens its stage (spot 1-1) on the
	/// field map; the clear completes it, and back on the field map its clear popup claims the
	/// reward, once.
	/// </summary>
	[Fact]
	public void Quest_TakenFromItsCityMarkerIsClearedOnItsStageAndItsRewardClaimedOnce()
	{
		using (var server = StartTests.CityServer())
		{
			Driver d = StartTests.ToCity(server);
			CityMenu(d);
			UIQuestIndicator marker = Shown<UIQuestIndicator>(d);
			Assert.NotNull(marker);
			marker.OnClick();
			Shown<UIPopupQuestAccept>(d).OnClickAccept();

			Account a = AccountOf(server);
			Character c = a.FindCharacter(101);
			Quest taken = c.Quests.Find(q => q.QuestId == SearchQuest);
			Assert.Equal((byte)QUESTSTATUS.ING, taken.Status);
			Assert.InRange(taken.RemainOpenTime, 1, GameHandlers.SearchQuestOpenHours * 3600);
			// the accept goes to the field map and offers the quest's stage at its objective's spot
			UIPopupStartStage start = Shown<UIPopupStartStage>(d, 300);
			Assert.Equal(Spot1_1, User.GetCurrSpot().Data.Index);
			Assert.Equal(Stage1_1, Driver.Field<int>(start, "_targetStageID"));
			start.SendMessage("OnGameStart");
			InGameUIHandler stage = null;
			for (int i = 0; i < 300 && (stage == null || Time.timeSinceLevelLoad <= 1f); i++, Frames(d, 1))
				stage = UnityEngine.Object.FindObjectOfType<InGameUIHandler>();
			lock (server.Sync)
				Assert.Equal(SearchQuest, a.StagePlaying.QuestId);

			// the game's step after a win: the result ends the stage, which completes the quest
			stage.SendMessage("showResultSuccess");
			UIResultNormalStage result = Shown<UIResultNormalStage>(d, 300);
			Frames(d, 120);
			Assert.Equal((byte)QUESTSTATUS.COMPLETE, taken.Status);
			Assert.Equal(new[] { Stage1_1 }, taken.ClearStages);
			Assert.Contains(User.GetQuestListInComplete(), q => q.Data.Index == SearchQuest);
			Assert.False(Driver.Field<GameObject>(result, "_goRetryStage").activeSelf);   // a quest clear offers no retry
			int gold = a.Data.GameMoney, exp = c.Exp;

			// back on the field map the clear popup claims the reward
			result.SendMessage("OnClick_ToFieldmap");
			UIPopupQuestClear clear = Shown<UIPopupQuestClear>(d, 300);
			Assert.NotNull(clear);
			clear.OnClick_Comfirm();
			QuestRewardData reward = Singleton<DataMgr>.Inst.GetQuestRewardData(SearchQuest);
			Assert.Equal(gold + reward.Reward_Money, a.Data.GameMoney);
			Assert.Equal(exp + reward.Reward_Exp, c.Exp);
			Assert.Equal(2, c.Items.Find(i => i.Id == EnhanceStone).Count);
			Assert.Equal(2, User.GetItemMgr().GetItemCount(ITEMTYPE.ENHANCESTONE, EnhanceStone));
			Assert.Equal(a.Data.GameMoney, User.Gold);
			Assert.Equal(c.Exp, User.GetExp());
			Assert.Equal(c.Level, User.GetLevel());

			// a second claim is refused and gives nothing
			clear.OnClick_Comfirm();
			Assert.Equal(gold + reward.Reward_Money, a.Data.GameMoney);
		}
	}

	[Fact]
	public void Quest_InProgressIsListedAndItsRowLeadsToItsStage()
	{
		using (var server = GrowthServer((s, c) => c.Quests.Add(new Quest { QuestId = SearchQuest, Status = (byte)QUESTSTATUS.ING, RemainOpenTime = 3600 })))
		{
			Driver d = StartTests.ToCity(server);
			UIPopupQuestList list = Open<UIPopupQuestList>(d, "OnClick_Menu_Quest");
			UIScrollQuestTitle row = Array.Find(list.GetComponentsInChildren<UIScrollQuestTitle>(), r => Driver.Field<QuestInfo_Client>(r, "_questinfoclient").Data.Index == SearchQuest);
			Assert.NotNull(row);
			row.OnClick_QuestSimpleInfo();
			list.OnClick_GotoQuestSpot();

			UIPopupStartStage start = Shown<UIPopupStartStage>(d, 300);
			Assert.NotNull(start);
			Assert.Equal(SearchQuest, Driver.Field<QuestInfo_Client>(start, "_questInfoClient").Data.Index);
			Assert.Equal(Spot1_1, User.GetCurrSpot().Data.Index);
			// the field map behind it marks the quest's spot
			Assert.Contains(UnityEngine.Object.FindObjectsOfType<UIQuestIndicator>(), q => q.GetComponentInParent<UISpot>().SpotID == Spot1_1);
		}
	}

	[Fact]
	public void Mission_DailyGoalRewardIsTaken()
	{
		using (var server = GrowthServer((s, c) => c.Missions.Add(new MissionProgress { MissionId = 2001, Point = 3 })))
		{
			Driver d = StartTests.ToCity(server);
			UIPopupMission popup = Open<UIPopupMission>(d, "OnClick_Menu_Mission");
			Assert.NotEmpty(popup.GetComponentsInChildren<UIScrollMissionCategory>());   // the first open shows the daily list
			popup.OnClick_TabDaily();
			MissionInfo_Client daily = User.GetListMissionDetail(MISSIONTYPE.DAILY).Find(m => m.Data.Index == 2001);
			Assert.Equal(1, daily.Info.mReward);
			// the mission's row, then the reward button
			int index = User.GetListMissionDetail(MISSIONTYPE.DAILY).IndexOf(daily);
			Array.Find(popup.GetComponentsInChildren<UIScrollMissionCategory>(), r => r.ListItem.Index == index).OnClick();
			popup.OnClick_TakeReward();

			Account a = AccountOf(server);
			Assert.Equal(1300, a.Data.GameMoney);
			Assert.True(a.FindCharacter(101).FindMission(2001).Rewarded);
			Assert.Equal(1300, User.Gold);
			Assert.Equal(2, daily.Info.mReward);
		}
	}

	[Fact]
	public void Achievement_ReachedGoalRewardIsTaken()
	{
		using (var server = GrowthServer((s, c) => c.Missions.Add(new MissionProgress { MissionId = 3001, Point = 5 })))
		{
			Driver d = StartTests.ToCity(server);
			UIPopupAchievement popup = Open<UIPopupAchievement>(d, "OnClick_Menu_Achievement");
			var shown = Driver.Field<List<AchievementInfo_Client>>(popup, "_showAchievementList");
			int index = shown.FindIndex(x => x.Data.Index == 3001);
			Assert.Equal(1, shown[index].Info.mReward);
			UIScrollAchievementContent row = Array.Find(popup.GetComponentsInChildren<UIScrollAchievementContent>(), r => r.ListItem.Index == index);
			// the row's reward: the ruby in the item slot, the VIP exp in its own
			Assert.Equal("x 50", Driver.Field<UILabel>(row, "_lblRewardInfoCount").text);
			Assert.Equal("10", Driver.Field<UILabel>(row, "_lblRewardVIPEXP").text);
			row.OnClick_RewardButton();

			Account a = AccountOf(server);
			Assert.Equal(150, a.Data.Ruby);
			Assert.Equal(10, a.Data.VipExp);
			Assert.True(a.FindCharacter(101).FindMission(3001).Rewarded);
			Assert.Equal(150, User.Ruby);
			Assert.Equal(2, shown[index].Info.mReward);
		}
	}

	[Theory]
	[InlineData(4001, typeof(UIPopupEventAttend), REWARDTYPE.GOLD, 1000)]
	[InlineData(4101, typeof(UIPopupEventAttendReturn), REWARDTYPE.RUBY, 50)]
	[InlineData(4301, typeof(UIPopupEventAttendWeekly), REWARDTYPE.GOLD, 500)]
	public void Attendance_TodaysRewardIsPostedOncePerDay(int firstDay, Type popupType, REWARDTYPE rewardType, int amount)
	{
		using (var server = GrowthServer((s, c) => s.NextAttendanceId = firstDay))
		{
			Driver d = StartTests.ToCity(server);
			CityMenu(d).SendMessage("OnClick_Sub_Attendance");
			BasePopup popup = null;
			for (int i = 0; i < 200 && popup == null; i++)
			{
				Frames(d, 1);
				popup = (BasePopup)UnityEngine.Object.FindObjectOfType(popupType);
			}
			Assert.NotNull(popup);
			Frames(d, 100);   // the popup claims the day by itself after a moment
			// the week's cells are drawn, the first day's checked
			var days = Driver.Field<UIEventAttendRewardIconInfo[]>(popup, "_rewardList");
			Assert.Equal("x" + amount.ToString("#,0"), Driver.Field<UILabel>(days[0], "_lblName").text);
			Assert.True(Driver.Field<GameObject>(days[0], "_goCheck").activeSelf);
			Assert.Equal("x100", Driver.Field<UILabel>(days[6], "_lblName").text);

			Account a = AccountOf(server);
			Post gift = Assert.Single(a.Posts);   // the day's reward waits in the post box
			Assert.Equal(Singleton<DataMgr>.Inst.GetEventData(firstDay).StringIndex, gift.TitleStringId);
			Assert.Equal(rewardType == REWARDTYPE.RUBY ? (byte)GIFT_TYPE.DIA : (byte)GIFT_TYPE.GOLD, gift.GiftType);
			Assert.Equal(amount, gift.Amount);

			// the same day again: the next day waits for tomorrow and nothing more is sent
			popup.SendMessage("OnClick_Exit");
			CityMenu(d).SendMessage("OnClick_Sub_Attendance");
			Frames(d, 100);
			Assert.Single(a.Posts);
			Assert.True(a.Data.NextAttendTime > 0);
			// the claimed day is shown checked when the popup opens again
			popup = (BasePopup)UnityEngine.Object.FindObjectOfType(popupType);
			Assert.True(Driver.Field<GameObject>(Driver.Field<UIEventAttendRewardIconInfo[]>(popup, "_rewardList")[0], "_goCheck").activeSelf);
		}
	}
}
