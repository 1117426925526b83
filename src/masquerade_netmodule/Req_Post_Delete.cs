namespace masquerade_netmodule
{
	public class Req_Post_Delete
	{
		/// <summary>
		/// The post index is a long, the same type Req_Post_Read uses.
		/// </summary>
		public long mPostIdx;
	}
}
