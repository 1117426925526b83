/*
 * Holds one face-table row and reads it from a binary stream as four 4-byte ints cast to their
 * enums, then one length-prefixed string.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class FaceData
{
	public int 					Index;														// 인덱스
	public int					StringIndex;												// 스트링
	public FACECATEGORY			Category;													// 쓰이지 않음
	public CHARACTERCLASS 		CharacterClass;												// 쓰이지 않음
	public FACEREWARDTYPE		Reward_Type;												// 리워드 타입
	public string				ResourceName;												// 외부 리소스

    public FaceData ()
	{
	}

    public void Read(BinaryReader reader)
    {
    	try
    	{
			Index = reader.ReadInt32();
			StringIndex = reader.ReadInt32();
			Category = (FACECATEGORY)reader.ReadInt32();
			CharacterClass = (CHARACTERCLASS)reader.ReadInt32();
			// Reward_Type is the last int and ResourceName follows as the record's only string, so
			// reordering these reads misaligns the rest of the stream.
			Reward_Type	= (FACEREWARDTYPE)reader.ReadInt32();
			ResourceName = reader.ReadString();
		}
		catch (Exception e)
		{
			Debug.LogError(string.Format("FaceData : [{0}]", Index));
			Debug.LogError(e.Message);
		}
    }
}
