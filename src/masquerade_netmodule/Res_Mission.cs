/*
 * Response payloads for missions: the mission list with reset countdowns, the IDs found complete,
 * and the reward claim with updated balances and granted items.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace masquerade_netmodule
{
	public class Mission_Info
	{
		public Int32 mMissionID;
		public Int32 mPoint;	//현재점수
		public byte mReward;	//보상 지급 상태 : 미지급(0), 지급(1)
	}


	public class Res_Mission_GetList : ResBase
	{
		public Int32 mRemainDailyReset;
		public Int32 mRemainWeeklyReset;
		public Int32 mRemainMonthlyReset;
		public List<Mission_Info> mMissionList = new List<Mission_Info>();
	}


	public class Res_Mission_CheckComplete : ResBase
	{
		//mission id list
		public List<Int32> mCompleteMissionList = new List<Int32>();
	}


	public class Res_Mission_Reward : ResBase
	{
		//새로 완료 된 미션은?
		public List<Int32> mListMissionID = new List<int>();	

		public Int32 mRemainGold;
		public Int32 mRemainRuby;
		public Int16 mVIPLevel;
		public Int32 mChangeVIPExp;
		public Int16 mRemainStamina;
		public Int32 mRemainTopaz;    // 자유민 이상만
		//보상
		public List<ItemInfo> mListAddItem = new List<ItemInfo>();
		public List<ItemInfo_Jewel> mListAddItem_Jewel = new List<ItemInfo_Jewel>();
		public List<ItemInfo_Equip> mListAddItem_Equip = new List<ItemInfo_Equip>();
		/// <summary>
		/// Gacha_Result, declared with the shop responses, carries an item type, ID, count and fix
		/// type for each draw.
		/// </summary>
		public List<Gacha_Result> mListGacha_Result = new List<Gacha_Result>();
		public List<int> mNewMask = new List<int>();
		public long mItemVersion;
	}
}
