/*
 * Drives the city menu page of the lobby. On entering the scene it fills in the city name,
 * recomputes every badge and highlight from shared lobby, user and badge-manager state, and then
 * tells the lobby manager the scene is ready. Most click handlers follow one pattern: collapse any
 * open spread trigger, slide the side menu shut, then open a named popup through the lobby
 * manager. The side menu's open state lives in _isShowSideMenu and changes only through
 * showSideMenu. The friends badge compares the friend version in the city info with a per-player
 * value cached in a field and saved in PlayerPrefs.
 */
using System;
using System.Collections.Generic;
using masquerade_netmodule;
using masquerade_table;
using masquerade_module;
using UnityEngine;

public class UICityMenu : BasePage
{
	[SerializeField]	private UILabel			_cityName					= null;	
	[SerializeField]	private UITweener		_tweenPosForSideMenu		= null;
	[SerializeField]	private UITweener		_tweenForArrow				= null;
	[SerializeField]	private NSUIBadgeButton	_btnMenu					= null;
	[SerializeField]	private NSUIBadgeButton	_btnAchive					= null;
	[SerializeField]	private NSUIBadgeButton	_btnAlbum					= null;
	[SerializeField]	private NSUIBadgeButton	_btnQuest					= null;
	[SerializeField]	private NSUIBadgeButton	_btnMission					= null;
	[SerializeField]	private NSUIBadgeButton	_btnGuild					= null;
	[SerializeField]	private NSUIBadgeButton	_btnFriends					= null;
	[SerializeField]	private NSUISpreadTrigger _triggerCharacter			= null;
	[SerializeField]	private NSUIBadgeButton _btnMainCharacter			= null;
	[SerializeField]	private NSUIBadgeButton _btnSubInven				= null;
	[SerializeField]	private NSUIBadgeButton	_btnSubSkill				= null;
	[SerializeField]	private NSUIBadgeButton	_btnSubMask					= null;
	[SerializeField]	private NSUIBadgeButton _btnChallenge				= null;
	[SerializeField]	private GameObject		_goLightEfectChallenge		= null;
	[SerializeField]	private NSUIBadgeButton _btnAdventure				= null;
	[SerializeField]	private GameObject		_goLightEfectAdventure		= null;
	[SerializeField]	private NSUIBadgeButton	_btnFieldMap				= null;
	[SerializeField]	private UIButton		_btnGPGS					= null;
	[SerializeField]	private UISprite		_sprGPGS					= null;
	[SerializeField]	private UIChatNotice	_uiChatNotice				= null;
	[SerializeField]	private NSLabel			_lbFreeGacha				= null;
	[SerializeField]	private GameObject		_goLightEfectShop			= null;
	
	/// <summary>
	/// The one spread trigger that is currently expanded, so that opening another or tapping
	/// elsewhere can collapse it first; null when none is open.
	/// </summary>
	private NSUISpreadTrigger	_curActivatedTrigger = null;

	private bool				_isShowSideMenu		= false;

	// 내 정보를 저장할때 사용하기 위함 - key
	private long				_friendVersion		= -1;

	private void OnDestroy()
	{
	}

	protected override void OnEnterScene()
	{
		Debug.Log ("##[info] UICityMenu - OnEnterScene");
		// Any exception in the setup below is logged as a handled crash report, and the remaining
		// steps are skipped, including the call to OnFinishedInitScenes.
		try
		{
			_btnGPGS.gameObject.SetActive(true);
			_sprGPGS.spriteName = "google_play";
			_cityName.text		= ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetThemeName(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.MyCity);
			// OnFinishedInitScenes is called only after the badges, chat notice and free-draw
			// label are set up.
			onRefreshUI();
			_uiChatNotice.Init();
			RefreshFreeGacha();

			MonoBehaviourSingleton<LobbyMgr>.Inst.OnFinishedInitScenes();
			Debug.Log ("##[info] UICityMenu - OnEnterScene - finished !!!");
		}
		catch(System.Exception e)
		{
			CrashReportToolWrapper.LogHandledException(e); 
		}
}

	/// <summary>
	/// This only turns highlights on, never off. The adventure glow is forced on regardless of open
	/// content, while the shop glow and free label appear only when StateFreeGacha reports a free
	/// draw.
	/// </summary>
	private void onField_HighLightEffect()
	{
		_goLightEfectAdventure.SetActive(true);

		if(StateFreeGacha() == true)
		{
			if(_goLightEfectShop != null)
				_goLightEfectShop.SetActive(true);
			_lbFreeGacha.transform.parent.gameObject.SetActive(true);
			_lbFreeGacha.text = Singleton<DataMgr>.Inst.GetStringNameData(105062);
		}
	}

	private void checkOpenContent()
	{
		// The adventure glow marks newly opened search or dungeon content and the challenge glow a
		// newly opened arena. Each glow is switched off when its check fails, so repeated calls
		// keep them in sync.
		if(Singleton<UIBadgeMgr>.Inst.CheckNewOpenContentID(FORMULA.OPEN_SEARCH) == true ||
			Singleton<UIBadgeMgr>.Inst.CheckNewOpenContentID(FORMULA.OPEN_DUNGEON) == true)
		{
			_goLightEfectAdventure.SetActive(true);
		}
		else
		{
			_goLightEfectAdventure.SetActive(false);
		}
		if(Singleton<UIBadgeMgr>.Inst.CheckNewOpenContentID(FORMULA.OPEN_ARENA) == true)
		{
			_goLightEfectChallenge.SetActive(true);
		}
		else
		{
			_goLightEfectChallenge.SetActive(false);
		}
	}

	/// <summary>
	/// checkSideMenuBadge runs last because it reads the badges already set on the side-menu
	/// buttons to decide the Menu button's badge.
	/// </summary>
	private void onRefreshUI()
	{
		checkOpenContent();
		onRefreshCharacter();
		onRefreshChallenge();
		onRefreshAdventure();
		
		checkSideMenuBadge(true);
	}

	private void onRefreshAdventure()
	{
		// While search content is locked, the badge is forced off without querying anything, so
		// the chest box status is never requested.
		if(GlobalFunction.IsLockContent(FORMULA.OPEN_SEARCH) == true)
		{
			_btnAdventure.ShowBadegeNew(false);
		}
		else
		{
			// The || short-circuits, so checkBadgeChestbox, the only check that fetches chest
			// data, runs only when the search-status and mine checks are both false.
			if(checkBadgeSearch() == true ||
				MonoBehaviourSingleton<LobbyMgr>.Inst.IsBadgeSearch_Mine() == true ||
				checkBadgeChestbox() == true)
			{
				_btnAdventure.ShowBadegeNew(true);
			}
			else
			{
				_btnAdventure.ShowBadegeNew(false);
			}
		}
	}

	private void onRefreshChallenge()
	{
		if(ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.IsNewWorldBossForLobby(false) == true ||
			Singleton<UIBadgeMgr>.Inst.CheckCorpsBattle(LobbyInfo.ListCorpsBattle) == true)
		{
			_btnChallenge.ShowBadegeNew(true);
		}
		else
		{
			_btnChallenge.ShowBadegeNew(false);
		}
	}

	private void onRefreshCharacter()
	{
		int countItem	= Singleton<UIBadgeMgr>.Inst.GetNewItemCount();
		_btnSubInven.SetBadgeCount(countItem);

		int countSkill	= Singleton<UIBadgeMgr>.Inst.GetNewSkilllCount();
		_btnSubSkill.SetBadgeCount(countSkill);
		
		int countMask	= Singleton<UIBadgeMgr>.Inst.GetNewMaskCount();
		_btnSubMask.SetBadgeCount(countMask);

		// The Character button's count is the sum of its three sub-buttons: for example, 2 new
		// items, 1 new skill and 0 new masks give a badge of 3.
		_btnMainCharacter.SetBadgeCount(countItem + countSkill + countMask);
	}

	/// <summary>
	/// True only for search map status 1 or 2; every other value, including 0, leaves the badge
	/// off.
	/// </summary>
	private bool checkBadgeSearch()
	{
		if(LobbyInfo.General_CityInfo.mSearchMapStatus == 1) return true;
		if(LobbyInfo.General_CityInfo.mSearchMapStatus == 2) return true;
		return false;
	}

	private bool checkBadgeChestbox()
	{
		// The chest list is fetched only when at least one completed chest is reported. The badge
		// then needs some chest whose remaining time is zero or below; a null result or a non-zero
		// mResult gives false.
		if(LobbyInfo.General_CityInfo.mOpenChestCompleteCnt > 0)
		{
			Res_Chestbox_ViewStatusInfo res = NetModule.Chestbox_ViewStatusInfo();
			if(res != null && res.mResult == 0)
			{
				for(int i=0; i<res.mAssignChestboxList.Count; i++)
				{
					if(res.mAssignChestboxList[i].mRemainTime <= 0)
					{
						return true;
					}
				}
			}
		}

		return false;
	}
	
	public void RefreshFreeGacha()
	{
		// The free-draw label stays hidden during a tutorial even when a free draw is available.
		if(StateFreeGacha() == true && 
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.IsTutorialing() == false	)
		{
			_lbFreeGacha.transform.parent.gameObject.SetActive(true);
			_lbFreeGacha.text = Singleton<DataMgr>.Inst.GetStringNameData(105062);
		}
		else
		{
			_lbFreeGacha.transform.parent.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Each call fetches the gacha info. On failure it shows a disconnect alert for a null result,
	/// or a server error box for a non-zero mResult, and returns false, so every caller can raise
	/// these dialogs.
	/// </summary>
	private bool StateFreeGacha()
	{
		Res_Shop_GetGachaItemInfo res = NetModule.Shop_GetGachaItemInfo();
		if(res == null)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
			return false;
		}
		else if(res.mResult != 0)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox( res.mResult );
			return false;
		}

		// Only the gacha entry with this fixed ID counts; if it is absent, there is no free draw.
		masquerade_netmodule.GachaItemInfo gachaitem = res.mGachaList.Find (item => item.mGachaItemID == 30000002);
		if(gachaitem != null)
		{
			// A free draw is available once its free time has run down: mRemainFreeTime 0 gives
			// true, 120 gives false.
			if(gachaitem.mRemainFreeTime > 0)
			{
				return false;
			}
			return true;

		}

		return false;
	}

	//////////////////////////////////////////////////////////////////////////
	// 사이드메뉴
	public void OnClick_SideMenu()
	{
		// Any spread trigger is collapsed before the toggle so that it and the side menu are not
		// open together.
		offSpreadTrigger();
		showSideMenu(!_isShowSideMenu);
	}

	private void showSideMenu(bool show)
	{
		// Returns early when already in the requested state, so the tween is not replayed; with no
		// tween assigned, the state is left unchanged as well.
		if(show == _isShowSideMenu) return;

		if(_tweenPosForSideMenu == null) return;
		
		_tweenPosForSideMenu.enabled = true;
		if(show == true)
		{
			_tweenPosForSideMenu.PlayForward();
		}
		else
		{
			_tweenPosForSideMenu.PlayReverse();
		}
		_isShowSideMenu	= show;
	}

	/// <summary>
	/// Runs when the slide tween finishes. Because _isShowSideMenu was set when the slide started,
	/// the arrow plays forward after opening and in reverse after closing.
	/// </summary>
	public void OnFinishedAniSideMenu()
	{
		_tweenForArrow.enabled = true;
		if(_isShowSideMenu == true)
		{
			_tweenForArrow.PlayForward();
		}
		else
		{
			_tweenForArrow.PlayReverse();
		}
	}

	public void OnClick_Menu_Achievement()
	{
		offSpreadTrigger();
		showSideMenu(false);

		MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupAchievement", new object[]{});
	}

	public void OnClick_Menu_Album()
	{
		offSpreadTrigger();
		showSideMenu(false);

		MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupAlbum", new object[]{(int)UIPopupAlbum.PAGE_INDEX.ANIMATION});
	}

	public void OnClick_Menu_Quest()
	{
		offSpreadTrigger();
		showSideMenu(false);

		MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupQuestList", new object[]{});
	}

	public void OnClick_Menu_Mission()
	{
		offSpreadTrigger();
		showSideMenu(false);

		MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupMission", new object[]{});
	}

	public void OnClick_Menu_Guild()
	{
		offSpreadTrigger();
		showSideMenu(false);

		// The guild entry opens no popup; it only shows a message box with a fixed string ID.
		ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox(102019, MODAL_TYPE.OK, null);
	}

	public void OnClick_Menu_Friend()
	{
		offSpreadTrigger();
		showSideMenu(false);
		
		MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupFriends", new object[]{});
	}

	public void OnClick_Sub_Attendance()
	{
		offSpreadTrigger();
		showSideMenu(false);
		
		// Attendance is handled by the UICity page, reached by sending it a message through the
		// lobby manager.
		MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPage("UICity", "onRefreshEventAttendanceInfo", true);
	}

	public void OnClick_Menu_Class()
	{
		offSpreadTrigger();
		showSideMenu(false);

		MonoBehaviourSingleton<LobbyMgr>.Inst.ShowSelectClass(false);
	}


	public void OnRefreshChatNotice(ChatInfo chatInfo)
	{
		_uiChatNotice.OnRefreshChatNotice(chatInfo);
	}


	//////////////////////////////////////////////////////////////////////////
	// 상단 컨텐츠
	private void offSpreadTrigger()
	{
		// Collapses the tracked trigger and forgets it, so a second call does nothing.
		if(_curActivatedTrigger != null)
		{
			_curActivatedTrigger.Go(false);
			_curActivatedTrigger = null;
		}
	}

	public void OnClick_Background()
	{
		offSpreadTrigger();
		showSideMenu(false);
	}

	public void OnClick_Character()
	{
		if(_triggerCharacter != null)
		{
			showSideMenu(false);
			// Tapping an expanded trigger collapses it but keeps it in _curActivatedTrigger, so a
			// later offSpreadTrigger calls Go(false) on it again. Tapping a collapsed trigger
			// first closes any other trigger and then records this one.
			if(_triggerCharacter.IsSpread() == true)
			{
				_triggerCharacter.Go(false);
			}
			else
			{
				offSpreadTrigger();
				_triggerCharacter.Go(true);
				_curActivatedTrigger = _triggerCharacter;
			}
		}
	}

	public void OnClick_Sub_Inventory()
	{
		offSpreadTrigger();
		showSideMenu(false);
		
		MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupInventory", new object[]{});
	}

	public void OnClick_Sub_Skill()
	{
		offSpreadTrigger();
		showSideMenu(false);

		MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupSkill", new object[]{});
	}

	public void OnClick_Sub_Mask()
	{
		offSpreadTrigger();
		showSideMenu(false);
		
		MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupMask", new object[]{});
	}
	
	public void OnClick_Sub_RandomBox()
	{
		offSpreadTrigger();
		showSideMenu(false);

		MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupShopRandomBox", new object[]{});
	}

	public void OnClick_Sub_RandomBoard()
	{
		offSpreadTrigger();
		showSideMenu(false);

		MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIShopRandomBoard", new object[]{});
	}
	
	public void OnClickShop()
	{
		offSpreadTrigger();
		showSideMenu(false);
		
		// The shop glow and free label are hidden on entering the shop and come back only through
		// RefreshFreeGacha or onField_HighLightEffect.
		if(_goLightEfectShop != null)
			_goLightEfectShop.SetActive(false);
		
		_lbFreeGacha.transform.parent.gameObject.SetActive(false);
		
		MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupShop", new object[]{});
	}

	public void OnClickAdventure()
	{
		offSpreadTrigger();
		showSideMenu(false);
		
		_goLightEfectAdventure.SetActive(false);
		
		MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupAdventure", new object[]{});
	}

	public void OnClickChallenge()
	{
		offSpreadTrigger();
		showSideMenu(false);

		MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupChallenge", new object[]{});
	}

	/// <summary>
	/// When not signed in, the tap starts a connection attempt instead of showing the achievement
	/// board.
	/// </summary>
	public void OnClick_GPGS()
	{
		if(GooglePlayManager.getInstance().getGooglePlayServiceSigned() == true)
		{
			GooglePlayManager.getInstance().showGooglePlayServiceBoard(GooglePlayManager.BOARD_TYPE_ACHIEVEMENT, string.Empty);
		}
		else
		{
			GooglePlayManager.getInstance().setGooglePlayServiceConnect();
		}
	}

	public void OnClick_Sub_News()
	{
		ImmortalMonoBehaviourSingleton<HiveMgr>.Inst.Promotion_Show_Event(true);
	}

	/// <summary>
	/// The badge counts accepted quests that are still in progress: for example, 3 such quests show
	/// 3.
	/// </summary>
	public void ShowBadgeFieldMap()
	{
		List<QuestInfo_Client> listQuest = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetQuestListAcceptWithIng();
		_btnFieldMap.SetBadgeCount(listQuest.Count);
	}

	private void checkSideMenuBadge(bool isOnEnterScene = false)
	{
		checkQuestBadge();
		checkMissionBadge();
		checkAchievementBadge();
		checkFriendsBadge(isOnEnterScene);
		
		// The Menu badge is on if any of the six side-menu buttons shows one. The album and guild
		// badges are only read here; this class never sets them.
		if( _btnAchive.IsShowBadge() ||
			_btnAlbum.IsShowBadge() ||
			_btnQuest.IsShowBadge() ||
			_btnMission.IsShowBadge() ||
			_btnGuild.IsShowBadge() ||
			_btnFriends.IsShowBadge() )
		{
			_btnMenu.ShowBadegeNew(true);
		}
		else
		{
			_btnMenu.ShowBadegeNew(false);
		}
	}

	private void checkQuestBadge()
	{
		List<QuestInfo_Client> listQuest = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetQuestListIng();
		_btnQuest.ShowBadegeNew(listQuest.Find(item => item.IsNew == true) != null);
	}

	private void checkMissionBadge()
	{
		_btnMission.SetBadgeCount(LobbyInfo.General_CityInfo.mMissionRewardCount);
	}

	private void checkAchievementBadge()
	{
		_btnAchive.SetBadgeCount(LobbyInfo.General_CityInfo.mAchievementRewardCount);
	}

	private string getKeyByFriendsBadge()
	{
		// An empty key makes every friends-badge method return without reading or writing
		// PlayerPrefs.
		if(	ImmortalMonoBehaviourSingleton<GameMgr>.Inst == null ||
			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo == null ||
			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.BaseInfo == null		)
		{
			return string.Empty;
		}

		// The key includes the player's name, so separate accounts on one device keep separate
		// stored versions.
		return Text.Str("badge_mFriendVersion_", ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.BaseInfo.mName);
	}

	private void writeFriendVersion()
	{
		string key = getKeyByFriendsBadge();
		if(string.IsNullOrEmpty(key) == true ) return;

		// Only a newer version is cached and persisted, so the stored value never moves backwards.
		if(LobbyInfo.General_CityInfo.mFriendVersion > _friendVersion)
		{
			_friendVersion = LobbyInfo.General_CityInfo.mFriendVersion;
			PlayerPrefs.SetString(key, LobbyInfo.General_CityInfo.mFriendVersion.ToString());
		}
	}
	
	/// <summary>
	/// Sets 0 rather than -1, so checkFriendsBadge does not reload the stored value and any
	/// positive friend version shows the badge.
	/// </summary>
	private void resetFriendVersion()
	{
		_friendVersion = 0;
	}

	private void checkFriendsBadge(bool isOnEnterScene = false)
	{
		Debug.Log ("##[info] UICityMenu - checkFriendsBadge");
		try
		{
			string key = getKeyByFriendsBadge();
			if(string.IsNullOrEmpty(key) == true ) return;


			// A value of -1 means the stored version has not been loaded yet, so it is read once
			// per page instance. long.TryParse leaves 0 when nothing is stored or the text is not
			// a number.
			if(_friendVersion == -1)
			{
				string version = PlayerPrefs.GetString(key);
				long.TryParse(version, out _friendVersion);
			}

			// For example, a stored "5" and a friend version of 7 show the badge; after
			// writeFriendVersion stores 7, the same check hides it.
			_btnFriends.ShowBadegeNew(LobbyInfo.General_CityInfo.mFriendVersion > _friendVersion);
		}
		catch(System.Exception e)
		{
			CrashReportToolWrapper.LogHandledException(e); 
		}
	}

	private void onSetFriendsBadge(bool isBadge)
	{
		_btnFriends.ShowBadegeNew(isBadge);
		// Recomputes the Menu rollup badge. This also reruns checkFriendsBadge, which sets the
		// friends badge again from the version comparison.
		checkSideMenuBadge();
	}

}
