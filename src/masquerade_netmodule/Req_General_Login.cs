/*
 * Holds login id and password strings, both null until assigned.
 */
namespace masquerade_netmodule
{
	public class Req_General_Login
	{
		public string mLoginID;		 
		public string mPassword;		 
		
		public Req_General_Login()
		{
		}
	} 
}
