/*
 * Data holder for one int quest id, zero until assigned.
 */
namespace masquerade_netmodule
{
	public class ReqAcceptQuest
	{
		public int mQuestID;		 
		
		public ReqAcceptQuest()
		{
		}
	} 
}
