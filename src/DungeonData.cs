using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One row of the dungeon table. Read must consume fields in exactly the order the binary file
/// stores them; any reorder shifts every later field.
/// </summary>
public class DungeonData
{
	public int					Index;														// 인덱스
	public string 				Name4Dev;													// 스트링
	public int					StringIndex;												// 스트링
	public string 				BackGroundScene_Name;										// 쓰이지 않음
	public string 				Prefap_Name;												// 던전 이름
	public DAYTYPE 				Day_Type;													// DAYTYPE
	public int					Level;														// 던전 레벨
	public int					HowManyRoom;												// 던전내 방 개수 멀티 몬스터 / 보스 방을 포함하지 않음 무간지옥(무한대 개수)
	public int					RecommendedAttack_Min;										// 사용하지 않음
	public int					RecommendedAttack_Max;										// 사용하지 않음
	public int					RecommendedArmor_Min;										// 사용하지 않음
	public int					RecommendedArmor_Max;										// 사용하지 않음
	public REWARDTYPE 			ClearReward_Type;											// 클리어 보상 타입
	public int					ClearRewardItem_Index;										// 클리어 보상 인덱스
	public int					ClearRewardItem_Count;										// 클리어 보상 개수
	public string				AtlasName;													// 리소스 네임
	public string				ResourceName;												// 외부파일 리소스
																							
	public DungeonData ()																	
	{
	}

    public void Read(BinaryReader reader)
    {
		// A failed read is only logged, so the record keeps whatever fields were set before the
		// failure and the stream position is left mid-row.
		try
		{
			Index = reader.ReadInt32();
			Name4Dev = reader.ReadString();
			StringIndex = reader.ReadInt32();
			BackGroundScene_Name = reader.ReadString();
			Prefap_Name	 = reader.ReadString();
			Day_Type = (DAYTYPE)reader.ReadInt32();
			Level = reader.ReadInt32();
			HowManyRoom = reader.ReadInt32();
			RecommendedAttack_Min = reader.ReadInt32();
			RecommendedAttack_Max = reader.ReadInt32();
			RecommendedArmor_Min = reader.ReadInt32();
			RecommendedArmor_Max = reader.ReadInt32();
			ClearReward_Type = (REWARDTYPE)reader.ReadInt32();
			ClearRewardItem_Index = reader.ReadInt32();
			ClearRewardItem_Count = reader.ReadInt32();
			AtlasName = reader.ReadString();
			ResourceName = reader.ReadString();
		}
		catch (Exception e)
		{
			// Index is logged because it is read first; if the very first read fails it still
			// shows its default of 0.
			Debug.LogError(string.Format("DungeonData : [{0}]", Index));
			Debug.LogError(e.Message);
		}
    }

}
