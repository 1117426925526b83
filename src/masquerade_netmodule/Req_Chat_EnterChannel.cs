namespace masquerade_netmodule
{
	public class Req_Chat_EnterChannel
	{
		/// <summary>
		/// The channel ID is a 64-bit long, not an int like most IDs here.
		/// </summary>
		public long mEnterChannelID;
	}
}
