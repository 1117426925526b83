namespace masquerade_netmodule
{
	public class Req_Post_Read
	{
		/// <summary>
		/// A single 64-bit post index, the same shape as Req_Post_Delete.
		/// </summary>
		public long mPostIdx;
	}
}
