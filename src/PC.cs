/*
 * Player character. InitData chooses a skin from the mask item or the class default, applies it,
 * then InitDataSub sets HP, skills and collider grade, faces the character horizontally and leaves
 * the object inactive with Initialized set. The Use methods pass through to the skill manager.
 * Death notifies StageMgr, stops the AI and clears Initialized. RevivalAction plays a stand-up
 * animation and, once it ends, restores the mesh, idle state, collider, full HP and regeneration,
 * then grants three seconds of invincibility.
 */
using System.Collections;
using UnityEngine;

public class PC : CommonChar
{
	#region FIELD SERIALIZED
	[SerializeField] private SlowInfo[]				_deathSlowFx;
	#endregion FIELD SERIALIZED

	#region FIELD PRIVATE
	private AIPC		_aiPC = null;
	#endregion FIELD PRIVATE

	#region PROPERTY
	public SlowInfo[] DeathSlowFx
	{
		get { return _deathSlowFx; }
	}
	#endregion PROPERTY

	#region mono
	/// CommonChar를 상속한 클래스의 Awake() 에서 필수적으로 호출해줘야하는 함수.
	protected override void initInAwake()
	{
		initBaseMesh("baseBody");
	}
	#endregion mono

	#region FUNCTION
	/// Init() -> CAC -> MainScene::AfterStage()
	public void InitData(CharacterProperty charProp, int maskID)
	{
		_characterProperty = charProp;

		// Stays empty if neither mask data nor class data is found, and ChangeSkin is then called
		// with an empty name.
		string strModelName = string.Empty;
		MaskItemData maskData = Singleton<DataMgr>.Inst.GetMaskItemData(maskID);
		if(maskData == null)
		{
			PCData pcData = Singleton<DataMgr>.Inst.GetPCData(charProp.CharClass);
			if(pcData != null)
				strModelName = pcData.DefaultSkinName;
		}
		else
		{
			strModelName = maskData.MaskResourceName;
		}

		ChangeSkin(strModelName, string.Empty);

		// Runs after the skin change and reads _characterProperty, which was set from the same
		// charProp above.
		InitDataSub(charProp);

		addRendererList();
	}

	private void InitDataSub(CharacterProperty charProp)
	{
		OnChangeHP = changeHPBar;

		//Calculate the current HP and deploy it to the screen.
		CurLife = _characterProperty.GetLife();

		// GetPCData must return data here, because its fields are read without a null check.
		PCData pcData = charProp.GetPCData();
		setSkill(pcData);
		
		//Vertical Basis
		ColliderPassBlockGrade = pcData.ColliderGrade;
		//Horizontal Basis
		ViewHorizontal();

		// The character ends inactive even with Initialized true, so it has to be activated
		// separately before it appears.
		gameObject.SetActive(false);
		Initialized = true;
	}
	//End Function

	private void setSkill(PCData pcData)
	{
		// A zero index means the class has no skill in that slot.
		if (pcData.Dash_Skill_Index != 0)
			_skillMgr.AddDashSkill(pcData.Dash_Skill_Index);

		if (pcData.BackDash_Skill_Index != 0)
			_skillMgr.AddBackDashSkill(pcData.BackDash_Skill_Index);

		if (pcData.RushAttack_Skill_Index != 0)
			_skillMgr.AddRushSkill(pcData.RushAttack_Skill_Index);

		// Combo arrays end at their first zero. {101, 102, 0, 103} adds only 101 and 102.
		for (int i=0; i < pcData.GroundCombo_Skill_Index.Length; ++i)
		{
			if (pcData.GroundCombo_Skill_Index[i] == 0)
				break;

			_skillMgr.AddGroundComboSkill(pcData.GroundCombo_Skill_Index[i]);
		}

		for (int i=0; i < pcData.AirborneCombo_Skill_Index.Length; ++i)
		{
			if (pcData.AirborneCombo_Skill_Index[i] == 0)
				break;

			_skillMgr.AddAirborneComboSkill(pcData.AirborneCombo_Skill_Index[i]);
		}

		for (int i=0; i < pcData.MountCombo_Skill_Index.Length; ++i)
		{
			if (pcData.MountCombo_Skill_Index[i] == 0)
				break;

			_skillMgr.AddMountComboSkill(pcData.MountCombo_Skill_Index[i]);
		}

		for (int i=0; i < pcData.RangeCombo_Skill_Index.Length; ++i)
		{
			if (pcData.RangeCombo_Skill_Index[i] == 0)
				break;

			_skillMgr.AddRangeComboSkill(pcData.RangeCombo_Skill_Index[i]);
		}

		
		for (int i=0; i < pcData.AirCombo_Skill_Index.Length; ++i)
		{
			if (pcData.AirCombo_Skill_Index[i] == 0)
				break;

			_skillMgr.AddAirComboSkill(pcData.AirCombo_Skill_Index[i]);
		}


		// Swipe skills fill a single slot each through Set, unlike the combo lists, which are
		// appended to.
		if (pcData.SwipeUpGround_Skill_Index != 0)
			_skillMgr.SetSwipeUpGroundSkill(pcData.SwipeUpGround_Skill_Index);

		if (pcData.SwipeUpAirborne_Skill_Index != 0)
			_skillMgr.SetSwipeUpAirborneSkill(pcData.SwipeUpAirborne_Skill_Index);

		if (pcData.SwipeUpAir_Skill_Index != 0)
			_skillMgr.SetSwipeUpAirSkill(pcData.SwipeUpAir_Skill_Index);


		if (pcData.SwipeDownGround_Skill_Index != 0)
			_skillMgr.SetSwipeDownGroundSkill(pcData.SwipeDownGround_Skill_Index);

		if (pcData.SwipeDownAirborne_Skill_Index != 0)
			_skillMgr.SetSwipeDownAirborneSkill(pcData.SwipeDownAirborne_Skill_Index);

		if (pcData.SwipeDownAir_Skill_Index != 0)
			_skillMgr.SetSwipeDownAirSkill(pcData.SwipeDownAir_Skill_Index);
	}
	//End Function

	/// 어느 클래스에서건 Update가 끝난 후 실행하기 위해 오버라이딩된 함수.
	private void LateUpdate()
	{
		baseUpdate();
	}
	//End Function

	public void UseComboSkill()
	{
		GetSkillMgr().UseComboSkill();
	}

	/// <summary>
	/// Returns the skill manager's float result unchanged.
	/// </summary>
	public float UseSpecialSkillByIndex(int index)
	{
		return GetSkillMgr().UseSpecialSkillByIndex(index);
	}

	public void UseSwipeUpSkill()
	{
		GetSkillMgr().UseSwipeUpSkill();
	}

	public void UseSwipeDownSkill()
	{
		GetSkillMgr().UseSwipeDownSkill();
	}

	public void UseDashSkill()
	{
		GetSkillMgr().UseDashSkill();
	}

	public void UseBackDashSkill()
	{
		GetSkillMgr().UseBackDashSkill();
	}

	public void UseComboSkillBegin()
	{
		GetSkillMgr().UseComboSkillBegin();
	}

	public void UseComboSkillEnd()
	{
		GetSkillMgr().UseComboSkillEnd();
	}

	public bool UseRushSkill()
	{
		return GetSkillMgr().UseRushSkill();
	}

	protected override void onDeathEvent()
	{
		// _aiPC is used without a null check, so CreateAI must have run before the PC can die.
		ImmortalMonoBehaviourSingleton<StageMgr>.Inst.OnPCDead(this);

		_aiPC.AIRun(false);
		Initialized = false;
	}


	public void RevivalAction(DefaultDelegate dele)
	{
		showShadow(true, 0);
		// PlayStandup returns the animation length, and the rest of the revival waits for it.
		StartCoroutine(waitForRevivalAction(GetActionMgr().PlayStandup(), dele));
	}
	//End Function

	private IEnumerator waitForRevivalAction(float duration, DefaultDelegate dele)
	{
		yield return new WaitForSeconds(duration);

		// If a replacement mesh was in use, it is hidden and the original base mesh is restored
		// and forgotten.
		if (_originMesh != null)
		{
			_baseBodyTrans.gameObject.SetActive	(false						);
			updateBaseMeshInfo		(_originMesh, null);
			_originMesh = null													;
		}

		//Back Basic Wait Motion.
		SetCommonStatus(STATUS.IDLE);
		GetActionMgr().PlayIdle();

		//Activate Collider
		CharCollider.enabled = true;
		//Restore HP.
		CurLife = CharProp.GetLife();

		// Only the local player's HP bar shadow is forced to finish.
		if (this == MonoBehaviourSingleton<InGameMain>.Inst.GamePlayer)
		{
			MonoBehaviourSingleton<InGameUIHandler>.Inst.ForcedFinishHpBarShadow();
		}

		_passiveSkillMgr.Init();
		// Starts regeneration only when it is not already running, so revivals do not stack
		// coroutines.
		if (_progressLifePerSec == null)
		{
			_progressLifePerSec = StartCoroutine(progressLifePerSec());
		}

		// Three seconds of invincibility after standing up.
		SetStatusSpecial(STATUS.INVINCIBLE, 3.0f);
		if (dele != null) dele();
	}
	//End Function

	#region AI
	public void CreateAI(bool isPVP, bool isEnemy = false)
	{
		if (_aiPC != null)
		{
			return;
		}

		// The class name is appended without lowercasing; a class X loads "AIData/aidata_X", or
		// "AIData/aidata_X_pvp" in PVP.
		string codeName = "AIData/aidata_" + _characterProperty.CharClass;
		if (isPVP)
		{
			codeName += "_pvp";
		}

		AIData	data = MonoBehaviourSingleton<ResourceMgr>.Inst.LoadAiData("aidata", codeName, ".asset");

		_aiPC = gameObject.AddComponent<AIPC>();
		_aiPC.Init(data, this, isPVP, isEnemy);
		// The AI starts at once here, whereas NPC waits for SpawnAnim.
		_aiPC.OnStart();
	}
	//End Function

	public override void AIReset()
	{
		if (_aiPC == null)
		{
			return;
		}

		// Only the current skill is deleted; the AI itself is not reset.
		_aiPC.CurSkillDelete();
	}

	protected override void aICheckTarget(DamageInfo damageInfo)
	{
		if (_aiPC == null)
		{
			return;
		}

		// Retargets the attacker only while auto battle is on.
		if (!ImmortalMonoBehaviourSingleton<StageMgr>.Inst.IsAutoBattleOn)
		{
			return;
		}

		_aiPC.CheckTarget(damageInfo.Attacker);
	}

	public override void AIRun(bool isOn, bool resetAI = false)
	{
		if (_aiPC == null)
		{
			return;
		}

		_aiPC.AIRun(isOn, resetAI);
	}

	public CommonChar GetTarget()
	{
		// Requires CreateAI to have run, as _aiPC is not checked.
		return _aiPC.GetTarget();
	} 
	#endregion AI
	#endregion FUNCTION
}
