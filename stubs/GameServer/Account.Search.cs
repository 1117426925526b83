// Game server stand-in: what an account keeps for the search jobs (search-map dispatches, mines, chest boxes, wandering merchant).
using System;
using System.Collections.Generic;

namespace GameServer
{
	/// <summary>One search-map dispatch: which map, who went, and when the search ends.</summary>
	public class SearchDispatch
	{
		public long Idx;
		public int MapId;
		/// <summary>The searcher as the client names it: a friend's user idx, or 101-103 for the player's own characters.</summary>
		public long SearcherIdx;
		public int CharId;
		public int BadgeId;
		public short Level;
		public string Name = string.Empty;
		public DateTime EndsAt;
	}

	/// <summary>A chest put in a slot to open.</summary>
	public class ChestSlot
	{
		public byte SlotNo;
		public int ChestId;
		public DateTime OpensAt;
		public int OpenRuby;
	}

	/// <summary>A mine the account holds (found by a search): empty, being dug, dug out, or a plunder site.</summary>
	public class Mine
	{
		public long Idx;
		public int MineId;
		public byte Type;
		public int SearchMapId;
		public DateTime EndsAt;
		/// <summary>The helper digging (the client's user idx for it) and how it shows.</summary>
		public long DefenderIdx;
		public int DefenderCharId;
		public int DefenderBadgeId;
		public short DefenderLevel;
		public string DefenderName = string.Empty;
		/// <summary>What the dig gives when it is collected (less what plunderers took).</summary>
		public int Gold;
		public int Ruby;
		public int ItemId;
		public short ItemCount;
		public readonly List<MinePlunder> Plunders = new List<MinePlunder>();
	}

	/// <summary>One plunder of a mine (kept on the plundered mine and, while it runs, on the plunderer).</summary>
	public class MinePlunder
	{
		public long Idx;
		public string SessionKey = string.Empty;
		public long PlundererUserIdx;
		public long TargetOwnerIdx;
		public long TargetMineIdx;
		public long SiteMineIdx;
		public DateTime At;
		public int Gold;
		public int Ruby;
		public byte WinLose;
	}

	/// <summary>One wandering merchant offer.</summary>
	public class WanderItem
	{
		public byte SlotId;
		public int ItemId;
		public short Count;
		public byte MoneyType;
		public int Price;
	}

	/// <summary>The search jobs' state of one account.</summary>
	public class SearchRecord
	{
		public readonly List<SearchDispatch> Dispatches = new List<SearchDispatch>();
		/// <summary>Searchers (by the client's user idx) resting after a search, until the time given.</summary>
		public readonly Dictionary<long, DateTime> Resting = new Dictionary<long, DateTime>();
		/// <summary>Chest items held, by chest item id.</summary>
		public readonly Dictionary<int, int> Chests = new Dictionary<int, int>();
		public readonly List<ChestSlot> ChestSlots = new List<ChestSlot>();
		public readonly List<Mine> Mines = new List<Mine>();
		/// <summary>The wandering merchant's offers while it stays (null until the server stocks them).</summary>
		public List<WanderItem> WanderItems;
		public DateTime WanderLeavesAt;
		public byte WanderRefreshCount;
		public MinePlunder Plunder;
	}

	public partial class Account
	{
		public readonly SearchRecord Search = new SearchRecord();

		/// <summary>A new item stack in the character's inventory (or more of a held stack).</summary>
		public Item SearchGiveItem(Character c, int itemId, short count)
		{
			Item item = c.Items.Find(i => i.Id == itemId);
			if (item == null)
			{
				item = new Item { Idx = _nextItemIdx++, Id = itemId, Count = 0 };
				c.Items.Add(item);
			}
			item.Count += count;
			c.ItemVersion++;
			return item;
		}

		public void SearchAddChest(int chestId, int count)
		{
			int held;
			Search.Chests.TryGetValue(chestId, out held);
			Search.Chests[chestId] = held + count;
		}

		/// <summary>A mine found by a search (empty, to be dug) or a plunder site.</summary>
		public Mine SearchAddMine(byte type, int mineId, int searchMapId)
		{
			var m = new Mine { Idx = UserIdx * 1000 + Search.Mines.Count + 1, MineId = mineId, Type = type, SearchMapId = searchMapId };
			while (Search.Mines.Exists(x => x.Idx == m.Idx))
				m.Idx++;
			Search.Mines.Add(m);
			return m;
		}

		/// <summary>The wandering merchant comes and stays for the time given; its offers are stocked when first looked at.</summary>
		public void SearchOpenWanderShop(TimeSpan stay)
		{
			Search.WanderItems = null;
			Search.WanderLeavesAt = DateTime.UtcNow + stay;
			Search.WanderRefreshCount = 0;
		}
	}
}
