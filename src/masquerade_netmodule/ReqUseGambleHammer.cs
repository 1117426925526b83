/*
 * Holds a stage id and a list of long material indexes that starts empty.
 */
using System.Collections.Generic;

namespace masquerade_netmodule
{
	public class ReqUseGambleHammer
	{
		public int mStageID;		 
		public List<long> mlistMaterial = new List<long>();		 
		
		public ReqUseGambleHammer()
		{
		}
	} 
}
