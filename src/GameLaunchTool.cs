/*
 * Drives app startup. It loads string data, works out which game server and patch CDN to use, then
 * starts the Hive login layer and hands control to the title scene. processServerInfo runs
 * processBranchInfo, which takes the region from PlayerPrefs or asks a region-check server, saves
 * it, then fetches a version list from the CDN and matches it against the bundle version. Every
 * result is passed through static BranchInfo fields, chiefly mStatus, which the later switches
 * read to choose between a blocking message box and continuing. Each Hive login or logout callback
 * sets HiveMgrCallback.CurCallbackType before loading the title scene, so that scene can tell why
 * it was opened.
 */
using System;
using System.Collections;

using UnityEngine;
using Boomlagoon.JSON;

public class GameLaunchTool : MonoBehaviour
{
	/// <summary>
	/// Scene that every login and logout callback below loads.
	/// </summary>
	string _titleSceneName = "Title";
	// Use this for initialization
	void Start ()
	{
		// Loaded first because the throbber texts are fetched by numeric id through
		// GetStringNameData, such as 100101 in processServerInfo.
		Singleton<DataMgr>.Inst.LoadStringDataFromResources(null);
		GameLaunch.ShowServerInfo(false, string.Empty);

		// StartCoroutine runs processServerInfo up to its first yield before returning, so the
		// throbber it shows already exists when the next line runs.
		StartCoroutine(processServerInfo());
		Singleton<UIThrobber>.Inst.HideThrobber();
	}

	/// <summary>
	/// Used for every fatal status: whichever button is pressed, the app quits.
	/// </summary>
	void onFailedToGetServerInfo(MSGBOX_RESULT result)
	{
		Application.Quit();
	}

	/// <summary>
	/// Used only for Service_Version, which is set when no version entry matches this bundle, so
	/// the user is sent to the store page.
	/// </summary>
	void onGotoMarkget(MSGBOX_RESULT result)
	{
		// Marketプレイスへ移動
		Application.OpenURL("market://details?id=APP_PACKAGE_ID");
	}

	IEnumerator processServerInfo()
	{
		// サーバー情報処理中
		Singleton<UIThrobber>.Inst.ShowThrobber(Singleton<DataMgr>.Inst.GetStringNameData(100101));

		// サーバー情報取得
		yield return StartCoroutine(processBranchInfo());

		// Each listed failure shows its message id and ends the coroutine, which skips the server
		// settings and Hive init. LIVEQA, Maintenance, Service and Live are not listed here, so
		// they carry on.
		switch (BranchInfo.mStatus)
		{
			case (int)BranchInfo.Status.Region_Check_Failed:
				Singleton<UISimpleMsgBox>.Inst.Show(210000, MODAL_TYPE.OK, new DelegateMsgBoxResult(onFailedToGetServerInfo));
				yield break;
			case (int)BranchInfo.Status.Version_Check_Failed:
				Singleton<UISimpleMsgBox>.Inst.Show(210001, MODAL_TYPE.OK, new DelegateMsgBoxResult(onFailedToGetServerInfo));
				yield break;
			case (int)BranchInfo.Status.Service_Version:
				Singleton<UISimpleMsgBox>.Inst.Show(210002, MODAL_TYPE.OK, new DelegateMsgBoxResult(onGotoMarkget));
				yield break;
			case (int)BranchInfo.Status.ShutDown:
				Singleton<UISimpleMsgBox>.Inst.Show(210003, MODAL_TYPE.OK, new DelegateMsgBoxResult(onFailedToGetServerInfo));
				yield break;
			case (int)BranchInfo.Status.Block_UDID:
				Singleton<UISimpleMsgBox>.Inst.Show (210004, MODAL_TYPE.OK, new DelegateMsgBoxResult (onFailedToGetServerInfo));
				yield break;
			case (int)BranchInfo.Status.Block_VirtualRoot:
				Singleton<UISimpleMsgBox>.Inst.Show(210005, MODAL_TYPE.OK, new DelegateMsgBoxResult(onFailedToGetServerInfo));
				yield break;
			case (int)BranchInfo.Status.Block_UDID_VirtualRoot:
				Singleton<UISimpleMsgBox>.Inst.Show(210006, MODAL_TYPE.OK, new DelegateMsgBoxResult(onFailedToGetServerInfo));
				yield break;
			case (int)BranchInfo.Status.Block_Overlapped_UDID:
				Singleton<UISimpleMsgBox>.Inst.Show(210007, MODAL_TYPE.OK, new DelegateMsgBoxResult(onFailedToGetServerInfo));
				yield break;
			case (int)BranchInfo.Status.Over_13YearsOld:
				Singleton<UISimpleMsgBox>.Inst.Show(210008, MODAL_TYPE.OK, new DelegateMsgBoxResult(onFailedToGetServerInfo));
				yield break;
		}

		// Maps the chosen server host to a region code. Any host not listed falls to "SEA",
		// including an empty string or a LIVEQA server_url taken from the version file.
		switch (BranchInfo.mGameServerIP)
		{
			case "masqsea.ralratia.example":		BranchInfo.ISZSN = "SEA";	break;
			case "masqus.ralratia.example":		BranchInfo.ISZSN = "US";	break;
			case "masqeu.ralratia.example":		BranchInfo.ISZSN = "EU";	break;
			case "masqkr.ralratia.example":		BranchInfo.ISZSN = "KR";	break;
			case "masqcn.ralratiachina.example":	BranchInfo.ISZSN = "CN";	break;
			case "masqjp.ralratia.example":		BranchInfo.ISZSN = "JP";	break;
			default:						BranchInfo.ISZSN = "SEA";	break;
		}

		// mCDN_URL was built in processBranchInfo_Version_ParsingEach. IP and port come from the
		// region step, or from the version entry for liveqa and live kinds.
		GlobalConst.PatchURL = BranchInfo.mCDN_URL;
		NetModule.ServerIP = BranchInfo.mGameServerIP;
		NetModule.ServerPort = BranchInfo.mGameServerPort;

		Singleton<UIThrobber>.Inst.HideThrobber();

		GameLaunch.ShowServerInfo(true, GlobalFunction.GetVersionString());

		// Init Hive
		yield return StartCoroutine(initHive());
	}

	IEnumerator processBranchInfo()
	{
		Debug.Log ("##[info] processBranchInfo");
		// Yields one frame before doing any work.
		yield return null;

		// 지역 서버정보 가져오기 (서브 브랜치 지역식별 정보, 접속 IP)
		if (!readRegionServerInfo()) {
			// The query sends the device country code and the ISO 639-1 code of the system
			// language.
			string url = 
				string.Format("http://cds.ralratia.example/mcc/mcc_check_v2.php?searchgid=15016&searchmcc={0}&searchlge={1}",
					Nativefunction.GetCountryCode(), GlobalFunction.ISO639_1_by_device_lang(Application.systemLanguage));
			Debug.Log ("##[info] region server url : " + url);
			using (WWW www = new WWW (url)) {
				yield return www;
				// A network error is reported as Version_Check_Failed, the same status used when
				// the version file cannot be fetched.
				if (www.error != null) {
					Debug.LogFormat ("##[info] Failed to request serverinfo [{0}] : {1}", url, www.error);
					BranchInfo.mStatus = (int)BranchInfo.Status.Version_Check_Failed;
					yield break;
				}

				// The returned bool is ignored. The outcome is read from mStatus and the
				// BranchInfo fields.
				processBranchInfo_Region (www.text);
			}
		}

		// These statuses stop before saveRegionServerInfo, so a blocked result is not written to
		// PlayerPrefs and the version file is not fetched.
		switch (BranchInfo.mStatus)
		{
			// OK -1~-3 이면 더 이상 진행이 무의미 한 상태
			case (int)BranchInfo.Status.Block_UDID:
			case (int)BranchInfo.Status.Block_VirtualRoot:
			case (int)BranchInfo.Status.Block_UDID_VirtualRoot:
			case (int)BranchInfo.Status.Block_Overlapped_UDID:
			case (int)BranchInfo.Status.Over_13YearsOld:
			case (int)BranchInfo.Status.LIVEQA:
			case (int)BranchInfo.Status.Maintenance: // (개발 시점에서는 확인 필요) Server Maintanence 를 Branch 정보에서 가져 오는 로직, 테스트가 필요함.
				yield break;
		}

		// Runs on both the cached path and the fresh path. On the cached path it writes back the
		// same values it read.
		saveRegionServerInfo();
		// 업데이트 기준정보 가져오기 (버전정보, 패치 URL)
		yield return StartCoroutine(processBranchInfo_Version());
	}

	IEnumerator processBranchInfo_Version()
	{
		Debug.Log ("##[info] processBranchInfo_Version");
		yield return null;

		// The version list sits at a fixed path under the region's CDN root.
		string serverInfoFullPath = Text.Str("http://", BranchInfo.mCDN_URL_ROOT, "/version/version.gvs");
		using (WWW www = new WWW(serverInfoFullPath)) {
			yield return www;
			if (www.error != null) {
				Debug.LogFormat("##[info] Failed to request version information [{0}] : {1}", serverInfoFullPath, www.error);
				BranchInfo.mStatus = (int)BranchInfo.Status.Version_Check_Failed;
				yield break;
			}

			processBranchInfo_Version_Parsing (www.text);
		}
	}

	void processBranchInfo_Version_Parsing(string jsonData)
	{
		// Expects a JSON array of entries. The first entry that matches ends the search. If none
		// matches, the status becomes Service_Version, which prompts the user to update.
		var arrayData = JSONArray.Parse (jsonData);
		for(int i = 0; i < arrayData.Length; i++) {
			// Each element is turned back into text and parsed again as an object.
			var curData = JSONObject.Parse (arrayData[i].ToString ());
			if(processBranchInfo_Version_ParsingEach (curData)) {
				return;
			}
		}

		BranchInfo.mStatus = (int)BranchInfo.Status.Service_Version;
	}
		
	bool processBranchInfo_Version_ParsingEach(JSONObject jsonData)
	{
		// Returns true only when os is android, the bundle version is listed and, for other kinds,
		// server_url and server_port parse.
		bool versionMatched = false;
		// os 를 체크 해서 android 만 판단
		if (jsonData.GetString("os").ToLower () != "android") {
			return versionMatched;
		}

		// PC 에 BundleVersion 이랑 같은 버전 매칭되는 데이터를 돌린다.
		var getVersionArray = jsonData.GetArray("version");
		for(int i = 0; i < getVersionArray.Length; i++) {
			// Quote characters are removed before comparing, so an element "1.0.5" compares as
			// 1.0.5.
			string curVersion = getVersionArray [i].ToString ().Replace("\"", string.Empty);
			if (curVersion.Equals (CurrentBundleVersion.BundleVersion)) {
				versionMatched = true;
				break;
			}
		}

		// false 상태라면 꺼지는 처리
		if (!versionMatched) {
			return versionMatched;
		}

		BranchInfo.mCDN_URL = Text.Str("http://", BranchInfo.mCDN_URL_ROOT, jsonData.GetString("cdn_url"));

		// kind 에 따른 BranchInfo.mStatus 값 변경
		string kind = jsonData.GetString ("kind").ToLower ();
		if (kind == "service") {
			// The service kind keeps the server IP from the region step and fixes the port at
			// 30001.
			BranchInfo.mGameServerPort = 30001;
			BranchInfo.mStatus = (int)BranchInfo.Status.Service;
		} else if(kind == "liveqa") {
			BranchInfo.mGameServerIP = jsonData.GetString ("server_url");
			BranchInfo.mGameServerPort = Convert.ToInt32(jsonData.GetString ("server_port"));
			BranchInfo.mStatus = (int)BranchInfo.Status.LIVEQA;
		} else {
			// Any kind other than service or liveqa counts as live. If the server fields fail to
			// parse, the entry returns false and the loop tries the next one, and Service_Version
			// overwrites Live if none succeed.
			BranchInfo.mStatus = (int)BranchInfo.Status.Live;
			try{
				BranchInfo.mGameServerIP = jsonData.GetString ("server_url");
				BranchInfo.mGameServerPort = Convert.ToInt32(jsonData.GetString ("server_port"));
			} catch(Exception) {
				// 이전 버전(라이브 테스트때 받은 버전)과 같은 번들을 쓰고 있는데 이전 버전의 회선을 쓰려고 할때 프리징현상 수정
				versionMatched = false;
			}
		}
	
		return versionMatched;
	}

	// 한글로 backup : 지역 체크 서버로 부터 정보를 읽어와서 BranchInfo 를 통해 결과 반환 
	public bool processBranchInfo_Region(string strResponseData)
	{
		// True only when result_value is 1.
		bool bConnected = false;
		int nResponse = (int)BranchInfo.Status.Version_Check_Failed;

		try
		{
			// XML 파싱
			System.Xml.XmlDocument xd = new System.Xml.XmlDocument();
			// With no resolver, external references in the response are not fetched while it is
			// parsed.
			xd.XmlResolver = null;
			xd.LoadXml(strResponseData);
			// Expects a root mcc element with result_value, cloud_url and cdn_url children. A
			// missing node or a non-numeric value throws and is caught below.
			System.Xml.XmlNode node = xd.SelectNodes("mcc")[0];
			nResponse = System.Convert.ToInt32(node.SelectNodes("result_value")[0].InnerText);

			// 연결 가능한 서버 정보
			if (nResponse == 1)
			{
				BranchInfo.mGameServerIP = node.SelectNodes("cloud_url")[0].InnerText;
				BranchInfo.mGameServerPort = 30001;
				BranchInfo.mCDN_URL_ROOT = node.SelectNodes("cdn_url")[0].InnerText;
				bConnected = true;
			}
		}
		catch (Exception)
		{
			// Any failure to parse or convert ends here with Block_UDID and false.
			BranchInfo.mStatus = (int)BranchInfo.Status.Block_UDID;
			return bConnected;
		}

		// Codes -1 to -4 map to block statuses. For example, -2 becomes Block_UDID_VirtualRoot,
		// and processBranchInfo then stops before saving. Codes other than 1 and -1 to -4 leave
		// mStatus as it was.
		switch (nResponse)
		{
		case -1:
			BranchInfo.mStatus = (int)BranchInfo.Status.Block_VirtualRoot;
			break;
		case -2:
			BranchInfo.mStatus = (int)BranchInfo.Status.Block_UDID_VirtualRoot;
			break;
		case -3:
			BranchInfo.mStatus = (int)BranchInfo.Status.Block_Overlapped_UDID;
			break;
		case -4:
			BranchInfo.mStatus = (int)BranchInfo.Status.Over_13YearsOld;
			break;
		}
		
		return bConnected;
	}

	public bool readRegionServerInfo()
	{
		Debug.Log ("##[info] readRegionServerInfo");
		bool isReadSuccess = false;

		// Missing keys give an empty string or 0.
		BranchInfo.mGameServerIP = PlayerPrefs.GetString("GameServer_IP", string.Empty);
		BranchInfo.mGameServerPort = PlayerPrefs.GetInt("GameServer_Port", 0);
		BranchInfo.mCDN_URL_ROOT = PlayerPrefs.GetString("CDNServer_URL", string.Empty);
        // The port is not checked, so a stored port of 0 still counts as a successful read.
        if( BranchInfo.mGameServerIP != string.Empty 
            && BranchInfo.mCDN_URL_ROOT != string.Empty)
        {
			isReadSuccess = true;
		}
		return isReadSuccess;
	}

	public void saveRegionServerInfo()
	{
		// Uses the same keys that readRegionServerInfo reads.
		PlayerPrefs.SetString("GameServer_IP", BranchInfo.mGameServerIP);
		PlayerPrefs.SetInt("GameServer_Port", BranchInfo.mGameServerPort);
		PlayerPrefs.SetString("CDNServer_URL", BranchInfo.mCDN_URL_ROOT);
	}

#region Hive

	IEnumerator initHive()
	{
		Singleton<UIThrobber>.Inst.ShowThrobber(Singleton<DataMgr>.Inst.GetStringNameData(100102));
		yield return null;

		GooglePlayManager.getInstance().InitGooglePlayServiceActivity();

		// These are assigned before Initialize, so the handlers are already in place for anything
		// HiveMgr raises.
		HiveMgrCallback.OnErrorHive = onErrorHive;

		// Hive Login UI 로 들어왔을때 행동 지정
		HiveMgrCallback.Show_Login_Hive_Guest = Show_Login_Hive_Guest;
		HiveMgrCallback.Show_Login_Hive = Show_Login_Hive;

		// Hive Login 결과 수신
		HiveMgrCallback.OnHiveLoginResult = onHiveLoginResult;
		HiveMgrCallback.OnGuestLoginResult= onGuestLoginResult;
		HiveMgrCallback.OnHiveLogoutResult = onHiveLogoutResult;

		// 콜백 초기화
		HiveMgrCallback.CurCallbackType = HiveMgrCallbackType.None;

		// Hive 초기화
		if (!ImmortalMonoBehaviourSingleton<HiveMgr>.Inst.Initialize()) {
			Debug.Log ("##[Error] Failed to initialize hive !!!");
		}
	}

	/// <summary>
	/// Like the other callbacks below, it hides the throbber, records why the title scene is
	/// opening, then loads it.
	/// </summary>
	void Show_Login_Hive_Guest()
	{
		Debug.Log ("##[Info] show login button for hive and guest !!!");

		// Hide Throbber
		Singleton<UIThrobber>.Inst.HideThrobber ();

		// Set Hive Callback CurCallbackType
		HiveMgrCallback.CurCallbackType = HiveMgrCallbackType.Show_Login_Hive_Guest;

		// Goto Title
		Application.LoadLevel (_titleSceneName);
	}

	void Show_Login_Hive()
	{
		Debug.Log ("##[Info] show login button for hive !!!");

		// Hide Throbber
		Singleton<UIThrobber>.Inst.HideThrobber ();

		// Set Hive Callback CurCallbackType
		HiveMgrCallback.CurCallbackType = HiveMgrCallbackType.Show_Login_Hive;

		// Goto Title
		Application.LoadLevel (_titleSceneName);
	}

	void onHiveLoginResult(string vid, string uid, string sessionToken, byte osType, string deviceName, string did)
	{
		Debug.Log ("##[Info] on Hive login result !!!");

		// Hide Throbber
		Singleton<UIThrobber>.Inst.HideThrobber ();

		// Send TRACKER_EVENT.HiveFirstLogin
		ImmortalMonoBehaviourSingleton<HiveMgr>.Inst.Tracker_SendEvent (HiveMgr.TRACKER_EVENT.HiveFirstLogin);

		// Set Hive Callback CurCallbackType
		HiveMgrCallback.CurCallbackType = HiveMgrCallbackType.HiveLoginResult;

		// Start Game
		Application.LoadLevel (_titleSceneName);
	}

	void onGuestLoginResult(string vid, string uid, string sessionToken, byte osType, string deviceName, string did)
	{
		Debug.Log ("##[Info] on Guest login result !!!");

		// Hide Throbber
		Singleton<UIThrobber>.Inst.HideThrobber ();

		// Set Hive Callback CurCallbackType
		HiveMgrCallback.CurCallbackType = HiveMgrCallbackType.GuestLoginResult;

		// Start Game
		Application.LoadLevel (_titleSceneName);
	}

	void onHiveLogoutResult()
	{
		Debug.Log ("##[Info] on hive logout result !!!");

		// Hide Throbber
		Singleton<UIThrobber>.Inst.HideThrobber ();

		// Start Game
		HiveMgrCallback.CurCallbackType = HiveMgrCallbackType.HiveLogoutResult;
		Application.LoadLevel (_titleSceneName);
	}

	void onErrorHive(C2SModule.Error.Code error, string msg)
	{
		// 예외적으로 팝업 넘김
		if((int)error == -3 && msg.Contains("2001")) {
			return;
		}

		Singleton<UIThrobber>.Inst.HideThrobber ();
		// The popup shows the error code name and the message on two lines.
		Singleton<UISimpleMsgBox>.Inst.Show ("" + error + "\n" + msg, MODAL_TYPE.OK, onErrorHiveCallback);
	}

	/// <summary>
	/// Nothing happens here, so the OK button only closes the box.
	/// </summary>
	void onErrorHiveCallback(MSGBOX_RESULT result)
	{
	}

#endregion
}
