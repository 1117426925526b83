namespace masquerade_netmodule
{
	public class Req_Tutorial_ClearStep
	{
		/// <summary>
		/// Sends one tutorial ID per request, as a 32-bit int.
		/// </summary>
		public int mClearTutorialID;
	}
}
