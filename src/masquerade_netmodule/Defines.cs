namespace masquerade_netmodule
{
	/// <summary>
	/// REQUEST, value 0, is the only transfer type.
	/// </summary>
	public class Defines
	{
		public enum TransferType
		{
			REQUEST = 0,
		}
	}
}
