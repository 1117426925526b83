/*
 * Reads one chest-reward record: seven Int32 values, 28 bytes, in declaration order. Enums are
 * cast unchecked, and any read error is logged with Index and swallowed.
 */
using System;
using System.IO;
using UnityEngine;

public class ChestRewardData
{
	public int Index;
	public CHESTGRADE ChestGrade;
	public int Level_Min;
	public int Level_Max;
	public int Reward_4La;
	public int Reward_4Ph;
	public int Reward_4Re;

	public void Read(BinaryReader reader)
	{
		try{
			Index = reader.ReadInt32 ();
			ChestGrade = (CHESTGRADE)reader.ReadInt32 ();
			Level_Min = reader.ReadInt32 ();
			Level_Max = reader.ReadInt32 ();
			Reward_4La = reader.ReadInt32 ();
			Reward_4Ph = reader.ReadInt32 ();
			Reward_4Re = reader.ReadInt32 ();
		}
		catch(Exception e){
			Debug.LogError(string.Format("ChestRewardData : [{0}]", Index));
			Debug.LogError(e.Message);
		}
	}
}
