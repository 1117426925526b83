/*
 * Holds one item-pocket row: a header of four ints and a fixed block of 40 item groups, each with
 * a rate, an item type and index, and an amount range. Every record is 816 bytes: 16 header bytes
 * plus 40 × 20.
 */
using System;
using System.IO;
using UnityEngine;

public class ItemPocketData
{
    public int	Index;																									// 인덱스

	public int	NumberOfItem_Min;																						// 쓰이지 않음
	public int	NumberOfItem_Max;																						// 쓰이지 않음
	public int	TotalNumber;																							// 쓰이지 않음

	public struct ITEMGROUP																								// 아이템 그룹
	{
		public int 			Rate;																						// 비중
		public ITEMTYPE		ItemType;																					// 잡화 상자 타입
		public int 			ItemIndex;																					// 잡화 상자 인덱스
		public int 			Amount_Min;																					// 최소 수량
		public int 			Amount_Max;																					// 최대 수량
	}
    public ITEMGROUP[] StructITEMGROUP;																						// 아이템 그룹 목록

    public ItemPocketData ()
	{
	}

    public void Read(BinaryReader reader)
    {
		try
		{
			Index = reader.ReadInt32();
			NumberOfItem_Min = reader.ReadInt32();
			NumberOfItem_Max = reader.ReadInt32();
			TotalNumber = reader.ReadInt32();

			// All 40 slots are always read because the stream stores no count, so changing 40
			// shifts every following record.
			StructITEMGROUP = new ITEMGROUP[40];
			for (int i=0; i<40; i++)
			{
				StructITEMGROUP[i].Rate = reader.ReadInt32();
				StructITEMGROUP[i].ItemType = (ITEMTYPE)reader.ReadInt32();
				StructITEMGROUP[i].ItemIndex = reader.ReadInt32();
				StructITEMGROUP[i].Amount_Min = reader.ReadInt32();
				StructITEMGROUP[i].Amount_Max = reader.ReadInt32();
			}
		}
		catch (Exception e)
		{
			Debug.LogError(string.Format("ItemPocketData : [{0}]", Index));
			Debug.LogError(e.Message);
		}		
    }
}
