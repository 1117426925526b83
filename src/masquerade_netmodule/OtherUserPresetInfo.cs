using System.Collections.Generic;

namespace masquerade_netmodule
{
	public class OtherUserPresetInfo
	{
		public long mUserIdx;
		public string mUserName;
		public int mCharID;
		public short mLevel;
		public int mMaskID;
		public int mBadgeID;
		/// <summary>
		/// Equip and skill lists start empty, so a newly constructed instance never holds null
		/// lists.
		/// </summary>
		public List<ItemInfo_Equip> mListEquip = new List<ItemInfo_Equip>();
		public List<int> mListSkill = new List<int>();
	}
}
