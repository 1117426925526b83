/*
 * Reads one NPC stat record from a binary stream in a fixed field order: identity and type values
 * as Int32, a one-byte boss flag and a long run of Single stats. Fixed-size skill and part index
 * arrays follow, then three length-prefixed strings and two trailing floats. Enum fields are cast
 * straight from Int32 with no range check. A failed read logs the Index and message and returns
 * without rethrowing, leaving later fields unchanged.
 */
using System.IO;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class NPCData
{
	// Fields...

	public int Index;
	public int StringIndex;
	public CHARACTERTYPE CharacterType;
	public MONSTERTYPE MonsterType;
	public int Level;
	public CHARACTERGRADE CharacterGrade;
	public bool IsBossHP;
	public FACTIONTYPE Faction;
	public float Life;
	public float AttackMin;
	public float AttackMax;
	public float Armor;
	public float Resist_CC;
	public float Activate_CC;
	public float ElementAttack_Fire;
	public float ElementAttack_Ice;
	public float ElementAttack_Poison;
	public float ElementAttack_Electricity;
	public float ElementAttack_Dark;
	public float ElementAttack_Light;
	public float ElementAttack_All;
	public float ElementResistance_Fire;
	public float ElementResistance_Ice;
	public float ElementResistance_Poison;
	public float ElementResistance_Electricity;
	public float ElementResistance_Dark;
	public float ElementResistance_Light;
	public float ChanceToBlock;
	public float CriticalHitChance;
	public float CiriticalDamage;
	public int[] PassiveSkillIndex = null;
	public float MoveSpeed;
	public float AttackSpeed;
	public BATTLETYPE BattleType;
	public MOVETYPE MoveType;
	public int ColliderPassGrade;
	public int[] MonsterParts = null;
	public ITEMDROPCONDITION ItemDrop_Condition;
	public string AssetBundleName;
	public string CodeName;
	public string MaterialName;
	public float LifePerSecond;
	public float LifePerHit;

	public void Read(BinaryReader reader)
	{
		try
		{
			Index = reader.ReadInt32();
			StringIndex = reader.ReadInt32();
			CharacterType = (CHARACTERTYPE)reader.ReadInt32();
			MonsterType = (MONSTERTYPE)reader.ReadInt32();
			Level = reader.ReadInt32();
			CharacterGrade = (CHARACTERGRADE)reader.ReadInt32();
			// The Boolean takes a single byte, so every later value shifts by one byte; reordering
			// or retyping it moves all the fields after it.
			IsBossHP = reader.ReadBoolean();
			Faction = (FACTIONTYPE)reader.ReadInt32();
			Life = reader.ReadSingle();
			AttackMin = reader.ReadSingle();
			AttackMax = reader.ReadSingle();
			Armor = reader.ReadSingle();
			Resist_CC = reader.ReadSingle();
			Activate_CC = reader.ReadSingle();
			// Seven elemental attack floats are read, the last being the All value, while the
			// resistance run below has only six and no All entry.
			ElementAttack_Fire = reader.ReadSingle();
			ElementAttack_Ice = reader.ReadSingle();
			ElementAttack_Poison = reader.ReadSingle();
			ElementAttack_Electricity = reader.ReadSingle();
			ElementAttack_Dark = reader.ReadSingle();
			ElementAttack_Light = reader.ReadSingle();
			ElementAttack_All = reader.ReadSingle();
			ElementResistance_Fire = reader.ReadSingle();
			ElementResistance_Ice = reader.ReadSingle();
			ElementResistance_Poison = reader.ReadSingle();
			ElementResistance_Electricity = reader.ReadSingle();
			ElementResistance_Dark = reader.ReadSingle();
			ElementResistance_Light = reader.ReadSingle();
			ChanceToBlock = reader.ReadSingle();
			CriticalHitChance = reader.ReadSingle();
			CiriticalDamage = reader.ReadSingle();
			// Two passive skill indices are always read, however many the NPC uses.
			PassiveSkillIndex = new int[2];
			for ( int i = 0; i < 2; i++)
			{
				PassiveSkillIndex[i] = reader.ReadInt32();
			}
			MoveSpeed = reader.ReadSingle();
			AttackSpeed = reader.ReadSingle();
			BattleType = (BATTLETYPE)reader.ReadInt32();
			MoveType = (MOVETYPE)reader.ReadInt32();
			ColliderPassGrade = reader.ReadInt32();
			// This is a one-element array, so exactly one Int32 is consumed here.
			MonsterParts = new int[1];
			for ( int i = 0; i < 1; i++)
			{
				MonsterParts[i] = reader.ReadInt32();
			}
			ItemDrop_Condition = (ITEMDROPCONDITION)reader.ReadInt32();
			// ReadString expects a length prefix before the characters, so these three strings
			// vary in size and must stay in this order.
			AssetBundleName = reader.ReadString();
			CodeName = reader.ReadString();
			MaterialName = reader.ReadString();
			LifePerSecond = reader.ReadSingle();
			LifePerHit = reader.ReadSingle();
		}
		catch (System.Exception e)
		{
			Debug.LogError(string.Format("NPCData : [{0}]", Index));
			Debug.LogError(e.Message);
		}
	}
}
