namespace masquerade_netmodule
{
	/// <summary>
	/// Plain reply data; the fields are filled by packet handlers.
	/// </summary>
	public class BuffEvent_Simple
	{
		public int mEventID;
		public float mBuffValue;
		public int mRemainTime;
	}
}
