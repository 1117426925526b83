namespace masquerade_netmodule
{
	/// <summary>
	/// Carries no fields; only the request type is meaningful.
	/// </summary>
	public class Req_Worldboss_GetInfo
	{
	}
}
