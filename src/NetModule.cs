/*
 * Gives the rest of the game one static entry point to the game server. All requests run through a
 * single NetSession component that NET() creates on first use, keeps in _net and places on a
 * GameObject that survives scene loads, so ServerIP and ServerPort must be set before that first
 * call. Most methods copy their arguments into a Req_ object, call the matching fn_ method on
 * NET() and return the response unchanged, leaving callers to test it, usually with CheckResult.
 * GetCharacterList checks its own result and rebuilds GameMgr's UserInfo character list, and
 * GetMessageByChat runs its request as a coroutine through GameMgr.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using masquerade_netmodule;

/// <summary>
/// All members are static, so the session and the server settings are shared by every caller in the
/// process.
/// </summary>
public class NetModule
{

	/// <summary>
	/// Null until NET() first creates the session; after that the same component is reused for
	/// every request for the rest of the run.
	/// </summary>
	private static NetSession _net;

    /// <summary>
    /// Read only when NET() first builds the session, so assigning a new address after that does
    /// not change the session already in use.
    /// </summary>
    public static string ServerIP = "game-server.example";
    /// <summary>
    /// Paired with ServerIP; like it, a new value takes effect only if it is set before the first
    /// NET() call.
    /// </summary>
    public static int ServerPort = 21001;
    
    /// <summary>
    /// Creates the session lazily. The first call makes a GameObject named "NetSession", attaches a
    /// NetSession component, stores it in _net, passes it ServerIP and ServerPort and marks the
    /// object DontDestroyOnLoad. Every later call returns the cached component through the early
    /// exit.
    /// </summary>
    public static NetSession NET()
	{
        try
        {
            if (_net != null)
                return _net;
    
            Debug.Log("NetSession setServerInfo   IP : " + ServerIP + " Port : " + ServerPort);
            GameObject NetSession = new GameObject("NetSession");
            // _net must be assigned before the NET() calls below, because those calls return it
            // through the early exit instead of creating a second GameObject.
            _net = NetSession.AddComponent<NetSession>();
    
            NET().setServerInfo(ServerIP, ServerPort, 3);
            // Keeps the GameObject, and the session on it, alive when Unity loads a new scene;
            // without this the cached _net would refer to a destroyed component after the first
            // scene change.
            GameObject.DontDestroyOnLoad(NET().gameObject);

        }
        catch (System.Exception ex)
        {
            // An exception during setup is reported through the crash-report wrapper and not
            // rethrown; whatever _net holds is then returned, which is null if the failure came
            // before AddComponent returned.
            CrashReportToolWrapper.LogHandledException(ex);
        }

		return _net;
	}

    /// <summary>
    /// Turns a response into a pass or fail flag and shows the matching popup. A null response
    /// opens the disconnected alert, mResult 0 passes silently, and any other code opens the server
    /// error box for that code; for example mResult 5 shows the box for 5 and returns false.
    /// </summary>
    static public bool CheckResult(ResBase ret)
    {
        if (ret == null) {
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
            return false;
        }
		else if(ret.mResult == 0) {
            return true;
        }

        ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(ret.mResult, null);
        return false;
    }

    /// <summary>
    /// Copies vid, uid, sessionKey, osType, deviceName, did and loginType into one login request
    /// and sends it; the response comes back unchecked, so the caller must test mResult.
    /// </summary>
    public static Res_General_Login_Hive General_Login_Hive(string vid, string uid, string sessionKey, byte osType, string deviceName, string did, byte loginType)
    {
        Req_General_Login_Hive reqObj;
        reqObj = new Req_General_Login_Hive();
        reqObj.mVID = vid;
        reqObj.mUID = uid;
        reqObj.mVIDSessionKey = sessionKey;
        reqObj.mOSType = osType;
        reqObj.mDeviceName = deviceName;
        reqObj.mDID = did;
        reqObj.mLoginType = loginType;

        return NET().fn_General_Login_Hive(reqObj);
    }

    /// <summary>
    /// Fills the login request from vid, uid, sessionKey, osType, deviceName and did and sends it
    /// to fn_General_Login_HiveFake rather than fn_General_Login_Hive.
    /// </summary>
    public static Res_General_Login_Hive General_Login_HiveFake(string vid, string uid, string sessionKey, byte osType, string deviceName, string did, byte loginType)
    {
        Req_General_Login_Hive reqObj;
        reqObj = new Req_General_Login_Hive();
        reqObj.mVID = vid;
        reqObj.mUID = uid;
        reqObj.mVIDSessionKey = sessionKey;
        reqObj.mOSType = osType;
        reqObj.mDeviceName = deviceName;
        reqObj.mDID = did;

        return NET().fn_General_Login_HiveFake(reqObj);
    }

    /// <summary>
    /// Sends only the new name; the result is the base response type, so the caller can read just
    /// the result code, typically through CheckResult.
    /// </summary>
    public static ResBase ChangeUserName(string nickName, DelegateMsgBoxResult onDel)
    {
        Req_General_ChangeUserName reqObj;
        reqObj = new Req_General_ChangeUserName();
        reqObj.mUserNewName = nickName;

        return NET().fn_General_ChangeUserName(reqObj);
    }

    /// <summary>
    /// Sends no request object; a null response, which CheckResult treats as a disconnection,
    /// reaches the caller unchanged.
    /// </summary>
    static public Res_General_GetUserInfo General_GetUserInfo()
    {
        return NET().fn_General_GetUserInfo();
    }
    /// <summary>
    /// Reads getUserIdx from the session directly instead of building a request object.
    /// </summary>
    static public long GetUserIdx()
    {
        return NET().getUserIdx();
    }

    /// <summary>
    /// Fetches the character list and rebuilds GameMgr's UserInfo.CharacterList from it. On a null
    /// or failed response CheckResult shows its popup and false is returned with the cached list
    /// untouched; on success the list is cleared, one CharacterSlot is added per server entry in
    /// server order, and true is returned.
    /// </summary>
    public static bool GetCharacterList()
    {
        Res_General_GetCharacterlist resGeneral_GetCharacterlist;
        resGeneral_GetCharacterlist = NET().fn_General_GetCharacterlist();  
        
        if (CheckResult(resGeneral_GetCharacterlist) == false)
            return false;

        // Clearing first makes each call a full replace; without it every refresh would append
        // second copies of characters already listed.
        ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ClearCharacterList();

        for (int nIndex = 0; nIndex < resGeneral_GetCharacterlist.mCharacterList.Count; ++nIndex)
        {
            CharacterSlot charSlot = new CharacterSlot();

            // The static character data is looked up by the server's mCharID; a missing entry is
            // only logged, and the slot is still built and added with Data null.
            charSlot.Data = Singleton<DataMgr>.Inst.GetPCData(resGeneral_GetCharacterlist.mCharacterList[nIndex].mCharID);
            if (null == charSlot.Data) {
                Debug.LogError("##[Error]## Not Find PCData Index : " + resGeneral_GetCharacterlist.mCharacterList[nIndex].mCharID);
            }

            charSlot.Info = resGeneral_GetCharacterlist.mCharacterList[nIndex];
            // The level from the server is cast to int before building the properties, so a
            // character at level 12 gives CharacterProperty(data, 12).
            charSlot.CharProp = new CharacterProperty(charSlot.Data, (int)charSlot.Info.mLevel);

            ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.CharacterList.Add(charSlot);
        }

        return true;
    }   

    /// <summary>
    /// Plain pass-through with no request object; the money response is returned without a result
    /// check.
    /// </summary>
    public static Res_General_GetMoneyInfo GetMoneyInfo()
    {
        return NET().fn_General_GetMoneyInfo();
    }   


	/// <summary>
	/// Same pass-through shape as GetMoneyInfo, returning the VIP response unchecked.
	/// </summary>
	public static Res_General_GetVIPInfo GetVIPInfo()
	{
		return NET().fn_General_GetVIPInfo();
	}

    /// <summary>
    /// The request carries one id formed by adding the two arguments, so frameID 1000 and faceID 23
    /// send mBadgeID 1023. Any pair with the same sum sends the same value, so callers must choose
    /// ids whose sum is the intended badge.
    /// </summary>
    public static ResBase SetBadgeID(int frameID, int faceID)
    {
        Req_General_SetBadgeID reqObj;
        reqObj = new Req_General_SetBadgeID();
        reqObj.mBadgeID = frameID + faceID;

        return NET().fn_General_SetBadgeID(reqObj);
    }

    /// <summary>
    /// An id of 0 is rejected before anything is sent: null is returned, which CheckResult reports
    /// as a disconnection. Any other id is sent as the selected character.
    /// </summary>
    static public ResBase SetSelectCharacter(int selectCharacterID)
    {
        if (selectCharacterID == 0)
            return null;

        Req_General_SelectCharacter reqObj;
        reqObj = new Req_General_SelectCharacter();
        reqObj.mCharID = selectCharacterID;

        return NET().fn_General_SelectCharacter(reqObj);
    }

    /// <summary>
    /// Sends a single quest id to accept; the response is returned unchecked.
    /// </summary>
    public static Res_Quest_Accept Quest_Accept(int questID)
    {
        Req_Quest_Accept reqObj;
        reqObj = new Req_Quest_Accept();
        reqObj.mQuestID = questID;

        return NET().fn_Quest_Accept(reqObj);
    }

    /// <summary>
    /// Sends the quest id whose reward is being claimed, with the same unchecked return as
    /// Quest_Accept.
    /// </summary>
    public static Res_Quest_Reward Quest_Reward(int questID)
    {
        Req_Quest_Reward reqObj;
        reqObj = new Req_Quest_Reward();
        reqObj.mQuestID = questID;

        return NET().fn_Quest_Reward(reqObj);
    }

    public static Res_Quest_GetList Quest_GetList()
    {
        return NET().fn_Quest_GetList();
    }

    public static Res_Stage_GetStamina Stage_GetStamina()
    {
        return NET().fn_Stage_GetStamina();
    }   
    
    public static Res_Stage_GetSpotList Stage_GetSpotList()
    {
        return NET().fn_Stage_GetSpotList();
    }   

    /// <summary>
    /// mQuestID defaults to 0, so callers that start a stage without a quest send 0 and only
    /// quest-driven starts pass an id.
    /// </summary>
    public static Res_Stage_StartGame Stage_StartGame( int spotID, int stageID, int mQuestID = 0)
    {
        Req_Stage_StartGame reqObj = new Req_Stage_StartGame();
		reqObj.mSpotID = spotID;
		reqObj.mStageID = stageID;
        reqObj.mQuestID = mQuestID;

        return NET().fn_Stage_StartGame(reqObj);
    }

    /// <summary>
    /// The caller builds the whole end-of-stage request; this wrapper only forwards it.
    /// </summary>
    static public Res_Stage_EndGame Stage_EndGame(Req_Stage_EndGame clearStage)
    {
        return NET().fn_Stage_EndGame(clearStage);
    }


	/// <summary>
	/// Sends only the stage id; the base response type leaves the caller just the result code.
	/// </summary>
	public static ResBase Stage_GiveupGame(int mStageID)
	{
		Req_Stage_GiveupGame reqObj;
		reqObj = new Req_Stage_GiveupGame();

		reqObj.mStageID = mStageID;

		return NET().fn_Stage_GiveupGame(reqObj);
    }
    
    /// <summary>
    /// Sends only the stage id to continue; the continue response is returned as-is.
    /// </summary>
    public static Res_Stage_Continue Stage_ContinueGame(int stageID)
    {
        Req_Stage_Continue reqObj;
        reqObj = new Req_Stage_Continue();

        reqObj.mStageID = stageID;

        return NET().fn_Stage_ContinueGame(reqObj);
    }

    public static Res_GambleHammer_GetInfo GambleHammer_GetInfo()
    {
        return NET().fn_GambleHammer_GetInfo();
    }

    /// <summary>
    /// The caller builds the whole use request; it is forwarded without change.
    /// </summary>
    public static Res_GambleHammer_Use GambleHammer_Use(Req_GambleHammer_Use useGambleHammer)
    {
        return NET().fn_GambleHammer_Use(useGambleHammer);
    }

    public static Res_Skill_GetList Skill_GetList()
    {
        return NET().fn_Skill_GetList();
    }

    /// <summary>
    /// Sends the skill id together with one material item index in a single upgrade request.
    /// </summary>
    public static Res_Skill_Upgrade Skill_Upgrade(int skillID, long materialIdx)
    {
        Req_Skill_Upgrade reqObj;
        reqObj = new Req_Skill_Upgrade();

        reqObj.mSkillID = skillID;
        reqObj.mMaterialIdx = materialIdx;

        return NET().fn_Skill_Upgrade(reqObj);
    }

    /// <summary>
    /// Sends a freshly created request with no fields set here.
    /// </summary>
    public static Res_Preset_GetInfo Preset_GetInfo()
    {
        Req_Preset_GetInfo reqObj;
        reqObj = new Req_Preset_GetInfo();

        return NET().fn_Preset_GetInfo(reqObj);
    }

    /// <summary>
    /// Sends the survey id whose state is wanted.
    /// </summary>
    public static Res_General_GetSurveyInfo General_GetSurveyInfo(int surveyID)
    {
        Req_General_GetSurveyInfo reqObj;
        reqObj = new Req_General_GetSurveyInfo();

        reqObj.mSurveyID = surveyID;

        return NET().fn_General_GetSurveyInfo(reqObj);
    }

    /// <summary>
    /// Sends the survey id together with the chosen value as a byte.
    /// </summary>
    public static Res_General_SetSurveyInfo General_SetSurveyInfo(int surveyID, byte choiceValue)
    {
        Req_General_SetSurveyInfo reqObj;
        reqObj = new Req_General_SetSurveyInfo();

        reqObj.mSurveyID = surveyID;
        reqObj.mChoiceValue = choiceValue;

        return NET().fn_General_SetSurveyInfo(reqObj);
    }

    public static Res_General_GetVIDInfoList General_GetVIDInfoList(string curVid, string usedVid)
    {
        Req_General_GetVIDInfoList reqObj;
        reqObj = new Req_General_GetVIDInfoList();

        // Clearing first makes the list hold exactly these two entries, curVid at position 0 and
        // usedVid at 1, even if the request type starts with items; equal values are both sent.
        reqObj.mVIDList.Clear();
        reqObj.mVIDList.Add(curVid);
        reqObj.mVIDList.Add(usedVid);

        return NET().fn_General_GetVIDInfoList(reqObj);
    }

    public static Res_General_GetCityInfo General_GetCityInfo()
    {
        Req_General_GetCityInfo reqObj;
        reqObj = new Req_General_GetCityInfo();

        return NET().fn_General_GetCityInfo(reqObj);
    }

    /// <summary>
    /// Sends did and ostype as the completion report for the file download.
    /// </summary>
    public static ResBase General_CompleteFileDownload(string did, byte ostype)
    {
        Req_General_CompleteFileDownload reqObj;
        reqObj = new Req_General_CompleteFileDownload();

        reqObj.mDID = did;
        reqObj.mOSType = ostype;

        return NET().fn_General_CompleteFileDownload(reqObj);
    }


    /// <summary>
    /// Takes no arguments; both fields are fixed, so every call sends the same two values.
    /// </summary>
    public static ResBase General_SetStarWatch()
    {
        Req_General_SetStarWatch reqObj;
        reqObj = new Req_General_SetStarWatch();

        reqObj.mOSType = 1; // 1:AOS 2:IOS
        reqObj.mStep = (byte)1; //1:별 해상도 2:별 파티클

        return NET().fn_General_SetStarWatch(reqObj);
    }


    #region StageClearReward

    /// <summary>
    /// Sends an empty request and returns the reward response unchecked.
    /// </summary>
    public static Res_Stage_Reward_TotalClearStar General_Stage_Reward_TotalClearStar()
    {
        Req_Stage_Reward_TotalClearStar reqObj;
        reqObj = new Req_Stage_Reward_TotalClearStar();

        return NET().fn_Stage_Reward_TotalClearStar(reqObj);
    }

    #endregion

    #region Mask_IllustatedBook
    /// <summary>
    /// The wrapper name keeps the spelling IllustatedBook while the session method is
    /// fn_Mask_GetIllustratedBook, so a search for one spelling misses the other.
    /// </summary>
    public static Res_Mask_GetIllustatedBook Mask_GetIllustatedBook()
    {        
        return NET().fn_Mask_GetIllustratedBook();
    }

    #endregion

    #region PVP
    /// <summary>
    /// Ranking queries need no request object and return the session's response directly.
    /// </summary>
    public static Res_PVP_GetSeasonRanking PVP_GetSeasonRanking()
    {
        return NET().fn_PVP_GetSeasonRanking();
    }
    public static Res_PVP_GetFriendRanking PVP_GetFriendRanking()
    {
        return NET().fn_PVP_GetFriendRanking();
    }
    /// <summary>
    /// Sends the index of the user chosen as the opponent; the start response is returned as-is.
    /// </summary>
    public static Res_PVP_StartBattle PVP_StartBattle(long browsingUserIdx)
    {
        Req_PVP_StartBattle reqObj;
        reqObj = new Req_PVP_StartBattle();

        reqObj.mBrowsingUserIdx = browsingUserIdx;

        return NET().fn_PVP_StartBattle(reqObj);
    }
    /// <summary>
    /// Sends the caller's PvP session key with a result byte and the clear time as an int, all in
    /// one end request.
    /// </summary>
    public static Res_PVP_EndBattle PVP_EndBattle(string sessionKey, byte pvpResult, int clearTime)
    {
        Req_PVP_EndBattle reqObj;
        reqObj = new Req_PVP_EndBattle();

        reqObj.mPVPSessionKey = sessionKey;
        reqObj.mPVPResult = pvpResult;
		reqObj.mClearTime = clearTime;

        return NET().fn_PVP_EndBattle(reqObj);
    }
    /// <summary>
    /// The PvP calls from here down are no-argument pass-throughs that return each response
    /// unchecked.
    /// </summary>
    public static Res_PVP_ConfirmReward PVP_ConfirmReward()
    {
        return NET().fn_PVP_ConfirmReward();
    }
    public static Res_PVP_BrowsingUser PVP_BrowsingUser()
    {
        return NET().fn_PVP_BrowsingUser();
    }
    public static Res_PVP_RebrowsingUser PVP_RebrowsingUser()
    {
        return NET().fn_PVP_RebrowsingUser();
    }
    public static Res_PVP_GetUserInfo PVP_GetUserInfo()
    {
        return NET().fn_PVP_GetUserInfo();
    }

    public static Res_PVP_ResetTicket PVP_ResetTicket()
    {
        return NET().fn_PVP_ResetTicket();
    }
    public static Res_PVP_ChangeGroup PVP_ChangeGroup()
    {
        return NET().fn_PVP_ChangeGroup();
    }
	/// <summary>
	/// Returns the base response type, so only the result code is available to the caller.
	/// </summary>
	public static ResBase PVP_JoinReward()
	{
		return NET().fn_PVP_JoinReward();
	}

	#endregion

	#region CHAT
	/// <summary>
	/// Asks the session for a chat channel id without any request object.
	/// </summary>
	public static Res_Chat_GetChannelID GetChannelIDByChat()
	{

		return NET().fn_Chat_GetChannelID();
	}
	
	/// <summary>
	/// Unlike the other wrappers this is an iterator: calling it does nothing until it is run as a
	/// coroutine, and then it waits until the chat request coroutine started on GameMgr finishes.
	/// No response object is returned, so the caller learns only that the request completed.
	/// </summary>
	public static IEnumerator GetMessageByChat( Req_Chat_GetMessage param)
	{
		yield return ImmortalMonoBehaviourSingleton<GameMgr>.Inst.GMStartCoroutine(NET().fn_Chat_GetMessage(param));
	}
	
	/// <summary>
	/// Forwards the caller's send request unchanged.
	/// </summary>
	public static Res_Chat_SendMessage SendMessageByChat(Req_Chat_SendMessage param)
	{
		return NET().fn_Chat_SendMessage(param);
	}
	
	public static Res_Chat_EnterChannel EnterChannelByChat( long mEnterChannelID)
	{
		// Wraps the channel id in a request object for the enter call.
		Req_Chat_EnterChannel param = new Req_Chat_EnterChannel();
		
		param.mEnterChannelID	=	mEnterChannelID;
		
		return NET().fn_Chat_EnterChannel(param);
	}
	
	/// <summary>
	/// Forwards the caller's notice request unchanged.
	/// </summary>
	public static Res_Chat_GetNoticeMessage GetNoticeMessageByChat(Req_Chat_GetNoticeMessage param)
	{ 
		return NET().fn_Chat_GetNoticeMessage(param);
	}

	#endregion

    #region WeekDungeon
    /// <summary>
    /// No-argument pass-through for the weekly dungeon state.
    /// </summary>
    static public Res_WeekDungeon_GetMyInfo WeekDungeon_GetMyInfo()
    {
        return NET().fn_WeekDungeon_GetMyInfo();
    }

    static public Res_WeekDungeon_StartStage WeekDungeon_StartStage(int level)
    {
        Req_WeekDungeon_StartStage reqObj;
        reqObj = new Req_WeekDungeon_StartStage();

        // The level is narrowed to a byte: 0 to 255 pass unchanged, and larger values keep only
        // the low 8 bits, so 257 would be sent as 1.
        reqObj.mLevel = (byte)level;
        return NET().fn_WeekDungeon_StartStage(reqObj);
    }

    /// <summary>
    /// The caller builds the whole end request; this wrapper only forwards it.
    /// </summary>
    static public Res_WeekDungeon_EndStage WeekDungeon_EndStage(Req_WeekDungeon_EndStage req)
    {
        return NET().fn_WeekDungeon_EndStage(req);
    }

    static public Res_WeekDungeon_ContinueStage WeekDungeon_ContinueStage(string sessionKey)
    {
        Req_WeekDungeon_ContinueStage reqObj;
        reqObj = new Req_WeekDungeon_ContinueStage();

        // Continuing identifies the run by the play session key alone.
        reqObj.mPlaySessionKey = sessionKey;

        return NET().fn_WeekDungeon_ContinueStage(reqObj);
    }
    #endregion

    #region Event
    /// <summary>
    /// Both event calls send a freshly created request with no fields set here.
    /// </summary>
    static public Res_Event_GetAttendanceInfo Event_GetAttendanceInfo()
    {
        Req_Event_GetAttendanceInfo reqObj;
        reqObj = new Req_Event_GetAttendanceInfo();

        return NET().fn_Event_GetAttendanceInfo(reqObj);
    }

    static public Res_Event_AttendGame Event_AttendGame()
    {
        Req_Event_AttendGame reqObj;
        reqObj = new Req_Event_AttendGame();

        return NET().fn_Event_AttendGame(reqObj);
    }
    #endregion

    #region Friend
    /// <summary>
    /// Returns the base response type, unlike the accept, deny and delete calls below that have
    /// their own response types.
    /// </summary>
    static public ResBase Friend_RequestLink(long userIdx)
    {
        // Each friend link call sends one user index, each in a differently named field: request,
        // accept, deny or delete.
        Req_Friend_RequestLink req_Friend_RequestLink = new Req_Friend_RequestLink();
        req_Friend_RequestLink.mRequestFriendUserIdx = userIdx;

        return NET().fn_Friend_RequestLink(req_Friend_RequestLink);
    }

    static public Res_Friend_AcceptLink Friend_AcceptLink(long userIdx)
    {
        Req_Friend_AcceptLink req_Friend_AcceptLink = new Req_Friend_AcceptLink();
        req_Friend_AcceptLink.mAcceptFriendUserIdx = userIdx;

        return NET().fn_Friend_AcceptLink(req_Friend_AcceptLink);
    }

    static public Res_Friend_DenyLink Friend_DenyLink(long userIdx)
    {
        Req_Friend_DenyLink req_Friend_DenyLink = new Req_Friend_DenyLink();
        req_Friend_DenyLink.mDenyFriendUserIdx = userIdx;

        return NET().fn_Friend_DenyLink(req_Friend_DenyLink);
    }

    static public Res_Friend_DeleteLink Friend_DeleteLink(long userIdx)
    {
        Req_Friend_DeleteLink req_Friend_DeleteLink = new Req_Friend_DeleteLink();
        req_Friend_DeleteLink.mDeleteFriendUserIdx = userIdx;

        return NET().fn_Friend_DeleteLink(req_Friend_DeleteLink);
    }
    static public Res_General_GetOtherUserInfo General_GetOtherUserInfo(long userIdx)
    {
        // Sends the index of the user whose profile is wanted.
        Req_General_GetOtherUserInfo req_General_GetOtherUserInfo = new Req_General_GetOtherUserInfo();
        req_General_GetOtherUserInfo.mUserIdx = userIdx;

        return NET().fn_General_GetOtherUserInfo(req_General_GetOtherUserInfo);
    }

    /// <summary>
    /// The three friend list queries need no request object and return each response unchecked.
    /// </summary>
    static public Res_Friend_GetLinkList Friend_GetLinkList()
    {
        return NET().fn_Friend_GetLinkList();
    }
    static public Res_Friend_GetRecommandList Friend_GetRecommandList()
    {
        return NET().fn_Friend_GetRecommandList();
    }
    static public Res_Friend_GetRequestLinkList Friend_GetRequestLinkList()
    {
        return NET().fn_Friend_GetRequestLinkList();
    }

    static public Res_Friend_SearchUser Friend_SearchUser(string keyword)
    {
        Req_Friend_SearchUser req_Friend_SearchUser = new Req_Friend_SearchUser();
        // The keyword is sent unmodified as the search name.
        req_Friend_SearchUser.mSearchName = keyword;

        return NET().fn_Friend_SearchUser(req_Friend_SearchUser);
    }

    static public Res_Friend_GetNotifyInfo Friend_GetNotifyInfo()
    {
        return NET().fn_Friend_GetNotifyInfo();
    }

	/// <summary>
	/// The gift and SNS calls below forward requests built entirely by the caller.
	/// </summary>
	static public Res_Friend_GiveGift Friend_GiveGift(Req_Friend_GiveGift param)
	{
		return NET().fn_Friend_GiveGift(param);			
	}

	static public Res_SNS_Hive_GetInvitedUserList SNS_Hive_GetInvitedUserList(Req_SNS_Hive_GetInvitedUserList param)
	{
		return NET().fn_SNS_Hive_GetInvitedUserList(param);			
	}

	static public Res_SNS_InviteUser SNS_Hive_InviteUser(Req_SNS_InviteUser param)
	{
		return NET().fn_SNS_InviteUser(param);
	}

	static public Res_SNS_Facebook_GetInviteInfo SNS_Facebook_GetInviteInfo(Req_SNS_Facebook_GetInviteInfo param)
	{
		return NET().fn_SNS_Facebook_GetInviteInfo(param);
	}
	static public Res_SNS_Facebook_Login SNS_Facebook_Login(Req_SNS_Facebook_Login param)
	{
		return NET().fn_SNS_Facebook_Login(param);		
	}
	static public Res_SNS_Facebook_NotifyInviter SNS_Facebook_NotifyInviter(Req_SNS_Facebook_NotifyInviter param)
	{
		return NET().fn_SNS_Facebook_NotifyInviter(param);	
	}
	#endregion

    #region InfiniteTop
    /// <summary>
    /// No-argument pass-through for the player's own InfiniteTop state.
    /// </summary>
    static public Res_InfiniteTop_GetMyInfo InfiniteTop_GetMyInfo()
    {
        return NET().fn_InfiniteTop_GetMyInfo();
    }

	static public Res_InfiniteTop_GetFriendsInfo InfiniteTop_GetFriendsInfo()
	{
		return NET().fn_InfiniteTop_GetFriendsInfo();
	}

	static public Res_InfiniteTop_UseGoldbox InfiniteTop_UseGoldbox()
	{
		return NET().fn_InfiniteTop_UseGoldbox();
	}

    static public Res_InfiniteTop_StartStage InfiniteTop_StartStage()
    {
        return NET().fn_InfiniteTop_StartStage();
    }

	/// <summary>
	/// The caller builds the whole end request; this wrapper only forwards it.
	/// </summary>
	static public Res_InfiniteTop_EndStage InfiniteTop_EndStage(Req_InfiniteTop_EndStage req)
	{
		return NET().fn_InfiniteTop_EndStage(req);
	}

	static public Res_InfiniteTop_ContinueStage InfiniteTop_ContinueStage(int playStageID, string playSessionKey)
	{
		// Continuing needs both the stage id and the play session key in one request.
		Req_InfiniteTop_ContinueStage req = new Req_InfiniteTop_ContinueStage();

		req.mPlayStageID = playStageID;
		req.mPlaySessionKey = playSessionKey;

		return NET().fn_InfiniteTop_ContinueStage(req);
	}
	#endregion

    #region Preset
    static public Res_Item_GetList Item_GetList(long version)
    {
        // Sends the version number given by the caller as mItemVersion.
        Req_Item_GetList inventory = new Req_Item_GetList();

        inventory.mItemVersion = version;

        return NET().fn_Item_GetList(inventory);
    }

    static public Res_Equip_GetList Equip_GetList()
    {
        // Sends a freshly created request with no fields set.
        Req_Equip_GetList inventory = new Req_Equip_GetList();

        return NET().fn_Equip_GetList(inventory);
    }
    // 프리셋 가면 장착
    static public Res_Preset_InstallMask Preset_InstallMask(int mMaskID, byte mPresetID = 0)
    {
        Req_Preset_InstallMask item = new Req_Preset_InstallMask();

        // mPresetID defaults to 0, so callers that omit it target preset 0.
        item.mPresetID = mPresetID;
        item.mMaskID = mMaskID;

        return NET().fn_Preset_InstallMask(item);
    }

    // 프리셋 장비 장착
    static public Res_Preset_InstallEquip Preset_InstallEquip(byte mSlotID, long mEquipItemIdx, byte mPresetID = 0)
    {
        // Like Preset_InstallMask, an omitted preset id sends 0; the slot and the equip item index
        // choose what goes where.
        Req_Preset_InstallEquip item = new Req_Preset_InstallEquip();
        item.mPresetID = mPresetID;
        item.mSlotID = mSlotID;
        item.mEquipItemIdx = mEquipItemIdx;

        return NET().fn_Preset_InstallEquip(item);
    }

    // 프리셋 스킬 장착
    static public Res_Preset_InstallSkill Preset_InstallSkill(byte mSkillType, byte mSlotID, int mSkillID, byte mPresetID = 0)
    {
        // The skill type and slot id are bytes while the skill id is an int; an omitted preset id
        // again sends 0.
        Req_Preset_InstallSkill item = new Req_Preset_InstallSkill();
        item.mPresetID = mPresetID;
        item.mSkillType = mSkillType;
        item.mSlotID = mSlotID;
        item.mSkillID = mSkillID;

        return NET().fn_Preset_InstallSkill(item);
    }

    #endregion

    #region Reinforce
    // 강화
    static public Res_Equip_Reinforce Equip_Reinforce(long itemIndex, int useGameMoney, List<long> materialItemIndex)
    {
        // Sends the item to reinforce, the game money to spend and the list of material item
        // indices in one request.
        Req_Equip_Reinforce item = new Req_Equip_Reinforce();

        item.mItemIdx = itemIndex;
        item.mUseGameMoney = useGameMoney;
        item.mListMaterial = materialItemIndex;

        return NET().fn_Equip_Reinforce(item);
    }

    // 승급
    static public Res_Equip_UpgradeStar Equip_UpgradeStar(long itemIndex, long materialItemIndex, short mMaterialCnt, int mUseGameMoney)
    {
        // Takes a single material item with a count, rather than a list as in Equip_Reinforce.
        Req_Equip_UpgradeStar item = new Req_Equip_UpgradeStar();

        item.mItemIdx = itemIndex;
        item.mMaterialItemIdx = materialItemIndex;
        item.mMaterialCnt = mMaterialCnt;
        item.mUseGameMoney = mUseGameMoney;

        return NET().fn_Equip_UpgradeStar(item);
    }

    // 재련
    static public Res_Equip_Reforge Equip_Reforge(long mItemIdx, long mMaterialItemIdx, short mMaterialCnt, int mUseGameMoney)
    {
        // Same fields as Equip_UpgradeStar, sent to fn_Equip_Reforge instead.
        Req_Equip_Reforge item = new Req_Equip_Reforge();

        item.mItemIdx = mItemIdx;
        item.mMaterialItemIdx = mMaterialItemIdx;
        item.mMaterialCnt = mMaterialCnt;
        item.mUseGameMoney = mUseGameMoney;

        return NET().fn_Equip_Reforge(item);
    }

    // 조합
    static public Res_Equip_Compose Equip_Compose(long mItemIdx1, long mItemIdx2, int mUseGameMoney)
    {
        // Sends the two item indices to combine and the game money to spend.
        Req_Equip_Compose item = new Req_Equip_Compose();

        item.mItemIdx1 = mItemIdx1;
        item.mItemIdx2 = mItemIdx2;
        item.mUseGameMoney = mUseGameMoney;

        return NET().fn_Equip_Compose(item);
    }

    // 부가 성능 재설정
    static public Res_Equip_ResetSubability Equip_ResetSubability(long mItemIdx, long mMaterialItemIdx, int mUseRuby, List<byte> mLockSlot)
    {
        // Pays with mUseRuby rather than game money; mLockSlot carries the slot ids to keep during
        // the reset.
        Req_Equip_ResetSubability item = new Req_Equip_ResetSubability();

        item.mItemIdx = mItemIdx;
        item.mMaterialItemIdx = mMaterialItemIdx;
        item.mUseRuby = mUseRuby;
        item.mLockSlot = mLockSlot;

        return NET().fn_Equip_ResetSubability(item);
    }

    #endregion

    #region Mask
    // 가면 정보 요청
    static public Res_Mask_GetList Mask_GetList()
    {
        // No-argument pass-through for the mask list.
        return NET().fn_Mask_GetList();
    }

    // 가면 조각 정보 요청
    static public Res_Mask_GetMaskPieceList Mask_GetMaskPieceList()
    {
        // Sends a freshly created request with no fields set.
        Req_Mask_GetMaskPieceList req = new Req_Mask_GetMaskPieceList();

        return NET().fn_Mask_GetMaskPieceList(req);
    }

    // 가면 업그레이드 요청
    static public Res_Mask_Upgrade Mask_Upgrade(int mMaskID, long mSpriteItemIdx, short mUseSpriteItemCount, int mUseGold)
    {
        // Sends the mask id, the item used, how many of it and the gold to spend in one request.
        Req_Mask_Upgrade item = new Req_Mask_Upgrade();

        item.mMaskID = mMaskID;
        item.mSpriteItemIdx = mSpriteItemIdx;
        item.mUseSpriteItemCount = mUseSpriteItemCount;
        item.mUseGold = mUseGold;

        return NET().fn_Mask_Upgrade(item);
    }
    #endregion

    #region Item
    // 아이템 판매 요청
    static public Res_Item_Sell Item_Sell(List<SellItem> itemlist)
    {
        // All items to sell travel together in one request.
        Req_Item_Sell req = new Req_Item_Sell();

        req.mSellItem = itemlist;

        return NET().fn_Item_Sell(req);
    }

	// 아이템 잠금 요청
	static public Res_Item_Lock Item_Lock(long mItemIdx, bool bLock)
	{
		Req_Item_Lock item = new Req_Item_Lock();

		item.mItemIdx = mItemIdx;
		// Converts the flag to the byte the request expects: true sends 1 and false sends 0.
		item.mLock = (byte)(bLock?1:0);

		return NET().fn_Item_Lock(item);
	}

	#endregion

	#region Mission

	public static Res_Mission_GetList GetMission_GetList(Req_Mission_GetList param)
	{
		// Forwards the caller's request; CheckComplete below sends no request object at all.
		return NET().fn_Mission_GetList(param);
	}

	public static Res_Mission_CheckComplete GetMission_CheckComplete()
	{
		return NET().fn_Mission_CheckComplete();
	}

	public static Res_Mission_Reward GetMission_Reward(int index) // mission[index]
	{
		Req_Mission_Reward param = new Req_Mission_Reward();

		// The reward request holds a list, but this wrapper always sends exactly one id; Add is
		// called straight on mListMissionID, so the request type must create that list.
		param.mListMissionID.Add(index);

		return NET().fn_Mission_Reward(param);
		
	}
	#endregion

	#region Post

	/// <summary>
	/// No-argument pass-through for the unread post count.
	/// </summary>
	public static Res_Post_GetNonreadCount GetNonreadCountByPost()
	{
		return NET().fn_Post_GetNonreadCount();
	}

	public static Res_Post_GetListSystem GetListSystemByPost(byte type)
	{
		Req_Post_GetListSystem param = new Req_Post_GetListSystem();
		
		// The type byte selects which system list is fetched.
		param.mType =  type;
		
		return NET().fn_Post_GetListSystem(param);
	}

	public static Res_Post_GetListUser GetListUserByPost(byte type)
	{
		Req_Post_GetListUser param = new Req_Post_GetListUser();
		
		// Same shape as GetListSystemByPost, fetching the user list for the given type.
		param.mType =  type;
		
		return NET().fn_Post_GetListUser(param);
	}

	public static Res_Post_Read GetReadByPost(long mPostIdx)
	{
		Req_Post_Read param = new Req_Post_Read();
		
		// Reading and deleting each address one post by its index.
		param.mPostIdx = mPostIdx;

		return NET().fn_Post_Read(param);
	}

	public static Res_Post_Delete GetDeleteByPost(long mPostIdx)
	{
		Req_Post_Delete param = new Req_Post_Delete();

		param.mPostIdx = mPostIdx;

		return NET().fn_Post_Delete(param);
	}

	public static Res_Post_Send SendByPost(Req_Post_Send param)
	{
		return NET().fn_Post_Send(param);
	}

	public static Res_Post_ReceiveGift ReceiveGiftByPost(List<long> listPostIdx)
	{
		Req_Post_ReceiveGift param = new Req_Post_ReceiveGift();

		// Several posts are claimed in one request by passing all their indices.
		param.mPostListIdx = listPostIdx;

		return NET().fn_Post_ReceiveGift(param);
	}

	public static Res_Item_UseGacha UseGachaByPost(ItemInfo itemInfo)
	{
		Req_Item_UseGacha param = new Req_Item_UseGacha();

		// The item's full mCnt is sent as mUseGacha, so an item with mCnt 3 asks to use 3.
		param.mGachaItemIdx = itemInfo.mIdx;
		param.mGachaID = itemInfo.mID;
		param.mUseGacha = itemInfo.mCnt;
		
		return NET().fn_Item_UseGacha(param);
	}

	#endregion

	#region Push

	/// <summary>
	/// Both push calls forward requests built by the caller.
	/// </summary>
	public static Res_General_GetPushSetting GetPushSetting(Req_General_GetPushSetting param)
	{
		return NET().fn_General_GetPushSetting(param);	
	}
	
	public static Res_General_SetPushSetting SetPushSetting(Req_General_SetPushSetting param)
	{
		return NET().fn_General_SetPushSetting(param);	
	}

	#endregion

	#region SearchMap

	public static Res_SearchMap_Dispatch SearchMap_Dispatch(List<SearchMap_Dispatch> mSearchMapList)
	{
		Req_SearchMap_Dispatch param = new Req_SearchMap_Dispatch();

		// All dispatches travel together in one request.
		param.mSearchMapList = mSearchMapList;

		return NET().fn_SearchMap_Dispatch(param);
	}

	public static Res_SearchMap_ViewStatus SearchMap_ViewStatus()
	{
		return NET().fn_SearchMap_ViewStatus();
	}

	public static Res_SearchMap_CompleteDispatchImmediately SearchMap_CompleteDispatchImmediately(long mapIdx)
	{
		Req_SearchMap_CompleteDispatchImmediately param = new Req_SearchMap_CompleteDispatchImmediately();

		// Sends the single index of the map whose dispatch should finish at once.
		param.mSearchMapIdx = mapIdx;

		return NET().fn_SearchMap_CompleteDispatchImmediately(param);
	}

	public static Res_SearchMap_ConfirmResult SearchMap_ConfirmResult(List<long> listSearchMapIdx)
	{
		Req_SearchMap_ConfirmResult param = new Req_SearchMap_ConfirmResult();

		// Several results are confirmed in one request by passing all their indices.
		param.mConfirmSearchMapList = listSearchMapIdx;

		return NET().fn_SearchMap_ConfirmResult(param);
	}

	public static Res_SearchMap_ExistUserInBar SearchMap_ExistUserInBar()
	{
		return NET().fn_SearchMap_ExistUserInBar();
	}

	public static Res_SearchMap_FindUserInBar SearchMap_FindUserInBar()
	{
		return NET().fn_SearchMap_FindUserInBar();
	}

	public static Res_SearchMap_GetListEnableMap SearchMap_GetListEnableMap()
	{
		return NET().fn_SearchMap_GetListEnableMap();
	}

	public static Res_SearchMap_GetListUnableFriend SearchMap_GetListUnableFriend()
	{
		return NET().fn_SearchMap_GetListUnableFriend();
	}

	public static Res_SearchMap_Wakeup_RestUser SearchMap_Wakeup_RestUser(params long[] userIdx)
	{
        // The params array lets callers pass any number of indices; none sends an empty list, and
        // an explicit null array makes AddRange throw ArgumentNullException. Clearing first makes
        // the list hold only these indices.
        Req_SearchMap_Wakeup_RestUser req = new Req_SearchMap_Wakeup_RestUser();
        req.mWakeupUserList.Clear();
        req.mWakeupUserList.AddRange(userIdx);

		return NET().fn_SearchMap_Wakeup_RestUser(req);
	}
    #endregion

    #region CorpsBattle
    /// <summary>
    /// No-argument pass-through for the corps battle list.
    /// </summary>
    public static Res_CorpsBattle_GetList CorpsBattle_GetList()
    {
        return NET().fn_CorpsBattle_GetList();
    }
    
    public static Res_CorpsBattle_Open CorpsBattle_Open(byte mOpenRank_CorpsBattle)
    {
        Req_CorpsBattle_Open param = new Req_CorpsBattle_Open();
        // Sends the single byte that selects the rank to open.
        param.mOpenRank_CorpsBattle = mOpenRank_CorpsBattle;

        return NET().fn_CorpsBattle_Open(param);
    }        

    public static Res_CorpsBattle_StartGame CorpsBattle_StartGame(long corpsBattleIdx)
    {
        Req_CorpsBattle_StartGame param = new Req_CorpsBattle_StartGame();
        // The start, reward and boss start requests use the field mCorpBattleIdx, while
        // GetJoinUserList uses mCorpsBattleIdx.
        param.mCorpBattleIdx = corpsBattleIdx;

        return NET().fn_CorpsBattle_StartGame(param);
    }

    /// <summary>
    /// The caller builds the whole end request; this wrapper only forwards it.
    /// </summary>
    public static Res_CorpsBattle_EndGame CorpsBattle_EndGame(Req_CorpsBattle_EndGame param)
    {
        return NET().fn_CorpsBattle_EndGame(param);
    }

	public static Res_CorpsBattle_RewardGame CorpsBattle_RewardGame(long corpsBattleIdx)
	{
		Req_CorpsBattle_RewardGame param = new Req_CorpsBattle_RewardGame();
		param.mCorpBattleIdx = corpsBattleIdx;
		
		return NET().fn_CorpsBattle_RewardGame(param);
	}




    public static Res_CorpsBattle_GetJoinUserList CorpsBattle_GetJoinUserList(long mCorpsBattleIdx)
    {
        Req_CorpsBattle_GetJoinUserList param = new Req_CorpsBattle_GetJoinUserList();
        param.mCorpsBattleIdx = mCorpsBattleIdx;

        return NET().fn_CorpsBattle_GetJoinUserList(param);
    }        

    
    public static Res_CorpsBattle_StartBossGame CorpsBattle_StartBossGame(long corpsBattleIdx)
    {
        Req_CorpsBattle_StartBossGame param = new Req_CorpsBattle_StartBossGame();
        param.mCorpBattleIdx = corpsBattleIdx;
        
        return NET().fn_CorpsBattle_StartBossGame(param);
    }

    /// <summary>
    /// The boss end request is also built by the caller and forwarded unchanged.
    /// </summary>
    public static Res_CorpsBattle_EndBossGame CorpsBattle_EndBossGame(Req_CorpsBattle_EndBossGame param)
    {
        return NET().fn_CorpsBattle_EndBossGame(param);
    }
	#endregion

	#region Chestbox

	public static Res_Chestbox_ViewStatusInfo Chestbox_ViewStatusInfo()
	{
		// No-argument pass-through for the chest box status.
		return NET().fn_Chestbox_ViewStatusInfo();
	}

	public static Res_Chestbox_Assign Chestbox_Assign(byte chestboxSlotID, int chestboxItemID)
	{
		Req_Chestbox_Assign param = new Req_Chestbox_Assign();
		// Slot ids are bytes, while the chest box item id is an int.
		param.mChestboxSlotID = chestboxSlotID;
		param.mChestboxItemID = chestboxItemID;

		return NET().fn_Chestbox_Assign(param);
	}

	public static Res_Chestbox_CompleteImmediately Chestbox_CompleteImmediately(byte slotID)
	{
		Req_Chestbox_CompleteImmediately param = new Req_Chestbox_CompleteImmediately();
		// Finishing at once and opening both address a box by its slot id alone.
		param.mChestboxSlotID = slotID;

		return NET().fn_Chestbox_CompleteImmediately(param);
	}

	public static Res_Chestbox_Open Chestbox_Open(byte chestboxSlotID)
	{
		Req_Chestbox_Open param = new Req_Chestbox_Open();
		param.mChestboxSlotID = chestboxSlotID;

		return NET().fn_Chestbox_Open(param);
	}
	#endregion

	#region WanderShop

	/// <summary>
	/// No-argument pass-throughs for the shop state and for refreshing its list.
	/// </summary>
	public static Res_WanderShop_ViewStatusInfo WanderShop_ViewStatusInfo()
	{
		return NET().fn_WanderShop_ViewStatusInfo();
	}

	public static Res_WanderShop_RefreshItemList WanderShop_RefreshItemList()
	{
		return NET().fn_WanderShop_RefreshItemList();
	}

	public static Res_WanderShop_BuyItem WanderShop_BuyItem(int shopItemSlotID)
	{
		Req_WanderShop_BuyItem param = new Req_WanderShop_BuyItem();
		// The slot id is narrowed to a byte like the level in WeekDungeon_StartStage, so only 0 to
		// 255 are sent unchanged.
		param.mShopItemSlotID = (byte)shopItemSlotID;
		
		return NET().fn_WanderShop_BuyItem(param);
	}

	#endregion

	#region Mine
	public static Res_Mine_GetList Mine_GetList()
	{
		return NET().fn_Mine_GetList();
	}

	public static Res_Mine_DigStart Mine_DigStart(long mineIdx, long userIdx)
	{
		// Starting a dig sends both the mine index and a user index.
		Req_Mine_DigStart param = new Req_Mine_DigStart();
		param.mMineIdx = mineIdx;
		param.mUserIdx = userIdx;

		return NET().fn_Mine_DigStart(param);
	}

	public static Res_Mine_DigEnd Mine_DigEnd(long mineIdx)
	{
		// Ending a dig needs only the mine index.
		Req_Mine_DigEnd param = new Req_Mine_DigEnd();
		param.mMineIdx = mineIdx;

		return NET().fn_Mine_DigEnd(param);
	}

	public static Res_Mine_ViewStatusInfo Mine_ViewStatusInfo(long mineIdx)
	{
		Req_Mine_ViewStatusInfo param = new Req_Mine_ViewStatusInfo();
		param.mMineIdx = mineIdx;

		return NET().fn_Mine_ViewStatusInfo(param);
	}

	public static Res_Mine_GetPlunderList Mine_GetPlunderList(long mineIdx)
	{
		Req_Mine_GetPlunderList param = new Req_Mine_GetPlunderList();
		param.mMineIdx = mineIdx;

		return NET().fn_Mine_GetPlunderList(param);
	}

	public static Res_Mine_PlunderStart Mine_PlunderStart(long mineIdx, long plunderMineIdx)
	{
		Req_Mine_PlunderStart param = new Req_Mine_PlunderStart();
		// Sends both the player's own mine and the mine to plunder.
		param.mMineIdx = mineIdx;
		param.mPlunderMineIdx = plunderMineIdx;

		return NET().fn_Mine_PlunderStart(param);
	}

	public static Res_Mine_PlunderEnd Mine_PlunderEnd(long plunderMineIdx,  string sessionKey,
	                                                  byte success,
	                                                  long plunderIdx,
	                                                  int clearTime)
	{
		// Sends the target mine, the caller's plunder session key, a success byte, the plunder
		// index and the clear time in one end request.
		Req_Mine_PlunderEnd param = new Req_Mine_PlunderEnd();
		param.mPlunderMineIdx = plunderMineIdx;
		param.mPlunderSessionKey = sessionKey;

		param.mPlunderSuccess = success;
		param.mPlunderIdx = plunderIdx;
		param.mClearTime = clearTime;

		return NET().fn_Mine_PlunderEnd(param);
	}
	#endregion

	#region Quest

	public static Res_Quest_GetListSearchMap Quest_GetListSearchMap()
	{
		// No-argument pass-through for the search map quest list.
		return NET().fn_Quest_GetListSearchMap();
	}
	#endregion

	#region Shop

	public static Res_Shop_GetMonthlyItemInfo Shop_GetMonthlyItemInfo()
	{
		// Sends a freshly created request with no fields set.
		Req_Shop_GetMonthlyItemInfo param = new Req_Shop_GetMonthlyItemInfo();
		
		return NET().fn_Shop_GetMonthlyItemInfo(param);
	}

	/// <summary>
	/// Builds a store purchase record from the receipt, the signature and device details, and sends
	/// it with the item id. Both receipt fields and device fields are read at call time.
	/// </summary>
	public static Res_Shop_BuyMonthlyItem Shop_BuyMonthlyItem(int mBuyItemID,
		                                                      ReceiptInfo receiptInfo,
		                                                      string signature,
	                                                          string currency,
	                                                          float price)
	{
		Req_Shop_BuyMonthlyItem param = new Req_Shop_BuyMonthlyItem();

		param.mBuyItemID = mBuyItemID;

		// 구매 정보
		param.mPerchaseInfo = new PerchaseInfo ();

		// receiptInfo is dereferenced without a check, so a null receipt throws
		// NullReferenceException before anything is sent.
		param.mPerchaseInfo.mPID = receiptInfo.PID;
		param.mPerchaseInfo.mQuantity = receiptInfo.Quantity;
		param.mPerchaseInfo.mReceipt = receiptInfo.ReceiptData;
		param.mPerchaseInfo.mSignature = signature;
		// Market and app id are fixed strings; the other device fields come from Unity's
		// SystemInfo and from GlobalFunction helpers.
		param.mPerchaseInfo.mMarket = "Google";
		param.mPerchaseInfo.mAppID = "YOUR_APP_ID";
		param.mPerchaseInfo.mAppVersion = CurrentBundleVersion.BundleVersion;
		param.mPerchaseInfo.mDevice = SystemInfo.deviceModel;
		param.mPerchaseInfo.mOSVersion = SystemInfo.operatingSystem;
		// Country and language both derive from Application.systemLanguage through GlobalFunction
		// converters, not from the receipt.
		param.mPerchaseInfo.mCountry = GlobalFunction.ISO3166_1_by_device_lang(Application.systemLanguage);
		param.mPerchaseInfo.mLanguage = GlobalFunction.ISO639_2_by_device_lang(Application.systemLanguage);
		param.mPerchaseInfo.mMac = GlobalFunction.GetMacAddress();
		param.mPerchaseInfo.mUdid = SystemInfo.deviceUniqueIdentifier;
		param.mPerchaseInfo.mCurrency = currency;
		param.mPerchaseInfo.mPrice = price;
		
		return NET().fn_Shop_BuyMonthlyItem(param);
	}

	public static Res_Shop_RecvMonthlyItem Shop_RecvMonthlyItem()
	{
		Req_Shop_RecvMonthlyItem param = new Req_Shop_RecvMonthlyItem();
		
		return NET().fn_Shop_RecvMonthlyItem(param);
	}

	public static Res_Shop_GetPackageItemInfo_Money Shop_GetPackageItemInfo_Money()
	{
		Req_Shop_GetPackageItemInfo_Money param = new Req_Shop_GetPackageItemInfo_Money();
		
		return NET().fn_Shop_GetPackageItemInfo_Money(param);
	}

	/// <summary>
	/// Builds the same purchase record as Shop_BuyMonthlyItem, field for field, so a change to one
	/// block must be made in the other.
	/// </summary>
	public static Res_Shop_BuyPackageItem_Money Shop_BuyPackageItem_Money(int mBuyItemID,
	                                                                      ReceiptInfo receiptInfo,
	                                                                      string signature,
	                                                                      string currency,
	                                                                      float price)
	{
		Req_Shop_BuyPackageItem_Money param = new Req_Shop_BuyPackageItem_Money();
		
		param.mBuyItemID = mBuyItemID;
		
		// 구매 정보
		param.mPerchaseInfo = new PerchaseInfo ();

		param.mPerchaseInfo.mPID = receiptInfo.PID;
		param.mPerchaseInfo.mQuantity = receiptInfo.Quantity;
		param.mPerchaseInfo.mReceipt = receiptInfo.ReceiptData;
		param.mPerchaseInfo.mSignature = signature;
		param.mPerchaseInfo.mMarket = "Google";
		param.mPerchaseInfo.mAppID = "YOUR_APP_ID";
		param.mPerchaseInfo.mAppVersion = CurrentBundleVersion.BundleVersion;
		param.mPerchaseInfo.mDevice = SystemInfo.deviceModel;
		param.mPerchaseInfo.mOSVersion = SystemInfo.operatingSystem;
		param.mPerchaseInfo.mCountry = GlobalFunction.ISO3166_1_by_device_lang(Application.systemLanguage);
		param.mPerchaseInfo.mLanguage = GlobalFunction.ISO639_2_by_device_lang(Application.systemLanguage);
		param.mPerchaseInfo.mMac = GlobalFunction.GetMacAddress();
		param.mPerchaseInfo.mUdid = SystemInfo.deviceUniqueIdentifier;
		param.mPerchaseInfo.mCurrency = currency;
		param.mPerchaseInfo.mPrice = price;

		return NET().fn_Shop_BuyPackageItem_Money(param);
	}

	public static Res_Shop_GetPackageItemInfo Shop_GetPackageItemInfo()
	{
		Req_Shop_GetPackageItemInfo param = new Req_Shop_GetPackageItemInfo();
		
		return NET().fn_Shop_GetPackageItemInfo(param);
	}

	/// <summary>
	/// In-game currency purchase: sends the money type and price with the item id and no receipt.
	/// </summary>
	public static Res_Shop_BuyPackageItem Shop_BuyPackageItem(int mBuyItemID, byte mMoneyType, int mPrice)
	{
		Req_Shop_BuyPackageItem param = new Req_Shop_BuyPackageItem();

		param.mBuyItemID = mBuyItemID;
		param.mMoneyType = mMoneyType;
		param.mPrice = mPrice;
		
		return NET().fn_Shop_BuyPackageItem(param);
	}

	public static Res_Shop_GetGachaItemInfo Shop_GetGachaItemInfo()
	{
		Req_Shop_GetGachaItemInfo param = new Req_Shop_GetGachaItemInfo();
		
		return NET().fn_Shop_GetGachaItemInfo(param);
	}

	/// <summary>
	/// Like Shop_BuyPackageItem but adds a buy count as a short.
	/// </summary>
	public static Res_Shop_BuyGachaItem Shop_BuyGachaItem(int mBuyItemID, short mBuyCount, byte mMoneyType, int mPrice)
	{
		Req_Shop_BuyGachaItem param = new Req_Shop_BuyGachaItem();

		param.mBuyItemID = mBuyItemID;
		param.mBuyCount = mBuyCount;
		param.mMoneyType = mMoneyType;
		param.mPrice = mPrice;
		
		return NET().fn_Shop_BuyGachaItem(param);
	}


	public static Res_Shop_GetPersonGachaInfo Shop_GetPersonGachaInfo(int mPersonGachaID)
	{
		Req_Shop_GetPersonGachaInfo param = new Req_Shop_GetPersonGachaInfo();
		
		// Info and refresh each send only the personal gacha id.
		param.mPersonGachaID = mPersonGachaID;
		
		return NET().fn_Shop_GetPersonGachaInfo(param);
	}

	public static Res_Shop_RefreshPersonGacha Shop_RefreshPersonGacha(int mPersonGachaID)
	{
		Req_Shop_RefreshPersonGacha param = new Req_Shop_RefreshPersonGacha();
		
		param.mPersonGachaID = mPersonGachaID;
		
		return NET().fn_Shop_RefreshPersonGacha(param);
	}

	public static Res_Shop_BuyPersonGachaItem Shop_BuyPersonGachaItem(int mPersonGachaID, List<short> mBuySlotID)
	{
		Req_Shop_BuyPersonGachaItem param = new Req_Shop_BuyPersonGachaItem();

		param.mPersonGachaID = mPersonGachaID;
		// Slot ids are added to the request's own list, which the request type must create; a null
		// mBuySlotID makes AddRange throw ArgumentNullException.
		param.mBuySlotID.AddRange(mBuySlotID);
		
		return NET().fn_Shop_BuyPersonGachaItem(param);
	}
	#endregion

	#region EventGacha

	public static Res_Shop_GetEventGachaItemInfo Shop_GetEventGachaItemInfo()
	{
		Req_Shop_GetEventGachaItemInfo param = new Req_Shop_GetEventGachaItemInfo();
		
		return NET().fn_Shop_GetEventGachaItemInfo(param);
	}

	public static Res_Shop_BuyEventGachaItem Shop_BuyEventGachaItem(int mBuyItemID, short mBuyCount, byte mMoneyType, int mPrice)
	{
		// Same fields as Shop_BuyGachaItem, sent to the event gacha call instead.
		Req_Shop_BuyEventGachaItem param = new Req_Shop_BuyEventGachaItem();
		
		param.mBuyItemID = mBuyItemID;
		param.mBuyCount = mBuyCount;
		param.mMoneyType = mMoneyType;
		param.mPrice = mPrice;
		
		return NET().fn_Shop_BuyEventGachaItem(param);
	}

	public static Res_Shop_ReceiveEventGachaItem Shop_ReceiveEventGachaItem(int mBuyItemID, List<byte> mRecvItemList)
	{
		Req_Shop_ReceiveEventGachaItem param = new Req_Shop_ReceiveEventGachaItem();
		
		param.mBuyItemID = mBuyItemID;
		// Item ids to receive are added to the request's own list, so a null list throws as in
		// Shop_BuyPersonGachaItem.
		param.mRecvItemList.AddRange(mRecvItemList);
		
		return NET().fn_Shop_ReceiveEventGachaItem(param);
	}

	#endregion

	#region Tutorial

	public static Res_Tutorial_GetCompleteList Tutorial_GetCompleteList()
	{
		// Sends a freshly created request with no fields set.
		Req_Tutorial_GetCompleteList param = new Req_Tutorial_GetCompleteList();

		return NET().fn_Tutorial_GetCompleteList(param);
	}

	public static Res_Tutorial_ClearStep Tutorial_ClearStep(int mClearTutorialID)
	{
		Req_Tutorial_ClearStep param = new Req_Tutorial_ClearStep();
		
		// Sends the id of the single tutorial step being cleared.
		param.mClearTutorialID = mClearTutorialID;
		
		return NET().fn_Tutorial_ClearStep(param);
	}

	#endregion

	#region Worldboss

	public static Res_Worldboss_GetInfo Worldboss_GetInfo()
	{
		// Sends a freshly created request with no fields set.
		Req_Worldboss_GetInfo param = new Req_Worldboss_GetInfo();

		return NET().fn_Worldboss_GetInfo(param);
	}

	public static Res_Worldboss_GetRanking Worldboss_GetRanking(byte rankingType, int startRank, int endRank)
	{
		Req_Worldboss_GetRanking param = new Req_Worldboss_GetRanking();

		// The ranking type selects the table, and startRank to endRank choose the slice requested.
		param.mRankingType = rankingType;
		param.mStartRank = startRank;
		param.mEndRank = endRank;

		return NET().fn_Worldboss_GetRanking(param);
	}

	public static Res_Worldboss_StartGame Worldboss_StartGame()
	{
		Req_Worldboss_StartGame param = new Req_Worldboss_StartGame();
		
		return NET().fn_Worldboss_StartGame(param);
	}

	public static Res_Worldboss_EndGame Worldboss_EndGame(string battleSession, long addDamage)
	{
		Req_Worldboss_EndGame param = new Req_Worldboss_EndGame();

		// Sends the caller's battle session string with the damage as a long.
		param.mBattleSession = battleSession;
		param.mAddDamage = addDamage;

		return NET().fn_Worldboss_EndGame(param);
	}

	public static Res_Worldboss_BuyTicket Worldboss_BuyTicket(int useRuby)
	{
		Req_Worldboss_BuyTicket param = new Req_Worldboss_BuyTicket();

		// Sends the amount of ruby the caller is spending on a ticket.
		param.mUseRuby = useRuby;

		return NET().fn_Worldboss_BuyTicket(param);
	}

	public static Res_Worldboss_GetMyTicketInfo Worldboss_GetMyTicketInfo()
	{
		// Sends a freshly created request and returns the ticket info unchecked.
		Req_Worldboss_GetMyTicketInfo param = new Req_Worldboss_GetMyTicketInfo();

		return NET().fn_Worldboss_GetMyTicketInfo(param);
	}
	#endregion
}
