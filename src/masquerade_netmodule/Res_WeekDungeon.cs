/*
 * Response payloads for the weekly dungeon: status, and stage start, end and continue. The start
 * and continue responses share the same two continue fields, mRemainContinueCount and
 * mNextContinueNeedRuby.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace masquerade_netmodule
{
	public class Res_WeekDungeon_GetMyInfo : ResBase
	{
		public Int32 mRemainTicket;
		public Int32 mNextOpenRemainTime;
		/// <summary>
		/// A byte, while mPlayedDungeonID below is Int32, so the two are stored in different
		/// widths.
		/// </summary>
		public byte mOpenDungeonType;	//현재 도전 할수 있는 던전 id
		public Int32 mPlayedDungeonID;
	}

	//응답
	public class Res_WeekDungeon_StartStage : ResBase
	{
		public string mPlaySessionKey;
		public Int32 mRemainTicket;
		public byte mRemainContinueCount;
		public Int32 mNextContinueNeedRuby;
	}
	
	//응답
	public class Res_WeekDungeon_EndStage : ResBase
	{
		public Int32 mRemainRuby;
		public Int32 mRemainGold;
		public List<int> mNewMask = new List<int>();
		public List<ItemInfo> mListAddItem = new List<ItemInfo>();
		public List<ItemInfo_Jewel> mListAddItem_Jewel = new List<ItemInfo_Jewel>();
		public List<ItemInfo_Equip> mListAddItem_Equip = new List<ItemInfo_Equip>();
		public long mItemVersion;
	}
	
	//응답
	public class Res_WeekDungeon_ContinueStage : ResBase
	{
		public Int32 mRemainRuby;
		public byte mRemainContinueCount;
		public Int32 mNextContinueNeedRuby;
	}
}
