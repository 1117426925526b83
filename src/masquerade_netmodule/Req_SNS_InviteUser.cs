/*
 * Holds a byte type and a list of InvitorInfo entries created empty at construction.
 */
using System.Collections.Generic;

namespace masquerade_netmodule
{
	public class Req_SNS_InviteUser
	{
		public byte mType;		 
		public List<InvitorInfo> mListInvitor = new List<InvitorInfo>();		 
		
		public Req_SNS_InviteUser()
		{
		}
	} 
}
