namespace masquerade_netmodule
{
	/// <summary>
	/// The level is held as a short, while the other numbers are ints.
	/// </summary>
	public class CharacterInfo
	{
		public int mCharID;
		public int mUseMaskID;
		public short mLevel;
		public int mExp;
		public int mBadgeID;
	}
}
