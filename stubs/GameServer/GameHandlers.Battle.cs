// Game server stand-in: the answers to the battle jobs (arena, world boss, corps battle, daily dungeon, infinite tower).
using System;
using System.Collections.Generic;
using masquerade_netmodule;

namespace GameServer
{
	/// <summary>
	/// Battles can't be fought here (stage rooms are level art), so the stand-in keeps what the
	/// screens and start/end calls need: tickets, points, damage, floors and play sessions. It gives
	/// no drop rewards, only the clear rewards the rows name (the daily dungeon's item, the tower
	/// floor's gold); the other reward lists it answers are empty. The rewards the
	/// client tells were sent to the post box (arena join and season rewards, world boss first join and
	/// victory) are posted as gifts.
	/// </summary>
	public partial class GameHandlers
	{
		// Rows and values of the game data that the stand-in names itself.
		/// <summary>worldboss row 1: its NPC 50002 and BossHP.</summary>
		const int WorldBossId = 1;
		const long WorldBossFullHP = 1000000;
		/// <summary>CorpsBattle rows by CorpsBattleRank: (rank, CorpsBattle index, MonsterNumber).</summary>
		static readonly (byte Rank, int Id, int Monsters)[] CorpsBattleRows = { (0, 1, 10) };
		/// <summary>A summoned corps battle stays open this long.</summary>
		const int CorpsBattleSeconds = 24 * 3600;
		/// <summary>Dungeon rows are 100 + day (1 Sunday .. 7 Saturday) for level 1; the last InfiniteTower floor.</summary>
		const int DungeonIndexBase = 100;
		const int TowerLastFloor = 2;
		/// <summary>Formula REWARD_JOINARENACOUNT.</summary>
		const int ArenaJoinRewardCount = 1;
		/// <summary>Arena ranking group every account plays in.</summary>
		const int ArenaGroupId = 1;
		/// <summary>Ruby a continue costs (Stage Revival_Ruby) and gold a tower gold box gives (Formula INFINITE_GOLD_BOX_REWARD).</summary>
		const int ContinueRuby = 10;
		const int TowerGoldBoxGold = 100;

		readonly BattleWorld _battle = new BattleWorld();

		partial void RegisterBattle(PacketServer game)
		{
			game.Register((short)COMMAND.PVP_GetUserInfo, PvpGetUserInfo);
			game.Register((short)COMMAND.PVP_GetSeasonRanking, PvpGetSeasonRanking);
			game.Register((short)COMMAND.PVP_GetFriendRanking, PvpGetFriendRanking);
			game.Register((short)COMMAND.PVP_BrowsingUser, PvpBrowsingUser);
			game.Register((short)COMMAND.PVP_StartBattle, PvpStartBattle);
			game.Register((short)COMMAND.PVP_EndBattle, PvpEndBattle);
			game.Register((short)COMMAND.PVP_ConfirmReward, PvpConfirmReward);
			game.Register((short)COMMAND.PVP_JoinReward, PvpJoinReward);

			game.Register((short)EGlobal_PacketID.WORLDBOSS_GETINFO, WorldbossGetInfo);
			game.Register((short)EGlobal_PacketID.WORLDBOSS_GETRANKING, WorldbossGetRanking);
			game.Register((short)EGlobal_PacketID.WORLDBOSS_BUYTICKET, WorldbossBuyTicket);
			game.Register((short)EGlobal_PacketID.WORLDBOSS_STARTGAME, WorldbossStartGame);
			game.Register((short)EGlobal_PacketID.WORLDBOSS_ENDGAME, WorldbossEndGame);

			game.Register((short)EClient_NC.NC_CORPSBATTLE_GETLIST_REQ, CorpsBattleGetList);
			game.Register((short)EClient_NC.NC_CORPSBATTLE_OPEN_REQ, CorpsBattleOpen);
			game.Register((short)EClient_NC.NC_CORPSBATTLE_GETJOINER_REQ, CorpsBattleGetJoinUserList);
			game.Register((short)EClient_NC.NC_CORPSBATTLE_STARTGAME_REQ, CorpsBattleStartGame);
			game.Register((short)EClient_NC.NC_CORPSBATTLE_ENDGAME_REQ, CorpsBattleEndGame);
			game.Register((short)EClient_NC.NC_CORPSBATTLE_STARTBOSSGAME_REQ, CorpsBattleStartBossGame);
			game.Register((short)EClient_NC.NC_CORPSBATTLE_ENDBOSSGAME_REQ, CorpsBattleEndBossGame);
			game.Register((short)EClient_NC.NC_CORPSBATTLE_REWARDGAME_REQ, CorpsBattleRewardGame);

			game.Register(MSG_ID.CS_WEEK_DUNGEON_GET_MY_INFO, WeekDungeonGetMyInfo);
			game.Register(MSG_ID.CS_WEEK_DUNGEON_START_STAGE, WeekDungeonStartStage);
			game.Register(MSG_ID.CS_WEEK_DUNGEON_END_STAGE, WeekDungeonEndStage);
			game.Register(MSG_ID.CS_WEEK_DUNGEON_CONTINUE_STAGE, WeekDungeonContinueStage);

			game.Register(MSG_ID.CS_INFINITE_TOP_GET_MY_INFO, InfiniteTopGetMyInfo);
			game.Register(MSG_ID.CS_INFINITE_TOP_GET_FRIENDS_INFO, InfiniteTopGetFriendsInfo);
			game.Register(MSG_ID.CS_INFINITE_TOP_USE_GOLDBOX, InfiniteTopUseGoldbox);
			game.Register(MSG_ID.CS_INFINITE_TOP_START_STAGE, InfiniteTopStartStage);
			game.Register(MSG_ID.CS_INFINITE_TOP_END_STAGE, InfiniteTopEndStage);
			game.Register(MSG_ID.CS_INFINITE_TOP_CONTINUE_STAGE, InfiniteTopContinueStage);
		}

		/// <summary>The accounts that have opened a battle screen, and what they share.</summary>
		class BattleWorld
		{
			public readonly List<Account> Players = new List<Account>();
			public long BossHP = WorldBossFullHP;
			public readonly List<CorpsBattle> Corps = new List<CorpsBattle>();
			public long NextCorpsIdx = 1;
		}

		BattleRecord Battle(Account a)
		{
			if (a.Battle == null)
			{
				a.Battle = new BattleRecord();
				_battle.Players.Add(a);
			}
			return a.Battle;
		}

		static string NewPlaySession()
		{
			return Guid.NewGuid().ToString("N");
		}

		static int SecondsToNextDay()
		{
			DateTime now = DateTime.UtcNow;
			return (int)(now.Date.AddDays(1) - now).TotalSeconds;
		}

		static Character ActiveCharacter(Account a)
		{
			return a.FindCharacter(a.ActivePCID) ?? (a.Data.Characters.Count > 0 ? a.Data.Characters[0] : null);
		}

		static void SkipPlayLog(PacketRequest q)
		{
			int count = q.Body.readInt();
			for (int i = 0; i < count * 6; i++)
				q.Body.readInt();
		}

		/// <summary>A reward the client tells is sent to the post box: a gift post, as attendance posts its rewards.</summary>
		static void PostReward(Account a, REWARDTYPE type, int itemIndex, int amount, int titleStringId)
		{
			if (type <= REWARDTYPE.NONE || (int)type >= AttendanceGiftTypes.Length || AttendanceGiftTypes[(int)type] == 0)
				return;
			Post p = a.SendGift(null, Post.BoxGift, AttendanceGiftTypes[(int)type], amount);
			p.ItemIndex = itemIndex;
			p.TitleStringId = titleStringId;
		}

		/// <summary>Empty reward lists (items, jewels, equips, new masks) of the end/reward replies.</summary>
		static void WriteNoRewardItems(PacketStream w)
		{
			w.writeInt(0);
			w.writeInt(0);
			w.writeInt(0);
			w.writeInt(0);
		}

		// ---- arena (PVP) ----

		/// <summary>Arena players of the group by points, highest first.</summary>
		List<Account> ArenaRanking()
		{
			var list = _battle.Players.FindAll(p => ActiveCharacter(p) != null);
			list.Sort((x, y) => y.Battle.PvpPoint != x.Battle.PvpPoint ? y.Battle.PvpPoint.CompareTo(x.Battle.PvpPoint) : x.UserIdx.CompareTo(y.UserIdx));
			return list;
		}

		void PvpGetUserInfo(PacketRequest q, PacketStream w)
		{
			Account a;
			Character c;
			if (!SessionChar(q, w, ERR_ID.ERR_PVP_GET_USERINFO_NOT_EXIST_USER, ERR_ID.ERR_PVP_GET_USERINFO_NOT_EXIST_CHAR, out a, out c))
				return;
			BattleRecord b = Battle(a);
			w.writeInt(ERR_ID.ERR_OK);
			w.writeInt(b.ArenaTickets.Current);
			w.writeInt(b.ArenaTickets.RemainSeconds);
			w.writeInt(b.JoinCount);
			w.writeByte((byte)(b.JoinRewardTaken ? 1 : 0));
			w.writeInt(SecondsToNextDay());
			w.writeInt(SecondsToSeasonEnd());
			w.writeByte((byte)(b.SeasonRewardWaiting ? 1 : 0));
			w.writeByte((byte)(b.FirstPlay ? 1 : 0));
			b.FirstPlay = false;
		}

		/// <summary>A season runs to the end of the week (Monday 00:00 UTC).</summary>
		static int SecondsToSeasonEnd()
		{
			DateTime now = DateTime.UtcNow;
			int days = ((int)DayOfWeek.Monday - (int)now.DayOfWeek + 7) % 7;
			if (days == 0)
				days = 7;
			return (int)(now.Date.AddDays(days) - now).TotalSeconds;
		}

		void PvpGetSeasonRanking(PacketRequest q, PacketStream w)
		{
			Account a;
			Character c;
			if (!SessionChar(q, w, ERR_ID.ERR_PVP_GET_SEASON_RANKING_NOT_EXIST_USER, ERR_ID.ERR_PVP_GET_SEASON_RANKING_NOT_EXIST_CHAR, out a, out c))
				return;
			Battle(a);
			List<Account> ranking = ArenaRanking();
			w.writeInt(ERR_ID.ERR_OK);
			w.writeInt(ArenaGroupId);
			w.writeLong(a.UserIdx);
			w.writeInt(ranking.IndexOf(a) + 1);
			w.writeInt(a.Battle.PvpPoint);
			w.writeInt(0); // ranking move: the stand-in keeps no earlier ranking
			w.writeInt(ranking.Count);
			w.writeInt(ranking.Count);
			for (int i = 0; i < ranking.Count; i++)
			{
				Account p = ranking[i];
				Character pc = ActiveCharacter(p);
				w.writeLong(p.UserIdx);
				w.writeInt(pc.CharId);
				w.writeInt(pc.BadgeId);
				w.write(p.Data.Name);
				w.writeInt(i + 1);
				w.writeInt(p.Battle.PvpPoint);
				w.writeInt(0);
			}
		}

		/// <summary>The account itself: the stand-in's accounts keep no friend list of the arena's own.</summary>
		void PvpGetFriendRanking(PacketRequest q, PacketStream w)
		{
			Account a;
			Character c;
			if (!SessionChar(q, w, ERR_ID.ERR_PVP_GET_FRIEND_RANKING_NOT_EXIST_USER, ERR_ID.ERR_PVP_GET_FRIEND_RANKING_NOT_EXIST_CHAR, out a, out c))
				return;
			BattleRecord b = Battle(a);
			w.writeInt(ERR_ID.ERR_OK);
			w.writeInt(1);
			w.writeLong(a.UserIdx);
			w.writeInt(c.CharId);
			w.writeInt(c.BadgeId);
			w.write(a.Data.Name);
			w.writeInt(b.PvpPoint);
		}

		/// <summary>Finds an opponent: the arena player closest in points, else a bot. Needs a ticket (taken at the start).</summary>
		void PvpBrowsingUser(PacketRequest q, PacketStream w)
		{
			Account a;
			Character c;
			if (!SessionChar(q, w, ERR_ID.ERR_PVP_BROWSING_USER_NOT_EXIST_USER, ERR_ID.ERR_PVP_BROWSING_USER_NOT_EXIST_CHAR, out a, out c))
				return;
			BattleRecord b = Battle(a);
			if (b.ArenaTickets.Current <= 0)
			{
				w.writeInt(ERR_ID.ERR_PVP_BROWSING_USER_NO_TICKET);
				return;
			}
			Account opponent = null;
			foreach (Account p in ArenaRanking())
				if (p != a && (opponent == null || Math.Abs(p.Battle.PvpPoint - b.PvpPoint) < Math.Abs(opponent.Battle.PvpPoint - b.PvpPoint)))
					opponent = p;
			b.BrowsedUserIdx = opponent != null ? opponent.UserIdx : 0;
			List<Account> ranking = ArenaRanking();

			w.writeInt(ERR_ID.ERR_OK);
			w.writeInt(b.ArenaTickets.Current);
			w.writeInt(b.ArenaTickets.RemainSeconds);
			w.writeByte((byte)(opponent == null ? 1 : 0));
			w.writeFloat(1f); // event multiplier: no event
			w.writeInt(0);    // event bonus
			w.writeInt(ranking.IndexOf(a) + 1);
			w.writeInt(b.PvpPoint);
			if (opponent == null)
				return;

			Character oc = ActiveCharacter(opponent);
			Preset preset = oc.Presets.Count > oc.UsingPresetId ? oc.Presets[oc.UsingPresetId] : new Preset();
			w.writeLong(opponent.UserIdx);
			w.writeInt(oc.CharId);
			w.writeShort(oc.Level);
			w.writeInt(oc.BadgeId);
			w.write(opponent.Data.Name);
			w.writeInt(ranking.IndexOf(opponent) + 1);
			w.writeInt(opponent.Battle.PvpPoint);
			w.writeInt(preset.MaskId);
			List<Equip> equips = oc.Equips.FindAll(e => Array.IndexOf(preset.Equip, e.Idx) >= 0);
			w.writeInt(equips.Count);
			foreach (Equip e in equips)
				WriteEquip(w, e);
			var skills = new List<int>();
			foreach (int s in preset.ActiveSkills) if (s != 0) skills.Add(s);
			foreach (int s in preset.PassiveSkills) if (s != 0) skills.Add(s);
			w.writeInt(skills.Count);
			foreach (int s in skills)
				w.writeInt(s);
		}

		void PvpStartBattle(PacketRequest q, PacketStream w)
		{
			Account a;
			Character c;
			if (!SessionChar(q, w, ERR_ID.ERR_PVP_START_BATTLE_NOT_EXIST_USER, ERR_ID.ERR_PVP_START_BATTLE_NOT_EXIST_CHAR, out a, out c))
				return;
			long browsed = q.Body.readLong();
			BattleRecord b = Battle(a);
			if (b.BrowsedUserIdx < 0 || browsed != b.BrowsedUserIdx)
			{
				w.writeInt(ERR_ID.ERR_PVP_START_BATTLE_NOT_SEARCH_MATCHING_USER);
				return;
			}
			if (!b.ArenaTickets.Take(1))
			{
				w.writeInt(ERR_ID.ERR_PVP_BROWSING_NO_TICKET);
				return;
			}
			b.BrowsedUserIdx = -1;
			b.PvpSession = NewPlaySession();
			w.writeInt(ERR_ID.ERR_OK);
			w.write(b.PvpSession);
		}

		/// <summary>Result 1 is a win (+10 points), anything else (0 lost, 2 left) a loss; each battle counts as joined.</summary>
		void PvpEndBattle(PacketRequest q, PacketStream w)
		{
			Account a;
			Character c;
			if (!SessionChar(q, w, ERR_ID.ERR_PVP_END_BATTLE_NOT_EXIST_USER, ERR_ID.ERR_PVP_END_BATTLE_NOT_EXIST_CHAR, out a, out c))
				return;
			string session = q.Body.readString();
			byte result = q.Body.readByte();
			q.Body.readInt(); // clear time
			SkipPlayLog(q);
			BattleRecord b = Battle(a);
			if (b.PvpSession == null || b.PvpSession != session)
			{
				w.writeInt(ERR_ID.ERR_PVP_END_BATTLE_NO_START_PVP);
				return;
			}
			b.PvpSession = null;
			int add = result == 1 ? 10 : 0;
			b.PvpPoint += add;
			b.JoinCount++;
			w.writeInt(ERR_ID.ERR_OK);
			w.writeByte((byte)(result == 1 ? 1 : 0));
			w.writeInt(b.PvpPoint);
			w.writeInt(add);
			w.writeInt(0); // win streak bonus
			w.writeInt(0); // event bonus
			w.writeInt(b.JoinCount);
		}

		void PvpConfirmReward(PacketRequest q, PacketStream w)
		{
			Account a;
			Character c;
			if (!SessionChar(q, w, ERR_ID.ERR_PVP_CONFIRM_REWARD_NOT_EXIST_USER, ERR_ID.ERR_PVP_CONFIRM_REWARD_NOT_EXIST_CHAR, out a, out c))
				return;
			BattleRecord b = Battle(a);
			w.writeInt(ERR_ID.ERR_OK);
			if (!b.SeasonRewardWaiting)
			{
				w.writeByte(0);
				return;
			}
			b.SeasonRewardWaiting = false;
			int rank = ArenaRanking().IndexOf(a) + 1;
			ArenaData arena = Tables.GetArenaData(PVPTYPE.PERSONAL);
			foreach (ArenaData.REWARDGROUP r in arena.StructREWARDGROUP)
				if (r.Reward_PointType == POINTTYPE.TOPAZ && rank >= r.Reward_Ranking_Min && rank <= r.Reward_Ranking_Max)
					PostReward(a, REWARDTYPE.TOPAZ, 0, r.Reward_Point, arena.StringIndex);
			w.writeByte(1);
			w.writeInt(ArenaGroupId);
			w.writeInt(b.PvpPoint);
			w.writeInt(rank);
		}

		void PvpJoinReward(PacketRequest q, PacketStream w)
		{
			Account a;
			if (!Session(q, w, ERR_ID.ERR_PVP_JOIN_REWARD_NOT_EXIST_USER, out a))
				return;
			BattleRecord b = Battle(a);
			if (b.JoinRewardTaken)
			{
				w.writeInt(ERR_ID.ERR_PVP_JOIN_REWARD_ALREADY_TAKE);
				return;
			}
			if (b.JoinCount < ArenaJoinRewardCount)
			{
				w.writeInt(ERR_ID.ERR_PVP_JOIN_REWARD_NOT_ENOUGH_JOIN_COUNT);
				return;
			}
			b.JoinRewardTaken = true;
			ArenaData arena = Tables.GetArenaData(PVPTYPE.PERSONAL);
			PostReward(a, arena.RewardType, arena.RewardIndex, arena.RewardAmount, arena.StringIndex);
			w.writeInt(ERR_ID.ERR_OK);
		}

		// ---- world boss ----

		/// <summary>The boss can be fought (status 1) while it lives; a beaten boss waits for the next day's reset.</summary>
		void WorldbossGetInfo(PacketRequest q, PacketStream w)
		{
			Account a;
			Character c;
			if (!SessionChar(q, w, ERR_ID.ERR_WORLDBOSS_GET_INFO_NOT_EXIST_USER, ERR_ID.ERR_WORLDBOSS_GET_INFO_NOT_EXIST_CHAR, out a, out c))
				return;
			Battle(a);
			w.writeInt(ERR_ID.ERR_OK);
			w.writeLong(WorldBossId); // boss idx: one boss a day
			w.writeInt(WorldBossId);
			w.writeLong(WorldBossFullHP);
			w.writeLong(_battle.BossHP);
			w.writeInt(SecondsToNextDay());
			w.writeInt(0);  // reward boss id: no earlier boss result waits
			w.writeLong(0); // reward total damage
			w.writeInt(0);  // reward rank
			w.writeInt(0);  // reward max rank
			w.writeByte((byte)(_battle.BossHP > 0 ? 1 : 0));
		}

		/// <summary>The players who have fought the boss, by damage dealt.</summary>
		List<Account> BossRanking()
		{
			var list = _battle.Players.FindAll(p => p.Battle.BossPlays > 0 && ActiveCharacter(p) != null);
			list.Sort((x, y) => y.Battle.BossDamage.CompareTo(x.Battle.BossDamage));
			return list;
		}

		void WorldbossGetRanking(PacketRequest q, PacketStream w)
		{
			Account a;
			Character c;
			if (!SessionChar(q, w, ERR_ID.ERR_WORLDBOSS_GET_RANKING_NOT_EXIST_USER, ERR_ID.ERR_WORLDBOSS_GET_RANKING_NOT_EXIST_CHAR, out a, out c))
				return;
			q.Body.readByte(); // ranking type: the daily ranking is the only one kept
			int start = q.Body.readInt();
			int end = q.Body.readInt();
			if (start < 0 || end < start)
			{
				w.writeInt(ERR_ID.ERR_WORLDBOSS_GET_RANKING_INPUTDATA);
				return;
			}
			BattleRecord b = Battle(a);
			List<Account> ranking = BossRanking();
			int from = Math.Min(start, ranking.Count);
			int count = Math.Min(end - start + 1, ranking.Count - from);
			w.writeInt(ERR_ID.ERR_OK);
			w.writeInt(count);
			for (int i = from; i < from + count; i++)
			{
				Account p = ranking[i];
				Character pc = ActiveCharacter(p);
				w.writeLong(p.UserIdx);
				w.writeInt(pc.CharId);
				w.writeShort(pc.Level);
				w.write(p.Data.Name);
				w.writeInt(pc.BadgeId);
				w.writeInt(i + 1);
				w.writeLong(p.Battle.BossDamage);
				w.writeInt(p.Battle.BossPlays);
			}
			w.writeInt(ranking.IndexOf(a) + 1);
			w.writeLong(b.BossDamage);
			w.writeInt(b.BossPlays);
		}

		void WorldbossBuyTicket(PacketRequest q, PacketStream w)
		{
			Account a;
			Character c;
			if (!SessionChar(q, w, ERR_ID.ERR_WORLDBOSS_BUY_TICKET_NOT_EXIST_USER, ERR_ID.ERR_WORLDBOSS_BUY_TICKET_NOT_EXIST_CHAR, out a, out c))
				return;
			int useRuby = q.Body.readInt();
			if (useRuby <= 0)
			{
				w.writeInt(ERR_ID.ERR_WORLDBOSS_BUY_TICKET_INPUTDATA);
				return;
			}
			if (a.Data.Ruby < useRuby)
			{
				w.writeInt(ERR_ID.ERR_WORLDBOSS_BUY_TICKET_NOT_ENOUGH_RUBY);
				return;
			}
			Battle(a);
			a.Data.Ruby -= useRuby;
			a.Data.WorldBossTicket++;
			w.writeInt(ERR_ID.ERR_OK);
			w.writeInt(a.Data.Ruby);
			w.writeInt(a.Data.WorldBossTicket);
		}

		void WorldbossStartGame(PacketRequest q, PacketStream w)
		{
			Account a;
			Character c;
			if (!SessionChar(q, w, ERR_ID.ERR_WORLDBOSS_START_GAME_NOT_EXIST_USER, ERR_ID.ERR_WORLDBOSS_START_GAME_NOT_EXIST_CHAR, out a, out c))
				return;
			BattleRecord b = Battle(a);
			if (_battle.BossHP <= 0)
			{
				w.writeInt(ERR_ID.ERR_WORLDBOSS_START_GAME_BOSS_DIE);
				return;
			}
			if (a.Data.WorldBossTicket <= 0)
			{
				w.writeInt(ERR_ID.ERR_WORLDBOSS_START_GAME_NO_TICKET);
				return;
			}
			a.Data.WorldBossTicket--;
			b.BossSession = NewPlaySession();
			w.writeInt(ERR_ID.ERR_OK);
			w.writeInt(WorldBossId);
			w.writeLong(WorldBossFullHP);
			w.writeLong(_battle.BossHP);
			w.writeInt(a.Data.WorldBossTicket);
			w.writeInt(0); // recharge time: the stand-in doesn't recharge world boss tickets
			w.write(b.BossSession);
		}

		void WorldbossEndGame(PacketRequest q, PacketStream w)
		{
			Account a;
			Character c;
			if (!SessionChar(q, w, ERR_ID.ERR_WORLDBOSS_END_GAME_NOT_EXIST_USER, ERR_ID.ERR_WORLDBOSS_END_GAME_NOT_EXIST_CHAR, out a, out c))
				return;
			long damage = q.Body.readLong();
			string session = q.Body.readString();
			BattleRecord b = Battle(a);
			if (b.BossSession == null)
			{
				w.writeInt(ERR_ID.ERR_WORLDBOSS_END_GAME_NO_STARTINFO);
				return;
			}
			if (b.BossSession != session)
			{
				w.writeInt(ERR_ID.ERR_WORLDBOSS_END_GAME_WRONG_SESSION);
				return;
			}
			if (damage < 0)
			{
				w.writeInt(ERR_ID.ERR_WORLDBOSS_END_GAME_INPUTDATA);
				return;
			}
			b.BossSession = null;
			bool firstJoin = b.BossPlays == 0;
			damage = Math.Min(damage, _battle.BossHP);
			bool beaten = damage > 0 && damage == _battle.BossHP;
			_battle.BossHP -= damage;
			b.BossDamage += damage;
			b.BossPlays++;
			WorldBossRewardData reward = firstJoin ? Tables.GetWorldBossRewardDataByJoinReward() : null;
			if (reward != null)
				PostReward(a, reward.StructREWARDGROUP.reward_type, reward.StructREWARDGROUP.reward_index, reward.StructREWARDGROUP.Reward_amount, reward.StringIndex);
			reward = beaten ? Tables.GetWorldBossRewardDataByVictoryReward() : null;
			if (reward != null)
				PostReward(a, reward.StructREWARDGROUP.reward_type, reward.StructREWARDGROUP.reward_index, reward.StructREWARDGROUP.Reward_amount, reward.StringIndex);
			List<Account> ranking = BossRanking();
			w.writeInt(ERR_ID.ERR_OK);
			w.writeByte((byte)(beaten ? 1 : 0));
			w.writeByte((byte)(firstJoin ? 1 : 0));
			w.writeLong(b.BossDamage);
			w.writeInt(ranking.IndexOf(a) + 1);
			w.writeInt(ranking.Count);
		}

		// ---- corps battle ----

		void CorpsBattleGetList(PacketRequest q, PacketStream w)
		{
			Account a;
			Character c;
			if (!SessionChar(q, w, ERR_ID.ERR_CORPS_BATTLE_GET_LIST_NOT_EXIST_USER, ERR_ID.ERR_CORPS_BATTLE_GET_LIST_NOT_EXIST_CHAR, out a, out c))
				return;
			BattleRecord b = Battle(a);
			// the battles the account owns or joined, and those still running
			List<CorpsBattle> list = _battle.Corps.FindAll(cb =>
			{
				cb.UpdateStatus();
				bool mine = cb.Owner == a || cb.Attendees.ContainsKey(a.UserIdx);
				bool rewardLeft = mine && !cb.Rewarded.Contains(a.UserIdx);
				return cb.RemainSeconds > 0 || (rewardLeft && cb.ListedSeconds > 0);
			});
			w.writeInt(ERR_ID.ERR_OK);
			w.writeInt(list.Count);
			foreach (CorpsBattle cb in list)
			{
				w.writeLong(cb.Owner.UserIdx);
				w.writeInt(cb.OwnerCharId);
				w.write(cb.Owner.Data.Name);
				w.writeInt(ActiveCharacter(cb.Owner).BadgeId);
				w.writeLong(cb.Idx);
				w.writeInt(cb.Id);
				w.writeInt(cb.RemainNpc);
				w.writeInt(cb.ListedSeconds);
				w.writeInt(cb.Attendees.Count);
				w.writeByte(cb.Status);
				w.writeByte((byte)(cb.FirstSeen.Add(a.UserIdx) ? 1 : 0));
			}
			w.writeInt(b.CorpsTickets.Current);
		}

		/// <summary>Summons the rank's corps battle for a ticket; one open battle per owner.</summary>
		void CorpsBattleOpen(PacketRequest q, PacketStream w)
		{
			Account a;
			Character c;
			if (!SessionChar(q, w, ERR_ID.ERR_CORPS_BATTLE_OPEN_NOT_EXIST_USER, ERR_ID.ERR_CORPS_BATTLE_OPEN_NOT_EXIST_CHAR, out a, out c))
				return;
			byte rank = q.Body.readByte();
			BattleRecord b = Battle(a);
			int row = Array.FindIndex(CorpsBattleRows, r => r.Rank == rank);
			if (row < 0)
			{
				w.writeInt(ERR_ID.ERR_CORPS_BATTLE_OPEN_NO_FIND_RANK);
				return;
			}
			if (b.SummonedCorps != null && b.SummonedCorps.RemainSeconds > 0)
			{
				w.writeInt(ERR_ID.ERR_CORPS_BATTLE_OPEN_ALREADY_OPEN);
				return;
			}
			if (!b.CorpsTickets.Take(1))
			{
				w.writeInt(ERR_ID.ERR_CORPS_BATTLE_OPEN_NOT_ENOUGH_TICKET);
				return;
			}
			var battle = new CorpsBattle
			{
				Idx = _battle.NextCorpsIdx++,
				Id = CorpsBattleRows[row].Id,
				Owner = a,
				OwnerCharId = c.CharId,
				RemainNpc = CorpsBattleRows[row].Monsters,
				End = DateTime.UtcNow.AddSeconds(CorpsBattleSeconds),
			};
			_battle.Corps.Add(battle);
			b.SummonedCorps = battle;
			w.writeInt(ERR_ID.ERR_OK);
			w.writeLong(battle.Idx);
			w.writeInt(battle.Id);
			w.writeInt(b.CorpsTickets.Current);
		}

		CorpsBattle FindCorpsBattle(long idx)
		{
			CorpsBattle cb = _battle.Corps.Find(x => x.Idx == idx);
			if (cb != null)
				cb.UpdateStatus();
			return cb;
		}

		void WriteAttendees(PacketStream w, CorpsBattle cb)
		{
			w.writeInt(cb.Attendees.Count);
			foreach (var kv in cb.Attendees)
			{
				Account p = _host.FindAccount(kv.Key);
				Character pc = p != null ? p.FindCharacter(kv.Value.CharId) : null;
				w.writeLong(kv.Key);
				w.writeInt(kv.Value.CharId);
				w.writeInt(pc != null ? pc.BadgeId : 0);
				w.write(p != null ? p.Data.Name : string.Empty);
				w.writeInt(kv.Value.Kills);
			}
		}

		void CorpsBattleGetJoinUserList(PacketRequest q, PacketStream w)
		{
			Account a;
			Character c;
			if (!SessionChar(q, w, ERR_ID.ERR_CORPS_BATTLE_GET_JOIN_USER_LIST_NOT_EXIST_USER, ERR_ID.ERR_CORPS_BATTLE_GET_JOIN_USER_LIST_NOT_EXIST_CHAR, out a, out c))
				return;
			CorpsBattle cb = FindCorpsBattle(q.Body.readLong());
			if (cb == null)
			{
				w.writeInt(ERR_ID.ERR_CORPS_BATTLE_GET_JOIN_USER_LIST_NOT_EXIST_CORPS);
				return;
			}
			w.writeInt(ERR_ID.ERR_OK);
			WriteAttendees(w, cb);
		}

		void CorpsBattleStartGame(PacketRequest q, PacketStream w)
		{
			Account a;
			Character c;
			if (!SessionChar(q, w, ERR_ID.ERR_CORPS_BATTLE_START_GAME_NOT_EXIST_USER, ERR_ID.ERR_CORPS_BATTLE_START_GAME_NOT_EXIST_CHAR, out a, out c))
				return;
			CorpsBattle cb = FindCorpsBattle(q.Body.readLong());
			if (cb == null)
			{
				w.writeInt(ERR_ID.ERR_CORPS_BATTLE_START_GAME_NOT_EXIST_CORP_BATTLE);
				return;
			}
			if (cb.Status == (byte)CorpBattleInfo.ECorpBattleStage.AppearBossMsg)
			{
				w.writeInt(ERR_ID.ERR_CORPS_BATTLE_START_GAME_BOSS_BATTLE);
				return;
			}
			if (cb.Status != (byte)CorpBattleInfo.ECorpBattleStage.Progress)
			{
				w.writeInt(ERR_ID.ERR_CORPS_BATTLE_START_GAME_TIMEOUT);
				return;
			}
			BattleRecord b = Battle(a);
			if (!cb.Attendees.ContainsKey(a.UserIdx))
				cb.Attendees[a.UserIdx] = (c.CharId, 0);
			b.CorpsSession = NewPlaySession();
			b.CorpsSessionIdx = cb.Idx;
			w.writeInt(ERR_ID.ERR_OK);
			w.writeInt(a.Data.Ruby);
			w.writeInt(cb.RemainNpc);
			w.write(b.CorpsSession);
			w.writeShort(a.Data.Stamina);
		}

		/// <summary>The NPCs the player beat leave the battle; with none left the boss appears.</summary>
		void CorpsBattleEndGame(PacketRequest q, PacketStream w)
		{
			Account a;
			Character c;
			if (!SessionChar(q, w, ERR_ID.ERR_CORPS_BATTLE_END_GAME_NOT_EXIST_USER, ERR_ID.ERR_CORPS_BATTLE_END_GAME_NOT_EXIST_CHAR, out a, out c))
				return;
			long idx = q.Body.readLong();
			int defeated = q.Body.readInt();
			string session = q.Body.readString();
			q.Body.readInt(); // clear time
			q.Body.readInt(); // combo count
			SkipPlayLog(q);
			BattleRecord b = Battle(a);
			CorpsBattle cb = FindCorpsBattle(idx);
			if (cb == null)
			{
				w.writeInt(ERR_ID.ERR_CORPS_BATTLE_END_GAME_NOT_EXIST_CORP_BATTLE);
				return;
			}
			if (b.CorpsSession == null || b.CorpsSessionIdx != idx)
			{
				w.writeInt(ERR_ID.ERR_CORPS_BATTLE_END_GAME_NOT_START_CORP_BATTLE);
				return;
			}
			if (b.CorpsSession != session)
			{
				w.writeInt(ERR_ID.ERR_CORPS_BATTLE_END_GAME_NOT_MATCH_PLAY_SESSION);
				return;
			}
			if (defeated < 0)
			{
				w.writeInt(ERR_ID.ERR_CORPS_BATTLE_END_GAME_INPUTDATA);
				return;
			}
			b.CorpsSession = null;
			defeated = Math.Min(defeated, cb.RemainNpc);
			bool oneTry = defeated > 0 && defeated == cb.RemainNpc && cb.Attendees[a.UserIdx].Kills == 0;
			cb.RemainNpc -= defeated;
			var me = cb.Attendees[a.UserIdx];
			cb.Attendees[a.UserIdx] = (me.CharId, me.Kills + defeated);
			if (cb.RemainNpc == 0 && cb.Status == (byte)CorpBattleInfo.ECorpBattleStage.Progress)
				cb.Status = (byte)CorpBattleInfo.ECorpBattleStage.AppearBossMsg;
			w.writeInt(ERR_ID.ERR_OK);
			w.writeInt(0); // gold change: no drop rewards
			w.writeByte((byte)(oneTry ? 1 : 0));
			w.writeInt(cb.RemainNpc);
			WriteAttendees(w, cb);
			w.writeShort(a.Data.Stamina);
		}

		void CorpsBattleStartBossGame(PacketRequest q, PacketStream w)
		{
			Account a;
			Character c;
			if (!SessionChar(q, w, ERR_ID.ERR_CORPS_BATTLE_START_BOSS_GAME_NOT_EXIST_USER, ERR_ID.ERR_CORPS_BATTLE_START_BOSS_GAME_NOT_EXIST_CHAR, out a, out c))
				return;
			CorpsBattle cb = FindCorpsBattle(q.Body.readLong());
			if (cb == null)
			{
				w.writeInt(ERR_ID.ERR_CORPS_BATTLE_START_BOSS_GAME_NOT_EXIST_CORP_BATTLE);
				return;
			}
			if (!cb.Attendees.ContainsKey(a.UserIdx))
			{
				w.writeInt(ERR_ID.ERR_CORPS_BATTLE_START_BOSS_GAME_NOT_JOIN_CORP_BATTLE);
				return;
			}
			if (cb.Status == (byte)CorpBattleInfo.ECorpBattleStage.Progress)
			{
				w.writeInt(ERR_ID.ERR_CORPS_BATTLE_START_BOSS_GAME_REMAIN_NPC);
				return;
			}
			if (cb.Status != (byte)CorpBattleInfo.ECorpBattleStage.AppearBossMsg)
			{
				w.writeInt(ERR_ID.ERR_CORPS_BATTLE_START_BOSS_GAME_TIMEOUT);
				return;
			}
			BattleRecord b = Battle(a);
			b.CorpsSession = NewPlaySession();
			b.CorpsSessionIdx = cb.Idx;
			w.writeInt(ERR_ID.ERR_OK);
			w.write(b.CorpsSession);
			w.writeShort(a.Data.Stamina);
			w.writeByte(3); // continues left: Formula CORPSBATTLE_BOSS_REVIVAL_LIMIT
		}

		void CorpsBattleEndBossGame(PacketRequest q, PacketStream w)
		{
			Account a;
			Character c;
			if (!SessionChar(q, w, ERR_ID.ERR_CORPS_BATTLE_END_BOSS_GAME_NOT_EXIST_USER, ERR_ID.ERR_CORPS_BATTLE_END_BOSS_GAME_NOT_EXIST_CHAR, out a, out c))
				return;
			long idx = q.Body.readLong();
			string session = q.Body.readString();
			byte killBoss = q.Body.readByte();
			q.Body.readInt(); // clear time
			q.Body.readInt(); // combo count
			q.Body.readInt(); // NPC kills
			SkipPlayLog(q);
			BattleRecord b = Battle(a);
			CorpsBattle cb = FindCorpsBattle(idx);
			if (cb == null)
			{
				w.writeInt(ERR_ID.ERR_CORPS_BATTLE_END_BOSS_GAME_NOT_EXIST_CORP_BATTLE);
				return;
			}
			if (b.CorpsSession == null || b.CorpsSessionIdx != idx)
			{
				w.writeInt(ERR_ID.ERR_CORPS_BATTLE_END_BOSS_GAME_NO_START_BATTLE);
				return;
			}
			if (b.CorpsSession != session)
			{
				w.writeInt(ERR_ID.ERR_CORPS_BATTLE_END_BOSS_GAME_NO_MATCH_SESSION_KEY);
				return;
			}
			b.CorpsSession = null;
			if (killBoss == 1)
			{
				cb.Status = (byte)CorpBattleInfo.ECorpBattleStage.BossAppearOver;
				cb.Rewarded.Add(a.UserIdx); // the boss fight's reward is this reply's
			}
			w.writeInt(ERR_ID.ERR_OK);
			w.writeLong(cb.Idx);
			w.writeLong(c.ItemVersion);
			w.writeInt(0); // items
			w.writeInt(0); // jewels
			w.writeInt(0); // equips
			w.writeInt(0); // new masks
			w.writeInt(0); // new skills
			w.writeShort(a.Data.Stamina);
			w.writeInt(0); // exp
			w.writeInt(a.Data.GameMoney);
			w.writeInt(a.Data.Ruby);
		}

		/// <summary>A battle that is over is claimed once by each player who attended.</summary>
		void CorpsBattleRewardGame(PacketRequest q, PacketStream w)
		{
			Account a;
			Character c;
			if (!SessionChar(q, w, ERR_ID.ERR_CORPS_BATTLE_REWARD_GAME_NOT_EXIST_USER, ERR_ID.ERR_CORPS_BATTLE_REWARD_GAME_NOT_EXIST_CHAR, out a, out c))
				return;
			CorpsBattle cb = FindCorpsBattle(q.Body.readLong());
			if (cb == null)
			{
				w.writeInt(ERR_ID.ERR_CORPS_BATTLE_REWARD_GAME_NOT_EXIST_CORP_BATTLE);
				return;
			}
			if (!cb.Attendees.ContainsKey(a.UserIdx) && cb.Owner != a)
			{
				w.writeInt(ERR_ID.ERR_CORPS_BATTLE_REWARD_GAME_NOT_JOIN_CORP_BATTLE);
				return;
			}
			if (!cb.IsOver)
			{
				w.writeInt(ERR_ID.ERR_CORPS_BATTLE_REWARD_GAME_NO_BOSS_BATTLE);
				return;
			}
			if (!cb.Rewarded.Add(a.UserIdx))
			{
				w.writeInt(ERR_ID.ERR_CORPS_BATTLE_REWARD_GAME_ALREADY_TAKE_REWARD);
				return;
			}
			w.writeInt(ERR_ID.ERR_OK);
			w.writeLong(cb.Idx);
			w.writeLong(c.ItemVersion);
			WriteAttendees(w, cb);
			WriteNoRewardItems(w);
			w.writeInt(a.Data.GameMoney);
		}

		// ---- daily dungeon ----

		/// <summary>Today as the dungeon days run: 1 Sunday .. 7 Saturday.</summary>
		static byte Today()
		{
			return (byte)((int)DateTime.UtcNow.DayOfWeek + 1);
		}

		void WeekDungeonGetMyInfo(PacketRequest q, PacketStream w)
		{
			Account a;
			Character c;
			if (!SessionChar(q, w, ERR_ID.ERR_WEEK_DUNGEON_GET_MY_INFO_NOT_EXIST_USER, ERR_ID.ERR_WEEK_DUNGEON_GET_MY_INFO_NOT_EXIST_CHAR, out a, out c))
				return;
			BattleRecord b = Battle(a);
			w.writeInt(ERR_ID.ERR_OK);
			w.writeInt(b.DungeonTickets.Current);
			w.writeInt(SecondsToNextDay());
			w.writeByte(Today());
			w.writeInt(b.PlayedDungeonId);
		}

		void WeekDungeonStartStage(PacketRequest q, PacketStream w)
		{
			Account a;
			Character c;
			if (!SessionChar(q, w, ERR_ID.ERR_WEEK_DUNGEON_START_STAGE_NOT_EXIST_USER, ERR_ID.ERR_WEEK_DUNGEON_START_STAGE_NOT_EXIST_CHAR, out a, out c))
				return;
			byte level = q.Body.readByte();
			BattleRecord b = Battle(a);
			if (level != 1)
			{
				w.writeInt(ERR_ID.ERR_WEEK_DUNGEON_START_STAGE_NO_EXCELDATA); // the Dungeon table has level 1 only
				return;
			}
			if (!b.DungeonTickets.Take(1))
			{
				w.writeInt(ERR_ID.ERR_WEEK_DUNGEON_START_STAGE_NO_TICKET);
				return;
			}
			b.DungeonSession = NewPlaySession();
			b.DungeonId = DungeonIndexBase + Today();
			b.DungeonContinues = 3;
			w.writeInt(ERR_ID.ERR_OK);
			w.write(b.DungeonSession);
			w.writeInt(b.DungeonTickets.Current);
			w.writeByte(b.DungeonContinues);
			w.writeInt(ContinueRuby);
		}

		void WeekDungeonEndStage(PacketRequest q, PacketStream w)
		{
			Account a;
			Character c;
			if (!SessionChar(q, w, ERR_ID.ERR_WEEK_DUNGEON_END_STAGE_NOT_EXIST_USER, ERR_ID.ERR_WEEK_DUNGEON_END_STAGE_NOT_EXIST_CHAR, out a, out c))
				return;
			string session = q.Body.readString();
			byte clear = q.Body.readByte();
			q.Body.readInt(); // clear time
			q.Body.readInt(); // combo count
			q.Body.readInt(); // NPC kills
			SkipPlayLog(q);
			BattleRecord b = Battle(a);
			if (b.DungeonSession == null || b.DungeonSession != session)
			{
				w.writeInt(ERR_ID.ERR_WEEK_DUNGEON_END_STAGE_NO_START);
				return;
			}
			b.DungeonSession = null;
			DungeonData row = Tables.GetDungeonData(b.DungeonId);
			Item reward = null;
			if (clear == 1)
			{
				b.PlayedDungeonId = b.DungeonId;
				// the row's clear reward (the data's rows give items)
				if (row != null && row.ClearReward_Type == REWARDTYPE.ITEM && row.ClearRewardItem_Count > 0)
				{
					reward = c.AddStackItem(a, row.ClearRewardItem_Index, row.ClearRewardItem_Count);
					c.ItemVersion++;
				}
			}
			w.writeInt(ERR_ID.ERR_OK);
			w.writeInt(a.Data.Ruby);
			w.writeInt(a.Data.GameMoney);
			w.writeLong(c.ItemVersion);
			w.writeInt(reward != null ? 1 : 0);
			if (reward != null)
				WriteItemLeft(w, reward);
			w.writeInt(0); // jewels
			w.writeInt(0); // equipment
			w.writeInt(0); // new masks
		}

		void WeekDungeonContinueStage(PacketRequest q, PacketStream w)
		{
			Account a;
			Character c;
			if (!SessionChar(q, w, ERR_ID.ERR_WEEK_DUNGEON_CONTINUE_STAGE_NOT_EXIST_USER, ERR_ID.ERR_WEEK_DUNGEON_CONTINUE_STAGE_NOT_EXIST_CHAR, out a, out c))
				return;
			string session = q.Body.readString();
			BattleRecord b = Battle(a);
			if (b.DungeonSession == null || b.DungeonSession != session)
			{
				w.writeInt(ERR_ID.ERR_WEEK_DUNGEON_CONTINEU_STAGE_NO_START);
				return;
			}
			if (b.DungeonContinues == 0)
			{
				w.writeInt(ERR_ID.ERR_WEEK_DUNGEON_CONTINUE_STAGE_OVER_CONTINUE);
				return;
			}
			if (a.Data.Ruby < ContinueRuby)
			{
				w.writeInt(ERR_ID.ERR_WEEK_DUNGEON_CONTINUE_STAGE_NO_RUBY);
				return;
			}
			a.Data.Ruby -= ContinueRuby;
			b.DungeonContinues--;
			w.writeInt(ERR_ID.ERR_OK);
			w.writeInt(a.Data.Ruby);
			w.writeByte(b.DungeonContinues);
			w.writeInt(ContinueRuby);
		}

		// ---- infinite tower ----

		void InfiniteTopGetMyInfo(PacketRequest q, PacketStream w)
		{
			Account a;
			Character c;
			if (!SessionChar(q, w, ERR_ID.ERR_INFINITE_TOP_GET_MY_INFO_NOT_EXIST_USER, ERR_ID.ERR_INFINITE_TOP_GET_MY_INFO_NOT_EXIST_CHAR, out a, out c))
				return;
			BattleRecord b = Battle(a);
			w.writeInt(ERR_ID.ERR_OK);
			w.writeInt(b.TowerStageId);
			w.writeInt(b.TowerTickets.Current);
			w.writeInt(b.TowerTickets.RemainSeconds);
		}

		/// <summary>The other tower players' floors (the stand-in keeps no friend list of the tower's own).</summary>
		void InfiniteTopGetFriendsInfo(PacketRequest q, PacketStream w)
		{
			Account a;
			Character c;
			if (!SessionChar(q, w, ERR_ID.ERR_INFINITE_TOP_GET_FRIENDS_INFO_NOT_EXIST_USER, ERR_ID.ERR_INFINITE_TOP_GET_FRIENDS_INFO_NOT_EXIST_CHAR, out a, out c))
				return;
			Battle(a);
			List<Account> others = _battle.Players.FindAll(p => p != a && ActiveCharacter(p) != null);
			w.writeInt(ERR_ID.ERR_OK);
			w.writeInt(others.Count);
			foreach (Account p in others)
			{
				w.writeLong(p.UserIdx);
				w.writeInt(ActiveCharacter(p).CharId);
				w.write(p.Data.Name);
				w.writeInt(p.Battle.TowerStageId);
			}
		}

		/// <summary>A ticket for gold: Formula INFINITE_GOLD_BOX_REWARD.</summary>
		void InfiniteTopUseGoldbox(PacketRequest q, PacketStream w)
		{
			Account a;
			Character c;
			if (!SessionChar(q, w, ERR_ID.ERR_INFINITE_TOP_USE_GOLDBOX_NOT_EXIST_USER, ERR_ID.ERR_INFINITE_TOP_USE_GOLDBOX_NOT_EXIST_CHAR, out a, out c))
				return;
			BattleRecord b = Battle(a);
			if (!b.TowerTickets.Take(1))
			{
				w.writeInt(ERR_ID.ERR_INFINITE_TOP_USE_GOLDBOX_NO_TICKET);
				return;
			}
			a.Data.GameMoney += TowerGoldBoxGold;
			w.writeInt(ERR_ID.ERR_OK);
			w.writeInt(a.Data.GameMoney);
			w.writeInt(b.TowerTickets.Current);
			w.writeInt(b.TowerTickets.RemainSeconds);
		}

		void InfiniteTopStartStage(PacketRequest q, PacketStream w)
		{
			Account a;
			Character c;
			if (!SessionChar(q, w, ERR_ID.ERR_INFINITE_TOP_START_STAGE_NOT_EXIST_USER, ERR_ID.ERR_INFINITE_TOP_START_STAGE_NOT_EXIST_CHAR, out a, out c))
				return;
			BattleRecord b = Battle(a);
			if (!b.TowerTickets.Take(1))
			{
				w.writeInt(ERR_ID.ERR_INFINITE_TOP_START_STAGE_NO_TICKET);
				return;
			}
			b.TowerSession = NewPlaySession();
			w.writeInt(ERR_ID.ERR_OK);
			w.write(b.TowerSession);
			w.writeInt(b.TowerTickets.Current);
			w.writeInt(b.TowerTickets.RemainSeconds);
			w.writeInt(ContinueRuby);
		}

		void InfiniteTopEndStage(PacketRequest q, PacketStream w)
		{
			Account a;
			Character c;
			if (!SessionChar(q, w, ERR_ID.ERR_INFINITE_TOP_END_STAGE_NOT_EXIST_USER, ERR_ID.ERR_INFINITE_TOP_END_STAGE_NOT_EXIST_CHAR, out a, out c))
				return;
			int stageId = q.Body.readInt();
			string session = q.Body.readString();
			byte win = q.Body.readByte();
			q.Body.readInt(); // clear time
			q.Body.readInt(); // combo count
			q.Body.readInt(); // NPC kills
			BattleRecord b = Battle(a);
			if (b.TowerSession == null || b.TowerSession != session)
			{
				w.writeInt(ERR_ID.ERR_INFINITE_TOP_END_STAGE_NO_START_STAGE);
				return;
			}
			if (stageId != b.TowerStageId)
			{
				w.writeInt(ERR_ID.ERR_INFINITE_TOP_END_STAGE_NO_MATCH_STAGEID);
				return;
			}
			b.TowerSession = null;
			InfiniteTowerData floor = Tables.GetInfiniteTowerData(stageId);
			if (win == 1 && floor != null && floor.ClearRewardItem_Type == ITEMTYPE.GOLD)
				a.Data.GameMoney += floor.ClearRewardItem_Count; // the floor's clear gold
			if (win == 1 && b.TowerStageId < TowerLastFloor)
				b.TowerStageId++;
			w.writeInt(ERR_ID.ERR_OK);
			w.writeInt(b.TowerStageId);
			w.writeInt(a.Data.Ruby);
			w.writeInt(a.Data.GameMoney);
			w.writeByte(0); // nothing went to the post box
			w.writeLong(c.ItemVersion);
			WriteNoRewardItems(w);
		}

		void InfiniteTopContinueStage(PacketRequest q, PacketStream w)
		{
			Account a;
			Character c;
			if (!SessionChar(q, w, ERR_ID.ERR_INFINITE_TOP_CONTINUE_STAGE_NOT_EXIST_USER, ERR_ID.ERR_INFINITE_TOP_CONTINUE_STAGE_NOT_EXIST_CHAR, out a, out c))
				return;
			q.Body.readInt(); // stage id
			string session = q.Body.readString();
			BattleRecord b = Battle(a);
			if (b.TowerSession == null || b.TowerSession != session)
			{
				w.writeInt(ERR_ID.ERR_INFINITE_TOP_CONTINUE_NO_START_STAGE);
				return;
			}
			if (a.Data.Ruby < ContinueRuby)
			{
				w.writeInt(ERR_ID.ERR_INFINITE_TOP_CONTINUE_NO_MONEY);
				return;
			}
			a.Data.Ruby -= ContinueRuby;
			w.writeInt(ERR_ID.ERR_OK);
			w.writeInt(a.Data.Ruby);
			w.writeInt(ContinueRuby);
		}
	}
}
