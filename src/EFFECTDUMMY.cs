/// <summary>
/// The number of an effect dummy ("effectdummy1", "effectdummy2", ... under a character), the key
/// of CommonChar.EffectDummyDic, which ActionMgr looks up with it directly. None (0) means the
/// effect is not attached to a dummy.
/// </summary>
public struct EFFECTDUMMY
{
	public const int None = 0;

	public int Number;

	public static implicit operator int(EFFECTDUMMY dummy)
	{
		return dummy.Number;
	}

	public static implicit operator EFFECTDUMMY(int number)
	{
		return new EFFECTDUMMY { Number = number };
	}
}
