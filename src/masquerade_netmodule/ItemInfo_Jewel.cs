namespace masquerade_netmodule
{
	/// <summary>
	/// Inherits mIdx, mID and mCnt; the jewel reader sets mCnt to 1.
	/// </summary>
	public class ItemInfo_Jewel : ItemInfo
	{
		public short mForceBonus;
		public long mInstallEquipIdx;
		public byte mLock;
	}
}
