/*
 * Data holder for one message string, null until assigned.
 */
namespace masquerade_netmodule
{
	public class Req_System_Echo
	{
		public string mMessage;		 
		
		public Req_System_Echo()
		{
		}
	} 
}
