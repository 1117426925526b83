/*
 * Holds three long indexes: equip, new jewel and old jewel.
 */
namespace masquerade_netmodule
{
	public class Req_Item_InstallJewelTOEquip
	{
		public long mEquipIdx;		 
		public long mJewelIdx;		 
		public long mOldJewelIdx;		 
		
		public Req_Item_InstallJewelTOEquip()
		{
		}
	} 
}
