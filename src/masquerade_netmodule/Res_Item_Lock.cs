namespace masquerade_netmodule
{
	public class Res_Item_Lock : ResBase
	{
		public long mItemVersion;
		public long mItemIdx;
		public byte mLock;
	}
}
