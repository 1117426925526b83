using System.Collections.Generic;

namespace masquerade_netmodule
{
	/// <summary>
	/// Most flags here are single bytes and most counts are ints; mFriendVersion alone is a 64-bit
	/// long.
	/// </summary>
	public class Res_General_GetCityInfo : ResBase
	{
		public byte mCorpsBattleExist;
		public int mNonReadPostCnt;
		public int mSearchQuestCnt;
		public byte mExistUserInBar;
		public byte mExistWanderShop;
		public int mMonthlyRemainTime;
		public int mAttendanceRemainTime;
		public byte mOpenChestCompleteCnt;
		public byte mMineCount;
		public int mSearchMapCompleteCount;
		public long mFriendVersion;
		public int mMissionRewardCount;
		public int mAchievementRewardCount;
		public byte mExistEventGacha;
		public int mSpecialPopupshopID;
		public byte mGrowthPack;
		public byte mMonthlySpecialPack;
		public byte mAndroidStarWatch;
		public byte miOSStarWatch;
		public int mRewardClearStar;
		public int mTotalClearStarPoint;
		/// <summary>
		/// The shop ID and buff lists both start empty, never null when constructed.
		/// </summary>
		public List<int> mListShopID = new List<int>();
		public int mSearchMapStatus;
		public byte mWorldbossStatus;
		public int mRemainWorldbossTime;
		public int mWorldBossID;
		public List<BuffEvent_Simple> mListBuff = new List<BuffEvent_Simple>();
	}
}
