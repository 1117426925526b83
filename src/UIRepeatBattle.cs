/*
 * Runs the countdown between automatic repeated battles and starts the next stage when it reaches
 * zero. StartRepeatBattle checks stamina, inventory space and goods limits, cancelling or
 * prompting on failure, then starts the processCountDown coroutine, which updates a label as the
 * time runs down. The countdown freezes while the cancel box is open and while a level-up tooltip
 * plays its effect. At zero, endCountDown restarts the stage from the lobby popup or, in game,
 * asks the server for a new run and loads it.
 */
using UnityEngine;
using System.Collections;
using masquerade;

public class UIRepeatBattle : MonoBehaviour {

	[SerializeField]
	private UILabel _lblRemainTime;

	/// <summary>
	/// Fetched lazily by the BoxCollider property and switched on by startCountDown through
	/// EnableBoxCollider.
	/// </summary>
	private BoxCollider _boxCollider;
	/// <summary>
	/// _remainTime counts down in float seconds; _curRemainTime is the shown value, set one above
	/// the truncated time, so 2.4 s left shows 3.
	/// </summary>
	private float _remainTime;
	
	private IEnumerator _processCountDown;
	private int _curRemainTime;
	private bool _isStartLevelUpEffect;
	
	/// <summary>
	/// Cleared while the cancel box is open to freeze the countdown; onRepeatBattleCancel sets it
	/// back for either answer.
	/// </summary>
	private bool _isCountDown = true;

	//================================================================================//
	//	외부 호출 함수
	//================================================================================//
	
	private BoxCollider BoxCollider
	{
		get
		{
			if(_boxCollider == null)
			{
				_boxCollider = gameObject.GetComponent<BoxCollider>();
			}
			return _boxCollider;
		}
	}
	
	public void StartRepeatBattle(StageData stageData)
	{
		if( stageData == null )
		{
			Debug.LogWarning("##[Warning] Fail StartRepeatBattle if (stageData == null)");
			return;
		}
		
		// 체력 체크
		if (stageData.TryAP + stageData.ClearAP > GameMgr.Inst.UserInfo.Stamina)
		{
			// Cancelling through the YES path stops repeat battle before the shortfall box
			// appears.
			onRepeatBattleCancel(MSGBOX_RESULT.YES);
			GameUIMgr.Inst.ShowMsgBoxStaminaInSufficient();
			return;
		}
		
		// 인벤토리가 Full인지 체크
		if (GameMgr.Inst.UserInfo.GetItemMgr().IsInventoryFull())
		{
			onRepeatBattleCancel(MSGBOX_RESULT.YES);
			GameUIMgr.Inst.ShowMessageBox(111212, MODAL_TYPE.YESNO, onConfirmInventoryFull, false);
			return;
		}
		
		// 보상 획득시 튕길 아이템 Full인지 체크
		if (GlobalFunction.CheckFullGoodsByContentAction(deleCheckFullGoodsByStartBattle, REWARDTYPE.GOLD, REWARDTYPE.RUBY) == true)
		{
			// On a true result nothing starts here; deleCheckFullGoodsByStartBattle, passed as the
			// callback, starts the countdown on YES and cancels otherwise.
			return;
		}
		
		// The flag is set only after every check passes; the confirmation path through
		// deleCheckFullGoodsByStartBattle sets it before starting the countdown.
		GameMgr.Inst.IsRepeatBattle = true;
		startCountDown();
	}
	
	//================================================================================//
	//	내부 호출 함수
	//================================================================================//
	
	private void onConfirmInventoryFull(MSGBOX_RESULT result)
	{
		// On YES opens the inventory: in game by loading the field-map lobby with that popup
		// queued, in the lobby directly.
		if( result == MSGBOX_RESULT.YES )
		{
			if (GameMgr.Inst.UserInfo.MySpace == MYSPACE.InGame)
			{
				goToFieldMap("UIPopupInventory", null);
			}
			else if (GameMgr.Inst.UserInfo.IsLobby() == true)
			{
				LobbyMgr.Inst.OpenUIPopup("UIPopupInventory");
			}
		}
	}
	
	private void deleCheckFullGoodsByStartBattle(MSGBOX_RESULT result)
	{
		if( result == MSGBOX_RESULT.YES )
		{
			GameMgr.Inst.IsRepeatBattle = true;
			startCountDown();
			return;
		}
		
		onRepeatBattleCancel(MSGBOX_RESULT.YES);
	}
	
	private void startCountDown()
	{
		if (GameMgr.Inst.UserInfo.IsLobby())
		{
			// Three seconds in the lobby and five in game; any other space logs an error and keeps
			// the old _curRemainTime.
			_curRemainTime = 3;
		}
		else if (GameMgr.Inst.UserInfo.MySpace == MYSPACE.InGame)
		{
			_curRemainTime = 5;
		}
		else
		{
			Debug.LogError("##[Error] Wrong MySpace : "+GameMgr.Inst.UserInfo.MySpace);
		}

		_lblRemainTime.enabled = true;
		_remainTime = _curRemainTime;
		_lblRemainTime.text = _curRemainTime.ToString();
		_processCountDown = processCountDown();
		// From here the coroutine drives the flow and calls endCountDown when the time runs out.
		StartCoroutine(_processCountDown);
		EnableBoxCollider(true);
	}
	
	private void endCountDown()
	{
		//================================================================================//
		//	로비면 닫고 다시 시작, 인게임이면 진행 준비
		//================================================================================//
		
		// 로비에서의 반복 전투 처리
		if (GameMgr.Inst.UserInfo.IsLobby())
		{
			// The stage-start popup is looked up by class name and RealGameStart launches the
			// stage again.
			BasePopup popupTmp = LobbyMgr.Inst.GetUIPopupBy("UIPopupStartStage");

			if (popupTmp == null)
			{
				Debug.LogError("Not exist popup : "+"UIPopupStartStage");
				return;
			}
			else
			{
				UIPopupStartStage popupAutoRun = (UIPopupStartStage)popupTmp;
				popupAutoRun.RealGameStart();
			}
		}
		// 인게임에서의 반복 전투 처리
		else if (GameMgr.Inst.UserInfo.MySpace == MYSPACE.InGame)
		{
			SpotInfo_Client spot = GameMgr.Inst.UserInfo.GetCurrSpot();
			
			if (spot ==  null || spot.Info == null)
			{
				return;
			}
			
			StageData data = DataMgr.Inst.GetStageData(spot.StageID);
			
			// Null is treated as a lost connection and a nonzero mResult as a server error; both
			// return without loading.
			masquerade_netmodule.Res_Stage_StartGame resobj = NetModule.Stage_StartGame(spot.Data.Index, spot.StageID ,0 );
			if(resobj == null)
			{
				GameUIMgr.Inst.ShowAlertDisconnectedMsgbox();
				return;
			}
			
			if(resobj.mResult != 0 )
			{
				GameUIMgr.Inst.ShowServerErrorMessageBox(resobj.mResult,null, false, false);
				return;
			}
			
			// Drop items, stage type, quest id and stamina come from the response; the old stage
			// is force-destroyed after LoadStage is called.
			GameMgr.Inst.ListDropItemInfo = resobj.mlistDropItem;
			GameMgr.Inst.StageType = STAGE_TYPE.Normal;
			GameMgr.Inst.QuestID = -1;
			GameMgr.Inst.UserInfo.GetCurrSpot().StageID = spot.StageID;
			
			Loading.Inst.LoadStage (data.BackGroundScene_Name ,data.Prefap_Name ,true, OPERATIONPOINT.Max, 0);
			
			GameMgr.Inst.UserInfo.Stamina = resobj.mStamina;

			StageMgr.Inst.ForceDestroy();
		}
		else
		{
			Debug.LogError("##[Error] Wrong MySpace : "+GameMgr.Inst.UserInfo.MySpace);			
		}
		
		_lblRemainTime.enabled = false;
	}

	private void goToFieldMap(string popupClassName, object[] nextStagePopupInfo)
	{
		LobbyInfo.NextLobbyPage = "UIFieldMapMenu";
		LobbyInfo.NextLobbyPopup = popupClassName;
		LobbyInfo.NextLobbyPopupParamList = nextStagePopupInfo;

		// 다음 맵이므로 City 그대로
		Loading.Inst.LoadLobby(MYSPACE.Lobby, GameMgr.Inst.UserInfo.MyCity, true, OPERATIONPOINT.Max, 0);
		
		// 몬스터가 있으면 터짐으로 강제 삭제
		StageMgr.Inst.ForceDestroy();
	}
	
	// 카운트 다운
	private IEnumerator processCountDown()
	{
		// Waits one frame, then forces _isCountDown true so a false value left over from before
		// the start does not hold the loop.
		yield return null;
		_isCountDown = true;
		
		while (_remainTime > 0f)
		{
			//UIPopupUpgrade 와 같은 팝업 스텍에 쌓이는 메시지 팝업등이 뜨면 서로 충돌하지 않도록 정지 시켜준다.
			while (_isCountDown == false)
			{
				yield return null;
			}
			
			// The delta is subtracted before the level-up wait, so time already counted is kept
			// while the loop blocks.
			_remainTime -= Time.deltaTime;
			
			while (_isStartLevelUpEffect == true )
			{
				yield return null;
			}

			// Since _curRemainTime is always set one above the truncated time, this holds every
			// frame, so the label and tooltip check refresh each frame; for example, 4.5 s left
			// shows 5 and 3.99 s shows 4.
			if ( _curRemainTime > _remainTime )
			{ 
				checkUITooltipLevelUp();
				
				_curRemainTime = (int)_remainTime+1;
				_lblRemainTime.text = _curRemainTime.ToString();
			}
				
			yield return null;
		}
		
		endCountDown();
	}
	
	public void EnableBoxCollider(bool isEnable)
	{
		BoxCollider.enabled = isEnable;
	}
	
	public void OnClick()
	{
		repeatCancelMessageBox();
	}
	
	public void OnClick_RepeatBattle()
	{
		repeatCancelMessageBox();
	}
	
	/// <summary>
	/// Ignored during loading; otherwise freezes the countdown and asks for confirmation, and
	/// onRepeatBattleCancel resumes or stops it.
	/// </summary>
	private void repeatCancelMessageBox()
	{
		if (GameUIMgr.IsLoading == true)
		{
			return;
		}
		
		_isCountDown = false;
		
		GameUIMgr.Inst.ShowMessageBox(DataMgr.Inst.GetStringNameData(105023), MODAL_TYPE.YESNO, onRepeatBattleCancel, false);
	}
	
	/// <summary>
	/// YES stops every coroutine on this component, zeroes the time and has GameUIMgr stop repeat
	/// battle.
	/// </summary>
	private void onRepeatBattleCancel(MSGBOX_RESULT result)
	{
		if( result == MSGBOX_RESULT.YES )
		{
			GameUIMgr.Inst.SystemMessage(DataMgr.Inst.GetStringNameData(104031));
			StopAllCoroutines();
			_remainTime = 0f;
			GameUIMgr.Inst.StopRepeatBattle();
		}
		
		_isCountDown = true;
	}
	
	//================================================================================//
	//	캐릭터 레벨업 연출이 끝나면 계속 진행
	//================================================================================//

	private void checkUITooltipLevelUp()
	{
		// 레벨업 툴팁 Off 이면
		if (GameUIMgr.Inst.GetUITooltipLevelUp() == null)
		{
			return;
		}

		// 레벨업 툴팁 On 아님
		if (GameUIMgr.Inst.GetUITooltipLevelUp().gameObject.activeSelf == false)
		{
			return;
		}
		
		// 레벨업 연출 중
		if (_isStartLevelUpEffect == true )
		{
			return;
		}
		
		// From here processCountDown waits until onLevelUpFinishEffect clears the flag; the early
		// returns above leave it running when no active tooltip exists or a wait is already set.
		_isStartLevelUpEffect = true;

		GameUIMgr.Inst.GetUITooltipLevelUp().DelegateOnFinishEffect = onLevelUpFinishEffect;
	}
	
	/// <summary>
	/// Resumes the countdown, confirms the tooltip for the player, then clears its callback.
	/// </summary>
	private void onLevelUpFinishEffect()
	{
		// 레벨업 연출 끝남
		_isStartLevelUpEffect = false;
		
		// 레벨업 툴팁 타이밍 조절
		GameUIMgr.Inst.GetUITooltipLevelUp().OnClick_Confirm();

		// 레벨업 툴팁 Destroy될때 호출됨. 함수 포인터 이상해짐 방지
		GameUIMgr.Inst.GetUITooltipLevelUp().DelegateOnFinishEffect = null;
	}

	//================================================================================//
}
