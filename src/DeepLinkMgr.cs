using UnityEngine;
using System;
using System.Runtime.InteropServices;

public class DeepLinkMgr : MonoBehaviourSingleton<DeepLinkMgr>
{
	[DllImport("__Internal")]
	private static extern void tryRequestCouponFromUnity(string lang, string hiveVid, string did, string serverInfo);

	private void noExistCouponStr()
	{
		Debug.Log ("##[Info] No exist coupon");
	}

	public void ProcessCoupon(string hiveVid, string did, string serverInfo)
	{
		Debug.Log( "##[Info] DeepLink ProcessCoupon (hiveVid : " + hiveVid 
		          + ", did : " + did + ", serverInfo : " + serverInfo + ")");

		#if UNITY_ANDROID
		AndroidJavaClass unityPlayerClass = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		AndroidJavaObject androidPlugin = unityPlayerClass.GetStatic<AndroidJavaObject> ("currentActivity");

		bool hasLink = androidPlugin.Call<bool> ("GetDeepLinkCoupon");

		if( hasLink == true )
		{
			int retcode = androidPlugin.Call<int> ("TryRequestCoupon",getCountryCodeBySystemLanguage(),hiveVid,did,"{\"server\":\""+serverInfo+"\"}");
			if(retcode == 0)
				noExistCouponStr();
			else
				parseCouponResult(retcode.ToString());
		}
		#endif
	}
	private string getCountryCodeBySystemLanguage()
	{
		switch(Singleton<LocalizeMgr>.Inst.LocalizeLanguage)
		{
		case SystemLanguage.Korean:
			return "ko";
		case SystemLanguage.ChineseSimplified:
			return "zh-han";
		case SystemLanguage.ChineseTraditional:
			return "zh-hant";
		case SystemLanguage.Japanese:
			return "ja";
		case SystemLanguage.English:
			return "en";
		case SystemLanguage.Spanish:
			return "es";
		case SystemLanguage.German:
			return "de";
		case SystemLanguage.French:
			return "fr";
		case SystemLanguage.Russian:
			return "ru";
		case SystemLanguage.Portuguese:
			return "pt";
		case SystemLanguage.Vietnamese:
			return "vi";
        case SystemLanguage.Thai:
            return "th";
		case SystemLanguage.Indonesian:
			return "id";

		default:
			return "en";
		}
	}

	private void parseCouponResult(string code)
	{
		Debug.Log ("##[Info] DeepLinkMgr - parseCouponResult " + code );

		if (code.Equals ("100")) {
			callbackSuccessToReceive ();
		} else {
			callbackFailToReceive (code);
		}
	}

	private void callbackSuccessToReceive()
	{
		Debug.Log ("##[Info] DeepLink callbackSuccessToReceive" );
		++LobbyInfo.General_CityInfo.mNonReadPostCnt;
		MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPage ("UICityTopMenu", "onSetPostBadge", LobbyInfo.General_CityInfo.mNonReadPostCnt);
	}

	private void callbackFailToReceive(string code)
	{
		Debug.Log ("##[Info] DeepLink callbackFailToReceive [" + code + "]");
		string no_coupon = Singleton<DataMgr>.Inst.GetStringNameData (99988) + "\n" + "[code:" + code + "]";
		ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox( no_coupon , MODAL_TYPE.OK , null, false);
	}
}
