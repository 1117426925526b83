/*
 * Holds one mask-item row and fills its own fields and the inherited ItemBaseData ones from a
 * binary stream: upgrade cost data, three main abilities, one sub ability and four resource
 * strings.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class MaskItemData : ItemBaseData
{
	public string				Name4Dev;														// 쓰이지 않음
	public CHARACTERCLASS 		Limit_CharacterClass;											// 직업
	public int					EnhanceLV_Max;													// 강화 최대 레벨
	public int					MaterialIndex;													// 강화 재료
	public int					NoOfMaterial;													// 강화 재료 개수
	public int					CostOfMaskUp;													// 강화비
	public struct	MAINABILITYGROUP																// 메인 어빌리티 그룹
	{
		public ABILITY			MainAbility_Type;													// 메인 어빌리티 타입
		public float			MainAbility_Value;												// 메인 어빌리티 값
	}
	public MAINABILITYGROUP[]	StructMAINABILITYGROUP;																
	public struct	SUBABILITYGROUP																// 서브 어빌리티 그룹
	{
		public ABILITY			SubAbility_Type;													// 서브 어빌리티 타입
		public float			SubAbility_Value;												// 서브 어빌리티 수치
	}
	/// <summary>
	/// A single struct, not an array; because it is a field, Read can assign its members one by one
	/// in place.
	/// </summary>
	public SUBABILITYGROUP 		StructSUBABILITYGROUP;
	public string				AssetBundleName;												// 에셋 번들 이름
	public string				MaskResourceName;												// 가면 리소스 이름

    public MaskItemData ()
	{
	}

	public void Read(BinaryReader reader)
	{
		try
		{
			Index = reader.ReadInt32();
			Name4Dev = reader.ReadString();
			StringIndex = reader.ReadInt32();
			Limit_CharacterClass = (CHARACTERCLASS)reader.ReadInt32(); 
			EnhanceLV_Max = reader.ReadInt32();
			MaterialIndex = reader.ReadInt32();
			NoOfMaterial = reader.ReadInt32();
			CostOfMaskUp = reader.ReadInt32();

			// Three main-ability pairs are always read, each an int type and a float value, 8
			// bytes per pair.
			StructMAINABILITYGROUP = new MAINABILITYGROUP[3];
			for (int i=0; i<3; i++)
			{
				StructMAINABILITYGROUP[i].MainAbility_Type = (ABILITY)reader.ReadInt32();
				StructMAINABILITYGROUP[i].MainAbility_Value = reader.ReadSingle();
			}
	
			StructSUBABILITYGROUP.SubAbility_Type	= (ABILITY)reader.ReadInt32();
			StructSUBABILITYGROUP.SubAbility_Value = reader.ReadSingle();
			AssetBundleName = reader.ReadString();
			// In this table ResourceName comes before AtlasName, the reverse of the other item
			// tables, so the order here must match this stream.
			ResourceName = reader.ReadString();
			AtlasName = reader.ReadString();
			MaskResourceName = reader.ReadString(); 
		}
		catch (Exception e)
		{
			Debug.LogError(string.Format("MaskItemData : [{0}]", Index));
			Debug.LogError(e.Message);
		}
	}
}
