namespace masquerade_netmodule
{
	public class Res_General_GetAppVersion : ResBase
	{
		/// <summary>
		/// The version is carried as a string rather than as a number.
		/// </summary>
		public string mAppVersion;
	}
}
