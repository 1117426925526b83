/*
 * Holds a long battle index, a session-key string and an int defeat count.
 */
namespace masquerade_netmodule
{
	public class ReqEndCorpBattle
	{
		public long mCorpBattleIdx;		 
		public string mCorpPlaySessionKey;		 
		public int mDefeatNPCCount;		 
		
		public ReqEndCorpBattle()
		{
		}
	} 
}
