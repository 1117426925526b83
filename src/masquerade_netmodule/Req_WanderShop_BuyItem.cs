namespace masquerade_netmodule
{
	public class Req_WanderShop_BuyItem
	{
		/// <summary>
		/// The slot ID is a byte, limiting shop slots to 0 through 255.
		/// </summary>
		public byte mShopItemSlotID;
	}
}
