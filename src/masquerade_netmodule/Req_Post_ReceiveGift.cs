using System.Collections.Generic;

namespace masquerade_netmodule
{
	public class Req_Post_ReceiveGift
	{
		/// <summary>
		/// With no initializer, this list is null until assigned, unlike most lists here.
		/// </summary>
		public List<long> mPostListIdx;
	}
}
