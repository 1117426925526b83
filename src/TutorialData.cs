using System;
using System.IO;

/// <summary>
/// One tutorial step row; steps chain through Next_Tutorial_Index.
/// </summary>
public class TutorialData
{
	public int	Index;							// 튜토리얼 무작위 인덱스
	
	public int	Tutorial_Type;					// 튜토리얼 타입
	
	public int	Scene_Type;						// 튜토리얼 발동 필요 SCENE
	
	public int	Level_Limit;					// 튜토리얼 레벨 제한
	
	public TUTORIALSTARTTYPE	Start_Condition_Type;	// 튜토리얼 발동 조건 TYPE 정의
	
	public string	Start_Condition_Argu;		// 튜토리얼 발동 추가 데이터
	

	public int	Save_Type;						// 튜토리얼 정보의 글로벌(계정), 캐릭터 정보 구분
	
	public CHARACTERCLASS	Class_Limit;		// 튜토리얼 발동 CLASS 제한
	
	public int	Tutorial_String_Index;			// 튜토리얼 문장
	
	public int	Next_Tutorial_Index;			// 다음 튜토리얼 인덱스
	

	public int	Time_Scale;						// 튜토리얼 종료 시에 설정될 TIMESCALE 수치
	
	public REWARDTYPE	Reward_Type;			// 보상 TYPE
	
	public int[]	Reward_Item_Index;			// 보상 아이템 인덱스
	
	public int[]	Reward_Item_Amount;			// 보상 아이템 갯수


	public TutorialData	()
	{
		
	}
	
	/// <summary>
	/// Start_Condition_Argu is the only string, read between two Int32 fields, so its length prefix
	/// decides where the rest starts.
	/// </summary>
	public void Read(BinaryReader reader)
	{
		try
		{
			Index = reader.ReadInt32();
			Tutorial_Type = reader.ReadInt32();
			Scene_Type = reader.ReadInt32();
			Level_Limit = reader.ReadInt32();
			Start_Condition_Type =  (TUTORIALSTARTTYPE)reader.ReadInt32();
			Start_Condition_Argu = reader.ReadString();
			Save_Type = reader.ReadInt32();
			Class_Limit =  (CHARACTERCLASS)reader.ReadInt32();
			Tutorial_String_Index = reader.ReadInt32();
			Next_Tutorial_Index = reader.ReadInt32();
			Time_Scale = reader.ReadInt32();
			Reward_Type =  (REWARDTYPE)reader.ReadInt32();
			{
				// Five item indices are read, then five amounts; Reward_Item_Index[i] pairs with
				// Reward_Item_Amount[i].
				Reward_Item_Index = new int[5];
			
				for( int i=0; i<5; ++i )
				{
					Reward_Item_Index[i] = reader.ReadInt32();
				}
			}
			{
				Reward_Item_Amount = new int[5];
			
				for( int i=0; i<5; ++i )
				{
					Reward_Item_Amount[i] = reader.ReadInt32();
				}
			}
		}
		catch ( System.Exception e )
		{
			// A failed read is only logged and the partly filled row is kept.
			UnityEngine.Debug.LogError( string.Format( "TutorialData : [{0}]", this.Index ) );
			UnityEngine.Debug.LogError( e.Message );
		}
	}	
}
