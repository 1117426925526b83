/*
 * Reads one player-character record: ten Int32 header values, eight default-equipment slots and
 * several fixed-length skill index arrays. Single skill indices for dash, swipe and rush actions
 * follow, with one gravity-rate float and three length-prefixed strings. Array lengths are fixed
 * in code rather than read from the stream. Read failures are logged with Index and swallowed.
 */
using System.IO;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class PCData
{
	// Fields...
	public struct DEFAULTEQUIP
	{
		public int DefaultEquipIndex;
	};

	public int Index;
	public int StringIndex;
	public CHARACTERTYPE CharacterType;
	public CHARACTERCLASS CharacterClass;
	public CHARACTERGRADE CharacterGrade;
	public int StartSpotIndex;
	public int StartGold;
	public int StartRuby;
	public int StartActionPoint;
	public int ColliderGrade;
	public DEFAULTEQUIP[] StructDEFAULTEQUIP = null;
	public int[] DefaultActiveSkillIndex = null;
	public int[] DefaultPassiveSkill_Index = null;
	public int Dash_Skill_Index;
	public int BackDash_Skill_Index;
	public int[] GroundCombo_Skill_Index = null;
	public int[] AirborneCombo_Skill_Index = null;
	public int[] MountCombo_Skill_Index = null;
	public int[] RangeCombo_Skill_Index = null;
	public int[] AirCombo_Skill_Index = null;
	public int SwipeUpGround_Skill_Index;
	public int SwipeUpAirborne_Skill_Index;
	public int SwipeUpAir_Skill_Index;
	public int SwipeDownGround_Skill_Index;
	public int SwipeDownAirborne_Skill_Index;
	public int SwipeDownAir_Skill_Index;
	public float AirCombo_Gravity_Rate;
	public int RushAttack_Skill_Index;
	public string AssetBundleName;
	public string ResourceName;
	public string DefaultSkinName;

	public void Read(BinaryReader reader)
	{
		try
		{
			Index = reader.ReadInt32();
			StringIndex = reader.ReadInt32();
			CharacterType = (CHARACTERTYPE)reader.ReadInt32();
			CharacterClass = (CHARACTERCLASS)reader.ReadInt32();
			CharacterGrade = (CHARACTERGRADE)reader.ReadInt32();
			StartSpotIndex = reader.ReadInt32();
			StartGold = reader.ReadInt32();
			StartRuby = reader.ReadInt32();
			StartActionPoint = reader.ReadInt32();
			ColliderGrade = reader.ReadInt32();
			// The fixed lengths here and below are 8, 2, 3, 10, 2, 5, 4 and 3. With the scalar
			// fields this gives 56 Int32 values and one Single, 228 bytes, before the strings.
			StructDEFAULTEQUIP = new DEFAULTEQUIP[8];
			for ( int i = 0; i < 8; i++)
			{
				StructDEFAULTEQUIP[i].DefaultEquipIndex = reader.ReadInt32();
			}
			DefaultActiveSkillIndex = new int[2];
			for ( int i = 0; i < 2; i++)
			{
				DefaultActiveSkillIndex[i] = reader.ReadInt32();
			}
			DefaultPassiveSkill_Index = new int[3];
			for ( int i = 0; i < 3; i++)
			{
				DefaultPassiveSkill_Index[i] = reader.ReadInt32();
			}
			Dash_Skill_Index = reader.ReadInt32();
			BackDash_Skill_Index = reader.ReadInt32();
			// Ten ground combo indices are always read, so the stream must carry all ten entries.
			GroundCombo_Skill_Index = new int[10];
			for ( int i = 0; i < 10; i++)
			{
				GroundCombo_Skill_Index[i] = reader.ReadInt32();
			}
			AirborneCombo_Skill_Index = new int[2];
			for ( int i = 0; i < 2; i++)
			{
				AirborneCombo_Skill_Index[i] = reader.ReadInt32();
			}
			MountCombo_Skill_Index = new int[5];
			for ( int i = 0; i < 5; i++)
			{
				MountCombo_Skill_Index[i] = reader.ReadInt32();
			}
			RangeCombo_Skill_Index = new int[4];
			for ( int i = 0; i < 4; i++)
			{
				RangeCombo_Skill_Index[i] = reader.ReadInt32();
			}
			AirCombo_Skill_Index = new int[3];
			for ( int i = 0; i < 3; i++)
			{
				AirCombo_Skill_Index[i] = reader.ReadInt32();
			}
			// Six swipe indices follow, in the order up ground, up airborne, up air, then the same
			// three for down.
			SwipeUpGround_Skill_Index = reader.ReadInt32();
			SwipeUpAirborne_Skill_Index = reader.ReadInt32();
			SwipeUpAir_Skill_Index = reader.ReadInt32();
			SwipeDownGround_Skill_Index = reader.ReadInt32();
			SwipeDownAirborne_Skill_Index = reader.ReadInt32();
			SwipeDownAir_Skill_Index = reader.ReadInt32();
			// This is the record's only floating-point value, read between two Int32 values.
			AirCombo_Gravity_Rate = reader.ReadSingle();
			RushAttack_Skill_Index = reader.ReadInt32();
			// The record ends with three length-prefixed strings, so its total size varies with
			// their lengths.
			AssetBundleName = reader.ReadString();
			ResourceName = reader.ReadString();
			DefaultSkinName = reader.ReadString();
		}
		catch (System.Exception e)
		{
			Debug.LogError(string.Format("PCData : [{0}]", Index));
			Debug.LogError(e.Message);
		}
	}
}
