/*
 * Fills one world boss table row from a BinaryReader; the field order must match the binary layout
 * exactly, since nothing delimits the fields. On any read error it logs Index and the message and
 * returns, keeping fields read before the failure.
 */
using System.IO;
using UnityEngine;

public class WorldBossData
{
	public int Index;
	public int StringIndex;
	public DAYTYPE		Day_Type;
	public string	   BackGroundScene_Name;
	public string		Prefap_Name;
	public int			NPCIndex;
	public long			BossHP;
	public int			rewardindex;
	public string	   BossResourceName_title;
	public string	   BossResourceName_main;
	public string	   BossResourceName_tooltip;

	public WorldBossData()
	{

	}

	public void Read(BinaryReader reader)
	{
		try
		{
			Index = reader.ReadInt32();
			StringIndex = reader.ReadInt32();
			Day_Type = (DAYTYPE)reader.ReadInt32();
			BackGroundScene_Name = reader.ReadString();
			Prefap_Name = reader.ReadString();
			NPCIndex = reader.ReadInt32();
			// Eight-byte Int64, the only 64-bit field in the row.
			BossHP = reader.ReadInt64();
			rewardindex = reader.ReadInt32();
			BossResourceName_title = reader.ReadString();
			BossResourceName_main = reader.ReadString();
			BossResourceName_tooltip = reader.ReadString();
		}
		catch (System.Exception exception)
		{
			Debug.LogError(string.Format("WorldBossData : [{0}]", Index));
			Debug.LogError(exception.Message);
			return;
		}


	}

}
