/*
 * Keeps the player's client-side state: account and preset data, currencies and counters,
 * characters, items, skills, quests, missions, achievements, spots and VIP-derived limits.
 * RequestData must run first. It loads presets, money and VIP info, then calls
 * RequestDataByCharacter, which loads stamina, items, skills, quests and spots, re-equips the
 * saved mask and restores the last spot. Most later getters depend on that load; the currency
 * setters, for example, write straight into the loaded money response. Numeric setters fire their
 * matching event so UI listeners can refresh. Skill selection writes directly into the arrays of
 * the preset currently in use.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;
using masquerade_netmodule;

[System.Serializable]
/// <summary>
/// 유저 정보
/// </summary>
public class UserInfo
{
	/// <summary>
	/// Filled lazily by UserIdx; 0 means not yet fetched.
	/// </summary>
	private long	_userIdx;

	public string AccountName;

	public Res_General_GetUserInfo	BaseInfo;
	public Res_Preset_GetInfo 		PresetInfo;

	public List<CharacterSlot> CharacterList = new List<CharacterSlot>();
	/// <summary>
	/// Cached position of the active character in CharacterList; -1 means it must be searched
	/// again. It is reset whenever the list or the active ID changes.
	/// </summary>
	private int _activeCharacterSlotIndex = -1;

	/// <summary>
	/// Server money response that Ruby, Gold, FriendPoint, Topaz and GachaTicketScrapCount read and
	/// write in place; null until RequestData loads it.
	/// </summary>
	private	Res_General_GetMoneyInfo	_moneyInfo;

	private	int							_ticketCropsBattle = 0;
	private int _stamina = 0;
	private int _worldBossTicket = 0;
	private int _remainGambleCount = 0;

	private ItemMgr _itemMgr;

	public MYSPACE _mySpace;

	public THEME MyCity = THEME.LERAD;

	public int _pvpPoint = 0;

	public Res_PVP_GetUserInfo PVPUserInfo;

	private int _dailyDungeonTicketCount = 0;

	private List< HiveFriendDetailInfo > _listFriendHive;

	private int _infiniteTowerPositionSpotID = 0;
	private int _infiniteTowerCurFloor = 0;
	private int _infiniteTowerTicketCount = 0;

	private Dictionary< MISSIONTYPE , List< MissionInfo_Client > >	_missionList;
	/// <summary>
	/// The three reset values are the server's remaining times as they stood when
	/// _saveRemainRealTime was captured, and the Remain* getters are computed from both.
	/// </summary>
	private float													_remainDailyReset = 0f;
	private float													_remainWeeklyReset = 0f;
	private float													_remainMonthlyReset = 0f;
	private	float													_saveRemainRealTime = 0f;

	private Dictionary< CATEGORY, List<AchievementInfo_Client> >	_dicAchievement;
	/// <summary>
	/// Rebuilt from the dictionary keys on each RequestAchievementList; _listKeyByAchievement below
	/// is built once on first use and then kept.
	/// </summary>
	private List<CATEGORY>											_achievementKeyList;
	private List<CATEGORY>											_listKeyByAchievement;

	private	List<QuestInfo_Client>	_questList = new List<QuestInfo_Client>();

	private	List<ActiveSkill_Client>	_activeSkillList = new List<ActiveSkill_Client>();
	private	List<PassiveSkill_Client>	_supportSkillList = new List<PassiveSkill_Client>();
	/// <summary>
	/// Only ever cleared here and copied out by GetPassiveBySelectedActiveSkillArray.
	/// </summary>
	private	List<int>					_passiveSkillBySelectedActiveSkill = new List<int>();

	private int	_selectedMaskID;

	//# 현재 Open된 구간 리스트
	private List<SpotInfo_Client>	_spotList = new List<SpotInfo_Client>();
	/// <summary>
	/// Spot chosen by updateMySpotInfo or SetCurrSpot; the city-theme getters dereference it
	/// without a null check.
	/// </summary>
	private SpotInfo_Client			_currSpot;

	//# VIP 정보
	private	Res_General_GetVIPInfo	_vipInfo;
	private VIPData					_curVIPData;
	/// <summary>
	/// Set only when ApplyVIPRewardByVIPLevel reaches the player's exact VIP level with data
	/// present.
	/// </summary>
	private	string					_curVIPString = string.Empty;
	/// <summary>
	/// Limits below start from formula values and are then overwritten by VIP rewards in
	/// ApplyVIPRewardByVIPLevel.
	/// </summary>
	public int ActionPoint_AutoRecovery_Max = 0;
	public int Infinite_Ticket_Limit = 0;
	public int Search_Member_Max = 0;
	public int Chest_NumberofSlot = 0;
	public int PC_Frame = 0;
	public int Preset_NumberofPreset = 0;
	public int ItemOptionReset_NumberofLock = 0;
	public int Search_FreeQuickSearch_DailyLimit = 0;
	public int GambleHammer_DailyLimit = 0;
	public int Arena_Ticket_DailyLimit = 0;
	public int Arena_MM_Reset_Free = 0;

	public UserInfo()
	{
		// The field has no initializer, so this always creates the item manager that the item and
		// mask requests use.
		if ( _itemMgr == null )
			_itemMgr = new ItemMgr();
	}

#region PROPERTY

	public long UserIdx
	{
		get
		{
			// Until a nonzero index comes back, each read asks NetModule again.
			if ( _userIdx == 0 )
				_userIdx = NetModule.GetUserIdx();

			return _userIdx;
		}
	}

	public masquerade_netmodule.PresetInfo UsingPresetInfo
	{
		get
		{
			// 프리셋 정보가 없으면
			if ( PresetInfo == null
				|| PresetInfo.mUsingPresetID < 0
				|| PresetInfo.mUsingPresetID >= PresetInfo.mPresetList.Count )
			{
				Debug.LogError("##[Error] using preset is empty!!");
				return null;
			}

			return PresetInfo.mPresetList[ PresetInfo.mUsingPresetID ];
		}
	}

	public int ActiveCharacterID
	{
		get
		{
			if (null == BaseInfo) return 0;
			return BaseInfo.mActivePCID;
		}
		set
		{
            // Requires BaseInfo to be loaded. Clearing the cached index makes the next
            // ActiveCharacterSlot read search for the new ID, and SetExp then recomputes level
            // from that character's stored exp and fires OnExp.
            BaseInfo.mActivePCID = value;
            _activeCharacterSlotIndex = -1;
            SetExp(ActiveCharacterSlot.Info.mExp);
		}
	}

	public CHARACTERCLASS ActiveCharacterClass
	{
		get { return null != ActiveCharacterSlot ? ActiveCharacterSlot.Data.CharacterClass : CHARACTERCLASS.NONE; }
	}

	public CharacterSlot ActiveCharacterSlot
	{
		get 
		{    
                try
                {
			// Resolution runs only when the cache is empty; afterwards the cached index is
			// returned without checking the ID again.
			if( _activeCharacterSlotIndex == -1)
			{                    
				// With no base info or an active ID of 0 there is no active character, and null is
				// returned without caching.
				if( null!= BaseInfo && BaseInfo.mActivePCID != 0 )
				{
					_activeCharacterSlotIndex = CharacterList.FindIndex( data => data.Info.mCharID == BaseInfo.mActivePCID );                    
					// 이거는 실패 할리 없는데.....
					if( _activeCharacterSlotIndex == -1 )
					{
                        Debug.LogError("##[Error]## Invalid Character Slot Index !!!!, BaseInfo.mActivePCID : " + BaseInfo.mActivePCID);
						return null;
					}

					// index를 고친다, ActiveCharacterID를 리턴할때 찾는걸 피하기 위해서,
					if(_activeCharacterSlotIndex != 0)
					{
						CharacterSlot activeSlot 		= CharacterList[_activeCharacterSlotIndex];
						CharacterSlot firstSlot 		= CharacterList[0];
						CharacterList.RemoveAt(_activeCharacterSlotIndex);
						CharacterList.RemoveAt(0);
						CharacterList.Insert(0,activeSlot);
						CharacterList.Insert(_activeCharacterSlotIndex,firstSlot);
						_activeCharacterSlotIndex = 0;
					}

				}
				
				else
				{
					return null;
				}
			}
			
			return CharacterList[_activeCharacterSlotIndex];
                }
                catch (System.Exception ex)
                {
                    // Any exception during lookup or reordering is reported and turned into a null
                    // result instead of propagating.
                    CrashReportToolWrapper.LogHandledException(ex);
                    return null;
                }
		}

		private set
		{

		}
	}
	
	public void ClearCharacterList()
	{
		// The cached index must be reset together with the list, or it would point into the new
		// contents.
		CharacterList.Clear();
		_activeCharacterSlotIndex = -1;
	}

	public void ResetName()
	{
		
	}

	public void ResetAbility()
	{
		// Requires an active character; a null slot here raises an exception.
		ActiveCharacterSlot.CharProp.GetAbilityMgr().ResetAbilityList();
	}

	// 소지 재화

	public event DefaultDelegate OnRuby;

	public int Ruby
	{
		get
		{
			// Reads return 0 before money info is loaded, but the setter writes into _moneyInfo
			// directly, so it needs RequestData to have succeeded.
			if( null==_moneyInfo ) return 0;
			return _moneyInfo.mRuby;
		}
		set
		{
			_moneyInfo.mRuby = value;
			if(null!=OnRuby)
				OnRuby();
		}
	}

	public event DefaultDelegate OnGold;

	public int Gold
	{
		get
		{
			if( null==_moneyInfo ) return 0;
			return _moneyInfo.mGameMoney;
		}

		set
		{
			_moneyInfo.mGameMoney = value;
			if(null!=OnGold)
				OnGold();

		}
	}

	public event DefaultDelegate OnFriendPoint;
	public int FriendPoint
	{
		get
		{
			if( null==_moneyInfo ) return 0;
			return _moneyInfo.mFriendPoint;
		}
		set
		{
			_moneyInfo.mFriendPoint = value;
			if(null!=OnFriendPoint)
				OnFriendPoint();
		}
	}
	
	public event DefaultDelegate OnTopaz;
	public int Topaz
	{
		get
		{
			if( null==_moneyInfo ) return 0;
			return _moneyInfo.mTopaz;
		}
		set
		{
			_moneyInfo.mTopaz = value;
			if(null!=OnTopaz)
				OnTopaz();			
		}
	}

	public event DefaultDelegate  OnCorpsBattleTicket;
	public int TicketCropsBattle
	{
		get
		{
			return _ticketCropsBattle;
		}
		set
		{
			// Stored locally rather than in _moneyInfo, so it works before money info is loaded.
			_ticketCropsBattle = value;
			if(null!=OnCorpsBattleTicket)
				OnCorpsBattleTicket();	
		}
	}

	public int GachaTicketScrapCount
	{
		get
		{
			if( null==_moneyInfo ) return 0;
			return _moneyInfo.mGachaTicket;
		}
		set
		{
			// Unlike the other currencies, no change event is raised.
			_moneyInfo.mGachaTicket = value;
		}
	}
	
	public void GoodsDelegeteClear()
	{
		// Clears these seven events; OnWorldBossTicket keeps its subscribers.
		OnRuby					= null;
		OnGold					= null;
		OnFriendPoint			= null;
		OnStamina				= null;
		OnExp					= null;
		OnTopaz					= null;
		OnCorpsBattleTicket		= null;
	}

	
	

	// 스태미나 공개 변경.
	public event DefaultDelegate OnStamina;

	public int Stamina
	{
		get
		{
			return _stamina;
		}
		set
		{
			_stamina = value;		
			if(null!=OnStamina)
				OnStamina();				
		}
	}
	
	// 월드보스 입장권
	public event DefaultDelegate OnWorldBossTicket;
	
	public int WorldBossTicket
	{
		get
		{
			return _worldBossTicket;
		}
		set
		{
			_worldBossTicket = value;		
			if(null!=OnWorldBossTicket)
				OnWorldBossTicket();
		}
	}
	
	public event DefaultDelegate OnExp;
	
	public void SetExp(int exp)
	{
		// Level is derived from exp via the exp table and cast to short, then pushed into the
		// character properties before listeners are notified.
		ActiveCharacterSlot.Info.mExp = exp;
		ActiveCharacterSlot.Info.mLevel = (short)DataMgr.Inst.GetExpDataLevel(ActiveCharacterSlot.Info.mExp);
		ActiveCharacterSlot.CharProp.UpdateCharLevel( ActiveCharacterSlot.Info.mLevel );
		
		if(null!=OnExp)
			OnExp();
	}

	public int GetExp()
	{
		return ActiveCharacterSlot.Info.mExp;
	}
	
	public int GetLevel()
	{
		return ActiveCharacterSlot.Info.mLevel;
	}
	
	public string GetName()
	{
		return BaseInfo.mName;
	}
	
	public int RemainGambleCount
	{
		get {return _remainGambleCount;}
		set {_remainGambleCount = value;}
	}

#endregion


//#####################################################################################################################################

#region METHOD


	public ItemMgr GetItemMgr()
	{
		return _itemMgr;
	}

	public void ChangeCharacterMask(int maskID, bool forceResetAbility = false)
	{
		// Equips the mask in the item manager; with forceResetAbility the static apply call then
		// re-applies equipped items to character properties.
		_itemMgr.EquipMask( maskID );

		if ( forceResetAbility )
		{
			ItemMgr.ApplyEquippedItemsToCharProp( null, -1, null, null );
		}
	}

	public MYSPACE MySpace
	{
		get
		{
			return _mySpace;
		}
		set
		{
			_mySpace = value;
		}
	}
	
	~UserInfo()
	{
		// reference 를 가지고 있는 하드웨어적 객체들을 해제한다.
		_itemMgr = null;
		// The finalizer drops the item manager and list references held by this object.
		CharacterList = null;
        _questList = null;
        _activeSkillList = null;
        _supportSkillList = null;
        _passiveSkillBySelectedActiveSkill = null;
        _spotList = null;
	}

	//# 데이터를 요청한다.
	public void RequestData( DelegateInt onFinishedFunc )
	{
		// Each step stops at the first failure and reports the server result code, or -1 when no
		// response came back; onFinishedFunc receives 0 only after every step succeeds.
		masquerade_netmodule.Res_Preset_GetInfo presetInfo = NetModule.Preset_GetInfo();
		if ( null == presetInfo || 0 != presetInfo.mResult )
		{
			if ( onFinishedFunc != null ) onFinishedFunc((null!=presetInfo)?(presetInfo.mResult):(-1));
			return ;
		}
		// Stored on the UserInfo held by GameMgr.Inst, not necessarily on this instance.
		GameMgr.Inst.UserInfo.PresetInfo = presetInfo;

		// 재화 정보 가져오기
		Debug.Log("##[Info] Request MoneyInfo !!");
		_moneyInfo = NetModule.GetMoneyInfo();
		if( null == _moneyInfo || 0 != _moneyInfo.mResult )
		{
			if ( onFinishedFunc != null ) onFinishedFunc((null!=_moneyInfo)?(_moneyInfo.mResult):(-1));
			return ;
		}
		
		// VIP 정보 취득
		Debug.Log("##[Info] Request VIPInfo !!");
		_vipInfo = NetModule.GetVIPInfo();
		if ( null==_vipInfo || 0 != _vipInfo.mResult )
		{
			if ( onFinishedFunc != null ) onFinishedFunc((null!=_vipInfo)?(_vipInfo.mResult):(-1));
			return ;
		}
		// VIP limits depend on _vipInfo, so this must follow the VIP request.
		ApplyVIPRewardByVIPLevel();

		// Character Class
		Debug.Log("##[Info] Request Character Data !!");
		int result = 0;
		// Character data requires BaseInfo and CharacterList to be set already, since the mask
		// step reads ActiveCharacterSlot.
		if ( (result = RequestDataByCharacter()) != 0 )
		{
			if ( onFinishedFunc != null ) onFinishedFunc( result );
			return ;
		}

		// 모든 로드가 성공하였다..
		if ( onFinishedFunc != null  ) onFinishedFunc(0);
	}
	
	//# 캐릭터 종속된 데이터를 Request
	public int RequestDataByCharacter( DelegateInt onFinishedFunc=null )
	{
		int result = 0;

		// 스태미나 정보
		Debug.Log("##[Info] Request Stamina !!");
		// Stamina and equip-item steps stop on any nonzero result; the item, mask, skill, quest
		// and spot steps below stop only on -1.
		masquerade_netmodule.Res_Stage_GetStamina stamina = NetModule.Stage_GetStamina();
		if ( null==stamina || 0 != stamina.mResult )
		{
			if ( onFinishedFunc != null ) onFinishedFunc( (null!=stamina)?(stamina.mResult):(-1) );
			return (null!=stamina)?(stamina.mResult):(-1);
		}
		Stamina = stamina.mStamnia;

		// EquipItem
		Debug.Log("##[Info] Request Equip Item Data !!");
		// Clears item manager state so the following requests rebuild it for the current
		// character.
		_itemMgr.Reset();
		if ( ( result = _itemMgr.RequestEquipItemData() ) != 0 )
		{
			if ( onFinishedFunc != null ) onFinishedFunc( result );
			return result;
		}

		// Item List
		Debug.Log("##[Info] Request Item Data !!");
		if ( ( result = _itemMgr.RequestItemData() ) == -1 )
		{
			if ( onFinishedFunc != null ) onFinishedFunc( result );
			return result;
		}

		Debug.Log("##[Info] Request Mask Item Data !!");
		if ( ( result = _itemMgr.RequestMaskItemData() ) == -1 )
		{
			if ( onFinishedFunc != null ) onFinishedFunc( result );
			return result;
		}

		// Skill List
		Debug.Log("##[Info] Request Skill Item Data !!");
		if ( ( result = RequestSkillList() ) == -1 )
		{
			if ( onFinishedFunc != null ) onFinishedFunc( result );
			return result;
		}

		// quest list
		Debug.Log("##[Info] Request Quest Item Data !!");
		if ( ( result = RequestQuestList() ) == -1 )
		{
			if ( onFinishedFunc != null ) onFinishedFunc( result );
			return result;
		}

		// SpotInfo List
		Debug.Log("##[Info] Request Spot Item Data !!");
		// The spot list must be built before updateMySpotInfo searches it for the saved spot.
		if ( ( result = requestOpenSpotList() ) == -1 )
		{
			if ( onFinishedFunc != null ) onFinishedFunc( result );
			return result;				
		}

		// 저장된 마스크 장착
		if ( ActiveCharacterSlot.Info.mUseMaskID != 0 )
			GetItemMgr().EquipMask( ActiveCharacterSlot.Info.mUseMaskID );

		// 구간 별 프리셋 정보
		GameMgr.Inst.UserInfo.PresetInfo = NetModule.Preset_GetInfo();

		// 마지막 지녀동 지역 설정
		updateMySpotInfo();

		
		Debug.Log("##[Info] Request Tutorial Data !!");
		// 튜토리얼 완료 리스트 가져오기
		Tutorial_GetCompleteList();
		
		// The tutorial step reports its own errors through message boxes and does not change the 0
		// returned here.
		if ( onFinishedFunc != null ) onFinishedFunc( 0 );

		return 0;
	}
	
	//# 현재 로비에 있는지..?
	public bool IsLobby()
	{
		// FieldMap counts as lobby as well as Lobby itself.
		if( MySpace== MYSPACE.Lobby || MySpace == MYSPACE.FieldMap )
			return true;
		return false;
	}
	
	public int PVPPoint
	{
		get
		{
			return _pvpPoint;
		}
		set
		{
			_pvpPoint = value;
		}
	}
	
	public int DailyDungeonTicketCount
	{
		get
		{
			return _dailyDungeonTicketCount;
		}
		set
		{
			_dailyDungeonTicketCount = value;
		}
	}

	public List< HiveFriendDetailInfo > ListFriendHive 
	{
		get
		{
			// Created on first access, so callers always get a list they can add to.
			if ( _listFriendHive == null ) 
				_listFriendHive = new List< HiveFriendDetailInfo >();
			
			return _listFriendHive;
		}
	}
	
	public int InfiniteTowerPositionSpotID
	{
		get
		{
			return _infiniteTowerPositionSpotID;
		}
		set
		{
			_infiniteTowerPositionSpotID = value;
		}
	}
	
	public int InfiniteTowerCurFloor
	{
		get
		{
			return _infiniteTowerCurFloor;
		}
		set
		{
			_infiniteTowerCurFloor = value;
		}
	}

	public int InfiniteTowerTicketCount
	{
		get { return _infiniteTowerTicketCount; }
		set { _infiniteTowerTicketCount = value; }
	}

	public float RemainDailyReset
	{
		// Computed from the stored remaining time and the real time it was saved at, so the value
		// counts down without a new request.
		get { return Util.GetRemainTimeByRealTime( _remainDailyReset , _saveRemainRealTime ); }
		private set { _remainDailyReset = value; }
	}

	public float RemainWeeklyReset
	{
		get { return Util.GetRemainTimeByRealTime( _remainWeeklyReset , _saveRemainRealTime ); }
		private set { _remainWeeklyReset = value; }
	}

	public float RemainMonthlyReset
	{
		get { return Util.GetRemainTimeByRealTime( _remainMonthlyReset , _saveRemainRealTime ); }
		private set { _remainMonthlyReset = value; }
	}

	public bool RequestMissionList()
	{
		Req_Mission_GetList req = new Req_Mission_GetList();
		// Type 0 requests the full list; RequestAchievementList uses 1.
		req.mType = 0;	// 전부 불러옴
		
		Res_Mission_GetList res = NetModule.GetMission_GetList( req );
		if( null == res )
		{
			GameUIMgr.Inst.ShowAlertDisconnectedMsgbox();
			return false;
		}
		
		if( 0 != res.mResult )
		{
			GameUIMgr.Inst.ShowServerErrorMessageBox( res.mResult );
			return false;
		}

		// The remaining times and the capture time are stored together so the Remain* getters
		// count down from this moment.
		RemainDailyReset = res.mRemainDailyReset;
		RemainWeeklyReset = res.mRemainWeeklyReset;
		RemainMonthlyReset = res.mRemainMonthlyReset;

		_saveRemainRealTime = Time.unscaledTime;

		if ( null == _missionList )
			_missionList = new Dictionary< MISSIONTYPE , List< MissionInfo_Client > >();
		
		// The dictionary is reused but emptied, so missions from an earlier load do not survive.
		_missionList.Clear();
		
		int rewardCount = 0;
		for ( int i = 0 ; i < res.mMissionList.Count ; ++i )
		{
			MissionData data = DataMgr.Inst.GetMissionData( res.mMissionList[i].mMissionID );
			// Missions without a table entry are skipped and not counted toward rewards.
			if ( null == data ) continue;
			
			MissionInfo_Client info = new MissionInfo_Client();
			info.Info				= res.mMissionList[i];
			info.Data				= DataMgr.Inst.GetMissionData( info.Info.mMissionID );
			GetListMissionDetail( data.MissionType ).Add( info );
			
			// Only reward state 1 adds to the count published to the city info.
			if ( info.Info.mReward == 1 )	++rewardCount;
		}
		LobbyInfo.General_CityInfo.mMissionRewardCount = rewardCount;
		
		return true;		
	}

	public List<MissionInfo_Client> GetListMissionDetail( MISSIONTYPE type )
	{
		// Creates and stores an empty list for a type seen the first time; needs _missionList to
		// exist.
		if ( _missionList.ContainsKey( type ) )
		{
			return _missionList[type];
		}
		
		List<MissionInfo_Client> dict = new List<MissionInfo_Client>();
		
		_missionList.Add( type , dict );
		
		return _missionList[type];
	}

	public void GetMission_CheckComplete( MYSPACE space = MYSPACE.Lobby )
	{
		// 미션 완료가 무의미 
		if ( MySpace != space ) return;

		Res_Mission_CheckComplete res = NetModule.GetMission_CheckComplete();
		if( null == res )
		{
			GameUIMgr.Inst.ShowAlertDisconnectedMsgbox();
			return;
		}
		if ( res.mResult != 0 )
		{
			GameUIMgr.Inst.ShowServerErrorMessageBox( res.mResult );
			return;
		}
		
		// 튜토리얼이 끝나지 않아서 미션 완료는 못 받아 온다.
		if ( GameUIMgr.Inst.IsTutorialing() )
		{
			return;
		}

		//# Mission 못 받아 온경우, 못해주는 경우도 있다고 생각 됨  
		if ( null == _missionList )
		{
			// Loads missions or achievements on demand, giving up silently if that load fails (it
			// shows its own message box).
			if ( !RequestMissionList() ) return;
		}
		
		//# Achivement 못 받아 온경우, 못해주는 경우도 있다고 생각 됨  
		if ( null == _dicAchievement )
		{
			if ( !RequestAchievementList() ) return;
		}
		
		bool showToolTip = false;
		//# 미션이 완료 된 경우
		for ( int i = 0 ; i < res.mCompleteMissionList.Count ; ++i )
		{
		    // A completed ID found among achievements shows a nameplate tooltip, but only for the
		    // first such ID; every completed mission ID instead produces one system message.
		    AchievementInfo_Client achiev = GetAchievementDetail( res.mCompleteMissionList[i] );
		    if ( null != achiev )
            {
                if ( showToolTip ) continue;
                GameUIMgr.Inst.ShowUITooltipAchievementNamePlate(achiev);
                showToolTip = true;
			}
            else
            {
				MissionData data = DataMgr.Inst.GetMissionData( res.mCompleteMissionList[i] );
				if ( null != data )
				{	
				    // Starts from the default type label and replaces it for weekly or monthly
				    // missions before formatting the message.
				    string missionType = DataMgr.Inst.GetStringNameData(102035);
				    if ( data.MissionType == MISSIONTYPE.WEEKLY )
				        missionType = DataMgr.Inst.GetStringNameData(102036);
					if ( data.MissionType == MISSIONTYPE.MONTHLY )
						missionType = DataMgr.Inst.GetStringNameData(102037);

				    string missionName = DataMgr.Inst.GetStringNameData( data.StringIndex );

                    GameUIMgr.Inst.SystemMessage(string.Format(DataMgr.Inst.GetStringNameData(102038), missionType , missionName));
				}
			}
		}
	}
	
	private void resultShowPopupMission(MSGBOX_RESULT result)
	{
		// Message-box callback: either accept button opens the mission popup.
		if ( result == MSGBOX_RESULT.OK || result == MSGBOX_RESULT.BUTTON01 )
			LobbyMgr.Inst.OpenUIPopup( "UIPopupMission" );
	}
	
	public bool RequestAchievementList()
	{
		Req_Mission_GetList req = new Req_Mission_GetList();
		req.mType = 1;	// 업적만 불러옴
		
		Res_Mission_GetList res = NetModule.GetMission_GetList( req );
		if( null == res )
		{
			GameUIMgr.Inst.ShowAlertDisconnectedMsgbox();
			return false;
		}
		
		if( 0 != res.mResult )
		{
			GameUIMgr.Inst.ShowServerErrorMessageBox( res.mResult );
			return false;
		}
		
		if ( null == _dicAchievement )
			_dicAchievement = new Dictionary< CATEGORY, List<AchievementInfo_Client> >();
		
		// 위 리스트가 Reward 여부가 추가 되었다면 아래 리스트에 정보가 추가되서 올것이다..
		// 거기까지는 고려 안함..
		
		List<AchievementData> dataList = DataMgr.Inst.GetAchievementDataList();
		
		int rewardCount = 0;
		// Merges into existing data: known achievements get new point and reward values, new ones
		// are built from the achievement table, and IDs missing from the table are dropped, though
		// their reward flag is still counted.
		for ( int i = 0 ; i < res.mMissionList.Count ; ++i )
		{
			AchievementInfo_Client info = GetAchievementDetail( res.mMissionList[i].mMissionID );
			if ( null != info )
			{
				info.Info.mPoint = res.mMissionList[i].mPoint;
				info.Info.mReward = res.mMissionList[i].mReward;
			}
			else
			{
				AchievementData achievement = dataList.Find( data => data.Index == res.mMissionList[i].mMissionID );
				if ( null != achievement )
				{
					AchievementInfo_Client newInfo	= new AchievementInfo_Client();
					newInfo.Data					= achievement;
					newInfo.Info					= new Mission_Info();
					newInfo.Info.mMissionID			= achievement.Index;
					newInfo.Info.mPoint				= res.mMissionList[i].mPoint;
					newInfo.Info.mReward			= res.mMissionList[i].mReward;
					
					GetListAchievementDetail( newInfo.Data.Category ).Add( newInfo );
				}
			}
	
			if ( res.mMissionList[i].mReward == 1 )	++rewardCount;
		}

		// UIPopupMainMenu 갱신
	    LobbyInfo.General_CityInfo.mAchievementRewardCount = rewardCount;

		// Key snapshot for GetKeyListByAchievement, taken after all new categories were added.
		_achievementKeyList = new List<CATEGORY>( _dicAchievement.Keys );

		return true;
	}
	
	public Dictionary< CATEGORY, List<AchievementInfo_Client> > GetDicAchievementDetail()
	{
		return _dicAchievement;
	}
	
	public List<CATEGORY> GetKeyListByAchievement()
	{
		return _achievementKeyList;
	}
	
	public List<AchievementInfo_Client> GetListAchievementDetail( CATEGORY type )
	{
		// Same lazy creation as the mission lists; needs _dicAchievement to exist.
		if ( _dicAchievement.ContainsKey( type ) )
		{
			return _dicAchievement[type];
		}

		List<AchievementInfo_Client> dict = new List<AchievementInfo_Client>();
		
		_dicAchievement.Add( type , dict );
		
		return _dicAchievement[type];
	}
	
	public int GetIndexAchievementCategory( CATEGORY type )
	{
		if ( _dicAchievement == null ) return 0;

		// 타입이있다.
		if ( _listKeyByAchievement == null )
		{
			// Built once from the keys present at first call and not refreshed afterwards.
			_listKeyByAchievement = new List<CATEGORY>( _dicAchievement.Keys );
		}
		
		int iIndex = _listKeyByAchievement.IndexOf( type );
		// IndexOf 메소드로 못찾아도 0버튼을 반환해야 한다.
		if ( iIndex < 0) iIndex = 0;
		return iIndex;
	}
	
	public AchievementInfo_Client GetAchievementDetail( int index )
	{
		if ( _dicAchievement == null )
			return null;

		foreach( KeyValuePair<CATEGORY, List<AchievementInfo_Client>> pair in _dicAchievement )
		{
			// Searches every category list in turn and returns the first achievement whose table
			// index matches, or null.
			AchievementInfo_Client ret = pair.Value.Find( data => data.Data.Index == index );
			if ( ret == null ) continue;
			
			return ret;
		}
		return null;		
	}
	
	public void UpdateAchievement( CATEGORY category , OBJECTTYPE objectType , int value,  bool  isAdd = true)
	{
		List<AchievementInfo_Client> listCategory = GetListAchievementDetail( category );
		// Touches every achievement in the category with the given object type; isAdd adds the
		// value, otherwise the value replaces the points.
		List<AchievementInfo_Client> listAchievement = listCategory.FindAll( data => data.Data.ObjectType == objectType );
		for ( int i = 0 ; i < listAchievement.Count ; ++i )
		{
			if ( null == listAchievement[i] || null == listAchievement[i].Info || null == listAchievement[i].Data )
				continue;

		    if ( isAdd )
		        listAchievement[i].Info.mPoint += value;
		    else
		        listAchievement[i].Info.mPoint = value;
			
			// 보상을 받을 수 없는 상태.
			if ( listAchievement[i].Info.mReward != 0 && listAchievement[i].Info.mReward != 1 )
				continue;
			
			// 보상 goal을 넘기지 못했다.
			if ( listAchievement[i].Info.mPoint < listAchievement[i].Data.GoalCount )
				continue;

			// Runs the completion check once for each achievement that has reached its goal, so
			// several matches cause several server calls.
			GetMission_CheckComplete();
		}
	}

	public int RequestQuestList()
	{
		// Silent variant: returns -1 on no response or the server code, leaving messages to the
		// caller; the variant below shows message boxes itself.
		Res_Quest_GetList res = NetModule.Quest_GetList();
		if( null == res ) 
		{
			return -1;
		}	
		if ( 0 != res.mResult )
		{			
			return res.mResult;
		}

		addQuestList( res.mListQuest );

		return 0;
	}

    public bool RequestQuestListWithErrorMessageBox()
    {
        Res_Quest_GetList res = NetModule.Quest_GetList();
        if (null == res)
        {
            GameUIMgr.Inst.ShowDisconnectedMsgbox(true);
            return false;
        }
        if (0 != res.mResult)
        {
            GameUIMgr.Inst.ShowServerErrorMessageBox(res.mResult, null, true, true);
            return false;
        }

        addQuestList(res.mListQuest);

        return true;
    }

	private void addQuestList( List<masquerade_netmodule.QuestInfo> list )
	{
		// Replaces the whole list, which also drops placeholder entries added by
		// UpdateMyQuestList.
		_questList.Clear();
		for( int i = 0; i < list.Count; i++ )
		{
			QuestInfo_Client info = new QuestInfo_Client();
			info.Info = list[i];
			info.Data = DataMgr.Inst.GetQuestData( info.Info.mQuestID );
			// Negative remaining open times are stored as 0, e.g. -1 becomes 0; SaveRealTime
			// records when that value was captured.
			info.CloseTime = ( info.Info.mRemainOpenTime >= 0 ) ? info.Info.mRemainOpenTime : 0;
			info.SaveRealTime = Time.unscaledTime;
			_questList.Add( info );
		}
	}

	public void UpdateMyQuestList()
	{
		// Adds placeholder entries, with Info null, for table quests the player could accept: not
		// SEARCH type, level met, and every nonzero previous quest present in the list with status
		// 3.
		bool canComplete = true;
		List<QuestData> questDataList = DataMgr.Inst.GetQuestData();
		for ( int i = 0; i < questDataList.Count; i++ )
		{
			// 이벤트 퀘스트는 검사 하지 않기에 스킵.
			if ( questDataList[i].QuestType == QUESTTYPE.SEARCH ) continue;

			if ( questDataList[i].LevelLimit > GetLevel() ) continue;

			canComplete = true;
			for ( int j = 0; j < questDataList[i].StructPREVQUEST.Length; j++ )
			{
				if ( questDataList[i].StructPREVQUEST[j].PrevQuestIndex == 0 ) continue;

				if ( _questList != null && _questList.FindIndex( data => data.Info != null && data.Info.mStatus == 3 && data.Data != null && data.Data.Index == questDataList[i].StructPREVQUEST[j].PrevQuestIndex ) == -1 )
				{
					canComplete = false;
					break;
				}
			}

			if ( !canComplete ) continue;


			// Only quests not already in the list are added, so repeated calls do not create
			// duplicates.
			if ( _questList != null && _questList.FindIndex( data => data.Data != null && data.Data.Index == questDataList[i].Index ) == -1 )
			{
                QuestInfo_Client info = new QuestInfo_Client();
				info.Info = null;
			    info.Data = questDataList[i];
				_questList.Add( info );
            }
		}
	}

	public void UpdateQuestStatus( int questID, byte status )
	{
		// Changes only entries that have server info; placeholders and unknown IDs are left alone.
		QuestInfo_Client info = _questList.Find( data => data.Data.Index == questID );
		if ( info == null || info.Info == null ) return;

		info.Info.mStatus = status;
	}

	public void UpdateSubQuestProgress( int questID, int clearSpot )
	{
		// Ignores spots that are not in the spot list with info attached; the ID is appended
		// without checking for a repeat.
		if ( _spotList.Find( spot => spot.Info != null && spot.Info.mSpotID == clearSpot ) == null ) return;

		QuestInfo_Client info = _questList.Find( data => data.Data.Index == questID );
		if ( info == null || info.Info == null ) return;

		info.Info.mClearStageID.Add( clearSpot );
	}

	public void AddQuest( QuestInfo_Client questClient )
	{
		// An existing quest only gets its status updated; the passed object is then not stored.
		if ( _questList.FindIndex( data => data.Data.Index == questClient.Info.mQuestID ) != -1 )
		{
			UpdateQuestStatus( questClient.Info.mQuestID, questClient.Info.mStatus );
			return;
		}
		_questList.Add( questClient );
	}
	
	public void AddQuest( int questID, byte status = 1)
	{
		if ( _questList.FindIndex( data => data.Data.Index == questID ) != -1 )
		{
			UpdateQuestStatus( questID, status );
			return;
		}
		QuestInfo_Client questClient = new QuestInfo_Client();
		questClient.Info = new QuestInfo();
		questClient.Info.mQuestID = questID;
		questClient.Info.mStatus = status;
		// A remaining open time of -1 becomes a CloseTime of 0 if this entry later goes through
		// addQuestList.
		questClient.Info.mRemainOpenTime = -1;
		questClient.Data = DataMgr.Inst.GetQuestData( questID );
		_questList.Add( questClient );
	}

	public List<QuestInfo_Client> GetQuestListBy( int spotIndex )
	{
		List<QuestInfo_Client> returnList = new List<QuestInfo_Client>();
		for ( int i = 0; i < _questList.Count; i++ )
		{
			if ( _questList[i].Data == null )				continue;
			// Only placeholder entries (Info null) at this spot are returned, i.e. quests that can
			// be accepted there.
			if ( _questList[i].Data.WhereisSpotIndex == spotIndex && _questList[i].Info == null )
				returnList.Add( _questList[i] );
		}
		return returnList;
	}

	public List<QuestInfo_Client> GetQuestListAcceptWithIng()
	{
		List<QuestInfo_Client> returnList = new List<QuestInfo_Client>();
		for ( int i = 0; i < _questList.Count; i++ )
		{
			// Includes acceptable placeholders as well as quests in progress; the next method also
			// adds completed ones.
			if ( _questList[i].Info == null || 
				 _questList[i].Info.mStatus == (byte)QUESTSTATUS.ING )
				returnList.Add( _questList[i] );
		}
		return returnList;
	}

	public List<QuestInfo_Client> GetQuestListDoSomething()
	{
		List<QuestInfo_Client> returnList = new List<QuestInfo_Client>();
		for ( int i = 0; i < _questList.Count; i++ )
		{
			if ( _questList[i].Info == null || 
				 _questList[i].Info.mStatus == (byte)QUESTSTATUS.ING || 
				 _questList[i].Info.mStatus == (byte)QUESTSTATUS.COMPLETE)
				returnList.Add( _questList[i] );
		}
		return returnList;
	}
	
	public List<QuestInfo_Client> GetQuestListIng()
	{
		List<QuestInfo_Client> returnList = new List<QuestInfo_Client>();
		for ( int i = 0; i < _questList.Count; i++ )
		{
			if ( _questList[i].Info != null && _questList[i].Info.mStatus == (byte)QUESTSTATUS.ING )
				returnList.Add( _questList[i] );
		}
		return returnList;
	}

    public List<QuestInfo_Client> GetQuestListInComplete()
    {
        List<QuestInfo_Client> returnList = new List<QuestInfo_Client>();
        for (int i = 0; i < _questList.Count; i++)
        {
            if (_questList[i].Info != null && _questList[i].Info.mStatus == (byte)QUESTSTATUS.COMPLETE)
                returnList.Add(_questList[i]);
        }
        return returnList;
    }

	// Method

	public void ResetSkill()
	{
		_activeSkillList.Clear();
		_supportSkillList.Clear();

		// Clearing the skill lists also resets the selected mask ID.
		SelectedMaskID		=	0;
	}

	public int RequestSkillList()
	{
		Res_Skill_GetList resSkill = NetModule.Skill_GetList();
		if ( null == resSkill ) return -1;
		if ( resSkill.mResult != 0 ) return resSkill.mResult;

		// Skill lists are rebuilt only after a successful response; on failure the old lists stay.
		ResetSkill();

		for ( int i = 0 ; i < resSkill.mListSkill.Count ; ++i )
		{
			SkillAdd( resSkill.mListSkill[i].mSkillID );
		}


		return 0;
	}

	public void SkillAdd( int skillID )
	{
		// Skips an ID already owned in either list by exact index. Active data is tried before
		// passive data, and an ID found in neither table is ignored.
		if ( _activeSkillList.FindIndex( skillData => skillData.Data.Index == skillID ) != -1
			|| _supportSkillList.FindIndex( skillData => skillData.Data.Index == skillID ) != -1 ) return;

		ActiveSkillData activeData = DataMgr.Inst.GetActiveSkillData( skillID );
		if ( null != activeData )
		{
			ActiveSkill_Client newSkill = new ActiveSkill_Client();
			newSkill.Info.mSkillID = skillID;
			newSkill.Data = activeData;
			_activeSkillList.Add( newSkill );
			return ;
		}

		PassiveSkillData supportData = DataMgr.Inst.GetPassiveSkillData( skillID );
		if ( null != supportData )
		{
			PassiveSkill_Client newSkill = new PassiveSkill_Client();
			newSkill.Info.mSkillID = skillID;
			newSkill.Data = supportData;
			_supportSkillList.Add( newSkill );
			return ;
		}
	}

	public List<ActiveSkill_Client> GetActiveSkillList()
	{		
		return _activeSkillList;
	}
	
	public bool IsObtainActiveSkill( int skillindex )
	{
		// Exact index match, unlike GetActiveSkillByID which matches any level of the same skill.
		bool _bObtain = ( _activeSkillList.Find( skill => skill.Data.Index == skillindex ) != null) ? true : false;
		
		return _bObtain;
	}
	
	public int GetActiveSkillCount()
	{		
		return _activeSkillList.Count;
	}

	public ActiveSkill_Client GetActiveSkillByIndex( int index )
	{
		if( index < 0 || index >= _activeSkillList.Count )
		{
			Debug.LogWarning("##[Warning]## invalid active skill Index : "+ index);
			return null;
		}
		
		return _activeSkillList[index];
	}
	
	public ActiveSkill_Client GetActiveSkillByID( int skillID )
	{
		// Matches on the index divided by 10000, so 1234567 and 1239999 both give key 123 and
		// count as the same skill.
		return _activeSkillList.Find( skill => skill.Data.Index/10000 == skillID/10000 );
	}
	
	public int GetIndexByActiveSkillID( int skillID )
	{
		for ( int i = 0; i < _activeSkillList.Count ; i ++ )
		{
			if( _activeSkillList[i].Data.Index == skillID)
				return i;
		}
		
		return -1;
	}

	public List<PassiveSkill_Client> GetSupportSkill()
	{		
		return _supportSkillList;
	}

	
	public bool IsObtainPassiveSkill( int skillindex )
	{
		bool _bObtain = ( _supportSkillList.Find( skill => skill.Data.Index == skillindex ) != null) ? true : false;
		
		return _bObtain;
	}
	
	public int GetSupportSkillCount()
	{		
		return _supportSkillList.Count;
	}
	
	public int GetSelectedPassiveSkillIndex( int skillID )
	{
		for( int i = 0; i < UsingPresetInfo.mPassiveSkillID.Length; i++ )
		{
			if( UsingPresetInfo.mPassiveSkillID[i] == skillID)
				return i;
		}
		// Returns 0 both for a miss and for a match in slot 0.
		return 0;
	}

	public PassiveSkill_Client GetSupportSkillByIndex( int index )
	{
		if( index < 0 || index >= _supportSkillList.Count )
		{
			Debug.LogWarning("##[Warning]## invalid passive skill Index : "+ index);
			return null;
		}
		
		return _supportSkillList[index];
	}
	
	public PassiveSkill_Client GetSupportSkillByID( int skillID, bool checkLevel = false )
	{
		if ( checkLevel )
		{
			// checkLevel true requires the exact index; false matches any entry with the same
			// index / 10000 key.
			return _supportSkillList.Find( skill => skill.Data.Index == skillID );
		}

		return _supportSkillList.Find( skill => skill.Data.Index/10000 == skillID/10000 );
	}
	
	public int GetIndexBySupportSkillID( int skillID )
	{
		for ( int i = 0; i < _supportSkillList.Count ; i ++ )
		{
			if( _supportSkillList[i].Data.Index == skillID)
				return i;
		}
		
		return -1;
	}
	
	public bool IsSelectSupportSkill(int id)
	{
		for( int i=0; i<UsingPresetInfo.mPassiveSkillID.Length; ++i )
		{
			if( UsingPresetInfo.mPassiveSkillID[i] == id )
				return true;
		}
		return false;
	}
	
	public void ResetSelectedSkill()
	{
		// Zeroes both slot arrays of the preset in use and clears the per-active passive list.
		for ( int i = 0; i < UsingPresetInfo.mActiveSkillID.Length; ++i )
		{
			UsingPresetInfo.mActiveSkillID[i] = 0;
		}
		
		for ( int i = 0; i < UsingPresetInfo.mPassiveSkillID.Length; ++i )
		{
			UsingPresetInfo.mPassiveSkillID[i] = 0;
		}
		
		_passiveSkillBySelectedActiveSkill.Clear();
	}

	public void AddSelectedActiveSkill( params int[] activeSkillID )
	{
		for ( int i = 0 ; i < activeSkillID.Length ; ++i )
		{
			int skillID = activeSkillID[i];
			// The key ignores the last four digits. If a higher-level owned version is found, the
			// id is raised to it before it is stored in the preset slot.
			int mergedKey = skillID / 10000;
			
			// 스킬의 레벨 업 버전이 있으면 변경해준다..
			for ( int j = 0 ; j < _activeSkillList.Count ; ++j )
			{
				// Because skillID is updated in place, after the loop it holds the highest-level
				// owned variant, e.g. requesting key 123 at level 1 while owning level 3 stores
				// the level-3 index.
				if ( mergedKey == _activeSkillList[j].Data.Index / 10000 )
				{
					if ( GlobalFunction.GetSkillLevel( skillID ) < GlobalFunction.GetSkillLevel( _activeSkillList[j].Data.Index ) )
					{
						skillID = _activeSkillList[j].Data.Index;
					}
				}
			}

			// Argument i goes into preset slot i, so more arguments than slots raises an index
			// exception.
			UsingPresetInfo.mActiveSkillID[i] = skillID;
		}
	}

	public int GetSelectedActiveSkillCount()
	{
		return UsingPresetInfo.mActiveSkillID.Length;
	}

	public int GetSelectedActiveSkill( int index )
	{
		if ( index < 0 || index >= UsingPresetInfo.mActiveSkillID.Length ) return 0;
		
		return UsingPresetInfo.mActiveSkillID[index];
	}

	public int GetSelectedActiveSkillIndex( int skillID )
	{
		for( int i = 0; i < UsingPresetInfo.mActiveSkillID.Length; ++i )
		{
			if ( UsingPresetInfo.mActiveSkillID[i] == skillID) 
				return i;
		}

		// As with passive skills, a miss returns 0, the same as slot 0.
		return 0;
	}

	public int[] GetSelectedActiveSkillArray()
	{
		// Returns the preset's own array, so writes through it change the selection.
		return UsingPresetInfo.mActiveSkillID;
	}

	public bool IsSelectedActiveSkill(int id)
	{
		for( int i=0; i<UsingPresetInfo.mActiveSkillID.Length; ++i )
		{
			if( UsingPresetInfo.mActiveSkillID[i] == id )
				return true;
		}
		return false;
	}

	public int[] GetPassiveBySelectedActiveSkillArray()
	{
		// Returns a copy, unlike the selected-skill array getters.
		return _passiveSkillBySelectedActiveSkill.ToArray();
	}

	public void AddSelectedSupportSkill( params int[] supportSkillID )
	{
		for ( int i = 0 ; i < supportSkillID.Length ; ++i )
		{
			int skillID = supportSkillID[i];
			int mergedKey = skillID / 10000;

			for( int j = 0 ; j < _supportSkillList.Count ; ++j )
			{
				if ( mergedKey == _supportSkillList[j].Data.Index / 10000 )
				{
					if ( GlobalFunction.GetSkillLevel( skillID ) < GlobalFunction.GetSkillLevel( _supportSkillList[j].Data.Index ) )
					{
						skillID = _supportSkillList[j].Data.Index;
					}
				}
			}

			// Same upgrade-to-highest-owned-level rule as AddSelectedActiveSkill, applied to
			// passive slots.
			UsingPresetInfo.mPassiveSkillID[i] = skillID;
		}
	}

	public int GetSelectedSupportSkillCount()
	{
		return UsingPresetInfo.mPassiveSkillID.Length;
	}

	public int GetSelectedSupportSkill( int index )
	{	
		if ( index < 0 || index >= UsingPresetInfo.mPassiveSkillID.Length ) return 0;
		
		return UsingPresetInfo.mPassiveSkillID[index];
	}

	public int[] GetSelectedSupportSkillArray()
	{
		return UsingPresetInfo.mPassiveSkillID;
	}


	public bool ShouldEquipActiveSkill( int[] activeSkills )
	{
		bool hasEmptySlot = false;
		int  filledSlotCount = 0;

		for ( int i = 0; i < activeSkills.Length; ++i )
		{
			if ( activeSkills[i] <= 0 )
			{				
				hasEmptySlot = true;
				continue;
			}

			++filledSlotCount;			
		}

		// True when a slot is empty (0 or less) and more skills are owned than are slotted.
		// Example: [5,0,0] with 3 owned skills gives 1 filled < 3, so true.
		return ( hasEmptySlot && filledSlotCount < _activeSkillList.Count );
	}

	public bool ShouldEquipPassiveSkill( int[] passiveSkills )
	{
		bool hasEmptySlot = false;
		int  filledSlotCount = 0;

		for ( int i = 0; i < passiveSkills.Length; ++i )
		{
			if ( passiveSkills[i] <= 0 )
			{				
				hasEmptySlot = true;
				continue;
			}

			++filledSlotCount;			
		}

		return ( hasEmptySlot && filledSlotCount < _supportSkillList.Count );
	}

	public int SelectedMaskID
	{
		get { return _selectedMaskID; }
		set { _selectedMaskID = value; }
	}
	
	private void updateMySpotInfo()
	{
		//# 마지막 저장 위치를 받아온다.
		int spotIndex = GetCurMySpotID();

		Debug.LogFormat("##[info] SpotIndex - {0}", spotIndex);
		//# Spot 리스트를 뒤져서 SpotIndex를 찾는다
		_currSpot = _spotList.Find( spotInfo => spotInfo.Data.Index == spotIndex );
		
		if( _currSpot == null )
		{
			Debug.LogWarning("CurrSpot is null !!!!");
		}
	}
	
	//#! 마지막 저장 위치를 받아온다.
	public int GetCurMySpotID()
	{
		// Without an active character a fixed spot ID is returned and PlayerPrefs is not read.
		if( GameMgr.Inst.UserInfo.ActiveCharacterID == 0 )
			return 1301010000;
		
		string keyName;
		int curSpotIndex		= 0;
		
		// The key combines name, character class and a suffix; SetCurrSpot writes the same key, so
		// both must stay in step.
		keyName = Text.Str( GameMgr.Inst.UserInfo.BaseInfo.mName,
		                     GameMgr.Inst.UserInfo.ActiveCharacterSlot.CharProp.CharClass.ToString(),
		                     "_CurrSpotIndex"
		                   );
		
		curSpotIndex	= PlayerPrefs.GetInt( keyName )	;
		
		// PlayerPrefs.GetInt gives 0 for a missing key, so a first run starts at the class's start
		// spot; an ID unknown to the spot table also falls back to it.
		if( curSpotIndex == 0 )
		{
			curSpotIndex = GameMgr.Inst.UserInfo.ActiveCharacterSlot.Data.StartSpotIndex;			
		}

		SpotData spotdata = DataMgr.Inst.GetSpotData( curSpotIndex );
		if ( null == spotdata )
		{
			curSpotIndex = GameMgr.Inst.UserInfo.ActiveCharacterSlot.Data.StartSpotIndex;	
		}
		
		return curSpotIndex;		
	}
	
	private int requestOpenSpotList()
	{
		Res_Stage_GetSpotList resBase = NetModule.Stage_GetSpotList();
		if ( null == resBase) return -1; 
		if ( resBase.mResult != 0 )  return resBase.mResult;

		_spotList.Clear();

		List<SpotData> spotDataList = DataMgr.Inst.GetSpotDataList();
		// Makes one entry per table spot; Info is the server's entry for that ID or null, and
		// SetSpotClearLevel treats a null Info as not open.
		for ( int i = 0; i < spotDataList.Count; i ++  )
		{
			SpotInfo_Client spot 	= new SpotInfo_Client();
			spot.Data				= spotDataList[i];
			//# 전송프로토콜과 합침
			spot.Info 		= resBase.mListSpot.Find( spotInfo => spotInfo.mSpotID == spotDataList[i].Index );
			
			_spotList.Add( spot );
		}

		checkTutorialSpot( resBase );

		return 0;
	}

	// 튜토리얼 스팟이 열려있지 않으면 강제로 열리게 하는 버그 방어
	private void checkTutorialSpot( masquerade_netmodule.Res_Stage_GetSpotList resBase )
	{
		List<SpotData> listTutorial = DataMgr.Inst.GetListSpotDataBySpotType( SPOTTYPE.TUTORIAL );
		if ( null == listTutorial ) return ;

		for ( int i = 0 ; i < listTutorial.Count ; ++i )
		{
			// Each tutorial spot ends with non-null Info, taken from the response or created with
			// only its ID, so it counts as open.
			if ( null == listTutorial[i] ) continue ;

			SpotInfo_Client data = _spotList.Find( item => item.Data.Index == listTutorial[i].Index );
			if ( null == data )
			{
				SpotInfo_Client spot 	= new SpotInfo_Client();
				spot.Data				= listTutorial[i];
				spot.Info 		= resBase.mListSpot.Find( spotInfo => spotInfo.mSpotID == listTutorial[i].Index );
				if ( spot.Info == null )
				{
					SpotInfo tmp =  new SpotInfo();
					tmp.mSpotID =  listTutorial[i].Index;
					spot.Info = tmp;
				}

				_spotList.Add( spot );
			}
			else
			{
				data.Info = resBase.mListSpot.Find( spotInfo => spotInfo.mSpotID == listTutorial[i].Index );
				if ( data.Info == null )
				{
					data.Info = new SpotInfo();
					data.Info.mSpotID = listTutorial[i].Index;
				}
			}
		}
	}

	//#✅ 한 씬에서 원격으로 클리어 레벨이 바뀌는경우는 없으니... 원격에 건들이지 말자 ㅋ
	public void SetSpotClearLevel( int spotID, byte clearLevel, byte stageComboComplete = 0 )
	{
		SpotInfo_Client spot = _spotList.Find( data => data.Data.Index == spotID );
		if( spot == null )
		{
			Debug.LogWarning("##[Warning] Spot is null : "+spotID);
			return;
		}
		
		// With no Info, clear level 0 opens the spot with zeroed fields, and any other level is
		// rejected with a warning.
		if( spot.Info == null)
		{
			if( clearLevel == 0 )
			{
				spot.Info	= new SpotInfo();
				spot.Info.mSpotID = spotID;
				spot.Info.mClearLevel = 0;
				spot.Info.mComboClear = 0;
				return;
			}
			else
			{
				Debug.LogWarning("## spot["+spotID+"] is not open !!!!");
				return;
			}
		}
		else if( spot.Info.mClearLevel < clearLevel )
		{
			// The clear level only rises, e.g. stored 2 and new 1 keeps 2; the combo value is
			// overwritten whenever Info already existed.
			spot.Info.mClearLevel = clearLevel;
		}

		spot.Info.mComboClear = stageComboComplete;
	}

	//# 전제 리스트에서 SpotID를 가진 객체를 뽑아낸다.
	public SpotInfo_Client FindSpot(int spotIndex)
	{
		return _spotList.Find( data => data.Data.Index == spotIndex );
	}
	
	//# SPOTTYPE으로 초이스.
	public List<SpotInfo_Client> FindSpotAllBySpotType(SPOTTYPE spotType)
	{
		return _spotList.FindAll( data => data.Data.SpotType == spotType );
	}
	
	//# 메인 종류의 스팟을 뽑아온다
	public List<SpotInfo_Client> FindSpotAllByMainSpot()
	{
		return _spotList.FindAll( data => data.Data.SpotType == SPOTTYPE.MAIN || data.Data.SpotType == SPOTTYPE.ELITE || data.Data.SpotType == SPOTTYPE.BOSS  );
	}

	//# 지도를 처음 열때는 구간 입장 정보가 게임 시작 시의 정보로 되있으므로..이를 확실히 업데이트 하기 위해  SetCurrSpot 을 사용합시다?!
	public void SetCurrSpot(int spotIndex)
	{
	        try
	        {
                // Does nothing for an unknown index; otherwise saves the spot under the same
                // PlayerPrefs key GetCurMySpotID reads.
                _currSpot = FindSpot(spotIndex);
                if (_currSpot != null)
                {
                    string keyName = Text.Str(GameMgr.Inst.UserInfo.BaseInfo.mName,
                                              GameMgr.Inst.UserInfo.ActiveCharacterSlot.CharProp.CharClass.ToString(),
                                              "_CurrSpotIndex"
                        );
                    PlayerPrefs.SetInt(keyName, _currSpot.Data.Index);

                }
	        }
            catch (System.Exception ex)
            {
                CrashReportToolWrapper.LogHandledException(ex);
            }
	}
	
	//# ✅ 무리수 조작이지만 빠를 수가 없군요.
	public void SetCurrSpot( SpotInfo_Client newSpot )
	{
        try
        {
            // Unlike the index overload, a null spot raises inside the try, which is logged, and
            // _currSpot stays null.
            _currSpot = newSpot;
            string keyName = Text.Str(GameMgr.Inst.UserInfo.BaseInfo.mName,
                                              GameMgr.Inst.UserInfo.ActiveCharacterSlot.CharProp.CharClass.ToString(),
                                              "_CurrSpotIndex"
                );
            PlayerPrefs.SetInt(keyName, _currSpot.Data.Index);
        }
        catch (System.Exception ex)
        {
            CrashReportToolWrapper.LogHandledException(ex);
        }

	}	
	
	public THEME GetCityThemeBy( int spotIndex )
	{
		SpotData data = DataMgr.Inst.GetSpotData( spotIndex );
		if ( data == null ) return THEME.LERAD;
		
		return GetCityTheme( data.Theme );
	}

	//각 대륙의 8층 시작을 확인하는 함수
	public SpotInfo_Client GetLastSpotByContinentType(CONTINENTTYPE type, byte AreaLevel)
	{
		// Takes the last spot in list order that has Info, belongs to the continent, and whose
		// index ends in AreaLevel, e.g. level 8 matches an index ending in 8.
		SpotInfo_Client gs = _spotList.FindLast( spot => spot.Info != null && spot.Data.Index % 10 == AreaLevel && spot.Data.ContinentType == type );

		return gs;
	}

	//지정한 스팟이 Clear되어있는지 확인
	public bool GetSpotClearStateByIndex(int index)
	{
		SpotInfo_Client spotinfo = null;
		spotinfo = _spotList.Find( spot => spot.Data.Index == index );
		
		if(spotinfo != null && spotinfo.Info != null && spotinfo.Info.mClearLevel > 0)
		{
			spotinfo =null;
			return true;	
		}
		
		spotinfo =null;
		
		return false;
	}	
		
		//각 테마의 첫 구간이 Clear되어있는지 확인
		public bool GetFirstSpotStateByTheme(THEME AreaTheme, byte AreaLevel)
		{

		SpotInfo_Client spotinfo = null;
		
		// Looks for the theme's spot whose index modulo 100000 equals 10000 plus AreaLevel, e.g.
		// level 3 needs remainder 10003.
		spotinfo = _spotList.Find( spot => spot.Data.Theme == AreaTheme && spot.Data.Index % 100000 == 10000 + AreaLevel );
		
		if( spotinfo != null && spotinfo.Info != null && spotinfo.Info.mClearLevel >= 0)
		{
			spotinfo =null;
			return true;	
		}
		
		spotinfo =null;
		
		return false;
	}	

	//다음 대륙의 첫째 구간이 Open 되어 있는지 확인
	public bool GetNextAreaFirstSpotState(int Spotindex)
	{
		SpotInfo_Client spotinfo = null;
		
		// The next area's spot is the given index plus 1000000; its last digit is then passed on
		// as the area level.
		spotinfo = _spotList.Find( spot =>  spot.Data.Index == Spotindex + 1000000);

		if ( spotinfo == null ) return false;
		
		return GetFirstSpotStateByTheme( spotinfo.Data.Theme, ( byte ) (spotinfo.Data.Index % 10));
	}	

	public string GetCurrentCityThemeToString()
	{
		return Text.Str( GetCityTheme( _currSpot.Data.Theme ) );
	}

	public THEME GetCurrentCityTheme()
	{
		return GetCityTheme( _currSpot.Data.Theme );
	}
	
	public THEME GetCityTheme( THEME spotTheme )
	{
        THEME cityTheme = THEME.LERAD;
        
		// Folds regional variants into their base city theme; any theme not listed maps to LERAD.
		switch( spotTheme )
		{
		case THEME.LERAD:
		case THEME.REKLUSE:
		case THEME.EASTERNLERAD:
		case THEME.SOUTHERNLERAD:
			cityTheme = THEME.LERAD;
			break;
		
		case THEME.SCUTUM:
		case THEME.NORTHERNSCUTUM:			
		case THEME.SOUTHERNSCUTUM:			
			cityTheme = THEME.SCUTUM;
			break;
		
		case THEME.OERWOUD:
		case THEME.WESTERNOERWOUD:
			cityTheme =  THEME.OERWOUD;
			break;
		
		case THEME.MELN:
		case THEME.WESTERNMELN:
		case THEME.SOUTHERNMELN:
			cityTheme =  THEME.MELN;
			break;
		
		case THEME.DIVINTAS:
		case THEME.WESTERNDIVINTAS:
		case THEME.EASTERNDIVINTAS:	
			cityTheme =  THEME.DIVINTAS;
			break;
		}

        return cityTheme;
	}

	public string GetThemeName(THEME theme)
	{
		// Uses the same grouping as GetCityTheme, with unlisted themes falling back to the first
		// name.
		switch (theme)
		{
		case THEME.LERAD:
		case THEME.REKLUSE:
		case THEME.EASTERNLERAD:
		case THEME.SOUTHERNLERAD:
			return DataMgr.Inst.GetStringNameData(800001);
			
		case THEME.SCUTUM:
		case THEME.NORTHERNSCUTUM:			
		case THEME.SOUTHERNSCUTUM:			
			return DataMgr.Inst.GetStringNameData(800002);
			
		case THEME.OERWOUD:
		case THEME.WESTERNOERWOUD:
			return DataMgr.Inst.GetStringNameData(800003);
			
		case THEME.MELN:
		case THEME.WESTERNMELN:
		case THEME.SOUTHERNMELN:
			return DataMgr.Inst.GetStringNameData(800004);
			
		case THEME.DIVINTAS:
		case THEME.WESTERNDIVINTAS:
		case THEME.EASTERNDIVINTAS:	
			return DataMgr.Inst.GetStringNameData(800005);
			
		default:
			return DataMgr.Inst.GetStringNameData(800001);
		}
	}

	public SpotInfo_Client GetCurrSpot()
	{
		return _currSpot;
	}
	
	public byte GetCurrSpotByComboClear()
	{
		if( _currSpot == null || _currSpot.Info == null ) 
			return 0;
		
		return _currSpot.Info.mComboClear;
	}
	
	public bool IsMainSpot( SPOTTYPE spotType )
	{
		if( spotType ==SPOTTYPE.MAIN || spotType ==SPOTTYPE.ELITE || spotType ==SPOTTYPE.BOSS )
			return true;
		
		return false;
	}
	
	// 현재 CoreSpot과 목표로한 Spot을 대조하는 함수
	public bool IsCurrSpotByStageNo( int stageNo1 , int stageNo2 )
	{
		if ( GetCurrSpot() == null || GetCurrSpot().Data == null  ) return false;
		
		// Both stage numbers must match values that Util.GetDigitVaule derives from the current
		// spot index.
		if ( Util.GetDigitVaule( GetCurrSpot().Data.Index , 1000000 , 100 ) != stageNo1 )
			return false;
		
		if ( Util.GetDigitVaule( GetCurrSpot().Data.Index , 10000 , 100 ) != stageNo2 )
			return false;

		return true;
	}	

	public void Tutorial_GetCompleteList()
	{
		Res_Tutorial_GetCompleteList	res = NetModule.Tutorial_GetCompleteList();
		if( res == null )
		{
			GameUIMgr.Inst.ShowDisconnectedMsgbox(false);
			return;
		}
		if(res.mResult != 0)
		{
			GameUIMgr.Inst.ShowServerErrorMessageBox(res.mResult);
			return;
		}
		
		// Hands the completed tutorial list to the UI manager; failures show a message box and
		// leave the tutorial state untouched.
		GameUIMgr.Inst.InitTutorial( res.mCompleteTutorialList );
	}
#endregion


#region VIP

//#####################################################################################################################
//#### VIP Section ####################################################################################################
//#####################################################################################################################

	public int VIPLevel
	{
		get { return (null!=_vipInfo)?(_vipInfo.mVIPLevel):(0);  }
		// The setters write into _vipInfo directly and need RequestData to have loaded it.
		set { _vipInfo.mVIPLevel = (short)value; }
	}
	
	public int VIPExp
	{
		get { return (null!=_vipInfo)?(_vipInfo.mVIPExp):(0);  }
		set { _vipInfo.mVIPExp = value; }
	}

	public string CurVIPString
	{
		get { return _curVIPString; }
	}
	
	public string CurVIPImage
	{
		get { return _curVIPData != null?_curVIPData.ResourceName1:string.Empty;  }
	}
	
	public string CurVIPNumImage
	{
		get { return _curVIPData != null?_curVIPData.ResourceName2:string.Empty;  }
	}
	
	// VIP에 따른 보상. 
	public void	ApplyVIPRewardByVIPLevel()
	{
		// Starts every limit from its formula default; PC_Frame starts at 0.
		ActionPoint_AutoRecovery_Max = (int)DataMgr.Inst.GetFormulaValue( FORMULA.ACTIONPOINT_AUTORECOVERY_MAX );
		Infinite_Ticket_Limit = (int)DataMgr.Inst.GetFormulaValue( FORMULA.INFINITE_TICKET_LIMIT );
		Search_Member_Max = (int)DataMgr.Inst.GetFormulaValue( FORMULA.SEARCH_MEMBER_MAX );
		Chest_NumberofSlot = (int)DataMgr.Inst.GetFormulaValue( FORMULA.CHEST_NUMBEROFSLOT );
		PC_Frame = 0;
		Preset_NumberofPreset = (int)DataMgr.Inst.GetFormulaValue( FORMULA.PRESET_NUMBEROFPRESET );
		Search_FreeQuickSearch_DailyLimit = (int)DataMgr.Inst.GetFormulaValue( FORMULA.SEARCH_FREEQUICKSEARCH_DAILYLIMIT );
		GambleHammer_DailyLimit = (int)DataMgr.Inst.GetFormulaValue( FORMULA.GAMBLEHAMMER_DAILYLIMIT );
		Arena_Ticket_DailyLimit = (int)DataMgr.Inst.GetFormulaValue( FORMULA.ARENA_TICKET_DAILYLIMIT );
		Arena_MM_Reset_Free = (int)DataMgr.Inst.GetFormulaValue( FORMULA.ARENA_MM_RESET_FREE );

		bool refreshPCInfo = false;
		bool refreshStaminaInfo = false;

		// VIP 보상 적용
		for ( int i = 1 ; i <= VIPLevel ; ++i)
		{
			VIPData data = DataMgr.Inst.GetVIPData( i );
			if ( data == null) continue;

			if ( i == VIPLevel )
			{
				_curVIPData = data;
				_curVIPString = Singleton<DataMgr>.Inst.GetStringNameData( _curVIPData.StringIndex );
			}

			for ( int j = 0 ; j < data.StructREWARDGROUP.Length ; ++j )
			{
				switch ( data.StructREWARDGROUP[j].Reward_Type )
				{
				case VIPREWARD.ACTIONPOINT_AUTORECOVERY_MAX:
					ActionPoint_AutoRecovery_Max = data.StructREWARDGROUP[j].Reward_Amount;
					refreshStaminaInfo = true;
					break;

				case VIPREWARD.INFINITE_TICKET_LIMIT:
					Infinite_Ticket_Limit = data.StructREWARDGROUP[j].Reward_Amount;
					break;

				case VIPREWARD.SEARCH_MEMBER_MAX:
					Search_Member_Max = data.StructREWARDGROUP[j].Reward_Amount;
					break;
					
				case VIPREWARD.CHEST_NUMBEROFSLOT:
					Chest_NumberofSlot = data.StructREWARDGROUP[j].Reward_Amount;
					break;
					
				case VIPREWARD.PC_FRAME:
					// The frame takes the reward's index rather than its amount.
					PC_Frame = data.StructREWARDGROUP[j].Reward_Index;
					refreshPCInfo = true;
                    break;
					
				case VIPREWARD.PRESET_NUMBEROFPRESET:
					Preset_NumberofPreset = data.StructREWARDGROUP[j].Reward_Amount;
					break;

				case VIPREWARD.ITEMOPTIONRESET_NUMBEROFLOCK:
					ItemOptionReset_NumberofLock = data.StructREWARDGROUP[j].Reward_Amount;
					break;
					
				case VIPREWARD.SEARCH_FREEQUICKSEARCH_DAILYLIMIT:
					Search_FreeQuickSearch_DailyLimit = data.StructREWARDGROUP[j].Reward_Amount;
					break;
					
				case VIPREWARD.GAMBLEHAMMER_DAILYLIMIT:
					GambleHammer_DailyLimit = data.StructREWARDGROUP[j].Reward_Amount;
					break;
					
				case VIPREWARD.ARENA_TICKET_DAILYLIMIT:
					Arena_Ticket_DailyLimit = data.StructREWARDGROUP[j].Reward_Amount;
					break;
					
				case VIPREWARD.ARENA_MM_RESET_FREE:
					Arena_MM_Reset_Free = data.StructREWARDGROUP[j].Reward_Amount;
					break;
				}
			}
		}
		
		// 마을에 있는 경우 변경 처리
		if ( GameMgr.Inst.UserInfo.IsLobby() && refreshPCInfo) MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPage( "UICity", "showCharacterInfoUI", null );
		if ( GameMgr.Inst.UserInfo.IsLobby() && refreshStaminaInfo) MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPage( "UICityTopMenu", "onStamina", null );
	}
#endregion
}
