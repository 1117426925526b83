/*
 * Defines plain record classes for search, equipment-set and shop tables, and each one fills its
 * public fields from a binary stream through its own Read method. A caller builds an instance with
 * the empty constructor and then calls Read on a reader positioned at the start of one record.
 * Every Read consumes values in a fixed order, so the stream layout and the order of the reads
 * must stay in step. On any read exception, the record logs its Index and the message and then
 * returns, leaving later fields at their previous values.
 */
using UnityEngine;
using System;
using System.IO;
using System.Diagnostics;

/// <summary>
/// One SearchData record is 24 four-byte values, so it takes 96 bytes. Int and enum fields use
/// ReadInt32, and the four float fields (Time, Rate_Item, Rate_Gold, Rate_Ruby) use ReadSingle.
/// </summary>
public class SearchData {  
	public int Index;

	public THEME Region;
	public float Time;
	public int Ruby_QuickSearch;

	public SPREWARD SpecialityReward;
	public int Rate_MIA;
	public int Rate_Pub;
	public int Rate_CorpsBattle;
	public int Rate_Quest;	
	public int Rate_Chest;
	public int Rate_RareChest;
	public int Rate_Merchant;
	public int Rate_Mine;
	public int Rate_PlunderMine;

	public float Rate_Item;
	public int Item4Lambast;
	public int Item4Phaedra;
	public int Item4Reaper;

	public float Rate_Gold;
	public int Gold_min;
	public int Gold_max;

	public float Rate_Ruby;
	public int Ruby_min;
	public int Ruby_max;

	public SearchData() {
	}

	public void Read(BinaryReader reader) {
		try {
			Index = reader.ReadInt32();
			// An enum cast from ReadInt32 does not check the range, so an int with no matching
			// member is stored as an unnamed enum value and nothing is thrown.
			Region = (THEME)reader.ReadInt32();
			Time = reader.ReadSingle();
			Ruby_QuickSearch = reader.ReadInt32();
			SpecialityReward = (SPREWARD)reader.ReadInt32();
			Rate_MIA = reader.ReadInt32();
			Rate_Pub = reader.ReadInt32();
			Rate_CorpsBattle = reader.ReadInt32();
			Rate_Quest = reader.ReadInt32();
			Rate_Chest = reader.ReadInt32();
			Rate_RareChest = reader.ReadInt32();
			Rate_Merchant = reader.ReadInt32();
			Rate_Mine = reader.ReadInt32();
			Rate_PlunderMine = reader.ReadInt32();
			Rate_Item = reader.ReadSingle();
			Item4Lambast = reader.ReadInt32();
			Item4Phaedra = reader.ReadInt32();
			Item4Reaper = reader.ReadInt32();
			Rate_Gold = reader.ReadSingle();
			Gold_min = reader.ReadInt32();
			Gold_max = reader.ReadInt32();
			Rate_Ruby = reader.ReadSingle();
			Ruby_min = reader.ReadInt32();
			Ruby_max = reader.ReadInt32();
		}
		catch(Exception ex) {
			// If the first read failed, Index still holds its prior value, which is 0 for a new
			// instance. The exception is not rethrown, so the caller carries on with the stream at
			// whatever position the failed read left it.
			UnityEngine.Debug.LogError(string.Format("SearchData : [{0}]", this.Index));
			UnityEngine.Debug.LogError(ex.Message);
		}
	}
}
  
/// <summary>
/// A fixed-size record made of four ints, eight slot ints, three 12-byte ability entries and one
/// boolean byte, so 16 + 32 + 36 + 1 = 85 bytes.
/// </summary>
public class SetData {  
	public int Index;
	public int StringIndex;

	public CHARACTERCLASS CharacterClass;
	public int StarGrade;

    public struct SLOT {
        public int Slot_EquipmentIndex;
    }
    public SLOT[] StructSLOT;

    public struct SETABILITY {
        public int EquipAmount;
        public ABILITY SetAbility_Type;
        public float SetAbility_Value;
    }
    public SETABILITY[] StructSETABILITY;

	public bool ShowAlbum;  // 최대한 업그레이드 했을 때 도감에 활성화 시킬지의 여부 

	public SetData() {
	}

	public void Read(BinaryReader reader) {
		try {
			Index = reader.ReadInt32();
			StringIndex = reader.ReadInt32();
			CharacterClass = (CHARACTERCLASS)reader.ReadInt32();
			StarGrade = reader.ReadInt32();

			// The array sizes are constants here, not counts taken from the stream, so every
			// record must carry exactly eight slots followed by three ability entries.
			StructSLOT = new SLOT[8];
			for(int index = 0; index < 8; ++index) {
				// SLOT is a struct, and an array element access names the element itself, so this
				// assignment writes into the array rather than into a temporary copy.
				StructSLOT[index].Slot_EquipmentIndex = reader.ReadInt32();
			}

			StructSETABILITY = new SETABILITY[3];
			for(int index = 0; index < 3; ++index) {
				// Each ability entry is read as the amount, then the type, then the float value,
				// for 12 bytes per entry.
				StructSETABILITY[index].EquipAmount = reader.ReadInt32();
				StructSETABILITY[index].SetAbility_Type = (ABILITY)reader.ReadInt32();
				StructSETABILITY[index].SetAbility_Value = reader.ReadSingle();
			}

			// ReadBoolean consumes one byte, and any nonzero byte reads as true.
			ShowAlbum = reader.ReadBoolean();
		}
		catch(Exception ex) {
			UnityEngine.Debug.LogError(string.Format("SetData : [{0}]", this.Index));
			UnityEngine.Debug.LogError(ex.Message);
		}
	}		
}
  
/// <summary>
/// A variable-length record. Note, DiscountRate, AtlasName and ResourceName are read with
/// ReadString, which takes a 7-bit-encoded length prefix followed by that many bytes in the
/// reader's encoding, so the record's size depends on its strings.
/// </summary>
public class ShopData {  
	public int Index;
	public string Note;
	public int StringIndex;
	public int NoticeStringIndex;

	public CHARACTERCLASS CharacterClass;
	public SHOPCATEGORY ShopCategory;
	public SELLINGTYPE SellingType;
	public PURCHASELIMITTYPE PurchaseLimitType;
	public int MaxStock;
	public int Index_Min;
	public int Index_Max;
	public CURRENCY Currency;
	public int PriceValue;
	/// <summary>
	/// Kept as text because it is read with ReadString, not as a number, so any arithmetic on it
	/// needs parsing first.
	/// </summary>
	public string DiscountRate;
	public SHOPBADGE ShopBadge;
	public int BuyCount;
	public bool Usable_FixType;
	public bool EnableEventGachaTicket;
	public int EventGachaTicket;

	public int PurchaseFree_ResetCycle;
	    
	public string AtlasName;
	public string ResourceName;

	public ShopData() {
	}

	public void Read(BinaryReader reader) {
		try {
			Index = reader.ReadInt32();
			Note = reader.ReadString();
			StringIndex = reader.ReadInt32();
			NoticeStringIndex = reader.ReadInt32();
			CharacterClass = (CHARACTERCLASS)reader.ReadInt32();
			ShopCategory = (SHOPCATEGORY)reader.ReadInt32();
			SellingType = (SELLINGTYPE)reader.ReadInt32();
			PurchaseLimitType = (PURCHASELIMITTYPE)reader.ReadInt32();
			MaxStock = reader.ReadInt32();
			Index_Min = reader.ReadInt32();
			Index_Max = reader.ReadInt32();
			Currency = (CURRENCY)reader.ReadInt32();
			PriceValue = reader.ReadInt32();
			DiscountRate = reader.ReadString();
			ShopBadge = (SHOPBADGE)reader.ReadInt32();
			BuyCount = reader.ReadInt32();
			// Two one-byte booleans sit between BuyCount and EventGachaTicket in the stream.
			Usable_FixType = reader.ReadBoolean();
			EnableEventGachaTicket = reader.ReadBoolean();
			EventGachaTicket = reader.ReadInt32();
			PurchaseFree_ResetCycle = reader.ReadInt32();
			AtlasName = reader.ReadString();
			ResourceName = reader.ReadString();
		}
		catch(Exception ex) {
			UnityEngine.Debug.LogError(string.Format("ShopData : [{0}]", this.Index));
			UnityEngine.Debug.LogError(ex.Message);
		}
	}		
}
  
/// <summary>
/// After Index come four fixed product groups of three ints each, so one record is 4 + 4 × 12 = 52
/// bytes.
/// </summary>
public class ShopPackageData {  
	public int Index;

    public struct PRODUCTGROUP {
        public PRODUCTTYPE ProductType;
        public int Index;
        public int Amount;
    }
    public PRODUCTGROUP[] StructPRODUCTGROUP;

	public ShopPackageData() {
	}

	public void Read(BinaryReader reader) {
		try {
			Index = reader.ReadInt32();
			// The group count is fixed at four and is not read from the stream.
			StructPRODUCTGROUP = new PRODUCTGROUP[4];
			for(int index = 0; index < 4; ++index) {
				StructPRODUCTGROUP[index].ProductType = (PRODUCTTYPE)reader.ReadInt32();
				StructPRODUCTGROUP[index].Index = reader.ReadInt32();
				StructPRODUCTGROUP[index].Amount = reader.ReadInt32();
			}
		}
		catch(Exception ex) {
			UnityEngine.Debug.LogError(string.Format("ShopPackageData : [{0}]", this.Index));
			UnityEngine.Debug.LogError(ex.Message);
		}
	}		
}
  
/// <summary>
/// Nine ints with no strings, so each record is 36 bytes.
/// </summary>
public class ShopRandomBoardData {  
	public int Index;
	public int Importance;
	public int Probability;

	public CHARACTERCLASS CharacterClass;

	public PRODUCTTYPE ProductType;
	public int ProductIndex;
	public int StarGrade_Min;
	public int StarGrade_Max;
	public int Amount;

	public ShopRandomBoardData() {
	}

	public void Read(BinaryReader reader) {
		try {
			Index = reader.ReadInt32();
			Importance = reader.ReadInt32();
			Probability = reader.ReadInt32();
			CharacterClass = (CHARACTERCLASS)reader.ReadInt32();
			ProductType = (PRODUCTTYPE)reader.ReadInt32();
			ProductIndex = reader.ReadInt32();
			StarGrade_Min = reader.ReadInt32();
			StarGrade_Max = reader.ReadInt32();
			Amount = reader.ReadInt32();
		}
		catch(Exception ex) {
			UnityEngine.Debug.LogError(string.Format("ShopRandomBoardData : [{0}]", this.Index));
			UnityEngine.Debug.LogError(ex.Message);
		}
	}		
}
  
/// <summary>
/// Same layout as ShopRandomBoardData plus a trailing FixProduct byte, 37 bytes in all. Reading a
/// board record as a box would therefore consume the first byte of the next record.
/// </summary>
public class ShopRandomBoxData {  
	public int Index;
	public int Importance;
	public int Probability;

	public CHARACTERCLASS CharacterClass;

	public PRODUCTTYPE ProductType;
	public int ProductIndex;
	public int StarGrade_Min;
	public int StarGrade_Max;
	public int Amount;

	public bool FixProduct;

	public ShopRandomBoxData() {
	}

	public void Read(BinaryReader reader) {
		try {
			Index = reader.ReadInt32();
			Importance = reader.ReadInt32();
			Probability = reader.ReadInt32();
			CharacterClass = (CHARACTERCLASS)reader.ReadInt32();
			ProductType = (PRODUCTTYPE)reader.ReadInt32();
			ProductIndex = reader.ReadInt32();
			StarGrade_Min = reader.ReadInt32();
			StarGrade_Max = reader.ReadInt32();
			Amount = reader.ReadInt32();
			FixProduct = reader.ReadBoolean();
		}
		catch(Exception ex) {
			UnityEngine.Debug.LogError(string.Format("ShopRandomBoxData : [{0}]", this.Index));
			UnityEngine.Debug.LogError(ex.Message);
		}
	}		
}
