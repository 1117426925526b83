/*
 * Holds one localized text entry: an Index plus a name and description pair for each of thirteen
 * languages. Read fills the entry from a binary stream in one fixed sequence, and the caller gets
 * no signal when a read fails.
 */
using System;
using System.IO;

public class StringData
{
	/// <summary>
	/// Index is read first, so the error log can name the record even when a later string read
	/// fails.
	/// </summary>
	public int	Index;							// 전체 String Index
	public string	NameKR;						// 한국어-Name	
	public string	DescriptionKR;				// 한국어-Description	
	public string	NameCN;						// 번체-Name
	public string	DescriptionCN;				// 번체-Description	
	public string	NameTW;						// 간체-Name
	public string	DescriptionTW;				// 간체-Description	
	public string	NameJP;						// 일본어-Name
	public string	DescriptionJP;				// 일본어-Description	
	public string	NameUS;						// 영어-Name
	public string	DescriptionUS;				// 영어-Description	
	public string	NameDE;						// 독일어-Name
	public string	DescriptionDE;				// 독일어-Description	
	public string	NameFR;						// 프랑스어-Name
	public string	DescriptionFR;				// 프랑스어-Description	
	public string	NameES;						// 스페인어-Name
	public string	DescriptionES;				// 스페인어-Description	
	public string	NamePT;						// 포르투갈-Name
	public string	DescriptionPT;				// 포르투갈-Description	
	public string	NameRU;						// 러시아-Name
	public string	DescriptionRU;				// 러시아-Description	
	public string	NameID;						// 인도네시아-Name
	public string	DescriptionID;				// 인도네시아-Description	
	public string	NameTH;						// 태국-Name
	public string	DescriptionTH;				// 태국-Description	
	public string	NameVN;						// 베트남-Name
	public string	DescriptionVN;				// 베트남-Description	
	
	public StringData	()
	{
		
	}
	
	/// <summary>
	/// Reads one Int32 and then 26 length-prefixed strings in the reader's encoding. The order must
	/// match the writer's layout exactly, because nothing in the stream marks which field a value
	/// belongs to.
	/// </summary>
	public void Read(BinaryReader reader)
	{
		try
		{
			Index = reader.ReadInt32();
			// Each language is read as a Name followed by its Description. Swapping or dropping
			// one read shifts every later language into the wrong field.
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
			NameDE = reader.ReadString();
			DescriptionDE = reader.ReadString();
			NameFR = reader.ReadString();
			DescriptionFR = reader.ReadString();
			NameES = reader.ReadString();
			DescriptionES = reader.ReadString();
			NamePT = reader.ReadString();
			DescriptionPT = reader.ReadString();
			NameRU = reader.ReadString();
			DescriptionRU = reader.ReadString();
			NameID = reader.ReadString();
			DescriptionID = reader.ReadString();
			NameTH = reader.ReadString();
			DescriptionTH = reader.ReadString();
			NameVN = reader.ReadString();
			DescriptionVN = reader.ReadString();
		}
		catch ( System.Exception e )
		{
			// The exception is logged and not rethrown, so a partly filled entry stays in use. For
			// example, if the stream ends after DescriptionJP, a new instance keeps NameUS through
			// DescriptionVN as null.
			UnityEngine.Debug.LogError( string.Format( "StringData : [{0}]", this.Index ) );
			UnityEngine.Debug.LogError( e.Message );
		}
	}
}
