// Game server stand-in: what an account keeps for the growth jobs (mission and achievement progress, attendance).
using System;
using System.Collections.Generic;

namespace GameServer
{
	/// <summary>Progress of one mission or achievement (a Mission or Achievement table row) of a character.</summary>
	public class MissionProgress
	{
		public int MissionId { get; set; }
		public int Point { get; set; }
		public bool Rewarded { get; set; }
		/// <summary>Mission_CheckComplete has reported the mission done.</summary>
		public bool Notified { get; set; }
	}

	/// <summary>An attendance reward sent to the post box (one Event table reward group).</summary>
	public class AttendanceGift
	{
		public int EventId;
		public REWARDTYPE RewardType;
		public int ItemIndex;
		public int Amount;
		public DateTime SentAt;
	}

	public partial class AccountSeed
	{
		/// <summary>The Event row the account's attendance starts at; 0: the first normal check-in day.</summary>
		public int AttendanceStartId { get; set; }
	}

	public partial class Character
	{
		public List<MissionProgress> Missions { get; set; } = new List<MissionProgress>();

		public MissionProgress FindMission(int missionId)
		{
			return Missions.Find(m => m.MissionId == missionId);
		}

		/// <summary>Adds count of a stacked item (material, spirit, goods) to its stack, or makes a new stack.</summary>
		public Item AddStackItem(Account a, int itemId, int count)
		{
			Item item = Items.Find(i => i.Id == itemId);
			if (item == null)
			{
				item = new Item { Idx = a.NextGrowthItemIdx(), Id = itemId, Count = 0 };
				Items.Add(item);
			}
			item.Count = (short)(item.Count + count);
			return item;
		}
	}

	public partial class Account
	{
		/// <summary>The Event row the next attendance claims (0: none left); set on first ask.</summary>
		public int NextAttendanceId = -1;
		/// <summary>When the next attendance may be claimed.</summary>
		public DateTime NextAttendAt = DateTime.MinValue;
		/// <summary>Attendance rewards sent as posts, oldest first.</summary>
		public readonly List<AttendanceGift> AttendanceGifts = new List<AttendanceGift>();

		public long NextGrowthItemIdx()
		{
			return _nextItemIdx++;
		}
	}
}
