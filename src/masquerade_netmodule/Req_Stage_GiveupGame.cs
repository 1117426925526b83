/*
 * Data holder for one int stage id, zero until assigned.
 */
namespace masquerade_netmodule
{
	public class Req_Stage_GiveupGame
	{
		public int mStageID;		 
		
		public Req_Stage_GiveupGame()
		{
		}
	} 
}
