/*
 * Reads one corps-battle rank record: Index, the Name4Dev string, five more Int32 values and two
 * trailing strings, strictly in that order, with errors logged with Index and swallowed.
 */
using System;
using System.IO;
using UnityEngine;

public class CorpsBattleRankData
{
	public int Index;
	public string Name4Dev;
	public int StringIndex;
	public CORPSBATTLERANK Rank;
	public int Level;
	public int Attack_min;
	public int Armor_min;
	public string AtlasName;
	public string ResourceName;

	public void Read(BinaryReader reader)
	{
		try{
			Index = reader.ReadInt32 ();
			Name4Dev = reader.ReadString ();
			StringIndex = reader.ReadInt32 ();
			Rank = (CORPSBATTLERANK)reader.ReadInt32 ();
			Level = reader.ReadInt32 ();
			Attack_min = reader.ReadInt32 ();
			Armor_min = reader.ReadInt32 ();
			AtlasName = reader.ReadString ();
			ResourceName = reader.ReadString ();
		}
		catch(Exception e){
			Debug.LogError(string.Format("CorpsBattleRankData : [{0}]", Index));
			Debug.LogError(e.Message);
		}
	}
}
