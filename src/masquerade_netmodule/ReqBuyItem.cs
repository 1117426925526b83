/*
 * Holds three ints: ruby amount, game-money amount and item id.
 */
namespace masquerade_netmodule
{
	public class ReqBuyItem
	{
		public int mUseRuby;		 
		public int mUseGameMoney;		 
		public int mBuyItemID;		 
		
		public ReqBuyItem()
		{
		}
	} 
}
