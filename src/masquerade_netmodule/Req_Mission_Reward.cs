using System.Collections.Generic;

namespace masquerade_netmodule
{
	public class Req_Mission_Reward
	{
		/// <summary>
		/// Several mission IDs fit in one request; the list starts empty, not null.
		/// </summary>
		public List<int> mListMissionID = new List<int>();
	}
}
