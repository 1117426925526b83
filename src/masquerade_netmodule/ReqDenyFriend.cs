/*
 * Data holder for one long user index, zero until assigned.
 */
namespace masquerade_netmodule
{
	public class ReqDenyFriend
	{
		public long mDenyFriendUserIdx;		 
		
		public ReqDenyFriend()
		{
		}
	} 
}
