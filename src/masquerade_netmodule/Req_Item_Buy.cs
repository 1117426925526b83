/*
 * Holds three ints: ruby amount, game-money amount and item id.
 */
namespace masquerade_netmodule
{
	public class Req_Item_Buy
	{
		public int mUseRuby;		 
		public int mUseGameMoney;		 
		public int mBuyItemID;		 
		
		public Req_Item_Buy()
		{
		}
	} 
}
