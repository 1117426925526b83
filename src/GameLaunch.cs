using UnityEngine;

/// <summary>
/// Link between the logo screen and the launcher in the first scene. The logo hands over its
/// server-info label through Ready once its splash is done; the launcher shows the server info
/// through ShowServerInfo.
/// </summary>
public class GameLaunch
{
	public delegate void DelegateShowServerInfo(bool show, string info);

	private DelegateShowServerInfo _showServerInfo = null;

	public void Ready(DelegateShowServerInfo showServerInfo)
	{
		_showServerInfo = showServerInfo;
	}

	/// <summary>
	/// Nothing is shown before the logo has called Ready, nor once that logo is gone (the first
	/// scene loaded again by a restart, before its new logo is ready).
	/// </summary>
	public static void ShowServerInfo(bool show, string info)
	{
		DelegateShowServerInfo showServerInfo = Singleton<GameLaunch>.Inst._showServerInfo;
		if (showServerInfo != null && (showServerInfo.Target as Object) != null)
		{
			showServerInfo(show, info);
		}
	}
}
