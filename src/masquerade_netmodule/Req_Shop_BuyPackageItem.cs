namespace masquerade_netmodule
{
	public class Req_Shop_BuyPackageItem
	{
		public int mBuyItemID;
		/// <summary>
		/// Money type and price are sent here in place of a PerchaseInfo.
		/// </summary>
		public byte mMoneyType;
		public int mPrice;
	}
}
