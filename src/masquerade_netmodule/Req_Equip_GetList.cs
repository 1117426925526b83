namespace masquerade_netmodule
{
	/// <summary>
	/// Carries no fields, so the request type alone identifies the call.
	/// </summary>
	public class Req_Equip_GetList
	{
	}
}
