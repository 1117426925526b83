/*
 * Holds a long equip index and an int list that starts empty.
 */
using System.Collections.Generic;

namespace masquerade_netmodule
{
	public class ReqResetEquipSubAbility
	{
		public long mEquipIdx;		 
		public List<int> mHoldSubAbility = new List<int>();		 
		
		public ReqResetEquipSubAbility()
		{
		}
	} 
}
