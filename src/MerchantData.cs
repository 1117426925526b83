/*
 * Reads one merchant record from a binary stream: four Int32 header values, then exactly 55
 * product-group entries in order. A read failure is logged rather than thrown.
 */
using System.IO;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class MerchantData
{
	// Fields...
	public struct PRODUCTGROUP
	{
		public bool beFixed;
		public int SetIndex;
		public int ItemIndex;
		public int StarGrade;
		public int Rate;
		public int Amount;
		public CURRENCY Currency;
		public int Price;
	};

	public int Index;
	public int Level_Min;
	public int Level_Max;
	public CHARACTERCLASS Class;
	public PRODUCTGROUP[] StructPRODUCTGROUP = null;

	public void Read(BinaryReader reader)
	{
		try
		{
			Index = reader.ReadInt32();
			Level_Min = reader.ReadInt32();
			Level_Max = reader.ReadInt32();
			Class = (CHARACTERCLASS)reader.ReadInt32();
			// The count is fixed in code, not read from the stream, so each record takes 16 + 55 ×
			// 29 = 1611 bytes.
			StructPRODUCTGROUP = new PRODUCTGROUP[55];
			for ( int i = 0; i < 55; i++)
			{
				StructPRODUCTGROUP[i].beFixed = reader.ReadBoolean();
				StructPRODUCTGROUP[i].SetIndex = reader.ReadInt32();
				StructPRODUCTGROUP[i].ItemIndex = reader.ReadInt32();
				StructPRODUCTGROUP[i].StarGrade = reader.ReadInt32();
				StructPRODUCTGROUP[i].Rate = reader.ReadInt32();
				StructPRODUCTGROUP[i].Amount = reader.ReadInt32();
				StructPRODUCTGROUP[i].Currency = (CURRENCY)reader.ReadInt32();
				StructPRODUCTGROUP[i].Price = reader.ReadInt32();
			}
		}
		catch (System.Exception e)
		{
			// The exception is swallowed, so the caller cannot tell a failed read. Fields read
			// before the failure keep their new values and the rest keep their old ones.
			Debug.LogError(string.Format("MerchantData : [{0}]", Index));
			Debug.LogError(e.Message);
		}
	}
}
