/*
 * Holds three ints: spot id, stage id and quest id.
 */
namespace masquerade_netmodule
{
	public class Req_Stage_StartGame
	{
		public int mSpotID;		 
		public int mStageID;		 
		public int mQuestID;		 
		
		public Req_Stage_StartGame()
		{
		}
	} 
}
