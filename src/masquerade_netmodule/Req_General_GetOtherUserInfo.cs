/*
 * Data holder for one long user index, zero until assigned.
 */
namespace masquerade_netmodule
{
	public class Req_General_GetOtherUserInfo
	{
		public long mUserIdx;		 
		
		public Req_General_GetOtherUserInfo()
		{
		}
	} 
}
