// Game server stand-in: the answers to the growth jobs (skills, quests, missions, achievements, attendance).
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using masquerade_netmodule;

namespace GameServer
{
	/// <summary>
	/// Growth requests. Skill levels and costs, quest rewards, levels, mission goals and rewards and the
	/// attendance days come from the same GameData.bytes the client reads (the server's own copy).
	/// </summary>
	public partial class GameHandlers
	{
		partial void RegisterGrowth(PacketServer game)
		{
			game.Register(MSG_ID.CS_SKILL_UPGRADE, SkillUpgrade);
			game.Register(MSG_ID.CS_PRESET_INSTALL_SKILL, PresetInstallSkill);
			game.Register(MSG_ID.CS_QUEST_ACCEPT, QuestAccept);
			game.Register(MSG_ID.CS_QUEST_REWARD, QuestReward);
			game.Register(MSG_ID.CS_QUEST_GET_LIST_SEARCH_MAP, QuestGetListSearchMap);
			game.Register(MSG_ID.CS_MISSION_GET_LIST, MissionGetList);
			game.Register(MSG_ID.CS_MISSION_CHECK_COMPLETE, MissionCheckComplete);
			game.Register(MSG_ID.CS_MISSION_REWARD, MissionReward);
			game.Register((short)EGlobal_PacketID.EVENT_ATTENDGAME, EventAttendGame);
		}

		// ---- skills ----

		/// <summary>
		/// Raises an owned skill one level: the current level's row names the spirit and gold it costs,
		/// the next row (same skill, level + 1) is the skill the character then owns, in its presets too.
		/// </summary>
		void SkillUpgrade(PacketRequest q, PacketStream w)
		{
			Account a;
			Character c;
			if (!SessionChar(q, w, ERR_ID.ERR_SKILL_UPGRADE_NOT_EXIST_USER, ERR_ID.ERR_SKILL_UPGRADE_NOT_EXIST_CHAR, out a, out c))
				return;
			int skillId = q.Body.readInt();
			long materialIdx = q.Body.readLong();
			if (!c.Skills.Contains(skillId))
			{
				w.writeInt(ERR_ID.ERR_SKILL_UPGRADE_NOT_EXIST_SKILL);
				return;
			}

			int spiritId, spiritCount, gold, level, maxLevel;
			ActiveSkillData active = Tables.GetActiveSkillData(skillId);
			PassiveSkillData passive = active == null ? Tables.GetPassiveSkillData(skillId) : null;
			if (active != null)
			{
				spiritId = active.SpiritIndex; spiritCount = active.AmountSpiritForUpgrade; gold = active.GoldForUpgrade;
				level = active.UpgradeLevel; maxLevel = active.UpgradeMaxLv;
			}
			else if (passive != null)
			{
				spiritId = passive.SpiritIndex; spiritCount = passive.AmountSpiritForUpgrade; gold = passive.GoldForUpgrade;
				level = passive.UpgradeLevel; maxLevel = passive.UpgradeMaxLv;
			}
			else
			{
				w.writeInt(ERR_ID.ERR_SKILL_UPGRADE_INPUTDATA);
				return;
			}

			int nextId = skillId + 1;
			bool nextExists = active != null ? Tables.GetActiveSkillData(nextId) != null : Tables.GetPassiveSkillData(nextId) != null;
			if (level >= maxLevel || !nextExists)
			{
				w.writeInt(ERR_ID.ERR_SKILL_UPGRADE_MAXIMUM_LEVEL);
				return;
			}
			Item material = c.Items.Find(i => i.Idx == materialIdx);
			if (material == null)
			{
				w.writeInt(ERR_ID.ERR_SKILL_UPGRADE_NOT_EXIST_MATERIAL);
				return;
			}
			if (material.Id != spiritId)
			{
				w.writeInt(ERR_ID.ERR_SKILL_UPGRADE_NOT_MATCH_MATERIAL);
				return;
			}
			if (material.Count < spiritCount)
			{
				w.writeInt(ERR_ID.ERR_SKILL_UPGRADE_NOT_EXIST_MATERIAL);
				return;
			}
			if (a.Data.GameMoney < gold)
			{
				w.writeInt(ERR_ID.ERR_SKILL_UPGRADE_NOT_ENOUGH_GAMEMONEY);
				return;
			}

			a.Data.GameMoney -= gold;
			material.Count = (short)(material.Count - spiritCount);
			if (material.Count <= 0)
				c.Items.Remove(material);
			c.ItemVersion++;
			c.Skills[c.Skills.IndexOf(skillId)] = nextId;
			foreach (Preset p in c.Presets)
			{
				ReplaceSkill(p.ActiveSkills, skillId, nextId);
				ReplaceSkill(p.PassiveSkills, skillId, nextId);
			}
			_host.Log("game: user idx " + a.UserIdx + " upgraded skill " + skillId + " to " + nextId);

			w.writeInt(ERR_ID.ERR_OK);
			w.writeInt(a.Data.GameMoney);
			w.writeLong(c.ItemVersion);
			w.writeInt(nextId);
			w.writeLong(material.Idx);
			w.writeInt(material.Id);
			w.writeShort(Math.Max(material.Count, (short)0));
		}

		static void ReplaceSkill(int[] slots, int from, int to)
		{
			for (int i = 0; slots != null && i < slots.Length; i++)
				if (slots[i] == from)
					slots[i] = to;
		}

		/// <summary>Puts an owned skill (or nothing, id 0) into a slot of a preset: type 1 active slots, 0 passive slots.</summary>
		void PresetInstallSkill(PacketRequest q, PacketStream w)
		{
			Account a;
			Character c;
			if (!SessionChar(q, w, ERR_ID.ERR_PRESET_INSTALL_SKILL_NOT_EXIST_USER, ERR_ID.ERR_PRESET_INSTALL_SKILL_NOT_EXIST_CHAR, out a, out c))
				return;
			byte presetId = q.Body.readByte();
			byte skillType = q.Body.readByte();
			byte slot = q.Body.readByte();
			int skillId = q.Body.readInt();
			if (skillType > (byte)SKILL_TYPE.ACITVE)
			{
				w.writeInt(ERR_ID.ERR_PRESET_INSTALL_SKILL_INPUT_DATA);
				return;
			}
			int[] slots = presetId < c.Presets.Count ? (skillType == (byte)SKILL_TYPE.ACITVE ? c.Presets[presetId].ActiveSkills : c.Presets[presetId].PassiveSkills) : null;
			if (slots == null || slot >= slots.Length)
			{
				w.writeInt(ERR_ID.ERR_PRESET_INSTALL_SKILL_OVERFLOW_PRESET_SLOT);
				return;
			}
			if (skillId != 0)
			{
				if (!c.Skills.Contains(skillId))
				{
					w.writeInt(ERR_ID.ERR_PRESET_INSTALL_SKILL_NOT_EXIST_SKILL);
					return;
				}
				if (skillType == (byte)SKILL_TYPE.ACITVE && Tables.GetActiveSkillData(skillId) == null)
				{
					w.writeInt(ERR_ID.ERR_PRESET_INSTALL_SKILL_NOT_EXIST_ACTIVE_EXCEL);
					return;
				}
				if (skillType == (byte)SKILL_TYPE.PASSIVE && Tables.GetPassiveSkillData(skillId) == null)
				{
					w.writeInt(ERR_ID.ERR_PRESET_INSTALL_SKILL_NOT_EXIST_PASSIVE_EXCEL);
					return;
				}
			}
			slots[slot] = skillId;
			_host.Log("game: user idx " + a.UserIdx + " preset " + presetId + (skillType == (byte)SKILL_TYPE.ACITVE ? " active" : " passive") + " slot " + slot + " = skill " + skillId);

			w.writeInt(ERR_ID.ERR_OK);
			w.writeByte(presetId);
			w.writeByte(skillType);
			w.writeByte(slot);
			w.writeInt(skillId);
		}

		// ---- quests ----

		// quest status bytes (QUESTSTATUS): accepted, cleared, rewarded
		const byte QuestIng = (byte)QUESTSTATUS.ING, QuestComplete = (byte)QUESTSTATUS.COMPLETE, QuestRewarded = QuestComplete + 1;

		/// <summary>How long a search quest stays offered.</summary>
		public const int SearchQuestOpenHours = 24;

		/// <summary>Whether the character may take the quest now: its level reached, its previous quests rewarded, not taken (or repeatable and rewarded).</summary>
		static bool CanTakeQuest(Character c, QuestData data)
		{
			if (c.Level < data.LevelLimit)
				return false;
			foreach (QuestData.PREVQUEST prev in data.StructPREVQUEST)
				if (prev.PrevQuestIndex != 0 && !c.Quests.Exists(x => x.QuestId == prev.PrevQuestIndex && x.Status == QuestRewarded))
					return false;
			Quest quest = c.Quests.Find(x => x.QuestId == data.Index);
			return quest == null || data.Repeatable && quest.Status == QuestRewarded;
		}

		/// <summary>
		/// The search quests open to the character: each SEARCH quest of the table it may take is offered
		/// once, for SearchQuestOpenHours; an offer is open until then or until taken.
		/// </summary>
		List<SearchQuestOffer> OpenSearchQuests(Character c)
		{
			foreach (QuestData data in Tables.GetQuestData())
				if (data.QuestType == QUESTTYPE.SEARCH && !c.SearchQuests.Exists(o => o.QuestId == data.Index) && CanTakeQuest(c, data))
					c.SearchQuests.Add(new SearchQuestOffer { QuestId = data.Index, ClosesAt = DateTime.UtcNow.AddHours(SearchQuestOpenHours) });
			return c.SearchQuests.FindAll(o => SecondsLeft(o.ClosesAt) > 0 && CanTakeQuest(c, Tables.GetQuestData(o.QuestId)));
		}

		/// <summary>The open search quests and their time left in milliseconds.</summary>
		void QuestGetListSearchMap(PacketRequest q, PacketStream w)
		{
			Account a;
			Character c;
			if (!SessionChar(q, w, ERR_ID.ERR_QUEST_GET_LIST_SEARCH_MAP_NOT_EXIST_USER, ERR_ID.ERR_QUEST_GET_LIST_SEARCH_MAP_NOT_EXIST_CHAR, out a, out c))
				return;
			List<SearchQuestOffer> open = OpenSearchQuests(c);
			w.writeInt(ERR_ID.ERR_OK);
			w.writeInt(open.Count);
			foreach (SearchQuestOffer o in open)
			{
				w.writeInt(o.QuestId);
				w.writeInt(SecondsLeft(o.ClosesAt) * 1000);
			}
		}

		/// <summary>Takes a quest the character may take: its level reached, its previous quests rewarded, a search quest while offered. Opens the spots it names.</summary>
		void QuestAccept(PacketRequest q, PacketStream w)
		{
			Account a;
			Character c;
			if (!SessionChar(q, w, ERR_ID.ERR_QUEST_ACCEPT_NOT_EXIST_USER, ERR_ID.ERR_QUEST_ACCEPT_NOT_EXIST_CHAR, out a, out c))
				return;
			int questId = q.Body.readInt();
			QuestData data = Tables.GetQuestData(questId);
			if (data == null)
			{
				w.writeInt(ERR_ID.ERR_QUEST_ACCEPT_NOT_EXIST_QUEST);
				return;
			}
			if (c.Level < data.LevelLimit)
			{
				w.writeInt(ERR_ID.ERR_QUEST_ACCEPT_NOT_ENOUGH_LEVEL);
				return;
			}
			foreach (QuestData.PREVQUEST prev in data.StructPREVQUEST)
			{
				if (prev.PrevQuestIndex != 0 && !c.Quests.Exists(x => x.QuestId == prev.PrevQuestIndex && x.Status == QuestRewarded))
				{
					w.writeInt(ERR_ID.ERR_QUEST_ACCEPT_NO_CLEAR_PREVIOUS_QUEST);
					return;
				}
			}
			Quest quest = c.Quests.Find(x => x.QuestId == questId);
			if (quest != null && !(data.Repeatable && quest.Status == QuestRewarded))
			{
				w.writeInt(ERR_ID.ERR_QUEST_ACCEPT_ALREADY_ACCEPT_QUEST);
				return;
			}
			SearchQuestOffer offer = null;
			if (data.QuestType == QUESTTYPE.SEARCH)
			{
				offer = OpenSearchQuests(c).Find(o => o.QuestId == questId);
				if (offer == null)
				{
					w.writeInt(ERR_ID.ERR_QUEST_ACCEPT_NOT_EXIST_SEARCHMAP_QUEST);
					return;
				}
			}
			if (quest == null)
				c.Quests.Add(quest = new Quest { QuestId = questId });
			quest.Status = QuestIng;
			quest.RemainOpenTime = offer != null ? SecondsLeft(offer.ClosesAt) : 0;
			quest.ClearStages.Clear();

			var opened = new List<int>();
			foreach (QuestData.OPENSPOT open in data.StructOPENSPOT)
			{
				if (open.AcceptOpenSpot == 0 || c.Spots.Exists(s => s.SpotId == open.AcceptOpenSpot))
					continue;
				c.Spots.Add(new Spot { SpotId = open.AcceptOpenSpot });
				opened.Add(open.AcceptOpenSpot);
			}
			_host.Log("game: user idx " + a.UserIdx + " accepted quest " + questId);

			w.writeInt(ERR_ID.ERR_OK);
			w.writeInt(opened.Count);
			foreach (int spot in opened)
				w.writeInt(spot);
		}

		/// <summary>Gives a cleared quest's reward once: gold, ruby, exp (with the levels and skills it reaches), items and the class's skill.</summary>
		void QuestReward(PacketRequest q, PacketStream w)
		{
			Account a;
			Character c;
			if (!SessionChar(q, w, ERR_ID.ERR_QUEST_REWARD_NOT_EXIST_USER, ERR_ID.ERR_QUEST_REWARD_NOT_EXIST_CHAR, out a, out c))
				return;
			int questId = q.Body.readInt();
			QuestData data = Tables.GetQuestData(questId);
			Quest quest = c.Quests.Find(x => x.QuestId == questId);
			if (data == null || quest == null)
			{
				w.writeInt(ERR_ID.ERR_QUEST_REWARD_NOT_EXIST_QUEST);
				return;
			}
			if (quest.Status == QuestRewarded)
			{
				w.writeInt(ERR_ID.ERR_QUEST_REWARD_ALREADY_REWARD);
				return;
			}
			if (quest.Status != QuestComplete)
			{
				w.writeInt(ERR_ID.ERR_QUEST_REWARD_NO_CLEAR);
				return;
			}
			QuestRewardData reward = Tables.GetQuestRewardData(data.QuestRewardIndex);
			if (reward == null)
			{
				w.writeInt(ERR_ID.ERR_QUEST_REWARD_NOT_EXIST_REWARDINFO);
				return;
			}

			quest.Status = QuestRewarded;
			a.Data.GameMoney += reward.Reward_Money;
			a.Data.Ruby += reward.Reward_Ruby;

			var items = new List<KeyValuePair<int, int>>();
			foreach (QuestRewardData.REWARDITEM i in reward.StructREWARDITEM)
				items.Add(new KeyValuePair<int, int>(i.Reward_ItemIndex, i.Reward_Amount_Item));
			int classSkill = 0;
			switch (ClassOf(c))
			{
			case CHARACTERCLASS.PHAEDRA:
				foreach (QuestRewardData.REWARDFORPHAEDRA i in reward.StructREWARDFORPHAEDRA)
					items.Add(new KeyValuePair<int, int>(i.Reward_ItemIndexForPhaedra, i.Reward_Amount_ItemForPhaedra));
				classSkill = reward.Reward_SkillIndexForPheadra;
				break;
			case CHARACTERCLASS.REAPER:
				foreach (QuestRewardData.REWARDFORREAPER i in reward.StructREWARDFORREAPER)
					items.Add(new KeyValuePair<int, int>(i.Reward_ItemIndexForReaper, i.Reward_Amount_ItemForReaper));
				classSkill = reward.Reward_SkillIndexForReaper;
				break;
			default:
				foreach (QuestRewardData.REWARDFORLAMBAST i in reward.StructREWARDFORLAMBAST)
					items.Add(new KeyValuePair<int, int>(i.Reward_ItemIndexForLambast, i.Reward_Amount_ItemForLambast));
				classSkill = reward.Reward_SkillIndexForLambast;
				break;
			}
			var added = new List<Item>();
			foreach (KeyValuePair<int, int> i in items)
				if (i.Key > 0 && i.Value > 0)
					added.Add(c.AddStackItem(a, i.Key, i.Value));
			if (added.Count > 0)
				c.ItemVersion++;

			var newSkills = new List<KeyValuePair<int, short>>();
			if (classSkill != 0 && !c.Skills.Contains(classSkill))
			{
				c.Skills.Add(classSkill);
				newSkills.Add(new KeyValuePair<int, short>(classSkill, 0));
			}
			GainExp(c, reward.Reward_Exp, newSkills);
			_host.Log("game: user idx " + a.UserIdx + " took the reward of quest " + questId);

			w.writeInt(ERR_ID.ERR_OK);
			w.writeInt(c.Exp);
			w.writeInt(a.Data.Ruby);
			w.writeInt(a.Data.GameMoney);
			w.writeLong(c.ItemVersion);
			w.writeInt(added.Count);
			foreach (Item i in added)
			{
				w.writeLong(i.Idx);
				w.writeInt(i.Id);
				w.writeShort(i.Count);
			}
			w.writeInt(0); // jewels
			w.writeInt(0); // equips
			w.writeInt(0); // masks
			w.writeInt(newSkills.Count);
			foreach (KeyValuePair<int, short> s in newSkills)
			{
				w.writeInt(s.Key);
				w.writeShort(s.Value);
			}
		}

		CHARACTERCLASS ClassOf(Character c)
		{
			PCData pc = Tables.GetPCData(c.CharId);
			return pc != null ? pc.CharacterClass : CHARACTERCLASS.NONE;
		}

		/// <summary>Adds exp; each level it reaches (Exp table) gives the skill that level names for the class.</summary>
		void GainExp(Character c, int exp, List<KeyValuePair<int, short>> newSkills)
		{
			c.Exp += exp;
			CHARACTERCLASS charClass = ClassOf(c);
			foreach (EXPData row in Tables.Levels)
			{
				if (row.Index <= c.Level || row.Accumulate_EXP > c.Exp)
					continue;
				c.Level = (short)row.Index;
				foreach (EXPData.CLASSSTATGROUP g in row.StructCLASSSTATGROUP)
				{
					if (g.CharacterClass == charClass && g.GetSkill != 0 && !c.Skills.Contains(g.GetSkill))
					{
						c.Skills.Add(g.GetSkill);
						newSkills.Add(new KeyValuePair<int, short>(g.GetSkill, (short)row.Index));
					}
				}
			}
		}

		// ---- missions and achievements ----

		/// <summary>Goal and rewards of a Mission row (type 0 lists) or an Achievement row (type 1 lists).</summary>
		bool MissionRow(int missionId, out int goal, out List<KeyValuePair<REWARDTYPE, KeyValuePair<int, int>>> rewards)
		{
			rewards = new List<KeyValuePair<REWARDTYPE, KeyValuePair<int, int>>>();
			goal = 0;
			MissionData mission = Tables.GetMissionData(missionId);
			if (mission != null)
			{
				goal = mission.GoalCount;
				rewards.Add(new KeyValuePair<REWARDTYPE, KeyValuePair<int, int>>(mission.StructREWARDGROUP.Reward_Type,
					new KeyValuePair<int, int>(mission.StructREWARDGROUP.Reward_Index, mission.StructREWARDGROUP.Reward_Amount)));
				return true;
			}
			AchievementData achievement = Tables.GetAchievementData(missionId);
			if (achievement == null)
				return false;
			goal = achievement.GoalCount;
			foreach (AchievementData.REWARDGROUP r in achievement.StructREWARDGROUP)
				rewards.Add(new KeyValuePair<REWARDTYPE, KeyValuePair<int, int>>(r.Reward_Type, new KeyValuePair<int, int>(r.Reward_Index, r.Reward_Amount)));
			return true;
		}

		/// <summary>0 in progress, 1 goal reached (reward to take), 2 reward taken.</summary>
		static byte RewardState(MissionProgress m, int goal)
		{
			if (m == null)
				return 0;
			if (m.Rewarded)
				return 2;
			return (byte)(m.Point >= goal ? 1 : 0);
		}

		/// <summary>Every mission (type 0) or achievement (type 1) row with the character's progress, then the reset timers.</summary>
		void MissionGetList(PacketRequest q, PacketStream w)
		{
			Account a;
			Character c;
			if (!SessionChar(q, w, ERR_ID.ERR_MISSION_GET_LIST_NOT_EXIST_USER, ERR_ID.ERR_MISSION_GET_LIST_NOT_EXIST_CHAR, out a, out c))
				return;
			byte type = q.Body.readByte();
			var rows = new List<KeyValuePair<int, int>>();
			if (type == 0)
				foreach (MissionData m in Tables.GetMissionDataList())
					rows.Add(new KeyValuePair<int, int>(m.Index, m.GoalCount));
			else if (type == 1)
				foreach (AchievementData m in Tables.GetAchievementDataList())
					rows.Add(new KeyValuePair<int, int>(m.Index, m.GoalCount));
			else
			{
				w.writeInt(ERR_ID.ERR_MISSION_GET_LIST_INPUTDATE);
				return;
			}

			DateTime now = DateTime.UtcNow;
			DateTime tomorrow = now.Date.AddDays(1);
			int toMonday = ((int)DayOfWeek.Monday - (int)now.DayOfWeek + 7) % 7;
			DateTime nextWeek = now.Date.AddDays(toMonday == 0 ? 7 : toMonday);
			DateTime nextMonth = new DateTime(now.Year, now.Month, 1).AddMonths(1);
			w.writeInt(ERR_ID.ERR_OK);
			w.writeInt(rows.Count);
			foreach (KeyValuePair<int, int> row in rows)
			{
				MissionProgress m = c.FindMission(row.Key);
				w.writeInt(row.Key);
				w.writeInt(m != null ? m.Point : 0);
				w.writeByte(RewardState(m, row.Value));
			}
			w.writeInt((int)(tomorrow - now).TotalSeconds);
			w.writeInt((int)(nextWeek - now).TotalSeconds);
			w.writeInt((int)(nextMonth - now).TotalSeconds);
		}

		/// <summary>The missions and achievements whose goal was reached since the last check.</summary>
		void MissionCheckComplete(PacketRequest q, PacketStream w)
		{
			Account a;
			Character c;
			if (!SessionChar(q, w, ERR_ID.ERR_MISSION_CHECK_COMPLETE_NOT_EXIST_USER, ERR_ID.ERR_MISSION_CHECK_COMPLETE_NOT_EXIST_CHAR, out a, out c))
				return;
			var done = new List<int>();
			foreach (MissionProgress m in c.Missions)
			{
				int goal;
				List<KeyValuePair<REWARDTYPE, KeyValuePair<int, int>>> rewards;
				if (m.Notified || !MissionRow(m.MissionId, out goal, out rewards) || m.Point < goal)
					continue;
				m.Notified = true;
				done.Add(m.MissionId);
			}
			w.writeInt(ERR_ID.ERR_OK);
			w.writeInt(done.Count);
			foreach (int id in done)
				w.writeInt(id);
		}

		/// <summary>Gives the rewards of missions or achievements whose goal is reached, once each.</summary>
		void MissionReward(PacketRequest q, PacketStream w)
		{
			Account a;
			Character c;
			if (!SessionChar(q, w, ERR_ID.ERR_MISSION_REWARD_NOT_EXIST_USER, ERR_ID.ERR_MISSION_REWARD_NOT_EXIST_CHAR, out a, out c))
				return;
			int count = q.Body.readInt();
			var ids = new List<int>();
			for (int i = 0; i < count; i++)
				ids.Add(q.Body.readInt());
			if (ids.Count == 0)
			{
				w.writeInt(ERR_ID.ERR_MISSION_REWARD_INPUTDATE);
				return;
			}

			var rewards = new List<KeyValuePair<REWARDTYPE, KeyValuePair<int, int>>>();
			foreach (int id in ids)
			{
				int goal;
				List<KeyValuePair<REWARDTYPE, KeyValuePair<int, int>>> rowRewards;
				if (!MissionRow(id, out goal, out rowRewards))
				{
					w.writeInt(ERR_ID.ERR_MISSION_REWARD_NOT_EXIST_MISSION);
					return;
				}
				MissionProgress m = c.FindMission(id);
				if (m != null && m.Rewarded)
				{
					w.writeInt(ERR_ID.ERR_MISSION_REWARD_ALREADY_REWARD);
					return;
				}
				if (m == null || m.Point < goal)
				{
					w.writeInt(ERR_ID.ERR_MISSION_REWARD_NO_GOAL_MISSION);
					return;
				}
				rewards.AddRange(rowRewards);
			}

			var added = new List<Item>();
			foreach (KeyValuePair<REWARDTYPE, KeyValuePair<int, int>> r in rewards)
			{
				int index = r.Value.Key, amount = r.Value.Value;
				switch (r.Key)
				{
				case REWARDTYPE.GOLD: a.Data.GameMoney += amount; break;
				case REWARDTYPE.RUBY: a.Data.Ruby += amount; break;
				case REWARDTYPE.TOPAZ: a.Data.Topaz += amount; break;
				case REWARDTYPE.ACTIONPOINT: a.Data.Stamina = (short)(a.Data.Stamina + amount); break;
				case REWARDTYPE.FRIENDSHIPPOINT: a.Data.FriendPoint += amount; break;
				case REWARDTYPE.VIPEXP: a.Data.VipExp += amount; break;
				case REWARDTYPE.ITEM:
					if (index > 0 && amount > 0)
						added.Add(c.AddStackItem(a, index, amount));
					break;
				}
			}
			foreach (int id in ids)
				c.FindMission(id).Rewarded = true;
			if (added.Count > 0)
				c.ItemVersion++;
			_host.Log("game: user idx " + a.UserIdx + " took the reward of mission(s) " + string.Join(",", ids));

			w.writeInt(ERR_ID.ERR_OK);
			w.writeInt(a.Data.GameMoney);
			w.writeInt(a.Data.Ruby);
			w.writeInt(a.Data.Topaz);
			w.writeShort(a.Data.Stamina);
			w.writeInt(a.Data.VipExp);
			w.writeShort((short)a.Data.VipLevel);
			w.writeInt(ids.Count);
			foreach (int id in ids)
				w.writeInt(id);
			w.writeLong(c.ItemVersion);
			w.writeInt(added.Count);
			foreach (Item i in added)
			{
				w.writeLong(i.Idx);
				w.writeInt(i.Id);
				w.writeShort(i.Count);
			}
			w.writeInt(0); // jewels
			w.writeInt(0); // equips
			w.writeInt(0); // gacha results
			w.writeInt(0); // masks
		}

		// ---- attendance ----

		/// <summary>The attendance day after this one: its NextIndex, else the next row of the same event (pattern and user type); 0 when none.</summary>
		int NextAttendanceDay(EventData day)
		{
			if (day.NextIndex != 0)
				return day.NextIndex;
			List<EventData> days = Tables.GetEventDataListBy(day.EventPattern, day.UserType);
			int i = days.IndexOf(day);
			return i >= 0 && i + 1 < days.Count ? days[i + 1].Index : 0;
		}

		/// <summary>The post gift type (as UIScrollPostContent shows it; 11: an item) of each REWARDTYPE up to GACHA; 0: none.</summary>
		static readonly byte[] AttendanceGiftTypes = { 0, Post.GiftItem, (byte)GIFT_TYPE.GOLD, (byte)GIFT_TYPE.DIA, (byte)GIFT_TYPE.TOPAZ, (byte)GIFT_TYPE.STAMINA, (byte)GIFT_TYPE.FRIENDPOINT, 0, 0, 0, (byte)GIFT_TYPE.GACHA };

		/// <summary>
		/// Claims the account's due attendance day (AccountSeed.NextAttendanceId, answered by Event_GetAttendanceInfo):
		/// its rewards go to the post box, the next day is due after the next midnight (UTC). The stand-in keeps
		/// no clock: the time told stays until the next claim.
		/// </summary>
		void EventAttendGame(PacketRequest q, PacketStream w)
		{
			Account a;
			Character c;
			if (!SessionChar(q, w, ERR_ID.ERR_EVENT_ATTEND_GAME_NOT_EXIST_USER, ERR_ID.ERR_EVENT_ATTEND_GAME_NOT_EXIST_CHAR, out a, out c))
				return;
			if (a.Data.NextAttendTime > 0)
			{
				w.writeInt(ERR_ID.ERR_EVENT_ATTEND_GAME_ALREADY_ATTEND);
				return;
			}
			EventData day = Tables.GetEventData(a.Data.NextAttendanceId);
			if (day == null)
			{
				w.writeInt(ERR_ID.ERR_EVENT_ATTEND_GAME_NO_DATA);
				return;
			}
			DateTime now = DateTime.UtcNow;
			foreach (EventData.REWARDGROUP r in day.StructREWARDGROUP)
			{
				if (r.RewardType == REWARDTYPE.NONE)
					continue;
				Post p = a.SendGift(null, Post.BoxGift, AttendanceGiftTypes[(int)r.RewardType], r.Amount);
				p.ItemIndex = r.RewardIndex != null && r.RewardIndex.Length > 0 ? r.RewardIndex[0] : 0;
				p.TitleStringId = day.StringIndex;
			}
			a.Data.NextAttendanceId = NextAttendanceDay(day);
			a.Data.NextAttendTime = (int)Math.Ceiling((now.Date.AddDays(1) - now).TotalSeconds);
			_host.Log("game: user idx " + a.UserIdx + " attended day " + day.Index);

			w.writeInt(ERR_ID.ERR_OK);
			w.writeInt(day.Index);
		}
	}
}
