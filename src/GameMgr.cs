/*
 * Keeps session state that outlives scene loads: the user info, the game settings, the current
 * stage type and per-mode battle context such as PVP opponent, corps battle, plunder, mine and
 * world boss values. Start creates UserInfo and GameSetting, initializes the UI and audio
 * managers, then waits one frame before raising the IsExist and _initialized flags. RestartGame
 * shuts down the UI, audio, stage and external service managers in a fixed order, swaps in an
 * empty UserInfo and reloads the Start scene. Native Android code calls in through
 * GotoFromQuickAction and LogFromUnityPlayerNativeActivity.
 */
using UnityEngine;

using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using DataInfo = C2SModule.DataInfo;

using PreferenceKeys = GlobalConst.PreferenceKeys;
using GlobalData = GlobalConst.GLobalData;
using PreferenceStableKeys = GlobalConst.PreferenceStableKeys;

public class GameMgr : ImmortalMonoBehaviourSingleton<GameMgr>
{
	public UserInfo				UserInfo;
	public GameSetting			GameSetting;

	public STAGE_TYPE			StageType;

	public string				BattleSesssionKey;

	public int					QuestID;

	public bool					ShowNewAreaEffect;
	public bool					ShowShopBeginnerPopUp;
    public bool					ShowReivewPopUp;
	public bool					MidLevelOpen;
	public bool					HighLevelOpen;

	public int					SpecialStageNextContinueNeedRuby;
	public int					SpecialStageRevivalCount;

	public int					DailyDungeonGameStartLevel;

	public List<masquerade_netmodule.DropItemInfo>	ListDropItemInfo;

    public int                  CorpsBattleIndex;               // 군단 대전, 군단 보스전의 경우 군단 대전 정보 index
	public Int64				CorpsBattleServerIdx;
	public List<masquerade_netmodule.CorpBattleUser>    CorpsBattleUserList;

	public Int64				PlunderIdx;
	public Int64				MineIdx;

	public bool					IsPVPEnemyBOT;
	public masquerade_netmodule.OtherUserPresetInfo	PVPEnemyCharInfo;
	public PVPBOTInfo			PVPBotCharInfo;

	public int					WorldBossID;		// 월드보스 ID
	public Int64				WorldBossFullHP;	// 최대 HP
	public Int64				WorldBossHP;		// 남은체력
	public int					WorldBossMyRank;	// WorldBoss 전투 시 내 Rank

	public bool					IsWorldBossFirstJoinReward;		// 최초 참여 보상 결과
	public bool					IsWorldBossWinGift;				// 월드보스 승리 보상 결과

	public bool					IsRepeatBattle;					// 전투 종료 결과창에서 반복 전투를 했는가.
	public bool					IsShowInspectByStageFailed;

	/// <summary>
	/// Item indexes kept without duplicates by AddAquiredNewEquipItem; the property hands out this
	/// same list, so callers can change it directly.
	/// </summary>
	List<Int64> _acquiredNewEquipItemList = new List<Int64>();
	public List<Int64> AcquiredNewEquipItemList
	{
		get { return _acquiredNewEquipItemList; }
	}

	public void AddAquiredNewEquipItem(Int64 itemIdx)
	{
		// Contains is a linear scan, so adding index 5 twice leaves a single entry of 5.
		if(_acquiredNewEquipItemList.Contains(itemIdx) == false)
		{
			_acquiredNewEquipItemList.Add(itemIdx);
		}
	}

	public void ClearAquiredNewEquipItemList()
	{
		_acquiredNewEquipItemList.Clear();
	}

	/// <summary>
	/// GoURL 로 불러오는 함수.
	/// 싱글톤 GameMgr에 붙어있지만, 사실 GoURL st 2 등, UnityPlayerNativeActivity 에서 사용하는 함수임.
	/// TitleLogin.cs에도 있음. 지우지 말자.
	/// </summary>
	/// <param name="MSG"></param>
	public void GotoFromQuickAction(string MSG)
	{
		// 튜토리얼 진행 중이면 퀵런칭 무시
		if(!ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.IsTutorialing()) {
			// Quick actions are dropped when the user has no current space or is in game, so only
			// other spaces open lobby screens.
			if(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.MySpace == MYSPACE.NONE ||
				ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.MySpace == MYSPACE.InGame) {
				return;
			}

			// Any message other than "1", "2" or "3" falls through and does nothing.
			switch(MSG)
			{
			case "1":
				MonoBehaviourSingleton<LobbyMgr>.Inst.ShowFieldMap ();
				break;
			case "2":
				MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup ("UIPopupInventory");
				break;
			case "3":
				MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup ("UIPopupMask");
				break;
			}
		}

	}

	public override void InitInAwake()
	{
		if(_initialized == true)
			return;
	}

	// Use this for initialization

	public static bool		IsExist = false;
	/// <summary>
	/// UserInfo and GameSetting exist before the UI and audio managers initialize, and the yield
	/// delays the ready flags by one frame.
	/// </summary>
	IEnumerator Start ()
	{
		Debug.Log ("##[info] GameMgr - Start !!!");
		UserInfo = new UserInfo();
		GameSetting = new GameSetting();
		
		// Game UI
		ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.InitInAwake();
		
		// Audio
		ImmortalMonoBehaviourSingleton<AudioMgr>.Inst.InitInAwake();
		
		yield return null;
		
		IsExist = true;
		_initialized = true;
		yield break;
	}

	public Coroutine GMStartCoroutine(IEnumerator routine)
	{
		return StartCoroutine(routine);
	}

	private IEnumerator RunWaitForRealSeconds(float time)
	{
		// Uses real time, so the wait still ends after the given seconds even when Time.timeScale
		// is 0.
		float start = Time.realtimeSinceStartup;
		while (Time.realtimeSinceStartup < start + time)
		{
			yield return null;
		}

		yield break;
	}

	public void RestartGame(bool isLoadingTip = true)
	{
		// Time Scale
		Time.timeScale = 1.0f;

		// Clear Tutorial
		ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ClearUITutorial();
		
		// UI 정리
		ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.CloseAllOpenedUI();
		
		// Sound 정리
		ImmortalMonoBehaviourSingleton<AudioMgr>.Inst.BGMStop();

		// 전투 정리
		ImmortalMonoBehaviourSingleton<StageMgr>.Inst.Finished ();

		// Xigncode 종료
		ImmortalMonoBehaviourSingleton<XignCodeMgr>.Inst.Finished ();

		// Hive 정리
		ImmortalMonoBehaviourSingleton<HiveMgr>.Inst.Finished ();

		// 시작 화면 및 유저 데이터 복구~
		GameMgr.Inst.UserInfo = null;
		// A fresh UserInfo is in place before the Start scene loads, so the new scene sees no
		// leftover user data.
		GameMgr.Inst.UserInfo = new UserInfo();
		
		Loading.Inst.LoadScene("Start", true);
	}

	void invokeExitAfterLocalPush()
	{
		// Registers the hourly, daily and weekly logout push types, each with a null second
		// argument.
		GameMgr.Inst.GameSetting.PushRegister( PUSHTYPE.LOGOUT_HOUR , null );
		GameMgr.Inst.GameSetting.PushRegister( PUSHTYPE.LOGOUT_DAY , null );
		GameMgr.Inst.GameSetting.PushRegister( PUSHTYPE.LOGOUT_WEEK , null );
	}

	public bool IsStageOfPVP() {
		// Only personal and plunder stages count as PVP.
		if( StageType == STAGE_TYPE.PVP_PERSONAL || StageType == STAGE_TYPE.PVP_PLUNDER )
			return true;
		else
			return false;
	}

	public bool IsStageOfCorps() {
		// Both corps battle and corps boss stages count as corps stages.
		if (StageType == STAGE_TYPE.CorpsBattle || StageType == STAGE_TYPE.CorpsBattleBoss)
			return true;
		else
			return false;
	}

	float _nativeActivityElapseTime;
	/// <summary>
	/// Logs the action with the seconds since the previous call; the first call measures from
	/// startup because the field starts at 0.
	/// </summary>
	public void LogFromUnityPlayerNativeActivity(string action)
	{
		Debug.Log("##[Info] LogFromUnityPlayerNativeActivity : " + 
			action + " [" + System.DateTime.Now + "(" + (Time.realtimeSinceStartup - _nativeActivityElapseTime) +")]");
		_nativeActivityElapseTime = Time.realtimeSinceStartup;
	}

}
