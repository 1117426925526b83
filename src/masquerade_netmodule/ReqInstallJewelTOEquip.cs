/*
 * Holds three long indexes: equip, new jewel and old jewel.
 */
namespace masquerade_netmodule
{
	public class ReqInstallJewelTOEquip
	{
		public long mEquipIdx;		 
		public long mJewelIdx;		 
		public long mOldJewelIdx;		 
		
		public ReqInstallJewelTOEquip()
		{
		}
	} 
}
