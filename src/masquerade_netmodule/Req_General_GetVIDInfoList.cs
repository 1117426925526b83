/*
 * Holds a list of strings, mVIDList, that is created empty at construction.
 */
using System.Collections.Generic;

namespace masquerade_netmodule
{
	public class Req_General_GetVIDInfoList
	{
		public List<string> mVIDList = new List<string>();		 
		
		public Req_General_GetVIDInfoList()
		{
		}
	} 
}
