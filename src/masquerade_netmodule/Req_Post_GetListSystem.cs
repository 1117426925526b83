namespace masquerade_netmodule
{
	public class Req_Post_GetListSystem
	{
		/// <summary>
		/// Same byte type field as Req_Post_GetListUser, with no range check beyond 0 to 255.
		/// </summary>
		public byte mType;
	}
}
