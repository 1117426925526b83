/*
 * Holds one floor row of the endless tower table and reads it from a binary stream. The read order
 * is fixed and includes columns the comments mark unused, which still have to be read so the
 * following fields stay aligned.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class InfiniteTowerData
{
	public int 					Index;														// 인덱스
	public string 				Name4Dev;													// 스트링
	public int					StringIndex;												// 스트링
	public string 				BackGroundScene_Name;										// 쓰이지 않음
	public string 				Prefap_Name;												// 무간지옥 이름
	public int					Floor;														// 쓰이지 않음
	public int					HowManyRoom;												// 방개수(무한대)
	public int					RecommendedAttack_Min;										// 쓰이지 않음
	public int					RecommendedAttack_Max;										// 쓰이지 않음
	public int					RecommendedArmor_Min;										// 쓰이지 않음
	public int					RecommendedArmor_Max;										// 쓰이지 않음
	public int					Next_Stage_Index;											// 다음 무가인덱스
	public ITEMTYPE 			ClearRewardItem_Type;										// 쓰이지 않음
	public string 				ClearRewardItem_Name;										// 쓰이지 않음
	public int					ClearRewardItem_Index;										// 클리어 보상
	public int					ClearRewardItem_Count;										// 클리어 보상 개수

    public InfiniteTowerData ()
	{
	}

    public void Read(BinaryReader reader)
    {
		try
		{
			// BinaryReader strings carry a length prefix, so their size varies and records have no
			// fixed width.
			Index = reader.ReadInt32();
			Name4Dev = reader.ReadString();
			StringIndex = reader.ReadInt32();
			BackGroundScene_Name = reader.ReadString();
			Prefap_Name	 = reader.ReadString();
			Floor = reader.ReadInt32();
			HowManyRoom = reader.ReadInt32();
			RecommendedAttack_Min = reader.ReadInt32();
			RecommendedAttack_Max = reader.ReadInt32();
			RecommendedArmor_Min = reader.ReadInt32();
			RecommendedArmor_Max = reader.ReadInt32();
			Next_Stage_Index = reader.ReadInt32();
			// Unlike the dungeon table, the reward type here is an ITEMTYPE and is followed by a
			// name string before the reward index.
			ClearRewardItem_Type = (ITEMTYPE)reader.ReadInt32();
			ClearRewardItem_Name = reader.ReadString();
			ClearRewardItem_Index = reader.ReadInt32();
			ClearRewardItem_Count = reader.ReadInt32();
		}
		catch (Exception e)
		{
			Debug.LogError(string.Format("InfiniteTowerData : [{0}]", Index));
			Debug.LogError(e.Message);
		}
    }
}
