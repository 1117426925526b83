/*
 * Data holder for one byte value, zero until assigned.
 */
namespace masquerade_netmodule
{
	public class Req_CorpsBattle_Open
	{
		public byte mOpenRank_CorpsBattle;		 
		
		public Req_CorpsBattle_Open()
		{
		}
	} 
}
