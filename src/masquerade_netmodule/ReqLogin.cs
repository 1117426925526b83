/*
 * Holds login id and password strings, both null until assigned.
 */
namespace masquerade_netmodule
{
	public class ReqLogin
	{
		public string mLoginID;		 
		public string mPassword;		 
		
		public ReqLogin()
		{
		}
	} 
}
