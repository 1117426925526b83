/*
 * Data holder for one long battle index, zero until assigned.
 */
namespace masquerade_netmodule
{
	public class ReqStartCorpBattle
	{
		public long mCorpBattleIdx;		 
		
		public ReqStartCorpBattle()
		{
		}
	} 
}
