using System;
using System.IO;

/// <summary>
/// Tutorial character preset with a fixed equipment and skill layout.
/// </summary>
public class TutorialPCData
{
	public struct DEFAULTEQUIP
	{
		public int	EquipIndex; 				// 장착 장비 인덱스
	}

	public int	Index;							// 튜토리얼 캐릭터 - 인덱스
	
	public int	StringIndex;					// 캐릭터 정보(callname, nickname 등) - String 인덱스
	
	public CHARACTERCLASS	CharacterClass;		// 캐릭터 직업 - 직업 Class
	
	public int	PCLevel;						// 캐릭터 레벨 - Level
	
	public TutorialPCData.DEFAULTEQUIP[]	StructDEFAULTEQUIP;	
	// [장착 장비] 8개 고정
	// Index가 0이면 칸이 비어있는거

	public int	MaskIndex;						// 지도자 종류 - MaskIndex

	public int[]	ActiveSkillIndex;			// 스킬 - 장착 슬롯 2개, 배열 크기가 2

	public TutorialPCData	()
	{
		
	}
	
	public void Read(BinaryReader reader)
	{
		try
		{
			Index = reader.ReadInt32();
			StringIndex = reader.ReadInt32();
			CharacterClass =  (CHARACTERCLASS)reader.ReadInt32();
			PCLevel = reader.ReadInt32();
			{
				// Always eight slots in the stream; an EquipIndex of 0 means the slot is empty.
				StructDEFAULTEQUIP = new TutorialPCData.DEFAULTEQUIP[8];
			
				for( int i=0; i<8; ++i )
				{
					StructDEFAULTEQUIP[i].EquipIndex = reader.ReadInt32();
				}
			}
			MaskIndex = reader.ReadInt32();
			{
				// Two active skill slots follow MaskIndex, one Int32 each.
				ActiveSkillIndex = new int[2];
			
				for( int i=0; i<2; ++i )
				{
					ActiveSkillIndex[i] = reader.ReadInt32();
				}
			}
		}
		catch ( System.Exception e )
		{
			// Errors are only logged, so a short stream leaves the skill array null.
			UnityEngine.Debug.LogError( string.Format( "TutorialPCData : [{0}]", this.Index ) );
			UnityEngine.Debug.LogError( e.Message );
		}
	}	
}
