/*
 * Holds battle-result values, among them a byte mKillBoss and three int counters, plus a PlayLog
 * list created empty at construction.
 */
using System.Collections.Generic;

namespace masquerade_netmodule
{
	public class Req_CorpsBattle_EndBossGame
	{
		public long mCorpBattleIdx;		 
		public string mCorpPlaySessionKey;		 
		public byte mKillBoss;		 
		public int mClearTime;		 
		public int mComboCount;		 
		public int mKillNPCCount;		 
		public List<PlayLog> mPlayLog = new List<PlayLog>();		 
		
		public Req_CorpsBattle_EndBossGame()
		{
		}
	} 
}
