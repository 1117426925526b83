/*
 * Holds a long index and a list of long values that starts empty.
 */
using System.Collections.Generic;

namespace masquerade_netmodule
{
	public class ReqConfirmSearchMapResult
	{
		public long mSearchMapIdx;		 
		public List<long> mConfirmFriendList = new List<long>();		 
		
		public ReqConfirmSearchMapResult()
		{
		}
	} 
}
