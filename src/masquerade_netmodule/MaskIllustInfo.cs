namespace masquerade_netmodule
{
	/// <summary>
	/// A mask ID with its highest star grade, held in one byte.
	/// </summary>
	public class MaskIllustInfo
	{
		public int mMaskID;
		public byte mMaxStarGrade;
	}
}
