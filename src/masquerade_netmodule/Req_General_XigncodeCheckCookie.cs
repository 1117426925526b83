/*
 * Data holder for one cookie string, null until assigned.
 */
namespace masquerade_netmodule
{
	public class Req_General_XigncodeCheckCookie
	{
		public string mCookie;		 
		
		public Req_General_XigncodeCheckCookie()
		{
		}
	} 
}
