namespace masquerade_netmodule
{
	/// <summary>
	/// Each array holds three entries, matching the three values per kind that the equip reader
	/// fills.
	/// </summary>
	public class ItemInfo_Equip
	{
		public long mIdx;
		public int mID;
		public short mCnt;
		public int mExp;
		public byte mLock;
		public byte mInstallPresetID;
		public float mMainAbilityValue;
		public float[] mSubAbilityValue = new float[3];
		public int[] mRandomAbilityID = new int[3];
		public float[] mRandomAbilityValue = new float[3];
		public int mReforgeID;
		public byte mSocketCnt;
		public long[] mInstallJewelIdx = new long[3];
	}
}
