// Game server stand-in: what an account keeps for the stage jobs (stage play, bonus rewards, map, tutorial).
using System.Collections.Generic;

namespace GameServer
{
	public partial class AccountSeed
	{
		/// <summary>Free gamble hammer uses taken; the stand-in has no day change, so they don't come back.</summary>
		public int GambleHammerUsed { get; set; }
		/// <summary>The review (star watch) step the player reached, per OS as General_SetStarWatch sends it.</summary>
		public byte AndroidStarWatch { get; set; }
		public byte IOSStarWatch { get; set; }
	}

	public partial class Character
	{
		/// <summary>The star count of the last star-point chest claimed (a StageStarReward row's StageStarCount), 0 before the first.</summary>
		public int RewardClearStar { get; set; }

		/// <summary>The stars of all the character's spots: what star-point chests are paid from.</summary>
		public int TotalClearStar()
		{
			int total = 0;
			foreach (Spot s in Spots)
				total += s.ClearLevel;
			return total;
		}
	}

	/// <summary>A stage the character has started and not yet ended: what Stage_EndGame and Stage_ContinueGame check against.</summary>
	public class StagePlay
	{
		public int SpotId;
		public int StageId;
		public int QuestId;
		public int RemainContinue;
		public List<StageDrop> Drops = new List<StageDrop>();
	}

	/// <summary>One drop handed out at the start: what the monsters carry and the end gives.</summary>
	public class StageDrop
	{
		public int Idx;
		public int ItemId;
		public int Count;
		public int ItemType;
	}

	/// <summary>The stage last cleared and the item idx it gave: what the gamble hammer may take as material.</summary>
	public class StageClear
	{
		public int StageId;
		public bool Gambled;
		public List<long> GainedIdx = new List<long>();
	}

	public partial class Account
	{
		/// <summary>The stage being played (not kept across runs: a restart ends it).</summary>
		public StagePlay StagePlaying;
		/// <summary>The last stage cleared, for its gamble hammer.</summary>
		public StageClear StageLastClear;

		/// <summary>Adds count of a stackable item to the character's inventory; the entry with its new total.</summary>
		public Item AddStageItem(Character c, int itemId, int count)
		{
			Item i = c.Items.Find(x => x.Id == itemId);
			if (i == null)
			{
				i = new Item { Idx = _nextItemIdx++, Id = itemId, Count = 0 };
				c.Items.Add(i);
			}
			i.Count = (short)(i.Count + count);
			c.ItemVersion++;
			return i;
		}

		/// <summary>Adds a new equip item to the character's inventory.</summary>
		public Equip AddStageEquip(Character c, int itemId, float mainAbility)
		{
			var e = new Equip { Idx = _nextItemIdx++, Id = itemId, MainAbility = mainAbility };
			c.Equips.Add(e);
			c.ItemVersion++;
			return e;
		}
	}
}
