/*
 * Holds two long item indexes, mEquip_1 and mEquip_2, both zero initially.
 */
namespace masquerade_netmodule
{
	public class Req_Item_ChangeEquipSubAbility
	{
		public long mEquip_1;		 
		public long mEquip_2;		 
		
		public Req_Item_ChangeEquipSubAbility()
		{
		}
	} 
}
