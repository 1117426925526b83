namespace masquerade_netmodule
{
	/// <summary>
	/// A material entry: the item index as a long and a short count.
	/// </summary>
	public class MeterialItemInfo
	{
		public long mItemIdx;
		public short mCnt;
	}
}
