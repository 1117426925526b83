/*
 * Data holder for one int stage id, zero until assigned.
 */
namespace masquerade_netmodule
{
	public class ReqGiveupStage
	{
		public int mStageID;		 
		
		public ReqGiveupStage()
		{
		}
	} 
}
