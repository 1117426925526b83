/*
 * Data holder for one int quest id, zero until assigned.
 */
namespace masquerade_netmodule
{
	public class Req_Quest_Reward
	{
		public int mQuestID;		 
		
		public Req_Quest_Reward()
		{
		}
	} 
}
