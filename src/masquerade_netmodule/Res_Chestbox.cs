/*
 * Response payloads for chest-box requests, with two helper records: ChestboxInfo for a chest
 * sitting in a slot, and ChestboxItem for an owned chest item and its count. The classes above the
 * divider and those below it come in matching pairs with identical fields, except that
 * Res_Chestbox_Open also carries gold and ruby amounts and mNewMask. Nested ChestboxItem and
 * ChestboxInfo fields have no initializer and stay null until assigned, unlike the list fields.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace masquerade_netmodule
{
	//상자 정보
	public class ChestboxInfo
	{
		public byte mSlotNo;			//상자 위치
		public Int32 mChestboxItemID;	//상자 ID
		public Int32 mRemainTime;		//남은시간
		public Int32 mOpenUsingRuby;	//즉시완료에 소모되는 루비
	}

	//상자 아이템
	public class ChestboxItem
	{
		public Int32 mItemID;
		public Int16 mItemCount;
	}

	public class ResViewChestboxInfo : ResBase
	{
		/// <summary>
		/// Byte-typed like ChestboxInfo.mSlotNo, so both the slot capacity and slot numbers range
		/// from 0 to 255.
		/// </summary>
		public byte mMaxChestBoxSlot;
		public List<ChestboxItem> mChestItemList = new List<ChestboxItem>();
		public List<ChestboxInfo> mAssignChestboxList = new List<ChestboxInfo>();
	}

	public class ResAssignChestbox : ResBase
	{
		public ChestboxItem mChestboxItem;
		public ChestboxInfo mChestboxInfo;
	}

	public class ResOpenChestbox : ResBase
	{
		/// <summary>
		/// A single byte slot number, matching the byte type of ChestboxInfo.mSlotNo.
		/// </summary>
		public byte mEmptySlot;
		public long mItemVersion;
		public List<ItemInfo> mListAddItem = new List<ItemInfo>();
		public List<ItemInfo_Jewel> mListAddItem_Jewel = new List<ItemInfo_Jewel>();
		public List<ItemInfo_Equip> mListAddItem_Equip = new List<ItemInfo_Equip>();
	}

	public class ResCompleteImmediatelyChestbox : ResBase
	{
		public Int32 mRemainRuby;
		public ChestboxInfo mChestboxInfo;
	}

	//------------------------------------------
	public class Res_Chestbox_ViewStatusInfo : ResBase
	{
		public byte mMaxChestBoxSlot;
		public List<ChestboxItem> mChestItemList = new List<ChestboxItem>();
		public List<ChestboxInfo> mAssignChestboxList = new List<ChestboxInfo>();

	}

	public class Res_Chestbox_Assign : ResBase
	{
		public ChestboxItem mChestboxItem;
		public ChestboxInfo mChestboxInfo;
	}

	public class Res_Chestbox_Open : ResBase
	{
		public byte mEmptySlot;
		public long mItemVersion;
		public Int32 mAddGold;
		public Int32 mAddRuby;
		public Int32 mRemainGold;
		public Int32 mRemainRuby;

		public List<ItemInfo> mListAddItem = new List<ItemInfo>();
		public List<ItemInfo_Jewel> mListAddItem_Jewel = new List<ItemInfo_Jewel>();
		public List<ItemInfo_Equip> mListAddItem_Equip = new List<ItemInfo_Equip>();
		public List<int> mNewMask = new List<int>();
	}

	public class Res_Chestbox_CompleteImmediately : ResBase
	{
		public Int32 mRemainRuby;
		public ChestboxInfo mChestboxInfo;
	}


}
