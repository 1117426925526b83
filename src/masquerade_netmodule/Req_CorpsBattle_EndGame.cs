/*
 * Holds a battle index, a session key and three int counters, plus a PlayLog list created empty at
 * construction.
 */
using System.Collections.Generic;

namespace masquerade_netmodule
{
	public class Req_CorpsBattle_EndGame
	{
		public long mCorpBattleIdx;		 
		public string mCorpPlaySessionKey;		 
		public int mDefeatNPCCount;		 
		public int mClearTime;		 
		public int mComboCount;		 
		public List<PlayLog> mPlayLog = new List<PlayLog>();		 
		
		public Req_CorpsBattle_EndGame()
		{
		}
	} 
}
