/*
 * Response payloads for the infinite-tower mode: status, friends' positions, ticket refills paid
 * with gold, and stage start, end and continue. Ticket count and refill-timer fields recur across
 * the status, gold-box and start responses.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace masquerade_netmodule
{
	//응답
	public class Res_InfiniteTop_GetMyInfo : ResBase
	{
		public Int32 mPositionStageID;
		public Int32 mTicketCount;
		public Int32 mRemainTimeAddTicket;//다음 타켓 생기기까지 남은 시간 , 생기면 안주면됨
	}

	public class Infinite_FriendInfo
	{
		public long mUserIdx;
		public Int32 mCharID;
		public string mUserName;
		public Int32 mPositionStageID;
	}

	public class Res_InfiniteTop_GetFriendsInfo : ResBase
	{
		public List<Infinite_FriendInfo> mFriendList = new List<Infinite_FriendInfo>();
	}

	public class Res_InfiniteTop_UseGoldbox : ResBase
	{
		public Int32 mRemainGold;
		public Int32 mRemainTicket;
		public Int32 mRemainTimeAddTicket;
	}

	//응답
	public class Res_InfiniteTop_StartStage : ResBase
	{
		public string mPlaySessionKey;
		public Int32 mRemainTicket;
		public Int32 mRemainTimeAddTicket;
		/// <summary>
		/// Pairs with mNextContinueNeedRuby in Res_InfiniteTop_ContinueStage, which carries the
		/// following value of the same cost.
		/// </summary>
		public Int32 mContinueNeedRuby;
	}

	//응답
	public class Res_InfiniteTop_EndStage : ResBase
	{
		//요청시 패배 했는데 응답이 승리 경우 번들 다운 요청이 필요.
		public Int32 mNextOpenSpotID;
		public Int32 mRemainRuby;
		public Int32 mRemainGold;
		/// <summary>
		/// A byte flag; the existing note defines only the value 1.
		/// </summary>
		public byte mGivePostbox;	//1: 우편함으로 보상이 지급 되었다는 표시
		public long mItemVersion;
		public List<int> mNewMask = new List<int>();
		public List<ItemInfo> mListAddItem = new List<ItemInfo>();
		public List<ItemInfo_Jewel> mListAddItem_Jewel = new List<ItemInfo_Jewel>();
		public List<ItemInfo_Equip> mListAddItem_Equip = new List<ItemInfo_Equip>();
	}

	//응답
	public class Res_InfiniteTop_ContinueStage : ResBase
	{
		public Int32 mRemainRuby;
		public Int32 mNextContinueNeedRuby;
	}
}
