/*
 * Holds one material-item row and reads it from a binary stream, including three unlock-mask
 * indices stored as one-field structs.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class MaterialItemData : ItemBaseData
{
	public string				Name4Dev;																			// 쓰이지 않음
	public bool					IsSell;																				// 판매가능여부
	public int					SellingGold;																		// 상점 판매 가격
	public int					StarGrade;																			// 별 개수
	public struct	UNLOCKMASK																						// 가면 해금
	{
		public int 				UnlockMaskIndex;																	// 해금할 가면 인덱스
	}																												
    public UNLOCKMASK[]			StructUNLOCKMASK;

	public MaterialItemData ()
	{
	}

    public void Read(BinaryReader reader)
    {
		try
		{
			Index = reader.ReadInt32();
			Name4Dev = reader.ReadString();
			StringIndex = reader.ReadInt32();
			// ReadBoolean consumes one byte.
			IsSell = reader.ReadBoolean();
			SellingGold = reader.ReadInt32();
			// In this table ItemType comes after the sale fields, unlike goods items, where it
			// follows StringIndex.
			ItemType = (ITEMTYPE)reader.ReadInt32();
			StarGrade = reader.ReadInt32();
			
			// Three indices are always read because the stream holds no count for them.
			StructUNLOCKMASK = new UNLOCKMASK[3];
			for (int i=0; i<3; i++)
			{
				StructUNLOCKMASK[i].UnlockMaskIndex = reader.ReadInt32();
			}
			
			AtlasName = reader.ReadString();
			ResourceName = reader.ReadString();
		}
		catch (Exception e)
		{
			Debug.LogError(string.Format("MaterialItemData : [{0}]", Index));
			Debug.LogError(e.Message);
		}
    }

}
