/*
 * Holds a long item index and a byte lock value, both zero initially.
 */
namespace masquerade_netmodule
{
	public class ReqLockItem
	{
		public long mItemIdx;		 
		public byte mLock;		 
		
		public ReqLockItem()
		{
		}
	} 
}
