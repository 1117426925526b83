/*
 * Holds one invite-reward row and reads it as ten consecutive 4-byte ints, two of them cast to
 * enums, so each record is exactly 40 bytes.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class InviteRewardData
{
	public int 					Index;														// 인덱스
	public int					StringIndex;												// 스트링인덱스
	public SNSTYPE				SNSType;													// 초대 타입
	public int					Accumulate_count;											// 누적 수행 개수
	public int					Repeat_Reward;												// 반복 보상
	public REWARDTYPE			Reward_Type;												// 보상 타입
	public int					Reward_Index;												// 보상 인덱스
	public int					Reward_Amount;												// 보상 개수
	public int					Reward_StringIndex;											// 스트링
	public int					PostTitle_StringIndex;										// 스트링

    public InviteRewardData ()
	{
	}

    public void Read(BinaryReader reader)
    {
		try
		{
			Index = reader.ReadInt32();
			StringIndex = reader.ReadInt32();
			// Enum casts accept any int, including values that no member names.
			SNSType = (SNSTYPE)reader.ReadInt32();
			Accumulate_count = reader.ReadInt32();
			Repeat_Reward = reader.ReadInt32();
			Reward_Type = (REWARDTYPE)reader.ReadInt32();
			Reward_Index = reader.ReadInt32();
			Reward_Amount = reader.ReadInt32();
			Reward_StringIndex = reader.ReadInt32(); 
			PostTitle_StringIndex = reader.ReadInt32();
		}
		catch (Exception e)
		{
			// If the stream ends early the exception is logged with whatever Index was read; the
			// remaining fields keep their previous values.
			Debug.LogError(string.Format("InviteRewardData : [{0}]", Index));
			Debug.LogError(e.Message);
		}
    }
}
