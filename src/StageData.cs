using System;
using System.IO;

/// <summary>
/// One stage row; several arrays have fixed counts in the stream rather than a stored length.
/// </summary>
public class StageData
{
	public struct DROP
	{
		public int	Drop_PocketIndex;			// 드랍-품목 인덱스
	}
	
	public struct FREEGH
	{
		public int	FreeGH_PocketIndex;			// 무료소환-품목 인덱스
	}
	
	public struct RUBYGH
	{
		public int	RubyGH_PocketIndex;			// 유료소환-품목 인덱스
	}

	public int	Index;							// 스테이지 인덱스
	public string	Name4Dev;					// 개발자 주석
	public int	StringIndex;					// 스테이지-문자열 인덱스
	public string	BackGroundScene_Name;		// 배경 명 - Unity Scene 명칭
	public string	Prefap_Name;				// 프리팹 명 ( 스테이지 자체 )
	public int	HowManyRoom;					// 보행구역 개척 - 필요 방 수
	public STAGETYPE	StageType;				// 스테이지 유형(0:일반 스테이지, 1:오르탄, 2:이벤트, 3:테마)		
	public int	RecommendedAttack_Min;			// 권장전투력-물리(최소)
	public int	RecommendedAttack_Max;			// 권장전투력-물리(최대)
	public int	RecommendedArmor_Min;			// 권장전투력-마법(최소)
	public int	RecommendedArmor_Max;			// 권장전투력-마법(최대)
	public int	TryAP;							// 입장 - 필요 행동력
	public int	ClearAP;						// 클리어 - 필요 행동력
	public int	Revival_Ruby;					// 부활 - 소모 루비
	public string	ResourceName;				// 아이콘 이미지
	
	public int	ClearTime_2Star;				// 해당 시간 이내 클리어할 경우 별 2개 (초 단위로 입력 / 예 10분 이내면 "600")	
	
	public int	ClearTime_3Star;				// 해당 시간 이내 클리어할 경우 별 3개 (초 단위로 입력 / 예 10분 이내면 "600")	
	
	public int[]	FirstClearReward_1Star_SpotIndex;	// 1스타 보상 해금 - 해금되는 스팟 인덱스(5개)
	
	public int	FirstClearReward_2Star_Gold;	// 2스타 보상 골드	
	
	public int	FirstClearReward_3Star_Ruby;	// 3스타 보상 루비	
	
	public int	AlwaysClearReward_EXP;			// 스테이지 클리어 보상 EXP	
	
	public int	AlwaysClearReward_Gold;			// 스테이지 클리어 보상 골드	
	
	public int	Open_SearchRegion_Index;		// 개척 가능한 랜덤적 범위 (여기 적힌 ItemRate에서 종류 몇개 랜덤으로 개척합니다)
	
	public StageData.DROP[]	StructDROP; 
	// [드랍] 3개 최소 단위로 지정해 둔다.
	// ([드랍] Index란 UnitReward_drop.xlsx 파일 내에 있는 것을 가져와 적용함. )
	
	public bool	EnableGH;						// 소환 활성 여부	
	
	public int	CostOfGH;						// 소환 소모 행동력 수치 입력	
	
	public StageData.FREEGH[]	StructFREEGH;	
	// [소환 - 무료소환] 3개 최소 단위로 지정해 둔다. ( CostOfGH = 0 / <- 무료 맞음 )
	// ([소환 - 무료소환] Index란 UnitReward_drop.xlsx 파일 내에 있는 것을 가져와 적용함. )
	
	public StageData.RUBYGH[]	StructRUBYGH;	
	// [소환 - 유료소환] 3개 최소 단위로 지정해 둔다. ( CostOfGH != 0 / <- 유료 맞음 )
	// ([소환 - 유료소환] Index란 UnitReward_drop.xlsx 파일 내에 있는 것을 가져와 적용함. )
	
	public STAGECOMBO[]	ComboGoal;		
	// 조건1 (0:없음, 1:PAPER 콤보, 2:ROCK 콤보, 3:SCISSOR 콤보, 4:매턴 적 처치)	
	// 조건2 (0:없음, 1:PAPER 콤보, 2:ROCK 콤보, 3:SCISSOR 콤보, 4:매턴 적 처치)	
	// 조건3 (0:없음, 1:PAPER 콤보, 2:ROCK 콤보, 3:SCISSOR 콤보, 4:매턴 적 처치)	
	// 조건4 (0:없음, 1:PAPER 콤보, 2:ROCK 콤보, 3:SCISSOR 콤보, 4:매턴 적 처치)		
	
	public REWARDTYPE	RewardType;				// 보상 타입(0:없음, 1:원시의 알, 2:유료 소환)		
	
	public int	ComboReward_ItemIndex;			// 보상 - 아이템 인덱스(리스트 테이블 참조)		
	
	public int	ComboReward_Amount;				// 보상 - 수량	
	
	public StageData	()
	{
	}
	
	/// <summary>
	/// The stream carries no per-array length, so the counts 5, 3, 3, 3 and 4 below are part of the
	/// format.
	/// </summary>
	public void Read(BinaryReader reader)
	{
		try
		{
			Index = reader.ReadInt32();
			Name4Dev = reader.ReadString();
			StringIndex = reader.ReadInt32();
			BackGroundScene_Name = reader.ReadString();
			Prefap_Name = reader.ReadString();
			HowManyRoom = reader.ReadInt32();
			StageType =  (STAGETYPE)reader.ReadInt32();
			RecommendedAttack_Min = reader.ReadInt32();
			RecommendedAttack_Max = reader.ReadInt32();
			RecommendedArmor_Min = reader.ReadInt32();
			RecommendedArmor_Max = reader.ReadInt32();
			TryAP = reader.ReadInt32();
			ClearAP = reader.ReadInt32();
			Revival_Ruby = reader.ReadInt32();
			ResourceName = reader.ReadString();
			ClearTime_2Star = reader.ReadInt32();
			ClearTime_3Star = reader.ReadInt32();
			{
				// Exactly five spot indices are read for the one-star unlock reward.
				FirstClearReward_1Star_SpotIndex = new int[5];
			
				for( int i=0; i<5; ++i )
				{
					FirstClearReward_1Star_SpotIndex[i] = reader.ReadInt32();
				}
			}
			FirstClearReward_2Star_Gold = reader.ReadInt32();
			FirstClearReward_3Star_Ruby = reader.ReadInt32();
			AlwaysClearReward_EXP = reader.ReadInt32();
			AlwaysClearReward_Gold = reader.ReadInt32();
			Open_SearchRegion_Index = reader.ReadInt32();
			{
				// Three drop entries, each one Int32, are read regardless of how many are used.
				StructDROP = new StageData.DROP[3];

				for( int i=0; i<3; ++i )
				{
					StructDROP[i].Drop_PocketIndex = reader.ReadInt32();
				}
			}
			// One byte for the bool; CostOfGH follows directly after it.
			EnableGH = reader.ReadBoolean();
			CostOfGH = reader.ReadInt32();
			{
				// Free and paid summon lists are read back to back, three Int32 values each.
				StructFREEGH = new StageData.FREEGH[3];

				for( int i=0; i<3; ++i )
				{
					StructFREEGH[i].FreeGH_PocketIndex = reader.ReadInt32();
				}
			}
			{
				StructRUBYGH = new StageData.RUBYGH[3];

				for( int i=0; i<3; ++i )
				{
					StructRUBYGH[i].RubyGH_PocketIndex = reader.ReadInt32();
				}
			}
			{
				// Four combo goals, each stored as an Int32 and cast to STAGECOMBO without a range
				// check.
				ComboGoal = new STAGECOMBO[4];
			
				for( int i=0; i<4; ++i )
				{
					ComboGoal[i] = (STAGECOMBO)reader.ReadInt32();
				}
			}
			RewardType =  (REWARDTYPE)reader.ReadInt32();
			ComboReward_ItemIndex = reader.ReadInt32();
			ComboReward_Amount = reader.ReadInt32();
		}
		catch ( System.Exception e )
		{
			// Errors are only logged; a truncated stream leaves the remaining arrays null or
			// zeroed.
			UnityEngine.Debug.LogError( string.Format( "StageData : [{0}]", this.Index ) );
			UnityEngine.Debug.LogError( e.Message );
		}
	}
}
