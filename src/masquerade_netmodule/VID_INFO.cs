namespace masquerade_netmodule
{
	public class VID_INFO
	{
		public string mVID;
		public string mUserName;
		public int mGold;
		public int mRuby;
	}
}
