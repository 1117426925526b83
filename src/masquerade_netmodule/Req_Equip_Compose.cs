namespace masquerade_netmodule
{
	public class Req_Equip_Compose
	{
		/// <summary>
		/// Both item indices are 64-bit longs; the money field is a 32-bit int.
		/// </summary>
		public long mItemIdx1;
		public long mItemIdx2;
		public int mUseGameMoney;
	}
}
