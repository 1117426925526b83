/*
 * Data holder for one int badge id, zero until assigned.
 */
namespace masquerade_netmodule
{
	public class Req_General_SetBadgeID
	{
		public int mBadgeID;		 
		
		public Req_General_SetBadgeID()
		{
		}
	} 
}
