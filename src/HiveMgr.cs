/*
 * Wraps the C2S module wrapper for login, SNS, push, in-app purchase, tracker and promotion calls,
 * and turns its asynchronous results into static state and static callbacks. Initialize must run
 * first: it creates the shared static wrapper and registers ResultDelegate, and every later call
 * depends on both. Most public methods forward their arguments with fixed strings and return the
 * wrapper's boolean. Results come back through ResultDelegate, which fills UserInfo, IsGuest,
 * IsLogout and the product list and invokes HiveMgrCallback handlers. A select login result makes
 * ResultDelegate call selectLogin, which queries the game server about both accounts and sends a
 * second login request.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using MiniJSON;

public class HiveMgr : ImmortalMonoBehaviourSingleton<HiveMgr>
{
    /// <summary>
    /// Tracker_SendEvent maps each of these events to a fixed event name. Max has no mapping, so
    /// passing it makes Tracker_SendEvent return false without calling the wrapper.
    /// </summary>
    public enum TRACKER_EVENT
    {
        TutorialComplete = 0,
        HiveFirstLogin,
        DailyDungeonComplete,
        Max,
    }

    /// <summary>
    /// Passed unchanged as an argument to the guest, Hive and Facebook login callbacks in
    /// ResultDelegate.
    /// </summary>
    public static byte OSType = 1;

    /// <summary>
    /// The wrapper and the HiveMgrCallback handlers are static, so they would outlive this
    /// instance. Setting them to null here means a later Initialize that gets past its _initialized
    /// check builds a new wrapper, and handlers registered earlier are no longer invoked.
    /// </summary>
    protected override void DestroyInSingleton()
    {
        base.DestroyInSingleton();

        UnityEngine.Debug.Log("##[info] hivemgr - ondestroy");
        
        if (_c2sModuleWrapper != null)
        {
            _c2sModuleWrapper = null;
        }

        // 콜백 함수 null 처리
        HiveMgrCallback.Show_Login_Hive_Guest = null;
        HiveMgrCallback.Show_Login_Hive = null;

        //Unity Result Call
        HiveMgrCallback.OnHiveLoginResult = null;
        HiveMgrCallback.OnGuestLoginResult = null;
        HiveMgrCallback.OnHiveLogoutResult = null;
    }

    /// <summary>
    /// Every forwarding method below uses this field. It stays null until Initialize creates it, so
    /// calling those methods earlier throws a NullReferenceException.
    /// </summary>
    private static C2SModuleWrapper _c2sModuleWrapper = null;

    /// <summary>
    /// Filled in piece by piece: DeviceModel in Initialize, DID from the init result, and VID, UID
    /// and SessionToken from login results. The login callbacks read the values back from here.
    /// </summary>
    public static HiveUserInfo UserInfo;
    /// <summary>
    /// Holds the settings from the last Push_Description call, as they were after the wrapper call
    /// returned.
    /// </summary>
    public static PushDesc PushDesc;

    /// <summary>
    /// Set by ResultDelegate on login results: a typed non-select login sets IsGuest true, an
    /// untyped one sets it false, and both clear IsLogout.
    /// </summary>
    public static bool IsGuest = false;
    public static bool IsLogout = false;

    /// <summary>
    /// Returns true at once when already initialized, and reuses an existing wrapper instead of
    /// making a new one. If the initialize call returns false or anything throws, it returns false
    /// and leaves _initialized unset, so a later call retries the whole sequence.
    /// </summary>
    public bool Initialize()
    {
        if(_initialized) return true;

        UnityEngine.Debug.Log("##[Info] initialize HiveMgr !!!!");
        try
        {
            UserInfo.DeviceModel = UnityEngine.SystemInfo.deviceModel;

            if (_c2sModuleWrapper == null)
		        _c2sModuleWrapper = new C2SModuleWrapper();

            // Registered before C2SModule_Social_Initialize so that results from the initialize
            // call, handled as HIVE_COMMON_INIT, reach ResultDelegate. That handler may start an
            // automatic login on its own.
            _c2sModuleWrapper.C2SModule_Social_SetCommonResultDelegate(ResultDelegate);

            bool isSuccess = _c2sModuleWrapper.C2SModule_Social_Initialize();
            if (isSuccess == false)
                return false;

            UnityEngine.Debug.Log("##[Info] Success to initailize HiveMgr !!!");
        }
        catch (Exception e)
        {
            UnityEngine.Debug.LogFormat("##[Error] Failed to initialize hive : {0}", e.Message);
            
            return false;
        }

        _initialized = true;
        return true;
    }

	/// <summary>
	/// Sends a login with no parameter, unlike GuestLogin, which sends type guest. ResultDelegate
	/// also calls this when the init result's autoLoginType is platform.
	/// </summary>
	public bool HiveLogin(string vid = "")
	{
        return _c2sModuleWrapper.C2SModule_Sns_Login(null);
	}

    /// <summary>
    /// Requests a guest login by passing type guest. ResultDelegate also calls this when
    /// autoLoginType is guest.
    /// </summary>
    public bool GuestLogin(string vid = "")
    {
        C2SModule.Parameter parameter = new C2SModule.Parameter();
        parameter["type"] = "guest";
        return _c2sModuleWrapper.C2SModule_Sns_Login(parameter);
    }

    /// <summary>
    /// Called from ResultDelegate when a login result has type select. It fetches account info for
    /// both vids from the game server, then sends a second login of type select. That request
    /// carries currentVidData and usedVidData, and each holds a vid and a data object.
    /// </summary>
    private bool selectLogin(string curVid, string usedVid)
    {
        masquerade_netmodule.Res_General_GetVIDInfoList res = NetModule.General_GetVIDInfoList(curVid, usedVid);
        // If the server call returns null or a nonzero result, the select request is still sent,
        // but with both data objects empty.
        if (res == null || res.mResult != 0)
        {
            // error. 
            C2SModule.Parameter current_data = new C2SModule.Parameter();
            current_data["vid"] = curVid;
            C2SModule.Parameter current_parameter = new C2SModule.Parameter();
            current_data["data"] = current_parameter;

            C2SModule.Parameter use_data = new C2SModule.Parameter();
            use_data["vid"] = usedVid;
            C2SModule.Parameter used_parameter = new C2SModule.Parameter();
            use_data["data"] = used_parameter;

            C2SModule.Parameter parameter = new C2SModule.Parameter();
            parameter["type"] = "select";
            parameter["currentVidData"] = current_data;
            parameter["usedVidData"] = use_data;

            return _c2sModuleWrapper.C2SModule_Sns_Login(parameter);

        }

        C2SModule.Parameter current_data1 = new C2SModule.Parameter();
        current_data1["vid"] = curVid;
        C2SModule.Parameter current_parameter1 = new C2SModule.Parameter();

        // An entry matches when CompareTo returns 0. A vid absent from the returned list leaves
        // its data object empty instead of failing. For example, if only curVid is found,
        // currentVidData gets Name, Ruby and Gold, while usedVidData carries just the vid.
        masquerade_netmodule.VID_INFO current_info = res.mVIDIfnoList.Find(info => info.mVID.CompareTo(curVid) == 0);
        if (current_info != null)
        {
            current_parameter1["Name"] = current_info.mUserName;
            current_parameter1["Ruby"] = current_info.mRuby;
            current_parameter1["Gold"] = current_info.mGold;
        }
        current_data1["data"] = current_parameter1;

        C2SModule.Parameter use_data2 = new C2SModule.Parameter();
        use_data2["vid"] = usedVid;
        C2SModule.Parameter used_parameter2 = new C2SModule.Parameter();
        masquerade_netmodule.VID_INFO used_info = res.mVIDIfnoList.Find(info => info.mVID.CompareTo(usedVid) == 0);
        if (used_info != null)
        {
            used_parameter2["Name"] = used_info.mUserName;
            used_parameter2["Ruby"] = used_info.mRuby;
            used_parameter2["Gold"] = used_info.mGold;
        }
        use_data2["data"] = used_parameter2;


        C2SModule.Parameter parameter2 = new C2SModule.Parameter();
        parameter2["type"] = "select";
        parameter2["currentVidData"] = current_data1;
        parameter2["usedVidData"] = use_data2;

        return _c2sModuleWrapper.C2SModule_Sns_Login(parameter2);
        
    }

    /// <summary>
    /// Only sends the logout request; OnHiveLogoutResult is invoked from ResultDelegate when the
    /// HIVE_SNS_HIVE_LOGOUT result arrives.
    /// </summary>
    public bool HiveLogout()
    {
        bool bLogoutRet = _c2sModuleWrapper.C2SModule_Sns_Logout();

        return bLogoutRet;
    }
    
    /// <summary>
    /// The WebView methods differ only in the page key they pass: the SNS pages go through
    /// C2SModule_Sns_Show, and terms goes through C2SModule_Social_Show.
    /// </summary>
    public bool WebView_SNS_Home()
    {
        bool isSuccess = _c2sModuleWrapper.C2SModule_Sns_Show("home");
        return isSuccess;
    }

    public bool WebView_SNS_User()
    {
        bool isSuccess = _c2sModuleWrapper.C2SModule_Sns_Show("user");
        return isSuccess;
    }

    public bool WebView_SNS_Cafe()
    {
        bool isSuccess = _c2sModuleWrapper.C2SModule_Sns_Show("cafe");
        return isSuccess;
    }

    public bool WebView_SNS_ProfileImage()
    {
        bool isSuccess = _c2sModuleWrapper.C2SModule_Sns_Show("edit/profile/picture");
        return isSuccess;
    }

     public bool WebView_SNS_FindFriends()
    {
        bool isSuccess = _c2sModuleWrapper.C2SModule_Sns_Show("find_friends");
        return isSuccess;
    }

    public bool WebView_SNS_Inquiry()
    {
        bool isSuccess = _c2sModuleWrapper.C2SModule_Sns_Show("inquiry");
        return isSuccess;
    }

    public bool WebView_Social_Terms()
    {
        bool isSuccess = _c2sModuleWrapper.C2SModule_Social_Show("terms");
        return isSuccess;
    }

    /// <summary>
    /// Forwards every argument unchanged; the optional ones default to empty strings and zero
    /// bucket values.
    /// </summary>
    public void Push_Register(int pushId, string title, string message, string sound, long after, string type,
                              string bigMessage = "", string ticker = "", string icon = "", string active = "", string broadcastAction = "",
                              int bucketType = 0, int bucketSize = 0, string bigPicture = "")
    {
        _c2sModuleWrapper.C2SModule_Push_Register(pushId, title, message, sound, after, type, bigMessage, ticker, icon, active, broadcastAction, bucketType, bucketSize, bigPicture);
    }

    public void Push_UnRegister(int pushId)
    {
        _c2sModuleWrapper.C2SModule_Push_UnRegister(pushId);
    }

    /// <summary>
    /// The flags are passed to the wrapper by ref, so PushDesc receives their values after the
    /// call, including any the wrapper changed. PushDesc is updated even when the call returns
    /// false.
    /// </summary>
    public bool Push_Description(bool usePush, bool sound, bool vibrate, bool operationGCM, bool operationLocal, bool useNotice, bool useNight, C2SModule.CompletionHandler callbackFunc)
    {
        bool isSuccess = _c2sModuleWrapper.C2SModule_Push_Description(ref usePush, ref sound, ref vibrate, ref operationGCM, ref operationLocal, ref useNotice, ref useNight, callbackFunc);
        
        PushDesc.UsePush = usePush;
        PushDesc.Sound = sound;
        PushDesc.Vibrate = vibrate;
        PushDesc.OperationGCM = operationGCM;
        PushDesc.OperationLocal = operationLocal;
        PushDesc.UseNotice = useNotice;
        PushDesc.UseNight = useNight;

        return isSuccess;
    }

    /// <summary>
    /// The post methods choose their target with the first argument: null for the Hive post, or
    /// googleplus or facebook. Fields a target does not use are passed as null.
    /// </summary>
    public bool Sns_Post_Hive(string message, Texture2D image, string imageURL, string videoURL)
    {
        bool isSuccess = _c2sModuleWrapper.C2SModule_Sns_Post(null, null, message, image, imageURL, videoURL, null);

        return isSuccess;
    }

    public bool Sns_Post_GooglePlus(string message)
    {
        bool isSuccess = _c2sModuleWrapper.C2SModule_Sns_Post("googleplus", null, message, null, null, null, null);

        return isSuccess;
    }

    public bool Sns_Post_Facebook(string title, string message, Texture2D image, string appLinkURL)
    {

        bool isSuccess = _c2sModuleWrapper.C2SModule_Sns_Post("facebook", title, message, image, null, null, appLinkURL);

        return isSuccess;
    }

    /// <summary>
    /// Each friend method combines a target (null for Hive, or facebook) with a list kind (other,
    /// or receivedInvite for invitations already received).
    /// </summary>
    public bool Sns_Friends_Hive(int inviteCount, C2SModule.CompletionHandler callbackFunc)
    {
        bool isSuccess = _c2sModuleWrapper.C2SModule_Sns_Friends(null, "other", inviteCount, callbackFunc);

        return isSuccess;
    }

    public bool Sns_Friends_Facebook(int inviteCount, C2SModule.CompletionHandler callbackFunc)
    {
        bool isSuccess = _c2sModuleWrapper.C2SModule_Sns_Friends("facebook", "other", inviteCount, callbackFunc);

        return isSuccess;
    }

    public bool Sns_Friends_InviteMe_Facebook(int inviteCount, C2SModule.CompletionHandler callbackFunc)
    {
        bool isSuccess = _c2sModuleWrapper.C2SModule_Sns_Friends("facebook", "receivedInvite", inviteCount, callbackFunc);

        return isSuccess;
    }

    public bool Sns_Hive_InviteMessage(List<string> vidList, List<string> uidList, string message)
    {
        bool isSuccess = _c2sModuleWrapper.C2SModule_Sns_Hive_InviteMessage(vidList, uidList, message);

        return isSuccess;
    }

    public bool Sns_Facebook_InviteMessage(string message, C2SModule.CompletionHandler callbackFunc)
    {
        bool isSuccess = _c2sModuleWrapper.C2SModule_Sns_Facebook_InviteMessage(message, callbackFunc);

        return isSuccess;
    }

    public bool Sns_Facebook_IsLogin(C2SModule.CompletionHandler callbackFunc)
    {
        bool isSuccess = _c2sModuleWrapper.C2SModule_Sns_Facebook_Session("facebook", callbackFunc);

        return isSuccess;
    }

    public bool Sns_Facebook_User(C2SModule.CompletionHandler callbackFunc)
    {
        bool isSuccess = _c2sModuleWrapper.C2SModule_Sns_Facebook_User(callbackFunc);
        
        return isSuccess;
    }

    public bool Inapp_Restore(C2SModule.CompletionHandler callbackFunc)
    {
        UnityEngine.Debug.Log("##[info] hive - Inapp_Restore");
        bool isSuccess = _c2sModuleWrapper.C2SModule_Inapp_Restore(callbackFunc);

        return isSuccess;
    }

    /// <summary>
    /// ResultDelegate takes no action on HIVE_COMMON_INAPP_PURCHASE, so anything the caller needs
    /// from the purchase must come through callbackFunc.
    /// </summary>
    public bool Inapp_Purchase(string productId, int quantity, C2SModule.CompletionHandler callbackFunc)
    {
        UnityEngine.Debug.Log("##[info] hive - Inapp_Purchase");
        bool isSuccess = _c2sModuleWrapper.C2SModule_Inapp_Purchase(productId, quantity, callbackFunc);

        return isSuccess;
    }

    public bool Inapp_Finish(bool isPurchaseSuccess)
    {
        UnityEngine.Debug.Log("##[info] hive - Inapp_Finish");

        bool isSuccess = _c2sModuleWrapper.C2SModule_Inapp_Finish(isPurchaseSuccess);

        return isSuccess;
    }

    /// <summary>
    /// Maps the enum to the event string the tracker receives; for example, HiveFirstLogin becomes
    /// HIVE First Login. Max and any undefined value return false.
    /// </summary>
    public bool Tracker_SendEvent(TRACKER_EVENT enumEvent)
    {
        string strEvent = string.Empty;

        switch (enumEvent)
        {
            case TRACKER_EVENT.TutorialComplete:
                strEvent = "TutorialComplete";
                break;

            case TRACKER_EVENT.HiveFirstLogin:
                strEvent = "HIVE First Login";
                break;

            case TRACKER_EVENT.DailyDungeonComplete:
                strEvent = "Daily Dungeon Complete";
                break;
            default:
                return false;
        }

        bool isSuccess = _c2sModuleWrapper.C2SModule_Tracker_SendEvent(strEvent);

        return isSuccess;
    }

    /// <summary>
    /// Every Promotion_Show method builds the same arguments: server from BranchInfo.ISZSN and
    /// character 0. MiniJSON serializes them into one JSON object string. The methods differ only
    /// in promotion type and forced flag: Notice and Event let the caller choose forced, and the
    /// others always pass true.
    /// </summary>
    public bool Promotion_Show_Notice(bool forced = false)
    {
        Debug.Log("##[info] Promotion_Show_Notice !!!");
        Dictionary<string, string> args = new Dictionary<string, string>();

        args.Add("server", BranchInfo.ISZSN);				// 헤라는 ZSN, 일반은 0
        args.Add("character", "0");				// 고정값
        string _strArgs = Json.Serialize(args);
        // ResultDelegate also calls this method, with forced false, when an offerwall-state result
        // has type fullBanner.
        return _c2sModuleWrapper.C2SModule_Promotion_Show("notice", forced, _strArgs, 0);
    }
    
    public bool Promotion_Show_Event(bool forced)
    {
        Debug.Log("##[info] Promotion_Show_Event !!!");
        Dictionary<string, string> args = new Dictionary<string, string>();

        args.Add("server", BranchInfo.ISZSN);				// 헤라는 ZSN, 일반은 0
        args.Add("character", "0");				// 고정값
        string _strArgs = Json.Serialize(args);



        return _c2sModuleWrapper.C2SModule_Promotion_Show("event", forced, _strArgs, 0);
    }
    public bool Promotion_Show_FullBanner()
    {
        Debug.Log("##[info] Promotion_Show_FullBanner !!!");
        Dictionary<string, string> args = new Dictionary<string, string>();

        args.Add("server", BranchInfo.ISZSN);				// 헤라는 ZSN, 일반은 0
        args.Add("character", "0");				// 고정값
        string _strArgs = Json.Serialize(args);
        return _c2sModuleWrapper.C2SModule_Promotion_Show("fullBanner", true, _strArgs, 0);
    }

    public bool Promotion_Show_Offerwall()
    {
        Debug.Log("##[info] Promotion_Show_Offerwall !!!");
        Dictionary<string, string> args = new Dictionary<string, string>();
        args.Add("server", BranchInfo.ISZSN);				// 헤라는 ZSN, 일반은 0
        args.Add("character", "0");				// 고정값
        string _strArgs = Json.Serialize(args);
        return _c2sModuleWrapper.C2SModule_Promotion_Show("offerwall", true, _strArgs, 0);
    }

    public bool Promotion_Show_NoticeOnly()
    {
        Debug.Log("##[info] Promotion_Show_NoticeOnly !!!");
        Dictionary<string, string> args = new Dictionary<string, string>();

        args.Add("server", BranchInfo.ISZSN);				// 헤라는 ZSN, 일반은 0
        args.Add("character", "0");				// 고정값
        string _strArgs = Json.Serialize(args);
        return _c2sModuleWrapper.C2SModule_Promotion_Show("noticeOnly", true, _strArgs, 0);
    }

    public bool Promotion_Show_CustomWebview()
    {
        Debug.Log("##[info] Promotion_Show_CustomWebview !!!");
        Dictionary<string, string> args = new Dictionary<string, string>();
        args.Add("server", BranchInfo.ISZSN);				// 헤라는 ZSN, 일반은 0
        args.Add("character", "0");				// 고정값
        string _strArgs = Json.Serialize(args);
        return _c2sModuleWrapper.C2SModule_Promotion_Show("customWebview", true, _strArgs, 0);
    }

    public bool Promotion_Show_Review()
    {
        Debug.Log("##[info] Promotion_Show_Review !!!");
        Dictionary<string, string> args = new Dictionary<string, string>();

        args.Add("server", BranchInfo.ISZSN);				// 헤라는 ZSN, 일반은 0
        args.Add("character", "0");				// 고정값
        string _strArgs = Json.Serialize(args);
        return _c2sModuleWrapper.C2SModule_Promotion_Show("review", true, _strArgs, 0);
    }

    public bool Promotion_Show_MoreGames()
    {
        Debug.Log("##[info] Promotion_Show_MoreGames !!!");
        Dictionary<string, string> args = new Dictionary<string, string>();
        args.Add("server", BranchInfo.ISZSN);				// 헤라는 ZSN, 일반은 0
        args.Add("character", "0");				// 고정값
        string _strArgs = Json.Serialize(args);
        return _c2sModuleWrapper.C2SModule_Promotion_Show("moreGames", true, _strArgs, 0);
    }

    /// <summary>
    /// Returns the wrapper's state value directly. The asynchronous
    /// HIVE_PROMOTION_GET_OFFERWALL_STATE result is handled separately in ResultDelegate.
    /// </summary>
    public int Promotion_GetOfferwallState()
    {
        int state = _c2sModuleWrapper.C2SModule_Promotion_GetOfferwallState();
        return state;
    }

    /// <summary>
    /// The single entry point for wrapper results, dispatched by api. Any error stops dispatch: it
    /// is logged and forwarded to OnErrorHive with its code and message. An exception anywhere
    /// inside, such as a failed cast of a result value, is reported to the crash tool and
    /// swallowed, which can leave state partly updated.
    /// </summary>
    private void ResultDelegate(C2SModule.Api api, C2SModule.Parameter arg, C2SModule.Error error)
    {
        try
        {
            UnityEngine.Debug.Log("##[Info] ResultDelegate : " + api.ToString());

            if (error != null)
            {
                _c2sModuleWrapper.c2sLog(error);
                
                //Unity Callback error
                if (HiveMgrCallback.OnErrorHive != null)
                {
                    HiveMgrCallback.OnErrorHive(error.code, error.message);
                }

                return;
            }

            switch (api)
            {
                case C2SModule.Api.HIVE_COMMON_INIT:
                    // An autoLoginType of platform or guest starts that login at once. A value of
                    // authorized invokes Show_Login_Hive. Any other value, including a non-string
                    // one that casts to null, invokes Show_Login_Hive_Guest.
                    UserInfo.DID = arg["did"] as string;
                    UnityEngine.Debug.Log("##[info] did : " + UserInfo.DID);

                    if (arg.ContainsKey("autoLoginType"))
                    {
                        string autoLoginType = arg["autoLoginType"] as string;
                        if (autoLoginType != null && autoLoginType.Equals("platform"))
                        {
                            HiveLogin();
                        }
                        else if(autoLoginType != null && autoLoginType.Equals("guest"))
                        {
                            GuestLogin();
                        }
                        else if(autoLoginType != null && autoLoginType.Equals("authorized"))
                        {
                            Debug.Log("##[info] autoLoginType - authorized !!");

                            if (HiveMgrCallback.Show_Login_Hive != null)
                            {
                                HiveMgrCallback.Show_Login_Hive();
                            }
                        }
                        else
                        {
                            Debug.Log("##[info] autoLoginType - authorized is null !!");

                            if (HiveMgrCallback.Show_Login_Hive_Guest != null)
                            {
                                HiveMgrCallback.Show_Login_Hive_Guest();
                            }
                        }
                    }
                    else
                    {
                        UnityEngine.Debug.Log("##[info] autoLoginType is null !!");
                        // Without autoLoginType, isAuthorized chooses between the same two
                        // callbacks. A missing key counts as false, and a value that is not a bool
                        // throws and is caught below.
                        bool isAuthorized = arg.ContainsKey("isAuthorized") ? (bool)arg["isAuthorized"] : false;
                        if (isAuthorized)
                        {
                            if (HiveMgrCallback.Show_Login_Hive != null)
                            {
                                HiveMgrCallback.Show_Login_Hive();
                            }
                        }
                        else
                        {
                            if (HiveMgrCallback.Show_Login_Hive_Guest != null)
                            {
                                HiveMgrCallback.Show_Login_Hive_Guest();
                            }
                        }
                    }
                    
                    break;

                case C2SModule.Api.HIVE_COMMON_INAPP_PURCHASE:
                    break;

                case C2SModule.Api.HIVE_COMMON_INAPP_REQUEST_PRODUCT:
                    break;

                case C2SModule.Api.HIVE_PROMOTION_GET_OFFERWALL_STATE:
                    {
                        long offerwallState = arg.ContainsKey("offerwallState") ? (long)arg["offerwallState"] : -15;
                        string type = arg.ContainsKey("type") ? arg["type"] as string : null;
                        // Only the type is acted on: a fullBanner state result opens the notice
                        // promotion with forced false.
                        if (type != null && type.Equals("fullBanner"))
                        {
                            Promotion_Show_Notice();
                        }
                    }
                    break;

                case C2SModule.Api.HIVE_PUSH_CLICK_HANDLER:
                    break;

                case C2SModule.Api.HIVE_QPUSH_CLICK_HANDLER:
                    break;

                case C2SModule.Api.HIVE_SNS_FACEBOOK_LOGIN:
                    // The token is stored even when authorization fails. The callback passes VID
                    // and UID as they were left by the last Hive login result.
                    UserInfo.SessionToken = arg.ContainsKey("sessionToken") ? arg["sessionToken"] as string : null;
                    bool isFacebookAuthorized = arg.ContainsKey("isAuthorized") ? (bool)arg["isAuthorized"] : false;
                    if (isFacebookAuthorized && HiveMgrCallback.OnFacebookLoginResult != null)
                    {
                        HiveMgrCallback.OnFacebookLoginResult(UserInfo.VID, UserInfo.UID,
                                                                UserInfo.SessionToken, OSType, 
                                                                UserInfo.DeviceModel, UserInfo.DID);
                    }
                    break;

                case C2SModule.Api.HIVE_SNS_HIVE_LOGIN:
                    UnityEngine.Debug.Log("##[info] login");
                    // The type key splits login results three ways: select hands both vids to
                    // selectLogin, any other type is treated as a guest login, and no type means a
                    // normal login.
                    if (arg.ContainsKey("type"))
                    {
                        string type = arg["type"] as string;
                        if (type != null && type.Equals("select"))
                        {
                            string currentVid = arg["currentVid"] as string;
                            string usedVid = arg["usedVid"] as string;
                            selectLogin(currentVid, usedVid); // 해당 vid의 유저정보 가져온 후 selectLogin을 불러준다.
                        }
                        else
                        {
                            UnityEngine.Debug.Log("##[info] guest login");
                            IsLogout = false;
                            IsGuest = true;
                            // UID is not read in this branch, so OnGuestLoginResult receives
                            // whatever UID an earlier login stored.
                            UserInfo.VID = arg["vid"] as string;
                            UserInfo.SessionToken = arg["sessionToken"] as string;

                            if (HiveMgrCallback.OnGuestLoginResult != null)
                            {
                                HiveMgrCallback.OnGuestLoginResult(UserInfo.VID, UserInfo.UID,
                                                   UserInfo.SessionToken, OSType,
                                                   UserInfo.DeviceModel, UserInfo.DID);
                            }
                        }
                    }
                    else
                    {
                        UnityEngine.Debug.Log("##[info] normal login");
                        IsLogout = false;
                        IsGuest = false;
                        UserInfo.VID = arg["vid"] as string;
                        UserInfo.UID = arg["uid"] as string;
                        UserInfo.SessionToken = arg["sessionToken"] as string;

                        if (HiveMgrCallback.OnHiveLoginResult != null)
                        {
                            HiveMgrCallback.OnHiveLoginResult(UserInfo.VID, UserInfo.UID,
                                               UserInfo.SessionToken, OSType,
                                               UserInfo.DeviceModel, UserInfo.DID);
                        }
                    }
                    break;

                case C2SModule.Api.HIVE_SNS_HIVE_LOGOUT:
                    {
                        if (HiveMgrCallback.OnHiveLogoutResult != null)
                        {
                            HiveMgrCallback.OnHiveLogoutResult();
                        }
                    }
                    break;

                case C2SModule.Api.HIVE_SNS_HIVE_REQUEST_EXTERNAL_PROFILE:
                    break;

                case C2SModule.Api.HIVE_SNS_HIVE_PROFILE:
                    break;
                case C2SModule.Api.HIVE_SNS_HIVE_SHOW:
                    break;
                case C2SModule.Api.HIVE_SNS_HIVE_FRIENDS:
                    break;
                case C2SModule.Api.HIVE_SNS_HIVE_SELECT_INVITABLE_FRIENDS:
                    break;
                case C2SModule.Api.HIVE_SOCIAL_INAPP_GET_PRODUCTS_LIST:
                    // The product list is cleared and rebuilt from the result. When the result has
                    // no list key, the old entries stay.
                    if (arg.ContainsKey("list"))
                    {
                        UnityEngine.Debug.Log("##[info] pid list is not null !!!");
                        List<object> products = arg["list"] as List<object>;
                        InAppProductList.ProductList.Clear();
                        // Each entry must be a string-keyed dictionary, with amountMicros as a
                        // 64-bit integer. Any other shape throws and is reported below, and the
                        // products after it are not added.
                        foreach (Dictionary<string, object> product in products)
                        {
                            ProductInfo productInfo;
                            productInfo = new ProductInfo();
                            productInfo.PID = product["pid"] as string;
                            UnityEngine.Debug.Log("##[info] pid : " + productInfo.PID);
                            productInfo.FormattedString = product["formattedString"] as string;
                            UnityEngine.Debug.Log("##[info] formattedString : " + productInfo.FormattedString);
                            productInfo.LocalizedTitle = product["localizedTitle"] as string;
                            UnityEngine.Debug.Log("##[info] localizedTitle : " + productInfo.LocalizedTitle);
                            productInfo.LocalizedDescription = product["localizedDescription"] as string;
                            UnityEngine.Debug.Log("##[info] localizedDescription : " + productInfo.LocalizedDescription);
                            productInfo.CurrencyCode = product["currencyCode"] as string;
                            UnityEngine.Debug.Log("##[info] currencyCode : " + productInfo.CurrencyCode);
                            productInfo.AmountMicros = ((Int64)product["amountMicros"]).ToString();
                            UnityEngine.Debug.Log("##[info] amountMicros : " + productInfo.AmountMicros);

                            // For KRW, the first character is taken as the currency symbol. The
                            // rest is parsed after removing commas, and int.Parse throws if what
                            // remains is not a plain integer.
                            if (productInfo.CurrencyCode.Equals("KRW"))
                            {
                                string _strFormattedString = productInfo.FormattedString.Substring(1);
                                _strFormattedString = _strFormattedString.Replace(",", string.Empty);

                                UnityEngine.Debug.Log("##[info] productInfo.FormattedString : " + _strFormattedString);
                                int _nMarketPriceKRW = int.Parse(_strFormattedString);

                                // The price is raised by 10 percent, with the fraction truncated,
                                // then regrouped with the current culture's separator. For
                                // example, ₩1,100 parses to 1100, gains 110, and becomes ₩1,210.
                                _nMarketPriceKRW += (int)(((float)_nMarketPriceKRW) * 0.1f);

                                productInfo.FormattedString = string.Concat(productInfo.FormattedString[0], _nMarketPriceKRW.ToString("#,0"));
                            }
                            else
                            {
                                // Other currencies only have | replaced by a space. For TWD prices
                                // that lack NT$, every $ becomes NT$, so $150 reads NT$150.
                                productInfo.FormattedString = productInfo.FormattedString.Replace('|', ' ');

                                if (productInfo.CurrencyCode.Equals("TWD"))
                                {
                                    if (productInfo.FormattedString.Contains("NT$") == false)
                                    {
                                        productInfo.FormattedString = productInfo.FormattedString.Replace("$", "NT$");
                                    }
                                }
                            }

                            InAppProductList.ProductList.Add(productInfo);

                        }
                    }
                    else
                    {
                        UnityEngine.Debug.Log("##[info] pid list is null !!!");
                    }
                    break;
                case C2SModule.Api.HIVE_TOACCOUNT_GET_PURCHASE_HISTORY:
                    break;
                case C2SModule.Api.HIVE_TRACKER_SEND_EVENT:
                    break;
                case C2SModule.Api.HIVE_TRACKER_SET_USER_ATTRIBUTE:
                    break;
                case C2SModule.Api.HIVE_TRACKER_SEND_PAYMENT_INFO:
                    break;
                case C2SModule.Api.HIVE_PUSH_REGISTER:
                    break;
                case C2SModule.Api.HIVE_PUSH_UNREGISTER:
                    break;

                default:
                    break;
            }
        }
        catch(Exception e)
        {
            CrashReportToolWrapper.LogHandledException(e);
        }
    }
}
