/*
 * Reads one push-text record: an Int32 Index followed by ten length-prefixed strings, a name and a
 * description for each of the KR, CN, TW, JP and US suffixes in that order.
 */
using System.IO;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class PushStringData
{
	// Fields...

	public int Index;
	public string NameKR;
	public string DescriptionKR;
	public string NameCN;
	public string DescriptionCN;
	public string NameTW;
	public string DescriptionTW;
	public string NameJP;
	public string DescriptionJP;
	public string NameUS;
	public string DescriptionUS;

	public void Read(BinaryReader reader)
	{
		try
		{
			Index = reader.ReadInt32();
			// Each name is immediately followed by its description, so the stream alternates name
			// and description per suffix.
			NameKR = reader.ReadString();
			DescriptionKR = reader.ReadString();
			NameCN = reader.ReadString();
			DescriptionCN = reader.ReadString();
			NameTW = reader.ReadString();
			DescriptionTW = reader.ReadString();
			NameJP = reader.ReadString();
			DescriptionJP = reader.ReadString();
			NameUS = reader.ReadString();
			DescriptionUS = reader.ReadString();
		}
		catch (System.Exception e)
		{
			Debug.LogError(string.Format("PushStringData : [{0}]", Index));
			Debug.LogError(e.Message);
		}
	}
}
