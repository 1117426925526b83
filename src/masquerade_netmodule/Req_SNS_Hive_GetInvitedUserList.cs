/*
 * Has no fields; its parameterless constructor does nothing.
 */
namespace masquerade_netmodule
{
	public class Req_SNS_Hive_GetInvitedUserList
	{
		
		public Req_SNS_Hive_GetInvitedUserList()
		{
		}
	} 
}
