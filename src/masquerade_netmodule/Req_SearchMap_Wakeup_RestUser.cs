/*
 * Holds a list of long user indexes that is created empty at construction.
 */
using System.Collections.Generic;

namespace masquerade_netmodule
{
	public class Req_SearchMap_Wakeup_RestUser
	{
		public List<long> mWakeupUserList = new List<long>();		 
		
		public Req_SearchMap_Wakeup_RestUser()
		{
		}
	} 
}
