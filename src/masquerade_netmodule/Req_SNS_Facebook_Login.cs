/*
 * Data holder for one id string, null until assigned.
 */
namespace masquerade_netmodule
{
	public class Req_SNS_Facebook_Login
	{
		public string mFacebookID;		 
		
		public Req_SNS_Facebook_Login()
		{
		}
	} 
}
