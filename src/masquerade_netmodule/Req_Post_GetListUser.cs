namespace masquerade_netmodule
{
	public class Req_Post_GetListUser
	{
		/// <summary>
		/// A byte type field with range 0 to 255, mirroring Req_Post_GetListSystem.
		/// </summary>
		public byte mType;
	}
}
