namespace masquerade_netmodule
{
	public class Req_PVP_StartBattle
	{
		/// <summary>
		/// Only the browsed user's index is sent, as a 64-bit long.
		/// </summary>
		public long mBrowsingUserIdx;
	}
}
