namespace masquerade_netmodule
{
	/// <summary>
	/// Same field layout as Req_Shop_BuyEventGachaItem; price is a 32-bit int.
	/// </summary>
	public class Req_Shop_BuyGachaItem
	{
		public int mBuyItemID;
		public short mBuyCount;
		public byte mMoneyType;
		public int mPrice;
	}
}
