namespace masquerade_netmodule
{
	public class Req_InfiniteTop_EndStage
	{
		public int mPlayStageID;
		public string mPlaySessionKey;
		/// <summary>
		/// The win result is carried as a byte rather than a bool.
		/// </summary>
		public byte mWin;
		public int mClearTime;
		public int mComboCount;
		public int mKillNPCCount;
	}
}
