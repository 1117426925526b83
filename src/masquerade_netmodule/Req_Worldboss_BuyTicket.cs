namespace masquerade_netmodule
{
	public class Req_Worldboss_BuyTicket
	{
		/// <summary>
		/// The ruby amount is a signed int, and nothing here excludes negatives.
		/// </summary>
		public int mUseRuby;
	}
}
