/*
 * Reads one bot record from a binary stream into public fields in a fixed order.
 */
using System;
using System.IO;
using UnityEngine;

public class BOTData
{
	public int Index;
	public int StringIndex;
	public BOTTYPE Type;
	public CHARACTERCLASS CharacterClass;
	public int MaskIndex;
	public int BotLv;
	public float CriticalHitChance;
	public float CriticalDamage;
	public int SpecialSkillIndex;
	public int PVPScoreMin;
	public int PVPScoreMax;
	public int RankingMin;
	public int RankingMax;

	/// <summary>
	/// The record is 11 Int32 and 2 Single values, 52 bytes with no strings. Enum fields take the
	/// raw Int32 without range checks, and any exception is logged with Index and swallowed.
	/// </summary>
	public void Read(BinaryReader reader)
	{
		try{
			Index = reader.ReadInt32 ();
			StringIndex = reader.ReadInt32 ();
			Type = (BOTTYPE)reader.ReadInt32 ();
			CharacterClass = (CHARACTERCLASS)reader.ReadInt32 ();
			MaskIndex = reader.ReadInt32 ();
			BotLv = reader.ReadInt32 ();
			CriticalHitChance = reader.ReadSingle ();
			CriticalDamage = reader.ReadSingle ();
			SpecialSkillIndex = reader.ReadInt32 ();
			PVPScoreMin = reader.ReadInt32 ();
			PVPScoreMax = reader.ReadInt32 ();
			RankingMin = reader.ReadInt32 ();
			RankingMax = reader.ReadInt32 ();
		}
		catch(Exception e){
			Debug.LogError(string.Format("BOTData : [{0}]", Index));
			Debug.LogError(e.Message);
		}
	}
}
