/*
 * Data holder for one long battle index, zero until assigned.
 */
namespace masquerade_netmodule
{
	public class ReqStartBossBattle
	{
		public long mCorpBattleIdx;		 
		
		public ReqStartBossBattle()
		{
		}
	} 
}
