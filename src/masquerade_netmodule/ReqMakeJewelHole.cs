/*
 * Holds two long indexes, mItemIdx and mMeterialIdx, both zero initially.
 */
namespace masquerade_netmodule
{
	public class ReqMakeJewelHole
	{
		public long mItemIdx;		 
		public long mMeterialIdx;		 
		
		public ReqMakeJewelHole()
		{
		}
	} 
}
