// Game server stand-in: the stage jobs' requests (stage play, gamble hammer, star-point chest, star watch, tutorial).
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using masquerade_netmodule;

namespace GameServer
{
	/// <summary>
	/// Stage requests. Costs, rewards and drop pockets come from the stage, pocket, star reward,
	/// tutorial and formula rows of the same GameData.bytes the client reads (the server's own copy);
	/// the account pays and gains what those rows name, and nothing else.
	/// </summary>
	public partial class GameHandlers
	{
		readonly Random _stageRandom = new Random();

		partial void RegisterStage(PacketServer game)
		{
			game.Register(MSG_ID.CS_STAGE_START_GAME, StageStartGame);
			game.Register(MSG_ID.CS_STAGE_END_GAME, StageEndGame);
			game.Register(MSG_ID.CS_STAGE_CONTINUE_GAME, StageContinueGame);
			game.Register(MSG_ID.CS_STAGE_REWARD_TOTAL_CLEAR_STAR, StageRewardTotalClearStar);
			game.Register(MSG_ID.CS_GAMBLE_HAMMER_GET_INFO, GambleHammerGetInfo);
			game.Register(MSG_ID.CS_GAMBLE_HAMMER_USE, GambleHammerUse);
			game.Register(PACKET.REQ_GENERAL_SET_STAR_WATCH, GeneralSetStarWatch);
			game.Register((short)EGlobal_PacketID.TUTORIAL_CLEARSTEP, TutorialClearStep);
		}

		/// <summary>The pocket slot of the character's class, as the start popup picks it: PHAEDRA 1, REAPER 2, others 0.</summary>
		int StagePocketSlot(Character c)
		{
			PCData pc = Tables.GetPCData(c.CharId);
			if (pc != null && pc.CharacterClass == CHARACTERCLASS.PHAEDRA)
				return 1;
			if (pc != null && pc.CharacterClass == CHARACTERCLASS.REAPER)
				return 2;
			return 0;
		}

		/// <summary>One weighted draw from an item pocket; null when the pocket has nothing to give.</summary>
		StageDrop DrawFromPocket(int pocketIndex)
		{
			ItemPocketData pocket = Tables.GetItemPocketData(pocketIndex);
			if (pocket == null)
				return null;
			int total = 0;
			foreach (ItemPocketData.ITEMGROUP g in pocket.StructITEMGROUP)
				total += Math.Max(0, g.Rate);
			if (total <= 0)
				return null;
			int roll = _stageRandom.Next(total);
			foreach (ItemPocketData.ITEMGROUP g in pocket.StructITEMGROUP)
			{
				if (g.Rate <= 0)
					continue;
				if (roll < g.Rate)
					return new StageDrop { ItemId = g.ItemIndex, ItemType = (int)g.ItemType, Count = _stageRandom.Next(g.Amount_Min, Math.Max(g.Amount_Min, g.Amount_Max) + 1) };
				roll -= g.Rate;
			}
			return null;
		}

		/// <summary>Gives a won item to the account: gold and ruby to its purse, equipment and other items to the inventory lists.</summary>
		void GiveStageItem(Account a, Character c, int itemType, int itemId, int count, List<Item> items, List<Equip> equips)
		{
			switch ((ITEMTYPE)itemType)
			{
				case ITEMTYPE.GOLD:
					a.Data.GameMoney += count;
					break;
				case ITEMTYPE.RUBY:
					a.Data.Ruby += count;
					break;
				case ITEMTYPE.ACTIONPOINT:
					a.Data.Stamina = (short)(a.Data.Stamina + count);
					break;
				case ITEMTYPE.EQUIPMENT:
					EquipItemData data = Tables.GetEquipItemData(itemId);
					for (int n = 0; n < count; n++)
						equips.Add(a.AddStageEquip(c, itemId, data != null ? data.MainAbility_Value_Min : 0f));
					break;
				default:
					Item i = a.AddStageItem(c, itemId, count);
					items.RemoveAll(x => x.Idx == i.Idx);
					items.Add(i);
					break;
			}
		}

		// ---- stage play ----

		void StageStartGame(PacketRequest q, PacketStream w)
		{
			Account a;
			Character c;
			if (!SessionChar(q, w, ERR_ID.ERR_STAGE_START_GAME_NOT_EXIST_USER, ERR_ID.ERR_STAGE_START_GAME_NOT_EXIST_CHAR, out a, out c))
				return;
			int spotId = q.Body.readInt();
			int stageId = q.Body.readInt();
			int questId = q.Body.readInt();

			StageData stage = Tables.GetStageData(stageId);
			if (stage == null)
			{
				w.writeInt(ERR_ID.ERR_STAGE_START_GAME_NOT_EXIST_STAGE);
				return;
			}
			SpotData spotData = Tables.GetSpotData(spotId);
			if (spotData == null)
			{
				w.writeInt(ERR_ID.ERR_STAGE_START_GAME_NOT_EXIST_SPOT);
				return;
			}
			if (c.Spots.Find(s => s.SpotId == spotId) == null)
			{
				w.writeInt(ERR_ID.ERR_STAGE_START_GAME_NO_OPEN_SPOT);
				return;
			}
			if (questId != 0 && c.Quests.Find(x => x.QuestId == questId) == null)
			{
				w.writeInt(ERR_ID.ERR_STAGE_START_GAME_NOT_EXIST_QUEST);
				return;
			}
			if (questId == 0 && spotData.MainStageIndex != stageId)
			{
				w.writeInt(ERR_ID.ERR_STAGE_START_GAME_NOT_MATCH_SPOT_STAGE);
				return;
			}
			if (stage.TryAP + stage.ClearAP > a.Data.Stamina)
			{
				w.writeInt(ERR_ID.ERR_STAGE_START_GAME_NOT_ENOUGH_STAMINA);
				return;
			}

			a.Data.Stamina = (short)(a.Data.Stamina - stage.TryAP);
			var play = new StagePlay
			{
				SpotId = spotId,
				StageId = stageId,
				QuestId = questId,
				RemainContinue = (int)Tables.GetFormulaValue(FORMULA.STAGE_REVIVAL_LIMIT),
			};
			int slot = StagePocketSlot(c);
			if (stage.StructDROP != null && slot < stage.StructDROP.Length)
			{
				StageDrop drop = DrawFromPocket(stage.StructDROP[slot].Drop_PocketIndex);
				if (drop != null)
				{
					drop.Idx = 1;
					play.Drops.Add(drop);
				}
			}
			a.StagePlaying = play;
			_host.Log("game: user idx " + a.UserIdx + " starts stage " + stageId + " at spot " + spotId + ", stamina " + a.Data.Stamina);

			w.writeInt(ERR_ID.ERR_OK);
			w.writeShort(a.Data.Stamina);
			w.writeByte((byte)play.RemainContinue);
			w.writeInt(play.Drops.Count);
			foreach (StageDrop d in play.Drops)
			{
				w.writeInt(d.Idx);
				w.writeInt(d.ItemId);
				w.writeInt(d.Count);
				w.writeInt(d.ItemType);
			}
		}

		void StageEndGame(PacketRequest q, PacketStream w)
		{
			Account a;
			Character c;
			if (!SessionChar(q, w, ERR_ID.ERR_STAGE_END_GAME_NOT_EXIST_USER, ERR_ID.ERR_STAGE_END_GAME_NOT_EXIST_CHAR, out a, out c))
				return;
			int stageId = q.Body.readInt();
			int clearTime = q.Body.readInt();
			q.Body.readInt(); // max combo
			q.Body.readInt(); // monsters killed
			var quests = new List<int>();
			int count = q.Body.readInt();
			for (int i = 0; i < count; i++)
				quests.Add(q.Body.readInt());
			var gained = new List<StageDrop>();
			count = q.Body.readInt();
			for (int i = 0; i < count; i++)
				gained.Add(new StageDrop { Idx = q.Body.readInt(), ItemId = q.Body.readInt(), Count = q.Body.readInt(), ItemType = q.Body.readInt() });
			byte comboClear = q.Body.readByte();
			// the play log that follows is the client's record of the fight; the stand-in keeps no replay

			StagePlay play = a.StagePlaying;
			if (play == null)
			{
				w.writeInt(ERR_ID.ERR_STAGE_END_GAME_NO_START_STAGE);
				return;
			}
			if (play.StageId != stageId)
			{
				w.writeInt(ERR_ID.ERR_STAGE_END_GAME_NOT_MATCH_STAGEID);
				return;
			}
			StageData stage = Tables.GetStageData(stageId);
			if (stage == null)
			{
				w.writeInt(ERR_ID.ERR_STAGE_END_GAME_NOT_EXIST_STAGE);
				return;
			}
			var handedOut = new List<StageDrop>(play.Drops);
			foreach (StageDrop g in gained)
			{
				StageDrop d = handedOut.Find(x => x.Idx == g.Idx && x.ItemId == g.ItemId && x.Count == g.Count && x.ItemType == g.ItemType);
				if (d == null)
				{
					w.writeInt(ERR_ID.ERR_STAGE_END_GAME_NOT_MATCH_DROPITEM);
					return;
				}
				handedOut.Remove(d);
			}
			a.StagePlaying = null;

			// stars: one for the clear, one each for beating the stage's 2-star and 3-star times (seconds; the client sends ms)
			byte stars = 1;
			if (stage.ClearTime_2Star > 0 && clearTime <= stage.ClearTime_2Star * 1000)
				stars++;
			if (stage.ClearTime_3Star > 0 && clearTime <= stage.ClearTime_3Star * 1000)
				stars++;
			Spot spot = c.Spots.Find(s => s.SpotId == play.SpotId);
			byte before = spot.ClearLevel;
			if (stage.StageType == STAGETYPE.NORMAL)
				spot.ClearLevel = Math.Max(before, stars);

			var openSpots = new List<int>();
			if (before < 1 && spot.ClearLevel >= 1 && stage.FirstClearReward_1Star_SpotIndex != null)
				foreach (int open in stage.FirstClearReward_1Star_SpotIndex)
					if (open != 0 && c.Spots.Find(s => s.SpotId == open) == null)
					{
						c.Spots.Add(new Spot { SpotId = open });
						openSpots.Add(open);
					}
			if (before < 2 && spot.ClearLevel >= 2)
				a.Data.GameMoney += stage.FirstClearReward_2Star_Gold;
			if (before < 3 && spot.ClearLevel >= 3)
				a.Data.Ruby += stage.FirstClearReward_3Star_Ruby;

			a.Data.Stamina = (short)Math.Max(0, a.Data.Stamina - stage.ClearAP);
			a.Data.GameMoney += stage.AlwaysClearReward_Gold;
			c.Exp += stage.AlwaysClearReward_EXP;
			short levelBefore = c.Level;
			c.Level = (short)Math.Max((int)c.Level, Tables.GetExpDataLevel(c.Exp));
			// each level gained pays the level-up rewards; the client reads the ruby back and adds the
			// stamina itself after the reply, so the reply's stamina is the one before that reward
			int levelStamina = (c.Level - levelBefore) * (int)Tables.GetFormulaValue(FORMULA.LEVELUP_REWARD_ACTIONPOINT);
			a.Data.Ruby += (c.Level - levelBefore) * (int)Tables.GetFormulaValue(FORMULA.LEVELUP_REWARD_RUBY);
			a.Data.Stamina = (short)(a.Data.Stamina + levelStamina);

			var items = new List<Item>();
			var equips = new List<Equip>();
			foreach (StageDrop g in gained)
				GiveStageItem(a, c, g.ItemType, g.ItemId, g.Count, items, equips);

			var extraItems = new List<Item>();
			var extraEquips = new List<Equip>();
			if (comboClear == 1 && spot.ComboClear == 0)
			{
				spot.ComboClear = 1;
				if (stage.RewardType == REWARDTYPE.GOLD)
					a.Data.GameMoney += stage.ComboReward_Amount;
				else if (stage.RewardType == REWARDTYPE.RUBY)
					a.Data.Ruby += stage.ComboReward_Amount;
				else if (stage.RewardType == REWARDTYPE.ITEM)
				{
					ItemBaseData item = Tables.GetItemData(stage.ComboReward_ItemIndex);
					if (item != null)
						GiveStageItem(a, c, (int)item.ItemType, item.Index, stage.ComboReward_Amount, extraItems, extraEquips);
				}
			}

			// the stage counts for the quests in progress that have it as an objective; a quest
			// whose objective stages are all cleared is complete, its reward to be claimed
			var clearedQuests = new List<int>();
			foreach (int questId in quests)
			{
				Quest quest = c.Quests.Find(x => x.QuestId == questId);
				QuestData questData = Tables.GetQuestData(questId);
				if (quest == null || quest.Status != QuestIng || questData == null || !c.AddQuestClearStage(quest, questData, stageId))
					continue;
				quest.Status = QuestComplete;
				clearedQuests.Add(questId);
			}

			var clear = new StageClear { StageId = stageId };
			foreach (Item i in items)
				clear.GainedIdx.Add(i.Idx);
			foreach (Equip e in equips)
				clear.GainedIdx.Add(e.Idx);
			a.StageLastClear = clear;
			_host.Log("game: user idx " + a.UserIdx + " cleared stage " + stageId + " with " + stars + " stars (spot " + spot.SpotId + " level " + spot.ClearLevel + ")");

			w.writeInt(ERR_ID.ERR_OK);
			w.writeShort((short)(a.Data.Stamina - levelStamina));
			w.writeByte(spot.ClearLevel);
			w.writeInt(a.Data.Ruby);
			w.writeInt(a.Data.GameMoney);
			w.writeInt(c.Exp);
			w.writeLong(c.ItemVersion);
			w.writeInt(openSpots.Count);
			foreach (int open in openSpots)
				w.writeInt(open);
			w.writeInt(clearedQuests.Count);
			foreach (int questId in clearedQuests)
				w.writeInt(questId);
			WriteStageItems(w, items);
			w.writeInt(0); // jewels
			WriteStageEquips(w, equips);
			w.writeInt(0); // spot removed
			w.writeInt(c.TotalClearStar());
			w.writeInt(0); // new masks
			w.writeInt(0); // new skills
			w.writeByte(0); // new post
			WriteStageItems(w, extraItems);
			WriteStageEquips(w, extraEquips);
			w.writeInt(0); // buffs: the stand-in runs no events
		}

		void StageContinueGame(PacketRequest q, PacketStream w)
		{
			Account a;
			Character c;
			if (!SessionChar(q, w, ERR_ID.ERR_STAGE_CONTINUE_GAME_NOT_EXIST_USER, ERR_ID.ERR_STAGE_CONTINUE_GAME_NOT_EXIST_CHAR, out a, out c))
				return;
			int stageId = q.Body.readInt();
			StagePlay play = a.StagePlaying;
			if (play == null)
			{
				w.writeInt(ERR_ID.ERR_STAGE_CONTINUE_GAME_NO_START_STAGE);
				return;
			}
			if (play.StageId != stageId)
			{
				w.writeInt(ERR_ID.ERR_STAGE_CONTINUE_GAME_NOT_MATCH);
				return;
			}
			StageData stage = Tables.GetStageData(stageId);
			if (stage == null)
			{
				w.writeInt(ERR_ID.ERR_STAGE_CONTINUE_GAME_NOT_EXIST_STAGE);
				return;
			}
			if (play.RemainContinue <= 0)
			{
				w.writeInt(ERR_ID.ERR_STAGE_CONTINUE_GAME_NO_CONTINUE);
				return;
			}
			if (a.Data.Ruby < stage.Revival_Ruby)
			{
				w.writeInt(ERR_ID.ERR_STAGE_CONTINUE_GAME_NO_RUBY);
				return;
			}
			a.Data.Ruby -= stage.Revival_Ruby;
			play.RemainContinue--;
			w.writeInt(ERR_ID.ERR_OK);
			w.writeInt(a.Data.Ruby);
			w.writeInt(play.RemainContinue);
		}

		// ---- stage bonus rewards ----

		int FreeGambleLeft(Account a)
		{
			return Math.Max(0, (int)Tables.GetFormulaValue(FORMULA.GAMBLEHAMMER_DAILYLIMIT) - a.Data.GambleHammerUsed);
		}

		void GambleHammerGetInfo(PacketRequest q, PacketStream w)
		{
			Account a;
			Character c;
			if (!SessionChar(q, w, ERR_ID.ERR_GAMBLE_HAMMER_GET_COUNT_NOT_EXIST_USER, ERR_ID.ERR_GAMBLE_HAMMER_GET_COUNT_NOT_EXIST_CHAR, out a, out c))
				return;
			w.writeInt(ERR_ID.ERR_OK);
			w.writeShort((short)FreeGambleLeft(a));
		}

		/// <summary>
		/// Trades what the last cleared stage gave (the materials named) for one draw from the stage's
		/// free or ruby hammer pocket; free while free uses are left, else for the stage's ruby cost.
		/// </summary>
		void GambleHammerUse(PacketRequest q, PacketStream w)
		{
			Account a;
			Character c;
			if (!SessionChar(q, w, ERR_ID.ERR_GAMBLE_HAMMER_USE_NOT_EXIST_USER, ERR_ID.ERR_GAMBLE_HAMMER_USE_NOT_EXIST_CHAR, out a, out c))
				return;
			int stageId = q.Body.readInt();
			int useRuby = q.Body.readInt();
			var materials = new List<KeyValuePair<long, short>>();
			int count = q.Body.readInt();
			for (int i = 0; i < count; i++)
				materials.Add(new KeyValuePair<long, short>(q.Body.readLong(), q.Body.readShort()));

			StageData stage = Tables.GetStageData(stageId);
			if (stage == null)
			{
				w.writeInt(ERR_ID.ERR_GAMBLE_HAMMER_USE_NOT_EXIST_STAGE);
				return;
			}
			StageClear clear = a.StageLastClear;
			if (clear == null || clear.StageId != stageId || clear.Gambled)
			{
				w.writeInt(ERR_ID.ERR_GAMBLE_HAMMER_USE_NO_STAGE_CLEAR);
				return;
			}
			if (materials.Count == 0)
			{
				w.writeInt(ERR_ID.ERR_GAMBLE_HAMMER_USE_NO_GAIN_ITEM);
				return;
			}
			foreach (var m in materials)
			{
				if (!clear.GainedIdx.Contains(m.Key))
				{
					w.writeInt(ERR_ID.ERR_GAMBLE_HAMMER_USE_NOT_MATERIAL_ITEM);
					return;
				}
				Item held = c.Items.Find(x => x.Idx == m.Key);
				bool enough = held != null ? held.Count >= m.Value : c.Equips.Exists(x => x.Idx == m.Key);
				if (!enough)
				{
					w.writeInt(ERR_ID.ERR_GAMBLE_HAMMER_USE_NOT_ENOUGH_MATERIAL_ITEM);
					return;
				}
			}
			bool free = useRuby <= 0;
			if (free && FreeGambleLeft(a) <= 0)
			{
				w.writeInt(ERR_ID.ERR_GAMBLE_HAMMER_USE_NO_FREE_COUPON);
				return;
			}
			if (!free && useRuby != stage.CostOfGH)
			{
				w.writeInt(ERR_ID.ERR_GAMBLE_HAMMER_USE_NO_MATCH_RUBY);
				return;
			}
			if (!free && a.Data.Ruby < useRuby)
			{
				w.writeInt(ERR_ID.ERR_GAMBLE_HAMMER_USE_NOT_ENOUGH_MONEY);
				return;
			}
			int slot = StagePocketSlot(c);
			int pocket = free
				? (stage.StructFREEGH != null && slot < stage.StructFREEGH.Length ? stage.StructFREEGH[slot].FreeGH_PocketIndex : 0)
				: (stage.StructRUBYGH != null && slot < stage.StructRUBYGH.Length ? stage.StructRUBYGH[slot].RubyGH_PocketIndex : 0);
			StageDrop won = DrawFromPocket(pocket);
			if (won == null)
			{
				w.writeInt(ERR_ID.ERR_GAMBLE_HAMMER_USE_NO_ITEM_POCKET_INFO);
				return;
			}

			// the materials leave the inventory, then the draw comes in
			var removed = new List<Item>();
			foreach (var m in materials)
			{
				Item held = c.Items.Find(x => x.Idx == m.Key);
				if (held != null)
				{
					held.Count = (short)(held.Count - m.Value);
					if (held.Count <= 0)
						c.Items.Remove(held);
					removed.Add(new Item { Idx = held.Idx, Id = held.Id, Count = m.Value });
				}
				else
				{
					Equip e = c.Equips.Find(x => x.Idx == m.Key);
					c.Equips.Remove(e);
					removed.Add(new Item { Idx = e.Idx, Id = e.Id, Count = 1 });
				}
			}
			c.ItemVersion++;
			if (free)
				a.Data.GambleHammerUsed++;
			else
				a.Data.Ruby -= useRuby;
			clear.Gambled = true;
			var items = new List<Item>();
			var equips = new List<Equip>();
			GiveStageItem(a, c, won.ItemType, won.ItemId, won.Count, items, equips);
			_host.Log("game: user idx " + a.UserIdx + " gambled stage " + stageId + (free ? " free" : " for " + useRuby + " ruby") + ": item " + won.ItemId + " x" + won.Count);

			w.writeInt(ERR_ID.ERR_OK);
			w.writeShort((short)FreeGambleLeft(a));
			w.writeInt(a.Data.Ruby);
			WriteStageItems(w, items);
			w.writeInt(0); // jewels
			WriteStageEquips(w, equips);
			WriteStageItems(w, removed);
			w.writeInt(0); // new masks
			w.writeInt(a.Data.GameMoney);
		}

		/// <summary>The next star-point chest (the StageStarReward row after the last one claimed), once the character's stars reach it.</summary>
		void StageRewardTotalClearStar(PacketRequest q, PacketStream w)
		{
			Account a;
			Character c;
			if (!SessionChar(q, w, ERR_ID.ERR_STAGE_REWARD_TOTAL_CLEAR_STAR_NOT_EXIST_USER, ERR_ID.ERR_STAGE_REWARD_TOTAL_CLEAR_STAR_NOT_EXIST_CHAR, out a, out c))
				return;
			StageStarRewardData next = null;
			foreach (StageStarRewardData row in Tables.GetStageStarRewardDataList())
				if (row.StageStarCount > c.RewardClearStar && (next == null || row.StageStarCount < next.StageStarCount))
					next = row;
			if (next == null)
			{
				w.writeInt(ERR_ID.ERR_STAGE_REWARD_TOTAL_CLEAR_STAR_NOT_EXIST_REWARD_INFO);
				return;
			}
			if (c.TotalClearStar() < next.StageStarCount)
			{
				w.writeInt(ERR_ID.ERR_STAGE_REWARD_TOTAL_CLEAR_STAR_NOT_ENOUGH_POINT);
				return;
			}
			// slot 0 is every class's reward, slots 1-3 LAMBAST, PHAEDRA, REAPER's, as the chest shows them
			int itemId = next.RewardIndex[0] != 0 ? next.RewardIndex[0] : next.RewardIndex[StagePocketSlot(c) + 1];
			ItemBaseData item = Tables.GetItemData(itemId);
			if (item == null)
			{
				w.writeInt(ERR_ID.ERR_STAGE_REWARD_TOTAL_CLEAR_STAR_NOT_EXIST_REWARD_INFO2);
				return;
			}
			c.RewardClearStar = next.StageStarCount;
			var items = new List<Item>();
			var equips = new List<Equip>();
			GiveStageItem(a, c, (int)item.ItemType, itemId, 1, items, equips);
			_host.Log("game: user idx " + a.UserIdx + " claimed the " + next.StageStarCount + "-star chest: item " + itemId);

			w.writeInt(ERR_ID.ERR_OK);
			w.writeInt(0); // nothing sent by post
			w.writeLong(c.ItemVersion);
			WriteStageItems(w, items);
			w.writeInt(0); // jewels
			WriteStageEquips(w, equips);
			w.writeInt(1); // what the chest held
			w.writeInt(itemId);
			w.writeInt(1);
			w.writeByte((byte)item.ItemType);
			w.writeInt(0); // new masks
		}

		// ---- field map ----

		/// <summary>Records the review (star watch) step the player reached on the named OS (1 Android, 2 iOS).</summary>
		void GeneralSetStarWatch(PacketRequest q, PacketStream w)
		{
			Account a;
			if (!Session(q, w, ERR_ID.ERR_GENERAL_SET_STARWATCH_NOT_EXIST_USER, out a))
				return;
			byte osType = q.Body.readByte();
			byte step = q.Body.readByte();
			if (osType == 1)
				a.Data.AndroidStarWatch = step;
			else if (osType == 2)
				a.Data.IOSStarWatch = step;
			else
			{
				w.writeInt(ERR_ID.ERR_GENERAL_SET_STARWATCH_UNKNOWN_OS);
				return;
			}
			w.writeInt(ERR_ID.ERR_OK);
		}

		// ---- tutorial ----

		/// <summary>Marks a tutorial step cleared for the account and gives the items its row names.</summary>
		void TutorialClearStep(PacketRequest q, PacketStream w)
		{
			Account a;
			Character c;
			if (!SessionChar(q, w, ERR_ID.ERR_TUTORIAL_CLEAR_STEP_NOT_EXIST_USER, ERR_ID.ERR_TUTORIAL_CLEAR_STEP_NOT_EXIST_CHAR, out a, out c))
				return;
			int tutorialId = q.Body.readInt();
			TutorialData tutorial = Tables.GetTutorialData(tutorialId);
			if (tutorial == null)
			{
				w.writeInt(ERR_ID.ERR_TUTORIAL_CLEAR_STEP_NOT_EXIST_TUTORIAL_ID);
				return;
			}
			if (a.Data.Tutorials.Contains(tutorialId))
			{
				w.writeInt(ERR_ID.ERR_TUTORIAL_CLEAR_STEP_ALREADY_CLEAR_TUTORIAL_ID);
				return;
			}
			PCData pc = Tables.GetPCData(c.CharId);
			if (tutorial.Class_Limit != CHARACTERCLASS.COMMON && (pc == null || pc.CharacterClass != tutorial.Class_Limit))
			{
				w.writeInt(ERR_ID.ERR_TUTORIAL_CLEAR_STEP_NO_MATCH_CHAR);
				return;
			}
			a.Data.Tutorials.Add(tutorialId);
			var items = new List<Item>();
			var equips = new List<Equip>();
			if (tutorial.Reward_Type == REWARDTYPE.ITEM && tutorial.Reward_Item_Index != null)
				for (int i = 0; i < tutorial.Reward_Item_Index.Length; i++)
				{
					ItemBaseData item = Tables.GetItemData(tutorial.Reward_Item_Index[i]);
					if (item != null)
						GiveStageItem(a, c, (int)item.ItemType, item.Index, At(tutorial.Reward_Item_Amount, i), items, equips);
				}
			_host.Log("game: user idx " + a.UserIdx + " cleared tutorial " + tutorialId);

			w.writeInt(ERR_ID.ERR_OK);
			w.writeLong(c.ItemVersion);
			WriteStageItems(w, items);
			w.writeInt(0); // jewels
			WriteStageEquips(w, equips);
			w.writeInt(0); // new masks
		}

		// ---- item records (the layout every reward reply shares) ----

		static void WriteStageItems(PacketStream w, List<Item> items)
		{
			w.writeInt(items.Count);
			foreach (Item i in items)
			{
				w.writeLong(i.Idx);
				w.writeInt(i.Id);
				w.writeShort(i.Count);
			}
		}

		static void WriteStageEquips(PacketStream w, List<Equip> equips)
		{
			w.writeInt(equips.Count);
			foreach (Equip e in equips)
				WriteEquip(w, e);
		}
	}
}
