using System;
using System.IO;

/// <summary>
/// One row of the skill object table, filled in place by Read from a binary stream.
/// </summary>
public class SkillObjectData
{
	public int	Index;						// 스킬 오브젝트 Index
	public SKILLOBJECTTYPE	SkillObjectType;	        // 스킬 오브젝트 유형 Type
	public RANGETYPE	RangeType;			// 범위 타입(0:단일, 1:광역, 2:특정 거리, 3:특정 거리에서 최대 대상 수 줌)
	public TARGETTYPE	SkillObjectTargetType;		// 타겟 타입(0:아군, 1:적, 2:소환수)	
	public int	NumberOfTarget;				// 대상 수
	public float[]	SkillObject_Arg;		        // SkillObject Type 파라미터
	public float	SkillObjectDmgRate;			// 데미지 가중치
	public ELEMENTTYPE	Element_Type;		        // 속성 타입(0:무속성, 1:화 ,2:수, 3:지, 4:풍, 5:뇌, 6:빙)	
	public int	PassiveSkill_Index;			// 패시브 스킬 인덱스
	public int	Next_SkillObject_Index;		        // 다음 스킬 오브젝트 Index
	public string	AssetBundleName;			// 번들 파일명
	public string	CodeName;				// 코드 이름
	
	public SkillObjectData	()
	{
		
	}
	
	/// <summary>
	/// Fields are read in the stream's fixed order; adding, removing or reordering a read shifts
	/// every later field of this and all following records.
	/// </summary>
	public void Read(BinaryReader reader)
	{
		try
		{
			Index = reader.ReadInt32();
			SkillObjectType =  (SKILLOBJECTTYPE)reader.ReadInt32();
			RangeType =  (RANGETYPE)reader.ReadInt32();
			SkillObjectTargetType =  (TARGETTYPE)reader.ReadInt32();
			NumberOfTarget = reader.ReadInt32();
			{
				// Always exactly five floats in the stream, even if a type uses fewer; the count
				// must match the writer.
				SkillObject_Arg = new float[5];
			
				for( int i=0; i<5; ++i )
				{
					SkillObject_Arg[i] = reader.ReadSingle();
				}
			}
			SkillObjectDmgRate = reader.ReadSingle();
			Element_Type =  (ELEMENTTYPE)reader.ReadInt32();
			PassiveSkill_Index = reader.ReadInt32();
			Next_SkillObject_Index = reader.ReadInt32();
			AssetBundleName = reader.ReadString();
			CodeName = reader.ReadString();
		}
		catch ( System.Exception e )
		{
			// On a short or bad stream the record stays partly filled; Index is logged as read, or
			// as 0 if the first read failed.
			UnityEngine.Debug.LogError( string.Format( "SkillObjectData : [{0}]", this.Index ) );
			UnityEngine.Debug.LogError( e.Message );
		}
	}
}
