using System.Collections.Generic;

namespace masquerade_netmodule
{
	public class Res_Item_GetList_Jewel : ResBase
	{
		public long mItemVersion;
		/// <summary>
		/// Starts empty, so a newly built reply never holds a null list.
		/// </summary>
		public List<ItemInfo_Jewel> mItemList = new List<ItemInfo_Jewel>();
	}
}
