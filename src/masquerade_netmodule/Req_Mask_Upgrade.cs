/*
 * Holds four fields of mixed width: an int, a long, a short and an int.
 */
namespace masquerade_netmodule
{
	public class Req_Mask_Upgrade
	{
		public int mMaskID;		 
		public long mSpriteItemIdx;		 
		public short mUseSpriteItemCount;		 
		public int mUseGold;		 
		
		public Req_Mask_Upgrade()
		{
		}
	} 
}
