namespace masquerade_netmodule
{
	/// <summary>
	/// Adds no fields; the reply carries only what ResBase holds.
	/// </summary>
	public class Res_General_SetPushSetting : ResBase
	{
	}
}
