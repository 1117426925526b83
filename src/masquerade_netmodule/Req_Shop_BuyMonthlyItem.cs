namespace masquerade_netmodule
{
	public class Req_Shop_BuyMonthlyItem
	{
		public int mBuyItemID;
		/// <summary>
		/// Purchase details travel in a nested PerchaseInfo, which is null until assigned.
		/// </summary>
		public PerchaseInfo mPerchaseInfo;
	}
}
