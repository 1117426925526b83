/*
 * Reads one corps-battle record from a binary stream in declaration order.
 */
using System;
using System.IO;
using UnityEngine;

public class CorpsBattleData
{
	public int Index;
	public string Name4Dev;
	public CORPSBATTLERANK Rank;
	public int Armor_Min;
	public int Armor_Max;
	public int Probability;
	public int MonsterNumber;
	public int BossIndex;
	public int StageIndex_Corps;
	public int StageIndex_Boss;
	public int Reward_Gold;
	public int CorpsRw_4La;
	public int CorpsRw_4Ph;
	public int CorpsRw_4Re;
	public int BossRw_4La;
	public int BossRw_4Ph;
	public int BossRw_4Re;
	public string AtlasName;
	public string ResourceName;

	/// <summary>
	/// The layout is an Int32 Index, a length-prefixed Name4Dev string, fifteen more Int32 values
	/// (64 bytes of integers in all), then two strings. Because Name4Dev comes second, a wrong
	/// length prefix there misplaces every later field. Errors are logged with Index and swallowed,
	/// leaving the remaining fields as they were.
	/// </summary>
	public void Read(BinaryReader reader)
	{
		try{
			Index = reader.ReadInt32 ();
			Name4Dev = reader.ReadString ();
			Rank = (CORPSBATTLERANK)reader.ReadInt32 ();
			Armor_Min = reader.ReadInt32 ();
			Armor_Max = reader.ReadInt32 ();
			Probability = reader.ReadInt32 ();
			MonsterNumber = reader.ReadInt32 ();
			BossIndex = reader.ReadInt32 ();
			StageIndex_Corps = reader.ReadInt32 ();
			StageIndex_Boss = reader.ReadInt32 ();
			Reward_Gold = reader.ReadInt32 ();
			CorpsRw_4La = reader.ReadInt32 ();
			CorpsRw_4Ph = reader.ReadInt32 ();
			CorpsRw_4Re = reader.ReadInt32 ();
			BossRw_4La = reader.ReadInt32 ();
			BossRw_4Ph = reader.ReadInt32 ();
			BossRw_4Re = reader.ReadInt32 ();
			AtlasName = reader.ReadString ();
			ResourceName = reader.ReadString ();
		}
		catch(Exception e){
			Debug.LogError(string.Format("CorpsBattleData : [{0}]", Index));
			Debug.LogError(e.Message);
		}
	}
}
