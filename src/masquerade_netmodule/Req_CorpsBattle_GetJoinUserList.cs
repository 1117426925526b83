/*
 * Data holder for one long mCorpsBattleIdx, zero until assigned.
 */
namespace masquerade_netmodule
{
	public class Req_CorpsBattle_GetJoinUserList
	{
		public long mCorpsBattleIdx;		 
		
		public Req_CorpsBattle_GetJoinUserList()
		{
		}
	} 
}
