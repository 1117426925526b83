/*
 * Holds two long indexes, mItemIdx and mMeterialIdx, both zero initially.
 */
namespace masquerade_netmodule
{
	public class Req_Item_MakeJewelHole
	{
		public long mItemIdx;		 
		public long mMeterialIdx;		 
		
		public Req_Item_MakeJewelHole()
		{
		}
	} 
}
