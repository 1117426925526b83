/*
 * Holds an int map id and a list of longs that starts empty.
 */
using System.Collections.Generic;

namespace masquerade_netmodule
{
	public class ReqSearchMap
	{
		public int mSearchMapID;		 
		public List<long> friendList = new List<long>();		 
		
		public ReqSearchMap()
		{
		}
	} 
}
