namespace masquerade_netmodule
{
	public class Res_General_GetMoneyInfo : ResBase
	{
		/// <summary>
		/// All five currencies are 32-bit ints, so each caps near 2.1 billion.
		/// </summary>
		public int mGameMoney;
		public int mRuby;
		public int mFriendPoint;
		public int mTopaz;
		public int mGachaTicket;
	}
}
