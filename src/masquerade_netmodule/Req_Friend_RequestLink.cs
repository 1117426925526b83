/*
 * Data holder for one long user index, zero until assigned.
 */
namespace masquerade_netmodule
{
	public class Req_Friend_RequestLink
	{
		public long mRequestFriendUserIdx;		 
		
		public Req_Friend_RequestLink()
		{
		}
	} 
}
