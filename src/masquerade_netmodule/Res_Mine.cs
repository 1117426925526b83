/*
 * Response payloads for the mining mode: listing mines, digging (start, status, end) and
 * plundering other players' mines (list, start, end). MineUserInfo and PlunderMineUser describe
 * players, while MineInfo and PlunderMineInfo describe mines. Below the divider, a second set of
 * classes repeats the first with the same fields, with two exceptions: Res_Mine_DigEnd adds
 * mNewMask, and Res_Mine_PlunderStart replaces the defender's character, level, cards, emblems and
 * skills with a plunder index and one OtherUserPresetInfo. Nested single objects are pre-built in
 * the dig and status responses.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace masquerade_netmodule
{
	public class MineUserInfo
	{
		public long mUserIdx;
		public Int32 mUsingCharacterID;
		public Int32 mBadgeID;
		public Int16 mLevel;
		public string mNickname;
	}

	//채굴터 정보.
	public class MineInfo
	{
		public long mMineIdx;
		public Int32 mMineID;
		public Int32 mRemainTime;
		/// <summary>
		/// Stored as a raw byte, while MineType is int-based, so comparing the two needs a cast.
		/// </summary>
		public byte mMineType;
		public Int32 mSearchMapID;
		/// <summary>
		/// Has no initializer, so the defender stays null on any new MineInfo, including the ones
		/// the dig-start responses pre-build.
		/// </summary>
		public MineUserInfo mineDefenserInfo;

		/// <summary>
		/// The same byte as MINE_TYPE: MINE is an empty mine slot ready to be dug, PLUNDER a mine
		/// being plundered; PVP has no MINE_TYPE name and takes the next free value.
		/// </summary>
		public enum MineType
		{
			MINE = (int)MINE_TYPE.EMPTY,
			PLUNDER = (int)MINE_TYPE.PLUNDER,
			/// <summary>
			/// Derived from INFINITY, so PVP's value follows whatever INFINITY is set to. It would
			/// coincide with any MINE_TYPE member placed directly after INFINITY.
			/// </summary>
			PVP = (int)MINE_TYPE.INFINITY + 1,
		}
	}

	//도굴꾼 정보.
	public class PlunderMineUser
	{
		public long mUserIdx;
		public Int32 mUsingCharacterID;
		public Int32 mBadgeID;
		public Int16 mLevel;
		public string mNickname;
		public Int32 mPastTime;
		public Int32 mPlunderRuby;
		public Int32 mPlunderGamemoney;
		public byte mWinLose;	//승패 여부
	}
	
	// 도굴할수 있는 광맥 정보.
	public class PlunderMineInfo
	{
		public long mMineIdx;
		/// <summary>
		/// Typed long here, while MineInfo.mMineID is Int32, so copying between them needs a
		/// narrowing cast.
		/// </summary>
		public long mMineID;

		public long mOwnerUserIdx;
		public Int32 mOwnerCharID;
		public string mOwnerNickname;
		public Int32 mOwnerBadgeID;
		
		public long mDefenseUserIdx;
		public Int32 mDefenseCharID;
		public Int16 mDefenseLevel;
		public string mDefenseNickname;
		public Int32 mDefenseBadgeID;

		public Int32 mPlunderRuby;
		public Int32 mPlunderGold;
	}



	public class ResGetMineList : ResBase
	{
		public List<MineInfo> mlistMineInfo = new List<MineInfo>();
	}

	public class ResDigMineStart : ResBase
	{
		/// <summary>
		/// Pre-built so the nested mine record is non-null on a new instance, though its own
		/// mineDefenserInfo still starts null.
		/// </summary>
		public MineInfo mMineInfo = new MineInfo();
	}

	public class ResDigMineEnd : ResBase
	{
		public long mMineIdx;
		public Int64 mUserIdx;
		public Int32 mRemainRuby;
		public Int32 mRemainGold;
		public List<ItemInfo> mListAddItem = new List<ItemInfo>();
		public List<ItemInfo_Jewel> mListAddItem_Jewel = new List<ItemInfo_Jewel>();
		public List<ItemInfo_Equip> mListAddItem_Equip = new List<ItemInfo_Equip>();
		public long mItemVersion;
	}

	public class ResViewMineStatus : ResBase
	{
		public long mMineIdx;
		public Int32 mMineID;
		public Int32 mRemainTime;
		public Int32 mDiggingRuby;
		public Int32 mDiggingGold;
		public Int32 mAddItemID;
		public Int16 mAddItemCount;
		public MineUserInfo mDefenceUserInfo = new MineUserInfo();
		public List<PlunderMineUser> mlistPlunderMineUser = new List<PlunderMineUser>();
	}

	public class ResGetPlunderMineList : ResBase
	{
		public List<PlunderMineInfo> mlistPlunderMineInfo = new List<PlunderMineInfo>();
	}

	public class ResPlunderMineStart : ResBase
	{
		public string mPlunderSessionKey;
		public Int32 mDefenseCharID;
		public Int16 mDefenseCharLevel;
		public List<ItemInfo_Equip> mListEquip = new List<ItemInfo_Equip>();	//카드
		public List<ItemInfo_Jewel> mListJewel = new List<ItemInfo_Jewel>();	//휘장.
		public List<SkillInfo> mListSkill = new List<SkillInfo>();  //스킬 Data Row Key
		/// <summary>
		/// A single int, unlike the int lists named mNewMask in other responses.
		/// </summary>
		public Int32 mMaskInfo;
	}

	public class ResPlunderMineEnd : ResBase
	{
		public byte mWinLose;						//0:승리. 1:패배
		public Int32 mRemainRuby;
		public Int32 mRemainGold;
	}

	//---------------------------------------------

	public class Res_Mine_GetList : ResBase
	{
		public List<MineInfo> mlistMineInfo = new List<MineInfo>();
	}

	public class Res_Mine_DigStart : ResBase
	{
		public MineInfo mMineInfo = new MineInfo();
	}

	public class Res_Mine_DigEnd : ResBase
	{
		public long mMineIdx;
		public Int64 mUserIdx;
		public Int32 mRemainRuby;
		public Int32 mRemainGold;
		public List<ItemInfo> mListAddItem = new List<ItemInfo>();
		public List<ItemInfo_Jewel> mListAddItem_Jewel = new List<ItemInfo_Jewel>();
		public List<ItemInfo_Equip> mListAddItem_Equip = new List<ItemInfo_Equip>();
		public long mItemVersion;
		public List<int> mNewMask = new List<int>();
	}

	public class Res_Mine_ViewStatusInfo : ResBase
	{
		public long mMineIdx;
		public Int32 mMineID;
		public Int32 mRemainTime;
		public Int32 mDiggingRuby;
		public Int32 mDiggingGold;
		public Int32 mAddItemID;
		public Int16 mAddItemCount;
		public MineUserInfo mDefenceUserInfo = new MineUserInfo();
		public List<PlunderMineUser> mlistPlunderMineUser = new List<PlunderMineUser>();
	}

	public class Res_Mine_GetPlunderList : ResBase
	{
		public List<PlunderMineInfo> mlistPlunderMineInfo = new List<PlunderMineInfo>();
	}

	/// <summary>
	/// Carries the defender as one OtherUserPresetInfo, the same type PVPPresetInfo wraps, in place
	/// of the separate character, level and gear fields of ResPlunderMineStart. That field has no
	/// initializer, so it is null until assigned.
	/// </summary>
	public class Res_Mine_PlunderStart : ResBase
	{
		public long mPlunderIdx;
		public string mPlunderSessionKey;

		// 플레이를 공통으로 수정.
		public OtherUserPresetInfo mDefenseUserInfo;
	}

	public class Res_Mine_PlunderEnd : ResBase
	{
		//Plunder Res
		public byte mWinLose;						//0:승리. 1:패배
		public Int32 mRemainRuby;
		public Int32 mRemainGold;
	}
}
