/*
 * Holds one goods-item row and reads its own fields and the inherited ItemBaseData ones from a
 * binary stream in a fixed order.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class GoodsItemData : ItemBaseData
{
	public string				Name4Dev;													// 쓰이지 않음
	public GOODSTYPE			GoodsType;													// 상품 타입
	public int					ShopIndex;													// 상점 인덱스
	public int					StarGrade;													// 쓰이지 않음

    public GoodsItemData ()
	{
	}

	public void Read(BinaryReader reader)
	{
		try
		{
			// Index also feeds the inherited StarLevel, its thousands digit: 23456 % 10000 = 3456,
			// and 3456 / 1000 = 3.
			Index = reader.ReadInt32();
			Name4Dev = reader.ReadString();
			StringIndex = reader.ReadInt32();
			ItemType = (ITEMTYPE)reader.ReadInt32();
			GoodsType = (GOODSTYPE)reader.ReadInt32();
			ShopIndex = reader.ReadInt32();
			StarGrade = reader.ReadInt32();
			AtlasName = reader.ReadString();
			ResourceName = reader.ReadString();
		}
		catch (Exception e)
		{
			Debug.LogError(string.Format("GoodsItemData : [{0}]", Index));
			Debug.LogError(e.Message);
		}
	}
}
