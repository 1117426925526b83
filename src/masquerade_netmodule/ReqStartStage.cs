/*
 * Holds three ints: spot id, stage id and quest id.
 */
namespace masquerade_netmodule
{
	public class ReqStartStage
	{
		public int mSpotID;		 
		public int mStageID;		 
		public int mQuestID;		 
		
		public ReqStartStage()
		{
		}
	} 
}
