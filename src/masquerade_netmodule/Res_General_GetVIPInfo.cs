namespace masquerade_netmodule
{
	public class Res_General_GetVIPInfo : ResBase
	{
		/// <summary>
		/// Level is a short, while the experience value is a 32-bit int.
		/// </summary>
		public short mVIPLevel;
		public int mVIPExp;
	}
}
