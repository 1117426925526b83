/*
 * Reads one achievement record from a binary stream into public fields, taking every value in a
 * fixed order with fixed array sizes, so the stream must follow exactly that layout.
 */
using System;
using System.IO;
using UnityEngine;

public class AchievementData
{
	public int Index;
	public int StringIndex;
	public MISSIONTYPE MissionType;
	public CATEGORY Category;
	public SUBJECTTYPE SubjectType;
	public OBJECTTYPE ObjectType;
	public struct ARGU1GROUP
	{
		public OBJARGUMENT Argu1_Type;
		public string Argu1_Value;
	}
	public ARGU1GROUP[] StructARGU1GROUP;
	public OBJARGUMENT Argu2_Type;
	public int[] Argu2_Value;
	public int GoalCount;
	public struct REWARDGROUP
	{
		public REWARDTYPE Reward_Type;
		public int Reward_Index;
		public int Reward_Amount;
	}
	public REWARDGROUP[] StructREWARDGROUP;

	/// <summary>
	/// The record is 26 Int32 values (104 bytes) plus two length-prefixed strings. Enum fields are
	/// plain casts of the Int32, so an out-of-range number is stored as is. On any exception, the
	/// error is logged with the Index read so far and then swallowed. Fields not yet reached keep
	/// their previous values, and the reader stays where reading stopped.
	/// </summary>
	public void Read(BinaryReader reader)
	{
		try{
			Index = reader.ReadInt32 ();
			StringIndex = reader.ReadInt32 ();
			MissionType = (MISSIONTYPE)reader.ReadInt32 ();
			Category = (CATEGORY)reader.ReadInt32 ();
			SubjectType = (SUBJECTTYPE)reader.ReadInt32 ();
			ObjectType = (OBJECTTYPE)reader.ReadInt32 ();
			StructARGU1GROUP = new ARGU1GROUP[2];
			for(int i = 0; i < 2; i++)
			{
				StructARGU1GROUP[i].Argu1_Type = (OBJARGUMENT)reader.ReadInt32 ();
				StructARGU1GROUP[i].Argu1_Value = reader.ReadString ();
			}
			Argu2_Type = (OBJARGUMENT)reader.ReadInt32 ();
			Argu2_Value = new int[10];
			for(int i = 0; i < 10; i++)
			{
				Argu2_Value[i] = reader.ReadInt32 ();
			}
			GoalCount = reader.ReadInt32 ();
			StructREWARDGROUP = new REWARDGROUP[2];
			for(int i = 0; i < 2; i++)
			{
				StructREWARDGROUP[i].Reward_Type = (REWARDTYPE)reader.ReadInt32 ();
				StructREWARDGROUP[i].Reward_Index = reader.ReadInt32 ();
				StructREWARDGROUP[i].Reward_Amount = reader.ReadInt32 ();
			}
		}
		catch(Exception e){
			Debug.LogError(string.Format("AchievementData : [{0}]", Index));
			Debug.LogError(e.Message);
		}
	}
}
