using System.Collections.Generic;

namespace masquerade_netmodule
{
	public class Res_Item_UseGacha : ResBase
	{
		public int mRemainRuby;
		public int mRemainGold;
		public int mRemainFP;
		public int mRemainTopaz;
		public int mRemainStamina;
		public long mItemVersion;
		/// <summary>
		/// These four lists start empty, so a newly built reply never holds a null list.
		/// </summary>
		public List<ItemInfo> mListAddItem = new List<ItemInfo>();
		public List<ItemInfo_Jewel> mListAddItem_Jewel = new List<ItemInfo_Jewel>();
		public List<ItemInfo_Equip> mListAddItem_Equip = new List<ItemInfo_Equip>();
		public List<int> mNewMask = new List<int>();
	}
}
