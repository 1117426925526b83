/*
 * Has no fields; its parameterless constructor does nothing.
 */
namespace masquerade_netmodule
{
	public class Req_Preset_GetInfo
	{
		
		public Req_Preset_GetInfo()
		{
		}
	} 
}
