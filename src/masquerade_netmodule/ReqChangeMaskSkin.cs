/*
 * Holds an int mask id and a long skin index, both zero initially.
 */
namespace masquerade_netmodule
{
	public class ReqChangeMaskSkin
	{
		public int mMaskID;		 
		public long mSkinIdx;		 
		
		public ReqChangeMaskSkin()
		{
		}
	} 
}
