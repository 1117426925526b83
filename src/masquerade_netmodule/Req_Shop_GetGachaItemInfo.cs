namespace masquerade_netmodule
{
	/// <summary>
	/// Empty body; the request type itself is the entire message.
	/// </summary>
	public class Req_Shop_GetGachaItemInfo
	{
	}
}
