/// <summary>
/// Fixed indices the game exchanges with the data and the native side.
/// </summary>
public static class NetIndexPool
{
	/// <summary>
	/// Loading tip indices.
	/// </summary>
	public static class T_UI
	{
		public const int loadingtip_10014 = 10014;
	}

	/// <summary>
	/// App shortcut keys reported by Nativefunction.GetFlowShortCut (0 is none).
	/// </summary>
	public static class E_UI
	{
		public const int shorcutkey_1 = 1;
		public const int shorcutkey_2 = 2;
		public const int shorcutkey_3 = 3;
	}
}
