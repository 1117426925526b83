using System;
using System.IO;

/// <summary>
/// Star reward row; RewardIndex always has four entries.
/// </summary>
public class StageStarRewardData
{
	public int	Index;							// 별 보상 인덱스
	public int	StageStarCount;					// 스테이지 총 별의 숫자
	public REWARDTYPE	RewardType;				// 보상 품목의 종류(0:골드, 1:에메랄드, 2:횃불)		
	public int[]	RewardIndex;				// 보상 품목의 인덱스
	
	public StageStarRewardData	()
	{
		
	}
	
	public void Read(BinaryReader reader)
	{
		try
		{
			Index = reader.ReadInt32();
			StageStarCount = reader.ReadInt32();
			RewardType =  (REWARDTYPE)reader.ReadInt32();
			{
				// Four Int32 values follow RewardType; the writer must emit exactly four.
				RewardIndex = new int[4];
			
				for( int i=0; i<4; ++i )
				{
					RewardIndex[i] = reader.ReadInt32();
				}
			}
		}
		catch ( System.Exception e )
		{
			UnityEngine.Debug.LogError( string.Format( "StageStarRewardData : [{0}]", this.Index ) );
			UnityEngine.Debug.LogError( e.Message );
		}
	}
}
