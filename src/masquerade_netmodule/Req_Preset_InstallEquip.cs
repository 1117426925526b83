/*
 * Holds byte preset and slot ids plus a long equip index.
 */
namespace masquerade_netmodule
{
	public class Req_Preset_InstallEquip
	{
		public byte mPresetID;		 
		public byte mSlotID;		 
		public long mEquipItemIdx;		 
		
		public Req_Preset_InstallEquip()
		{
		}
	} 
}
