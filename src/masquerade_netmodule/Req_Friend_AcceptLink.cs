/*
 * Data holder for one long user index, zero until assigned.
 */
namespace masquerade_netmodule
{
	public class Req_Friend_AcceptLink
	{
		public long mAcceptFriendUserIdx;		 
		
		public Req_Friend_AcceptLink()
		{
		}
	} 
}
