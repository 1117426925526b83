/*
 * Data holder for one long user index, zero until assigned.
 */
namespace masquerade_netmodule
{
	public class Req_Friend_DeleteLink
	{
		public long mDeleteFriendUserIdx;		 
		
		public Req_Friend_DeleteLink()
		{
		}
	} 
}
