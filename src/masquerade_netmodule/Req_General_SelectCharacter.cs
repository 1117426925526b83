/*
 * Data holder for one int character id, zero until assigned.
 */
namespace masquerade_netmodule
{
	public class Req_General_SelectCharacter
	{
		public int mCharID;		 
		
		public Req_General_SelectCharacter()
		{
		}
	} 
}
