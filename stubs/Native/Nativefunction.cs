// Stand-in for the game's native device bridge (Nativefunction): answers from this machine's culture and memory.
using System;
using System.Globalization;

public static class Nativefunction
{
	static int _flowShortCut;

	/// <summary>The launcher shortcut the app was opened from; 0 when none. Nothing on this machine sets one.</summary>
	public static int GetFlowShortCut()
	{
		return _flowShortCut;
	}

	public static void SetFlowShortCut(int shortCut)
	{
		_flowShortCut = shortCut;
	}

	/// <summary>The two-letter region code of this machine's culture, e.g. "US"; "" when the culture names no region.</summary>
	public static string GetCountryCode()
	{
		try
		{
			return new RegionInfo(CultureInfo.CurrentCulture.Name).TwoLetterISORegionName;
		}
		catch (ArgumentException)
		{
			return string.Empty;
		}
	}

	/// <summary>This machine's culture name, e.g. "en-US" or "zh-Hans-CN"; "" for the invariant culture.</summary>
	public static string GetCountryLang()
	{
		return CultureInfo.CurrentCulture.Name;
	}

	/// <summary>The memory still available to this process, in MB.</summary>
	public static long GetFreeMemorySize_MB()
	{
		GCMemoryInfo info = GC.GetGCMemoryInfo();
		return (info.TotalAvailableMemoryBytes - info.MemoryLoadBytes) / (1024 * 1024);
	}
}
