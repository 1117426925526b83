namespace masquerade_netmodule
{
	public class StringTableData
	{
		public int mIndex;
		public string mMessage;
	}
}
