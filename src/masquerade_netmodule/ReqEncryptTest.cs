/*
 * Data holder for one key string, null until assigned.
 */
namespace masquerade_netmodule
{
	public class ReqEncryptTest
	{
		public string mKey;		 
		
		public ReqEncryptTest()
		{
		}
	} 
}
