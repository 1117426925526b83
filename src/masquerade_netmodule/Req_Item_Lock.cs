/*
 * Holds a long item index and a byte lock value, both zero initially.
 */
namespace masquerade_netmodule
{
	public class Req_Item_Lock
	{
		public long mItemIdx;		 
		public byte mLock;		 
		
		public Req_Item_Lock()
		{
		}
	} 
}
