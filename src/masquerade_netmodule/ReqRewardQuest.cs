/*
 * Data holder for one int quest id, zero until assigned.
 */
namespace masquerade_netmodule
{
	public class ReqRewardQuest
	{
		public int mQuestID;		 
		
		public ReqRewardQuest()
		{
		}
	} 
}
