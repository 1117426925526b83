/*
 * Reads one cash-price record: an Int32 index, a Single price and two length-prefixed market ID
 * strings, in that order, with read errors logged and swallowed.
 */
using System;
using System.IO;
using UnityEngine;

public class CashData
{
	public int Index;
	public float USD;
	public string marketid_apple;
	public string marketid_google;

	public void Read(BinaryReader reader)
	{
		try{
			Index = reader.ReadInt32 ();
			USD = reader.ReadSingle ();
			marketid_apple = reader.ReadString ();
			marketid_google = reader.ReadString ();
		}
		catch(Exception e){
			Debug.LogError(string.Format("CashData : [{0}]", Index));
			Debug.LogError(e.Message);
		}
	}
}
