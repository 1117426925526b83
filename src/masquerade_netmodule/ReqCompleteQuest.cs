/*
 * Data holder for one int quest id, zero until assigned.
 */
namespace masquerade_netmodule
{
	public class ReqCompleteQuest
	{
		public int mQuestID;		 
		
		public ReqCompleteQuest()
		{
		}
	} 
}
