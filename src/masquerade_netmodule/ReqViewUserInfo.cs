/*
 * Data holder for one long user index, zero until assigned.
 */
namespace masquerade_netmodule
{
	public class ReqViewUserInfo
	{
		public long mUserIdx;		 
		
		public ReqViewUserInfo()
		{
		}
	} 
}
