namespace masquerade_netmodule
{
	/// <summary>
	/// Positions hold only X and Z as integers; no Y coordinate is carried.
	/// </summary>
	public class PlayLog
	{
		public int mOwnerPosX;
		public int mOwnerPosZ;
		public int mDefensePosX;
		public int mDefensePosZ;
		public int mAttckType;
		public int mDamage;
	}
}
