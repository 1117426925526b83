/*
 * Holds a long equip index and a list of ints that is created empty at construction.
 */
using System.Collections.Generic;

namespace masquerade_netmodule
{
	public class Req_Item_ResetEquipSubAbility
	{
		public long mEquipIdx;		 
		public List<int> mHoldSubAbility = new List<int>();		 
		
		public Req_Item_ResetEquipSubAbility()
		{
		}
	} 
}
