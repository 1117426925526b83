/*
 * Data holder for one new-name string, null until assigned.
 */
namespace masquerade_netmodule
{
	public class Req_General_ChangeUserName
	{
		public string mUserNewName;		 
		
		public Req_General_ChangeUserName()
		{
		}
	} 
}
