/*
 * Runs the lobby scene: it waits for GameMgr, builds the UI, shows the class-select, city or
 * field-map page, and opens any popup queued in LobbyInfo. Popups opened through OpenUIPopup sit
 * on _stackPopup, and each one raises _currPopupDepth by 100 so its panels draw above the popup
 * below it. Closing pops entries and moves the depth back down. Child popups belong to their
 * parent popup and stay off the stack. Lobby start-up finishes only after OnFinishedInitScenes has
 * been called as many times as _needInitCount was set to; that final call then starts banners,
 * in-app restore, the dual-login watch and the coupon check.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class LobbyMgr : MonoBehaviourSingleton<LobbyMgr>
{
	#region Variables

	/// <summary>
	/// Window root handed to UIWndMgr.Initialize at the start of Start, before any page or popup is
	/// looked up.
	/// </summary>
	[SerializeField]
	private Transform _wndRoot;

	/// <summary>
	/// Countdown of readiness signals; Start sets it to 4 or 2 depending on the entry path, and
	/// OnFinishedInitScenes parks it at -9999 after it completes.
	/// </summary>
	private int _needInitCount = 4;

	// UI
	private BasePage _uiPageCity = null;
	/// <summary>
	/// Page references are filled in Start only when a character exists, and the class-select page
	/// is filled lazily in ShowSelectClass, so any of them may still be null.
	/// </summary>
	private BasePage _uiPageCityMenu = null;
	private BasePage _uiPageCityTopMenu = null;
	private BasePage _uiPageSelectClass = null;
	private BasePage _uiPageFieldMapMenu = null;

	/// <summary>
	/// Top-level popups in open order, with the visible one on top; DestroyInSingleton sets it to
	/// null, which is why several methods check for null.
	/// </summary>
	private Stack<BasePopup> _stackPopup = new Stack<BasePopup>();
	/// <summary>
	/// Depth base of the top stacked popup: 0 with no popups, 100 for one, 200 for two, and so on.
	/// </summary>
	private int _currPopupDepth = 0;

	/// <summary>
	/// Kept only as a reference to the render texture object that ResourceMgr loads in Start.
	/// </summary>
	private GameObject _goCameraRenderTexture = null;

	/// <summary>
	/// Becomes true only inside the completion block of OnFinishedInitScenes and is reset at each
	/// Start.
	/// </summary>
	private bool _isComplete = false;

	private UIRoot _uiroot = null;
	/// <summary>
	/// Blocks a second aligned popup while one is being opened in OpenUIPopupAlignAsync.
	/// </summary>
	private bool _isOpenUIPopupAlign = false;

	// error process
	private bool _isProcessingDualLogin = false;

	/// <summary>
	/// Cached mine list; RefreshCityInfo clears it and IsBadgeSearch_Mine fetches it again when it
	/// is null.
	/// </summary>
	public masquerade_netmodule.Res_Mine_GetList Res_Mine_GetList;
	
	// first in - app
	private System.Byte _firstInAppPurchase = 0;

	#endregion

	#region Property
	public string LoginID = string.Empty;

	public bool IsShowUIPopupBy(string popupClassName)
	{
		// Asks UIWndMgr rather than _stackPopup, so the answer does not depend on the popup having
		// been opened through this class.
		return MonoBehaviourSingleton<UIWndMgr>.Inst.IsShowPopup(popupClassName);
	}

	public BasePopup GetUIPopupBy(string popupClassName)
	{
		return MonoBehaviourSingleton<UIWndMgr>.Inst.GetBasePopup(popupClassName);
	}

	public bool IsComplete
	{
		get	{ return _isComplete; }
	}

	public UIRoot GetUIRoot()
	{
		if( _uiroot == null ) {
			// Looks the object up by name only while nothing is cached; if it is not found, null
			// is returned and the search runs again on the next call.
			GameObject uirootObj = GameObject.Find("UI Root");
			if( uirootObj != null ) {
				_uiroot = uirootObj.GetComponent<UIRoot>();
			}
		}

		return _uiroot;
	}

	#endregion

	#region Functions

	public override void InitInAwake()
	{
		// Makes repeated Awake-time calls do nothing after the first.
		if( bInstanciated )
			return;

		bInstanciated = true;
	}

	IEnumerator Start()
	{
		Debug.Log("##[Info] LobbyMgr ------- Start !!!!");

		_isComplete = false;

		Debug.Log("##[Info] LobbyMgr ------- waiting GameManager !!!!");
		// Waits one frame at a time until GameMgr reports it is initialized; nothing below runs
		// before that.
		while( ImmortalMonoBehaviourSingleton<GameMgr>.Inst.Initialized == false ) {
			yield return null;
		}

		try {
			// UI create
			MonoBehaviourSingleton<UIWndMgr>.Inst.Initialize(_wndRoot);

			// Cache camera render texture
			_goCameraRenderTexture = MonoBehaviourSingleton<ResourceMgr>.Inst.LoadCameraRenderTexture();

			// If user don't select character. -> user select page
			if( ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterID == 0 ) {
				// A user with no active character goes straight to class selection, and the city
				// pages are never fetched or cached on this path.
				ShowSelectClass(true);
				yield break;
			}

			_uiPageCity			= MonoBehaviourSingleton<UIWndMgr>.Inst.GetBasePage("UICity");
			_uiPageCityMenu		= MonoBehaviourSingleton<UIWndMgr>.Inst.GetBasePage("UICityMenu");
			_uiPageCityTopMenu	= MonoBehaviourSingleton<UIWndMgr>.Inst.GetBasePage("UICityTopMenu");
			_uiPageFieldMapMenu	= MonoBehaviourSingleton<UIWndMgr>.Inst.GetBasePage("UIFieldMapMenu");

			// If you are first login -> First, to send UserInfo query
			if( LobbyInfo.FromFirst == true ) {
				Debug.Log("##[Info] LobbyMgr ------- First Login!!!!");
				// First entry expects four OnFinishedInitScenes calls; this method makes none
				// itself, and onFinishedInitLobbyMgr supplies one after the user data request
				// succeeds.
				_needInitCount = 4;

				// server data query
				ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.RequestData(onFinishedInitLobbyMgr);

				// check Facebook Login
				ImmortalMonoBehaviourSingleton<HiveMgr>.Inst.Sns_Facebook_IsLogin(callBack_CheckLoginByFacebook);

				GlobalFunction.Push_DescriptionByHIVE();
			} else {
				// Show Page
				Debug.Log("##[Info] LobbyMgr ------- Show Page !!!!");

				// On a failed city-info fetch the loading screen is hidden and start-up stops, so
				// OnFinishedInitScenes is not called from here and _isComplete stays false.
				if( RefreshCityInfo() == false ) {
					ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.HideLoading();
					yield break;
				}

				// Page Renewal by NextLobbyPage!!
				if( LobbyInfo.NextLobbyPage == "UICity" ) {
					Debug.Log("##[Info] LobbyMgr ------- ShowCity Page !!!!");
					// The city path expects four signals and the field-map path two; the
					// OnFinishedInitScenes call at the end of this branch supplies one of them.
					_needInitCount = 4;
					ShowCity();
				} else {
					Debug.Log("##[Info] LobbyMgr ------- ShowFieldMap Page !!!!");
					_needInitCount = 2;
					ShowFieldMap();
				}

				if( LobbyInfo.NextLobbyPopup == "UIPopupWorldBoss" ||
					LobbyInfo.NextLobbyPopup == "UICorpsBattle" ||
					LobbyInfo.NextLobbyPopup == "UIArenaSingle" ) {

					string targetNextPopup = LobbyInfo.NextLobbyPopup;
					// OpenUIPopup opens a non-empty NextLobbyPopup before its own target, so
					// setting it here makes UIPopupChallenge open first with the battle popup
					// above it. openUIPopupAsync never yields a frame, so each popup is already
					// stacked when the call returns.
					LobbyInfo.NextLobbyPopup = "UIPopupChallenge";

					Debug.Log("##[Info] LobbyMgr ------- Challenge Popup !!!!");
					MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup(targetNextPopup, LobbyInfo.NextLobbyPopupParamList);
					LobbyInfo.NextLobbyPopupParamList = null;
				} else if( LobbyInfo.NextLobbyPopup == "UIPopupStartStage" ||
					LobbyInfo.NextLobbyPopup == "UIPopupDailyDungeon" ||
					LobbyInfo.NextLobbyPopup == "UIPopupSearch" ||
					LobbyInfo.NextLobbyPopup == "UIPopupMine" ) {
					if( LobbyInfo.NextLobbyPopup == "UIPopupMine" ) {
						// Queues UIPopupAdventure so that opening UIPopupSearch stacks Adventure
						// and then Search. The queue and parameters are then cleared, so
						// UIPopupMine opens third, on top, with a null parameter list.
						LobbyInfo.NextLobbyPopup = "UIPopupAdventure";
						MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupSearch", LobbyInfo.NextLobbyPopupParamList);
						LobbyInfo.NextLobbyPopup = null;
						LobbyInfo.NextLobbyPopupParamList = null;
						MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupMine", LobbyInfo.NextLobbyPopupParamList);
					} else {
						string targetNextPopup = LobbyInfo.NextLobbyPopup;
						LobbyInfo.NextLobbyPopup = "UIPopupAdventure";

						Debug.Log("##[Info] LobbyMgr ------- Adventure Popup !!!!");
						MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup(targetNextPopup, LobbyInfo.NextLobbyPopupParamList);
						LobbyInfo.NextLobbyPopupParamList = null;
					}
				}

				// Handles any queued popup name not matched above; the branches above leave the
				// queue empty once they have used it.
				if( !string.IsNullOrEmpty(LobbyInfo.NextLobbyPopup) ) {
					string ingamePopupName = LobbyInfo.NextLobbyPopup;
					LobbyInfo.NextLobbyPopup = string.Empty;
					OpenUIPopup(ingamePopupName, LobbyInfo.NextLobbyPopupParamList);
				}

				OnFinishedInitScenes();
			}
		} catch( Exception e ) {
			CrashReportToolWrapper.LogHandledException(e);
		}

		Debug.Log("##[Info] LobbyMgr ------- End !!!!");
	}

	protected override void DestroyInSingleton()
	{
		base.DestroyInSingleton();

		// Dropping the stack makes later popup calls return early wherever they check for null.
		_stackPopup = null;
	}

	public void OnFinishedInitScenes()
	{
		_needInitCount -= 1;

		// go ingame
		if( _needInitCount <= 0 && _needInitCount > -9999 ) {	
			Debug.Log("##[info] LobbyMgr - OnFinishedInitScenes !!!");

			// Set Top menu by buff
			SendMessageToPage("UICityTopMenu", "refreshBuffEvent");
			
			// loading fade out
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.HideLoading();

			// clan chat request
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.CheckStartRequestChat();

			// process Dual login
			StartCoroutine(processDualLogin());

			// Xigncode Check
			ImmortalMonoBehaviourSingleton<XignCodeMgr>.Inst.StartXignCode(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.AccountName);

			// Tutorial
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.CheckTutorial();

			// Banners and purchase restore run only on the first lobby entry and only while the
			// user is in the lobby space; banners are also skipped during a tutorial.
			if( LobbyInfo.FromFirst == true &&
				ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.MySpace == MYSPACE.Lobby ) {
				if( !ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.IsTutorialing() ) {
					ShowBanner();
				}

				ImmortalMonoBehaviourSingleton<HiveMgr>.Inst.Inapp_Restore(onInappRestoreCallback);
			}

			Debug.Log("##[Info] Try to process coupon");

			// proc coupon deeplink
			MonoBehaviourSingleton<DeepLinkMgr>.Inst.ProcessCoupon(HiveMgr.UserInfo.VID, HiveMgr.UserInfo.DID, BranchInfo.ISZSN);
			
			// Clearing the flag here is what makes later returns to the lobby take the non-first
			// path in Start.
			LobbyInfo.FromFirst = false;
			
			_isComplete = true;
			_needInitCount = -9999;

			Debug.Log("##[info] LobbyMgr - OnFinishedInitScenes - complete !!!");
		}
	}
	
	private void onFinishedInitLobbyMgr(int error)
	{
		try {
			// Zero means the user data request succeeded; any other value is shown as a server
			// error, and -1 is replaced by code 99997 before display.
			if( error == 0 ) {
				Debug.Log("##[info] LobbyMgr - onFinishedInitLobbyMgr !!!");

				Singleton<UIBadgeMgr>.Inst.Load();

				// First it is CHARACTER is initialized whatever show select class or city.
				if( RefreshCityInfo(true) == false ) {
					ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.HideLoading();
					return;
				}

				ShowCity();
				OnFinishedInitScenes();
			} else {
				ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.HideLoading();
				ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox((error == -1 ? 99997 : error), onResultError, true, false);
			}
		} catch( Exception e ) {
			CrashReportToolWrapper.LogHandledException(e);
		}
	}

	private void onResultError(MSGBOX_RESULT result)
	{
		try {
			// Whatever button closes the error box, the Title space is loaded through Loading.
			ImmortalMonoBehaviourSingleton<Loading>.Inst.LoadLobby(MYSPACE.Title, THEME.NONE);
		} catch( System.Exception e ) {
			CrashReportToolWrapper.LogHandledException(e);
		}
	}

	public void OpenUIPopup(string popupClassName, params object[] paramList)
	{
		try {
			// A pending LobbyInfo.NextLobbyPopup is cleared and opened before the requested popup,
			// so it ends up under it on the stack. Clearing it first stops the inner call from
			// opening it again.
			if (!string.IsNullOrEmpty (LobbyInfo.NextLobbyPopup)) {
				string	ingamePopupName = LobbyInfo.NextLobbyPopup;
				LobbyInfo.NextLobbyPopup = string.Empty;
				OpenUIPopup (ingamePopupName, LobbyInfo.NextLobbyPopupParamList);
			}

			OpenUIPopup(popupClassName, Vector3.zero, paramList);
		} catch( Exception e ) {
			CrashReportToolWrapper.LogHandledException(e);
		}
	}

	public void OpenUIPopup(string popupClassName, Vector3 startPos, params object[] paramList)
	{
		// Because openUIPopupAsync has no yield return, StartCoroutine runs it to the end before
		// returning.
		StartCoroutine(openUIPopupAsync(popupClassName, startPos, paramList));
	}

	private IEnumerator openUIPopupAsync(string popupClassName, Vector3 startPos, params object[] paramList)
	{
		// The throbber is shown before the lookup and hidden on each exit path: missing popup,
		// failed Init, or successful open.
		Singleton<UIThrobber>.Inst.ShowThrobber();
		{
			BasePopup targetPopup = MonoBehaviourSingleton<UIWndMgr>.Inst.GetBasePopup(popupClassName);
			if( targetPopup == null ) {
				Singleton<UIThrobber>.Inst.HideThrobber();
				yield break;
			}

			targetPopup.gameObject.SetActive(true);

			// The object must be active before Init runs; when Init returns false it is
			// deactivated again and never pushed on the stack.
			if( targetPopup.Init(paramList) == false ) {
				Singleton<UIThrobber>.Inst.HideThrobber();

				targetPopup.gameObject.SetActive(false);
				yield break;
			}

			openPopup(targetPopup, startPos);

#region For Tutorial

			// The tutorial hook is told the concrete popup type only after the popup is on the
			// stack.
			popupOpenEventByTutorial(targetPopup.GetType(), paramList);
#endregion
		}
		Singleton<UIThrobber>.Inst.HideThrobber();
	}

	/// <summary>
	/// Aligns the restricted UI popup.
	/// </summary>
	/// <param name="popupClassName">Popup class name.</param>
	/// <param name="align">Align. -1: left, 0: center, 1: right</param>
	/// <param name="offset_x">Offset x.</param>
	/// <param name="offset_y">Offset y.</param>
	/// <param name="paramList">Parameter list.</param>
	public void OpenUIPopupAlign(string popupClassName, int align, bool modaless, int offset_x, int offset_y, params object[] paramList)
	{
		// Opens the popup without the NextLobbyPopup handling that OpenUIPopup(string, params)
		// performs.
		StartCoroutine(OpenUIPopupAlignAsync(popupClassName, align, modaless, offset_x, offset_y, paramList));
	}

	/// <summary>
	/// Aligns the restricted UI popup async.
	/// </summary>
	/// <returns>The restricted UI popup async.</returns>
	/// <param name="popupClassName">Popup class name.</param>
	/// <param name="align">Align. -1: left, 0: center, 1: right</param>
	/// <param name="offset_x">Offset x.</param>
	/// <param name="offset_y">Offset y.</param>
	/// <param name="paramList">Parameter list.</param>
	private IEnumerator OpenUIPopupAlignAsync(string popupClassName, int align, bool modaless, int offset_x, int offset_y, params object[] paramList)
	{
		// Follows the same lookup, Init and throbber steps as openUIPopupAsync. It also
		// horizontally aligns the popup by its bounds and can skip the background when modaless is
		// true.
		Singleton<UIThrobber>.Inst.ShowThrobber();
		BasePopup targetPopup = MonoBehaviourSingleton<UIWndMgr>.Inst.GetBasePopup(popupClassName);

		if (targetPopup == null)
		{
			Singleton<UIThrobber>.Inst.HideThrobber();
			yield break;
		}

		// 이미 열린 팝업인 경우
		if (_isOpenUIPopupAlign)
		{
			// A popup still being opened through this path makes the new request return without
			// opening anything.
			Singleton<UIThrobber>.Inst.HideThrobber();
			yield break;
		}
		_isOpenUIPopupAlign = true;

		targetPopup.gameObject.SetActive(true);

		if (targetPopup.Init(paramList) == false)
		{
			Singleton<UIThrobber>.Inst.HideThrobber();
			targetPopup.gameObject.SetActive(false);
			_isOpenUIPopupAlign = false;
			yield break;
		}

		Vector3 startPos = Vector3.zero;
		{
			// target popup size
			Bounds targetBounds = targetPopup.GetBounds();

			switch (align)
			{
			case -1:
				// Puts the popup's left edge offset_x to the right of the parent origin. For
				// example, size.x 400, center.x 20 and offset_x 10 give -200 - 20 + 10 = -210.
				startPos.x = -targetBounds.size.x * 0.5f  - targetBounds.center.x + offset_x;
				break;
			case 0:
				break;
			case 1:
				// Mirror of the left case: the same bounds give 200 - 20 - 10 = 170. An align
				// value other than -1, 0 or 1 leaves x at 0.
				startPos.x = targetBounds.size.x * 0.5f  - targetBounds.center.x - offset_x;
				break;
			}
		}
		openPopup(targetPopup, startPos, modaless);
		_isOpenUIPopupAlign = false;
		Singleton<UIThrobber>.Inst.HideThrobber();
	}

	/// <summary>
	/// 자식 팝업으로 띄우기
	/// </summary>
	/// <param name="parent">부모 팝업</param>
	/// <param name="popupClassName">팝업 이름</param>
	/// <param name="paramList">파라미터</param>
	public void OpenUIPopupAsChild(BasePopup parent, string popupClassName, params object[] paramList)
	{
		// Passes Vector3.zero and align 0, so the popup is placed at the origin of its parent
		// without any alignment.
		OpenUIPopupAsChild(parent, popupClassName, Vector3.zero, paramList);
	}
	
	/// <summary>
	/// Opens the restricted UI popup as child.
	/// </summary>
	/// <param name="parent">Parent.</param>
	/// <param name="popupClassName">Popup class name.</param>
	/// <param name="align">Align. 정수, 양수 확인</param>
	/// <param name="offset_x">X offse.  정수, 양수 확인t</param>
	/// <param name="offset_y">Y offset.  정수, 양수 확인</param>
	/// <param name="paramList">Parameter list.</param>
	public void OpenUIPopupAsChild(BasePopup parent, string popupClassName, int align, int offset_x = 0, int offset_y = 0, params object[] paramList)
	{
		// Always starts from Vector3.zero; a non-zero align replaces only x, so y stays 0.
		StartCoroutine(openUIPopupAsChildAsync(parent, popupClassName, Vector3.zero, align, offset_x, offset_y,  paramList));
	}

	/// <summary>
	/// 자식 팝업으로 띄우기
	/// </summary>
	/// <param name="parent">부모 팝업</param>
	/// <param name="popupClassName">팝업 이름</param>
	/// <param name="startPos">시작 위치</param>
	/// <param name="paramList">파라미터</param>
	public void OpenUIPopupAsChild(BasePopup parent, string popupClassName, Vector3 startPos, params object[] paramList)
	{
		// With align 0 the given startPos is used unchanged.
		StartCoroutine(openUIPopupAsChildAsync(parent, popupClassName, startPos, 0, 0, 0, paramList));
	}

	/// <summary>
	/// 자식 팝업으로 띄우기
	/// </summary>
	/// <param name="parent">부모 팝업</param>
	/// <param name="popupClassName">팝업 이름</param>
	/// <param name="startPos">시작 위치</param>
	/// <param name="paramList">파라미터</param>
	private IEnumerator openUIPopupAsChildAsync(BasePopup parent, string popupClassName, Vector3 startPos, int align, int offset_x = 0, int offset_y = 0, params object[] paramList)
	{
		// Opens a child popup owned by parent instead of _stackPopup, so _currPopupDepth is not
		// changed. Its panel depths are placed 50 above the parent's hundred band, and
		// CloseUIPopup later routes it through its ParentPopup.
		Singleton<UIThrobber>.Inst.ShowThrobber();
		
		BasePopup target = MonoBehaviourSingleton<UIWndMgr>.Inst.GetBaseChildPopup(popupClassName);	// 재사용
		if (target == null)
		{
			Singleton<UIThrobber>.Inst.HideThrobber();
			yield break;
		}

		target.gameObject.SetActive(true);

		if (target.Init(paramList) == false)
		{
			Singleton<UIThrobber>.Inst.HideThrobber();
			target.gameObject.SetActive(false);
			yield break;
		}
		// Cleared here because child popups never pass through openPopup, which clears it for
		// stacked popups.
		target.IsClosed = false;

		// 팝업 총 크기
		Bounds targetBounds = target.GetBounds();

		// 정렬 위치(-1 : left, 0 : center, 1 : right)
		if(align < 0)
		{
			// Uses the same left and right alignment formula as OpenUIPopupAlignAsync, but any
			// negative or positive align counts.
			startPos.x = -targetBounds.size.x * 0.5f - targetBounds.center.x + offset_x;
		}
		else if(align > 0)
		{
			startPos.x = targetBounds.size.x * 0.5f - targetBounds.center.x - offset_x;
		}
		target.transform.localPosition = startPos;

		// 부모 팝업
		parent.OpenChildPopup(target);
		
		// 팝업 Depth 설정
		int parentDepth;
		// Takes the parent's first panel depth, or the current stack depth if the parent has no
		// panels, and rounds it down to a multiple of 100.
		parentDepth = parent.CachedChildUIPanels.Length > 0 ? parent.CachedChildUIPanels[0].depth : _currPopupDepth;		// 부모 팝업 Depth
		parentDepth = (parentDepth / 100) * 100;													// 100단위로 잘라
		
		for (int i = 0; i < target.CachedChildUIPanels.Length; ++i)
		{
			target.CachedChildUIPanels[i].depth %= 50;												// 50으로 나눈 나머지 Depth 값
			// For example, a parent panel at depth 312 gives 300, and child panels at 7 or 57 both
			// end at 7 + 300 + 50 = 357. Child panels therefore sit between the parent's band and
			// the next popup's band.
			target.CachedChildUIPanels[i].depth += parentDepth + 50;								// 부모님 팝업 Depth + 나머지 Depth
		}
		
		Singleton<UIThrobber>.Inst.HideThrobber();
	}

	private void openPopup(BasePopup popup, Vector3 startPos, bool modaless = false)
	{
		try {
			if( _stackPopup != null ) {
				if( _stackPopup.Count > 0 ) {
					// The current top popup is told it is being covered before the new one is
					// pushed.
					_stackPopup.Peek().OnBackFromTop();
				}
			
				// Add to stack
				popup.IsClosed = false;
				_stackPopup.Push(popup);
				popup.gameObject.transform.localPosition = startPos;

				// Each pushed popup gets the next hundred band. With two popups open, a new popup
				// panel at depth 105 becomes 5 + 300 = 305.
				_currPopupDepth += 100;

				for( int i = 0; i < popup.CachedChildUIPanels.Length; ++i ) {
					popup.CachedChildUIPanels[i].depth %= 100;
					popup.CachedChildUIPanels[i].depth += _currPopupDepth;
				}

				if( modaless == false ) {
					// Modaless popups skip the background that is loaded at the popup's own depth
					// base.
					popup.LoadBackground(_currPopupDepth);
				}

				if( popup.IsFakePage == true ) {
					// A fake-page popup lifts the top menu to 50 above its own band so the menu
					// stays visible over it.
					_uiPageCityTopMenu.Depth = _currPopupDepth + 50;
				}
			}
		} catch( Exception e ) {
			CrashReportToolWrapper.LogHandledException(e);
		}

		if( _uiPageCityTopMenu != null ) {
			// Tells the top menu whether any stacked popup remains; after a push this is false.
			_uiPageCityTopMenu.SendMessage("showCorpsBattleMenu", (_stackPopup.Count <= 0), SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public void CloseAllPopup()
	{
		try {
			if( _stackPopup == null ) {
				return;
			}

			// Each popup is closed the same way as in closePopup, but the parent is never reopened
			// and the depth is reset once after the loop, not 100 at a time.
			while( _stackPopup.Count > 0 ) {
				BasePopup popup = _stackPopup.Pop();

				popup.IsClosed = true;
				popup.OnClosePopup();
				popup.UnLoadBackground();
				popup.ResetTweener();

				for( int i = 0; i < popup.CachedChildUIPanels.Length; ++i ) {
					popup.CachedChildUIPanels[i].depth %= 100;
				}

				popup.gameObject.SetActive(false);
			}

			_currPopupDepth = 0;

			if( _uiPageCityTopMenu != null ) {
				_uiPageCityTopMenu.SendMessage("showCorpsBattleMenu", (_stackPopup.Count <= 0), SendMessageOptions.DontRequireReceiver);		// 코바 메뉴
				// With no popups left, the top menu returns to its base depth of 50.
				_uiPageCityTopMenu.Depth = 50;
			}
		} catch( Exception e ) {
			CrashReportToolWrapper.LogHandledException(e);
		}
	}

	public void CloseUIPopup(string popupClassName)
	{
		try {
			BasePopup target = MonoBehaviourSingleton<UIWndMgr>.Inst.GetBasePopup(popupClassName);
			if( target == null) {
				return;
			}

			CloseUIPopup(target);
		} catch( Exception e ) {
			CrashReportToolWrapper.LogHandledException(e);
		}
	}

	public void CloseUIPopup(BasePopup target)
	{
		try {
			// A child popup closes through its parent and keeps its panel depths and background
			// untouched. A top-level popup first closes its own children and is then removed along
			// with every stacked popup above it.
			if( target.ParentPopup != null ) {
				target.ParentPopup.CloseChildPopup(target);

				target.IsClosed = true;
				target.OnClosePopup();
				target.ResetTweener();

				target.gameObject.SetActive(false);
			} else {
				target.CloseChildPopupAll();
				closePopupWithChildren(target);

				if( _uiPageCityTopMenu != null ) {
					_uiPageCityTopMenu.SendMessage("showCorpsBattleMenu", (_stackPopup.Count <= 0), SendMessageOptions.DontRequireReceiver);		// 코바 메뉴
				}
			}
		} catch( Exception e ) {
			CrashReportToolWrapper.LogHandledException(e);
		}
	}

	private void closeTopPopup(BasePopup target)
	{
		try {
			// Already-closed popups return at once, before the stack is touched.
			if( target.IsClosed == true ) {
				return;
			}

			if( _stackPopup == null || _stackPopup.Count == 0 ) {
				return;
			}

			// Pops before comparing, and closes the popped entry only when it is target.
			BasePopup top = _stackPopup.Pop();
			if( target != top ) { return; }

			closePopup(top);
		} catch( Exception e ) {
			CrashReportToolWrapper.LogHandledException(e);
		}
	}

	private void closePopupWithChildren(BasePopup target)
	{
		try {
			if( target.IsClosed == true ) {
				return;
			}

			// Pops and closes every entry above target, then target itself. If target is not on
			// the stack, the whole stack is emptied and closed, and an empty stack makes Pop throw
			// into the catch. Each intermediate closePopup reactivates the next entry and calls
			// its OnTop before that entry is closed in turn.
			BasePopup cur = _stackPopup.Pop();
			while( cur != target ) {
				closePopup(cur);

				if( _stackPopup.Count > 0 ) {
					cur = _stackPopup.Pop();
				} else {
					cur = null;
					break;
				}
			}

			if( cur != null ) {
				closePopup(cur);
			}
		} catch( Exception e ) {
			CrashReportToolWrapper.LogHandledException(e);
		}
	}

	private void closePopup(BasePopup popup)
	{
		try {
			// The IsClosed check stops a popup from being closed twice and the depth from being
			// lowered twice.
			if( popup.IsClosed == true ) {
				return;
			}

			for( int i = 0; i < popup.CachedChildUIPanels.Length; ++i ) {
				// Strips the hundred band so that the next openPopup can add a fresh one.
				popup.CachedChildUIPanels[i].depth %= 100;
			}
			popup.IsClosed = true;
			popup.OnClosePopup();
			popup.UnLoadBackground();
			popup.ResetTweener();
			popup.gameObject.SetActive(false);

			if( _stackPopup.Count <= 0 ) {
				_currPopupDepth = 0;

				_uiPageCityTopMenu.Depth = 50;
			}
			else {
				// The new top popup is given back the band just below the closed one, reactivated,
				// marked open and notified with OnTop.
				_currPopupDepth -= 100;

				// reopen parent
				BasePopup parent = _stackPopup.Peek();
				for( int i = 0; i < parent.CachedChildUIPanels.Length; ++i ) {
					parent.CachedChildUIPanels[i].depth %= 100;
					parent.CachedChildUIPanels[i].depth += _currPopupDepth;
				}

				parent.gameObject.SetActive(true);
				parent.IsClosed = false;
				parent.OnTop();

				if( parent.IsFakePage == true ) {
					_uiPageCityTopMenu.Depth = _currPopupDepth + 50;
				}
				else {
					// Find and set depth to FakePage
					int pseudoDepth = _currPopupDepth;
					// Stack.ToArray lists entries from the top down, so pseudoDepth follows each
					// entry's band. For example, with the new top at 300 and a fake page second,
					// the top menu goes to 200 + 50 = 250. If no fake page is found, the menu
					// depth is left unchanged.
					BasePopup[] arrPopup = _stackPopup.ToArray();
					for( int findIndex = 0; findIndex < arrPopup.Length; ++findIndex ) {
						if( arrPopup[findIndex].IsFakePage == true ) {
							_uiPageCityTopMenu.Depth = pseudoDepth + 50;
							break;
						}
						pseudoDepth -= 100;
					}
				}
			}
		} catch( Exception e ) {
			CrashReportToolWrapper.LogHandledException(e);
		}
	}

	/// <summary>
	/// Gets the type of the popup by stack popup index.
	/// </summary>
	/// <returns>The popup type by stack popup index.</returns>
	/// <param name="index">Index.</param>
	public string GetPopupTypeByStackPopupIndex(int index)
	{
		// Index 0 is the top popup, following Stack.ToArray order, and an out-of-range index
		// returns an empty string; the result is the type's full name.
		if( index < 0 || _stackPopup.Count <= index ) return string.Empty;

		BasePopup[] listPopup = _stackPopup.ToArray();
		Type popupType = listPopup[index].GetType();
		return popupType.ToString();
	}

	public bool IsExistOpenPopup()
	{
		return (_stackPopup.Count > 0);
	}

	public void OnClick_ExitByFirstPopup()
	{
		try {
			// With no popups, the current page gets the back key first; only if it does not
			// consume it does the game-end confirm box (string 900001, YES/NO) appear.
			if( _stackPopup == null || _stackPopup.Count <= 0 ) {
				BasePage basePage = MonoBehaviourSingleton<UIWndMgr>.Inst.GetBasePage(LobbyInfo.CurrLobbyPage);
				if( basePage != null && basePage.OnKey_Back() == true ) return;

				ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox_GameEnd(900001, MODAL_TYPE.YESNO);
			} else {
				BasePopup topPopup = _stackPopup.Peek();
				// Otherwise only the top popup is asked to handle back, unless it ignores the back
				// key.
				if( topPopup != null && topPopup.IsIgnoreBackKey == false ) {
					topPopup.gameObject.SendMessage("OnClick_BackButton", SendMessageOptions.DontRequireReceiver);
				}
			}
		}	catch( Exception e ) {
			CrashReportToolWrapper.LogHandledException(e);
		}
	}

	public void SendMessageToAll(string methodName, object value = null)
	{
		try {
			// Popups receive the message from the top down, and the current page receives it last.
			// A null value sends the message without an argument.
			BasePopup[] listPopup = _stackPopup.ToArray();
			for( int i = 0; i < listPopup.Length; ++i ) {
				if (value == null) {
					listPopup[i].SendMessage(methodName, SendMessageOptions.DontRequireReceiver);
				} else {
					listPopup[i].SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
				}
			}

			if( string.IsNullOrEmpty(LobbyInfo.CurrLobbyPage) == false ) {
				SendMessageToCurPage(methodName, value);
			}
		}	catch( Exception e ) {
			CrashReportToolWrapper.LogHandledException(e);
		}
	}
	
	public void SendMessageToCurPage(string methodName, object value = null)
	{

		try {
			if( string.IsNullOrEmpty(LobbyInfo.CurrLobbyPage) == true ) return;

			SendMessageToPage(LobbyInfo.CurrLobbyPage, methodName, value);
		}	catch( Exception e ) {
			CrashReportToolWrapper.LogHandledException(e);
		}
	}

	public void SendMessageToPage(string pageClassName, string methodName, object value = null)
	{
		try {
			BasePage basePage = null;
			// Only these five cached page names resolve. Any other name, or a page that has not
			// been cached yet, makes the call do nothing.
			switch( pageClassName ) {
			case "UICity":
				basePage = _uiPageCity;
				break;
			case "UIPageSelectClass":
				basePage = _uiPageSelectClass;
				break;
			case "UICityMenu":
				basePage = _uiPageCityMenu;
				break;
			case "UICityTopMenu":
				basePage = _uiPageCityTopMenu;
				break;
			case "UIFieldMapMenu":
				basePage = _uiPageFieldMapMenu;
				break;
			}

			if( basePage == null) {
				return;
			}

			if (value == null) {
				basePage.SendMessage(methodName, SendMessageOptions.DontRequireReceiver);
			} else {
				basePage.SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
			}
		}	catch( Exception e ) {
			CrashReportToolWrapper.LogHandledException(e);
		}
	}

	public void SendMessageToPopup(string popupClassName, string methodName, object value = null)
	{
		try {
			// Looks the popup up through UIWndMgr, so the target need not be on _stackPopup.
			BasePopup basePopup = MonoBehaviourSingleton<UIWndMgr>.Inst.GetBasePopup(popupClassName);
			if( basePopup != null ) {
				if( value != null ) {
					basePopup.SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
				} else {
					basePopup.SendMessage(methodName, SendMessageOptions.DontRequireReceiver);
				}
			}
		}	catch( Exception e ) {
			CrashReportToolWrapper.LogHandledException(e);
		}
	}

	public void ShowSelectClass(bool first = false)
	{
		Debug.Log("##[info] show select class");

		try {
			// Closes every stacked popup before switching pages. The class-select page is fetched
			// on first use, because Start skips page caching when no character exists.
			CloseAllPopup();
			if( _uiPageSelectClass == null ) {
				_uiPageSelectClass = MonoBehaviourSingleton<UIWndMgr>.Inst.GetBasePage("UIPageSelectClass");
			}

			BasePage.Show(_uiPageSelectClass.gameObject, true, 30);

			_uiPageSelectClass.SendMessage("OnShow", first, SendMessageOptions.DontRequireReceiver);

			if( _uiPageCity != null ) {
				// The city page is kept showing under the class-select page, while both menus are
				// hidden.
				BasePage.Show(_uiPageCity.gameObject, true, 20);
			}

			if( _uiPageCityTopMenu != null ) {
				BasePage.Show(_uiPageCityTopMenu.gameObject, false);
			}

			if( _uiPageCityMenu != null ) {
				BasePage.Show(_uiPageCityMenu.gameObject, false);
			}
			
			LobbyInfo.NextLobbyPage = string.Empty;
			// Setting CurrLobbyPage routes SendMessageToCurPage and the back key to the
			// class-select page.
			LobbyInfo.CurrLobbyPage = "UIPageSelectClass";
		} catch( Exception e ) {
			CrashReportToolWrapper.LogHandledException(e);
		}
	}

	public void ShowCity()
	{
		try {
			// Marks the user as in the lobby space and records UICity as current before any popups
			// close or pages switch.
			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.MySpace = MYSPACE.Lobby;
			LobbyInfo.NextLobbyPage = string.Empty;
			LobbyInfo.CurrLobbyPage = "UICity";
            
            CloseAllPopup();
            
			if( _uiPageCity != null ) { BasePage.Show(_uiPageCity.gameObject, true, 20); }
			if( _uiPageCityMenu != null ) { BasePage.Show(_uiPageCityMenu.gameObject, true, 30); }
			if( _uiPageCityTopMenu != null ) { BasePage.Show(_uiPageCityTopMenu.gameObject, true, 50); }
			if( _uiPageSelectClass != null ) { BasePage.Show(_uiPageSelectClass.gameObject, false); }
			if( _uiPageFieldMapMenu != null ) { BasePage.Show(_uiPageFieldMapMenu.gameObject, false); }
		} catch( Exception e ) {
			CrashReportToolWrapper.LogHandledException(e);
		}
	}

	public void ShowFieldMap()
	{
		try {
			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.MySpace = MYSPACE.FieldMap;
			// NextLobbyPage is set only while popups close and pages switch, then cleared at the
			// end with CurrLobbyPage updated.
			LobbyInfo.NextLobbyPage = "UIFieldMapMenu";
			CloseAllPopup();
            
            if( _uiPageCityTopMenu != null ) { BasePage.Show(_uiPageCityTopMenu.gameObject, true, 50); }
			if( _uiPageFieldMapMenu != null ) { BasePage.Show(_uiPageFieldMapMenu.gameObject, true, 60); }
			if( _uiPageCity != null ) { BasePage.Show(_uiPageCity.gameObject, false); }
			if( _uiPageCityMenu != null ) { BasePage.Show(_uiPageCityMenu.gameObject, false); }
			if( _uiPageSelectClass != null ) { BasePage.Show(_uiPageSelectClass.gameObject, false); }

			LobbyInfo.NextLobbyPage = string.Empty;
			LobbyInfo.CurrLobbyPage = "UIFieldMapMenu";
		} catch( Exception e ) {
			CrashReportToolWrapper.LogHandledException(e);
		}
	}

	public void ShowFirstInAppPurchase()
	{
		this.OpenUIPopup("UIPopupShopFirst"); 
	}

	public void ShowBanner()
	{
		// Banners show only in the lobby space and only once while LobbyInfo.IsShowBanner stays
		// false; later calls only refresh the event icon.
		if( ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.MySpace != MYSPACE.Lobby ) { return; }

		if( LobbyInfo.IsShowBanner == true ) {
			// show event icon
			SendMessageToPage("UICity", "onRefreshEventAttendanceInfo", false);
			return;
		}

		LobbyInfo.IsShowBanner = true;

		// New product first
		ImmortalMonoBehaviourSingleton<HiveMgr>.Inst.Promotion_Show_FullBanner();

		// show event icon
		SendMessageToPage("UICity", "onRefreshEventAttendanceInfo", false);

		// These are opened one after another, so each one that passes Init stacks above the
		// previous one, leaving the masker shop on top.
		OpenUIPopup("UIPopupShopLimitedMonthly"); // monthly
		OpenUIPopup("UIPopupShopBeginner"); // beginner
		OpenUIPopup("UIPopupShopMasker"); // masker
	}

	public void ShowBadgeFieldMap()
	{
		try {
			if( _uiPageCityMenu == null ) {
				return;
			}
			
			((UICityMenu)_uiPageCityMenu).ShowBadgeFieldMap();
		} catch( Exception e ) {
			CrashReportToolWrapper.LogHandledException(e);
		}
	}

	public void ShowBadgeChat(int count)
	{
		try {
			if( _uiPageCityTopMenu == null ) {
				return;
			}
			
			((UICityTopMenu)_uiPageCityTopMenu).ShowBadgeChat(count);
		} catch( Exception e ) {
			CrashReportToolWrapper.LogHandledException(e);
		}
	}

	public int GetDepthByPageCityTopMenu()
	{
		// Has no null check, so it needs the top menu page to be cached.
		return _uiPageCityTopMenu.Depth;
	}

	#endregion

	#region for quest & tutorial

	private void popupOpenEventByTutorial(System.Type type, params object[] paramList)
	{
		ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.PopupOpenEventByTutorial(type, paramList);
	}
	#endregion

	#region for dual connection

	private IEnumerator processDualLogin()
	{
		// The flag is never cleared, so at most one watcher runs for this instance. It checks once
		// every 60 seconds and stops after showing the game-end box the first time a dual login is
		// reported.
		if( _isProcessingDualLogin == false ) {
			_isProcessingDualLogin = true;

			while( true ) {
				yield return new WaitForSeconds(60.0f);

				// Dual login check!!!!!!
				if( NetModule.NET().fn_GetDualLogin() == true ) {
					ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox_GameEnd(Singleton<DataMgr>.Inst.GetStringNameData(10004), MODAL_TYPE.OK);
					break;
				}
			}
		}
	}

	#endregion

	#region temp for test

	/** 성 정보 */
	public bool RefreshCityInfo(bool force = false)
	{
		// While a movie is playing it returns true without fetching, so cached data stays as it
		// is. Otherwise it drops the cached corps battle list and mine list and fetches city info
		// synchronously. It returns false after showing a disconnect or server-error box, and on
		// success stamps the update time.
		if( MoviePlayer.PlayingCount > 0 ) {
			return true;
		}

		LobbyInfo.ListCorpsBattle = null;
		Res_Mine_GetList = null;
		LobbyInfo.General_CityInfo = NetModule.General_GetCityInfo();
		if( LobbyInfo.General_CityInfo == null ) {
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowDisconnectedMsgbox();
			return false;
		}

		if( LobbyInfo.General_CityInfo.mResult != 0 ) {
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(LobbyInfo.General_CityInfo.mResult);
			return false;
		}

		LobbyInfo.UpdateTime_CityInfo = Time.time;

		return true;
	}

	public bool IsBadgeSearch_Mine()
	{
		// With no mines there is no badge and no network call. The mine list is fetched at most
		// once per RefreshCityInfo, and a failed fetch means no badge. General_CityInfo must
		// already be loaded.
		if( LobbyInfo.General_CityInfo.mMineCount <= 0 ) {
			return false;
		}

		if( Res_Mine_GetList == null ) {
			Res_Mine_GetList = NetModule.Mine_GetList();
		}

		if( Res_Mine_GetList == null || Res_Mine_GetList.mResult != 0 ) {
			return false;
		}

		for( int i = 0; i < Res_Mine_GetList.mlistMineInfo.Count; ++i ) {
			// Mine type 1 never raises a badge. Other mines raise one until the PlayerPrefs key
			// that UIScrollMineInfo writes for the mine, its index plus 3, exists.
			if( Res_Mine_GetList.mlistMineInfo[i].mMineType == 1 ) continue;
			
			// For example, a mine with mMineIdx 12 is checked under the key UIMineBadge_15.
			if( UnityEngine.PlayerPrefs.HasKey("UIMineBadge_" + (Res_Mine_GetList.mlistMineInfo[i].mMineIdx+3L)) )
				continue;
			
			return true;
		}

		return false;
	}

	#endregion

	#region first in-app purchase for temp : 
	
	private void onInappRestoreCallback(C2SModule.Parameter arg, C2SModule.Error errSns)
	{
		Debug.Log("##[info] Inapp.Restore - callback");

		// The restore callback starts by clearing the PID, so a callback without both pid and
		// receipt leaves it empty and buys nothing.
		InAppProductList.Proudctreceipt.PID = string.Empty;
		
		if( (arg != null && arg.ContainsKey("pid") == true && arg.ContainsKey("receipt") == true) ) {
			InAppProductList.Proudctreceipt.PID				= arg["pid"] as string;
			InAppProductList.Proudctreceipt.Quantity		= 1;
			Dictionary<string, object> rec						= arg["receipt"] as Dictionary<string, object>;
			
			// Only the Google Play receipt and signature fields are read from the receipt
			// dictionary, and the quantity is always 1.
			InAppProductList.Proudctreceipt.ReceiptData		= (string)rec["GOOGLEPLAY_RECEIPT"];
			InAppProductList.Proudctreceipt.Signature		= (string)rec["GOOGLEPLAY_SIGNATURE"];
			
			Debug.Log("##[info] InAppProductList.Proudctreceipt.PID : " + InAppProductList.Proudctreceipt.PID);
			Debug.Log("##[info] InAppProductList.Proudctreceipt.Quantity : " + InAppProductList.Proudctreceipt.Quantity.ToString());
			Debug.Log("##[info] InAppProductList.Proudctreceipt.ReceiptData : " + InAppProductList.Proudctreceipt.ReceiptData);
			Debug.Log("##[info] InAppProductList.Proudctreceipt.Signature : " + InAppProductList.Proudctreceipt.Signature);
			
			if( string.IsNullOrEmpty( InAppProductList.Proudctreceipt.PID ) == false ) {
				string	localPriceString = string.Empty; 
				float	localPrice = 0.0f;
				
				InAppProductList.GetPriceInfo(InAppProductList.Proudctreceipt.PID, ref localPriceString, ref localPrice);
				
				int 		shopID = Singleton<DataMgr>.Inst.GetShopIDBy(InAppProductList.Proudctreceipt.PID);
				ShopData	shopData = Singleton<DataMgr>.Inst.GetShopData(shopID);
				
				if( shopData != null ) {
					// Daily-ruby products are bought through the monthly call using
					// shopData.Index; every other product goes through the package call using
					// shopID.
					if( shopData.SellingType == SELLINGTYPE.DAILYRUBY ) {
						// 통신
						masquerade_netmodule.Res_Shop_BuyMonthlyItem monthlyResponse = NetModule.Shop_BuyMonthlyItem(shopData.Index
						                                                                                             , InAppProductList.Proudctreceipt
						                                                                                             , InAppProductList.Proudctreceipt.Signature
						                                                                                             , localPriceString
						                                                                                             , localPrice);
						
						// 에러 처리
						if( monthlyResponse == null ) { 
							// On a missing response or a non-zero result, Inapp_Finish is not
							// called and the post count is left unchanged.
							ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
							return;
						}
						if( monthlyResponse.mResult != 0 ) {
							ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(monthlyResponse.mResult, null, false, false);
							return;
						}
						
						// The first-purchase flag is stored before the message box opens, because
						// onConfirmMsgBox reads it when the box is confirmed.
						_firstInAppPurchase						= monthlyResponse.mFirstInAppPurchase;
						ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Ruby	= monthlyResponse.mRemainRuby;
						LobbyInfo.General_CityInfo.mMonthlyRemainTime				= monthlyResponse.mRemainNextRecvTime;
						
						ImmortalMonoBehaviourSingleton<HiveMgr>.Inst.Inapp_Finish(true);
						
						ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox(
							string.Format(Singleton<DataMgr>.Inst.GetStringNameData(102317), Singleton<DataMgr>.Inst.GetStringNameData(shopData.StringIndex))
						    , MODAL_TYPE.OK
						    , onConfirmMsgBox
						    , false);
						
						// Adds the server's new post count to the unread total and pushes the
						// result to the top menu's post badge.
						LobbyInfo.General_CityInfo.mNonReadPostCnt += monthlyResponse.mAddPostCount;
						MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPage("UICityTopMenu", "onSetPostBadge", LobbyInfo.General_CityInfo.mNonReadPostCnt);
					} else {
						// 통신
						masquerade_netmodule.Res_Shop_BuyPackageItem_Money buyPackageResponse = NetModule.Shop_BuyPackageItem_Money(shopID
						                                                                                                             , InAppProductList.Proudctreceipt
						                                                                                                             , InAppProductList.Proudctreceipt.Signature
						                                                                                                             , localPriceString
						                                                                                                             , localPrice);
						
						// 에러 처리
						if( buyPackageResponse == null ) { 
							ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
							return;
						}
						if( buyPackageResponse.mResult != 0 ) {
							ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(buyPackageResponse.mResult, null, false, false);
							return;
						}
						ImmortalMonoBehaviourSingleton<HiveMgr>.Inst.Inapp_Finish(true);
						
						_firstInAppPurchase				= buyPackageResponse.mFirstInAppPurchase;
						
						// messagebox
						ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox(
							string.Format(Singleton<DataMgr>.Inst.GetStringNameData(102317), Singleton<DataMgr>.Inst.GetStringNameData(shopData.StringIndex))
						    , MODAL_TYPE.OK
						    , onConfirmMsgBox
						    , false);
						
						LobbyInfo.General_CityInfo.mNonReadPostCnt += buyPackageResponse.mAddPostCount;
						MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPage("UICityTopMenu", "onSetPostBadge", LobbyInfo.General_CityInfo.mNonReadPostCnt);

						//성장지원 강화팩 확인
						if( shopData.SellingType == SELLINGTYPE.GROWTHPACK){
							// After a growth pack is bought its monthly shop popup is closed, and
							// after an action pack the beginner shop popup is closed.
							MonoBehaviourSingleton<LobbyMgr>.Inst.CloseUIPopup("UIPopupShopLimitedMonthly");
						}
						//액션지원팩 확인
						if( shopData.SellingType == SELLINGTYPE.ACTIONPACK){
							MonoBehaviourSingleton<LobbyMgr>.Inst.CloseUIPopup("UIPopupShopBeginner");
						}
					}
				}
			}
		}
	}
	
	private void onConfirmMsgBox(MSGBOX_RESULT result)
	{
		// A value of 1 from the last purchase response opens the first-purchase shop popup after
		// the confirm box closes.
		if( _firstInAppPurchase == 1 ) {
			MonoBehaviourSingleton<LobbyMgr>.Inst.ShowFirstInAppPurchase();
		}
	}
	
	private void callBack_CheckLoginByFacebook(C2SModule.Parameter arg, C2SModule.Error err)
	{
		if( err != null ) {
			Debug.Log (Text.Str ("##[Error] - callBackCheckLoginByFacebook ( ", err.code, " ) : ", err.message));
		} else {
			bool isAuthorized = false;
			// Either spelling of the authorization key is accepted; if neither is present, the
			// user is treated as not authorized.
			if (arg.ContainsKey ("isAuthorized")) {
				isAuthorized = (bool)arg ["isAuthorized"];
			} else if (arg.ContainsKey ("is_authorized")){
				isAuthorized = (bool)arg ["is_authorized"];
			}
			
			// The Facebook user request is made only when authorized and while the user is in the
			// lobby.
			if (isAuthorized == true && ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.IsLobby() ) {
				ImmortalMonoBehaviourSingleton<HiveMgr>.Inst.Sns_Facebook_User (GlobalFunction.CallBack_LoginByFacebook);
			}
		}
	}
	
	private void successFacebookLogin()
	{
		// Requests the Facebook invite list, passing 1 as the first argument.
		ImmortalMonoBehaviourSingleton<HiveMgr>.Inst.Sns_Friends_InviteMe_Facebook (1, GlobalFunction.CallBack_InviteMeListByFaceBook);
	}
	
	#endregion
}
