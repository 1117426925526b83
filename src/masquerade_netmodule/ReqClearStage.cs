/*
 * Holds a stage id plus a quest list and a gained-item list, both created empty.
 */
using System.Collections.Generic;

namespace masquerade_netmodule
{
	public class ReqClearStage
	{
		public int mStageID;		 
		public List<int> mListQuest = new List<int>();		 
		public List<DropItemInfo> mListGainItem = new List<DropItemInfo>();		 
		
		public ReqClearStage()
		{
		}
	} 
}
