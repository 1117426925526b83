// Game server stand-in: what the item jobs keep on an account (locks of stacked items, look-ups).
using System.Collections.Generic;

namespace GameServer
{
	public partial class Character
	{
		/// <summary>Stacked items the player locked (an equip keeps its own Lock byte; the item list has none).</summary>
		public List<long> LockedItems { get; set; } = new List<long>();

		public Equip FindEquip(long idx)
		{
			return Equips.Find(e => e.Idx == idx);
		}

		public Item FindItem(long idx)
		{
			return Items.Find(i => i.Idx == idx);
		}

		/// <summary>True when a preset of the character wears the equip.</summary>
		public bool IsInstalled(long equipIdx)
		{
			return Presets.Exists(p => System.Array.IndexOf(p.Equip, equipIdx) >= 0);
		}

		/// <summary>Takes the equip out of the inventory and off every preset that wore it.</summary>
		public void RemoveEquip(Equip e)
		{
			Equips.Remove(e);
			foreach (Preset p in Presets)
				for (int i = 0; i < p.Equip.Length; i++)
					if (p.Equip[i] == e.Idx)
						p.Equip[i] = 0;
		}

		/// <summary>Uses count of a stacked item; an emptied stack leaves the inventory.</summary>
		public void UseItem(Item item, int count)
		{
			item.Count = (short)(item.Count - count);
			if (item.Count <= 0)
			{
				Items.Remove(item);
				LockedItems.Remove(item.Idx);
			}
		}
	}
}
