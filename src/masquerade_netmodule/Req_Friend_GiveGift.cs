/*
 * Holds a list of long user indexes that is created empty at construction.
 */
using System.Collections.Generic;

namespace masquerade_netmodule
{
	public class Req_Friend_GiveGift
	{
		public List<long> mGiveGiftUserList = new List<long>();		 
		
		public Req_Friend_GiveGift()
		{
		}
	} 
}
