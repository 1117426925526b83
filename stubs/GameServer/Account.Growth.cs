// Game server stand-in: what an account keeps for the growth jobs (mission and achievement progress, search quests offered, quest objectives cleared).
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

	/// <summary>A search quest (a SEARCH quest of the Quest table) offered to a character, to be taken before ClosesAt; offered once.</summary>
	public class SearchQuestOffer
	{
		public int QuestId { get; set; }
		public DateTime ClosesAt { get; set; }
	}

	public partial class Character
	{
		public List<MissionProgress> Missions { get; set; } = new List<MissionProgress>();
		public List<SearchQuestOffer> SearchQuests { get; set; } = new List<SearchQuestOffer>();

		public MissionProgress FindMission(int missionId)
		{
			return Missions.Find(m => m.MissionId == missionId);
		}

		/// <summary>
		/// Records a cleared stage on a quest taken, if it is one of the quest's objective stages;
		/// whether that stage was the last of them to be cleared.
		/// </summary>
		public bool AddQuestClearStage(Quest quest, QuestData data, int stageId)
		{
			if (!Array.Exists(data.StructOBJECTIVE, o => o.ObjectiveStageIndex == stageId))
				return false;
			if (!quest.ClearStages.Contains(stageId))
				quest.ClearStages.Add(stageId);
			return Array.TrueForAll(data.StructOBJECTIVE, o => o.ObjectiveStageIndex == 0 || quest.ClearStages.Contains(o.ObjectiveStageIndex));
		}

		/// <summary>Adds count of a stacked item (material, spirit, goods) to its stack, or makes a new stack.</summary>
		public Item AddStackItem(Account a, int itemId, int count)
		{
			Item item = Items.Find(i => i.Id == itemId);
			if (item == null)
			{
				item = new Item { Idx = a.NewItemIdx(), Id = itemId, Count = 0 };
				Items.Add(item);
			}
			item.Count = (short)(item.Count + count);
			return item;
		}
	}
}
