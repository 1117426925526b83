/*
 * Runs the title screen. Start hides every login button, shows the version and the localized title
 * sprite, may connect Google Play services, and starts the patch through PatchMgr. Patch progress
 * fills the label and bar. When the patch completes, processLogin initializes GameMgr, loads
 * banned words, handles the HiveMgrCallback state already recorded, and only then registers this
 * screen's handlers for later callbacks. A login result runs gameLogin, which logs in, loads data
 * and fetches user info and characters. It then shows either the start button (plus the nickname
 * panel when needed) or the login buttons again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UITitle : MonoBehaviour
{
	[SerializeField] private UILabel		_lblServerInfo	= null;
	[SerializeField] private UISprite       _sprBITitle     = null;
	[SerializeField] private UILabel		_lblVersion		= null;

	/// <summary>
	/// Start hides all of these, and Show_Login_Hive_Guest, Show_Login_Hive, gameLogin and
	/// onHiveLogoutResult switch them for each login state. _goCPIButton is optional and is
	/// null-checked wherever it is used.
	/// </summary>
	[SerializeField] private GameObject     _goHiveLoginButton  = null;
	[SerializeField] private GameObject     _goHiveGuestButton  = null;
	[SerializeField] private GameObject     _goHiveLogoutButton = null;
    [SerializeField] private GameObject     _goGameStartButton  = null;
    [SerializeField] private GameObject     _goCPIButton        = null;

	/// <summary>
	/// OnClick_OK_Login passes the ID field to HiveLogin. OnClick_CloseLoginPanel and
	/// onHiveLogoutResult clear both fields.
	/// </summary>
	[SerializeField] private GameObject		_goLoginPanel          = null;
	[SerializeField] private UIInput		_inputAccountLoginID   = null;
	[SerializeField] private UIInput		_inputAccountPassword  = null;

	/// <summary>
	/// gameLogin shows this panel for new accounts or empty names, and OnClick_OK_CreateNickName
	/// hides it once the server accepts a name.
	/// </summary>
	[SerializeField] private GameObject     _goNickNameInputPanel  = null;
	[SerializeField] private UIInput		_inputNickName		   = null;

	[SerializeField] private UILabel		_lblProgress	    = null;
	[SerializeField] private UIProgressBar	_progressBarPatch   = null;

    /// <summary>
    /// Each flag is set before the matching handler makes its request and cleared after it. A call
    /// that finds the flag true returns without acting.
    /// </summary>
    private bool _isOnClick_OK_Login                            = false;
    private bool _isOnClick_OK_CreateNickName	                = false;
	//=============== init========================================================================

	IEnumerator Start()
	{
		Debug.Log("##[Info] UITitle -  Start");

		// Everything up to starting the patch runs inside one try. An exception there, for example
		// from an unassigned serialized reference, is logged and the patch is never started.
		try 
		{
            // Both lobby flags are reset because entry comes from the title.
            LobbyInfo.IsShowBanner = false;
            LobbyInfo.FromFirst = true;

			Singleton<UIThrobber>.Inst.ShowThrobber(string.Empty);

            _goHiveLoginButton.SetActive( false );
            _goHiveGuestButton.SetActive( false );
            _goGameStartButton.SetActive( false );
            _goHiveLogoutButton.SetActive( false );
            if( _goCPIButton != null )
                _goCPIButton.SetActive( false );

			_lblVersion.text    = GlobalFunction.GetVersionString();
            _sprBITitle.spriteName = Text.Str( "gametitle_", Singleton<LocalizeMgr>.Inst.LocalizeLanguage );

            _lblServerInfo.gameObject.SetActive( false );

            // AutoGPGSLogin defaults to 1, so the first launch connects. processLogin stores 0
            // when sign-in did not succeed, which skips the automatic connect on later launches.
            if( PlayerPrefs.GetInt( "AutoGPGSLogin", 1 ) > 0 )
            	GooglePlayManager.getInstance().setGooglePlayServiceConnect();

            processGamePatch();
		} 
		catch(Exception exception) 
		{
			CrashReportToolWrapper.LogHandledException(exception);
		}

		// The single yield comes after all the work, so Start finishes in its first frame.
		yield return null;
	}

	void OnDestroy()
	{
		// Drops the serialized references when the screen is destroyed.
		_lblServerInfo          = null;
		_sprBITitle             = null;
		_lblVersion             = null;

		_goHiveLoginButton      = null;
		_goHiveGuestButton      = null;
		_goHiveLogoutButton     = null;
		_goGameStartButton      = null;
		_goCPIButton            = null;

		_goLoginPanel           = null;
		_inputAccountLoginID    = null;
		_inputAccountPassword   = null;

		_goNickNameInputPanel   = null;
		_inputNickName          = null;
	}

    // ============= patch process ===========================================

	private void processGamePatch()
	{
		// Keeps the device screen awake while the patch downloads.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;

		_lblProgress.gameObject.SetActive( true );
        _lblProgress.text = Text.Str( string.Empty );

        // PatchMgr reports progress through delePatchProgress and signals the end through
        // onCompletePatch.
        MonoBehaviourSingleton<PatchMgr>.Inst.StartPatch( gameObject, 
                                                          new DelegatePatchProcess( delePatchProgress ), 
                                                          new DefaultDelegate( onCompletePatch ) );
	}

	private void delePatchProgress( string str, float progress )
	{
        // The bar appears with the first progress report and is hidden again in onCompletePatch.
        // progress is assigned straight to the bar value.
        _progressBarPatch.gameObject.SetActive( true );

        _lblProgress.text   = str;
        _progressBarPatch.value = progress;
	}

	private void onCompletePatch()
	{
		Debug.Log("##[info] Patch complete !!!");

        Singleton<UIThrobber>.Inst.HideThrobber();

		_lblProgress.text	   = string.Empty;
        _progressBarPatch.gameObject.SetActive( false );
		
        // EndPatch runs after the patch UI is reset and before login starts.
        MonoBehaviourSingleton<PatchMgr>.Inst.EndPatch();

		// Login runs as a coroutine because it waits across frames for GameMgr to initialize.
		StartCoroutine( processLogin() );
	}

    // ============= Login ===========================================

	private IEnumerator processLogin()
	{
		Debug.Log("##[info] ProcessLogin ");

		// google play login
		Singleton<UIThrobber>.Inst.ShowThrobber( Singleton<DataMgr>.Inst.GetStringNameData( 100105 ) );

        // A failed Google Play sign-in is saved so that Start skips the automatic connect next
        // time.
        if( !GooglePlayManager.getInstance().getGooglePlayServiceSigned() )
            PlayerPrefs.SetInt( "AutoGPGSLogin", 0 );

		// play title sound
		ImmortalMonoBehaviourSingleton<AudioMgr>.Inst.BGMPlay( BGM_TYPE.Title );

        Singleton<UIThrobber>.Inst.ShowThrobber( Singleton<DataMgr>.Inst.GetStringNameData( 100104 ) );
		// GameMgr init start
		yield return null;

        // The yield above lets the throbber text draw before InitInAwake does its work.
        ImmortalMonoBehaviourSingleton<GameMgr>.Inst.InitInAwake();
        // Checks once per frame until GameMgr reports Initialized, with no timeout.
        while( !ImmortalMonoBehaviourSingleton<GameMgr>.Inst.Initialized )
            yield return null;

		Debug.Log("##[info] initialized GameManager !!!");
		// GameMgr init end

        // load banned words
        Singleton<DataMgr>.Inst.DataLoadBannedWords();

        // 자동 로그인 
        switch( HiveMgrCallback.CurCallbackType )
        {
            // hive 일시 불가 
            case HiveMgrCallbackType.None:
                // The switch handles whatever callback type HiveMgrCallback already holds, because
                // this screen's handlers are registered only after it. None means nothing is
                // recorded yet, and the handlers registered below take later results.
                break;

            //hive guest 로  보여줌.
            case HiveMgrCallbackType.Show_Login_Hive_Guest:
            {
                Singleton<UIThrobber>.Inst.HideThrobber();
                Show_Login_Hive_Guest();
                break;
            }

            case HiveMgrCallbackType.Show_Login_Hive:
            {
                Singleton<UIThrobber>.Inst.HideThrobber();
                Show_Login_Hive();
                break;
            }

            case HiveMgrCallbackType.HiveLoginResult:
            {
                // A recorded login result is replayed with the user info HiveMgr stored.
                // onHiveLoginResult shows the throbber and starts gameLogin.
                onHiveLoginResult( HiveMgr.UserInfo.VID,
                                   HiveMgr.UserInfo.UID,
                                   HiveMgr.UserInfo.SessionToken,
                                   HiveMgr.OSType,
                                   HiveMgr.UserInfo.DeviceModel,
                                   HiveMgr.UserInfo.DID );
                break;
            }

            case HiveMgrCallbackType.GuestLoginResult:
            {
                // Same as above, but gameLogin gets the GUEST login type, which decides which
                // buttons return if it fails.
                onGuestLoginResult( HiveMgr.UserInfo.VID,
                                    HiveMgr.UserInfo.UID,
                                    HiveMgr.UserInfo.SessionToken,
                                    HiveMgr.OSType,
                                    HiveMgr.UserInfo.DeviceModel,
                                    HiveMgr.UserInfo.DID );
                break;
            }

            case HiveMgrCallbackType.HiveLogoutResult:
            {
                Singleton<UIThrobber>.Inst.HideThrobber();
                onHiveLogoutResult();
                break;
            }
        }
        
        // 이벤트 슈팅 
		HiveMgrCallback.Show_Login_Hive_Guest = Show_Login_Hive_Guest;
        // From here on, HiveMgr events call these screen methods directly instead of going through
        // the switch above.
        HiveMgrCallback.Show_Login_Hive       = Show_Login_Hive;

		HiveMgrCallback.OnHiveLoginResult      = onHiveLoginResult;
        HiveMgrCallback.OnGuestLoginResult    = onGuestLoginResult;
		HiveMgrCallback.OnHiveLogoutResult     = onHiveLogoutResult;
	}

    /// <summary>
    /// Login choice state: both login buttons are shown and the CPI button is hidden.
    /// </summary>
    private void Show_Login_Hive_Guest()
    {
        Debug.Log( "##[Info] show login button for hive and guest !!!");
        Singleton<UIThrobber>.Inst.HideThrobber();

        _goHiveLoginButton.SetActive( true );
        _goHiveGuestButton.SetActive( true );

        if( _goCPIButton != null )
            _goCPIButton.SetActive( false );
    }

    /// <summary>
    /// Same as Show_Login_Hive_Guest except that the guest button stays hidden.
    /// </summary>
    private void Show_Login_Hive()
    {
        Debug.Log( "##[Info] show login button for hive !!!");

        Singleton<UIThrobber>.Inst.HideThrobber();

        _goHiveLoginButton.SetActive( true );
        _goHiveGuestButton.SetActive( false );

        if( _goCPIButton != null )
            _goCPIButton.SetActive( false );
    }
    
	private void onHiveLoginResult( string vid, string uid, string sessionToken, byte osType, string deviceName, string did )
	{
		Debug.Log("##[Info] on Hive login result !!!");

		Singleton<UIThrobber>.Inst.ShowThrobber( string.Empty );

        // onHiveLoginResult and onGuestLoginResult differ only in the login type passed here.
        StartCoroutine( gameLogin( vid, uid, sessionToken, osType, deviceName, did, (byte)LOGIN_TYPE.HIVE ) );
	}

    
	private void onGuestLoginResult( string vid, string uid, string sessionToken, byte osType, string deviceName, string did )
	{
		Debug.Log("##[Info] on Guest login result !!!");

		Singleton<UIThrobber>.Inst.ShowThrobber( string.Empty );
        
        StartCoroutine( gameLogin( vid, uid, sessionToken, osType, deviceName, did, (byte)LOGIN_TYPE.GUEST ) );
	}

    private IEnumerator gameLogin( string vid, string uid, string sessionToken, byte osType, string deviceName, string did, byte loginType )
    {
        // Login passes through three stages: server login, user info and character list. A failed
        // stage shows its own message (the character list shows none here), skips the later stages
        // and sets result false.
        bool result = true;

        //Res_General_Login_Hive
        masquerade_netmodule.Res_General_Login_Hive resBase = NetModule.General_Login_Hive( vid, uid, sessionToken, osType, deviceName, did, loginType );
        if ( resBase == null )
        {
            // A null response leads to ShowMessageBox_GameEnd, while a result code other than
            // SUCCESS leads to the server error box for that code.
            Debug.LogWarning("##[Warning] general_login_hive - null");

            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox_GameEnd( 900010, MODAL_TYPE.OK );
            result = false;
        }
        else
        {
            if( resBase.mResult != (int)masquerade_netmodule.ERROR.SUCCESS )
            {
                Debug.LogWarning("##[Warning] general_login_hive - " + resBase.mResult);
                
                ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox( resBase.mResult, null );
                result = false;
            }
            else
            {
                Debug.Log("##[Info] general_login_hive is success !!!");
                Singleton<UIThrobber>.Inst.ShowThrobber( Singleton<DataMgr>.Inst.GetStringNameData( 100107 ) );

                // Yields one frame so the new throbber text is drawn before DataLoad runs.
                yield return null;
                Singleton<DataMgr>.Inst.DataLoad();

                masquerade_netmodule.Res_General_GetUserInfo _res_General_GetUserInfo = NetModule.General_GetUserInfo();

                if( _res_General_GetUserInfo == null )
                {
                    ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowDisconnectedMsgbox( false );
                    result = false;
                }
                else if( _res_General_GetUserInfo.mResult != (int)masquerade_netmodule.ERROR.SUCCESS )
                {
                    ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(  _res_General_GetUserInfo.mResult, null ,false);
                    result = false;
                }
                else
                {
    				// Stored before the checks below, because the nickname check reads
    				// BaseInfo.mName from UserInfo.
    				ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.BaseInfo = _res_General_GetUserInfo;

                    if ( !NetModule.GetCharacterList() )
                    {
                        // A false return fails the login without showing a message box here.
                        result = false;
                    }
                    else
                    {
                        _goHiveLoginButton.SetActive( false );
                        _goHiveGuestButton.SetActive( false );
                        _goGameStartButton.SetActive( true );
                        _goHiveLogoutButton.SetActive( false );
                        // The CPI button appears only when Promotion_GetOfferwallState returns -14
                        // and the button exists.
                        if( ImmortalMonoBehaviourSingleton<HiveMgr>.Inst.Promotion_GetOfferwallState() == -14 &&  _goCPIButton != null )
                            _goCPIButton.SetActive( true );

                        ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.AccountName = vid;
                        ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.MySpace = MYSPACE.Title;

                        // The city comes from the user's current spot, and OnClick_GameStart later
                        // loads this city.
                        int mySpotID = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetCurMySpotID();
                        ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.MyCity = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetCityThemeBy( mySpotID );
            
                        // 닉네임 입력창
                        if ( resBase.mNewAccount == 1 || string.IsNullOrEmpty(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.BaseInfo.mName) )
                        {
                            // The panel opens for new accounts (mNewAccount 1) or empty names
                            // while the start button is already visible. A NEWIE_CHECKIN push is
                            // also registered.
                            _goNickNameInputPanel.SetActive( true );

                            ImmortalMonoBehaviourSingleton<GameMgr>.Inst.GameSetting.PushRegister( PUSHTYPE.NEWIE_CHECKIN, null );
                        }
                    }
                }
            }
        }

        Singleton<UIThrobber>.Inst.HideThrobber();

        yield return null;

        // Buttons are restored only after the throbber is hidden and a frame has passed. A guest
        // attempt gets both login buttons, and any other attempt gets only the login button.
        if( !result )
        {
            if( loginType == (byte)LOGIN_TYPE.GUEST )
            {
                Show_Login_Hive_Guest();
            }
            else
            {
                Show_Login_Hive();
            }
        }
    }

	private void onHiveLogoutResult()
	{
		Debug.Log("##[Info] on hive logout result !!!");

        // Puts the screen back in its pre-login state and clears the account input fields.
        _goHiveLoginButton.SetActive( true );
        _goHiveGuestButton.SetActive( true );
        _goGameStartButton.SetActive(false);
        _goHiveLogoutButton.SetActive( false );

        if( _goCPIButton != null )
            _goCPIButton.SetActive( false );

        _inputAccountLoginID.value = string.Empty;
		_inputAccountPassword.value = string.Empty;
	}
	//================ button events ==========================================	

	public void OnClick_HiveLogin()
	{
		ImmortalMonoBehaviourSingleton<HiveMgr>.Inst.HiveLogin( string.Empty );
	}

    public void OnClick_HiveGuestLogin()
    {
        // Guest login asks for confirmation first, and only YES goes ahead.
        Singleton<UISimpleMsgBox>.Inst.Show( 100030, 100031, MODAL_TYPE.YESNO, onConfirmGuestLogin );
    }

    private void onConfirmGuestLogin( MSGBOX_RESULT result )
    {
        if( result == MSGBOX_RESULT.YES )
        {
            // guest_timeStamp_randomNumber
            string guestID = Text.Str( "guest_", RealTime.time, Singleton<RandomNumber>.Inst.Next( 10000, 99999 ) );

            ImmortalMonoBehaviourSingleton<HiveMgr>.Inst.GuestLogin( guestID );
        }
    }

	public void OnClick_HiveLogout()
	{
		ImmortalMonoBehaviourSingleton<HiveMgr>.Inst.HiveLogout();
	}

    public void OnClick_CPI()
    {
        ImmortalMonoBehaviourSingleton<HiveMgr>.Inst.Promotion_Show_Offerwall();
    }

	public void OnClick_CloseLoginPanel()
	{
		_inputAccountLoginID.value = string.Empty;
		_inputAccountPassword.value = string.Empty;

		_goLoginPanel.SetActive(false);
	}

	public void OnClick_OK_Login()
	{
		// check nickname
		if ( !checkNickName(_inputAccountLoginID.value) )
        {
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox( string.Format(Singleton<DataMgr>.Inst.GetStringNameData( 101004 ), _inputAccountLoginID.value), MODAL_TYPE.OK );
            return;
        }

        if( _isOnClick_OK_Login )
            return;
        _isOnClick_OK_Login = true;
		
		// The ID goes straight to HiveLogin and the panel closes. The result comes back through
		// the registered HiveMgrCallback handlers.
		ImmortalMonoBehaviourSingleton<HiveMgr>.Inst.HiveLogin( _inputAccountLoginID.value );
		_goLoginPanel.SetActive(false);

        _isOnClick_OK_Login = false;
	}

	public void OnClick_OK_CreateNickName()
	{
		// The nickname is validated locally first and then sent through ChangeUserName. Only on
		// success is it stored and the panel replaced by the start button, and any failure keeps
		// the panel open.
		if ( !checkNickName(_inputNickName.value) )
        {
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox( string.Format( Singleton<DataMgr>.Inst.GetStringNameData( 101004 ),_inputNickName.value), MODAL_TYPE.OK );
            return;
        }

        if( _isOnClick_OK_CreateNickName )
            return;
        _isOnClick_OK_CreateNickName = true;

		masquerade_netmodule.ResBase resBase = NetModule.ChangeUserName( _inputNickName.value, null );
        // The flag is cleared as soon as the request returns, before the result is checked, so an
        // error still allows another attempt.
        _isOnClick_OK_CreateNickName = false;

		if ( resBase == null )
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
			return;			
		}
		else if( resBase.mResult != (int)masquerade_netmodule.ERROR.SUCCESS )
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(  resBase.mResult, null,false );
			return;
		}

		// The local name is updated only after the server accepts it.
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.BaseInfo.mName = _inputNickName.value;

		_goNickNameInputPanel.SetActive(false);
		_goGameStartButton.SetActive(true);
	}

	private bool checkNickName( string nickName )
	{
		// A name fails if GlobalFunction.IsNickName rejects it or if it contains any entry from
		// DataMgr's banned words, which processLogin loads.
		if ( GlobalFunction.IsNickName( nickName ) == false )
		{
			return false;
		}

        if( Singleton<DataMgr>.Inst.BannedWords.IsBannedWordContain( nickName ) )
        {
            return false;
        }

		return true;
	}

	public void OnClick_GameStart()
	{
        // The from-first flag is set again, and the lobby for the MyCity value that gameLogin set
        // is loaded.
        LobbyInfo.FromFirst = true;
        //city lobby
        ImmortalMonoBehaviourSingleton<Loading>.Inst.LoadLobby( MYSPACE.Lobby, ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.MyCity, true, OPERATIONPOINT.Max, ChangeCityEvent.CHANGECITYEVENT_PATROL, false, false );
	}
}
