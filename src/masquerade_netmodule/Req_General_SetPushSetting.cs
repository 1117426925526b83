/*
 * Holds five separate byte flags, each zero until the caller assigns it.
 */
namespace masquerade_netmodule
{
	public class Req_General_SetPushSetting
	{
		public byte mPushAll;		 
		public byte mNotice;		 
		public byte mSearch;		 
		public byte mCorpsBattle;		 
		public byte mNightPush;		 
		
		public Req_General_SetPushSetting()
		{
		}
	} 
}
