/// <summary>
/// Icons per line in a reward list, as GlobalFunction.ShowRewardItemList takes them.
/// General is the three-icon line the corps battle results use.
/// </summary>
public static class RewardType
{
	public const int General = 3;
}
