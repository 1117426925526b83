/*
 * Holds stage-result counters and a byte mComboClear, plus three lists created empty at
 * construction: quest ids, gained DropItemInfo entries and PlayLog entries.
 */
using System.Collections.Generic;

namespace masquerade_netmodule
{
	public class Req_Stage_EndGame
	{
		public int mStageID;		 
		public int mClearTime;		 
		public int mComboCount;		 
		public int mKillNPCCount;		 
		public byte mComboClear;		 
		public List<int> mListQuest = new List<int>();		 
		public List<DropItemInfo> mListGainItem = new List<DropItemInfo>();		 
		public List<PlayLog> mPlayLog = new List<PlayLog>();		 
		
		public Req_Stage_EndGame()
		{
		}
	} 
}
