/*
 * Adds nothing; its only field, mItemVersion, comes from ReqGetItemList.
 */
namespace masquerade_netmodule
{
	public class ReqGetEquipItemList : ReqGetItemList
	{
		
		public ReqGetEquipItemList()
		{
		}
	} 
}
