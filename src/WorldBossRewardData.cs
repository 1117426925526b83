/*
 * Fills one world boss reward row from a BinaryReader: six four-byte values, then one reward group
 * of three ints, 36 bytes in all with no strings. A read error is logged with Index and leaves
 * later fields at their previous values.
 */
using System.IO;
using UnityEngine;

public class WorldBossRewardData
{

	public struct REWARDGROUP
	{
		public REWARDTYPE	   reward_type;
		public int		 	   reward_index;
		public int				Reward_amount;
	}

	public int Index;
	public int StringIndex;
	public REWARDCATEGORY	   Reward_category;
	public int		 	   Reward_ranking;
	public float				ranking_min;
	public float				ranking_max;
	public REWARDGROUP	 StructREWARDGROUP;

	public WorldBossRewardData()
	{

	}

	public void Read(BinaryReader reader)
	{
		try
		{
			Index = reader.ReadInt32();
			StringIndex = reader.ReadInt32();
			Reward_category = (REWARDCATEGORY)reader.ReadInt32();
			Reward_ranking = reader.ReadInt32();
			// Four-byte floats, unlike the surrounding Int32 fields.
			ranking_min = reader.ReadSingle();
			ranking_max = reader.ReadSingle();
			StructREWARDGROUP.reward_type = (REWARDTYPE)reader.ReadInt32();
			StructREWARDGROUP.reward_index = reader.ReadInt32();
			StructREWARDGROUP.Reward_amount = reader.ReadInt32();
		}
		catch (System.Exception exception)
		{
			Debug.LogError(string.Format("WorldBossRewardData : [{0}]", Index));
			Debug.LogError(exception.Message);
			return;
		}

	}
}
