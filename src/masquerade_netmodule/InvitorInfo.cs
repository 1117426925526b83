/*
 * Data holder for two strings, mVID and mUID, both null until assigned.
 */
namespace masquerade_netmodule
{
	public class InvitorInfo
	{
		public string mVID;		 
		public string mUID;		 
		
		public InvitorInfo()
		{
		}
	} 
}
