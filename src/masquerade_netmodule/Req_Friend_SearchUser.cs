/*
 * Data holder for one search-name string, null until assigned.
 */
namespace masquerade_netmodule
{
	public class Req_Friend_SearchUser
	{
		public string mSearchName;		 
		
		public Req_Friend_SearchUser()
		{
		}
	} 
}
