/*
 * Holds two long indexes, the item and its material, both zero initially.
 */
namespace masquerade_netmodule
{
	public class ReqItemUpgrade
	{
		public long mItemIdx;		 
		public long mMaterialIdx;		 
		
		public ReqItemUpgrade()
		{
		}
	} 
}
