/*
 * Has no fields; its parameterless constructor does nothing.
 */
namespace masquerade_netmodule
{
	public class Req_SNS_Facebook_GetInviteInfo
	{
		
		public Req_SNS_Facebook_GetInviteInfo()
		{
		}
	} 
}
