/*
 * Reads one random option record as five Int32 values, including class and ability enums, then
 * five Single values for min, max, growth, rate and lifetime, 40 bytes in all. A failed read is
 * logged, not rethrown.
 */
using System.IO;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class RandomOptionData
{
	// Fields...

	public int Index;
	public CHARACTERCLASS CharacterClass;
	public int Probability;
	public int StarGrade;
	public ABILITY Ability_Type;
	public float Ability_MinValue;
	public float Ability_MaxValue;
	public float Ability_Growth;
	public float Ability_Rate;
	public float Ability_LifeTime;

	public void Read(BinaryReader reader)
	{
		try
		{
			Index = reader.ReadInt32();
			CharacterClass = (CHARACTERCLASS)reader.ReadInt32();
			Probability = reader.ReadInt32();
			StarGrade = reader.ReadInt32();
			// The ability type is cast from Int32 without checking that it is a defined ABILITY
			// member.
			Ability_Type = (ABILITY)reader.ReadInt32();
			Ability_MinValue = reader.ReadSingle();
			Ability_MaxValue = reader.ReadSingle();
			Ability_Growth = reader.ReadSingle();
			Ability_Rate = reader.ReadSingle();
			Ability_LifeTime = reader.ReadSingle();
		}
		catch (System.Exception e)
		{
			Debug.LogError(string.Format("RandomOptionData : [{0}]", Index));
			Debug.LogError(e.Message);
		}
	}
}
