namespace masquerade_netmodule
{
	public class Res_General_GetPushSetting : ResBase
	{
		/// <summary>
		/// Each setting is a separate byte rather than a bool.
		/// </summary>
		public byte mPushAll;
		public byte mNotice;
		public byte mSearch;
		public byte mCorpsBattle;
		public byte mNightPush;
	}
}
