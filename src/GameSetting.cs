/*
 * Keeps device options and push-notification scheduling. The constructor applies the stored
 * screen-sleep choice and loads the vibrate flag from player prefs, both defaulting to on. Push
 * settings are fetched from the server on the first registration check and cached in
 * PushSettingInfo. PushRegister then clears and re-registers every configured push of one type
 * with a computed delay, while the unregister methods cancel by type, by id, all of them, or only
 * the notice kind.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GameSetting
{
	public bool								IsVibrate;
	public masquerade_netmodule.Res_General_GetPushSetting PushSettingInfo;

	public GameSetting()
	{
		SleepTimeout();
		IsVibrate = GlobalFunction.GetPlayerPrefsBool("Set_Vibrate", true);
	}

	public void SleepTimeout()
	{
		// Defaults to true when the key is absent, so a fresh install keeps the screen awake.
		if (GlobalFunction.GetPlayerPrefsBool("Set_SleepTimeout", true)) 
			Screen.sleepTimeout = UnityEngine.SleepTimeout.NeverSleep;
		else
			Screen.sleepTimeout = UnityEngine.SleepTimeout.SystemSetting;
	}

	public void GetPushSettingInfo()
	{
		masquerade_netmodule.Req_General_GetPushSetting req = new masquerade_netmodule.Req_General_GetPushSetting();
		PushSettingInfo = NetModule.GetPushSetting(req);
		// A null reply means the request did not complete; a reply with a nonzero mResult is still
		// kept in PushSettingInfo after the error box is shown.
		if (PushSettingInfo == null)  // 네트웍 타임 아웃
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
			return;
		}
		else if (PushSettingInfo.mResult != 0)	//에러 메시지 처리
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(PushSettingInfo.mResult);
			return;
		}
	}

	private bool checkPushSettingInfo(PUSHTYPE pushType)
	{
		// Fetches only while nothing is cached; if that fetch also yields null the method returns
		// false, so no push is registered.
		if (PushSettingInfo == null)
			GetPushSettingInfo();

		if (PushSettingInfo == null)
			return false;
		
		switch (pushType)
		{
			case PUSHTYPE.SEARCHRESULT:
				return PushSettingInfo.mSearch == 0 ? false : true;
			case PUSHTYPE.BATTLECORPS:
				return PushSettingInfo.mCorpsBattle == 0 ? false : true;
			// Every type other than the two handled above is governed by the notice flag;
			// PushUnRegisterByNotice skips the same two types.
			default:
				return PushSettingInfo.mNotice == 0 ? false : true;
		}		
	}

	public void PushRegister(PUSHTYPE pushType, object obj = null)
	{
		// Clearing first makes a repeat call replace the scheduled pushes instead of adding
		// copies, and a disabled setting still cancels them.
		PushUnRegister(pushType);
		
		if (!checkPushSettingInfo(pushType))
			return;

		List<PushData> pushList = Singleton<DataMgr>.Inst.GetPushDataByType(pushType);
		
		for (int i=0; i<pushList.Count; ++i)
		{
			string ticker = string.Empty;
			string sound = string.Empty;

			// A string index of 0 leaves that text empty.
			if (pushList[i].MsgShortStringIndex != 0)
				ticker = Singleton<DataMgr>.Inst.GetStringNameData(pushList[i].MsgShortStringIndex);
			
			sound = pushList[i].Sound;
			
			string title = string.Empty;
			
			if (pushList[i].TitleStringIndex != 0)
				title = Singleton<DataMgr>.Inst.GetStringNameData(pushList[i].TitleStringIndex);
			
			string messageLong = string.Empty;

			if (pushList[i].messagelongStringIndex != 0)
				messageLong = Singleton<DataMgr>.Inst.GetStringNameData(pushList[i].messagelongStringIndex);
			
			string tickerPush = string.Empty;

			if (pushList[i].TickerStringIndex != 0)
				tickerPush = Singleton<DataMgr>.Inst.GetStringNameData(pushList[i].TickerStringIndex);


			int remainTime = 0;
			int pushIndex = pushList[i].Index;

			// For search results obj must be a SearchMap_Dispatch_Result: the push id becomes the
			// search map id and each text gets the region's theme name in front. For other types
			// obj, when given, must be a boxed int delay in seconds.
			if (pushType == PUSHTYPE.SEARCHRESULT)
			{
				masquerade_netmodule.SearchMap_Dispatch_Result result = (masquerade_netmodule.SearchMap_Dispatch_Result)obj;
				pushIndex = result.mSearchMapID;
				remainTime = result.mRemainTime;
			
				SearchData searchData = Singleton<DataMgr>.Inst.GetSearchData(result.mSearchMapID);
				string themeName = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetThemeName(searchData.Region);
				title = themeName + " " + title;
				messageLong = themeName + " " + messageLong;
				tickerPush = themeName + " " + tickerPush;
			}
			else
				remainTime = obj != null ? (int)obj : 0;
			
			// Without a supplied delay, RefTime is an hour of day: RefTime 12 at 14:00 gives -7200
			// s, and adding 86400 until reaching AfterTime 600 yields 79200 s, which is noon the
			// next day. RefTime -1 means a plain AfterTime delay.
			if (remainTime == 0)
			{
				if (pushList[i].RefTime != -1)
				{
					TimeSpan oSpan = TimeSpan.Parse(string.Concat(pushList[i].RefTime, ":00:00")) - DateTime.Now.TimeOfDay;
					remainTime = (int)oSpan.TotalSeconds;
					
					for (; remainTime < pushList[i].AfterTime ; remainTime += 86400)
						continue;
				}
				else
					remainTime = pushList[i].AfterTime;
			}
			
			ImmortalMonoBehaviourSingleton<HiveMgr>.Inst.Push_Register(pushIndex, title, ticker, sound, remainTime, 
			                               pushList[i].Notice_Type, messageLong, tickerPush,
			                               pushList[i].IconName, pushList[i].active, pushList[i].broadcastAction,
			                               pushList[i].bucketType, pushList[i].bucketSize, pushList[i].bigPicture);
		}
	}

	public void PushUnRegister(PUSHTYPE pushType)
	{
		List<PushData> pushList = Singleton<DataMgr>.Inst.GetPushDataByType(pushType);
		
		for (int i=0; i<pushList.Count; ++i)
		{
			ImmortalMonoBehaviourSingleton<HiveMgr>.Inst.Push_UnRegister(pushList[i].Index);
		}
	}

	public void PushUnRegister(int pushId)
	{
		ImmortalMonoBehaviourSingleton<HiveMgr>.Inst.Push_UnRegister(pushId);
	}

	public void PushUnRegisterByAll()
	{
		List<PushData> pushList = Singleton<DataMgr>.Inst.GetPushDataList();
		
		for (int i=0; i<pushList.Count; ++i)
		{
			ImmortalMonoBehaviourSingleton<HiveMgr>.Inst.Push_UnRegister(pushList[i].Index);
		}	
	}

	public void PushUnRegisterByNotice()
	{
		List<PushData> pushList = Singleton<DataMgr>.Inst.GetPushDataList();
		
		for (int i=0; i<pushList.Count; ++i)
		{
			if (pushList[i].PushType == PUSHTYPE.SEARCHRESULT)
				continue;
			if (pushList[i].PushType == PUSHTYPE.BATTLECORPS)
				continue;
			
			ImmortalMonoBehaviourSingleton<HiveMgr>.Inst.Push_UnRegister(pushList[i].Index);
		}	
	}
}
