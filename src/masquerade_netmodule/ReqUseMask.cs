/*
 * Data holder for one int mask id, zero until assigned.
 */
namespace masquerade_netmodule
{
	public class ReqUseMask
	{
		public int mMaskID;		 
		
		public ReqUseMask()
		{
		}
	} 
}
