namespace masquerade_netmodule
{
	public class Req_InfiniteTop_ContinueStage
	{
		public int mPlayStageID;
		/// <summary>
		/// The session key is a string that the matching EndStage request also carries.
		/// </summary>
		public string mPlaySessionKey;
	}
}
