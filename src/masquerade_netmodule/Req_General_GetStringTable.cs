/*
 * Data holder for one language string, null until assigned.
 */
namespace masquerade_netmodule
{
	public class Req_General_GetStringTable
	{
		public string mLanguage;		 
		
		public Req_General_GetStringTable()
		{
		}
	} 
}
