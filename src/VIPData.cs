/*
 * Fills one VIP table row from a BinaryReader in fixed order: three ints, four reward groups, then
 * two length-prefixed strings. A read error is logged with the Index read so far, leaving later
 * fields unset.
 */
using System.IO;
using UnityEngine;

public class VIPData {

	public struct REWARDGROUP
	{
		public VIPREWARD Reward_Type;
		public int Reward_Index;
		public int Reward_Amount;
	}

	public int Index;
	public int StringIndex;
	public int Accumulate_VIPEXP;
	public REWARDGROUP[] StructREWARDGROUP;
	public string ResourceName1;
	public string ResourceName2;
	public VIPData()
	{

	}

	public void Read(BinaryReader reader)
	{
		try
		{
			Index = reader.ReadInt32();
			StringIndex = reader.ReadInt32();
			Accumulate_VIPEXP = reader.ReadInt32();

			// Always exactly four groups of three ints, so 48 bytes follow the first 12.
			StructREWARDGROUP = new REWARDGROUP[4];
			for(int i=0 ; i<4 ; i++)
			{
				StructREWARDGROUP[i].Reward_Type = (VIPREWARD)reader.ReadInt32();
				StructREWARDGROUP[i].Reward_Index = reader.ReadInt32();
				StructREWARDGROUP[i].Reward_Amount = reader.ReadInt32();
			}
			ResourceName1 = reader.ReadString();
			ResourceName2 = reader.ReadString();

		}
		catch (System.Exception exception)
		{
			Debug.LogError(string.Format("VIPData : [{0}]", Index));
			Debug.LogError(exception.Message);
			return;
		}
	}


}
