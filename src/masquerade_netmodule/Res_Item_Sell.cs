using System.Collections.Generic;

namespace masquerade_netmodule
{
	public class Res_Item_Sell : ResBase
	{
		public int mGameMoney;
		public long mItemVersion;
		/// <summary>
		/// Starts empty, so a newly built reply never holds a null list.
		/// </summary>
		public List<SellItem> mListChangeItem = new List<SellItem>();
	}
}
