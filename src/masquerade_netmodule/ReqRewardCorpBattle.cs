/*
 * Data holder for one long battle index, zero until assigned.
 */
namespace masquerade_netmodule
{
	public class ReqRewardCorpBattle
	{
		public long mCorpBattleIdx;		 
		
		public ReqRewardCorpBattle()
		{
		}
	} 
}
