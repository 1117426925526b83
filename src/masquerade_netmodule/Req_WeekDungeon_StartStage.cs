namespace masquerade_netmodule
{
	public class Req_WeekDungeon_StartStage
	{
		/// <summary>
		/// Level is a byte here, while OtherUserPresetInfo uses a short.
		/// </summary>
		public byte mLevel;
	}
}
