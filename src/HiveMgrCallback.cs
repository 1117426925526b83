/// <summary>
/// Holds shared static fields typed OnErrorHive, OnRequestUI, OnLoginResult and OnLogoutResult,
/// plus CurCallbackType, which starts as EXECUTE_UNKNOWN_CALLBACK; all are public, so any code can
/// set them.
/// </summary>
public static class HiveMgrCallback
{
	public static OnErrorHive						OnErrorHive;
	
	public static OnRequestUI						Show_Login_Hive_Guest;
	public static OnRequestUI						Show_Login_Hive;
	public static OnLoginResult						OnFacebookLoginResult;
	public static OnLoginResult						OnHiveLoginResult;
	public static OnLoginResult						OnGuestLoginResult;
	
	public static OnLogoutResult					OnHiveLogoutResult;

	public static HiveMgrCallbackType				CurCallbackType = HiveMgrCallbackType.EXECUTE_UNKNOWN_CALLBACK;
}
