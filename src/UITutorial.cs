/*
 * Runs the tutorial overlay. It picks a tutorial row from DataMgr, builds that row's page prefab
 * under GameUIMgr, and moves to the next page when the page reports a click through
 * OnClick_NextTutorial. At most one page exists at a time, held in _curUITutorialPageInfo:
 * createUITutorialPageInfo refuses while one exists or while IsStop is set, and
 * DestroyPrefabByTutorialPage releases the slot. Pages come from the CheckTutorial polling path,
 * PopupOpenEvent, OpenEventByStartType and a set of battle hooks that require isBattleTutorial.
 * Completion is tracked per group in GameUIMgr.ListTutorialClear, and NetModule reports clears to
 * the server according to each row's Save_Type.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using masquerade_netmodule;

public class UITutorial : MonoBehaviour
{
	/// <summary>
	/// The row whose page was last clicked through. It supplies Next_Tutorial_Index for the next
	/// page and limits findTutorial to the directly following row within the same group.
	/// </summary>
	TutorialData		_clickTutorial		= null;
	/// <summary>
	/// Set true whenever a page is created or a forced or battle tutorial begins. Only
	/// checkLastGroupTutorial sets it back to false.
	/// </summary>
	bool				_isTutorialing		= false;
	public bool	IsTutorialing
	{
		get	{ return _isTutorialing; }
		set	{ _isTutorialing = value; }
	}
	
	/// <summary>
	/// Blocks createUITutorialPageInfo while true. CheckTutorial and StartBattleTutorial reset it
	/// to false.
	/// </summary>
	public bool IsStop = false;
	
	/// <summary>
	/// Built lazily on the first PopupOpenEvent from OPENPOPUP rows that were uncleared at that
	/// moment, keyed by trimmed lowercase popup name. An entry is removed only after its page is
	/// actually created.
	/// </summary>
	Dictionary<string, TUTORIALSTARTTYPE>	_dicPopupOpenEvent		= null;

	/// <summary>
	/// Callback stored by OpenEventByStartType. checkLastGroupTutorial calls it once when the last
	/// row of a group is clicked through, then clears it.
	/// </summary>
	DefaultDelegate		_deleFinish			= null;
	
	/// <summary>
	/// Polling entry; it always returns true. A page whose GameObject was deactivated is destroyed
	/// first so that a new one may be created. While a loading coroutine is pending, creation is
	/// left to that coroutine.
	/// </summary>
	public bool	CheckTutorial()
	{
		IsStop = false;

		if (_curUITutorialPageInfo != null && !_curUITutorialPageInfo.gameObject.activeSelf)
			DestroyPrefabByTutorialPage();
		if (_processCreateNextInLoading != null)
			return true;

		checkNormalStageEnter();
		checkCreateUITutorialPageInfo();
		return true;
	}
	
	/// <summary>
	/// Acts only on the main spot of a normal stage 1-1 with a FORCEDSTAGEENTER row left. It hides
	/// the pause and chat sprites, turns auto battle off and routes life updates through
	/// deleOnApplyLife.
	/// </summary>
	void	checkNormalStageEnter()
	{
		if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.MySpace != MYSPACE.InGame)
			return;
		if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.StageType != STAGE_TYPE.Normal)
			return;
		if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetCurrSpot().Data.SpotType != SPOTTYPE.MAIN)
			return;
		if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.IsCurrSpotByStageNo(1, 1) == false)
			return;
		if (!isRemainTutorialByStartType(TUTORIALSTARTTYPE.FORCEDSTAGEENTER))
			return;

		MonoBehaviourSingleton<InGameUIHandler>.Inst.ShowPauseSprite(false);
		MonoBehaviourSingleton<InGameUIHandler>.Inst.ShowChatSprite(false);
		MonoBehaviourSingleton<InGameUIHandler>.Inst.OnAutoBattle(false);
		MonoBehaviourSingleton<InGameMain>.Inst.GamePlayer.DeleApplyLife = deleOnApplyLife;
		IsTutorialing = true;
	}

	/// <summary>
	/// Priority order: reward tutorials come first, then the first FORCEDSTART row in DataMgr list
	/// order, then a FORCEDCOMPLETE row. Rows with any other start type are ignored here.
	/// </summary>
	void	checkCreateUITutorialPageInfo()
	{
		if (_curUITutorialPageInfo != null)
			return;

		// 보상을 주는 튜토리얼 최우선으로 조사
		TutorialData	tutorialData = checkRewardItem();
		if (tutorialData != null)
		{
			createUITutorialPageInfo(tutorialData);
			return;
		}

		// A row is skipped when its scene, level or class does not fit, or when its group is
		// already cleared.
		List<TutorialData> tutorialList = Singleton<DataMgr>.Inst.GetTutorialDataList();
		for (int i = 0; i < tutorialList.Count; ++i)
		{
			tutorialData = tutorialList[i];
			if (isPossibleTutorial(tutorialData) == false)
				continue;
			if (isClearTutorialByGroup(tutorialData.Index) == true)
				continue;

			switch (tutorialList[i].Start_Condition_Type)
			{
			case TUTORIALSTARTTYPE.FORCEDSTART:
				createUITutorialPageInfo(tutorialData);
				return;
			case TUTORIALSTARTTYPE.FORCEDCOMPLETE:
				TutorialData	nextTutorialData = Singleton<DataMgr>.Inst.GetTutorialDataByNextIndex(tutorialList[i].Index);
				if (nextTutorialData == null)
					break;
				if (isClearTutorialByGroup(nextTutorialData.Index) == false)
					break;
				createUITutorialPageInfo(tutorialList[i]);
				return;
			}
		}
	}

	/// <summary>
	/// REWARDITEM rows are considered only after every BATTLESTAGECLEAR row for the active class
	/// (or for COMMON) has its group cleared. The first uncleared such row returns null at once,
	/// with no isPossibleTutorial check. After that, the first possible and uncleared REWARDITEM
	/// row is returned.
	/// </summary>
	TutorialData	checkRewardItem()
	{
		List<TutorialData>	list = Singleton<DataMgr>.Inst.GetTutorialDataByStartType(TUTORIALSTARTTYPE.BATTLESTAGECLEAR);
		for (int i = 0; i < list.Count; ++i)
		{
			if (list[i].Class_Limit != CHARACTERCLASS.COMMON && ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.Data.CharacterClass != list[i].Class_Limit)
				continue;
			if (isClearTutorialByGroup(list[i].Index) == false)
				return null;
		}

		List<TutorialData>	list2 = Singleton<DataMgr>.Inst.GetTutorialDataByStartType(TUTORIALSTARTTYPE.REWARDITEM);
		for (int i = 0; i < list2.Count; ++i)
		{
			if (isPossibleTutorial(list2[i]) == false)
				continue;
			if (isClearTutorialByGroup(list2[i].Index) == true)
				continue;

			return list2[i];
		}

		return null;
	}

	/// <summary>
	/// Returns false outside InGame. It drops the current page and forgets _clickTutorial, so
	/// findTutorial no longer limits itself to the next row of the previous group. Pause and chat
	/// are hidden only until the forced tutorial is cleared; auto battle and the special skill UI
	/// are always hidden.
	/// </summary>
	public bool StartBattleTutorial()
	{
		if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.MySpace != MYSPACE.InGame)
			return false;

		IsStop = false;

		_clickTutorial = null;
		DestroyPrefabByTutorialPage();
		if (ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.IsClearForceTutorial == false)
		{
			MonoBehaviourSingleton<InGameUIHandler>.Inst.ShowPauseSprite(false);
			MonoBehaviourSingleton<InGameUIHandler>.Inst.ShowChatSprite(false);
		}
		MonoBehaviourSingleton<InGameUIHandler>.Inst.ShowAutoBattle(false);
		MonoBehaviourSingleton<InGameUIHandler>.Inst.OnAutoBattle(false);
		MonoBehaviourSingleton<InGameUIHandler>.Inst.ShowSpecialSkillUI(false);
		MonoBehaviourSingleton<InGameMain>.Inst.GamePlayer.DeleApplyLife = deleOnApplyLife;
		IsTutorialing = true;
		
		return true;
	}
	
	/// <summary>
	/// Clamps incoming life to at least 1 so the player cannot die during the tutorial path. For
	/// example, 0.4 becomes 1.0, while 25 passes through unchanged.
	/// </summary>
	void	deleOnApplyLife(float curLife)
	{
		if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.MySpace != MYSPACE.InGame)
			return;
		
		if (curLife < 1.0f)
			curLife = 1.0f;
		if (MonoBehaviourSingleton<InGameMain>.Inst.GamePlayer != null)
			MonoBehaviourSingleton<InGameMain>.Inst.GamePlayer.ApplyLife(curLife);
	}
	
	/// <summary>
	/// Type.ToString gives the full type name, namespace included, lowercased here. Dictionary keys
	/// must match that form exactly.
	/// </summary>
	public void	PopupOpenEvent(Type type, params object[] paramList)
	{
		if (_dicPopupOpenEvent == null)
		{
			_dicPopupOpenEvent = new Dictionary<string, TUTORIALSTARTTYPE>();
			List<TutorialData>	list = Singleton<DataMgr>.Inst.GetTutorialDataByStartType(TUTORIALSTARTTYPE.OPENPOPUP);
			for (int i = 0; i < list.Count; ++i)
			{
				if (string.IsNullOrEmpty(list[i].Start_Condition_Argu) == true)
					continue;
				if (isClearTutorialByGroup(list[i].Index) == true)
					continue;
				
				// Uncleared OPENPOPUP rows that use the same popup name share one entry.
				_dicPopupOpenEvent[list[i].Start_Condition_Argu.Trim().ToLower()] = list[i].Start_Condition_Type;
			}
		}
		
		string	typeString = type.ToString().ToLower();
		if (_dicPopupOpenEvent.ContainsKey(typeString) == false)
			return;
		
		TutorialData	tutorialData = fineTutorialByPopupOpenEvent(typeString);
		if (tutorialData == null)
			return;
		
		// The entry is removed only when a page was really created. An attempt refused by an
		// existing page therefore retries on the next open of the popup.
		if (createUITutorialPageInfo(tutorialData) != null)
			_dicPopupOpenEvent.Remove(typeString);
	}
	
	/// <summary>
	/// Uses the start type stored for the key, keeps only the rows whose trimmed lowercase argument
	/// equals the key, and returns the first possible, uncleared row.
	/// </summary>
	TutorialData	fineTutorialByPopupOpenEvent(string key)
	{
		List<TutorialData>	dataList = Singleton<DataMgr>.Inst.GetTutorialDataByStartType(_dicPopupOpenEvent[key]);
		if (dataList == null)
			return null;

		List<TutorialData>	list = dataList.FindAll((TutorialData data) => { return data.Start_Condition_Argu != null && data.Start_Condition_Argu.Trim().ToLower() == key; });
		if (list == null)
			return null;

		for (int i = 0; i < list.Count; ++i)
		{
			if (isPossibleTutorial(list[i]) == false)
				continue;
			if (isClearTutorialByGroup(list[i].Index) == true)
				continue;

			return list[i];
		}

		return null;
	}

	/// <summary>
	/// Ignored while a page is showing. When no tutorial of the mapped type remains, it returns
	/// before storing deleFinish, so any earlier callback is kept. deleFinish is stored even if
	/// page creation then fails.
	/// </summary>
	public void OpenEventByStartType(TUTORIALSTARTTYPE type, DefaultDelegate deleFinish)
	{
		if (_curUITutorialPageInfo != null)
			return;

		changeBattleTutorialOfStartType(ref type);

		if (isRemainTutorialByStartType(type) == false)
			return;

		_deleFinish = deleFinish;
		createUITutorialPageInfoByType(type);
	}

	void	changeBattleTutorialOfStartType(ref TUTORIALSTARTTYPE type)
	{
		// On the tutorial spot, the forced stage types map to their battle equivalents:
		// FORCEDSTAGEENTER becomes BATTLESTAGEENTER, and FORCEDSTAGECLEAR becomes
		// BATTLESTAGECLEAR.
		if (isBattleTutorial() == true)
		{
			if (type == TUTORIALSTARTTYPE.FORCEDSTAGEENTER)
				type = TUTORIALSTARTTYPE.BATTLESTAGEENTER;
			else if (type == TUTORIALSTARTTYPE.FORCEDSTAGECLEAR)
				type = TUTORIALSTARTTYPE.BATTLESTAGECLEAR;
		}
	}

	/// <summary>
	/// True only InGame, on a normal stage, at a spot of type TUTORIAL.
	/// </summary>
	bool	isBattleTutorial()
	{
		if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.MySpace != MYSPACE.InGame)
			return false;
		if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.StageType != STAGE_TYPE.Normal)
			return false;
		if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetCurrSpot().Data.SpotType != SPOTTYPE.TUTORIAL)
			return false;

		return true;
	}

	/// <summary>
	/// Requires a clicked row. The first row in the same group with a higher index and a
	/// BATTLETRIGGER start becomes pending; findTutorial is the fallback. A row already pending
	/// stays when neither search finds one. The page itself is created later by
	/// openEventByMobSpawnEnd.
	/// </summary>
	void	openEventByOnTrigger(object obj)
	{
		if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.MySpace != MYSPACE.InGame)
			return;

		if (isBattleTutorial() == false)
			return;
		if (_clickTutorial == null)
			return;

		List<TutorialData>	list = Singleton<DataMgr>.Inst.GetTutorialDataList();
		if (list == null)
			return;
		for (int i = 0; i < list.Count; ++i)
		{
			if (list[i] == null)
				continue;
			if (isSameGroup(_clickTutorial.Index, list[i].Index) == false)
				continue;
			if (_clickTutorial.Index >= list[i].Index)
				continue;
			if (list[i].Start_Condition_Type != TUTORIALSTARTTYPE.BATTLETRIGGER)
				continue;

			_tutorialDataByOnTrigger = list[i];
			break;
		}
		if (_tutorialDataByOnTrigger == null)
			_tutorialDataByOnTrigger = findTutorial(TUTORIALSTARTTYPE.BATTLETRIGGER);
		if (_tutorialDataByOnTrigger == null)
			return;
		if (MonoBehaviourSingleton<InGameMain>.Inst.GamePlayer == null)
			return ;

		// Stops the player's common-status coroutines, zeroes movement and plays idle, so the
		// player holds still at the trigger.
		MonoBehaviourSingleton<InGameMain>.Inst.GamePlayer.gameObject.SendMessage("stopCoroutineByCommonStatus", COMMONSTATUS.IDLE, SendMessageOptions.DontRequireReceiver);
		MonoBehaviourSingleton<InGameMain>.Inst.GamePlayer.Move(0.0f, 0.0f);
		if (MonoBehaviourSingleton<InGameMain>.Inst.GamePlayer.GetActionMgr() != null)
			MonoBehaviourSingleton<InGameMain>.Inst.GamePlayer.GetActionMgr().PlayIdle();

		// obj must be a BoxCollider, or the cast throws. The target x is the collider's left edge,
		// center minus extents: a center of 10 and an extent of 2 give x = 8. The y and z values
		// keep the player's current position.
		BoxCollider	collider = (BoxCollider)obj;
		_posPC = MonoBehaviourSingleton<InGameMain>.Inst.GamePlayer.CharTransform.position;
		_posPC.x = collider.bounds.center.x - collider.bounds.extents.x;
		
		Invoke("invokeSetPCPos", 0.0f);//InGameMain 에서 Update 후 LateUpdate에 처리되던 플레이어 위치 조정이 넘어온 다음(OnTriggerEnter -> Update -> LateUpdate)에 플레이어 위치를 원하는 위치로 잡아주기 위함

		MonoBehaviourSingleton<InGameMain>.Inst.IsLull = true;
	}

	/// <summary>
	/// Applies the position saved by openEventByOnTrigger, then resets the stored value to zero.
	/// </summary>
	void	invokeSetPCPos()
	{
		MonoBehaviourSingleton<InGameMain>.Inst.GamePlayer.CharTransform.position = _posPC;
		_posPC = Vector3.zero;
	}

	/// <summary>
	/// Consumes the pending trigger row. Any existing page is destroyed first so that the one-page
	/// rule does not refuse the new one.
	/// </summary>
	void	openEventByMobSpawnEnd()
	{
		if (isBattleTutorial() == false)
			return;

		if (_tutorialDataByOnTrigger == null)
			return;
		if (_tutorialDataByOnTrigger.Start_Condition_Type != TUTORIALSTARTTYPE.BATTLETRIGGER)
			return;

		DestroyPrefabByTutorialPage();
		createUITutorialPageInfo(_tutorialDataByOnTrigger);
		_tutorialDataByOnTrigger = null;
	}

	/// <summary>
	/// Shows the row after the one parked by isNextTutorial, with no cleared or possible check. The
	/// parked row is cleared either way.
	/// </summary>
	void	openEventByOnFireTimeEnd()
	{
		if (_tutorialDataByDeleOnFireTimeEnd == null)
			return;
		if (isBattleTutorial() == false)
			return;

		TutorialData	nextTutorial = Singleton<DataMgr>.Inst.GetTutorialData(_tutorialDataByDeleOnFireTimeEnd.Next_Tutorial_Index);
		if (nextTutorial != null)
			createUITutorialPageInfo(nextTutorial);

		_tutorialDataByDeleOnFireTimeEnd = null;
	}

	/// <summary>
	/// Each CallBack_FireTimeEnd option turns the player to face right and lifts the lull in game,
	/// before the touch is forwarded.
	/// </summary>
	void	checkCallBack_FireTimeEnd(UITutorialPageInfo uiTutorialPageInfo)
	{
		for (int i = 0; i < uiTutorialPageInfo.ClickOption.Length; ++i)
		{
			UITutorialPageInfo.ClickOptionType	clickOption = uiTutorialPageInfo.ClickOption[i];
			switch (clickOption)
			{
			case UITutorialPageInfo.ClickOptionType.CallBack_FireTimeEnd:
				if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.MySpace == MYSPACE.InGame)
				{
					MonoBehaviourSingleton<InGameMain>.Inst.GamePlayer.ViewRight();
					MonoBehaviourSingleton<InGameMain>.Inst.IsLull = false;
				}
				break;
			}
		}
	}

	/// <summary>
	/// Returns false, doing nothing, while loading or when the row is null. Otherwise the click is
	/// forwarded to the real target, OnTouch for PC targets and OnClick for others, so the control
	/// underneath acts as if touched.
	/// </summary>
	public bool	OnClick_NextTutorial(UITutorialPageInfo pageInfo, TutorialData tutorialData)
	{
		if (GameUIMgr.IsLoading == true)
		{
			Debug.LogWarning("##[Warning] Tutorial NotClick GameUIMgr.Inst.IsLoading ");
			return false;
		}
		if (tutorialData == null)
		{
			Debug.LogWarning("##[LogWarning] OnClick_NextTutorial.if(tutorialData == null)");
			return false;
		}

		if (pageInfo.GoRealAction != null)
		{
			if (pageInfo.ActionTarget == UITutorialPageInfo.ActionTargetType.PC)
			{
				checkCallBack_FireTimeEnd(pageInfo);
				pageInfo.GoRealAction.SendMessage("OnTouch", 0, SendMessageOptions.DontRequireReceiver);
			}
			else
				pageInfo.GoRealAction.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
		}
		// Example: a previous scene type of 1 and a new one of 3 give checkSceneType(1, InGame)
		// false and checkSceneType(3, InGame) true. scenechange is then true, which keeps the
		// FieldMap branch below from running.
		bool	scenechange = false;
		if (_clickTutorial != null)
		{
			if (!checkSceneType(_clickTutorial.Scene_Type, MYSPACE.InGame) && checkSceneType(tutorialData.Scene_Type, MYSPACE.InGame))
				scenechange = true;
		}
		_clickTutorial = tutorialData;
		// Rows with Save_Type 2 report their clear on click; rows with Save_Type 1 report when
		// their page is created.
		if (tutorialData.Save_Type == 2)
			OnNetModule_ClearTutorial(tutorialData.Index);
		if ((checkSceneType(tutorialData.Scene_Type, MYSPACE.InGame))
			&& (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.MySpace == MYSPACE.InGame))
		{
			MonoBehaviourSingleton<InGameMain>.Inst.IsLull = false;
			// Releases the time scale request that createUITutorialPageInfo added for in-game
			// rows.
			MonoBehaviourSingleton<InGameMain>.Inst.TimeScaleMgr.RestoreRequestRestore(TIMESCALE_TYPE.Tutorial);
		}
		// Click options run before the page is destroyed because they read the page's option list.
		onClickOption(pageInfo);
		DestroyPrefabByTutorialPage();
		
		checkLastGroupTutorial(tutorialData);
		UITutorialCompleteCallback.Func(tutorialData);
		
		// When loading started during the click, the next row waits in a coroutine. A previous
		// waiter is stopped so that only one is pending.
		if (GameUIMgr.IsLoading == true)
		{
			if (_processCreateNextInLoading != null)
			{
				StopCoroutine(_processCreateNextInLoading);
				_processCreateNextInLoading = null;
			}
			
			TutorialData	loadingTutorial = Singleton<DataMgr>.Inst.GetTutorialData(tutorialData.Next_Tutorial_Index);
			if (loadingTutorial == null || isClearTutorialByGroup(loadingTutorial.Index) == true || isPossibleTutorial(loadingTutorial) == false)
				loadingTutorial = null;
			if (loadingTutorial == null)
				loadingTutorial = findTutorialByTypeTutorialComplete();
			if (loadingTutorial != null)
			{
				_processCreateNextInLoading = processCreateNextInLoading(loadingTutorial);
				StartCoroutine(_processCreateNextInLoading);
			}
		}
		else if (checkSceneType(tutorialData.Scene_Type, MYSPACE.Lobby) || (checkSceneType(tutorialData.Scene_Type, MYSPACE.FieldMap) && tutorialData.Next_Tutorial_Index != 0 && !scenechange))	// 이 값이 0일 경우는 본섭에서 로비씬 열리지 않고 사용되었던 튜토리얼만 존재.
		{
			if (_processCheckNextPopupInLobby != null)
				StopCoroutine(_processCheckNextPopupInLobby);
			_processCheckNextPopupInLobby = processCheckNextPopupInLobby(pageInfo);
			StartCoroutine(_processCheckNextPopupInLobby);
		}
		else
			createNextUITutorialPageInfo(pageInfo);

		return true;
	}

	/// <summary>
	/// Polls each frame until loading ends, then creates the page. It clears the handle so
	/// CheckTutorial resumes normal checks.
	/// </summary>
	IEnumerator		processCreateNextInLoading(TutorialData loadingTutorial)
	{
		while (GameUIMgr.IsLoading == true)
			yield return null;

		createUITutorialPageInfo(loadingTutorial);
		_processCreateNextInLoading = null;
	}

	/// <summary>
	/// In the lobby with a NextTutoCondition, it waits frame by frame until the popup at stack
	/// index 0 matches, and waits indefinitely if it never does. Otherwise the page is created in
	/// the coroutine's first synchronous step.
	/// </summary>
	IEnumerator		processCheckNextPopupInLobby(UITutorialPageInfo uiTutorialPageInfo)
	{
		if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.IsLobby() == true && string.IsNullOrEmpty(uiTutorialPageInfo.NextTutoCondition) == false)
		{
			while (uiTutorialPageInfo.NextTutoCondition != MonoBehaviourSingleton<LobbyMgr>.Inst.GetPopupTypeByStackPopupIndex(0))
				yield return null;
		}

		createNextUITutorialPageInfo(uiTutorialPageInfo);
		yield return null;
	}

	/// <summary>
	/// Does nothing when the page parked its row for the fire-time hook. Otherwise it shows the
	/// next row if that row is uncleared and possible, and falls back to a FORCEDCOMPLETE row if
	/// not.
	/// </summary>
	void	createNextUITutorialPageInfo(UITutorialPageInfo uiTutorialPageInfo)
	{
		if (isNextTutorial(uiTutorialPageInfo, _clickTutorial) == false)
			return;

		TutorialData	nextTutorial = Singleton<DataMgr>.Inst.GetTutorialData(_clickTutorial.Next_Tutorial_Index);
		if (nextTutorial != null && isClearTutorialByGroup(nextTutorial.Index) == false && isPossibleTutorial(nextTutorial) == true)
		{
			createUITutorialPageInfo(nextTutorial);
			return;
		}

		// TutorialComplete 마지막 튜토리얼을 돌아야 하는 튜토리얼을 위한 코드.
		TutorialData	tutorialCompleteTutorial = findTutorialByTypeTutorialComplete();
		if (tutorialCompleteTutorial != null)
			createUITutorialPageInfo(tutorialCompleteTutorial);
	}

	/// <summary>
	/// A null page means there are no options, so the flow continues. Any CallBack_FireTimeEnd
	/// option parks the row for openEventByOnFireTimeEnd and stops the immediate advance.
	/// </summary>
	bool isNextTutorial(UITutorialPageInfo uiTutorialPageInfo, TutorialData tutorialData)
	{
		if (uiTutorialPageInfo == null)
			return true;

		bool isNext = true;
		for (int i = 0; i < uiTutorialPageInfo.ClickOption.Length; ++i)
		{
			UITutorialPageInfo.ClickOptionType	clickOption = uiTutorialPageInfo.ClickOption[i];
			switch (clickOption)
			{
			case UITutorialPageInfo.ClickOptionType.CallBack_FireTimeEnd:
				_tutorialDataByDeleOnFireTimeEnd = tutorialData;
				isNext = false;
				break;
			}
		}
		return isNext;
	}

	/// <summary>
	/// Each option acts only in its own space; an option in a space that does not match is ignored.
	/// </summary>
	void	onClickOption(UITutorialPageInfo uiTutorialPageInfo)
	{
		if (uiTutorialPageInfo == null)
			return;

		for (int i = 0; i < uiTutorialPageInfo.ClickOption.Length; ++i)
		{
			UITutorialPageInfo.ClickOptionType	clickOption = uiTutorialPageInfo.ClickOption[i];
			switch (clickOption)
			{
			case UITutorialPageInfo.ClickOptionType.ExitByFirstPopup:
				if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.IsLobby() == true)
					MonoBehaviourSingleton<LobbyMgr>.Inst.OnClick_ExitByFirstPopup();
				break;
			case UITutorialPageInfo.ClickOptionType.LullOff:
				if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.MySpace == MYSPACE.InGame)
					MonoBehaviourSingleton<InGameMain>.Inst.IsLull = false;
				break;
			case UITutorialPageInfo.ClickOptionType.ForceMoveLobby:
				if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.MySpace == MYSPACE.FieldMap)
					MonoBehaviourSingleton<LobbyMgr>.Inst.ShowCity();
				break;
			}
		}
	}

	/// <summary>
	/// Runs right after Init, in the order the prefab lists its options.
	/// </summary>
	void	onCreateOption(UITutorialPageInfo uiTutorialPageInfo, TutorialData tutorialData)
	{
		if (uiTutorialPageInfo == null)
			return;

		if (uiTutorialPageInfo.CreateOption == null)
			return;

		for (int i = 0; i < uiTutorialPageInfo.CreateOption.Length; ++i)
		{
			UITutorialPageInfo.CreateOptionType	createOption = uiTutorialPageInfo.CreateOption[i];
			switch (createOption)
			{
			case UITutorialPageInfo.CreateOptionType.ShowAutoButton:
				if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.MySpace == MYSPACE.InGame)
					MonoBehaviourSingleton<InGameUIHandler>.Inst.ShowAutoBattle(true);
				break;
			case UITutorialPageInfo.CreateOptionType.LullOn:
				if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.MySpace == MYSPACE.InGame)
					MonoBehaviourSingleton<InGameMain>.Inst.IsLull = true;
				break;
			case UITutorialPageInfo.CreateOptionType.ShowSpecialSkillUI:
				if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.MySpace == MYSPACE.InGame)
					MonoBehaviourSingleton<InGameUIHandler>.Inst.ShowSpecialSkillUI(true);
				break;
			case UITutorialPageInfo.CreateOptionType.OpenPopup_UIPopupStartStage:
				if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.IsLobby() == true && MonoBehaviourSingleton<LobbyMgr>.Inst.IsShowUIPopupBy("UIPopupStartStage") == false)
				{
					// Points the user at the stage 1-1 spot, sets its local clear level to 0, 0
					// and its stage id, then opens the start popup. All of this is skipped when
					// that popup is already showing.
					SpotData		spotData = Singleton<DataMgr>.Inst.GetSpotDataByStageNo(1, 1);
					ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.SetCurrSpot(spotData.Index);								
					ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.SetSpotClearLevel(spotData.Index, 0, 0);
					ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetCurrSpot().StageID = spotData.MainStageIndex;
					MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupStartStage", ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetCurrSpot(), null, spotData.MainStageIndex);
				}
				break;
			}
		}

		switch (tutorialData.Start_Condition_Type)
		{
		case TUTORIALSTARTTYPE.OPENPOPUP:
			// UITutorialManager에서 ShowUIPopup에 대한 Callback은 사용하지 못함. (무한재귀형태가 되버리는 문제때문에)
			if (tutorialData.Start_Condition_Argu != null && tutorialData.Start_Condition_Argu.Trim().ToLower() == "UIPopupShop".ToLower() && ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.IsLobby() == true)
				MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPopup("UIPopupShop", "showShopCategory", SHOPCATEGORY.HOTEVENT);
			break;
		}
	}
	
	public bool	IsExistUITutorialPageInfo() { return _curUITutorialPageInfo != null; }
	
	/// <summary>
	/// Safe to call with no page. It calls OnCameraUse(true) and frees the single page slot.
	/// </summary>
	public void	DestroyPrefabByTutorialPage()
	{
		if(_curUITutorialPageInfo == null)
			return;

		ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.OnCameraUse(true);
		Destroy(_curUITutorialPageInfo.gameObject);
		_curUITutorialPageInfo = null;
	}
	
	/// <summary>
	/// Returns null when nothing was shown: when stopped, when a page already exists, or when the
	/// row, asset or instance is missing. PopupOpenEvent relies on that result. For example, index
	/// 1003 loads "UITutorial/UITutorialPageInfo_1003".
	/// </summary>
	UITutorialPageInfo createUITutorialPageInfo(TutorialData tutorialData)
	{
		if (IsStop)
			return null;

		if (_curUITutorialPageInfo != null)
		{
			Debug.Log("##[LogWarning] Already _curUITutorialPageInfo");
			return null;
		}
		if (tutorialData == null)
		{
			Debug.Log("##[LogWarning] if(tutorialData == null)");
			return null;
		}
		
		ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.HideUITooltipAchievementNamePlate();
		string uiTutorialPageInfoPath = "UITutorial/UITutorialPageInfo_" + tutorialData.Index;
		UITutorialPageInfo uiTutorialPageInfo = AssetBundleMgr.LoadAsset<UITutorialPageInfo>("assets/resources/uitutorial", uiTutorialPageInfoPath, ".prefab", false, AssetBundleGroup.Normal);
		if (uiTutorialPageInfo == null)
		{
			Debug.LogError("##[Error] [Resources.Load] Fail UITutorial/UITutorialPageInfo_" + tutorialData.Index);
			return null;
		}
		
		_curUITutorialPageInfo = (UITutorialPageInfo)GameObject.Instantiate(uiTutorialPageInfo);
		if (_curUITutorialPageInfo == null)
		{
			Debug.LogError("##[Error] [GameObject.Instantiate] Fail UITutorial/UITutorialPageInfo_" + tutorialData.Index);
			return null;
		}
		
		_curUITutorialPageInfo.transform.parent = ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.transform;
		// Scale is reset to one after reparenting under GameUIMgr.
		_curUITutorialPageInfo.transform.localScale = Vector3.one;
		
		_curUITutorialPageInfo.Init(this, tutorialData);
		onCreateOption(_curUITutorialPageInfo, tutorialData);
		// 메시지 박스가 항상 제일 위에 있어야 합니다.
		setPanelDepth_UnderMessageBox();
		// In-game rows pause the action through the lull unless Time_Scale is 1. They also request
		// their time scale, which OnClick_NextTutorial releases.
		if (checkSceneType(tutorialData.Scene_Type, MYSPACE.InGame) && ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.MySpace == MYSPACE.InGame)
		{
			MonoBehaviourSingleton<InGameMain>.Inst.IsLull = (tutorialData.Time_Scale == 1) ? false : true;
			MonoBehaviourSingleton<InGameMain>.Inst.TimeScaleMgr.AddRequestRestore(TIMESCALE_TYPE.Tutorial, tutorialData.Time_Scale);
		}

		if (tutorialData.Save_Type == 1)
			OnNetModule_ClearTutorial(tutorialData.Index);

		IsTutorialing = true;
		return _curUITutorialPageInfo;
	}

	/// <summary>
	/// Finds the highest index in the clicked row's group. The save flag becomes true when any row
	/// that becomes the running maximum has Save_Type above 0, and it is never reset. Example: 2001
	/// with Save_Type 1, then 2002 with Save_Type 0, still gives true.
	/// </summary>
	void	checkLastGroupTutorial(TutorialData tutorial)
	{
		List<TutorialData>	list = Singleton<DataMgr>.Inst.GetTutorialDataList();
		if (list == null)
			return;

		int		lastIndex = 0;
		bool	isExistNetSaveTutorial = false;
		for (int i = 0; i < list.Count; ++i)
		{
			if (list[i] == null)
				continue;
			if (isSameGroup(tutorial.Index, list[i].Index) == false)
				continue;

			if (lastIndex < list[i].Index)
			{
				lastIndex = list[i].Index;

				if (list[i].Save_Type > 0)
					isExistNetSaveTutorial = true;
			}
		}

		// Only the row at or past the group maximum finishes the group. It is added to the clear
		// list unless Tutorial_Type is 1 with no saving row, and it fires _deleFinish once.
		if (tutorial.Index >= lastIndex)
		{
			if (tutorial.Tutorial_Type == 1 && isExistNetSaveTutorial == false)
			{
			}
			else
				ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ListTutorialClear.Add(tutorial.Index);
			if (tutorial.Tutorial_Type == 1 || tutorial.Tutorial_Type == 3 || tutorial.Next_Tutorial_Index == -1)
				IsTutorialing = false;

			if (_deleFinish != null)
				_deleFinish();
			 _deleFinish = null;
		}
	}

	UITutorialPageInfo createUITutorialPageInfoByType(TUTORIALSTARTTYPE type)
	{
		TutorialData	tutorialData = findTutorial(type);
		if (tutorialData == null)
			return null;

		return createUITutorialPageInfo(tutorialData);
	}

	//type에 해당하는 튜터리얼 데이터 조사 후 반환
	TutorialData findTutorial(TUTORIALSTARTTYPE type)
	{
		try
		{
			// FORCEDCOMPLETE rows are never returned here; findTutorialByTypeTutorialComplete
			// handles them.
			if (type == TUTORIALSTARTTYPE.FORCEDCOMPLETE)
				return null;

			List<TutorialData>	list = Singleton<DataMgr>.Inst.GetTutorialDataByStartType(type);
			for (int i = 0; i < list.Count; ++i)
			{
				if (isPossibleTutorial(list[i]) == false)
					continue;
				if (isClearTutorialByGroup(list[i].Index) == true)
					continue;
				// Within the last clicked row's group, only the directly following index
				// qualifies. Clicking 3004 accepts 3005 but skips 3006. Rows of other groups are
				// not limited.
				if (_clickTutorial != null && isSameGroup(_clickTutorial.Index, list[i].Index) == true && _clickTutorial.Index != list[i].Index - 1)
					continue;
				
				return list[i];
			}
		}
		catch (Exception ex)
		{
			// Any exception is reported and the method returns null.
			CrashReportToolWrapper.LogHandledException(ex);
		}

		return null;
	}

	//type이 TutorialComplete에 해당하고 조각되어있지 않고 그 다음 튜토리얼의 조각이 되어 있으면 반환
	TutorialData findTutorialByTypeTutorialComplete()
	{
		// Chooses an uncleared, possible FORCEDCOMPLETE row only when the row DataMgr links to it
		// by next index has its group cleared.
		List<TutorialData>	list = Singleton<DataMgr>.Inst.GetTutorialDataByStartType(TUTORIALSTARTTYPE.FORCEDCOMPLETE);
		for (int i = 0; i < list.Count; ++i)
		{
			if (isPossibleTutorial(list[i]) == false)
				continue;
			if (isClearTutorialByGroup(list[i].Index) == true)
				continue;

			TutorialData	nextTutorialData = Singleton<DataMgr>.Inst.GetTutorialDataByNextIndex(list[i].Index);
			if (nextTutorialData == null)
				continue;
			if (isClearTutorialByGroup(nextTutorialData.Index) == false)
				continue;

			return list[i];
		}

		return null;
	}

	void	setPanelDepth_UnderMessageBox()
	{
		// The base is cached only once it is positive; until then it is looked up again on each
		// call.
		if (_depthMessageBox <= 0)
			_depthMessageBox = ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetMessageBoxDepth() - 100;
		if (_depthMessageBox <= 0)
			Debug.LogWarning("##[Warning] GameUIMgr.Inst.GetMessageBoxDepth() : " + _depthMessageBox);

		if (_curUITutorialPageInfo == null)
			return;

		UIPanel[]	panels = _curUITutorialPageInfo.gameObject.GetComponentsInChildren<UIPanel>(true);
		if (panels == null)
			return;

		for (int i = 0; i < panels.Length; ++i)
		{
			if (panels[i] == null)
				continue;
			
			// Keeps each panel's relative order and places it at the base. With a message box
			// depth of 5000 the base is 4900, so depth 12 becomes 4912 and depth 215 becomes 4915.
			panels[i].depth = panels[i].depth % 100;
			panels[i].depth = panels[i].depth + _depthMessageBox;
		}
	}
	
	/// <summary>
	/// A null result or a nonzero mResult shows the disconnect box and, in game, force-destroys the
	/// stage. On success the returned items are added; this does not touch ListTutorialClear.
	/// </summary>
	public void OnNetModule_ClearTutorial(int tutorialIndex)
	{
		Res_Tutorial_ClearStep res = NetModule.Tutorial_ClearStep(tutorialIndex);
		if (res == null || res.mResult != 0)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowDisconnectedMsgbox(false);
			if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.MySpace == MYSPACE.InGame)
				ImmortalMonoBehaviourSingleton<StageMgr>.Inst.ForceDestroy();
			return ;
		}

		if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo != null && ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr() != null)
			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().AddListItem(res.mItemVersion, res.mListAddItem_Equip, res.mListAddItem, res.mNewMask);
	}

	/// <summary>
	/// True when any possible row of the type has an uncleared group.
	/// </summary>
	bool	isRemainTutorialByStartType(TUTORIALSTARTTYPE type)
	{
		List<TutorialData>	list = Singleton<DataMgr>.Inst.GetTutorialDataByStartType(type);
		for (int i = 0; i < list.Count; ++i)
		{
			if (isPossibleTutorial(list[i]) == false)
				continue;
			if (isClearTutorialByGroup(list[i].Index) == false)
				return true;
		}
		return false;
	}

	/// <summary>
	/// Level_Limit is an upper bound, and 0 means no limit: with a limit of 10, level 11 is
	/// rejected and level 10 passes.
	/// </summary>
	bool	isPossibleTutorial(TutorialData tutorialData)
	{
		if (tutorialData == null)
			return false;

		if (tutorialData.Level_Limit > 0 && tutorialData.Level_Limit < ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.Info.mLevel)
			return false;
		if (tutorialData.Class_Limit != CHARACTERCLASS.COMMON && ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.Data.CharacterClass != tutorialData.Class_Limit)
			return false;
		if (checkSceneType(tutorialData.Scene_Type, ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.MySpace) == false)
			return false;

		return true;
	}

	/// <summary>
	/// Lobby and FieldMap accept the same values. 100 is accepted in all three spaces, and any
	/// other space always returns false.
	/// </summary>
	bool	checkSceneType(int sceneType, MYSPACE space)
	{
		if (space == MYSPACE.Lobby)
			return (sceneType == 0 || sceneType == 1 || sceneType == 2 || sceneType == 100);
		else if (space == MYSPACE.FieldMap)
			return (sceneType == 0 || sceneType == 1 || sceneType == 2 || sceneType == 100);
		else if (space == MYSPACE.InGame)
			return (sceneType == 3 || sceneType == 100);
		return false;
	}

	/// <summary>
	/// Group identity throughout this class comes from this helper applied to the row index.
	/// </summary>
	int	getGroup(int index)
	{
		return Util.GetDigitVaule(index, 1000, 1000);
	}

	bool	isSameGroup(int a, int b)
	{
		return getGroup(a) == getGroup(b);
	}

	/// <summary>
	/// One listed index of a group marks every row of that group as cleared.
	/// </summary>
	bool	isClearTutorialByGroup(int tutorialIndex)
	{
		for (int i = 0; i < ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ListTutorialClear.Count; ++i)
		{
			if (isSameGroup(tutorialIndex, ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ListTutorialClear[i]) == false)
				continue;

			return true;
		}
		return false;
	}
	
	public bool IsMsgBoxByApplicationQuit = false;
	
	/// <summary>
	/// Sets the flag before showing the yes/no box so that other code can see the quit box is open.
	/// </summary>
	public void CheckBackButtonByTutorial()
	{
		ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.OnCameraUse(true);		
		IsMsgBoxByApplicationQuit = true;
		ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox(900001, MODAL_TYPE.YESNO, applicationQuit, false);
	}

	/// <summary>
	/// The flag is cleared through Invoke rather than at once, so it is still set for code that
	/// runs right after the answer.
	/// </summary>
	void	applicationQuit(MSGBOX_RESULT result)
	{
		ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.OnCameraUse(false);
		if (result == MSGBOX_RESULT.YES)
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ApplicationQuit(result);
		
		Invoke("offMsgBoxByApplicationQuit", 0.0f);
	}
	
	void	offMsgBoxByApplicationQuit()
	{
		IsMsgBoxByApplicationQuit = false;
	}
	
	/// <summary>
	/// Only drops references. The page object and any running coroutines are left as they are.
	/// </summary>
	void	OnDestroy()
	{
		_clickTutorial = null;
		_tutorialDataByDeleOnFireTimeEnd = null;
		_curUITutorialPageInfo = null;
		_tutorialDataByOnTrigger = null;
		_dicPopupOpenEvent = null;
	}
	
	Vector3			_posPC							= Vector3.zero;									// InGameMain과 튜토리얼간의 플레이어 위치에 대한 미묘한 타이밍차이를 절충하기 위해 사용

	/// <summary>
	/// The row parked by isNextTutorial; openEventByOnFireTimeEnd shows its next row.
	/// </summary>
	TutorialData	_tutorialDataByDeleOnFireTimeEnd;

	/// <summary>
	/// The single page allowed at a time; null means a new one may be created.
	/// </summary>
	UITutorialPageInfo	_curUITutorialPageInfo								= null;
	
	/// <summary>
	/// The panel depth base, kept at 0 until a positive value is obtained.
	/// </summary>
	int				_depthMessageBox								= 0;
								
	/// <summary>
	/// The BATTLETRIGGER row waiting for openEventByMobSpawnEnd.
	/// </summary>
	TutorialData	_tutorialDataByOnTrigger						= null;

	/// <summary>
	/// Coroutine handles, kept so that a new start can stop the old one and CheckTutorial can see
	/// one is pending.
	/// </summary>
	IEnumerator		_processCreateNextInLoading						= null;
	IEnumerator		_processCheckNextPopupInLobby					= null;
}
