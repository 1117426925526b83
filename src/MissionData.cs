/*
 * Reads one mission record: five Int32 header values, two argument entries, a goal count and a
 * single reward of three Int32 values. Each argument entry is an Int32 type and a length-prefixed
 * string. Errors are logged and swallowed.
 */
using System.IO;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class MissionData
{
	// Fields...
	public struct ARGU1GROUP
	{
		public OBJARGUMENT Argu1_Type;
		public string Argu1_Value;
	};
	public struct REWARDGROUP
	{
		public REWARDTYPE Reward_Type;
		public int Reward_Index;
		public int Reward_Amount;
	};

	public int Index;
	public int StringIndex;
	public MISSIONTYPE MissionType;
	public SUBJECTTYPE SubjectType;
	public OBJECTTYPE ObjectType;
	public ARGU1GROUP[] StructARGU1GROUP = null;
	public int GoalCount;
	public REWARDGROUP StructREWARDGROUP;

	public void Read(BinaryReader reader)
	{
		try
		{
			Index = reader.ReadInt32();
			StringIndex = reader.ReadInt32();
			MissionType = (MISSIONTYPE)reader.ReadInt32();
			SubjectType = (SUBJECTTYPE)reader.ReadInt32();
			ObjectType = (OBJECTTYPE)reader.ReadInt32();
			// Exactly two argument entries are read, each type directly before its string, so the
			// stream runs int, string, int, string.
			StructARGU1GROUP = new ARGU1GROUP[2];
			for ( int i = 0; i < 2; i++)
			{
				StructARGU1GROUP[i].Argu1_Type = (OBJARGUMENT)reader.ReadInt32();
				StructARGU1GROUP[i].Argu1_Value = reader.ReadString();
			}
			GoalCount = reader.ReadInt32();
			// The reward is a single struct, not an array, filled field by field.
			StructREWARDGROUP.Reward_Type = (REWARDTYPE)reader.ReadInt32();
			StructREWARDGROUP.Reward_Index = reader.ReadInt32();
			StructREWARDGROUP.Reward_Amount = reader.ReadInt32();
		}
		catch (System.Exception e)
		{
			Debug.LogError(string.Format("MissionData : [{0}]", Index));
			Debug.LogError(e.Message);
		}
	}
}
