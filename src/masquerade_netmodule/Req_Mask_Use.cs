/*
 * Data holder for one int mask id, zero until assigned.
 */
namespace masquerade_netmodule
{
	public class Req_Mask_Use
	{
		public int mMaskID;		 
		
		public Req_Mask_Use()
		{
		}
	} 
}
