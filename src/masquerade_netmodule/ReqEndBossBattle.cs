/*
 * Holds a long battle index, a session-key string and a byte mKillBoss.
 */
namespace masquerade_netmodule
{
	public class ReqEndBossBattle
	{
		public long mCorpBattleIdx;		 
		public string mCorpPlaySessionKey;		 
		public byte mKillBoss;		 
		
		public ReqEndBossBattle()
		{
		}
	} 
}
