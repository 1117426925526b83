/*
 * Static state shared across lobby screens: the current and next lobby page, a popup to open next
 * with its parameters, cached city info with its request time, and in-game and banner flags.
 */
using UnityEngine;
using System.Collections.Generic;

public static class LobbyInfo
{
	public static string CurrLobbyPage = string.Empty;
	public static string NextLobbyPage = string.Empty;
	
	public static string NextLobbyPopup = string.Empty;
	public static bool FromFirst = false;
	public static object[] NextLobbyPopupParamList = null;
	
	public static masquerade_netmodule.Res_General_GetCityInfo General_CityInfo = null;	// 길드/성 정보!
	public static List<masquerade_netmodule.CorpBattleInfo> ListCorpsBattle = null;			// 주간 전투 정보
	
	public static float UpdateTime_CityInfo = 0f; // City 정보 요청 시간.

	public static int MonthlyRemainNextBuyTime = 0;
	
	public static bool IsIngamePlay = false;
	public static bool IsShowBanner = false;
}
