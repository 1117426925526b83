/*
 * Has no fields; its parameterless constructor does nothing.
 */
namespace masquerade_netmodule
{
	public class Req_General_GetCityInfo
	{
		
		public Req_General_GetCityInfo()
		{
		}
	} 
}
