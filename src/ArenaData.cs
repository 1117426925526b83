/*
 * Reads one arena record from a binary stream: nine header Int32 values followed by a fixed table
 * of ten reward groups.
 */
using System;
using System.IO;
using UnityEngine;

public class ArenaData
{
	public int Index;
	public int StringIndex;
	public int StageIndex;
	public PVPTYPE PVP_Type;
	public int NoOfPlayerPerTeam;
	public int PlayLimitTime;
	public REWARDTYPE RewardType;
	public int RewardIndex;
	public int RewardAmount;
	public struct REWARDGROUP
	{
		public int Reward_Ranking;
		public int Reward_Ranking_Min;
		public int Reward_Ranking_Max;
		public POINTTYPE Reward_PointType;
		public int Reward_Point;
	}
	public REWARDGROUP[] StructREWARDGROUP;

	public void Read(BinaryReader reader)
	{
		try{
			Index = reader.ReadInt32 ();
			StringIndex = reader.ReadInt32 ();
			StageIndex = reader.ReadInt32 ();
			PVP_Type = (PVPTYPE)reader.ReadInt32 ();
			NoOfPlayerPerTeam = reader.ReadInt32 ();
			PlayLimitTime = reader.ReadInt32 ();
			RewardType = (REWARDTYPE)reader.ReadInt32 ();
			RewardIndex = reader.ReadInt32 ();
			RewardAmount = reader.ReadInt32 ();
			// All ten groups are always read, five Int32 each, so a record takes 9 + 10 × 5 = 59
			// Int32 values, or 236 bytes. A shorter stream throws EndOfStreamException, which the
			// catch below logs and swallows.
			StructREWARDGROUP = new REWARDGROUP[10];
			for(int i = 0; i < 10; i++)
			{
				StructREWARDGROUP[i].Reward_Ranking = reader.ReadInt32 ();
				StructREWARDGROUP[i].Reward_Ranking_Min = reader.ReadInt32 ();
				StructREWARDGROUP[i].Reward_Ranking_Max = reader.ReadInt32 ();
				StructREWARDGROUP[i].Reward_PointType = (POINTTYPE)reader.ReadInt32 ();
				StructREWARDGROUP[i].Reward_Point = reader.ReadInt32 ();
			}
		}
		catch(Exception e){
			// Index here is the value read from the stream, or its previous value if the very
			// first read failed.
			Debug.LogError(string.Format("ArenaData : [{0}]", Index));
			Debug.LogError(e.Message);
		}
	}
}
