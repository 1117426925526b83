namespace masquerade_netmodule
{
	public class Req_Mine_ViewStatusInfo
	{
		/// <summary>
		/// Same single-long shape as Req_Mine_DigEnd and Req_Mine_GetPlunderList.
		/// </summary>
		public long mMineIdx;
	}
}
