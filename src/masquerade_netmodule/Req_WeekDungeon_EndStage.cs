using System.Collections.Generic;

namespace masquerade_netmodule
{
	public class Req_WeekDungeon_EndStage
	{
		public string mPlaySessionKey;
		/// <summary>
		/// Clear is a byte flag, and the play log list starts empty, not null.
		/// </summary>
		public byte mClear;
		public int mClearTime;
		public int mComboCount;
		public int mKillNPCCount;
		public List<PlayLog> mPlayLog = new List<PlayLog>();
	}
}
