/*
 * Holds a list of SearchMap_Dispatch entries that is created empty at construction.
 */
using System.Collections.Generic;

namespace masquerade_netmodule
{
	public class Req_SearchMap_Dispatch
	{
		public List<SearchMap_Dispatch> mSearchMapList = new List<SearchMap_Dispatch>();		 
		
		public Req_SearchMap_Dispatch()
		{
		}
	} 
}
