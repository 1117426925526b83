/*
 * Holds one experience-table row, the cumulative experience for a level plus a stat block per
 * character class, and fills it from a binary table stream. Read takes the fields strictly in
 * declaration order, so the stream layout and this order must match. Each record is 188 bytes: two
 * 4-byte ints, then three groups of two ints and thirteen 4-byte floats (3 × 60).
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class EXPData
{
	public int				Index;															// 인덱스
	public int				Accumulate_EXP;													// 누적 경험치
	/// <summary>
	/// A value type, so the array elements below are filled in place through
	/// StructCLASSSTATGROUP[i] without creating objects.
	/// </summary>
	public struct	CLASSSTATGROUP															// 직업별 그룹
	{
		public CHARACTERCLASS	CharacterClass;												// 직업
		public int				GetSkill;													// 스킬
		public float			Life;														// 생명력
		public float			Attack;														// 공격력
		public float			Armor;														// 방어력
		public float			ChanceToBlock;												// 방어력 확률
		public float			CriticalHitChance;											// 치명타 확률
		public float			CriticalDamage;												// 치명타 데미지
		public float			Resist_CriticalHitChance;									// 받는 치명타 확률
		public float			Resist_CriticalDamage;										// 받는 치명타 데미지
		public float			MoveSpeed;													// 이동 속도
		public float			AttackSpeed;												// 공격 속도
		public float			LifePerSec;													// 초당 생명력 회복량
		public float			LifePerKill;												// 킬당 생명력 회복량
		public float			LifePerHit;													// 타격당 생명력 회복량
	}
    public CLASSSTATGROUP[]	StructCLASSSTATGROUP;

    public EXPData ()
	{
	}

	public void Read(BinaryReader reader)
	{
		try
		{
			Index = reader.ReadInt32();
			Accumulate_EXP = reader.ReadInt32();
			// Exactly three class groups are read per row because the stream stores no count, so
			// changing 3 shifts every later record.
			StructCLASSSTATGROUP = new CLASSSTATGROUP[3];
			for (int i=0; i<3; i++)
			{
				StructCLASSSTATGROUP[i].CharacterClass = (CHARACTERCLASS)reader.ReadInt32();
				StructCLASSSTATGROUP[i].GetSkill = reader.ReadInt32();
				StructCLASSSTATGROUP[i].Life = reader.ReadSingle();
				StructCLASSSTATGROUP[i].Attack = reader.ReadSingle();
				StructCLASSSTATGROUP[i].Armor = reader.ReadSingle();
				StructCLASSSTATGROUP[i].ChanceToBlock = reader.ReadSingle();
				StructCLASSSTATGROUP[i].CriticalHitChance = reader.ReadSingle();
				StructCLASSSTATGROUP[i].CriticalDamage = reader.ReadSingle();
				StructCLASSSTATGROUP[i].Resist_CriticalHitChance = reader.ReadSingle();
				StructCLASSSTATGROUP[i].Resist_CriticalDamage = reader.ReadSingle();
				StructCLASSSTATGROUP[i].MoveSpeed = reader.ReadSingle();
				StructCLASSSTATGROUP[i].AttackSpeed = reader.ReadSingle();
				StructCLASSSTATGROUP[i].LifePerSec = reader.ReadSingle();
				StructCLASSSTATGROUP[i].LifePerKill = reader.ReadSingle();
				StructCLASSSTATGROUP[i].LifePerHit = reader.ReadSingle();
			}
		}
		catch (Exception e)
		{
			// On a short or corrupt stream the exception is only logged; fields read so far keep
			// their values and the reader stays where the failure happened.
			Debug.LogError(string.Format("EXPData : [{0}]", Index));
			Debug.LogError(e.Message);
		}
	}
}
