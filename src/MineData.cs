/*
 * Reads one mine record as seven consecutive Int32 values (28 bytes) in field order; a failed read
 * is logged with the current Index and not rethrown.
 */
using System.IO;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class MineData
{
	// Fields...

	public int Index;
	public int Level;
	public int Gold;
	public int Ruby;
	public int Material_Index;
	public int Amount_Min;
	public int Amount_Max;

	public void Read(BinaryReader reader)
	{
		try
		{
			Index = reader.ReadInt32();
			Level = reader.ReadInt32();
			Gold = reader.ReadInt32();
			Ruby = reader.ReadInt32();
			Material_Index = reader.ReadInt32();
			Amount_Min = reader.ReadInt32();
			Amount_Max = reader.ReadInt32();
		}
		catch (System.Exception e)
		{
			Debug.LogError(string.Format("MineData : [{0}]", Index));
			Debug.LogError(e.Message);
		}
	}
}
