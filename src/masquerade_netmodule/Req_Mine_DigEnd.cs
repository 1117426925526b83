namespace masquerade_netmodule
{
	public class Req_Mine_DigEnd
	{
		/// <summary>
		/// Only the mine index is sent; DigStart also sends a user index.
		/// </summary>
		public long mMineIdx;
	}
}
