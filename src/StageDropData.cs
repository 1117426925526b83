using System;
using System.IO;

/// <summary>
/// Battle drop row: six tiers of three pocket indices, then four summon pocket indices.
/// </summary>
public class StageDropData
{
	public struct ACEDROP
	{
		public int	AceDrop_PocketIndex;		// 보상품 인덱스
	}
	
	public struct BOSSDROP
	{
		public int	BossDrop_PocketIndex;		// 보상품 인덱스
	}
	
	public struct ELITEDROP
	{
		public int	EliteDrop_PocketIndex;		// 보상품 인덱스
	}
	
	public struct NORMALDROP
	{
		public int	NormalDrop_PocketIndex;		// 보상품 인덱스
	}
	
	public struct ROOKIEDROP
	{
		public int	RookieDrop_PocketIndex;		// 보상품 인덱스
	}
	
	public struct VETERANDROP
	{
		public int	VeteranDrop_PocketIndex;	// 보상품 인덱스
	}

	public int	Index;							// 전투 보상 인덱스
	
	public StageDropData.ROOKIEDROP[]	StructROOKIEDROP;	
	// [병사들의 선물보따리] 3개 최소 단위로 지정해 둔다.
	// ([병사들의 선물보따리] Index란 UnitReward_pocket.xlsx 파일 내에 있는 것을 가져와 적용함. )
	
	public StageDropData.NORMALDROP[]	StructNORMALDROP;	
	// [병사들의 선물보따리] 3개 최소 단위로 지정해 둔다.
	// ([병사들의 선물보따리] Index란 UnitReward_pocket.xlsx 파일 내에 있는 것을 가져와 적용함. )
	
	public StageDropData.VETERANDROP[]	StructVETERANDROP;	
	// [병사들의 선물보따리] 3개 최소 단위로 지정해 둔다.
	// ([병사들의 선물보따리] Index란 UnitReward_pocket.xlsx 파일 내에 있는 것을 가져와 적용함. )
	
	public StageDropData.ELITEDROP[]	StructELITEDROP;	
	// [병사들의 선물보따리] 3개 최소 단위로 지정해 둔다.
	// ([병사들의 선물보따리] Index란 UnitReward_pocket.xlsx 파일 내에 있는 것을 가져와 적용함. )
	
	public StageDropData.ACEDROP[]	StructACEDROP;	
	// [병사들의 선물보따리] 3개 최소 단위로 지정해 둔다.
	// ([병사들의 선물보따리] Index란 UnitReward_pocket.xlsx 파일 내에 있는 것을 가져와 적용함. )
	
	public StageDropData.BOSSDROP[]	StructBOSSDROP;		
	// [병사들의 선물보따리] 3개 최소 단위로 지정해 둔다.
	// ([병사들의 선물보따리] Index란 UnitReward_pocket.xlsx 파일 내에 있는 것을 가져와 적용함. )
	
	public int	GHRare_PocketIndexForLambast;	// 무료 소환권 (3성-스타우브, 4성-라르발레, 5성-램버스트) 획득 선물보따리 인덱스	
	
	public int	GHRare_PocketIndexForPhaedra;	// 무료 소환권 (3성-스타우브, 4성-파에드라) 획득 선물보따리 인덱스	
	
	public int	GHRare_PocketIndexForReaper;	// 무료 소환권 (3성-스타우브, 4성-망령낫) 획득 선물보따리 인덱스	
	
	public int	GHRare_PocketIndex;				// 유료 소환권 획득 선물보따리 인덱스	

	public StageDropData	()
	{
		
	}
	
	/// <summary>
	/// Tiers are read rookie, normal, veteran, elite, ace, boss; this is stream order, not
	/// declaration order.
	/// </summary>
	public void Read(BinaryReader reader)
	{
		try
		{
			Index = reader.ReadInt32();
			{
				// Each tier always holds exactly three entries, giving 18 Int32 values after
				// Index.
				StructROOKIEDROP = new StageDropData.ROOKIEDROP[3];

				for( int i=0; i<3; ++i )
				{
					StructROOKIEDROP[i].RookieDrop_PocketIndex = reader.ReadInt32();
				}
			}
			{
				StructNORMALDROP = new StageDropData.NORMALDROP[3];

				for( int i=0; i<3; ++i )
				{
					StructNORMALDROP[i].NormalDrop_PocketIndex = reader.ReadInt32();
				}
			}
			{
				StructVETERANDROP = new StageDropData.VETERANDROP[3];

				for( int i=0; i<3; ++i )
				{
					StructVETERANDROP[i].VeteranDrop_PocketIndex = reader.ReadInt32();
				}
			}
			{
				StructELITEDROP = new StageDropData.ELITEDROP[3];

				for( int i=0; i<3; ++i )
				{
					StructELITEDROP[i].EliteDrop_PocketIndex = reader.ReadInt32();
				}
			}
			{
				StructACEDROP = new StageDropData.ACEDROP[3];

				for( int i=0; i<3; ++i )
				{
					StructACEDROP[i].AceDrop_PocketIndex = reader.ReadInt32();
				}
			}
			{
				StructBOSSDROP = new StageDropData.BOSSDROP[3];

				for( int i=0; i<3; ++i )
				{
					StructBOSSDROP[i].BossDrop_PocketIndex = reader.ReadInt32();
				}
			}
			// These four Int32 values end the record; total size is 4 × (1 + 18 + 4) = 92 bytes.
			GHRare_PocketIndexForLambast = reader.ReadInt32();
			GHRare_PocketIndexForPhaedra = reader.ReadInt32();
			GHRare_PocketIndexForReaper = reader.ReadInt32();
			GHRare_PocketIndex = reader.ReadInt32();
		}
		catch ( System.Exception e )
		{
			// On failure the record is left partly filled and only logged.
			UnityEngine.Debug.LogError( string.Format( "StageDropData : [{0}]", this.Index ) );
			UnityEngine.Debug.LogError( e.Message );
		}
	}
}
