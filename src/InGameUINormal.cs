/*
 * Drives the in-game HUD for normal stages: player portrait, level, name and HP bar, room
 * progress, auto-battle and auto-skill toggles, a clear timer with a star rating, a stage combo
 * panel and arrows toward off-screen key monsters. Awake hides the optional parts, and ShowUI()
 * fills them from the GameMgr, StageMgr and DataMgr singletons. ShowUI() then starts
 * UpdateKeyMobNotice on a 0.1 second repeat, which refreshes the elapsed time, drops stars as
 * thresholds pass, places the arrows and shows the go-next marker once no monsters remain. The
 * auto toggles write StageMgr flags and PlayerPrefs.
 */
using UnityEngine;

public class InGameUINormal : MonoBehaviour
{
	public UIRoomProgress UIRoomProgress;	// 진행률
	public UISprite SprGoNextRoom;			// 다음으로 이동
	public UIHPBar UserInfoPCHPBar;
	
	[SerializeField] private UILabel		_UserInfoNickName;			// 닉네임
	[SerializeField] private UISprite       _sprUserInfoVIPLevel;       // VIP 프레임
	[SerializeField] private UISprite       _sprUserInfoFace;           // 아바타 사진
	[SerializeField] private UILabel        _lblUserInfoPCLevel;        // UserInfo PC Level

	[SerializeField] private GameObject		_goAutoBattle;
	[SerializeField] private GameObject		_goAutoBattleOn;
	[SerializeField] private GameObject		_goAutoSkill;
	[SerializeField] private GameObject		_goAutoSkillOn;

	[SerializeField] private GameObject		_goKeyMobNoticeLeft;
	[SerializeField] private GameObject		_goKeyMobNoticeRight;

	public UIStick Stick = null;
	
	// Skill 버튼들
	public UISpecialSkillButton[] SkillButtons;

	// 시간제한/ stageCombo
	[SerializeField] private GameObject     _goProgressTimeOfStage;
	[SerializeField] private UILabel		_lblProgressTime;			// 소요시간
	[SerializeField] private GameObject[]   _goProgressTimeStar;		// Star
	[SerializeField] private UILabel		_lblProgressTimeByLimit;	// 제한시간
	[SerializeField] private UICtrlStageCombo _uiCtrlStageCombo = null;	// 컴보
	
	//## 클리어시간
	private StageData _stageData = null;
	/// <summary>
	/// Seconds of elapsed stage time allowed for two and three stars; these defaults stay in effect
	/// unless ShowUI() finds stage data for a town main spot.
	/// </summary>
	private int _clearTime_2Star = 180;
	private int _clearTime_3Star = 120;
	/// <summary>
	/// Stars still shown, stepping from 3 to 2 to 1 in UpdateKeyMobNotice; the first star is never
	/// hidden.
	/// </summary>
	private int _starPoint = 3;
	
	private bool	_isKeyMobOffScreenLeft = false;
	private bool	_isKeyMobOffScreenRight = false;
	/// <summary>
	/// Last seen answer to whether any monster exists, so the go-next marker is toggled only when
	/// that answer changes.
	/// </summary>
	private bool	_isExistMob = false;	// 몹이 존재의유	
	private Vector3 _cameraViewportPos = Vector3.zero;


	// MonoBehaviour Functions
	private void Awake()
	{		
		// Hidden until ShowUI() decides which parts apply to the current stage and auto state.
		NGUITools.SetActive(this._goProgressTimeOfStage, false);
		NGUITools.SetActive(this.SprGoNextRoom.gameObject, false);
		
		NGUITools.SetActive(this._goKeyMobNoticeLeft, false);
		NGUITools.SetActive(this._goKeyMobNoticeRight, false);

		NGUITools.SetActive(this._goAutoBattleOn, false);
		NGUITools.SetActive(this._goAutoSkillOn, false);
	}


	public void ShowUI()
	{
		// 캐릭터 클래스별 아이콘 처리
		ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetImageByCharacterClass(ref _sprUserInfoFace,
			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterClass);

		_lblUserInfoPCLevel.text = ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetStringUserInfoByLevel(string.Empty,
			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetLevel().ToString(), string.Empty);

		this._UserInfoNickName.text = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.BaseInfo.mName;

		GameUIMgr.SetFrameAndFace(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.Info.mBadgeID, ref this._sprUserInfoVIPLevel);
		this.UserInfoPCHPBar.Finished = true;


		this.UIRoomProgress.Init(ImmortalMonoBehaviourSingleton<StageMgr>.Inst.TotalRoomCount, ImmortalMonoBehaviourSingleton<StageMgr>.Inst.CurrRoomIndex);

		
		// Without a current spot the method returns here, so the star reset, the go-next marker
		// and the repeating UpdateKeyMobNotice are never started.
		var spotInfo = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetCurrSpot();
		if(spotInfo == null)
		{
			Debug.LogError("##[Error] No Exist SpotInfo_Client");
			return;
		}
		
		// 메인 spot
		if(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.StageType == STAGE_TYPE.TOWN && 
			spotInfo != null && ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.IsMainSpot(spotInfo.Data.SpotType))
		{
			// The timer and combo are set up only for a town stage whose spot is a main spot; a
			// missing StageData also returns before the repeating update is started.
			this._stageData = Singleton<DataMgr>.Inst.GetStageData(spotInfo.StageID);
			if(this._stageData == null)
			{
				Debug.LogError("##[Error] Not Find StageData : " + spotInfo.StageID);
				return;
			}
			
			NGUITools.SetActive(this._goProgressTimeOfStage, true);
			this._clearTime_2Star = this._stageData.ClearTime_2Star;
			this._clearTime_3Star = this._stageData.ClearTime_3Star;
			this._lblProgressTimeByLimit.text = getProgressTime(this._clearTime_3Star);
			this._lblProgressTime.text = getProgressTime((int)ImmortalMonoBehaviourSingleton<StageMgr>.Inst.TotalClearTimeOfStage);
			
			// Combo
			if(this._uiCtrlStageCombo != null)
			{
				// A StageComboClear of 1 hides the combo panel; otherwise InitStageCombo, passed
				// false for that case and StageMgr's max count by reference, decides whether the
				// panel is shown.
				if(ImmortalMonoBehaviourSingleton<StageMgr>.Inst.StageComboClear == 1)
				{					
					this._uiCtrlStageCombo.gameObject.SetActive(false);
				}					
				else
				{
					if(  this._uiCtrlStageCombo.InitStageCombo(this._stageData, ImmortalMonoBehaviourSingleton<StageMgr>.Inst.StageComboClear == 1,
						ref ImmortalMonoBehaviourSingleton<StageMgr>.Inst.StageComboMaxCount) )
					this._uiCtrlStageCombo.gameObject.SetActive(true);
				else
					this._uiCtrlStageCombo.gameObject.SetActive(false);
				}
			}
		}
		else
		{
			if(this._uiCtrlStageCombo != null)
				this._uiCtrlStageCombo.gameObject.SetActive(false);
		}			
		
		// Every star and the 3-star limit are reset here for main-spot and other stages alike, so
		// the rating always starts from three stars.
		for(int i=0; i<this._goProgressTimeStar.Length; i++)
		{
			NGUITools.SetActive(this._goProgressTimeStar[i], true);
		}
		this._lblProgressTimeByLimit.text = getProgressTime(this._clearTime_3Star);		
		this._starPoint = 3;
		
		// With no monsters in the room the go-next marker is shown at once.
		this._isExistMob = ImmortalMonoBehaviourSingleton<StageMgr>.Inst.MonsterMgr.MonsterList.Count > 0;
		NGUITools.SetActive(this.SprGoNextRoom.gameObject, !this._isExistMob);

		// Runs UpdateKeyMobNotice immediately and then every 0.1 seconds.
		InvokeRepeating("UpdateKeyMobNotice", 0, 0.1f);
	}
	
	
	// AutoButton on/off
	public void ShowAutoBattle(bool isShow)
	{		
		NGUITools.SetActive(this._goAutoBattle, isShow);
		// Hiding the auto-battle button also switches auto battle off in StageMgr and hides the
		// auto-skill button.
		if(isShow == false)
		{
			ImmortalMonoBehaviourSingleton<StageMgr>.Inst.IsAutoBattleOn = false;
			this.ShowAutoSkill(false);
		}
	}
	/// <summary>
	/// Turning auto battle on also makes its button visible, and the auto-skill button follows the
	/// new state.
	/// </summary>
	public void OnAutoBattle(bool isOn)
	{
		if(isOn == true)
		{
			this.ShowAutoBattle(true);
		}
		
		NGUITools.SetActive(this._goAutoBattleOn, isOn);
		
		ImmortalMonoBehaviourSingleton<StageMgr>.Inst.IsAutoBattleOn = isOn;
		this.ShowAutoSkill(isOn);
		
		// PVP stages leave the saved auto-battle preference unchanged.
		if(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.IsStageOfPVP() == true)
			return;
		
		GlobalFunction.SetPlayerPrefsBool(MonoBehaviourSingleton<InGameUIHandler>.Inst.GetPlayerPrefsKeyByAutoBattle(), isOn);
	}
	
	public void ShowAutoSkill(bool isShow)
	{
		NGUITools.SetActive(this._goAutoSkill, isShow);
	}
	/// <summary>
	/// The auto-skill preference is saved whatever the stage type.
	/// </summary>
	public void OnAutoSkill(bool isOn)
	{		
		ImmortalMonoBehaviourSingleton<StageMgr>.Inst.IsAutoSkillOn = isOn;
		
		NGUITools.SetActive(this._goAutoSkillOn, isOn);
		
		GlobalFunction.SetPlayerPrefsBool(MonoBehaviourSingleton<InGameUIHandler>.Inst.GetPlayerPrefsKeyByAutoSkill(), isOn);
	}
	
	
	/////////////////////////////////////////////////////////
	// Event
	// AutoBattle
	public void OnPressAutoBattle() // Button notification
	{
		// Presses are ignored before the game starts, without a player and while the player is in
		// the SPAWN status.
		if(MonoBehaviourSingleton<InGameMain>.Inst.IsGameStart == false)
			return;				
		
		if(MonoBehaviourSingleton<InGameMain>.Inst.GamePlayer == null)
			return;
		
		if(GlobalFunction.IsStatus(MonoBehaviourSingleton<InGameMain>.Inst.GamePlayer.CurStatus, STATUS.SPAWN))
			return;
		
		// toggle
		OnAutoBattle(!ImmortalMonoBehaviourSingleton<StageMgr>.Inst.IsAutoBattleOn);
		
		// AIRun receives the flag that OnAutoBattle has just written.
		MonoBehaviourSingleton<InGameMain>.Inst.GamePlayer.AIRun(ImmortalMonoBehaviourSingleton<StageMgr>.Inst.IsAutoBattleOn, false);
	}
	
	public void OnPressAutoSkill() // Button notification
	{
		if(MonoBehaviourSingleton<InGameMain>.Inst.IsGameStart == false)
			return;
		
		// toggle
		OnAutoSkill(!ImmortalMonoBehaviourSingleton<StageMgr>.Inst.IsAutoSkillOn);
	}


	private void UpdateKeyMobNotice()
	{
		if(MonoBehaviourSingleton<InGameMain>.Inst.IsGameStart == false)
			return;
		
		// 소요시간
		this._lblProgressTime.text = getProgressTime((int)ImmortalMonoBehaviourSingleton<StageMgr>.Inst.TotalClearTimeOfStage);
		
		// Time set star
		if(this._starPoint == 3)
		{
			if(ImmortalMonoBehaviourSingleton<StageMgr>.Inst.TotalClearTimeOfStage > this._clearTime_3Star)
			{
				NGUITools.SetActive(this._goProgressTimeStar[2], false);
				this._lblProgressTimeByLimit.text = getProgressTime(this._clearTime_2Star);
				this._starPoint = 2;
			}
		}
		else if(this._starPoint == 2)
		{
			if(ImmortalMonoBehaviourSingleton<StageMgr>.Inst.TotalClearTimeOfStage > this._clearTime_2Star)
			{
				NGUITools.SetActive(this._goProgressTimeStar[1], false);
				// Past the two-star time there is no limit left to show.
				this._lblProgressTimeByLimit.text = "";
				this._starPoint = 1;
			}
		}
		
		if(MonoBehaviourSingleton<InGameMain>.Inst.IsGameStart == false) return;

		if(Camera.main == null)
			return;

		// Reset each tick so the arrows disappear when no key monster is off screen.
		this._isKeyMobOffScreenLeft = false;
		this._isKeyMobOffScreenRight = false;
		
		if(ImmortalMonoBehaviourSingleton<StageMgr>.Inst.MonsterMgr != null)
		{
			// Every key monster overwrites both flags, so the arrows follow the last key monster
			// in MonsterList order; a viewport x below 0 lies left of the view and above 1 lies
			// right of it.
			foreach(var it in ImmortalMonoBehaviourSingleton<StageMgr>.Inst.MonsterMgr.MonsterList)
			{
				if(it.IsKeyMob == false) continue;

				this._cameraViewportPos = Camera.main.WorldToViewportPoint(it.transform.position);
				this._isKeyMobOffScreenLeft = this._cameraViewportPos.x < 0f;
				this._isKeyMobOffScreenRight = this._cameraViewportPos.x > 1f;
			}
		}

		this._goKeyMobNoticeLeft.SetActive(this._isKeyMobOffScreenLeft);
		this._goKeyMobNoticeRight.SetActive(this._isKeyMobOffScreenRight);
		
		//## 몹상태 변경 및 화살표
		if(_isExistMob != (ImmortalMonoBehaviourSingleton<StageMgr>.Inst.MonsterMgr.MonsterList.Count > 0) )
		{
			_isExistMob = ImmortalMonoBehaviourSingleton<StageMgr>.Inst.MonsterMgr.MonsterList.Count > 0;
			NGUITools.SetActive(this.SprGoNextRoom.gameObject, !_isExistMob);
		}
	}
	
	
	/// <summary>
	/// Formats seconds as minutes:seconds with a 9:59 cap: 125 gives 2:05, while 600 or more gives
	/// 9:59.
	/// </summary>
	string getProgressTime(int progressTime)
	{
		if(progressTime > 599)
			return "9:59";
		
		return (progressTime/60).ToString("0") +":"+ (progressTime%60).ToString("00");
	}

	public void CheckStageCombo(STAGECOMBO stageCombo)
	{
		if(this._uiCtrlStageCombo != null)
		{
			this._uiCtrlStageCombo.CheckStageCombo(stageCombo);
		}
	}	
	

	void OnDestroy()
	{
		this.UIRoomProgress = null;
		this.SprGoNextRoom = null;
		this.UserInfoPCHPBar = null;
		
		this._UserInfoNickName = null;
		this._sprUserInfoVIPLevel = null;
		this._sprUserInfoFace = null;
		this._lblUserInfoPCLevel = null;
		
		this._goAutoBattle = null;
		this._goAutoBattleOn = null;
		this._goAutoSkill = null;
		this._goAutoSkillOn = null;

		this._goKeyMobNoticeLeft = null;
		this._goKeyMobNoticeRight = null;
		
		// Each skill button slot is cleared before the array itself is released.
		if(SkillButtons != null)
		{
			for (int i = 0; i < SkillButtons.Length; ++i)
				SkillButtons[i] = null;
		}
		SkillButtons = null;
	}

	/// <summary>
	/// Shows or hides the whole HUD; hiding clears the stick's touches before the object is
	/// deactivated.
	/// </summary>
	public void ShowUI(bool show)
	{
		if (!show)
		{
			Stick.TouchClear();
		}
		gameObject.SetActive(show);
	}
}
