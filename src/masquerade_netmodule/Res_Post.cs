/*
 * Response payloads for the mailbox: unread counts by category, system and user post lists,
 * reading, deleting, sending, and claiming gifts. Post_SystemGift extends Post_Info, so a
 * system-gift entry carries all the common post fields plus the gift's type, item, amount,
 * mTakeItem and title string ID.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace masquerade_netmodule
{
	//우편 정보
	public class Post_Info
	{
		public long mPostIdx;
		public long mUserIdx;
		public Int32 mCharID;
		public Int32 mBadgeID;
		public string mTitle;
		public byte mIsMessage;
		/// <summary>
		/// A long, unlike the Int32 remaining-time fields elsewhere in this module.
		/// </summary>
		public long mRemainExpireTime;
		public byte mReadPost;
		public byte mType;
		/// <summary>
		/// The only field here with a non-null default, so a post whose name is never set yields an
		/// empty string rather than null.
		/// </summary>
		public string mUserName = string.Empty;
	}

	//시스템 선물 우편
	public class Post_SystemGift : Post_Info
	{
		public byte mNoticeType;
		public byte mGiftType;
		public Int32 mItemIndex;
		public Int32 mAmount;
		public byte mTakeItem;
		public Int32 mTitleStringID;
	}

	//응답.
	public class Res_Post_GetNonreadCount : ResBase
	{
		public Int32 mSystemGift;
		public Int32 mSystemFriendPoint;
		public Int32 mSystemGacha;
		public Int32 mRecvPost;
	}

	//응답
	public class Res_Post_GetListSystem : ResBase
	{
		public List<Post_SystemGift> mListPost = new List<Post_SystemGift>();
	}

	//응답.
	public class Res_Post_GetListUser : ResBase
	{
		public List<Post_Info> mListPost = new List<Post_Info>();
	}

	//응답.
	public class Res_Post_Read : ResBase
	{
		public string mMessage;
	}

	//응답.
	public class Res_Post_Delete : ResBase
	{
		public long mDeletePostIdx;
	}

	//응답.
	public class Res_Post_Send : ResBase
	{
		/// <summary>
		/// A list, so one send response can return several post indexes.
		/// </summary>
		public List<long> mSendPostList = new List<long>();
	}

	//----------------------------------------------------------

	//응답.
	public class Res_Post_ReceiveGift : ResBase
	{
		public Int32 mRemainGold;
		public Int32 mRemainRuby;
		public Int32 mRemainFP;
		public Int32 mRemainTopaz;
		public Int32 mRemainStamina;
		public List<Gacha_Result> mListGacha_Result = new List<Gacha_Result>();
		public List<ItemInfo> mListAddItem = new List<ItemInfo>();
		public List<ItemInfo_Jewel> mListAddItem_Jewel = new List<ItemInfo_Jewel>();
		public List<ItemInfo_Equip> mListAddItem_Equip = new List<ItemInfo_Equip>();
		public long mItemVersion;
		public List<int> mNewMask = new List<int>();
	}
}
