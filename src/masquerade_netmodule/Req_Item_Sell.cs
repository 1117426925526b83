/*
 * Holds a list of SellItem entries that is created empty at construction.
 */
using System.Collections.Generic;

namespace masquerade_netmodule
{
	public class Req_Item_Sell
	{
		public List<SellItem> mSellItem = new List<SellItem>();		 
		
		public Req_Item_Sell()
		{
		}
	} 
}
