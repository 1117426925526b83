using System.Collections.Generic;

namespace masquerade_netmodule
{
	public class Req_Shop_ReceiveEventGachaItem
	{
		public int mBuyItemID;
		/// <summary>
		/// The receive list holds bytes, each 0 to 255, and starts empty.
		/// </summary>
		public List<byte> mRecvItemList = new List<byte>();
	}
}
