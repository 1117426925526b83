// Game server stand-in: what the account keeps of its shop purchases.
using System;
using System.Collections.Generic;

namespace GameServer
{
	public partial class AccountSeed
	{
		/// <summary>How many times each shop row (by shop id) was bought.</summary>
		public Dictionary<int, int> ShopBought { get; set; } = new Dictionary<int, int>();
		/// <summary>The store receipts already taken: a receipt buys once.</summary>
		public List<string> ShopReceipts { get; set; } = new List<string>();
		/// <summary>Monthly pass: the daily rubies still to be taken (0 while the account has no pass).</summary>
		public int MonthlyDaysLeft { get; set; }
		/// <summary>The last event random box draw, slot by slot, until the player keeps or scraps it.</summary>
		public List<GachaDraw> EventGachaDrawn { get; set; } = new List<GachaDraw>();
		/// <summary>The personal random boards by shop id.</summary>
		public Dictionary<int, RandomBoard> Boards { get; set; } = new Dictionary<int, RandomBoard>();
	}

	/// <summary>One box drawn: an event box slot or a board box.</summary>
	public class GachaDraw
	{
		public int ShopId { get; set; }
		public short Slot { get; set; }
		public PRODUCTTYPE Type { get; set; }
		public int Id { get; set; }
		public int Count { get; set; }
	}

	public class RandomBoard
	{
		/// <summary>Seconds to the next free draw, 0 while it is ready (the stand-in runs no clock).</summary>
		public int FreeTicketTime { get; set; }
		public List<GachaDraw> Opened { get; set; } = new List<GachaDraw>();
	}

	public partial class Account
	{
		public RandomBoard BoardOf(int shopId)
		{
			RandomBoard board;
			if (!Data.Boards.TryGetValue(shopId, out board))
				Data.Boards[shopId] = board = new RandomBoard();
			return board;
		}

		public int ShopBoughtCount(int shopId)
		{
			int count;
			return Data.ShopBought.TryGetValue(shopId, out count) ? count : 0;
		}

		/// <summary>An item idx not used in the account yet.</summary>
		public long NewItemIdx()
		{
			long max = 0;
			foreach (Character c in Data.Characters)
			{
				foreach (Item i in c.Items)
					max = Math.Max(max, i.Idx);
				foreach (Equip e in c.Equips)
					max = Math.Max(max, e.Idx);
			}
			return max + 1;
		}
	}
}
