namespace masquerade_netmodule
{
	public class Req_Shop_BuyPackageItem_Money
	{
		public int mBuyItemID;
		/// <summary>
		/// Like Req_Shop_BuyMonthlyItem, this nests a PerchaseInfo that starts null.
		/// </summary>
		public PerchaseInfo mPerchaseInfo;
	}
}
