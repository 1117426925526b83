namespace masquerade_netmodule
{
	/// <summary>
	/// Carries no fields; only the type distinguishes this request.
	/// </summary>
	public class Req_Event_GetAttendanceInfo
	{
	}
}
