namespace masquerade_netmodule
{
	public class Req_Mine_DigStart
	{
		public long mMineIdx;
		/// <summary>
		/// Carries both a mine index and a user index, each a 64-bit long.
		/// </summary>
		public long mUserIdx;
	}
}
