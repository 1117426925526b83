/*
 * Holds a byte preset id and an int mask id.
 */
namespace masquerade_netmodule
{
	public class Req_Preset_InstallMask
	{
		public byte mPresetID;		 
		public int mMaskID;		 
		
		public Req_Preset_InstallMask()
		{
		}
	} 
}
