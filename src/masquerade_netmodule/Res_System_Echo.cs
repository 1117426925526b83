namespace masquerade_netmodule
{
	public class Res_System_Echo : ResBase
	{
		public string mMessage;
	}
}
