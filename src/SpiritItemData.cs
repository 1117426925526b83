/*
 * Fills one spirit item record from a binary stream, writing both its own sale fields and fields
 * it inherits from ItemBaseData.
 */
using System;
using System.IO;

public class SpiritItemData : ItemBaseData
{
	public string	Name4Dev;					// 개발자 주석
	
	public bool IsSell;						// 판매 여부
	
	public int	SellingGold;				// 판매 가격	

	public SpiritItemData	()
	{
		
	}
	
	public void Read(BinaryReader reader)
	{
		// The reads must follow the record's exact field order. A failure is logged and swallowed,
		// so any fields after the failing read keep their earlier values.
		try
		{
			Index = reader.ReadInt32();
			Name4Dev = reader.ReadString();
			StringIndex = reader.ReadInt32();
			IsSell = reader.ReadBoolean();
			SellingGold = reader.ReadInt32();
			ItemType =  (ITEMTYPE)reader.ReadInt32();
			AtlasName = reader.ReadString();
			ResourceName = reader.ReadString();
		}
		catch ( System.Exception e )
		{
			UnityEngine.Debug.LogError( string.Format( "SpiritItemData : [{0}]", this.Index ) );
			UnityEngine.Debug.LogError( e.Message );
		}
	}
}
