using System.Collections.Generic;

namespace masquerade_netmodule
{
	public class Req_PVP_EndBattle
	{
		public string mPVPSessionKey;
		/// <summary>
		/// The result travels as a byte, and the play log list starts empty.
		/// </summary>
		public byte mPVPResult;
		public int mClearTime;
		public List<PlayLog> mPlayLog = new List<PlayLog>();
	}
}
