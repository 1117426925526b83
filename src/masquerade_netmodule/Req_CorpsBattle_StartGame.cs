/*
 * Data holder for one long battle index, zero until assigned.
 */
namespace masquerade_netmodule
{
	public class Req_CorpsBattle_StartGame
	{
		public long mCorpBattleIdx;		 
		
		public Req_CorpsBattle_StartGame()
		{
		}
	} 
}
