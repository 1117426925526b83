/*
 * Holds a long item index and a list of material indexes that starts empty.
 */
using System.Collections.Generic;

namespace masquerade_netmodule
{
	public class Req_Item_Intensify_Equip
	{
		public long mItemIdx;		 
		public List<long> mMaterialItemIdx = new List<long>();		 
		
		public Req_Item_Intensify_Equip()
		{
		}
	} 
}
