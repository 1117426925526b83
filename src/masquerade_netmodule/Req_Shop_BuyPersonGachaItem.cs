using System.Collections.Generic;

namespace masquerade_netmodule
{
	public class Req_Shop_BuyPersonGachaItem
	{
		public int mPersonGachaID;
		/// <summary>
		/// Slot IDs are shorts, and the list starts empty so several slots fit.
		/// </summary>
		public List<short> mBuySlotID = new List<short>();
	}
}
