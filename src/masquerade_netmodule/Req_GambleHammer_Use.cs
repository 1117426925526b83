/*
 * Holds a stage id and a ruby amount, plus a list of GambleMaterial entries that starts empty.
 */
using System.Collections.Generic;

namespace masquerade_netmodule
{
	public class Req_GambleHammer_Use
	{
		public int mStageID;		 
		public int mUseRuby;		 
		public List<GambleMaterial> mlistMaterial = new List<GambleMaterial>();		 
		
		public Req_GambleHammer_Use()
		{
		}
	} 
}
