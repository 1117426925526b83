using System;
using System.IO;
using UnityEngine;

/// <summary>
/// One event row with two reward groups, each holding four reward indices.
/// </summary>
public class EventData
{
	/// <summary>
	/// Index of the buff events the city tooltip lists.
	/// </summary>
	public enum EVENTINDEX
	{
		GAMEEXP = 1,
		GAMEGOLD,
		GAMESPIRIT,
		GAMEMASK,
	}

    public int	Index;																			// 인덱스
	public int	StringIndex;																	// 스트링 테이블
	public EVENTPATTERN 	EventPattern;														// 이벤트 패턴
	public USERTYPE 		UserType;															// 유저 타입
	public bool	DontseeTaday;																	// 오늘 보지 않기
	public int	Max_Count;																		// 최대 수행 개수
	public int	NextIndex;																		// 다음 이벤트 인덱스
	public struct		REWARDGROUP																// 이벤트 보상 그룹
	{
		public REWARDTYPE 		RewardType;														// 보상 타입
		public int[]			RewardIndex;													// 보상 인덱스
		public int				Amount;															// 보상 개수
	}	
    public REWARDGROUP[]	StructREWARDGROUP;
	public string	AtlasName;																	// 아틀라스 대한 리소스 
	public string	ResourceName;																// 외부 리소스 

    public EventData ()
	{
	}

	public void Read(BinaryReader reader)
	{
		try
		{
			Index = reader.ReadInt32();
			StringIndex = reader.ReadInt32();
			EventPattern = (EVENTPATTERN)reader.ReadInt32();
			UserType = (USERTYPE)reader.ReadInt32();
			DontseeTaday = reader.ReadBoolean();
			Max_Count = reader.ReadInt32();
			NextIndex = reader.ReadInt32();
			
			// Layout per group: type, 4 indices, amount, which is 24 bytes; two groups take 48
			// bytes before the two strings.
			StructREWARDGROUP = new REWARDGROUP[2];
			for (int i=0; i<2; i++)
			{
				StructREWARDGROUP[i].RewardType = (REWARDTYPE)reader.ReadInt32();
				StructREWARDGROUP[i].RewardIndex = new int[4];
				for (int j=0; j<4; j++)
				{
					StructREWARDGROUP[i].RewardIndex[j] = reader.ReadInt32();
				}
				StructREWARDGROUP[i].Amount = reader.ReadInt32();
			}

			AtlasName = reader.ReadString();
			ResourceName = reader.ReadString();
		}
		catch (Exception e)
		{
			// An error leaves the later groups at default values or RewardIndex null.
			Debug.LogError(string.Format("EventData : [{0}]", Index));
			Debug.LogError(e.Message);
		}
	}
}
