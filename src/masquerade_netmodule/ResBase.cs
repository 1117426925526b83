namespace masquerade_netmodule
{
	public class ResBase
	{
		/// <summary>
		/// Every Res_ type shown derives from this class and inherits mResult.
		/// </summary>
		public int mResult;
	}
}
