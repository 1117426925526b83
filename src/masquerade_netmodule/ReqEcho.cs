/*
 * Data holder for one message string, null until assigned.
 */
namespace masquerade_netmodule
{
	public class ReqEcho
	{
		public string mMessage;		 
		
		public ReqEcho()
		{
		}
	} 
}
