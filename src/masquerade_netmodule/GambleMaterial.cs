/*
 * Data holder for one long item index and a short count, both zero initially.
 */
namespace masquerade_netmodule
{
	public class GambleMaterial
	{
		public long mItemIdx;		 
		public short mItemCnt;		 
		
		public GambleMaterial()
		{
		}
	} 
}
