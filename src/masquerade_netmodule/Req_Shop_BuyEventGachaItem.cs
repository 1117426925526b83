namespace masquerade_netmodule
{
	public class Req_Shop_BuyEventGachaItem
	{
		public int mBuyItemID;
		/// <summary>
		/// Count is a short, so one request can hold at most 32767.
		/// </summary>
		public short mBuyCount;
		public byte mMoneyType;
		public int mPrice;
	}
}
