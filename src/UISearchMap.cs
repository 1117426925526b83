/*
 * Runs a popup where the player sends friends, or their own non-active characters, out to search
 * map areas, then confirms finished searches and walks through the rewards one at a time. Init
 * loads the open areas, the area status and the hunter list from NetModule, in that order.
 * Dispatching moves a hunter from _listHunters to _listHuntersBySearching and rebuilds the boards.
 * Confirming moves the hunter back with a rest time and fills the _listSearchResult queue that
 * ShowRewardPanel drains. The selected area board and the selected hunter indices are shared
 * state, and both are cleared by CancelUserSelect after every list change.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using masquerade_netmodule;
using DataTable;

public class UISearchMap : BasePopup
{
	/////////////////////////////////////////////////////////////////////////////////////////////////
	// member variable
	[SerializeField] UIDraggableRecyclePanel	_dragPanelFriends = null;
	[SerializeField] List<UISearchMapAreaBoard>	_areaBoards;
	[SerializeField] UILabel	_lblGuide = null;
	[SerializeField] UILabel	_lblFriendsCount = null;
	[SerializeField] GameObject	_goBtnBlockSendSearch = null;
	[SerializeField] GameObject _goBtnBlockAllComfirm = null;

	Res_SearchMap_ViewStatus			  _searchMapViewStatus = null;
	/// <summary>
	/// Map ids the server reports as searchable; showSearchAreaBoard reads it to decide whether a
	/// board with no dispatch is opened or locked.
	/// </summary>
	List<int>							 _listOpenArea;
	/// <summary>
	/// Hunters not currently out searching, kept sorted by sortFriendList; it is the data source
	/// for the recycle panel, so panel indices are indices into this list.
	/// </summary>
	List<HunterDetailInfo>				_listHunters;
	List<HunterDetailInfo>				_listHuntersBySearching;
	/// <summary>
	/// Positions in _listHunters, not user ids; they go stale after any sort or removal, which is
	/// why CancelUserSelect clears them after each change.
	/// </summary>
	List<int>					  		 _listSelectedHunters;
	int					   				_countCanHunting;
	/// <summary>
	/// Cap on how many hunters can be selected at once; Init sets it to 1, so picking a second
	/// hunter replaces the first.
	/// </summary>
	int				   					_countOfHunters;
	/// <summary>
	/// Guards RefreshSearchAreaViewStatus against being entered again while its request is running.
	/// </summary>
	bool				   				_isSearchMap_ViewStatus = false;
	/// <summary>
	/// Guards both send handlers against a second click while a dispatch is being built or sent;
	/// each exit path of those handlers clears it again.
	/// </summary>
	bool				   				_isOnClick_SendHunting = false;

	// Reward	
	List<SearchMap_Dispatch_Result>		_listDispatchResult;
	[SerializeField] GameObject	_goRewardPanel	= null;
	[SerializeField] GameObject	_goBtnOneCount	= null;
	[SerializeField] GameObject	_goBtnTwoCount	= null;
	[SerializeField] UILabel	_lblBtnOpenPopup	= null;
	[SerializeField] UILabel	_lblContentsDetailInfo = null;
	[SerializeField] GameObject	_goRewardCorpsBattle = null;
	[SerializeField] GameObject	_goRewardContent = null;
	[SerializeField] UISprite	_sprRewardContent = null;
	[SerializeField] UISprite	_sprRewardBG	= null;
	[SerializeField] GameObject	_goRewardMine = null;
	[SerializeField] UISprite	_sprRewardMine = null;
	[SerializeField] GameObject	_goRewardItem = null;
	UIGameItemSimpleIconInfo		_rewardItem = null;
	
	[SerializeField] GameObject  _goAllReward = null;

	/// <summary>
	/// Queue of search results still to show; ShowRewardPanel takes the head each time it is
	/// called.
	/// </summary>
	List<SearchMap_Result>		_listSearchResult = null;
	/// <summary>
	/// Popup to open from the reward panel's second button; set by the reward type last shown.
	/// </summary>
	string						_popupClassName = string.Empty;
	int							_questID = 0;
	bool						_isCorpsBattle = false;


	/// <summary>
	/// Board chosen by PossibleUserSelect; selectListItem ignores hunter clicks while it is null.
	/// </summary>
	UISearchMapAreaBoard			_selectAreaBoard;
	/////////////////////////////////////////////////////////////////////////////////////////////////
	// function

	void OnDestroy()
	{
		_lblGuide = null;
		_lblFriendsCount = null;
		_dragPanelFriends = null;
		_searchMapViewStatus = null;

		if(_listHunters != null)
			for(int i=0; i<_listHunters.Count; i++)
				_listHunters[i] = null;
		_listHunters = null;

		if(_listHuntersBySearching != null)
			for(int i=0; i<_listHuntersBySearching.Count; i++)
				_listHuntersBySearching[i] = null;
		_listHuntersBySearching = null;

		_listSelectedHunters = null;

		_goRewardItem = null;
		_rewardItem = null;
	}

	/// <summary>
	/// Each failure shows a disconnect or server-error box and returns false. _listOpenArea must be
	/// set before RefreshSearchAreaViewStatus because showSearchAreaBoard reads it.
	/// refreshHunterList must run before CancelUserSelect, which needs _listHunters and an
	/// initialised drag panel.
	/// </summary>
	public override bool Init(params object[] paramList )
	{
		base.Init (paramList);

		try
		{
			Res_SearchMap_GetListEnableMap res = NetModule.SearchMap_GetListEnableMap ();
			if (res == null) {
				ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox ();
				return false;
			}

			if (res.mResult != ERROR.SUCCESS) {
				ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox (res.mResult);
				return false;
			}

			_listOpenArea = res.mlistSearchableMap;

			if(RefreshSearchAreaViewStatus() == false)
				return false;

			_countOfHunters = 1;

			if(_listSelectedHunters == null)
				_listSelectedHunters = new List<int>();
			_listSelectedHunters.Clear ();

			if(refreshHunterList () == false)
				return false;

			CancelUserSelect ();

			// Fills the guide text from string 112049, with the send friendship point formula
			// value cut to an int.
			_lblGuide.text = string.Format (Singleton<DataMgr>.Inst.GetStringNameData(112049), (int)Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.SEARCH_SEND_FRIENDSHIPPOINT));

			_goRewardPanel.SetActive(false);

			// Drops results left over from an earlier opening so the reward queue starts empty.
			if(_listSearchResult != null)
				_listSearchResult.Clear();

			return true;
		}
		catch(Exception ex)
		{
			CrashReportToolWrapper.LogHandledException(ex);
			return false;
		}
	}
	
	/// <summary>
	/// Tells the city page, its top menu and the search popup to refresh before closing, then runs
	/// the auto-equip check after the base close.
	/// </summary>
	public override void OnClick_Exit ()
	{
		MonoBehaviourSingleton<LobbyMgr>.Inst.RefreshCityInfo();
		MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPage("UICity", "onRefreshUI", null);
		MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPage("UICityTopMenu", "onRefreshUI", null);
		MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPopup("UIPopupSearch", "onRefreshUI", null);

		_searchMapViewStatus		= null;
		_listHunters				= null;
		_listHuntersBySearching		= null;
		_listSelectedHunters		= null;

		base.OnClick_Exit ();

		ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.CheckAutoEquipPopup();
	}


	/// <summary>
	/// Returns false without a request when a refresh is already in progress. The flag is cleared
	/// right after the call returns, before the result is checked, so a failed response does not
	/// leave it set.
	/// </summary>
	public bool RefreshSearchAreaViewStatus()
	{
		if(_isSearchMap_ViewStatus == true)
			return false;
		_isSearchMap_ViewStatus = true;

		_searchMapViewStatus = NetModule.SearchMap_ViewStatus ();
		_isSearchMap_ViewStatus = false;
		if (_searchMapViewStatus == null) {
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox ();
			return false;
		}

		if (_searchMapViewStatus.mResult != ERROR.SUCCESS) {
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox (_searchMapViewStatus.mResult);
			return false;
		}

		showSearchAreaBoard ();
		
		return true;
	}
	
	/// <summary>
	/// Sets up every board from the cached view status. A board with a dispatch entry shows that
	/// dispatch. A board with no entry opens empty only if its map id is in _listOpenArea, and is
	/// locked otherwise.
	/// </summary>
	bool showSearchAreaBoard()
	{
		bool isAllComplete = true;
		for(int i=0; i<_areaBoards.Count; i++)
		{
			// A board whose theme has no search data is only locked; its Index cannot be read.
			if(_areaBoards[i].GetSearchData() == null)
			{
				_areaBoards[i].Lock();
				continue;
			}

			SearchMap_Dispatch_Result dispatch = _searchMapViewStatus.mListSearchMapResult.Find (data => data.mSearchMapID == _areaBoards[i].GetSearchData().Index);
			if(dispatch != null)
			{
				_areaBoards[i].Init(this, dispatch);
				// isAllComplete stays true only when no board is COMPLETE, so the all-confirm
				// blocker below is shown exactly when nothing can be confirmed.
				if(_areaBoards[i].GetSearchStatus() == UISearchMapAreaBoard.STATUS_TYPE.COMPLETE)
					isAllComplete = false;
			}
			else
			{
				int openArea = _listOpenArea.Find (data => data == _areaBoards[i].GetSearchData().Index);
				if(openArea == _areaBoards[i].GetSearchData().Index)
					_areaBoards[i].Init(this, null);
				else
					_areaBoards[i].Lock();
			}
		}

		_goBtnBlockAllComfirm.SetActive(isAllComplete);
		
		return true;
	}

	/// <summary>
	/// Sends the one selected hunter to the board in SELECT status. It refuses when no board is
	/// selected, no hunter is selected, or that hunter's status is not 0.
	/// </summary>
	public void OnClick_SendSearch()
	{
		if(_isOnClick_SendHunting)
			return;
		_isOnClick_SendHunting = true;
		
		UISearchMapAreaBoard searchMapBoard = _areaBoards.Find(data => data.GetSearchStatus() == UISearchMapAreaBoard.STATUS_TYPE.SELECT);
		if(searchMapBoard == null)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox(112035);
			_isOnClick_SendHunting = false;
			return;
		}
			
		if(_listSelectedHunters.Count <= 0)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox(112035);
			_isOnClick_SendHunting = false;
			return;
		}

		// check selectHunter status
		if(_listHunters[_listSelectedHunters[0]].UserStatus != 0)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox(112035);
			_isOnClick_SendHunting = false;
			return;
		}
			
		List<SearchMap_Dispatch> listSearchMap = new List<SearchMap_Dispatch>();
		SearchMap_Dispatch dispath = new SearchMap_Dispatch ();
		dispath.mSearchMapID = searchMapBoard.GetSearchData().Index;
		// The selected index is read before RemoveAt, because removal shifts every later hunter
		// down one place.
		dispath.mSearchMapUserIdx = _listHunters[_listSelectedHunters[0]].Info.mUserIdx;
		_listHunters [_listSelectedHunters[0]].UserStatus = 1;
		_listHuntersBySearching.Add (_listHunters [_listSelectedHunters[0]]);
		_listHunters.RemoveAt (_listSelectedHunters [0]);

		listSearchMap.Add (dispath);

		if(listSearchMap.Count <= 0)
		{
			_isOnClick_SendHunting = false;
			return;
		}

		// On failure netModuleSearchDispatch has already cleared the click guard.
		if(netModuleSearchDispatch (listSearchMap) == false)
			return;

		// The sort reorders _listHunters, so CancelUserSelect must follow it to drop indices that
		// now point at other hunters.
		sortFriendList ();
		CancelUserSelect ();
		
		_isOnClick_SendHunting = false;
	}

	/// <summary>
	/// Pairs each board in WAIT or SELECT status, in board order, with the next available hunter
	/// until either runs out. For example, 3 open boards and 2 free hunters give 2 dispatches.
	/// </summary>
	public void OnClick_SendSearchAuto()
	{
		if(_isOnClick_SendHunting)
			return;
		_isOnClick_SendHunting = true;
		
		List<UISearchMapAreaBoard> listBoard = _areaBoards.FindAll(data => (data.GetSearchStatus() == UISearchMapAreaBoard.STATUS_TYPE.WAIT) || (data.GetSearchStatus() == UISearchMapAreaBoard.STATUS_TYPE.SELECT));
		if(listBoard.Count <= 0)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox(Singleton<DataMgr>.Inst.GetStringNameData(112058));
			_isOnClick_SendHunting = false;
			return ;
		}

		// 전투력이 높은 순서
		List<HunterDetailInfo> listHunter = _listHunters.FindAll (data => data.UserStatus == 0);
		if (listHunter.Count <= 0) {
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox(Singleton<DataMgr>.Inst.GetStringNameData(112059));
			_isOnClick_SendHunting = false;
			return ;
		}
		
		List<SearchMap_Dispatch> listSearchMap = new List<SearchMap_Dispatch>();
		for(int i=0; i<listBoard.Count; i++)
		{
			if(listBoard[i] == null)
				continue;

			if(listHunter.Count <= 0)
				break;

			SearchMap_Dispatch dispath = new SearchMap_Dispatch ();
			dispath.mSearchMapID = listBoard[i].GetSearchData().Index;
			dispath.mSearchMapUserIdx = listHunter[0].Info.mUserIdx;

			listSearchMap.Add (dispath);

			// update status _listHunters
			HunterDetailInfo findHunter = _listHunters.Find (data => data.Info.mUserIdx == dispath.mSearchMapUserIdx);
			if(findHunter != null)
				findHunter.UserStatus = 1;
			listHunter.RemoveAt(0);
		}

		// Collects every hunter now marked 1, including ones marked in earlier passes, and moves
		// each from _listHunters to the searching list.
		List<HunterDetailInfo> listSearch = _listHunters.FindAll (data => data.UserStatus == 1);
		for(int i=0; i<listSearch.Count; i++)
		{
			HunterDetailInfo findHunter = _listHunters.Find (data => data.Info.mUserIdx == listSearch[i].Info.mUserIdx);
			_listHuntersBySearching.Add(findHunter);
			_listHunters.Remove(findHunter);
		}

		if(listSearchMap.Count <= 0)
		{
			_isOnClick_SendHunting = false;
			return;
		}

		// Unlike the manual send, a failed auto dispatch closes the whole popup.
		if(netModuleSearchDispatch (listSearchMap) == false)
		{
			MonoBehaviourSingleton<LobbyMgr>.Inst.CloseUIPopup(this);
			return;
		}

		sortFriendList ();
		CancelUserSelect ();
		
		_isOnClick_SendHunting = false;
	}

	/// <summary>
	/// Sends the dispatch list. For each returned result whose index is not in the cached view
	/// status yet, it appends the result, and it registers a search-result push for every returned
	/// entry. It then rebuilds the boards and clears the selection; on failure it clears the click
	/// guard for its callers.
	/// </summary>
	bool netModuleSearchDispatch(List<SearchMap_Dispatch> mSearchMapList)
	{
		Res_SearchMap_Dispatch resBase = NetModule.SearchMap_Dispatch (mSearchMapList);
		if(resBase == null)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox ();
			_isOnClick_SendHunting = false;
			return false;
		}
		if (resBase.mResult != ERROR.SUCCESS) {
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(resBase.mResult);
			_isOnClick_SendHunting = false;
			return false;
		}

		for(int i=0; i<resBase.mListSearchMapResult.Count; i++)
		{
			SearchMap_Dispatch_Result findData = _searchMapViewStatus.mListSearchMapResult.Find(data => data.mSearchMapIdx == resBase.mListSearchMapResult[i].mSearchMapIdx);
			if(findData != null)
			{
				findData = resBase.mListSearchMapResult[i];
			}
			else
			{
				_searchMapViewStatus.mListSearchMapResult.Add (resBase.mListSearchMapResult[i]);
			}

			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.GameSetting.PushRegister (PUSHTYPE.SEARCHRESULT, 
			                                                                       resBase.mListSearchMapResult[i]);
		}

		if(showSearchAreaBoard () == false)
		{
			_isOnClick_SendHunting = false;
			return false;
		}

		CancelUserSelect ();

		return true;
	}


	#region Reward
	/// <summary>
	/// Gathers the dispatch info of every COMPLETE board and confirms them all in one request; it
	/// does nothing when none are complete.
	/// </summary>
	public void OnClick_AllComplete()
	{
		List<SearchMap_Dispatch_Result> listResult = new List<SearchMap_Dispatch_Result> ();
		for(int i=0; i<_areaBoards.Count; i++)
		{
			if(_areaBoards[i].GetSearchStatus() != UISearchMapAreaBoard.STATUS_TYPE.COMPLETE)
				continue;

			listResult.Add(_areaBoards[i].GetDisPatchInfo());
		}

		if(listResult.Count <= 0)
			return;
		
		GetSearchResultByNetModule (listResult);
	}

	/// <summary>
	/// Stops when the inventory cannot take one more item per dispatch. When
	/// CheckFullGoodsByContentAction reports full gold or ruby, this method stops here;
	/// deleCheckFullGoods goes on only if the player answers YES. _listDispatchResult is stored
	/// first so that callback can use it.
	/// </summary>
	public void GetSearchResultByNetModule(List<SearchMap_Dispatch_Result> listDispatch)
	{
		if(listDispatch == null || listDispatch.Count <= 0)
			return;
		
		if(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().CheckInventoryFullByAddCount(listDispatch.Count) == true)
			return;

		_listDispatchResult = listDispatch;
		
		if(GlobalFunction.CheckFullGoodsByContentAction(deleCheckFullGoods, REWARDTYPE.GOLD, REWARDTYPE.RUBY) == true)
			return;
			
		netModuleBySearchResult ();
	}


	void deleCheckFullGoods(MSGBOX_RESULT result)
	{
		if(result == MSGBOX_RESULT.YES)
		{
			netModuleBySearchResult();
		}
		else
		{
			return;
		}
	}

	/// <summary>
	/// Confirms every stored dispatch, then returns the searchers to the available list and starts
	/// the reward queue. Any request failure closes the popup.
	/// </summary>
	void netModuleBySearchResult()
	{
		List<long> listSearchMapIdx = new List<long> ();
		for(int i=0; i<_listDispatchResult.Count; i++)
		{
			listSearchMapIdx.Add(_listDispatchResult[i].mSearchMapIdx);
		}

		Res_SearchMap_ConfirmResult resBase = NetModule.SearchMap_ConfirmResult(listSearchMapIdx);
		if(resBase == null)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox ();
			MonoBehaviourSingleton<LobbyMgr>.Inst.CloseUIPopup(this);
			return;
		}
		if (resBase.mResult != ERROR.SUCCESS) {
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(resBase.mResult);
			MonoBehaviourSingleton<LobbyMgr>.Inst.CloseUIPopup(this);
			return;
		}


		// Gold and ruby are replaced with the server's remaining totals, not added to.
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Gold = resBase.mRemainGold;
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Ruby = resBase.mRemainRuby;
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().AddListItem (0, resBase.mListAddItem_Equip, resBase.mListAddItem, resBase.mNewMask);


		// For the player's own characters the result carries the account's user id. It is mapped
		// to the per-class id that createUserInfo gives (101, 102, 103) so the searching list
		// entry can be found; other classes are skipped.
		for(int i=0; i<_listDispatchResult.Count; i++)
		{
			long resultUserIdx = _listDispatchResult[i].mSearchUserIdx;
			if(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.UserIdx == _listDispatchResult[i].mSearchUserIdx)
			{
				PCData pcData = Singleton<DataMgr>.Inst.GetPCData(_listDispatchResult[i].mCharID);
				if(pcData == null)
					continue;
				
				switch(pcData.CharacterClass)
				{
				case CHARACTERCLASS.LAMBAST:
					resultUserIdx = 101;
					break;
				case CHARACTERCLASS.PHAEDRA:
					resultUserIdx = 102;
					break;
				case CHARACTERCLASS.REAPER:
					resultUserIdx = 103;
					break;
				default:
					continue;
				}
			}

			HunterDetailInfo findHunter = _listHuntersBySearching.Find (data => data.Info.mUserIdx == resultUserIdx);
			if(findHunter == null)
				continue;

			findHunter.UserStatus = 3;
			// Rest time is the break-time formula value times 60; a value of 30 gives 1800.
			findHunter.mRemainRestTime = (int)(Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.SEARCH_BREAKTIME) * 60.0);
			findHunter.IsSelect = false;
			_listHunters.Add(findHunter);
			_listHuntersBySearching.Remove(findHunter);
		}

		ShowRewardPanel(resBase.mListSearchResult);

		// Refresh is given the new count because the list has grown; it is not re-sorted here.
		_dragPanelFriends.Refresh (_listHunters.Count);
	}

	
	/// <summary>
	/// Sets status 4 on every hunter whose result is CHARACTER_DIE or COMPLETE. Friends are matched
	/// by user id and the player's own characters by character id. It then shows the combined
	/// reward view with only the one-button layout.
	/// </summary>
	public void ShowAllRewardPanel(Res_SearchMap_ConfirmResult resBase)
	{
		for(int i=0; i<resBase.mListSearchResult.Count; i++)
		{
			if(resBase.mListSearchResult[i].mSearchResultType != (int)SEARCHMAP_RESULT.CHARACTER_DIE && resBase.mListSearchResult[i].mSearchResultType != (int)SEARCHMAP_RESULT.COMPLETE)
				continue;

			if(_listDispatchResult != null && ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.UserIdx != resBase.mListSearchResult[i].mSearchUserIdx)
			{
				HunterDetailInfo findHunter = _listHunters.Find (data => data.Info.mUserIdx == resBase.mListSearchResult[i].mSearchUserIdx);
				if(findHunter != null)
					findHunter.UserStatus = 4;
			}
			else
			{
				HunterDetailInfo findHunter = _listHunters.Find (data => data.Info.mUsingCharacterID == resBase.mListSearchResult[i].mCharID);
				if(findHunter != null)
					findHunter.UserStatus = 4;
			}
		}

		_goRewardItem.SetActive (false);
		_goRewardContent.SetActive(false);
		_goRewardCorpsBattle.SetActive(false);
		_goRewardMine.SetActive(false);
		_goAllReward.SetActive (false);
		_lblContentsDetailInfo.gameObject.SetActive (false);
		_goBtnTwoCount.gameObject.SetActive (false);

		_goBtnOneCount.gameObject.SetActive(true);
		
		_goRewardPanel.SetActive(true);
		_goAllReward.SetActive (true);
	}

	/// <summary>
	/// Takes the head of the queue and shows it. An empty or null queue instead refreshes the area
	/// status and closes the popup if that refresh fails. The list passed in becomes
	/// _listSearchResult and is shortened in place.
	/// </summary>
	public void ShowRewardPanel(List<SearchMap_Result> list)
	{
		if(list == null || list.Count <= 0)
		{
			if(RefreshSearchAreaViewStatus() == false)
				MonoBehaviourSingleton<LobbyMgr>.Inst.CloseUIPopup(this);
			return;
		}

		_listSearchResult = list;
		SearchMap_Result resultData = list [0];
		_listSearchResult.RemoveAt (0);

		// reset all;
		_goRewardItem.SetActive (false);
		_goRewardContent.SetActive(false);
		_goRewardCorpsBattle.SetActive(false);
		_goRewardMine.SetActive(false);
		_goAllReward.SetActive (false);
		_sprRewardBG.gameObject.SetActive(false);
		_goBtnOneCount.gameObject.SetActive (false);
		_goBtnTwoCount.gameObject.SetActive (false);

		// set detail
		_lblContentsDetailInfo.gameObject.SetActive (true);
		_isCorpsBattle = false;
		_questID = 0;
		string itemDetail = string.Empty;
		string itemBtnName = string.Empty;

		switch(resultData.mSearchResultType)
		{
		case (int)SEARCHMAP_RESULT.COROSEUM:
			_goRewardCorpsBattle.SetActive(true);

			// The corps battle ticket count is set to the value in the result, not incremented.
			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.TicketCropsBattle = resultData.mAddCorpsBattleTicket;

			itemDetail = Singleton<DataMgr>.Inst.GetStringNameData(112065);
			_goBtnTwoCount.SetActive(true);
			itemBtnName = Singleton<DataMgr>.Inst.GetStringNameData(112074);
			_popupClassName = "UICorpsBattle";
			_isCorpsBattle = true;
			break;
		case (int)SEARCHMAP_RESULT.QUEST:
			_goRewardContent.SetActive(true);
			
			QuestData questData = Singleton<DataMgr>.Inst.GetQuestData(resultData.mItemID);
			// With no quest data the method returns without showing the panel.
			if(questData == null)
				return;

			CityNPCData cityNPCData = Singleton<DataMgr>.Inst.GetCityNPCData(questData.WhoisNPCOfferer);
			if(cityNPCData != null)
				ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetItemIcon("npc", "face_" + cityNPCData.ImageIndex, ref _sprRewardContent);
			
			_sprRewardBG.gameObject.SetActive (true);
			itemDetail = Singleton<DataMgr>.Inst.GetStringNameData(112082);
			_goBtnTwoCount.SetActive(true);
			itemBtnName = Singleton<DataMgr>.Inst.GetStringNameData(112083);
			_popupClassName = "UIPopupQuestAccept";
			_questID = resultData.mItemID;
			break;
		case (int)SEARCHMAP_RESULT.TREASUREBOX_BAD:
			_goRewardContent.SetActive(true);
			
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetItemIcon("main", "chest_bad", ref _sprRewardContent);
			itemDetail = Singleton<DataMgr>.Inst.GetStringNameData(112063);
			_goBtnTwoCount.SetActive(true);
			itemBtnName = Singleton<DataMgr>.Inst.GetStringNameData(112072);
			_popupClassName = "UIChestbox";
			break;
		case (int)SEARCHMAP_RESULT.TREASUREBOX_NORMAL:
			_goRewardContent.SetActive(true);

			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetItemIcon("main", "chest_good", ref _sprRewardContent);
			itemDetail = Singleton<DataMgr>.Inst.GetStringNameData(112062);
			_goBtnTwoCount.SetActive(true);
			itemBtnName = Singleton<DataMgr>.Inst.GetStringNameData(112072);
			_popupClassName = "UIChestbox";
			break;
		case (int)SEARCHMAP_RESULT.WANDERSHOP:
			_goRewardContent.SetActive(true);
			
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetItemIcon("main", "icon_lobby_wandershop", ref _sprRewardContent);
			itemDetail = Singleton<DataMgr>.Inst.GetStringNameData(112064);
			_goBtnTwoCount.SetActive(true);
			itemBtnName = Singleton<DataMgr>.Inst.GetStringNameData(112073);
			_popupClassName = "UIPopupWanderMerchant";
			break;
		case (int)SEARCHMAP_RESULT.MINE_EMPTY:
			_goRewardMine.SetActive(true);

			_sprRewardMine.spriteName = "mine_empty";
			itemDetail = Singleton<DataMgr>.Inst.GetStringNameData(112066);
			_goBtnTwoCount.SetActive(true);
			itemBtnName = Singleton<DataMgr>.Inst.GetStringNameData(112075);
			_popupClassName = "UIPopupMine";
			// Sets LobbyMgr's Res_Mine_GetList to null before the mine popup can be opened; the
			// attack case below does the same.
			MonoBehaviourSingleton<LobbyMgr>.Inst.Res_Mine_GetList = null;
			break;
		case (int)SEARCHMAP_RESULT.MINE_ATTACK:
			_goRewardMine.SetActive(true);
			
			_sprRewardMine.spriteName = "mine_attack";
			itemDetail = string.Format (Singleton<DataMgr>.Inst.GetStringNameData(112067));
			_goBtnTwoCount.SetActive(true);
			itemBtnName = Singleton<DataMgr>.Inst.GetStringNameData(112076);
			_popupClassName = "UIPopupMine";
			MonoBehaviourSingleton<LobbyMgr>.Inst.Res_Mine_GetList = null;
			break;
		case (int)SEARCHMAP_RESULT.CHARACTER_DIE:
		case (int)SEARCHMAP_RESULT.COMPLETE:
			// nothing
			break;
		case (int)SEARCHMAP_RESULT.BUFF_RUBY:
			_goRewardItem.SetActive(true);
			GlobalFunction.ShowRewardItem(_goRewardItem.transform, ref _rewardItem, REWARDTYPE.RUBY, 0);
			// The "#,0" format adds group separators, so 12345 shows as "12,345" in a culture that
			// groups with commas.
			itemDetail = string.Format (Singleton<DataMgr>.Inst.GetStringNameData(112070), resultData.mAmount.ToString("#,0"));
			_goBtnOneCount.SetActive(true);
			break;
		case (int)SEARCHMAP_RESULT.BUFF_GOLD:
			_goRewardItem.SetActive(true);
			GlobalFunction.ShowRewardItem(_goRewardItem.transform, ref _rewardItem, REWARDTYPE.GOLD, 0);
			itemDetail = string.Format (Singleton<DataMgr>.Inst.GetStringNameData(112071), resultData.mAmount.ToString("#,0"));
			_goBtnOneCount.SetActive(true);
			break;
		case (int)SEARCHMAP_RESULT.BUFF_ITEM:
			_goRewardItem.SetActive(true);
			GlobalFunction.ShowRewardItem(_goRewardItem.transform, ref _rewardItem, REWARDTYPE.ITEM, resultData.mAmount, 0, resultData.mItemID);
			itemDetail = string.Format (Singleton<DataMgr>.Inst.GetStringNameData(112068), Singleton<DataMgr>.Inst.GetItemName(resultData.mItemID));
			_goBtnOneCount.SetActive(true);
			break;
		default:
			// An unknown result type returns without showing the panel, leaving the rest of the
			// queue in place.
			return;
		}

		_goRewardPanel.SetActive(true);

		if(_lblContentsDetailInfo != null)
			_lblContentsDetailInfo.text = itemDetail;

		if(_lblBtnOpenPopup != null)
			_lblBtnOpenPopup.text = itemBtnName;
	}
	
	/// <summary>
	/// Hides the panel and moves on to the next queued result; after the last one ShowRewardPanel
	/// refreshes the area status.
	/// </summary>
	public void OnClick_RewardConfirm()
	{
		_goRewardPanel.SetActive(false);

		ShowRewardPanel(_listSearchResult); // check next rewardResult
	}

	/// <summary>
	/// Opens the popup named by the last shown result. A quest result wraps its id and data in a
	/// QuestInfo_Client, corps battle opens on the summon tab, and other types open with no
	/// arguments. It then moves on to the next result.
	/// </summary>
	public void OnClick_RewardOpenPopup()
	{
		_goRewardPanel.SetActive(false);

		if(_questID != 0)
		{
			QuestData questData = Singleton<DataMgr>.Inst.GetQuestData(_questID);
			if(questData != null)
			{
				QuestInfo questInfoClient = new QuestInfo();
				questInfoClient.mQuestID = _questID;
				QuestInfo_Client questInfo = new QuestInfo_Client();
				questInfo.Info = questInfoClient;
				questInfo.Data = questData;
				// The quest popup is opened at the spot of the first objective, or at spot 0 when
				// the quest has no objectives.
				MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup(_popupClassName, questInfo, (questInfo.Data.StructOBJECTIVE.Length > 0) ? questInfo.Data.StructOBJECTIVE[0].ObjectiveSpotIndex : 0);
			}
			// Cleared even when the quest data is missing, so a later non-quest result does not
			// take the quest branch.
			_questID = 0;
		}
		else
		{
			if(_isCorpsBattle)
			{
				MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup(_popupClassName, UICorpsBattle.TabType.TAB_Summon);
				_isCorpsBattle = false;
			}
			else
			{
				MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup(_popupClassName);
			}
		}

		ShowRewardPanel(_listSearchResult); // check next rewardResult
	}
	#endregion

	#region Hunters
	/// <summary>
	/// Re-sorts and redraws the panel without changing its item count.
	/// </summary>
	void resortHunterList()
	{
		sortFriendList ();
		_dragPanelFriends.Refresh ();
	}

	/// <summary>
	/// Rebuilds both hunter lists from the unable-friend list and the friend link list. The
	/// player's own non-active characters are inserted at the front, so they end up in reverse
	/// order of CharacterList. Each hunter's status comes from the unable list or defaults to 0.
	/// Status 1 hunters go to the searching list and all others to _listHunters. Entries with no
	/// PCData are dropped.
	/// </summary>
	bool refreshHunterList()
	{
		_countCanHunting = 0;

		if(_listHunters == null)
			_listHunters = new List<HunterDetailInfo>();
		_listHunters.Clear();

		if(_listHuntersBySearching == null)
			_listHuntersBySearching = new List<HunterDetailInfo>();
		_listHuntersBySearching.Clear ();
		
		Res_SearchMap_GetListUnableFriend res = NetModule.SearchMap_GetListUnableFriend ();
		if(res == null)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox ();
			return false;
		}
		if (res.mResult != ERROR.SUCCESS) {
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(res.mResult);
			return false;
		}

		Res_Friend_GetLinkList resLinkList = NetModule.Friend_GetLinkList ();
		if(resLinkList == null)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox ();
			return false;
		}
		if (resLinkList.mResult != ERROR.SUCCESS) {
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(resLinkList.mResult);
			return false;
		}

		// get friend for my characters // add first line
		for(int i=0; i<ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.CharacterList.Count; ++i)
		{
			if(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot == ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.CharacterList[i])
				continue;
				
			resLinkList.mListUserInfo.Insert(0, createUserInfo(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.CharacterList[i]));
		}

		// add UISearchMapUserInfo
		PCData pcData = null;
		for(int i=0; i<resLinkList.mListUserInfo.Count; ++i)
		{			
			pcData = Singleton<DataMgr>.Inst.GetPCData(resLinkList.mListUserInfo[i].mUsingCharacterID);
			if(pcData == null)
				continue;
			
			HunterDetailInfo hunterInfo = new HunterDetailInfo();
			hunterInfo.Info				= resLinkList.mListUserInfo[i];
			hunterInfo.CharClass		= pcData.CharacterClass;
			hunterInfo.IsSelect		  	= false;
			hunterInfo.UserStatus		= 0;
			hunterInfo.CostHunting 		= 0;

			// check unable friend list
			if(res != null && res.mResult == ERROR.SUCCESS)
			{
				for(int j=0; j<res.mlistUnableUsingFriend.Count; ++j)
				{
					if(hunterInfo.Info.mUserIdx == res.mlistUnableUsingFriend[j].mFriendUserIdx)
					{
						hunterInfo.UserStatus = res.mlistUnableUsingFriend[j].mStatus;
						hunterInfo.mRemainRestTime = res.mlistUnableUsingFriend[j].mRemainRestTime;
						break;
					}
				}
			}

			if(hunterInfo.UserStatus == 0)
				++_countCanHunting;

			if(hunterInfo.UserStatus == 1)
				_listHuntersBySearching.Add(hunterInfo);
			else
				_listHunters.Add(hunterInfo);
		}

		sortFriendList();

		_dragPanelFriends.Init(	_listHunters.Count,
								delegate_Hunters);
		// Shows available over listed, for example "3/7"; hunters out searching are in neither
		// number.
		_lblFriendsCount.text = _countCanHunting + "/" +  _listHunters.Count;

		return true;
	}

	/// <summary>
	/// Puts status-0 hunters first, then orders by mAttack from high to low within each group. For
	/// example, (status 1, 900), (0, 500), (0, 800) sorts to (0, 800), (0, 500), (1, 900).
	/// </summary>
	void sortFriendList()
	{
		_listHunters.Sort ((HunterDetailInfo a, HunterDetailInfo b)=> {
		    if((a.UserStatus != 0) && (b.UserStatus == 0)) return 1;
			if((a.UserStatus == 0) && (b.UserStatus != 0)) return -1;
			return b.Info.mAttack.CompareTo(a.Info.mAttack);
		});
	}
	
	/// <summary>
	/// Row callback for the recycle panel. The row is hidden first, so an index out of range or a
	/// row without the info component stays hidden.
	/// </summary>
	void delegate_Hunters(UIListItem item, int index)
	{
		item.Target.gameObject.SetActive(false);

		if(index < 0 || index >= _listHunters.Count)
			return;

		UIScrollSearchMapUserInfo scrollHunter = item.Target.GetComponent<UIScrollSearchMapUserInfo>();
		if(scrollHunter == null)
			return;
		scrollHunter.gameObject.SetActive(true);
		scrollHunter.Init (this.gameObject, _listHunters[index]);
	}

	/// <summary>
	/// Builds a friend-shaped entry for one of the player's characters, using a fixed user id per
	/// class; other classes keep the default id of 0. The nickname is the account name, and
	/// connection and gift times are zeroed.
	/// </summary>
	masquerade_netmodule.UserInfo createUserInfo(CharacterSlot charSlot)
	{
		masquerade_netmodule.UserInfo userinfo = new masquerade_netmodule.UserInfo ();
		switch(charSlot.Data.CharacterClass)
		{
		case CHARACTERCLASS.LAMBAST:
			userinfo.mUserIdx = 101;
			break;
		case CHARACTERCLASS.PHAEDRA:
			userinfo.mUserIdx = 102;
			break;
		case CHARACTERCLASS.REAPER:
			userinfo.mUserIdx = 103;
			break;
		}
		userinfo.mUsingCharacterID = charSlot.Info.mCharID;
		userinfo.mLevel = charSlot.Info.mLevel;
		userinfo.mBadgeID = charSlot.Info.mBadgeID;
		userinfo.mNickname = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.BaseInfo.mName;
		userinfo.mMetaData = 0;
		userinfo.mPassConnectTime = 0;
		userinfo.mPassGiftTime = 0;
		return userinfo;
	}
	#endregion

	#region UIButton
	/// <summary>
	/// Toggles a hunter by panel index. A new pick is added while under _countOfHunters, and
	/// otherwise replaces the oldest pick. With the cap at 1, selected [2] becomes [5] after a
	/// click on 5, and a second click on 5 empties it and shows the send blocker again.
	/// </summary>
	void selectListItem(int itemIndex)
	{
		if(_selectAreaBoard == null)
			return;

		int findHunter = _listSelectedHunters.FindIndex (item => item == itemIndex);
		if(findHunter == -1)
		{
			if(_listSelectedHunters.Count < _countOfHunters)
			{
				_listHunters [itemIndex].IsSelect = true;
				_listSelectedHunters.Add (itemIndex);
				_dragPanelFriends.Refresh ();
			}
			else
			{
				_listHunters [_listSelectedHunters[0]].IsSelect = false;
				_listSelectedHunters.RemoveAt(0);
				_dragPanelFriends.Refresh ();

				_listHunters [itemIndex].IsSelect = true;
				_listSelectedHunters.Add (itemIndex);
				_dragPanelFriends.Refresh ();
			}

			_goBtnBlockSendSearch.gameObject.SetActive(false);
		}
		else
		{
			_listHunters [itemIndex].IsSelect = false;
			_listSelectedHunters.RemoveAt (findHunter);
			_dragPanelFriends.Refresh ();
			_goBtnBlockSendSearch.gameObject.SetActive(true);
		}
	}


	/// <summary>
	/// Switching to another board puts the previous one back to WAIT; choosing the same board again
	/// does nothing.
	/// </summary>
	public void PossibleUserSelect(UISearchMapAreaBoard selectAreaBoard)
	{
		if(_selectAreaBoard != null && _selectAreaBoard != selectAreaBoard)
		{
			_selectAreaBoard.SetAreaBoardStatus(UISearchMapAreaBoard.STATUS_TYPE.WAIT);
		}

		if(_selectAreaBoard == selectAreaBoard)
			return;

		_selectAreaBoard = selectAreaBoard;
	}

	/// <summary>
	/// Drops the board and hunter selection and every IsSelect flag, redraws the panel, and blocks
	/// the send button until a hunter is picked again.
	/// </summary>
	public void CancelUserSelect()
	{
		_selectAreaBoard = null;
		_listSelectedHunters.Clear ();

		for(int i=0; i<_listHunters.Count; i++)
		{
			_listHunters[i].IsSelect = false;
		}
		_dragPanelFriends.Refresh ();
		_goBtnBlockSendSearch.gameObject.SetActive(true);
	}
	#endregion
}
