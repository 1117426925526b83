namespace masquerade_netmodule
{
	public class Req_Mine_PlunderStart
	{
		public long mMineIdx;
		/// <summary>
		/// Holds two separate mine indices, both 64-bit longs.
		/// </summary>
		public long mPlunderMineIdx;
	}
}
