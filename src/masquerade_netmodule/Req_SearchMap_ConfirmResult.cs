/*
 * Holds a list of long map indexes that is created empty at construction.
 */
using System.Collections.Generic;

namespace masquerade_netmodule
{
	public class Req_SearchMap_ConfirmResult
	{
		public List<long> mConfirmSearchMapList = new List<long>();		 
		
		public Req_SearchMap_ConfirmResult()
		{
		}
	} 
}
