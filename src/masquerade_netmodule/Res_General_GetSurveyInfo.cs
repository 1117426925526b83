namespace masquerade_netmodule
{
	public class Res_General_GetSurveyInfo : ResBase
	{
		/// <summary>
		/// Existence is signalled by a byte rather than a bool.
		/// </summary>
		public byte mExist;
	}
}
