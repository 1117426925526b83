/*
 * Holds a byte preset id and a PresetInfo that is created at construction.
 */
namespace masquerade_netmodule
{
	public class Req_Preset_SetInfo
	{
		public byte mUsingPresetID;		 
		public PresetInfo mPresetInfo = new PresetInfo();		 
		
		public Req_Preset_SetInfo()
		{
		}
	} 
}
