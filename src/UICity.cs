/*
 * Runs the city lobby screen: entering the scene reads the current spot, starts city music,
 * subscribes to experience changes, places the lobby character models, rebuilds quest indicators,
 * checks the monthly package and fills in the active character's portrait, level, VIP and frame.
 * Switching characters runs as a chain of callbacks: onChangeClass, a yes/no box,
 * onConfirmChangeClass (server select), RequestDataByCharacter, onFinishedChangedClass, the
 * processChangeClass coroutine, then either finishChangeClass or a tutorial prompt.
 * _isChangingCharacter blocks new switches until cancel, a failure, callbackFinishChange or
 * finishChangeClass clears it. Update counts down the monthly package timer, and OnExitScene
 * undoes the experience subscription and the indicators.
 */
#region ENABLE_GPGS
#undef ENABLE_GPGS
#endregion

using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using masquerade_netmodule;

public class UICity : BasePage
{
	/// <summary>
	/// Names of the methods other screens call through SendMessageToPage.
	/// </summary>
	public enum FuncMessage
	{
		/// <summary>
		/// Spelled exactly like the private method onRefreshFrameInfo below, so the two names must
		/// stay the same.
		/// </summary>
		onRefreshFrameInfo,
	}

	/// <summary>
	/// Local position of the first quest indicator; refreshQIUI shifts every indicator's x from
	/// this point.
	/// </summary>
	[SerializeField] private Vector3 _startPosQuestIndicator = Vector3.zero;

	[SerializeField] private UILabel _occupationGuildName;

	[SerializeField] private UISprite _sprFrame;
	[SerializeField] private UISprite _sprCharacter;
	[SerializeField] private UILabel _lblNickName;
	[SerializeField] private UILabel _lblLevel;
	[SerializeField] private UILabel _lblVIP;
	[SerializeField] private UISprite _sprVIP;
	[SerializeField] private UISprite _sprVIPNum;

	[SerializeField] private UIProgressBar _prbExp;
	[SerializeField] private UILabel _lblExp;

	/// <summary>
	/// Slot 0 holds the active character and later slots hold the others; showMyCharacters fills
	/// only indexes 0 to 2, so indexes 3 and 4 stay null.
	/// </summary>
	private LobbyChar[] _listCharSlot = null;

	private Transform _transform;
	private SpotInfo_Client _curCitySpot;
	private List<UIQuestIndicator> _listQuestIndicator;
	private Res_Shop_GetMonthlyItemInfo _res_Shop_GetMonthlyItemInfo;
	private Res_Event_GetAttendanceInfo _res_Event_GetAttendanceInfo;

	/// <summary>
	/// -1 means no countdown is running and 0 means the popup was already opened; Update counts
	/// down only while the value is above zero.
	/// </summary>
	private float _remainNextRecvTimeForMonthlyPackage = -1.0f;
	/// <summary>
	/// Guards against starting a second character switch while one is still in progress.
	/// </summary>
	private bool _isChangingCharacter = false;
	/// <summary>
	/// The slot index the clicked LobbyChar passes back; it is used to index both CharacterList and
	/// _listCharSlot.
	/// </summary>
	private int _selectedSlotIndex = 0;

	protected override void OnEnterScene()
	{
		try
		{
			Debug.Log("##[info] UICity - OnEnterScene");

			// With no current spot the page hides itself before subscribing to anything, so the
			// later unsubscribe in OnExitScene does nothing.
			_curCitySpot = GameMgr.Inst.UserInfo.GetCurrSpot();
			if (_curCitySpot == null)
			{
				gameObject.SetActive(false);
				return;
			}
			// Stores the city theme of this spot as MyCity; finishChangeClass compares against it
			// to decide whether the lobby must be reloaded.
			GameMgr.Inst.UserInfo.MyCity = (_curCitySpot != null) ? GameMgr.Inst.UserInfo.GetCityTheme(_curCitySpot.Data.Theme) : THEME.LERAD;
			AudioMgr.Inst.BGMPlay(BGM_TYPE.City);
			// Paired with the removal in OnExitScene; without it, each new entry would add one
			// more OnExp call per experience change.
			GameMgr.Inst.UserInfo.OnExp += OnExp;


			// Cached before onRefreshUI because new quest indicators are created under _transform.
			_transform = transform;
			_occupationGuildName.text = string.Empty;

			// Runs as a coroutine because the tagged slot objects may appear only in later frames,
			// so it can finish after the UI refresh below.
			StartCoroutine(showMyCharacters());
			onRefreshUI();
			showCharacterInfoUI();

			LobbyMgr.Inst.OnFinishedInitScenes();

			GooglePlayManager.getInstance().UpdateAchievementAll();

			_isChangingCharacter = false;

			Debug.Log("##[info] UICity - OnEnterScene - finished !!!");
		}
		catch (Exception ex)
		{
			CrashReportToolWrapper.LogHandledException(ex);
		}
	}

	protected override void OnExitScene()
	{
		if (GameMgr.Inst != null)
		{
			GameMgr.Inst.UserInfo.OnExp -= OnExp;
		}

		_isChangingCharacter = false;
		// Resetting to -1 stops Update from opening the monthly popup after the page has left.
		_remainNextRecvTimeForMonthlyPackage = -1.0f;

		destroyQuestIndicator();
	}

	void OnDestroy()
	{
	}

	public void OnClick_Background()
	{
		LobbyMgr.Inst.SendMessageToPage("UICityMenu", "OnClick_Background");
	}

	/// <summary>
	/// Repeats the refresh steps of OnEnterScene for the currently active character.
	/// </summary>
	private void updateInfoByCharacter()
	{
		StartCoroutine(showMyCharacters());
		onRefreshUI();
		showCharacterInfoUI();
	}


	/// <summary>
	/// Waits frame by frame, in order, until objects tagged LobbyChar1, LobbyChar2 and LobbyChar3
	/// exist. It then shows the active character in slot 0 without a callback, and every other
	/// character in the next free slot with onChangeClass. For example, with CharacterList [A, B,
	/// C] and B active, slot 0 gets B, slot 1 gets A and slot 2 gets C.
	/// </summary>
	private IEnumerator showMyCharacters()
	{
		Debug.Log("##[info] UICity - showMyCharacters !!!");
		if (_listCharSlot == null || _listCharSlot.Length <= 0)
		{
			_listCharSlot = new LobbyChar[5];
		}

		GameObject charSlot1Obj = GameObject.FindGameObjectWithTag("LobbyChar1");
		while (charSlot1Obj == null)
		{
			yield return null;
			charSlot1Obj = GameObject.FindGameObjectWithTag("LobbyChar1");
		}
		_listCharSlot[0] = charSlot1Obj.GetComponent<LobbyChar>();

		GameObject charSlot2Obj = GameObject.FindGameObjectWithTag("LobbyChar2");
		while (charSlot2Obj == null)
		{
			yield return null;
			charSlot2Obj = GameObject.FindGameObjectWithTag("LobbyChar2");
		}
		_listCharSlot[1] = charSlot2Obj.GetComponent<LobbyChar>();

		GameObject charSlot3Obj = GameObject.FindGameObjectWithTag("LobbyChar3");
		while (charSlot3Obj == null)
		{
			yield return null;
			charSlot3Obj = GameObject.FindGameObjectWithTag("LobbyChar3");
		}
		_listCharSlot[2] = charSlot3Obj.GetComponent<LobbyChar>();

		// Exceptions while filling slots are logged and swallowed, leaving any remaining slots
		// unset.
		try
		{
			CharacterSlot charSlot = GameMgr.Inst.UserInfo.ActiveCharacterSlot;
			if (_listCharSlot[0] != null)
			{
				_listCharSlot[0].gameObject.SetActive(true);
				_listCharSlot[0].InitData(0, charSlot.CharProp.CharClass, charSlot.Info.mUseMaskID, charSlot.Data.AssetBundleName, charSlot.Data.DefaultSkinName, false);
			}

			int slotIndex = 1;
			for (int i = 0; i < GameMgr.Inst.UserInfo.CharacterList.Count; ++i)
			{
				charSlot = GameMgr.Inst.UserInfo.CharacterList[i];

				// Skips the active character, so slotIndex counts only the other characters.
				if (charSlot.Info.mCharID == GameMgr.Inst.UserInfo.ActiveCharacterSlot.Info.mCharID)
					continue;

				if (_listCharSlot[slotIndex] != null)
				{
					_listCharSlot[slotIndex].gameObject.SetActive(true);
					_listCharSlot[slotIndex].InitData(slotIndex, charSlot.CharProp.CharClass, charSlot.Info.mUseMaskID, charSlot.Data.AssetBundleName, charSlot.Data.DefaultSkinName, true, onChangeClass);
				}

				++slotIndex;
			}
		}
		catch (Exception ex)
		{
			CrashReportToolWrapper.LogHandledException(ex);
		}
	}

	/// <summary>
	/// Returns at once while a switch is running. Otherwise it records the slot and asks for
	/// confirmation, formatting string 104108 with the chosen character's name.
	/// </summary>
	private void onChangeClass(int selectSlotIndex)
	{
		if (_isChangingCharacter == true)
			return;
		_isChangingCharacter = true;

		_selectedSlotIndex = selectSlotIndex;
		string characterName = Singleton<DataMgr>.Inst.GetStringNameData(GameMgr.Inst.UserInfo.CharacterList[_selectedSlotIndex].Data.StringIndex);

		GameUIMgr.Inst.ShowMessageBox(string.Format(Singleton<DataMgr>.Inst.GetStringNameData(104108), characterName),
			MODAL_TYPE.YESNO, onConfirmChangeClass, false);
	}

	/// <summary>
	/// Saves badge state under the old character, selects the new one on the server with a blocking
	/// call, then loads badges only after ActiveCharacterID changes. A null response is treated as
	/// a disconnect; a nonzero mResult is shown as a server error code. Both release the guard.
	/// </summary>
	private void onConfirmChangeClass(MSGBOX_RESULT result)
	{
		if (result == MSGBOX_RESULT.NO)
		{
			_isChangingCharacter = false;
			return;
		}

		UIBadgeMgr.Inst.Save();

		ResBase res = NetModule.SetSelectCharacter(GameMgr.Inst.UserInfo.CharacterList[_selectedSlotIndex].Info.mCharID);
		if (res == null)
		{
			GameUIMgr.Inst.ShowAlertDisconnectedMsgbox();
			_isChangingCharacter = false;
			return;
		}
		if (res.mResult != 0)
		{
			GameUIMgr.Inst.ShowServerErrorMessageBox(res.mResult);
			_isChangingCharacter = false;
			return;
		}

		GameMgr.Inst.UserInfo.ActiveCharacterID = GameMgr.Inst.UserInfo.CharacterList[_selectedSlotIndex].Info.mCharID;

		UIBadgeMgr.Inst.Load();

		// The switch goes on in onFinishedChangedClass once the per-character data has arrived.
		GameMgr.Inst.UserInfo.RequestDataByCharacter(onFinishedChangedClass);
	}

	/// <summary>
	/// Error 0 means success, -1 a disconnect, and any other value a server code to display. On
	/// success, the guard stays set while processChangeClass runs; if RefreshCityInfo refuses, the
	/// guard is released without a message.
	/// </summary>
	private void onFinishedChangedClass(int error)
	{
		try
		{
			if (error == 0)
			{
				if (!LobbyMgr.Inst.RefreshCityInfo(true))
				{
					_isChangingCharacter = false;
					return;
				}

				StartCoroutine(processChangeClass());
				return;
			}
			else if (error == -1)
			{
				GameUIMgr.Inst.ShowAlertDisconnectedMsgbox();
			}
			else
			{
				GameUIMgr.Inst.ShowServerErrorMessageBox(error);
			}

			_isChangingCharacter = false;

		}
		catch (Exception ex)
		{
			CrashReportToolWrapper.LogHandledException(ex);
		}
	}

	/// <summary>
	/// Starts the change animation on both slots and waits for the selected slot's reported
	/// duration plus half a second (1.2 s gives 1.7 s). It then loads new data into both slots and
	/// plays the end animation.
	/// </summary>
	private IEnumerator processChangeClass()
	{
		_listCharSlot[0].PlayAnimChangeStart();
		float waitTime = _listCharSlot[_selectedSlotIndex].PlayAnimChangeStart();
		yield return new WaitForSeconds(waitTime + 0.5f);

		CharacterSlot charSlot = GameMgr.Inst.UserInfo.ActiveCharacterSlot;
		_listCharSlot[0].InitData(0, charSlot.CharProp.CharClass, charSlot.Info.mUseMaskID, charSlot.Data.AssetBundleName, charSlot.Data.DefaultSkinName, false, null, true);

		CharacterSlot targetCharSlot = GameMgr.Inst.UserInfo.CharacterList[_selectedSlotIndex];
		_listCharSlot[_selectedSlotIndex].InitData(_selectedSlotIndex, targetCharSlot.CharProp.CharClass, targetCharSlot.Info.mUseMaskID, targetCharSlot.Data.AssetBundleName, targetCharSlot.Data.DefaultSkinName, true, onChangeClass, true, callbackFinishChange);

		// Deactivating both slots for one frame and reactivating them runs their disable and
		// enable handlers before the end animation starts.
		_listCharSlot[0].gameObject.SetActive(false);
		_listCharSlot[_selectedSlotIndex].gameObject.SetActive(false);
		yield return null;
		_listCharSlot[0].gameObject.SetActive(true);
		_listCharSlot[_selectedSlotIndex].gameObject.SetActive(true);
		_listCharSlot[0].PlayAnimChangeEnd();
		_listCharSlot[_selectedSlotIndex].PlayAnimChangeEnd();

		yield return null;

		// On the first class selection the tutorial question replaces finishChangeClass; answering
		// yes leaves for the tutorial stage.
		if (PlayerPrefsMgr.Inst.IsFirstSelectClass())
		{
			PlayerPrefsMgr.Inst.WriteFirstSelectClass();
			GameUIMgr.Inst.ShowMessageBox(Singleton<DataMgr>.Inst.GetStringNameData(100034), MODAL_TYPE.YESNO, onConfirmMoveTutorialStage);
		}
		else
		{
			finishChangeClass();
		}
	}

	/// <summary>
	/// If the new character's city theme differs from MyCity, it reloads the lobby with UICity as
	/// the next page and skips the local refresh. Otherwise it refreshes this page and the top-menu
	/// and menu pages by name, checks the tutorial, then releases the guard.
	/// </summary>
	private void finishChangeClass()
	{
		int mySpotID = GameMgr.Inst.UserInfo.GetCurMySpotID();
		THEME loadCityTheme = GameMgr.Inst.UserInfo.GetCityThemeBy(mySpotID);
		if (GameMgr.Inst.UserInfo.MyCity != loadCityTheme)
		{
			_isChangingCharacter = false;
			LobbyInfo.NextLobbyPage = "UICity";
			Loading.Inst.LoadLobby(MYSPACE.Lobby, GameMgr.Inst.UserInfo.GetCurrentCityTheme());
			return;
		}

		onRefreshUI();
		showCharacterInfoUI();
		LobbyMgr.Inst.SendMessageToPage("UICityTopMenu", "onRefreshUI");
		LobbyMgr.Inst.SendMessageToPage("UICityMenu", "onRefreshUI");

		GameUIMgr.Inst.CheckTutorial();

		_isChangingCharacter = false;
	}

	private void onConfirmMoveTutorialStage(MSGBOX_RESULT result)
	{
		// The forced-tutorial flag is saved whether the player answers yes or no.
		GameUIMgr.Inst.SaveForceTutorial();
		if (result == MSGBOX_RESULT.NO)
		{
			finishChangeClass();
		}
		else
		{
			GameUIMgr.Inst.LoadSceneTutorialStage(0);
		}
	}

	/// <summary>
	/// Passed to the selected slot's InitData in processChangeClass as its finish callback; it only
	/// releases the switch guard.
	/// </summary>
	private void callbackFinishChange()
	{
		_isChangingCharacter = false;
	}

	private void onUpdateActiveChar(int maskID)
	{
	}


	/// <summary>
	/// Returns at once if the list was never created; otherwise it recycles each non-null
	/// indicator's object and empties the list.
	/// </summary>
	private void destroyQuestIndicator()
	{
		if (_listQuestIndicator == null)
			return;

		for (int i = 0; i < _listQuestIndicator.Count; ++i)
		{
			if (_listQuestIndicator[i] != null)
				_listQuestIndicator[i].gameObject.Recycle();
		}
		_listQuestIndicator.Clear();
	}

	/// <summary>
	/// Replaces all quest indicators. The server is asked only when mSearchQuestCnt is positive,
	/// and expired quests are dropped. A failed response simply leaves no indicators.
	/// </summary>
	private void onRefreshAcceptableQuestList()
	{
		Debug.Log("##[info] UICity - onRefreshAcceptableQuestList");

		destroyQuestIndicator();
		try
		{
			GameMgr.Inst.UserInfo.UpdateMyQuestList();

			List<QuestInfo_Client> listQuestInfo_Client = new List<QuestInfo_Client>();
			if (LobbyInfo.General_CityInfo.mSearchQuestCnt > 0)
			{
				Res_Quest_GetListSearchMap res = NetModule.Quest_GetListSearchMap();
				if (res != null && res.mResult == 0)
				{
					for (int i = 0; i < res.mlistQuest.Count; ++i)
					{
						if (res.mlistQuest[i].mRemainTime <= 0)
							continue;
						QuestInfo_Client questInfo_Client = new QuestInfo_Client();
						questInfo_Client.Data = Singleton<DataMgr>.Inst.GetQuestData(res.mlistQuest[i].mQuestID);
						// mRemainTime is scaled by 0.001, so 90000 becomes 90.0, and SaveRealTime
						// records the unscaled time that value counts from.
						questInfo_Client.CloseTime = res.mlistQuest[i].mRemainTime * 0.001f;
						questInfo_Client.SaveRealTime = Time.unscaledTime;
						listQuestInfo_Client.Add(questInfo_Client);
					}
				}
			}

			if (_listQuestIndicator == null)
				_listQuestIndicator = new List<UIQuestIndicator>();


			for (int i = 0; i < listQuestInfo_Client.Count; ++i)
			{
				UIQuestIndicator qi = ResourceMgr.Inst.LoadQuestIndicator(_transform);
				qi.InitInCity(_curCitySpot, listQuestInfo_Client[i]);
				qi.SetReceiver(gameObject);
				// Switching off and on forces the enable handlers to run after InitInCity,
				// whatever state the loaded object arrived in.
				qi.gameObject.SetActive(false);
				qi.gameObject.SetActive(true);

				_listQuestIndicator.Add(qi);
			}

			refreshQIUI();
		}
		catch(Exception ex)
		{
			CrashReportToolWrapper.LogHandledException(ex);
		}
	}

	/// <summary>
	/// The first four indicators go in a row at start.x + line*130 (offsets 0, 130, 260, 390). Each
	/// further one goes at 390 + 30*newLine (420, 450, ...) with sub depth 5, 10, and so on. Layout
	/// stops at the first inactive indicator.
	/// </summary>
	private void refreshQIUI()
	{
		Debug.Log("##[info] UICity - refreshQIUI");

		try
		{
			int dispLineMaxCount = 4;
			float gapX = 130.0f;
			Vector3 pos = _startPosQuestIndicator;
			int line = 0;
			int newLine = 1;				// 한줄이상 넘어가야 2줄로 나눠서 출력하므로 한줄은 사용하지 않는다.

			for (int i = 0; i < _listQuestIndicator.Count; ++i)
			{
				if (_listQuestIndicator[i].gameObject.activeSelf == false)
				{
					break;
				}

				if (line >= dispLineMaxCount)
				{
					pos.x = _startPosQuestIndicator.x + ((gapX * (dispLineMaxCount - 1)) + (30.0f * newLine));
					_listQuestIndicator[i].SetDefaultDepth();
					_listQuestIndicator[i].SetSubDepth(newLine * 5);
					++newLine;
				}
				else
				{
					pos.x = _startPosQuestIndicator.x + (line * gapX);
					_listQuestIndicator[i].SetDefaultDepth();
				}
				_listQuestIndicator[i].transform.localPosition = pos;

				++line;
			}
		}
		catch(Exception ex)
		{
			CrashReportToolWrapper.LogHandledException(ex);
		}
	}

	private void onRefreshMonthlyPackageInfo()
	{
		Debug.Log("##[info] UICity - onRefreshMonthlyPackageInfo");
		StartCoroutine(processRefreshMonthlyPackageInfo());
	}

	/// <summary>
	/// All the work happens before the only yield, so it runs right away inside StartCoroutine. A
	/// mMonthlyRemainTime of -1 skips the server call.
	/// </summary>
	private IEnumerator processRefreshMonthlyPackageInfo()
	{
		try
		{
			if (LobbyInfo.General_CityInfo.mMonthlyRemainTime != -1)
			{
				_res_Shop_GetMonthlyItemInfo = NetModule.Shop_GetMonthlyItemInfo();
				if (_res_Shop_GetMonthlyItemInfo != null && _res_Shop_GetMonthlyItemInfo.mResult == 0)
				{
					// A reward that is ready now opens the popup at once and sets the timer to 0;
					// otherwise the server's wait time becomes the countdown that Update runs.
					if (_res_Shop_GetMonthlyItemInfo.mRemainNextRecvTime == 0
						&& _res_Shop_GetMonthlyItemInfo.mAddRuby > 0)
					{
						_remainNextRecvTimeForMonthlyPackage = 0.0f;
						
						LobbyMgr.Inst.OpenUIPopup("UIPopupShopMonthlyPackage", _res_Shop_GetMonthlyItemInfo);
					}
					else
					{
						_remainNextRecvTimeForMonthlyPackage = _res_Shop_GetMonthlyItemInfo.mRemainNextRecvTime;
					}

					LobbyInfo.MonthlyRemainNextBuyTime = _res_Shop_GetMonthlyItemInfo.mRemainNextBuyTime;
				}
			}
		}
		catch (Exception ex)
		{
			CrashReportToolWrapper.LogHandledException(ex);
		}

		yield return null;
	}

	/// <summary>
	/// Does nothing during a tutorial and, unless forced, while mAttendanceRemainTime is nonzero.
	/// After a successful call it stores the next attend time and chooses a popup from the event's
	/// user type and pattern. New users get the weekly popup only for continuous check-in, normal
	/// users the daily popup only for check-in, and dormant users either one.
	/// </summary>
	private void onRefreshEventAttendanceInfo(bool force)
	{
		if (GameUIMgr.Inst.IsTutorialing() == true)
			return;

		try
		{
			if (force == false
				&& LobbyInfo.General_CityInfo.mAttendanceRemainTime != 0)
				return;

			_res_Event_GetAttendanceInfo = NetModule.Event_GetAttendanceInfo();
			if (_res_Event_GetAttendanceInfo != null && _res_Event_GetAttendanceInfo.mResult == 0)
			{
				LobbyInfo.General_CityInfo.mAttendanceRemainTime = _res_Event_GetAttendanceInfo.mNextAttendTime;

				EventData curEvenetData = Singleton<DataMgr>.Inst.GetEventData(_res_Event_GetAttendanceInfo.mNextAttendanceID);
				if (curEvenetData != null)
				{
					switch (curEvenetData.UserType)
					{
						case USERTYPE.NEWIE:
							if (curEvenetData.EventPattern == EVENTPATTERN.CONTINUOUSCHECKIN)
							{
								LobbyMgr.Inst.OpenUIPopup("UIPopupEventAttendWeekly", _res_Event_GetAttendanceInfo, curEvenetData.UserType);
							}
							break;
						case USERTYPE.NORMAL:
							if (curEvenetData.EventPattern == EVENTPATTERN.CHECKIN)
							{
								LobbyMgr.Inst.OpenUIPopup("UIPopupEventAttend");
							}
							break;
						case USERTYPE.DORMANT:
							if (curEvenetData.EventPattern == EVENTPATTERN.CONTINUOUSCHECKIN)
							{
								LobbyMgr.Inst.OpenUIPopup("UIPopupEventAttendWeekly", _res_Event_GetAttendanceInfo, curEvenetData.UserType);
							}
							else if (curEvenetData.EventPattern == EVENTPATTERN.CHECKIN)
							{
								LobbyMgr.Inst.OpenUIPopup("UIPopupEventAttendReturn");
							}
							break;
					}
				}
			}
		}
		catch (Exception ex)
		{
			CrashReportToolWrapper.LogHandledException(ex);
		}
	}

	/// <summary>
	/// Order: quest indicators, field-map badge, monthly package check, then a request by name for
	/// the city menu to check open content.
	/// </summary>
	private void onRefreshUI()
	{
		Debug.Log("##[info] UICity - onRefreshUI");

		onRefreshAcceptableQuestList();

		LobbyMgr.Inst.ShowBadgeFieldMap();

		onRefreshMonthlyPackageInfo();

		LobbyMgr.Inst.SendMessageToPage("UICityMenu", "checkOpenContent");
	}

	/// <summary>
	/// Opens the monthly popup once, in the frame the countdown crosses zero, because the value is
	/// then no longer positive.
	/// </summary>
	void Update()
	{
		if (_remainNextRecvTimeForMonthlyPackage > 0.0f)
		{
			_remainNextRecvTimeForMonthlyPackage -= RealTime.deltaTime;
			if (_remainNextRecvTimeForMonthlyPackage <= 0.0f)
			{
				LobbyMgr.Inst.OpenUIPopup("UIPopupShopMonthlyPackage", _res_Shop_GetMonthlyItemInfo);
			}
		}
	}

	/// <summary>
	/// Sets a new countdown from the value given when the monthly popup closes.
	/// </summary>
	private void onCloseMonthlyPackageUI(float nextRecvTime)
	{
		_remainNextRecvTimeForMonthlyPackage = nextRecvTime;
	}

	/// <summary>
	/// Called by the experience event and by showCharacterInfoUI; returns early when no base info
	/// is loaded yet.
	/// </summary>
	private void OnExp()
	{
		if (GameMgr.Inst.UserInfo.BaseInfo == null)
			return;

		_lblLevel.text = GameUIMgr.Inst.GetStringUserInfoByLevel(string.Empty, GameMgr.Inst.UserInfo.GetLevel().ToString(), string.Empty);

		int maxExp = Singleton<DataMgr>.Inst.GetExpDataPureMaxExp(GameMgr.Inst.UserInfo.GetExp());
		int exp = Singleton<DataMgr>.Inst.GetExpDataPureExp(GameMgr.Inst.UserInfo.GetExp());
		// Fills the bar with the experience inside the current level: 250 of 1000 gives 0.25 and
		// the text "25.00%".
		_prbExp.value = (float)exp / (float)maxExp;
		_lblExp.text = (_prbExp.value * 100).ToString("F2") + "%";
	}

	/// <summary>
	/// Draws level and experience first, then class portrait, VIP, nickname and frame, and finally
	/// applies equipped items to the character properties.
	/// </summary>
	private void showCharacterInfoUI()
	{
		try
		{
			OnExp();

			GameUIMgr.Inst.SetImageByCharacterClass(ref _sprCharacter, GameMgr.Inst.UserInfo.ActiveCharacterClass);

			_lblVIP.text = GameMgr.Inst.UserInfo.CurVIPString;
			_sprVIP.spriteName = GameMgr.Inst.UserInfo.CurVIPImage;
			_sprVIPNum.spriteName = GameMgr.Inst.UserInfo.CurVIPNumImage;

			_lblNickName.text = GameMgr.Inst.UserInfo.BaseInfo.mName;

			onRefreshFrameInfo();

			ItemMgr.ApplyEquippedItemsToCharProp();
		}
		catch(Exception ex)
		{
			CrashReportToolWrapper.LogHandledException(ex);
		}
	}

	private void onRefreshFrameInfo()
	{
		GameUIMgr.SetFrameAndFace(GameMgr.Inst.UserInfo.ActiveCharacterSlot.Info.mBadgeID, ref _sprFrame);
	}

	public void OnClick_OpenOption()
	{
		// Opens the settings popup only when it does not exist yet or is closed, so repeated
		// clicks do not open it twice.
		BasePopup popup = LobbyMgr.Inst.GetUIPopupBy("UIPopupSet");
		if(popup == null || popup.IsClosed)
		{
			LobbyMgr.Inst.OpenUIPopup("UIPopupSet");
		}
	}

	public void OnClick_ChangeFrame()
	{
		LobbyMgr.Inst.OpenUIPopup("UIPopupChangeFrame");
	}

	public void OnClick_VIPLevel()
	{
		LobbyMgr.Inst.OpenUIPopup("UIPopupVIPLevel");
	}
}
