namespace masquerade_netmodule
{
	public class Req_Worldboss_GetRanking
	{
		public byte mRankingType;
		/// <summary>
		/// Start and end rank are ints; nothing here enforces start not exceeding end.
		/// </summary>
		public int mStartRank;
		public int mEndRank;
	}
}
