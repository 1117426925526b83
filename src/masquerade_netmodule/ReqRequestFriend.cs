/*
 * Data holder for one long user index, zero until assigned.
 */
namespace masquerade_netmodule
{
	public class ReqRequestFriend
	{
		public long mRequestFriendUserIdx;		 
		
		public ReqRequestFriend()
		{
		}
	} 
}
