namespace masquerade_netmodule
{
	public class Req_Mission_GetList
	{
		/// <summary>
		/// Type is a byte, so at most 256 distinct values can be expressed.
		/// </summary>
		public byte mType;
	}
}
