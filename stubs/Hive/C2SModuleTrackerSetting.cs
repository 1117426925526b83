// Stand-in for the Hive SDK's tracker setting: holds the debug flag the game sets before Initialize.
public static class C2SModuleTrackerSetting
{
	public static bool IsDebugMode;
}
