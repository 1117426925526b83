/*
 * Holds two long indexes, the equip item and the jewel item.
 */
namespace masquerade_netmodule
{
	public class Req_Item_UninstallJewelFromEquip
	{
		public long mEquipItemIdx;		 
		public long mJewelItemIdx;		 
		
		public Req_Item_UninstallJewelFromEquip()
		{
		}
	} 
}
