using System.Collections.Generic;

namespace masquerade_netmodule
{
	public class Req_Mine_PlunderEnd
	{
		public long mPlunderMineIdx;
		public string mPlunderSessionKey;
		public byte mPlunderSuccess;
		public long mPlunderIdx;
		public int mClearTime;
		/// <summary>
		/// The play log list starts empty, so an empty log is never null.
		/// </summary>
		public List<PlayLog> mPlayLog = new List<PlayLog>();
	}
}
