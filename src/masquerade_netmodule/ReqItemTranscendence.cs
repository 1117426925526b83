/*
 * Holds two long indexes, the item and its material, both zero initially.
 */
namespace masquerade_netmodule
{
	public class ReqItemTranscendence
	{
		public long mItemIdx;		 
		public long mMaterialIdx;		 
		
		public ReqItemTranscendence()
		{
		}
	} 
}
