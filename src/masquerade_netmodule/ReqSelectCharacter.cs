/*
 * Data holder for one int character id, zero until assigned.
 */
namespace masquerade_netmodule
{
	public class ReqSelectCharacter
	{
		public int mCharID;		 
		
		public ReqSelectCharacter()
		{
		}
	} 
}
