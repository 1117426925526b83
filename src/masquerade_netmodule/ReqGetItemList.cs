/*
 * Holds one long mItemVersion, inherited by ReqGetEquipItemList and ReqGetJewelItemList.
 */
namespace masquerade_netmodule
{
	public class ReqGetItemList
	{
		public long mItemVersion;		 
		
		public ReqGetItemList()
		{
		}
	} 
}
