/*
 * Data holder for one long user index, zero until assigned.
 */
namespace masquerade_netmodule
{
	public class ReqAcceptFriend
	{
		public long mAcceptFriendUserIdx;		 
		
		public ReqAcceptFriend()
		{
		}
	} 
}
