using System.Collections.Generic;

namespace masquerade_netmodule
{
	public class Req_Post_Send
	{
		public string mTitle;
		public string mMessage;
		/// <summary>
		/// The receiver list has no initializer and starts null; receivers are longs.
		/// </summary>
		public List<long> mReceiverUserList;
	}
}
