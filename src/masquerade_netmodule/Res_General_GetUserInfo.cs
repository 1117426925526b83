namespace masquerade_netmodule
{
	public class Res_General_GetUserInfo : ResBase
	{
		public string mName;
		public int mRuby;
		public int mGameMoney;
		public int mActivePCID;
		/// <summary>
		/// VIP level is an int here but a short in Res_General_GetVIPInfo.
		/// </summary>
		public int mVIPLevel;
		public int mPresentCharID;
		public short mPresentPreset;
	}
}
