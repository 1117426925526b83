/*
 * Holds one loading-tip row and reads it from a binary stream: an index, an OPERATIONPOINT value
 * in the field o, two string-table indices and 13 resource names, one per language suffix, in that
 * order.
 */
using System;
using System.IO;
using UnityEngine;

public class LoadingTipData
{
	public int					Index;															// 인덱스							
	public OPERATIONPOINT 		o;																// OPERATIONPOINT							
	public int					StringIndex_top;												// 스트링 테이블에 있는 인덱스							
	public int					StringIndex_bottom;												// 스트링 테이블에 있는 인덱스							
	public string				ResourceName_kr;
	public string				ResourceName_cn;
	public string				ResourceName_tw;
	public string				ResourceName_jp;
	public string				ResourceName_us;
	public string				ResourceName_de;
	public string				ResourceName_fr;
	public string				ResourceName_es;
	public string				ResourceName_pt;
	public string				ResourceName_ru;
	public string				ResourceName_id;
	public string				ResourceName_th;
	public string				ResourceName_vn;

    public LoadingTipData ()
	{
	}

	public void Read(BinaryReader reader)
	{
		try
		{
			Index = reader.ReadInt32();
			// The int is cast without a range check, so o may hold a value that no OPERATIONPOINT
			// member names.
			o = (OPERATIONPOINT)reader.ReadInt32();
			StringIndex_top = reader.ReadInt32();
			StringIndex_bottom = reader.ReadInt32();
			// The 13 names are read in the fixed suffix order from kr to vn; adding a language
			// means adding both a field and a read at the matching stream position.
			ResourceName_kr = reader.ReadString();
			ResourceName_cn = reader.ReadString();
			ResourceName_tw = reader.ReadString();
			ResourceName_jp = reader.ReadString();
			ResourceName_us = reader.ReadString();
			ResourceName_de = reader.ReadString();
			ResourceName_fr = reader.ReadString();
			ResourceName_es = reader.ReadString();
			ResourceName_pt = reader.ReadString();
			ResourceName_ru = reader.ReadString();
			ResourceName_id = reader.ReadString();
			ResourceName_th = reader.ReadString();
			ResourceName_vn = reader.ReadString();
		}
		catch (Exception e)
		{
			Debug.LogError(string.Format("LoadingTipData : [{0}]", Index));
			Debug.LogError(e.Message);
		}
	}
}
