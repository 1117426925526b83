namespace masquerade_netmodule
{
	public class Res_General_XigncodeGetSeed : ResBase
	{
		/// <summary>
		/// Null until assigned, so a newly built reply holds no seed.
		/// </summary>
		public string mSeed;
	}
}
