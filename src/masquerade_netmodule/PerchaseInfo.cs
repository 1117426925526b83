namespace masquerade_netmodule
{
	public class PerchaseInfo
	{
		public string mPID;
		public int mQuantity;
		public string mReceipt;
		public string mMarket;
		public string mAppID;
		public string mAppVersion;
		public string mDevice;
		public string mOSVersion;
		public string mCountry;
		public string mLanguage;
		public string mMac;
		public string mMdn;
		public string mAndroidID;
		public string mUdid;
		public string mSignature;
		public string mCurrency;
		/// <summary>
		/// Price is a float, so it stores binary fractions rather than exact decimal amounts.
		/// </summary>
		public float mPrice;
	}
}
