/*
 * Adds nothing; its only field, mItemVersion, comes from ReqGetItemList.
 */
namespace masquerade_netmodule
{
	public class ReqGetJewelItemList : ReqGetItemList
	{
		
		public ReqGetJewelItemList()
		{
		}
	} 
}
