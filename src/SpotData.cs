using System;
using System.IO;

/// <summary>
/// One map spot row; which of StageNo1 or StageNo2 applies depends on the unlock event kind.
/// </summary>
public class SpotData
{
	public int	Index;							// 인덱스
	public int	StringIndex;					// 해금 시 출력되는 문자열
	public THEME	Theme;						// 테마 구분
	public int	StageNo1;						// 해금 조건 1. 스테이지 번호(PVE 스테이지 이벤트일 경우)		
	public int	StageNo2;						// 해금 조건 2. 스테이지 보상 인덱스(PVE 보상 이벤트일 경우)		
	public int	ThemeStringIndex;				// 테마 문자열 인덱스
	public CONTINENTTYPE	ContinentType;		// 대륙 구분
	public SPOTTYPE	SpotType;					// 스팟 구분
	public int	MainStageIndex;					// 스팟 대표 - 스테이지 인덱스
	public string	SpotName;					// 스팟 이름 (코드 네임)
	public string	SpriteName;					// 이미지(스프라이트) 이름	

	public SpotData	()
	{
		
	}
	
	/// <summary>
	/// Nine Int32 values come before the two length-prefixed strings; any change must match the
	/// writer byte for byte.
	/// </summary>
	public void Read(BinaryReader reader)
	{
		try
		{
			Index = reader.ReadInt32();
			StringIndex = reader.ReadInt32();
			Theme =  (THEME)reader.ReadInt32();
			StageNo1 = reader.ReadInt32();
			StageNo2 = reader.ReadInt32();
			ThemeStringIndex = reader.ReadInt32();
			ContinentType =  (CONTINENTTYPE)reader.ReadInt32();
			SpotType =  (SPOTTYPE)reader.ReadInt32();
			MainStageIndex = reader.ReadInt32();
			SpotName = reader.ReadString();
			SpriteName = reader.ReadString();
		}
		catch ( System.Exception e )
		{
			// A failed read leaves later fields at their defaults and does not rethrow, so callers
			// keep a partial record.
			UnityEngine.Debug.LogError( string.Format( "SpotData : [{0}]", this.Index ) );
			UnityEngine.Debug.LogError( e.Message );
		}
	}
}
