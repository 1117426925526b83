namespace masquerade_netmodule
{
	public class Res_System_Ping : ResBase
	{
		public int mPing;
	}
}
