/*
 * Reads one reforge record: four Int32 values, one Single growth value, then three more Int32
 * values, 32 bytes per record. Errors are logged with the Index and swallowed.
 */
using System.IO;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class ReforgeData
{
	// Fields...

	public int Index;
	public int Level;
	public int Max_Level;
	public MINORPARTS MinorParts;
	public float Reforge_Growth;
	public int Reforge_Cost;
	public int MeteorPowderIndex;
	public int NeedMeteorPowder;

	public void Read(BinaryReader reader)
	{
		try
		{
			Index = reader.ReadInt32();
			Level = reader.ReadInt32();
			Max_Level = reader.ReadInt32();
			MinorParts = (MINORPARTS)reader.ReadInt32();
			Reforge_Growth = reader.ReadSingle();
			Reforge_Cost = reader.ReadInt32();
			MeteorPowderIndex = reader.ReadInt32();
			NeedMeteorPowder = reader.ReadInt32();
		}
		catch (System.Exception e)
		{
			Debug.LogError(string.Format("ReforgeData : [{0}]", Index));
			Debug.LogError(e.Message);
		}
	}
}
