/*
 * Reads one city NPC record: two Int32 values and then a length-prefixed string, with read errors
 * logged and swallowed.
 */
using System;
using System.IO;
using UnityEngine;

public class CityNPCData
{
	public int Index;
	public int StringIndex;
	public string ImageIndex;

	public void Read(BinaryReader reader)
	{
		try{
			Index = reader.ReadInt32 ();
			StringIndex = reader.ReadInt32 ();
			ImageIndex = reader.ReadString ();
		}
		catch(Exception e){
			Debug.LogError(string.Format("CityNPCData : [{0}]", Index));
			Debug.LogError(e.Message);
		}
	}
}
