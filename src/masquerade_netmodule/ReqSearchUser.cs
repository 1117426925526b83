/*
 * Data holder for one search-name string, null until assigned.
 */
namespace masquerade_netmodule
{
	public class ReqSearchUser
	{
		public string mSearchName;		 
		
		public ReqSearchUser()
		{
		}
	} 
}
