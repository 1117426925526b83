/*
 * Data holder for one long item index, zero until assigned.
 */
namespace masquerade_netmodule
{
	public class Req_Item_UpgradeStarJewel
	{
		public long mItemIdx;		 
		
		public Req_Item_UpgradeStarJewel()
		{
		}
	} 
}
