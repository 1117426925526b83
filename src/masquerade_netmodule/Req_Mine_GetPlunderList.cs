namespace masquerade_netmodule
{
	public class Req_Mine_GetPlunderList
	{
		/// <summary>
		/// The mine index is a long, matching the other Req_Mine requests.
		/// </summary>
		public long mMineIdx;
	}
}
