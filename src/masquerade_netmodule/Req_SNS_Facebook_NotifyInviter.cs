/*
 * Data holder for one id string, null until assigned.
 */
namespace masquerade_netmodule
{
	public class Req_SNS_Facebook_NotifyInviter
	{
		public string mInviterFacebookID;		 
		
		public Req_SNS_Facebook_NotifyInviter()
		{
		}
	} 
}
