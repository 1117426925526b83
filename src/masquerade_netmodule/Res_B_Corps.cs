/*
 * Response payloads for corps-battle requests, each a ResBase subclass with public fields and no
 * behaviour. The reward and end-boss responses share the same three item lists, split by kind into
 * ItemInfo, ItemInfo_Jewel and ItemInfo_Equip. Every list field starts as an empty list, so a
 * newly built response can be iterated without null checks.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace masquerade_netmodule
{
	//공격자가 보상 페이지로 넘어갈 때.
	public class Res_CorpsBattle_RewardGame : ResBase
	{
		public long mCorpBattleIdx;
		public long mItemVersion;
		public int mRemainGold;
		/// <summary>
		/// The same attendee list is also the only field of Res_CorpsBattle_GetJoinUserList.
		/// </summary>
		public List<CorpBattleUser> mlistAttendUser = new List<CorpBattleUser>();
		public List<ItemInfo> mListAddItem = new List<ItemInfo>();
		public List<ItemInfo_Jewel> mListAddItem_Jewel = new List<ItemInfo_Jewel>();
		public List<ItemInfo_Equip> mListAddItem_Equip = new List<ItemInfo_Equip>();
		public List<int> mNewMask = new List<int>();
	}

	public class Res_CorpsBattle_StartBossGame : ResBase
	{
		public string mCorpPlaySessionKey;
		public Int16 mRemainStamina;
		public byte mRemainContinueCnt;
	}
	
	public class Res_CorpsBattle_EndBossGame : ResBase
	{
		public long mCorpBattleIdx;
		public long mItemVersion;
		public Int16 mRemainStamina;
		public int mExp;
		public Int32 mRemainGold;
		public Int32 mRemainRuby;
		public List<NewSkillInfo> mNewSkill = new List<NewSkillInfo>();
		public List<ItemInfo> mListAddItem = new List<ItemInfo>();
		public List<ItemInfo_Jewel> mListAddItem_Jewel = new List<ItemInfo_Jewel>();
		public List<ItemInfo_Equip> mListAddItem_Equip = new List<ItemInfo_Equip>();
		public List<int> mNewMask = new List<int>();
	}

	public class Res_CorpsBattle_GetJoinUserList : ResBase
	{
		public List<CorpBattleUser> mlistAttendUser = new List<CorpBattleUser>();
	}
}
