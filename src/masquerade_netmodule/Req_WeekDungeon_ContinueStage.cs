namespace masquerade_netmodule
{
	public class Req_WeekDungeon_ContinueStage
	{
		/// <summary>
		/// Only the session key is sent, unlike InfiniteTop, which adds a stage ID.
		/// </summary>
		public string mPlaySessionKey;
	}
}
