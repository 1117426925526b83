/*
 * Runs the city field-map screen. On scene entry it reads the player's current spot, instantiates
 * the matching map prefab and steps through a fixed chain of startup popups, waiting on each one
 * before the next. OpenMap swaps the map prefab and recomputes _currentLevel. onRefreshUI reads
 * the new map's first spot to decide which next/previous buttons are shown. The startup coroutine
 * waits on five boolean flags that only the onConfirm methods set, so a step ends only when its
 * confirm method runs. GotoNextMap and GotoPrevMap find neighbouring maps by shifting spot indices
 * by multiples of 1000000.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using masquerade_netmodule;


public class UIFieldMapMenu : BasePage 
{
	// Inspector에 등록
	[SerializeField]		private UILabel 			_cityName;
	
	[SerializeField]		private NSUIBadgeButton		_btnWorldMap;
	[SerializeField]		private NSUIBadgeButton 	_btnShop;
	[SerializeField]		private NSUIBadgeButton 	_btnInve;
	[SerializeField]		private NSUIBadgeButton 	_btnSkill;
	[SerializeField]		private NSUIBadgeButton 	_btnMask;
	
	[SerializeField]		private UIStarPointReward 	_uiStarPointReward;

	[SerializeField]		private UIPanel[]			_paneles;
	
	[SerializeField]		private GameObject			_nextMapButton;
	[SerializeField]		private GameObject			_prevMapButton;

	[SerializeField]		private UIAreaLevel			_uiMapLevel;
	[SerializeField]		private UIChatNotice		_uiChatNotice;
	[SerializeField]		private NSLabel				_lbFreeGacha;
	[SerializeField]		private GameObject			_goBackbtn_HighLightEffect;
	/// <summary>
	/// Spread trigger that is currently open; offSpreadTrigger closes it and drops the reference
	/// before a menu popup opens.
	/// </summary>
	private NSUISpreadTrigger	_curActivatedTrigger = null;	// Bag 펼침 버튼

	private GameObject			_currentMapObjcct;
	private UIMap				_currentUIMap;
	private SpotData			_currentSpotData;
	private SpotData			_currentMapFirstSpotData;
	/// <summary>
	/// Last decimal digit of the spot index, set in OpenMap and used as the level for the
	/// navigation rules and the level display; for example, an index ending in 2 gives level 2.
	/// </summary>
	private byte				_currentLevel;		


	//시작 시 UI진행	==========================================
	private bool			_isEndQuestClear		= false,
							_isEndInspect			= false,
							_isEndAutoEquip			= false,
							_isEndOpenArea			= false,
							_isEndPopupShopBeginner	= false;
	//시작 시 UI진행	==========================================

	//page ==========================================	
	protected override void	OnEnterScene()					
	{	
		UnityEngine.Debug.Log("##[info] UIFieldMapMenu - OnEnterScene");
		// update music
		ImmortalMonoBehaviourSingleton<AudioMgr>.Inst.BGMPlay(BGM_TYPE.City);	 
	
		// 업적(퀘스트)리스트 요청
		if(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.RequestQuestListWithErrorMessageBox() == false)		return;
		_currentSpotData = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetCurrSpot().Data;

		// OpenMap has to run before processEnterScene, because the coroutine reads _currentUIMap
		// for the new-area effect and for the level display.
		OpenMap(_currentSpotData);
		_currentLevel = (byte)(_currentSpotData.Index % 10);

		 //최초 진입 시, 갱신
		onRefreshUI();

		// The coroutine runs across frames, so the lines below run before any startup popup has
		// been confirmed.
		StartCoroutine(processEnterScene());

		// All UI Scene Loaded
		MonoBehaviourSingleton<LobbyMgr>.Inst.OnFinishedInitScenes();
		UnityEngine.Debug.Log("##[info] UIFieldMapMenu - OnEnterScene - finished !!!");

		_uiChatNotice.Init();
	}
	private IEnumerator processEnterScene()
	{
		SetFreeGacha();
		_currentSpotData = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetCurrSpot().Data;		

		//시작 시 UI진행	==========================================
		_isEndQuestClear = false;
		_isEndInspect = false;
		_isEndAutoEquip = false;
		_isEndOpenArea = false;
		_isEndPopupShopBeginner = false;

		//1 시작 시 퀘스트 완료여부
		onConfirmQuestClear();
		while(!_isEndQuestClear)			yield return null;
		
		//2 시작 시 실패해서 구입
		if(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.IsShowInspectByStageFailed == true)
		{
			MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupInspect");
			// The GameMgr flag is cleared right after opening, so a later entry does not reopen
			// the inspect popup unless the flag is set again.
			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.IsShowInspectByStageFailed = false;

			while(!_isEndInspect)			yield return null;
		}

		//3 첫 구매 제안
		if(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.ShowShopBeginnerPopUp == true && ImmortalMonoBehaviourSingleton<GameMgr>.Inst.IsRepeatBattle == false)
		{
			// This step is skipped during repeat battles, and in that case the flag stays set, so
			// the offer can still appear on a later entry.
			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.ShowShopBeginnerPopUp = false;
			MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupShopBeginner");
			
			while(!_isEndPopupShopBeginner)			yield return null;			
		}

		//4 시작 시 강화자동장착
		ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.CheckAutoEquipPopup();
		while(!_isEndAutoEquip)				yield return null;

		//5 새로운 스팟 level 개방
		if(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.ShowNewAreaEffect == true)
		{
			// With the new-area effect, the coroutine waits for the map's NewAreaOpen sequence and
			// passes onConfirmOpenArea as the callback that ends this step; without the effect,
			// the step is confirmed at once.
			yield return StartCoroutine(_currentUIMap.NewAreaOpen(2.0f, new DefaultDelegate(onConfirmOpenArea)));
		}
		else
		{
			onConfirmOpenArea();
		}
		// The level display is set up before the wait below, using the level and theme of the map
		// opened at scene entry.
		_uiMapLevel.SetUp(_currentSpotData.ContinentType, _currentLevel, _currentUIMap.Theme);
		while(!_isEndOpenArea)				yield return null;

		// The mission check runs only after every startup step has finished.
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetMission_CheckComplete(MYSPACE.FieldMap);

		//5 리뷰 PopUp
		if(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.ShowReivewPopUp == true)
		{
			// ShowReivew clears the GameMgr flag, so the review popup appears only once until that
			// flag is set again.
			ShowReivew();
		}

	}	

	/// <summary>
	/// The label's parent object is what gets shown or hidden. It is shown only when one fixed spot
	/// is cleared and the server lists one fixed gacha item with no remaining free time.
	/// </summary>
	public void SetFreeGacha()
	{
		if(_lbFreeGacha == null) return;

		//무료 뽑기가 열리면
		if(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetSpotClearStateByIndex(1301030000))
		{
			var outResult = NetModule.Shop_GetGachaItemInfo();
			// A null result is treated as a lost connection: the alert is shown and the label
			// keeps its current visibility.
			if(outResult == null) 
			{
				ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
				return;
			}

			if(outResult.mResult != ERROR.SUCCESS) 
			{	
				ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(outResult.mResult);
				_lbFreeGacha.transform.parent.gameObject.SetActive(false);
				return;
			}

			var freeGachaList = outResult.mGachaList.Find(gachaitem => gachaitem.mGachaItemID == 30000002);
			// If that item is missing from the list, nothing changes and the label keeps its
			// previous visibility.
			if(freeGachaList != null)
			{	
				//무료 시간이 있다면
				if(freeGachaList.mRemainFreeTime > 0.0f) 
				{
					_lbFreeGacha.transform.parent.gameObject.SetActive(false);	
				}
				else
				{
					_lbFreeGacha.transform.parent.gameObject.SetActive(true);	
					_lbFreeGacha.@text = Singleton<DataMgr>.Inst.GetStringNameData(105062);
				}
			}
		}
		//무료 뽑기가 닫혀있으면
		else
		{	//무료 문구를 제거해준다.
			_lbFreeGacha.transform.parent.gameObject.SetActive(false);	
		}
	}

	//스팟(Foots), 업적(퀘스트) 갱신
	public void onRefreshUI()
	{
		try
		{
			// There is nothing to refresh until OpenMap has created a map.
			if(_currentUIMap == null)	return;
			
			_currentMapFirstSpotData = null;
			_currentMapFirstSpotData = _currentUIMap.GetSpotMgr().GetFirstSpotData();

			// Without a first spot the neighbour indices cannot be computed, so both navigation
			// buttons are hidden and the rest of the refresh is skipped.
			if(_currentMapFirstSpotData == null)
			{
				UnityEngine.Debug.Log("CurrentMapFirstSpotData is Null");
				_nextMapButton.SetActive(false);
				_prevMapButton.SetActive(false);
				return;
			}

			// Neighbours are found by shifting the first spot's index by 1000000; for example,
			// 3020001 gives 4020001 on the right and 2020001 on the left.
			int enIndex = _currentMapFirstSpotData.Index + 1000000;
			int leftIndex  = _currentMapFirstSpotData.Index - 1000000;
			
			_currentUIMap.refreshUI();

			//스타 보상 갱신
			_uiStarPointReward.Init();

			//New 표시 갱신
			onRefreshNewBadge();

			//귀환석 하이라이트
			_goBackbtn_HighLightEffect.SetActive(Singleton<UIBadgeMgr>.Inst.CheckNewOpenContentID(FORMULA.Max));

			//Main DownAndHard 처리된거 빼고 버튼 활성화
			_nextMapButton.SetActive(Singleton<DataMgr>.Inst.GetSpotData(enIndex) == null 
									|| _currentMapFirstSpotData.StageNo1 == (int)Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.ENDZONENO)
										? false : true);
			_prevMapButton.SetActive(Singleton<DataMgr>.Inst.GetSpotData(leftIndex) == null ? false : true);

			//다음 맵 버튼 활성화
			if(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetFirstSpotStateByTheme(THEME.EASTERNLERAD, (byte)(_currentLevel+1)) == true)
			{
				_nextMapButton.SetActive(true);
			}
			//이전 맵버튼 활성화
			if(Singleton<DataMgr>.Inst.GetSpotData(leftIndex) == null 
				&& _currentMapFirstSpotData.StageNo1 == 1 && _currentLevel > 0)
			{
				_prevMapButton.SetActive(true);
			}		
		}
		catch(Exception e)
		{
			// Any exception is logged to the crash reporter and swallowed, so the buttons stay in
			// whatever state they had reached.
			CrashReportToolWrapper.LogHandledException(e);
		}
	}	
	
	// 하부 펼침 버튼을 끈다.
	private	void	offSpreadTrigger()	
	{
		if(null == _curActivatedTrigger)	return;
		
		_curActivatedTrigger.Go(false);
		_curActivatedTrigger	= null;	
	}
	public void	OnClickWorldMap()							
	{ 
		offSpreadTrigger(); 	
		MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupWorldMap");
	}
	public void OnClickShop() 
	{   
		offSpreadTrigger();	  		
		MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupShop");
	}
	public void OnClickInventory() 
	{
		offSpreadTrigger(); 
		MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupInventory");
	}
	public void OnClickSkill()
	{
		MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupSkill");
		// Opening the skill popup also hides the skill button's new badge.
		_btnSkill.ShowBadegeNew(false);
	}

	public void OnClickMask()  				  
	{ 
		MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupMask");	
	}
	
	private void	onRefreshNewBadge()
	{
		_btnInve.SetBadgeCount(	Singleton<UIBadgeMgr>.Inst.GetNewItemCount());		    
		_btnMask.SetBadgeCount(	Singleton<UIBadgeMgr>.Inst.GetNewMaskCount());
	_btnSkill.SetBadgeCount( Singleton<UIBadgeMgr>.Inst.GetNewSkilllCount());
	}
	
	//==========================================

	//UIFieldMapMenu Depth 변경 처리 
	private void	ChangeDepth(int depth = 150)
	{
		// The loop stops at the first null panel, so the panels after it keep their depth; each
		// assigned panel gets the depth returned by LobbyMgr.
		for(int i = 0; i < _paneles.Length; i++)
		{
			if(_paneles[i] == null)	return;
			_paneles[i].depth	= MonoBehaviourSingleton<LobbyMgr>.Inst.GetDepthByPageCityTopMenu();
		}	
	}

	//===========================================================================
	//시작 시 UI진행
	//===========================================================================
	//1 시작 시 퀘스트 완료여부
	private void	onConfirmQuestClear()
	{
		// Opens a popup for the first incomplete quest with a positive index and returns without
		// ending step 1. Only when no quest qualifies does it update the quest list, check
		// tutorials and set the flag.
		List<QuestInfo_Client> questInfos = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetQuestListInComplete();
		
		for(int i = 0; i< questInfos.Count; i++)
		{	
			if(questInfos[i].Data.Index <= 0)				continue;
			MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupQuestClear", questInfos[i].Data.Index);
			return;
		}	
		
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.UpdateMyQuestList();
		ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.CheckTutorial();
		_isEndQuestClear		= true;
	}
	//3 첫 구매 제안
	private void	onConfirmPopupShopBeginner()			{ 	_isEndPopupShopBeginner = true;				      					}
	//2 시작 시 실패해서 구입
	private void	onConfirmInspect()						{	_isEndInspect			= true;						      						}
	//4 시작 시 강화자동장착
	private void	onConfirmAutoEquip()					{ 	_isEndAutoEquip			= true;						      						}

	//5 새로운 스팟 level 개방
	private void	onConfirmOpenArea()						{	_isEndOpenArea			= true;						      						}
	//===========================================================================
	
	private bool OpenMap(SpotData currentSpot)
	{
		try
		{
			// The previous map instance is destroyed and both references cleared before loading,
			// so a failed load leaves no old map behind.
			UnityEngine.Object.Destroy(_currentMapObjcct);
			_currentMapObjcct = null;
			_currentUIMap = null;
			
			// The prefab path ends with the spot's Theme, so each theme loads its own map prefab.
			string mapPath = "UI/Lobby/Popup/UImap" + currentSpot.Theme;
			_currentMapObjcct = UnityEngine.Object.Instantiate( AssetBundleMgr.LoadAssetUI<GameObject>(mapPath, ".prefab") ) as GameObject;
			// The map is parented under this page with unit local scale, so it is laid out in the
			// page's space.
			_currentMapObjcct.transform.parent	= gameObject.transform;
			_currentMapObjcct.transform.localScale = new Vector3(1f, 1f, 1f);

			_currentUIMap = _currentMapObjcct.GetComponent<UIMap>();
			_currentUIMap.Init(currentSpot);
			// The level is taken from the index's last digit before onRefreshUI runs, because the
			// button rules there depend on it.
			_currentLevel = (byte)(currentSpot.Index % 10);
			onRefreshUI();
		}	
		catch(Exception e)
		{
			CrashReportToolWrapper.LogHandledException(e);
			// Returning false makes the navigation methods skip their refresh and their
			// level-display update.
			return false;
		}
		return true;
	}
	
	#region Navi Button Event
	public void GotoNextMap()
	{
		// The default target is the map one step to the right, at index + 1000000.
		SpotData nextSpotData = Singleton<DataMgr>.Inst.GetSpotData(_currentMapFirstSpotData.Index + 1000000);
		
		//다음 level 텔포 처리
		if(_currentMapFirstSpotData.StageNo1 == (int)Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.ENDZONENO)
			&&	ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetFirstSpotStateByTheme(THEME.EASTERNLERAD, (byte)(_currentLevel+1)) == true 
				&& _currentLevel < 2)
		{
			// At the end zone, when the next level is reached and the current level is below 2,
			// this jumps to the first map of the next level. With ENDZONENO 5 and a first index of
			// 5010000: 5010000 - 4000000 + 1 = 1010001, whose last digit gives level 1.
			int index = (_currentMapFirstSpotData.Index - ((int)Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.ENDZONENO) - 1) * 1000000) + 1;
			nextSpotData = Singleton<DataMgr>.Inst.GetSpotData(index);
		}
	
		if(nextSpotData == null) 		return;
		
		if(OpenMap(nextSpotData) == true) 
		{	
			onRefreshUI();
			_uiMapLevel.SetUp(_currentSpotData.ContinentType, _currentLevel, _currentUIMap.Theme);
		}
	}

	public void GotoPrevMap()
	{
		// The default target is one map to the left.
		SpotData prevSpotData = Singleton<DataMgr>.Inst.GetSpotData(_currentMapFirstSpotData.Index - 1000000);
		if(_currentMapFirstSpotData.StageNo1 == 1 && _currentLevel > 0)
		{
			// At stage 1 of a level above 0, this inverts the jump in GotoNextMap and goes to the
			// last map of the lower level. With ENDZONENO 5: 1010001 + 4000000 - 1 = 5010000.
			int index = (_currentMapFirstSpotData.Index + ((int)Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.ENDZONENO) - 1) * 1000000) - 1;
			prevSpotData = Singleton<DataMgr>.Inst.GetSpotData(index);
		}

		if(prevSpotData == null) 		return;
	
		if(OpenMap(prevSpotData) == true) 
		{	
			onRefreshUI();
			_uiMapLevel.SetUp(_currentSpotData.ContinentType, _currentLevel, _currentUIMap.Theme);
		}
	}	
	#endregion Navi Button Event

	#region ShowReivew
	private void ShowReivew()
	{
		ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowReview();
		// Tells the server the review prompt was shown and clears the GameMgr flag, so the next
		// scene entry does not repeat it.
		NetModule.General_SetStarWatch();
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.ShowReivewPopUp = false;	//체크 초기화
	}
	#endregion ShowReivew
	
	public override bool OnKey_Back()
	{
		// The back key opens the adventure popup, asks it to refresh and returns true to mark the
		// key as handled.
		MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupAdventure");
		MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPopup("UIPopupAdventure", "onRefreshUI");
		return true;
	}

	private void	onBackbtn_HighLightEffect()
	{	
		// Removes the badge-manager entry that onRefreshUI reads to show this highlight, then
		// hides the highlight.
		Singleton<UIBadgeMgr>.Inst.RemoveOpenContent(FORMULA.Max);
		_goBackbtn_HighLightEffect.SetActive(false);
	}

	public	void	OnRefreshChatNotice(masquerade_netmodule.ChatInfo chatInfo)
	{
		_uiChatNotice.OnRefreshChatNotice(chatInfo);
	}
}
