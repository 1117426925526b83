/*
 * Response payloads for PVP: season and friend rankings built from RankingInfo rows, battle start
 * and end, opponent browsing and rebrowsing, reward confirmation, player status, ticket reset and
 * group change. Opponents arrive as PVPPresetInfo, which wraps an OtherUserPresetInfo together
 * with a ranking and a point total.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace masquerade_netmodule
{
	public class RankingInfo
	{
		public long mUserIdx;		//유저고유인덱스
		public Int32 mCharID;
		public Int32 mBadgeID;
		public string mNickname;
		public Int32 mRanking;		//랭킹, 2000 ~ 5000
		public Int32 mPVPPoint;
		public Int32 mUsingMaskID;    // 랭킹유저가 사용중인 가면
		public Int32 mRankingMove;		//어제 랭킹에서 빼고 더하기.
	}

	public class Res_PVP_GetSeasonRanking : ResBase
	{
		//받아옴.
		public Int32 mGroupID;		//최소,최대 랭킹 정보
		public long mUserIdx;
		public Int32 mRanking;
		public Int32 mPVPPoint;
		public Int32 mRankingMove;		//어제 랭킹에서 빼고 더하기.
		public Int32 mGroupTotalUserCount;		//자기가 속한 그룹의 유저 수.
		public List<RankingInfo> mListRank = new List<RankingInfo>();	//이전사람들의 상세 정보.
	}


	public class Res_PVP_GetFriendRanking : ResBase
	{
		public List<RankingInfo> mListRank = new List<RankingInfo>();
	}

	public class Res_PVP_StartBattle : ResBase
	{
		public string mPVPSessionKey;
	}

	//승패 결과에 따른 랭킹 포인트
	public class Res_PVP_EndBattle : ResBase
	{
		public byte mWinLose;						//0:승리. 1:패배
		public Int32 mTotalPVPpoint;		//총 포인트 : point+Win+Event
		public Int32 mAddPVPPoint;		//승패에 따른 point.
		public Int32 mAddRowWinPoint;	//승패에 따른 point.
		public Int32 mAddEventPoint;
		public Int32 mJoinCount;
	}

	public class PVP_RewardItem
	{
		public Int32 mRewardItemID;
		public Int16 mRewardItemCount;
	}


	public class Res_PVP_ConfirmReward : ResBase
	{
		public byte mExistReward;	//어제 보상을 받았는지 여부.
		public Int32 mGroupID;
		public Int32 mPoint;
		public Int32 mSeasonRanking;
	}

	public class PVPPresetInfo
	{
		public Int32 mPVPRanking;
		/// <summary>
		/// Pre-built so the opponent record is non-null on a new PVPPresetInfo. The mPVPUserInfo
		/// fields that hold a PVPPresetInfo in the browsing responses have no initializer and start
		/// null.
		/// </summary>
		public OtherUserPresetInfo mPVPUserInfo = new OtherUserPresetInfo();
		public Int32 mPVPPoint;
	}

	public class Res_PVP_BrowsingUser : ResBase
	{
		public Int32 mTicketCount;
		public Int32 mRemainTicketUpTime;
		/// <summary>
		/// The same byte is named mPVPBot in Res_PVP_RebrowsingUser.
		/// </summary>
		public byte mBot;
		public Int32 mPVPRanking;
		public PVPPresetInfo mPVPUserInfo;
		public Int32 mPlusEvent_Factor;
		/// <summary>
		/// A float, unlike the Int32 mPlusEvent_Factor beside it, so the two factors are carried in
		/// different numeric types.
		/// </summary>
		public float mMultiplyEvent_Factor;
		/// <summary>
		/// The only field in this file with a non-default initializer: a new instance reports 1000
		/// points until the value is overwritten.
		/// </summary>
		public Int32 mPVPPoint = 1000;
	}

	public class Res_PVP_RebrowsingUser : ResBase
	{
		public Int32 mRemainRuby;
		public Int32 mRebrowsingNeedRuby;
		public byte mRemainFreeRebrowsingCount;
		public byte mPVPBot;
		public PVPPresetInfo mPVPUserInfo;
		public Int32 mPlusEvent_Factor;
		public float mMultiplyEvent_Factor;
	}


	public class Res_PVP_GetUserInfo : ResBase
	{
		public Int32 mTicketCount;
		public Int32 mRemainTicketUpTime;
		public Int32 mJoinCount;
		public byte mIsJoinReward;
		public Int32 mRemainResetTimeJoinReward;
		public Int32 mRemainSeasonTime;
		public byte mTakeRewardItem;
		public byte mIsFirstPlay;
	}

	public class Res_PVP_ResetTicket : ResBase
	{
		public Int32 mRemainRuby;
		public byte mMaxBrowsingCount;
		public byte mRemainBrowsingCount;
		public byte mRemainResetTicketcount;
	}

	public class Res_PVP_ChangeGroup : ResBase
	{
		public Int32 mRemainRuby;
		public Int32 mGroupID;
	}
}
