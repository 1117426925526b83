/*
 * Holds three byte fields followed by an int skill id, all starting at zero.
 */
namespace masquerade_netmodule
{
	public class Req_Preset_InstallSkill
	{
		public byte mPresetID;		 
		public byte mSkillType;		 
		public byte mSlotID;		 
		public int mSkillID;		 
		
		public Req_Preset_InstallSkill()
		{
		}
	} 
}
