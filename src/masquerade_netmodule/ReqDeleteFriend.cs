/*
 * Data holder for one long user index, zero until assigned.
 */
namespace masquerade_netmodule
{
	public class ReqDeleteFriend
	{
		public long mDeleteFriendUserIdx;		 
		
		public ReqDeleteFriend()
		{
		}
	} 
}
