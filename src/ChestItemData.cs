/*
 * Reads a chest item from a binary stream, including fields inherited from ItemBaseData. The
 * layout interleaves inherited and own fields (five Int32, one Boolean byte, one string), so the
 * order of reads matters.
 */
using System;
using System.IO;
using UnityEngine;

public class ChestItemData : ItemBaseData
{
	public bool IsSell;
	public int SellingGold;
	public CHESTGRADE ChestGrade;

	public void Read(BinaryReader reader)
	{
		try{
			Index = reader.ReadInt32 ();
			StringIndex = reader.ReadInt32 ();
			IsSell = reader.ReadBoolean ();
			SellingGold = reader.ReadInt32 ();
			ItemType = (ITEMTYPE)reader.ReadInt32 ();
			ChestGrade = (CHESTGRADE)reader.ReadInt32 ();
			ResourceName = reader.ReadString ();
		}
		catch(Exception e){
			Debug.LogError(string.Format("ChestItemData : [{0}]", Index));
			Debug.LogError(e.Message);
		}
	}
}
