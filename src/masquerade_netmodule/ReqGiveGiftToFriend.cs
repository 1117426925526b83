/*
 * Data holder for one long user index, zero until assigned.
 */
namespace masquerade_netmodule
{
	public class ReqGiveGiftToFriend
	{
		public long mGiveGiftUserIdx;		 
		
		public ReqGiveGiftToFriend()
		{
		}
	} 
}
