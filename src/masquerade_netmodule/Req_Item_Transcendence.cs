/*
 * Holds two long indexes, the item and its material, both zero initially.
 */
namespace masquerade_netmodule
{
	public class Req_Item_Transcendence
	{
		public long mItemIdx;		 
		public long mMaterialIdx;		 
		
		public Req_Item_Transcendence()
		{
		}
	} 
}
