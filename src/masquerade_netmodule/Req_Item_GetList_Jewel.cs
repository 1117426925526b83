/*
 * Standalone holder of one long mItemVersion, not derived from ReqGetItemList.
 */
namespace masquerade_netmodule
{
	public class Req_Item_GetList_Jewel
	{
		public long mItemVersion;		 
		
		public Req_Item_GetList_Jewel()
		{
		}
	} 
}
