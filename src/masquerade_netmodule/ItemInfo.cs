namespace masquerade_netmodule
{
	/// <summary>
	/// Handlers read mIdx as a long, mID as an int and mCnt as a short.
	/// </summary>
	public class ItemInfo
	{
		public long mIdx;
		public int mID;
		public short mCnt;
	}
}
