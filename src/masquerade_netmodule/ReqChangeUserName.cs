/*
 * Data holder for one new-name string, null until assigned.
 */
namespace masquerade_netmodule
{
	public class ReqChangeUserName
	{
		public string mUserNewName;		 
		
		public ReqChangeUserName()
		{
		}
	} 
}
