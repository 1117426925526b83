/*
 * Runs one stage of play as a persistent singleton: it locates the scene's StageRoomMgr, starts
 * and stops battles, turns monster and PC deaths into room clear, stage clear, victory or failure,
 * and answers the target searches that skills and AI use. InitInAwake subscribes onMobDead and
 * onMobDestroy to the MonsterMgr events, and those handlers check key-monster counts and remaining
 * trigger zones before they force-kill the rest, call BattleEnd and start processStageEnd.
 * ResetStage waits for initialization, finds the room manager and sets IsReady, and GameStart then
 * switches AI on. BattleEnd and the result paths share InGameMain.IsGameStart and _isResult as
 * guards, so a battle ends once and one result screen is shown until GameStart resets them. The
 * target queries merge hits from MonsterMgr with the ally and enemy PC lists, chosen by the layer
 * number passed in.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class StageMgr : ImmortalMonoBehaviourSingleton<StageMgr>
{
	//기본 정보
	[HideInInspector]
    public bool IsReady = false;
	/// <summary>
	/// Called with the new room index (current room index plus one) when onMobDestroy finds the
	/// room cleared.
	/// </summary>
	public DelegateInt UISetCurrRoom;

	/// <summary>
	/// Found at runtime by ResetStage; stays null if no StageRoomMgr turns up within 2 seconds,
	/// which is why most methods null-check it.
	/// </summary>
	private StageRoomMgr _stageRoomMgr = null;
    private MonsterMgr _monsterMgr = new MonsterMgr();
	/// <summary>
	/// PCs on the player's side; ResetStage clears it, OnPCDead removes the dead, and deleRevival
	/// adds the game player back. An empty list means the player side has lost.
	/// </summary>
	private List<PC> _allyPCList = new List<PC>();
	/// <summary>
	/// Opposing PCs, used in PVP; OnPCDead ends the PVP battle when this list or the ally list
	/// becomes empty.
	/// </summary>
	private List<PC> _enemyPCList = new List<PC>();
	
	//이전 상태 보존용
	public Dictionary<int, int> GamePlayerEnergyTable = null;
	/// <summary>
	/// Game player HP and, below, energy and cool-start tables are captured by OnEnterZoneTrigger
	/// just before the next stage loads, so they can be carried into it.
	/// </summary>
	public float GamePlayerHP = 0.0f;
	public Dictionary<int, SkillMgr.RestoreCoolStartTimeData> GamePlayerSkillCoolStartTimeTable = null;

	/// <summary>
	/// The setter of IsAutoBattleOn also changes the screen sleep timeout, so set the property
	/// rather than this field.
	/// </summary>
	private bool _isAutoBattleOn = false;
	private bool _isAutoSkillOn = false;

	private int _totalRoomCount = 0;
	/// <summary>
	/// Set to the StageRoomMgr room index plus one after a room clears, so room 0 shows as 1.
	/// </summary>
	private int _currRoomIndex = 0;
	/// <summary>
	/// Incremented by OnEnterZoneTrigger each time a zone trigger moves play on to the next stage.
	/// </summary>
	private int _currStageIndex = 0; //0부터 시작
	/// <summary>
	/// Guard shared by processStageEnd and stageEndByFail so only the first result is shown;
	/// GameStart sets it back to false, which lets a revived battle show a new result.
	/// </summary>
	private bool _isResult = false;

	//게임 결과(보상 계산용, 로그 용)
	//스테이지 하나에 임시로 존재...
	private int _gainedExp						= 0;
	/// <summary>
	/// Its setter is public, so counting is done by callers outside this class.
	/// </summary>
	private int _monsterKillCount				= 0; 
	/// <summary>
	/// Holds the largest value passed to MultiKillCount.
	/// </summary>
	private int _maxMultiKillCount				= 0;
	private int _maxComboCount					= 0;
	/// <summary>
	/// Seconds; GetClearTimeForNetModule multiplies by 1000 and truncates for the server, for
	/// example 12.3456 becomes 12345 ms.
	/// </summary>
	public float TotalClearTimeOfStage			= 0;
	public int RevivalCount						= 0;
	public byte StageComboClear					= 0; //ComboClear란 스테이지가 첫클리어인가에 대한 체크기능
	public int StageComboMaxCount				= 0; //이 스테이지에서 Combo를 한번에 끊지 않고 몇 타 했는가?
	/// <summary>
	/// Read and written through TotalDamageToWorldBoss; nothing in this class adds to it.
	/// </summary>
	private long _totlaDamageToWorldBoss		= 0; //월드보스전이라면 조각 계산용..

	//스테이지 별 연출 정보 클래스
	public MainCameraActionCollection MainCameraActionInfo = null;	

	public StageRoomMgr StageRoomMgr
	{
		get { return _stageRoomMgr; }
	}

    public MonsterMgr MonsterMgr
    {
        get { return _monsterMgr; }
    }

	public List<PC> AllyPCList
	{
		get { return _allyPCList; }
	}

	public List<PC> EnemyPCList
	{
		get { return _enemyPCList; }
	}

	public bool IsAutoBattleOn
	{
		get { return _isAutoBattleOn; }
		// Keeps the screen awake while auto battle is on; turning it off hands the timeout back to
		// the game settings.
		set 
		{ 
			_isAutoBattleOn = value; 
			if (_isAutoBattleOn) 
				Screen.sleepTimeout = SleepTimeout.NeverSleep; 
			else 
				ImmortalMonoBehaviourSingleton<GameMgr>.Inst.GameSetting.SleepTimeout();
		}
	}

	public bool IsAutoSkillOn
	{
		get { return _isAutoSkillOn; }
		set { _isAutoSkillOn = value; }
	}

	public int TotalRoomCount
	{
		get { return _totalRoomCount; }
	}

	public int CurrRoomIndex
	{
		get { return _currRoomIndex; }
	}

	public int CurrStageIndex
	{
		get { return _currStageIndex; }
	}

	public int TotalExp
	{
		get { return _gainedExp; }
	}

	public int TotalMonsterKillCount
	{
		get { return _monsterKillCount; }
		set { _monsterKillCount = value; }
	}

	/// <summary>
	/// Keeps a running maximum: calls with 3, 5 and then 2 leave the maximum at 5. Equal values
	/// change nothing.
	/// </summary>
	public void MultiKillCount(int multiKillCount) 
	{ 
		if (_maxMultiKillCount < multiKillCount) 
			_maxMultiKillCount = multiKillCount;
	}

	public int MaxMultiKillCount
	{
		get { return _maxMultiKillCount; }
	}

	/// <summary>
	/// Same running-maximum rule as MultiKillCount, applied to combo counts.
	/// </summary>
	public void ComboCount(int comboCount) 
	{
		if (_maxComboCount < comboCount) 
			_maxComboCount = comboCount;
	}

	public int MaxComboCount
	{
		get { return _maxComboCount; }
	}

	//월드보스 결과 참조용
	public long TotalDamageToWorldBoss
	{
		get { return _totlaDamageToWorldBoss; }
		set { _totlaDamageToWorldBoss = value; }
	}

	public override void InitInAwake()
	{
		try
		{
			// Runs the setup only once; later calls return at once.
			if (_initialized) 
				return;

			TotalClearTimeOfStage = 0.0f;
			// Reads the combo-clear flag for the user's current spot once, when the singleton
			// starts.
			StageComboClear = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetCurrSpotByComboClear();
			StageComboMaxCount = 0;

            GamePlayerHP = 0.0f;

            // These subscriptions are what drive the stage: every monster death and destruction
            // reported by MonsterMgr reaches onMobDead and onMobDestroy.
            this.MonsterMgr.OnMobDead += onMobDead;
            this.MonsterMgr.OnMobDestroy += onMobDestroy;

            // When this asset is null, GameStart plays no camera animation and StageActionCamera
            // returns 0.
            MainCameraActionInfo = AssetBundleMgr.LoadAsset<MainCameraActionCollection>(
                "assets/resources/camera", "Camera/MainCameraActionCollection", ".asset", false, AssetBundleGroup.Normal);

            IsReady = false;
            // Set last, so an exception thrown earlier is logged below and leaves the flag false.
            _initialized = true;
		}
		catch (System.Exception ex)
		{
			CrashReportToolWrapper.LogHandledException(ex);
		}
	}

	/// <summary>
	/// Clears the game-start flag and resets the time scale before destroying the object, so no
	/// battle state or slow motion outlives the manager.
	/// </summary>
	public void ForceDestroy()
	{
		MonoBehaviourSingleton<InGameMain>.Inst.IsGameStart = false;
		MonoBehaviourSingleton<InGameMain>.Inst.TimeScaleMgr.InitTimeScale();

		Destroy(gameObject);
	}

	/// <summary>
	/// Coroutine that prepares a freshly loaded stage; IsReady is false while it runs and becomes
	/// true only when the body completes without an exception.
	/// </summary>
	public IEnumerator ResetStage()
	{
		// Yields frames until InitInAwake has completed, because the code below relies on the
		// state it sets up.
		while (!Initialized)
			yield return null;
        try
        {
            IsReady = false;

            // PC lists from the previous stage are dropped; the PCs of the new stage are added
            // elsewhere.
            _allyPCList.Clear();
            _enemyPCList.Clear();

            //스테이지 초기화
            {
                float startTime = Time.realtimeSinceStartup;
                bool isStageRoomMgr = false;
                _stageRoomMgr = null;

                // Calls FindObjectOfType repeatedly without yielding until it finds a StageRoomMgr
                // or 2 seconds of real time pass, so the whole search happens within one frame.
                while (!isStageRoomMgr)
                {
                    _stageRoomMgr = FindObjectOfType<StageRoomMgr>();

                    // Real time is used so that time-scale changes do not stretch the timeout.
                    if (Time.realtimeSinceStartup - startTime >= 2.0f)
                    {
                        Debug.LogWarning("##[Warning] Not Find StageRoomMgr");
                        isStageRoomMgr = true;
                    }

                    if (_stageRoomMgr != null)
                        isStageRoomMgr = true;
                }

                if (_stageRoomMgr != null)
                {
                    // The room count comes from the stage data of the user's current spot; when
                    // that data is missing, the previous count is kept.
                    StageData stageData = Singleton<DataMgr>.Inst.GetStageData(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetCurrSpot().StageID);
                    if (stageData != null)
                        _totalRoomCount = stageData.HowManyRoom;

                    _stageRoomMgr.InitStageRoom();
                }
            }

            IsReady = true;
        }
        catch (System.Exception ex)
        {
			CrashReportToolWrapper.LogHandledException(ex);
        }
    }

	//전투 초기화
	public void GameStart(bool isRevival = false) 
	{
		MonoBehaviourSingleton<InGameMain>.Inst.IsGameStart = true;
		_isResult = false;

		// PVP stages and repeat battles switch on the AI of every ally and enemy PC. Otherwise
		// only the game player's AI runs, and only while auto battle is on.
		if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.IsStageOfPVP() || ImmortalMonoBehaviourSingleton<GameMgr>.Inst.IsRepeatBattle)
			OnAIIAIPC(true);
		else
			MonoBehaviourSingleton<InGameMain>.Inst.GamePlayer.AIRun(ImmortalMonoBehaviourSingleton<StageMgr>.Inst.IsAutoBattleOn);

		// A revival restarts the battle without replaying the stage-start camera animation.
		if (!isRevival)
		{
			if (MainCameraActionInfo != null && MainCameraActionInfo.CameraStuffByStageType != null)
				for (int i = 0; i < MainCameraActionInfo.CameraStuffByStageType.Length; i++)
				{
					// Plays the process clip of every entry whose stage type matches, not just the
					// first one found.
					if (MainCameraActionInfo.CameraStuffByStageType[i].STAGE_TYPE == ImmortalMonoBehaviourSingleton<GameMgr>.Inst.StageType)
					{
						MonoBehaviourSingleton<CameraController>.Inst.PlayCameraAniamtion(MainCameraActionInfo.CameraStuffByStageType[i].StageProcessAnimClip);
					}
				}
		}		
	}

	public void OnAIIAIPC(bool isOn)
	{
		for (int i = 0; i < AllyPCList.Count; i++)
			AllyPCList[i].AIRun(isOn);
		
		for (int i = 0; i < EnemyPCList.Count; i++)
			EnemyPCList[i].AIRun(isOn);
	}

	public void OnAllAIMonster(bool isOn)
	{
		for (int i = 0; i < MonsterMgr.MonsterList.Count; i++)
			MonsterMgr.MonsterList[i].AIRun(isOn);
	}

	/// <summary>
	/// Does nothing unless a battle is running; IsGameStart is cleared at the end, so a second call
	/// is a no-op.
	/// </summary>
	public void BattleEnd()
	{
		if (!MonoBehaviourSingleton<InGameMain>.Inst.IsGameStart)
			return;

		// Stops every PC and monster AI so no one keeps acting after the battle ends.
		OnAIIAIPC(false);
		OnAllAIMonster(false);
		
		MonoBehaviourSingleton<CameraController>.Inst.StopCameraAniamtion();
		// Adds two duration-restore entries to the time-scale manager as the battle ends.
		MonoBehaviourSingleton<InGameMain>.Inst.TimeScaleMgr.AddDurationRestore(0.1f, 1.0f);
		MonoBehaviourSingleton<InGameMain>.Inst.TimeScaleMgr.AddDurationRestore(0.5f, 1.5f);

		// Returns the sleep timeout to the game setting, undoing the never-sleep that auto battle
		// may have set.
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.GameSetting.SleepTimeout();
		if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.GameSetting.IsVibrate)
			Handheld.Vibrate();

		MonoBehaviourSingleton<InGameMain>.Inst.IsGameStart = false;
	}

	/// <summary>
	/// Handles a monster's death. It ends the battle when a key mob's death clears the stage and no
	/// trigger zones remain; the result screen itself is started from onMobDestroy.
	/// </summary>
	private void onMobDead(NPC monster)	//All Monster
	{
		//더미 몹을 모두 사망 처리 한다, CheckNextGroupSpawn를 돌리지 않는다
		//서버가 처리하는 비무, 코퍼레이션은 그냥 리턴 한다
		if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.StageType == STAGE_TYPE.CorpsBattle)
			return;
		//스테이지 클리어 조건(isKeyMob)이 될때까지 리턴한다.
		if (!isStageClear(monster.IsKeyMob))
			return;
		//존을 들어가지 않고 KeyMob를 잡으면 리턴 한다.
		if (StageRoomMgr != null && StageRoomMgr.TriggerZoneList != null && StageRoomMgr.TriggerZoneList.Count >= 1)
			return;

		// Iterates from the end so that index positions not yet visited stay valid if an entry
		// leaves the list during the loop; monsters already dead are skipped.
		for (int i = MonsterMgr.MonsterList.Count - 1; i >= 0; i--)
		{
			if (MonsterMgr.MonsterList[i].IsDead())
				continue;

			// Life is zeroed before ForceDeath so the forced kill leaves each remaining monster
			// with no life.
			MonsterMgr.MonsterList[i].CurLife = 0.0f;
			MonsterMgr.MonsterList[i].ForceDeath(MonsterMgr.MonsterList[i]);
		}
		if (StageRoomMgr != null)
			StageRoomMgr.AllDespawn();

		BattleEnd();
	}

	/// <summary>
	/// Handles a monster's destruction. Exp is added first, so it counts even when no StageRoomMgr
	/// exists or the stage type returns early.
	/// </summary>
	private void onMobDestroy(bool isKeyMob, int exp, int mobIndex) //All Monster
	{
		_gainedExp += exp;

		if (StageRoomMgr == null)
			return;

		//코퍼레이션 보스전은 스테이지가 끝나는 조건을 몬스터의 소멸로 한다. (onMobDead로 처리가 되지 않음)
		//따라서 CheckNextGroupSpawn을 하지 않고 리턴함.
		if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.StageType == STAGE_TYPE.CorpsBattle)
			return;
		// In a CorpsBattleBoss stage, the stage can end only when the destroyed mob's index equals
		// the boss index in the corps battle data. That path skips the room-clear and key-mob
		// checks.
		if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.StageType == STAGE_TYPE.CorpsBattleBoss)
		{
			CorpsBattleData corpsBattleData = Singleton<DataMgr>.Inst.GetCorpsBattleData(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.CorpsBattleIndex);
			if (corpsBattleData == null)
				return;
			//서버에서 기대한 보스와 다른 보스의 npc가 죽었으므로 리턴.
			if (corpsBattleData.BossIndex != mobIndex)
				return; 
		}
		else
		{
			//pvp 비무는 스테이지 종료 조건이 무조건 PC가 죽은거로 함. 따라서 LD::Destroyer에서 몹 관리용 클래스인 MonsterMgr의 리스트를 업데이트 하지 않음.
			//체크도 하지 않고 리턴.
			if (!ImmortalMonoBehaviourSingleton<GameMgr>.Inst.IsStageOfPVP())
			{
				// Non-PVP path: prunes null entries and fully despawned monsters so the
				// key-monster counts below see only live monsters.
				for (int i = MonsterMgr.MonsterList.Count - 1; i >= 0; i--)
				{
					if (MonsterMgr.MonsterList[i] == null)
						MonsterMgr.MonsterList.RemoveAt(i);
					else if (MonsterMgr.MonsterList[i].IsCompleteDespawn)
						MonsterMgr.MonsterList.Remove(MonsterMgr.MonsterList[i]);
				}

				// Gives the room manager a chance to spawn the next group before checking whether
				// the room is clear.
				checkNextGroupSpawn();

				if (isRoomClear())
				{
					// Opens the room's end gate and tells the UI the new room number, for example
					// from room index 1 to 2.
					this.StageRoomMgr.OpenEndGateByMonsterClear();

					_currRoomIndex = StageRoomMgr.GetCurStageRoomIndex() + 1;
					if (UISetCurrRoom != null)
						UISetCurrRoom(_currRoomIndex);
				}

				//스테이지 클리어 판정
				if (!isStageClear(isKeyMob))
					return;
			}
		}

		//일정 범위를 밟지 않으면 스테이지 종료가 되지 않음.
		if (StageRoomMgr.TriggerZoneList.Count >= 1)
			return;

		// Forced kill of the remaining living monsters, the same as in onMobDead, before the
		// victory sequence.
		for (int i = MonsterMgr.MonsterList.Count - 1; i >= 0; i--)
		{
			if (MonsterMgr.MonsterList[i].IsDead())
				continue;

			MonsterMgr.MonsterList[i].CurLife = 0.0f;
			MonsterMgr.MonsterList[i].ForceDeath(MonsterMgr.MonsterList[i]);
		}
		if (StageRoomMgr != null)
			StageRoomMgr.AllDespawn();

		BattleEnd();

		// A stage won this way always shows the game player as the winning PC.
		StartCoroutine(processStageEnd(true, MonoBehaviourSingleton<InGameMain>.Inst.GamePlayer));
	}

	//트리거로 다음 스테이지로 이동(배틀라인 돌파)
	public bool OnEnterZoneTrigger(string nextSceneName, string stagePrefabName)
	{
		//스테이지 클리어 판정
		if (!isStageClear(true)) return false;

		// Saves the player's energy, HP and skill cool start times into the public fields so the
		// next stage can carry them over.
		GamePlayerEnergyTable = MonoBehaviourSingleton<InGameMain>.Inst.GamePlayer.GetSkillMgr().GetSkillEnergyMgr().GetEnergyTable();
		GamePlayerHP = MonoBehaviourSingleton<InGameMain>.Inst.GamePlayer.CurLife;

		GamePlayerSkillCoolStartTimeTable = MonoBehaviourSingleton<InGameMain>.Inst.GamePlayer.GetSkillMgr().GetCoolStartTimeTable();

		MonoBehaviourSingleton<InGameUIHandler>.Inst.ForceSetStageCombo();

		StageRoomMgr.OpenEndGateByMonsterClear();
		_currRoomIndex = StageRoomMgr.GetCurStageRoomIndex() + 1;
		// For example, leaving the first stage moves _currStageIndex from 0 to 1.
		_currStageIndex++; //0으로 시작해서 스테이지가 끝나면 stage3호기라면 _currStageIndex = 1

		// The next stage's monsters start in an empty list.
		MonsterMgr.MonsterList.Clear();

		ImmortalMonoBehaviourSingleton<Loading>.Inst.LoadStage(
			nextSceneName, stagePrefabName, true, OPERATIONPOINT.Max, 0);

		return true;
	}

	/// <summary>
	/// Removes the dead PC from both lists, since the caller does not say which side it was on.
	/// </summary>
	public void OnPCDead(PC deadPC)
	{
		AllyPCList.Remove(deadPC);
		EnemyPCList.Remove(deadPC);

		if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.IsStageOfPVP())
		{
			// In PVP the battle ends once either side is empty. If the enemy side is empty the
			// first ally is shown as winner, otherwise the first enemy is shown with a defeat.
			if (AllyPCList.Count <= 0 || EnemyPCList.Count <= 0)
			{
				BattleEnd();

				// Both lists can be empty at once; then no PC is left to show, and the failure
				// result is shown.
				if (AllyPCList.Count <= 0 && EnemyPCList.Count <= 0)
					stageEndByFail();
				else if (EnemyPCList.Count <= 0)
					StartCoroutine(processStageEnd(true, AllyPCList[0]));
				else
					StartCoroutine(processStageEnd(false, EnemyPCList[0]));
			}
		}
		else if (AllyPCList.Count <= 0)
		{
			BattleEnd();

			// Outside PVP, losing every ally is a failure: the default UI is hidden, a slow-motion
			// death plays, and stageEndByFail runs as its callback.
			MonoBehaviourSingleton<InGameUIHandler>.Inst.ShowDefaultUI(false, true);
			deadPC.GetActionMgr().PlaySlowInfo(0, deadPC.DeathSlowFx, stageEndByFail);

			// A failed stage also stops any repeat battle.
			if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.IsRepeatBattle)
				ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.StopRepeatBattle();
		}
	}

	/// <summary>
	/// Shows the victory or defeat result once. It waits for the stage action camera's duration,
	/// then for the featured PC to settle, then opens the result UI.
	/// </summary>
	private IEnumerator processStageEnd(bool isVictory, PC victoryPC)
	{
		if (_isResult)
			yield break;

		_isResult = true;

		//ui는 죽은 타임과 맞추고, 캐릭터는 조금 더 보여주자~
		float waitTime = StageActionCamera(victoryPC.CharTransform, STAGE_ACTION_CAMERA_TYPE.LastDamage);

		yield return new WaitForSeconds(waitTime);

		//코루틴 멈췄으니 한번 더 체크
		while (!GlobalFunction.IsStatus(victoryPC.CurStatus, STATUS.IDLE) || victoryPC.IsAir || victoryPC.GetSkillMgr().IsReservedSkill || victoryPC.IsBattleActionBlock)
			yield return null; //죽는 장면을 조금 보여주자.

		MonoBehaviourSingleton<InGameUIHandler>.Inst.ShowDefaultUI(false, false);
		MonoBehaviourSingleton<InGameUIHandler>.Inst.ShowResultSuccess(isVictory, victoryPC);
	}

	/// <summary>
	/// Failure result; it is guarded by the same _isResult flag as processStageEnd, so a win and a
	/// loss cannot both be shown.
	/// </summary>
	private void stageEndByFail()
	{
		if (_isResult)
			return;
		_isResult = true;
		MonoBehaviourSingleton<InGameUIHandler>.Inst.ShowResultFailure();
	}

	public void ReviveGamePlayer()
	{
		// deleRevival runs as the callback of the player's revival action.
		MonoBehaviourSingleton<InGameMain>.Inst.GamePlayer.RevivalAction(deleRevival);
	}
	private void deleRevival()
	{
		// Resets every monster AI, then puts the game player back into the ally list that OnPCDead
		// removed it from, so the PVE defeat check works again.
		for (int i = 0; i < MonsterMgr.MonsterList.Count; i++)
		{
			MonsterMgr.MonsterList[i].AIReset();
		}

		AllyPCList.Add(MonoBehaviourSingleton<InGameMain>.Inst.GamePlayer);

		//battle reset
		ImmortalMonoBehaviourSingleton<StageMgr>.Inst.GameStart(true);
	}

	private void checkNextGroupSpawn()
	{
		if (StageRoomMgr == null)
			return;

		StageRoomMgr.CheckNextGroupSpawn();
	}

	//해당 Room에 있는 몹들이 모두 죽은걸 검사
	private bool isRoomClear()
	{
		// The room is clear only when both the room manager and MonsterMgr report zero key
		// monsters; a null manager is treated as having none.
		if (StageRoomMgr != null && StageRoomMgr.GetKeyMonsterCount() > 0)
			return false;
		else
			if (MonsterMgr != null && MonsterMgr.GetKeyMonsterCount() > 0)
				return false;

		return true;
	}

	//해당 stage에 있는 몹들이 모두 죽는것을 검사
	private bool isStageClear(bool isKeyMob)
	{
		// Only a key mob's death can clear the stage, so other deaths return false at once.
		if (!isKeyMob)
			return false;

		// Same as isRoomClear, but it counts key monsters across all rooms of the stage.
		if (StageRoomMgr != null && StageRoomMgr.GetAllKeyMonsterCount() > 0)
			return false;
		else 
			if (MonsterMgr != null && MonsterMgr.GetKeyMonsterCount() > 0)
				return false;

		return true;
	}

	public float ShowCinematicCamera(bool active, int cinematicIndex = -1, System.Action onFinished = null, Transform target = null, bool showUI = true, bool showScene = false)
	{
		// The lull flag follows showScene, so hiding the camera with the defaults clears it again.
		MonoBehaviourSingleton<InGameMain>.Inst.IsLull = showScene;

		// The default UI is toggled only while the user is in game.
		if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo != null && 
			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.MySpace == MYSPACE.InGame)
			MonoBehaviourSingleton<InGameUIHandler>.Inst.ShowDefaultUI(showUI, false);

		// The value returned by CinematicCamera.Show is passed back to callers; processStageEnd
		// uses it as a wait time in seconds.
		return MonoBehaviourSingleton<CameraController>.Inst.CinematicCamera.Show(active, cinematicIndex, onFinished, target, showUI, showScene);
	}

	/// <summary>
	/// Looks up the first cinematic entry that matches both the current stage type and the
	/// requested action type and plays it; it returns 0 when none matches.
	/// </summary>
	public float StageActionCamera(Transform target, STAGE_ACTION_CAMERA_TYPE actionCameraType)
	{
		if (MainCameraActionInfo == null || MainCameraActionInfo.CameraStuffByStageType == null)
			return 0.0f;

		for (int i = 0; i < MainCameraActionInfo.CameraStuffByStageType.Length; i++)
		{
			if (MainCameraActionInfo.CameraStuffByStageType[i].STAGE_TYPE == ImmortalMonoBehaviourSingleton<GameMgr>.Inst.StageType)
			{
				for (int j = 0; j < MainCameraActionInfo.CameraStuffByStageType[i].CinematicStuffStageType.Length; j++)
				{
					if (MainCameraActionInfo.CameraStuffByStageType[i].CinematicStuffStageType[j].StageActionCameraType == actionCameraType)
						return playActionCamera(MainCameraActionInfo.CameraStuffByStageType[i].CinematicStuffStageType[j], target);
				}
			}
		}

		return 0.0f;
	}

	private float playActionCamera(CinematicStuffStageType stuff, Transform target, DefaultDelegate dele = null)
	{
		// Replaces any callback stored earlier, so only the most recent one runs when a cinematic
		// finishes.
		deleCinematic = dele;

		// An index of -1 means the entry has no cinematic camera, and the returned duration is 0.
		if (stuff.CinematicCameraIndex != -1)
			return ShowCinematicCamera(true, stuff.CinematicCameraIndex, onFinishedCinematicCamera, target, false, true);

		return 0.0f;
	}

	private DefaultDelegate deleCinematic;
	private void onFinishedCinematicCamera()
	{
		// Hides the cinematic camera, which also clears IsLull and shows the default UI again when
		// in game, before running the stored callback.
		ShowCinematicCamera(false);
		
		if (deleCinematic != null) 
			deleCinematic();
	}

	//PC의 Spawn Point를 리턴
	public Vector3 GetAllyPCSpawnPointPos(int index)
	{
		// Returns Vector3.zero when there is no room manager or no spawn point. Otherwise index
		// must be below the list count, or the list indexer throws.
		if (StageRoomMgr == null || StageRoomMgr.PCSpawnPointList == null || StageRoomMgr.PCSpawnPointList.Count <= 0)
			return Vector3.zero;

		return StageRoomMgr.PCSpawnPointList[index].position;
	}

	//PC의 Spawn Point를 리턴
	public Vector3 GetEnemyPCSpawnPointPos(int index)
	{
		// No null or range check is done here: the room manager and its enemy spawn list must
		// exist and hold the index.
		return StageRoomMgr.EnemyPCSpawnPointList[index].position;
	}

	//collider의 center가 타격에 중심이 되며 collider의 참조자가 주체 
	private List<TargetInfo> FindTargetInCollider(List<PC> list, BoxCollider collider, bool sort = false)
	{
		// Stays null until the first hit, so an empty result comes back as null rather than as an
		// empty list; callers must check for null.
		List<TargetInfo> listTarget = null;

		for (int i = 0; i < list.Count; i++)
		{
			if (list[i].IsDead())
				continue;

			// The hit test is an axis-aligned bounds overlap between the collider and each living
			// PC's character collider.
			if (collider.bounds.Intersects(list[i].CharCollider.bounds))
			{
				if (listTarget == null)
					listTarget = new List<TargetInfo>();

				TargetInfo target = new TargetInfo();
				target.Obj = list[i];
				target.Pos = list[i].CharTransform.position;
				// Distance is measured from collider.center to the PC's transform position and is
				// used only for the optional ascending sort.
				target.Distance = Vector3.Distance(collider.center, target.Pos);

				listTarget.Add(target);
			}
		}

		if (listTarget != null && sort)
		{
			listTarget.Sort((data1, data2) =>
			{
				return data1.Distance.CompareTo(data2.Distance);
			});
		}

		return listTarget;
	}

	//collider의 center가 타격에 중심이 되며 collider의 참조자가 주체 
	public List<TargetInfo> FindTargetInCollider(int targetLayer, BoxCollider collider, Vector3 pos, bool sort = false)
	{
		List<TargetInfo> listTarget = null;

		// Layer numbers choose the sources: the NPC layer searches monsters, the PC layer searches
		// allies, the enemy PC layer searches enemies, and the all-layer value searches all three
		// in that order.
		if (targetLayer == MonoBehaviourSingleton<InGameMain>.Inst.NPCLayerNumber || targetLayer == MonoBehaviourSingleton<InGameMain>.Inst.AllLayerNumber)
			listTarget = MonsterMgr.FindTargetInCollider(collider, pos, sort);

		if (targetLayer == MonoBehaviourSingleton<InGameMain>.Inst.PCLayerNumber || targetLayer == MonoBehaviourSingleton<InGameMain>.Inst.AllLayerNumber)
		{
			// Parts found by later sources are appended to the list; this method runs no sort over
			// the combined list.
			if (listTarget == null)
				listTarget = FindTargetInCollider(AllyPCList, collider, sort);
			else
			{
				List<TargetInfo> allyTargets = FindTargetInCollider(AllyPCList, collider);
				if (allyTargets != null)
					listTarget.AddRange(allyTargets);
			}
		}

		if (targetLayer == MonoBehaviourSingleton<InGameMain>.Inst.EnemyPCLayerNumber || targetLayer == MonoBehaviourSingleton<InGameMain>.Inst.AllLayerNumber)
		{
			if (listTarget == null)
				listTarget = FindTargetInCollider(EnemyPCList, collider, sort);
			else
			{
				List<TargetInfo> enemyTargets = FindTargetInCollider(EnemyPCList, collider, sort);
				if (enemyTargets != null)
					listTarget.AddRange(enemyTargets);
			}
		}

		return listTarget;
	}

	//collider의 center가 타격에 중심이 되며 collider의 참조자가 주체 
	private List<TargetInfo> FindTargetByProjectile(List<PC> list, Vector3 pos, float radius)
	{
		// Returns living PCs whose bounds a ray from pos, aimed at the bounds center, hits within
		// radius; the hit distance is stored as the distance.
		float dist = 0;
		List<TargetInfo> listTarget = null;
		Ray ray;

		for (int i = 0; i < list.Count; i++)
		{
			if (list[i].IsDead())
				continue;

			ray = new Ray(pos, (list[i].CharCollider.bounds.center - pos).normalized);
			if (!list[i].CharCollider.bounds.IntersectRay(ray, out dist))
				continue;

			// A hit distance of 0 or less is dropped, as is any hit beyond radius, which counts as
			// inside when it equals radius.
			if (dist > 0.0f && radius >= dist)
			{
				if (listTarget == null)
					listTarget = new List<TargetInfo>();

				TargetInfo target = new TargetInfo();
				target.Obj = list[i];
				target.Pos = list[i].CharTransform.position;
				target.Distance = dist;

				listTarget.Add(target);
			}
		}

		return listTarget;
	}

	//collider의 center가 타격에 중심이 되며 collider의 참조자가 주체 
	public List<TargetInfo> FindTargetByProjectile(int targetLayer, Vector3 pos, float radius)
	{
		List<TargetInfo> listTarget = null;

		if (targetLayer == MonoBehaviourSingleton<InGameMain>.Inst.NPCLayerNumber || targetLayer == MonoBehaviourSingleton<InGameMain>.Inst.AllLayerNumber)
			listTarget = MonsterMgr.FindTargetByProjectile(pos, radius);

		if (targetLayer == MonoBehaviourSingleton<InGameMain>.Inst.PCLayerNumber || targetLayer == MonoBehaviourSingleton<InGameMain>.Inst.AllLayerNumber)
		{
			if (listTarget == null)
				listTarget = FindTargetByProjectile(AllyPCList, pos, radius);
			else
			{
				List<TargetInfo> allyTargets = FindTargetByProjectile(AllyPCList, pos, radius);
				if (allyTargets != null)
					listTarget.AddRange(allyTargets);
			}
		}

		if (targetLayer == MonoBehaviourSingleton<InGameMain>.Inst.EnemyPCLayerNumber || targetLayer == MonoBehaviourSingleton<InGameMain>.Inst.AllLayerNumber)
		{
			if (listTarget == null)
				listTarget = FindTargetByProjectile(EnemyPCList, pos, radius);
			else
			{
				List<TargetInfo> enemyTargets = FindTargetByProjectile(EnemyPCList, pos, radius);
				if (enemyTargets != null)
					listTarget.AddRange(enemyTargets);
			}
		}

		// The merged list from monsters, allies and enemies is sorted by hit distance, nearest
		// first; a monster hit at 3 and an ally hit at 1 come back with the ally first.
		if (listTarget != null)
		{
			listTarget.Sort((data1, data2) =>
			{
				return data1.Distance.CompareTo(data2.Distance);
			});
		}

		return listTarget;
	}
	
	/// <summary>
	/// Shared scratch values that each nearest-target search resets on entry.
	/// </summary>
	private float minDist;
	private float distFromTarget;

	//가장 가까운 참조자 리턴
	private CommonChar FindNearestTarget(List<PC> list, Vector3 pos, float distance)
	{
		// A living PC counts only when it is strictly closer than distance and closer than the
		// best found so far; the start value of 99999 sets the largest distance that can win.
		minDist = 99999;
		distFromTarget = 0.0f;
		PC nearTarget = null;

		for (int i = 0; i < list.Count; i++)
		{
			if (list[i].IsDead())
				continue;

			distFromTarget = Vector3.Distance(list[i].CharTransform.position, pos);

			if (distance > distFromTarget && minDist > distFromTarget)
			{
				minDist = distFromTarget;
				nearTarget = list[i];
			}				
		}

		return nearTarget;
	}

	//mosnter, pc의 ally와 enemy구분하여 가장 가까운 참조자 리턴
	public CommonChar FindNearestTarget(int targetLayer, Vector3 pos, float distance)
	{
		CommonChar result = null;
		CommonChar monsterTarget = null;

		if (targetLayer == MonoBehaviourSingleton<InGameMain>.Inst.NPCLayerNumber || targetLayer == MonoBehaviourSingleton<InGameMain>.Inst.AllLayerNumber)
			result = MonsterMgr.FindNearestTarget(pos, distance);

		// Merges candidates by comparing actual distances to pos. A later candidate replaces the
		// current result only when strictly closer, so on a tie a monster beats an ally and an
		// ally beats an enemy.
		if (targetLayer == MonoBehaviourSingleton<InGameMain>.Inst.PCLayerNumber || targetLayer == MonoBehaviourSingleton<InGameMain>.Inst.AllLayerNumber)
		{
			monsterTarget = FindNearestTarget(AllyPCList, pos, distance);
			if (result == null)
				result = monsterTarget; 
			else if (monsterTarget != null && Vector3.Distance(pos, result.CharTransform.position) > Vector3.Distance(pos, monsterTarget.CharTransform.position))
				result = monsterTarget;
		}

		if (targetLayer == MonoBehaviourSingleton<InGameMain>.Inst.EnemyPCLayerNumber || targetLayer == MonoBehaviourSingleton<InGameMain>.Inst.AllLayerNumber)
		{
			monsterTarget = FindNearestTarget(EnemyPCList, pos, distance);
			if (result == null)
				result = monsterTarget; 
			else if (monsterTarget != null && Vector3.Distance(pos, result.CharTransform.position) > Vector3.Distance(pos, monsterTarget.CharTransform.position))
				result = monsterTarget;
		}

		return result;
	}
	
	//forward 방향에서 가장 가까운 참조자 리턴
	private CommonChar FindNearestTargetInSameDir(List<PC> list, Vector3 pos, Vector3 dir, float distance)
	{
		// Same nearest search, but a PC also has to lie in front of dir.
		minDist = 99999;
		distFromTarget = 0.0f;
		Vector3 tempPos = Vector3.zero;
		PC nearTarget = null;

		for (int i = 0; i < list.Count; i++)
		{
			if (list[i].IsDead())
				continue;

			tempPos = list[i].CharTransform.position - pos;
			distFromTarget = Vector3.Distance(list[i].CharTransform.position, pos);

			if (distance > distFromTarget && minDist > distFromTarget)
			{
				// A positive dot product means the PC is less than 90 degrees off dir. With dir
				// (1,0,0), a PC offset by (0,0,2) gives a dot of 0 and is skipped.
				if (Vector3.Dot(dir.normalized, tempPos.normalized) > 0)
				{
					minDist = distFromTarget;
					nearTarget = list[i];
				}
			}				
		}

		return nearTarget;
	}
	
	//forward 방향에서 가장 가까운 참조자 리턴
	public CommonChar FindNearestTargetInSameDir(int targetLayer, Vector3 pos, Vector3 dir, float distance)
	{
		CommonChar result = null;
		CommonChar monsterTarget = null;

		// Merges monster, ally and enemy candidates with the same strictly-closer rule as
		// FindNearestTarget.
		if (targetLayer == MonoBehaviourSingleton<InGameMain>.Inst.NPCLayerNumber || targetLayer == MonoBehaviourSingleton<InGameMain>.Inst.AllLayerNumber)
			result = MonsterMgr.FindNearestTargetInSameDir(pos, dir, distance);

		if (targetLayer == MonoBehaviourSingleton<InGameMain>.Inst.PCLayerNumber || targetLayer == MonoBehaviourSingleton<InGameMain>.Inst.AllLayerNumber)
		{
			monsterTarget = FindNearestTargetInSameDir(AllyPCList, pos, dir, distance);
			if (result == null)
				result = monsterTarget; 
			else if (monsterTarget != null && Vector3.Distance(pos, result.CharTransform.position) > Vector3.Distance(pos, monsterTarget.CharTransform.position))
				result = monsterTarget;
		}

		if (targetLayer == MonoBehaviourSingleton<InGameMain>.Inst.EnemyPCLayerNumber || targetLayer == MonoBehaviourSingleton<InGameMain>.Inst.AllLayerNumber)
		{
			monsterTarget = FindNearestTargetInSameDir(EnemyPCList, pos, dir, distance);
			if (result == null)
				result = monsterTarget; 
			else if (monsterTarget != null && Vector3.Distance(pos, result.CharTransform.position) > Vector3.Distance(pos, monsterTarget.CharTransform.position))
				result = monsterTarget;
		}

		return result;
	}

	//해당 범위 안에 참조자 List 얻기
	private List<TargetInfo> FindTargetInRange(List<PC> list, Vector3 pos, float range)
	{
		List<TargetInfo> listTarget = null;

		for (int i = 0; i < list.Count; i++)
		{
			if (list[i].IsDead())
				continue;

			float dist = Vector3.Distance(list[i].CharTransform.position, pos);
			// The range is inclusive, so a PC at exactly range is included.
			if (range >= dist)
			{
				if (listTarget == null)
					listTarget = new List<TargetInfo>();

				TargetInfo target = new TargetInfo();
				target.Obj = list[i];
				target.Pos = list[i].CharTransform.position;
				target.Distance = Vector3.Distance(pos, target.Pos);
				
				listTarget.Add(target);
			}
		}

		return listTarget;
	}

	//해당 범위 안에 참조자 List 얻기
	public List<TargetInfo> FindTargetInRange(int targetLayer, Vector3 pos, float range)
	{
		List<TargetInfo> listTarget = null;

		// The all-layer value searches monsters and both PC lists.
		if (targetLayer == MonoBehaviourSingleton<InGameMain>.Inst.NPCLayerNumber || targetLayer == MonoBehaviourSingleton<InGameMain>.Inst.AllLayerNumber)
			listTarget = MonsterMgr.FindTargetInRange(pos, range);

		if (targetLayer == MonoBehaviourSingleton<InGameMain>.Inst.AllLayerNumber || targetLayer == MonoBehaviourSingleton<InGameMain>.Inst.PCLayerNumber)
		{
			if (listTarget == null)
				listTarget = FindTargetInRange(AllyPCList, pos, range);
			else
			{
				List<TargetInfo> allyTargets = FindTargetInRange(AllyPCList, pos, range);
				if (allyTargets != null)
					listTarget.AddRange(allyTargets);
			}
		}
		if (targetLayer == MonoBehaviourSingleton<InGameMain>.Inst.AllLayerNumber || targetLayer == MonoBehaviourSingleton<InGameMain>.Inst.EnemyPCLayerNumber)
		{
			if (listTarget == null)
				listTarget = FindTargetInRange(EnemyPCList, pos, range);
			else
			{
				List<TargetInfo> enemyTargets = FindTargetInRange(EnemyPCList, pos, range);
				if (enemyTargets != null)
					listTarget.AddRange(enemyTargets);
			}
		}

		if (listTarget != null)
		{
			listTarget.Sort((data1, data2) =>
			{
				return data1.Distance.CompareTo(data2.Distance);
			});
		}

		return listTarget;
	}
	
	//mainCamera에 활성화 된 targetList을 반환
	//주로 TargetingSystem 클래스에서 사용
	public List<TargetInfo> FindTargetInMainCamera(List<PC> listChars)
	{
		List<TargetInfo> listTargets = null;

		for (int i = 0; i < listChars.Count; i++)
		{
			if (listChars[i].IsDead())
				continue;

			// Viewport coordinates run from 0 to 1 across the visible screen, and z is the depth
			// in front of the camera.
			Vector3 charPosInViewport = Camera.main.WorldToViewportPoint(listChars[i].CharTransform.position);

			// A PC counts only when it is in front of the camera and strictly inside the viewport;
			// a point exactly on an edge is left out.
			if (charPosInViewport.z > 0f && charPosInViewport.x > 0f && charPosInViewport.x < 1f && charPosInViewport.y > 0f && charPosInViewport.y < 1f)
			{
				if (listTargets == null)
					listTargets = new List<TargetInfo>();

				TargetInfo target = new TargetInfo();
				target.Obj = listChars[i];
				target.Pos = listChars[i].CharTransform.position;
				// The distance is fixed at 0 because only visibility matters here.
				target.Distance = 0.0f;

				listTargets.Add(target);
			}
		}

		return listTargets;
	}
	
	public List<TargetInfo> FindTargetInMainCamera(int targetLayer)
	{
		List<TargetInfo> listTargets = null;

		// Merges visible monsters, allies and enemies by layer number, in the same order as the
		// other target searches.
		if (targetLayer == MonoBehaviourSingleton<InGameMain>.Inst.NPCLayerNumber || targetLayer == MonoBehaviourSingleton<InGameMain>.Inst.AllLayerNumber)
			listTargets = MonsterMgr.FindTargetInMainCamera();
		if (targetLayer == MonoBehaviourSingleton<InGameMain>.Inst.PCLayerNumber || targetLayer == MonoBehaviourSingleton<InGameMain>.Inst.AllLayerNumber)
		{
			if (listTargets == null)
				listTargets = FindTargetInMainCamera(AllyPCList);
			else
			{
				List<TargetInfo> allyTargets = FindTargetInMainCamera(AllyPCList);
				if (allyTargets != null)
					listTargets.AddRange(allyTargets);
			}
		}
		if (targetLayer == MonoBehaviourSingleton<InGameMain>.Inst.EnemyPCLayerNumber || targetLayer == MonoBehaviourSingleton<InGameMain>.Inst.AllLayerNumber)
		{
			if (listTargets == null)
				listTargets = FindTargetInMainCamera(EnemyPCList);
			else
			{
				List<TargetInfo> enemyTargets = FindTargetInMainCamera(EnemyPCList);
				if (enemyTargets != null)
					listTargets.AddRange(enemyTargets);
			}
		}

		if (listTargets != null)
		{
			listTargets.Sort((data1, data2) =>
			{
				return data1.Distance.CompareTo(data2.Distance);
			});
		}

		return listTargets;
	}
   
	/// <summary>
	/// Forwards the lull to every ally PC, enemy PC and monster.
	/// </summary>
	public void OnLull() 
	{
        for (int index = 0; index < AllyPCList.Count; ++index)
			AllyPCList[index].OnLull();

        for (int index = 0; index < EnemyPCList.Count; ++index)
			EnemyPCList[index].OnLull();

        for (int index = 0; index < MonsterMgr.MonsterList.Count; ++index)
            MonsterMgr.MonsterList[index].OnLull();
    }

	//서버 전송용으로 sec 단위를 ms로 바꾸어 반환(int)
	public int GetClearTimeForNetModule() { return (int)(ImmortalMonoBehaviourSingleton<StageMgr>.Inst.TotalClearTimeOfStage * 1000); }

	/// <summary>
	/// Runs the base teardown first, then drops the callback, managers, PC lists, carried-over
	/// player state and camera asset so the destroyed singleton keeps no references to them.
	/// </summary>
	protected override void DestroyInSingleton()
	{
		base.DestroyInSingleton();

		UISetCurrRoom = null;
		_stageRoomMgr = null;
		_monsterMgr = null;

        if (_allyPCList != null)
            for (int index = 0; index < _allyPCList.Count; ++index)
                _allyPCList[index] = null;
		_allyPCList = null;

        if (_enemyPCList != null)
            for (int index = 0; index < _enemyPCList.Count; ++index)
                _enemyPCList[index] = null;
        _enemyPCList = null;

		GamePlayerEnergyTable = null;

		// The cool-time table is emptied before the reference is dropped.
		if (GamePlayerSkillCoolStartTimeTable != null)
			GamePlayerSkillCoolStartTimeTable.Clear();
		GamePlayerSkillCoolStartTimeTable = null;

		MainCameraActionInfo = null;
		_monsterMgr = null;
		_stageRoomMgr = null;
	}
}
