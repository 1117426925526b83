/*
 * Holds an int mask id and a long equip item index.
 */
namespace masquerade_netmodule
{
	public class Req_Mask_InstallEquip
	{
		public int mMaskID;		 
		public long mEquipItemIdx;		 
		
		public Req_Mask_InstallEquip()
		{
		}
	} 
}
