/*
 * Data holder for one int stage id, zero until assigned.
 */
namespace masquerade_netmodule
{
	public class ReqRevivalCharacter
	{
		public int mStageID;		 
		
		public ReqRevivalCharacter()
		{
		}
	} 
}
