/*
 * Reads one push-notification record as a fixed sequence of Int32 values, enum casts and
 * length-prefixed strings. The record ends with a string, so its byte length varies. A failed read
 * is logged with the Index and not rethrown.
 */
using System.IO;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class PushData
{
	// Fields...

	public int Index;
	public PUSHTYPE PushType;
	public PUSHRECEIVERTYPE PushReceiverType;
	public int batch;
	public COUNTRYTYPE CountryType;
	public int AfterTime;
	public int RefTime;
	public string Sound;
	public string Soundios;
	public string Notice_Type;
	public int Vibration;
	public string IconName;
	public int TitleStringIndex;
	public int MsgShortStringIndex;
	public int MsgShortiosStringIndex;
	public int messagelongStringIndex;
	public int TickerStringIndex;
	public string ImageUrl;
	public LINKTYPE LinkType;
	public int LinkUrl;
	public string active;
	public string broadcastAction;
	public int bucketType;
	public int bucketSize;
	public string bigPicture;

	public void Read(BinaryReader reader)
	{
		try
		{
			Index = reader.ReadInt32();
			PushType = (PUSHTYPE)reader.ReadInt32();
			PushReceiverType = (PUSHRECEIVERTYPE)reader.ReadInt32();
			batch = reader.ReadInt32();
			CountryType = (COUNTRYTYPE)reader.ReadInt32();
			AfterTime = reader.ReadInt32();
			RefTime = reader.ReadInt32();
			// Strings and Int32 values alternate from here on, so moving any field changes how
			// every later byte is read.
			Sound = reader.ReadString();
			Soundios = reader.ReadString();
			Notice_Type = reader.ReadString();
			Vibration = reader.ReadInt32();
			IconName = reader.ReadString();
			TitleStringIndex = reader.ReadInt32();
			MsgShortStringIndex = reader.ReadInt32();
			MsgShortiosStringIndex = reader.ReadInt32();
			messagelongStringIndex = reader.ReadInt32();
			TickerStringIndex = reader.ReadInt32();
			// ImageUrl is read as a string, while LinkUrl below is read as an Int32.
			ImageUrl = reader.ReadString();
			LinkType = (LINKTYPE)reader.ReadInt32();
			LinkUrl = reader.ReadInt32();
			active = reader.ReadString();
			broadcastAction = reader.ReadString();
			// The two bucket values are Int32 and come just before the final string, bigPicture.
			bucketType = reader.ReadInt32();
			bucketSize = reader.ReadInt32();
			bigPicture = reader.ReadString();
		}
		catch (System.Exception e)
		{
			Debug.LogError(string.Format("PushData : [{0}]", Index));
			Debug.LogError(e.Message);
		}
	}
}
