using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Equipment row. Index, StringIndex, ItemType, AtlasName and ResourceName live in ItemBaseData but
/// are read here, interleaved with the subclass fields in file order.
/// </summary>
public class EquipItemData : ItemBaseData
{
	public string				Description4Dev;															// 쓰이지 않음
	public CHARACTERCLASS 		CharacterClass;																// 직업
	public bool					IsSell;																		// 판매가능 여부
	public int					SellingGold;																// 판매 가격
	public ITEMGRADE			ItemGrade;																	// 아이템 등급
	public MAJORPARTS 			MajorParts;																	// 메이저 파츠
	public MINORPARTS 			MinorParts;																	// 마이너 파츠
	public int					ReforgeIndex;																// 쓰이지 않음
	public int					Compose_Probability;														// 쓰이지 않음
	public int					StarGrade;																	// 별 개수
	public int					StarGrade_Max;																// 최대 별 개수
	public int					SetIndex;																	// 셋 인덱스
	public int					MeteorPowderIndex;															// 유성가루
	public int					NeedMeteorPowder;															// 유성가루 개수
	public int					NoOfSocket_Max;																// 최대 소켓 개수
	public int[]				NeedToolForAddSocket;														// 유성 망치 개수
	public int[]				NeedGoldForAddSocket;														// 소켓 추가 비용 골드
	public float[]				DmgRateToMobType;															// 보스에 따른 스킬 딜 추가 비율
	public int					EnhanceLV_Max;																// 강화 최대 레벨
	public ABILITY 				MainAbility_Type;															// 메인 어빌리티
	public float				MainAbility_Value_Min;														// 메인 어빌리티 최소 값
	public float				MainAbility_Value_Max;														// 메인 어빌리티 최대 값
	public float				Enhance_Growth;																// 강화시 증가 값
	public struct	SUBABILITY																				// 구조체
	{																										
		public ABILITY			SubAbility_Type;															// 서브 어빌리티 타입
		public float			SubAbility_Value_Min;														// 서브 어빌리티 최소 값
		public float			SubAbility_Value_Max;														// 서브 어빌리티 최대 값
	}	
    public SUBABILITY[]			StructSUBABILITY;

	public int					NoOfRandomOption;															// 랜덤옵션 개수

    public EquipItemData ()
	{
	}

	public void Read(BinaryReader reader)
	{
		try
		{
			Index = reader.ReadInt32();
			Description4Dev = reader.ReadString();
			StringIndex = reader.ReadInt32();
			CharacterClass = (CHARACTERCLASS)reader.ReadInt32(); 
			IsSell = reader.ReadBoolean();
			SellingGold = reader.ReadInt32();
			// ItemType comes after SellingGold in this table, unlike its position in the base
			// class; the order follows the file, not the class.
			ItemType = (ITEMTYPE)reader.ReadInt32();
			ItemGrade = (ITEMGRADE)reader.ReadInt32();
			MajorParts = (MAJORPARTS)reader.ReadInt32();
			MinorParts = (MINORPARTS)reader.ReadInt32();
			ReforgeIndex = reader.ReadInt32();
			Compose_Probability = reader.ReadInt32(); 
			StarGrade = reader.ReadInt32();
			StarGrade_Max = reader.ReadInt32();
			SetIndex = reader.ReadInt32();
			MeteorPowderIndex = reader.ReadInt32();
			NeedMeteorPowder = reader.ReadInt32();
			NoOfSocket_Max = reader.ReadInt32();

			// Fixed-size blocks: 3 socket tool counts, 3 socket gold costs, 4 damage rates and 3
			// sub abilities. These counts must match the table layout exactly.
			NeedToolForAddSocket = new int[3];
			for (int i=0; i<3; i++)
			{
				NeedToolForAddSocket[i] = reader.ReadInt32();
			}

			NeedGoldForAddSocket = new int[3];
			for (int i=0; i<3; i++)
			{
				NeedGoldForAddSocket[i] = reader.ReadInt32();
			}
			
			DmgRateToMobType = new float[4];
			for (int i=0; i<4; i++)
			{
				DmgRateToMobType[i] = reader.ReadSingle();
			}

			EnhanceLV_Max = reader.ReadInt32();
			MainAbility_Type = (ABILITY)reader.ReadInt32();
			MainAbility_Value_Min = reader.ReadSingle();
			MainAbility_Value_Max = reader.ReadSingle();
			Enhance_Growth = reader.ReadSingle();

			// Each sub ability is one int and two floats; three are always read even when a slot
			// is unused.
			StructSUBABILITY = new SUBABILITY[3];
			for (int i=0; i<3; i++)
			{
				StructSUBABILITY[i].SubAbility_Type = (ABILITY)reader.ReadInt32();
				StructSUBABILITY[i].SubAbility_Value_Min = reader.ReadSingle();
				StructSUBABILITY[i].SubAbility_Value_Max = reader.ReadSingle();
			}
			NoOfRandomOption = reader.ReadInt32();
			AtlasName = reader.ReadString();
			ResourceName = reader.ReadString();
		}
		catch (Exception e)
		{
			// After a failure the remaining arrays may be null if their allocation was not
			// reached.
			Debug.LogError(string.Format("EquipItemData : [{0}]", Index));
			Debug.LogError(e.Message);
		}
	}
}
