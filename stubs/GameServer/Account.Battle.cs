// Game server stand-in: what the battle jobs keep per account (arena, world boss, corps battle, daily dungeon, infinite tower); world boss tickets are the seed's WorldBossTicket.
using System;
using System.Collections.Generic;
using masquerade_netmodule;

namespace GameServer
{
	public partial class Account
	{
		/// <summary>Made at the account's first battle request; null until then.</summary>
		public BattleRecord Battle;
	}

	/// <summary>A ticket count that refills one ticket per period up to its maximum (wall clock).</summary>
	public class TicketBox
	{
		public readonly int Max;
		public readonly int PeriodSeconds;
		public int Count;
		/// <summary>When the refill of the next ticket began.</summary>
		public DateTime Since;

		public TicketBox(int max, int periodSeconds)
		{
			Max = max;
			PeriodSeconds = periodSeconds;
			Count = max;
			Since = DateTime.UtcNow;
		}

		public int Current
		{
			get { Refill(); return Count; }
		}

		/// <summary>Seconds until the next ticket; 0 when full.</summary>
		public int RemainSeconds
		{
			get
			{
				Refill();
				if (Count >= Max)
					return 0;
				return Math.Max(1, (int)Math.Ceiling((Since.AddSeconds(PeriodSeconds) - DateTime.UtcNow).TotalSeconds));
			}
		}

		public bool Take(int n)
		{
			Refill();
			if (Count < n)
				return false;
			if (Count >= Max)
				Since = DateTime.UtcNow;
			Count -= n;
			return true;
		}

		public void Add(int n)
		{
			Refill();
			Count += n;
		}

		void Refill()
		{
			DateTime now = DateTime.UtcNow;
			if (Count >= Max)
			{
				Since = now;
				return;
			}
			while (Count < Max && now - Since >= TimeSpan.FromSeconds(PeriodSeconds))
			{
				Count++;
				Since = Since.AddSeconds(PeriodSeconds);
			}
		}
	}

	/// <summary>
	/// The account's battle state. Ticket maxima and periods are the Formula rows the client shows
	/// them with (ARENATICKET_MAX, CORPSBATTLETICKET_AUTORECOVERY_MAX,
	/// INFINITE_TICKET_LIMIT / INFINITE_TICKET_RECOVERY_PERIOD).
	/// </summary>
	public class BattleRecord
	{
		// arena
		public TicketBox ArenaTickets = new TicketBox(5, 3600);
		public int PvpPoint;
		public int JoinCount;
		public bool JoinRewardTaken;
		/// <summary>True until the account has looked at the arena once this season.</summary>
		public bool FirstPlay = true;
		public bool SeasonRewardWaiting;
		/// <summary>The opponent found by the last browse: a user idx, 0 for a bot, -1 for none.</summary>
		public long BrowsedUserIdx = -1;
		public string PvpSession;

		// world boss
		public long BossDamage;
		public int BossPlays;
		public string BossSession;

		// corps battle
		public TicketBox CorpsTickets = new TicketBox(5, 3600);
		/// <summary>The corps battle the account summoned last (null: none); one is open at a time.</summary>
		public CorpsBattle SummonedCorps;
		public string CorpsSession;
		public long CorpsSessionIdx;

		// daily dungeon
		public TicketBox DungeonTickets = new TicketBox(3, 86400);
		public int PlayedDungeonId;
		public string DungeonSession;
		public int DungeonId;
		public byte DungeonContinues = 3;

		// infinite tower
		public TicketBox TowerTickets = new TicketBox(3, 3600);
		/// <summary>The InfiniteTower row (floor) the account stands on.</summary>
		public int TowerStageId = 1;
		public string TowerSession;
	}

	/// <summary>A summoned corps battle, shared by the accounts that join it.</summary>
	public class CorpsBattle
	{
		/// <summary>After a battle is over, its attendees can claim the reward this long.</summary>
		public const int RewardSeconds = 24 * 3600;

		public long Idx;
		public int Id;
		public Account Owner;
		public int OwnerCharId;
		public int RemainNpc;
		public DateTime End;
		public byte Status = (byte)CorpBattleInfo.ECorpBattleStage.Progress;
		/// <summary>Attending user idx → (character, kills), in order of joining.</summary>
		public readonly Dictionary<long, (int CharId, int Kills)> Attendees = new Dictionary<long, (int, int)>();
		public readonly HashSet<long> Rewarded = new HashSet<long>();
		public readonly HashSet<long> FirstSeen = new HashSet<long>();

		public int RemainSeconds { get { return Math.Max(0, (int)(End - DateTime.UtcNow).TotalSeconds); } }

		public bool IsOver
		{
			get { return Status == (byte)CorpBattleInfo.ECorpBattleStage.ProgressOver || Status == (byte)CorpBattleInfo.ECorpBattleStage.BossAppearOver; }
		}

		/// <summary>
		/// The time the battle list tells: the fight's while it runs, the reward claim's once it is
		/// over (the list drops a row whose time has run out).
		/// </summary>
		public int ListedSeconds
		{
			get { return IsOver ? Math.Max(0, (int)(End.AddSeconds(RewardSeconds) - DateTime.UtcNow).TotalSeconds) : RemainSeconds; }
		}

		/// <summary>Time running out ends the phase that is being fought.</summary>
		public void UpdateStatus()
		{
			if (RemainSeconds > 0)
				return;
			if (Status == (byte)CorpBattleInfo.ECorpBattleStage.Progress)
				Status = (byte)CorpBattleInfo.ECorpBattleStage.ProgressOver;
			else if (Status == (byte)CorpBattleInfo.ECorpBattleStage.AppearBossMsg)
				Status = (byte)CorpBattleInfo.ECorpBattleStage.BossAppearOver;
		}
	}
}
