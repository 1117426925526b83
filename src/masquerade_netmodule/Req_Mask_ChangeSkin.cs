/*
 * Holds an int mask id and a long skin index, both zero initially.
 */
namespace masquerade_netmodule
{
	public class Req_Mask_ChangeSkin
	{
		public int mMaskID;		 
		public long mSkinIdx;		 
		
		public Req_Mask_ChangeSkin()
		{
		}
	} 
}
