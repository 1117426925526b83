namespace masquerade_netmodule
{
	public class ItemInfo_Jewel
	{
		public long mIdx;
		public int mID;
		public short mCnt;
		public short mForceBonus;
		public long mInstallEquipIdx;
		public byte mLock;
	}
}
