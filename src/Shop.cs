/// <summary>
/// Shop qualifiers. SHOP_MONEY is the currency byte of a wandering-merchant item and of its buy
/// reply (0 gold, 1 ruby).
/// </summary>
public class Shop
{
	public enum SHOP_MONEY
	{
		GOLD = 0,
		RUBY = 1,
		FRIENDSHIPPOINT = 2,
	}
}
