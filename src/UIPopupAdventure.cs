/*
 * Adventure menu that shows and gates the world search, daily dungeon and field map entries. Init
 * refreshes everything once. The unlock states are read first, because the search badge and both
 * click handlers depend on them. The search badge combines map status, the lobby's mine badge and
 * a chest box status request. The daily dungeon button sprite comes from a dungeon info request
 * for today's dungeon type. Closing returns to the city, reloading the lobby when the current spot
 * belongs to another city theme.
 */
using UnityEngine;
using System;
using masquerade.ingame;
using masquerade_netmodule;

public class UIPopupAdventure : BasePopup 
{
    #region SERIALIZE	
    [SerializeField]
    private NSUIBadgeButton 	_btnSearch;
    [SerializeField]
    private GameObject          _goLightEffectSearch;

    [SerializeField]
    private NSUIBadgeButton 	_btnDailyDungeon;
    [SerializeField]
    private GameObject          _goLightEffectDailyDungeon;

    [SerializeField]
    private NSUIBadgeButton 	_btnAdventure;

    [SerializeField] private UISprite           _sprDailyDungeon;
    [SerializeField] private GameObject         _goSearchBtnLock;
    [SerializeField] private GameObject         _goDailyDungeonBtnLock;

    [SerializeField] private NSLabel     		_lbSerachBtnLock;
    [SerializeField] private NSLabel     		_lbDailyDungeon;
    #endregion SERIALIZE

    /// <summary>
    /// Both locks start true, so both entries stay closed until checkOpenContent has read the real
    /// unlock state.
    /// </summary>
    private bool                                _lockSearch         = true;
    private bool                                _lockDungeon        = true;

    /// <summary>
    /// Today's dungeon day as reported by the server; Max until the first successful response.
    /// </summary>
    private DAYTYPE								_today              = DAYTYPE.Max;

	#region MonoBehaviour
    private void Start()
    {

    }
	
	private void OnDestroy()
	{

	}
	#endregion MonoBehaviour

	#region Base
	/// <summary> 초기화 </summary>
	public override bool Init( params object[] paramList )
	{
		base.Init( paramList );
		
		// UI 갱신
		onRefreshUI();
		
		return true;
	}

	private void onRefreshUI()
	{
        // Must run first: onRefreshSearch reads _lockSearch.
        checkOpenContent();
		onRefreshSearch();
        onRefreshDailyDungeon();
	}

    private void onRefreshDailyDungeon()
    {
        // Synchronous request; a null response shows the disconnect alert and an error code shows
        // the server message, leaving the sprite unchanged.
        Res_WeekDungeon_GetMyInfo Result = NetModule.WeekDungeon_GetMyInfo();
        if(Result == null)
        {
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();	
            return;
        }
		
        if(Result.mResult != (int) ERROR.SUCCESS) 
        {		
            ShowServerErrorMessageBox(Result.mResult);
            return;
        }
		
        // Any unknown dungeon type from the server falls back to Sunday.
        switch(Result.mOpenDungeonType)
        {
        case (int) DAYTYPE.SUN : _today = DAYTYPE.SUN; 		break;
        case (int) DAYTYPE.MON : _today = DAYTYPE.MON; 		break;
        case (int) DAYTYPE.TUE : _today = DAYTYPE.TUE; 		break;
        case (int) DAYTYPE.WED : _today = DAYTYPE.WED; 		break;
        case (int) DAYTYPE.THU : _today = DAYTYPE.THU; 		break;
        case (int) DAYTYPE.FRI : _today = DAYTYPE.FRI; 		break;
        case (int) DAYTYPE.SAT : _today = DAYTYPE.SAT; 		break;
        default:                _today = DAYTYPE.SUN;       break;
        }
		
        // Uses the day's dungeon with the second argument 1 only to pick the button sprite.
        DungeonData dungeonData = Singleton<DataMgr>.Inst.GetDungeonData(_today, 1);
        if(dungeonData == null)
        {
            return;
        }
        _sprDailyDungeon.spriteName = dungeonData.ResourceName;
    }
	
	/// <summary> 월드탐색용 뱃지 체크 및 표시  </summary>
	private void onRefreshSearch()
	{
		//레벨 lock 상태면 반짝이를 강제로 지우게 해줌..
		if(!_lockSearch)
		{
			// The conditions short-circuit, so the chest box request is made only when neither the
			// map status nor the mine badge already shows the badge.
			if(checkBadgeSearch() 
			   || MonoBehaviourSingleton<LobbyMgr>.Inst.IsBadgeSearch_Mine()
			   || checkBadgeChestbox())
			{
				_btnSearch.ShowBadegeNew(true);
			}
			else
			{
				_btnSearch.ShowBadegeNew(false);
			}
		}
		else
		{
			_btnSearch.ShowBadegeNew(false);
		}
	}

    private void checkOpenContent()
    {
        Debug.Log("##[info] UICityMenu - checkOpenContent");
        try
        {
            // The lock objects are first hidden and then shown by the lock flags; the light
            // effects mark newly opened content.
            _lockSearch         = GlobalFunction.IsLockContent(FORMULA.OPEN_SEARCH);
            _lockDungeon        = GlobalFunction.IsLockContent(FORMULA.OPEN_DUNGEON);
            NGUITools.SetActive(_goSearchBtnLock,           false);
            NGUITools.SetActive(_goDailyDungeonBtnLock,     false);
            NGUITools.SetActive(_goDailyDungeonBtnLock, _lockDungeon);
            NGUITools.SetActive(_goSearchBtnLock,       _lockSearch);
            if(Singleton<UIBadgeMgr>.Inst.CheckNewOpenContentID(FORMULA.OPEN_SEARCH))
            {
                _goLightEffectSearch.SetActive(true);
            }
            else
            {
                _goLightEffectSearch.SetActive(false);
            }
            
            if(Singleton<UIBadgeMgr>.Inst.CheckNewOpenContentID(FORMULA.OPEN_DUNGEON))
            {
                _goLightEffectDailyDungeon.SetActive(true);
            }
            else
            {
                _goLightEffectDailyDungeon.SetActive(false);
            }

            // Lock captions are set only for locked entries; exceptions here are logged and leave
            // the flags as they were.
            if(_lockSearch)             {   _lbSerachBtnLock.ChangeStringID(106042);    }
            if(_lockDungeon)            {   _lbDailyDungeon.ChangeStringID(106043);     }
        }
        catch(Exception e)
        {
            CrashReportToolWrapper.LogHandledException(e);
        }
    }

    
    /// <summary> 신규 아이템 보유 유무 확인  </summary>
	private bool checkBadgeSearch()
	{		
		if(_btnSearch == null)
			return false;

		// LevelInfo.mSearchMapStatus 0 - 없음 | 1 - 지하미궁 | 2 - 게이트	
		if(LobbyInfo.General_CityInfo.mSearchMapStatus == 1)
		{					
			return true;
		}	
		else if(LobbyInfo.General_CityInfo.mSearchMapStatus == 2)
		{
			return true;
		}	
		return false;
	}

	/// <summary> 보물상자 확인  </summary>
	private bool checkBadgeChestbox()
	{
		// Queries the server only when the lobby reports completed chest openings, and shows the
		// badge if any assigned chest has no time left; a failed request counts as no badge.
		if(LobbyInfo.General_CityInfo.mOpenChestCompleteCnt > 0)
		{
			Res_Chestbox_ViewStatusInfo Result = NetModule.Chestbox_ViewStatusInfo();
			if(Result != null && Result.mResult == (int) ERROR.SUCCESS)
			{
				for(int i = 0; i < Result.mAssignChestboxList.Count; ++i)
				{
					if(Result.mAssignChestboxList[i].mRemainTime <= 0)
					{
						return true;
					}
				}
				return false;
			}
			else
			{
				return false;
			}
		}
		return false;
	}
	#endregion Base
	
	#region UI Event
	public override void OnClick_Exit()
	{
		base.OnClick_Exit();
	
        // Compares the theme of the player's current spot with the city that is loaded.
        int                 selectSpotID    = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetCurMySpotID();

        THEME               selectTheme     = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetCityThemeBy( selectSpotID );

        if(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.MyCity != selectTheme)
        {       
            ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.MyCity = selectTheme;
            // A different theme reloads the lobby and sets UICity as the page to open after
            // loading; the same theme just shows the city and refreshes its menu.
            ImmortalMonoBehaviourSingleton<Loading>.Inst.LoadLobby( MYSPACE.Lobby, ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetCurrentCityTheme(), true, global::OPERATIONPOINT.Max, 0, false );
            LobbyInfo.NextLobbyPage = "UICity";
        }
        else
        {
		    MonoBehaviourSingleton<LobbyMgr>.Inst.ShowCity();
            MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPage( "UICityMenu", "onRefreshUI" );   
        }
    }
	
	public void OnClick_Search()
	{
        // Locked search does nothing; unlocked search clears the badge before opening the search
        // popup.
        if (_lockSearch == false)
        {
            _btnSearch.ShowBadegeNew(false);
            MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupSearch");        
        }
	}

    public void OnClick_DailyDungeon()
    {
        if( _lockDungeon == false )
        {
            MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupDailyDungeon", (int) MODE.NORMAL);
            // Removing the new-content entry stops CheckNewOpenContentID from lighting this button
            // on the next refresh.
            Singleton<UIBadgeMgr>.Inst.RemoveOpenContent(FORMULA.OPEN_DUNGEON);
        }
    }

    public void OnClick_Adventre()
    {
        // The field map has no lock check.
        MonoBehaviourSingleton<LobbyMgr>.Inst.ShowFieldMap();
    }
	#endregion UI Event
}
