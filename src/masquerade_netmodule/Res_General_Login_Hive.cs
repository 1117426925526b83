namespace masquerade_netmodule
{
	public class Res_General_Login_Hive : ResBase
	{
		/// <summary>
		/// The new account flag is a byte rather than a bool.
		/// </summary>
		public byte mNewAccount;
	}
}
