/*
 * Holds a long item index, an int gacha id and a short mUseGacha.
 */
namespace masquerade_netmodule
{
	public class Req_Item_UseGacha
	{
		public long mGachaItemIdx;		 
		public int mGachaID;		 
		public short mUseGacha;		 
		
		public Req_Item_UseGacha()
		{
		}
	} 
}
