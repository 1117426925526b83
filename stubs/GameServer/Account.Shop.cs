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
	}

	public partial class Account
	{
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
