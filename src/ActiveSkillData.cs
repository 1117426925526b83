/*
 * Reads one active-skill record from a binary stream. Read fills every public field in declaration
 * order and uses fixed counts for the damage-rate, mob-type, self-status and enhance-info arrays,
 * so writer and reader must agree field by field.
 */
using System;
using System.IO;
using UnityEngine;

public class ActiveSkillData
{
	public int Index;
	public int StringIndex;
	public bool DisplayUI;
	public SKILLTYPE SkillType;
	public CHARACTERCLASS CharacterClass;
	public RANGETYPE RangeType;
	public int UpgradeLevel;
	public int UpgradeMaxLv;
	public int SpiritIndex;
	public int AmountSpiritForUpgrade;
	public int GoldForUpgrade;
	public int StackAcquire;
	public int SkillPriority;
	public TARGETTYPE Skill_TargetType;
	public int NumberOfTarget;
	public float CoolTime;
	public float Arg;
	public int SkillObjectIndex;
	public ATTACKSTARTTYPE SkillObjectStartType;
	public float[] SkillDmgRate;
	public float CriticalHitChance;
	public float CriticalDamage;
	public float[] DmgRateToMobType;
	public int NextSkill_Index;
	public int AlternativeSkillInFury;
	public ELEMENTTYPE Element_Type;
	public bool[] SelfStatus;
	public int PassiveSkill_Index;
	public bool TargetImpossibleDamaged;
	public struct ENHANCEINFO
	{
		public int EnhanceInfoStringIndex;
		public string EnhanceInfoValue;
	}
	public ENHANCEINFO[] StructENHANCEINFO;
	public int AlternativeSkillInPVP;
	public ABILITY SkillDmgRateAbility;
	public ABILITY CriticalHitChanceAbility;
	public ABILITY CriticalDamageAbility;
	public string AtlasName;
	public string ResourceName;
	public string AssetBundleName;
	public string CodeName;

	/// <summary>
	/// Each call allocates fresh arrays, which replace any left from an earlier call. The
	/// fixed-size part is 29 Int32, 18 Single and 4 Boolean values, so 116 + 72 + 4 = 192 bytes,
	/// mixed with 9 length-prefixed strings. A missing or extra field in the stream shifts every
	/// later value.
	/// </summary>
	public void Read(BinaryReader reader)
	{
		try{
			Index = reader.ReadInt32 ();
			StringIndex = reader.ReadInt32 ();
			DisplayUI = reader.ReadBoolean ();
			SkillType = (SKILLTYPE)reader.ReadInt32 ();
			CharacterClass = (CHARACTERCLASS)reader.ReadInt32 ();
			RangeType = (RANGETYPE)reader.ReadInt32 ();
			UpgradeLevel = reader.ReadInt32 ();
			UpgradeMaxLv = reader.ReadInt32 ();
			SpiritIndex = reader.ReadInt32 ();
			AmountSpiritForUpgrade = reader.ReadInt32 ();
			GoldForUpgrade = reader.ReadInt32 ();
			StackAcquire = reader.ReadInt32 ();
			SkillPriority = reader.ReadInt32 ();
			Skill_TargetType = (TARGETTYPE)reader.ReadInt32 ();
			NumberOfTarget = reader.ReadInt32 ();
			CoolTime = reader.ReadSingle ();
			Arg = reader.ReadSingle ();
			SkillObjectIndex = reader.ReadInt32 ();
			SkillObjectStartType = (ATTACKSTARTTYPE)reader.ReadInt32 ();
			SkillDmgRate = new float[10];
			for(int i = 0; i < 10; i++)
			{
				SkillDmgRate[i] = reader.ReadSingle ();
			}
			CriticalHitChance = reader.ReadSingle ();
			CriticalDamage = reader.ReadSingle ();
			DmgRateToMobType = new float[4];
			for(int i = 0; i < 4; i++)
			{
				DmgRateToMobType[i] = reader.ReadSingle ();
			}
			NextSkill_Index = reader.ReadInt32 ();
			AlternativeSkillInFury = reader.ReadInt32 ();
			Element_Type = (ELEMENTTYPE)reader.ReadInt32 ();
			// ReadBoolean consumes one byte and yields true for any non-zero value, so these two
			// flags advance the stream by two bytes, not eight.
			SelfStatus = new bool[2];
			for(int i = 0; i < 2; i++)
			{
				SelfStatus[i] = reader.ReadBoolean ();
			}
			PassiveSkill_Index = reader.ReadInt32 ();
			TargetImpossibleDamaged = reader.ReadBoolean ();
			// There are always five pairs, each an Int32 followed by a length-prefixed string, so
			// unused slots must still be present in the stream.
			StructENHANCEINFO = new ENHANCEINFO[5];
			for(int i = 0; i < 5; i++)
			{
				StructENHANCEINFO[i].EnhanceInfoStringIndex = reader.ReadInt32 ();
				StructENHANCEINFO[i].EnhanceInfoValue = reader.ReadString ();
			}
			AlternativeSkillInPVP = reader.ReadInt32 ();
			SkillDmgRateAbility = (ABILITY)reader.ReadInt32 ();
			CriticalHitChanceAbility = (ABILITY)reader.ReadInt32 ();
			CriticalDamageAbility = (ABILITY)reader.ReadInt32 ();
			AtlasName = reader.ReadString ();
			ResourceName = reader.ReadString ();
			AssetBundleName = reader.ReadString ();
			CodeName = reader.ReadString ();
		}
		catch(Exception e){
			Debug.LogError(string.Format("ActiveSkillData : [{0}]", Index));
			Debug.LogError(e.Message);
		}
	}
}
