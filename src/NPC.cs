/*
 * Enemy character reused through an object pool. InitData loads data for a mob index, builds its
 * property, AI and UI callbacks, and refuses while Initialized is true. SpawnAnim sets
 * Initialized, so each cycle runs InitData and then SpawnAnim. Despawn removes the NPC from
 * MonsterMgr, clears Initialized, and recycles it at once or after a delay. Angry mode flips a
 * colour on a repeating invoke until EndAngryMode cancels it.
 */
using Torvabex;
using UnityEngine;

public class NPC : CommonChar
{
	#region DELEGATE
	public delegate void delegateOnKill();
	#endregion DELEGATE

	#region EVENT
	public event delegateOnKill OnKill;
	#endregion EVENT

	#region FIELD SERIALIZE
	[SerializeField] private	bool	_isKeyMob = false;
	#endregion FIELD SERIALIZE

	#region FIELD PRIVATE
	private int _mobIndex;
	/// <summary>
	/// Reset to false in InitData and set to true by MonsterMgr.Despawn.
	/// </summary>
	public bool IsCompleteDespawn = false;
	#endregion FIELD PRIVATE

	#region FIELD PRIVATE AI
	private AINPC _aiNPC = null;
	#endregion FIELD PRIVATE AI

	#region FIELD PRIVATE ANGRYMODE
	private bool _isAngryModeBlink = true;
	#endregion FIELD PRIVATE ANGRYMODE

	#region PROPERTY
	public bool IsKeyMob
	{
		get { return _isKeyMob; }
		set { _isKeyMob = value; }
	}

	public int MobIndex
	{
		get { return _mobIndex; }
	}
	#endregion PROPERTY

	#region mono
	/// CommonChar를 상속한 클래스의 Awake() 에서 필수적으로 호출해줘야하는 함수.
	protected override void initInAwake()
	{
		initBaseMesh("basebody");
	}
	#endregion mono

	#region FUNCTION
	public bool InitData(int index)
	{
		// Returns false between SpawnAnim and Despawn, so the same NPC is never initialized twice
		// in one cycle.
		if (Initialized)
		{
			return false;
		}

		IsCompleteDespawn = false;
		_mobIndex = index;

		NPCData data = Singleton<DataMgr>.Inst.GetNPCData(_mobIndex);

		// On a missing entry, IsCompleteDespawn and _mobIndex have already been overwritten before
		// the method returns false.
		if(data == null)
		{
			Debug.LogWarning("##[Warning]## Invalid NPC ID : " + index);
			return false;
		}

		returnShader();
		CharCollider.enabled = true;
		_characterProperty = new CharacterProperty(data);
		// Every NPC gets the Enemy relation; a FRIEND faction only changes the GameObject layer.
		_characterProperty.Relation = RELATION_TYPE.Enemy;
		if(data.Faction == FACTIONTYPE.FRIEND)
			gameObject.layer = 10;

		ColliderPassBlockGrade = data.ColliderPassGrade;

		//Life(HP) update
		CurLife = 0;
		OnChangeHP = changeHPBar;

		// Monsters with the FIXTURE move type get no battle area check.
		if (CharProp.MoveType != MOVETYPE.FIXTURE)
		{
			CheckBattleArea = ImmortalMonoBehaviourSingleton<StageMgr>.Inst.StageRoomMgr.CheckBattleArea;
		}

		// Does nothing if an AI already exists, so a pooled NPC keeps the AI built on its first
		// use.
		createAI();

		// Plain assignment replaces any earlier handlers, so reuse from the pool does not stack
		// callbacks.
		OnKill = MonoBehaviourSingleton<InGameUIHandler>.Inst.OnNPCKill;
		OnDamage = MonoBehaviourSingleton<InGameUIHandler>.Inst.OnDamageToNPC;

		addRendererList();
		return true;
	}
	//End Function

	/// 어느 클래스에서건 Update가 끝난 후 실행하기 위해 오버라이딩된 함수.
	private void LateUpdate()
	{
		baseUpdate();
	}
	//End Function

	/// SpawnAnim() -> BattleArea
	public void SpawnAnim()
	{
		UpdateDefaultMaterialColor();
		SpawnAction();

		// Boss Name div.
		if( (int)_characterProperty.GetNPCData().CharacterGrade >= (int)CHARACTERGRADE.BOSS )
		{
			// Grades at or above BOSS show the boss name.
			MonoBehaviourSingleton<InGameUIHandler>.Inst.ShowBossName(this);
		}

		if (_aiNPC != null)
		{
			_aiNPC.OnStart();
		}

		// Setting Initialized last completes the cycle that InitData checks.
		Initialized = true;
	}
	//End Function

	/// 자식에 따라 Despawn이 다른 경우가 있어서 가상화함. (NPC, MonsterBoss)
	/// if (duration <= 0.0f) -> ObjectPool
	public override void Despawn(float duration)
	{
		// Taking the NPC out of the list first stops target queries from finding it during any
		// despawn delay.
		ImmortalMonoBehaviourSingleton<StageMgr>.Inst.MonsterMgr.MobDead(this);

		Initialized = false;

		if (duration <= 0.0f)
		{
			ImmortalMonoBehaviourSingleton<StageMgr>.Inst.MonsterMgr.Despawn(this);
		}
		else
		{
			// Invoke looks the method up by name, so the string must match the private method
			// below.
			Invoke("despawnAfterDuration", duration);
		}
	}
	//End Function

	private void despawnAfterDuration()
	{
		// Guards against the stage or its manager being gone by the time the delayed call fires.
		if (ImmortalMonoBehaviourSingleton<StageMgr>.Inst != null &&
			ImmortalMonoBehaviourSingleton<StageMgr>.Inst.MonsterMgr != null)
		{
			ImmortalMonoBehaviourSingleton<StageMgr>.Inst.MonsterMgr.Despawn(this);
		}
	}

	protected override void onDeathEvent()
	{
		// The kill count rises before OnKill runs, so handlers see the updated total.
		++ImmortalMonoBehaviourSingleton<StageMgr>.Inst.TotalMonsterKillCount;
		if(OnKill != null)
			OnKill();
		
		AIRun(false, true);
	}
	//End Function

	#region VirtualFunction
	public override bool IsAngryModeAnim()
	{
		return _isAngryModeAnim;
	}

	public override void StartAngryMode()
	{
		ChangeAngryModeColor(_isAngryModeBlink);
		MonoBehaviourSingleton<InGameUIHandler>.Inst.SetBossNameColorAsFury();

		_isAngryModeAnim = true;
		// PlayAngryMode returns the animation length, after which the anim flag clears. Blinking
		// starts at once and repeats at the action manager's interval.
		Invoke("endAnimAngryMode", GetActionMgr().PlayAngryMode());
		InvokeRepeating("angryModeBlink", 0.0f, GetActionMgr().GetAngryModeBlinkTime());
	}

	public override void EndAngryMode()
	{
		MonoBehaviourSingleton<InGameUIHandler>.Inst.SetBossNameColorAsNormal();

		// Only the blinking stops; the colour keeps whichever state the last blink left.
		CancelInvoke("angryModeBlink");
	}

	private void endAnimAngryMode()
	{
		_isAngryModeAnim = false;
	}

	private void angryModeBlink()
	{
		_isAngryModeBlink = !_isAngryModeBlink;
		ChangeAngryModeColor(_isAngryModeBlink);
	}
	#endregion VirtualFunction

	#region AI
	private void createAI()
	{
		if (_aiNPC != null)
		{
			return;
		}

		string codeName = CharProp.GetNPCData().CodeName;

		int lineBound = codeName.LastIndexOf( "/");

		// Inserts the prefix after the last '/'. "Mob/Orc" becomes "AIData/mob/aidata_orc"; with
		// no slash the index is -1, so "Orc" becomes "AIData/aidata_orc".
		codeName = codeName.Insert(lineBound + 1, "aidata_");
		codeName = "AIData/" + codeName.ToLower();

		AIData	data = MonoBehaviourSingleton<ResourceMgr>.Inst.LoadAiData("aidata", codeName, ".asset");

		_aiNPC = gameObject.AddComponent<AINPC>();
		_aiNPC.Init(data, this);
	}

	public override void AIReset()
	{
		if (_aiNPC == null)
		{
			return;
		}

		// Resets the AI and also deletes its current skill.
		_aiNPC.AIReset();
		_aiNPC.CurSkillDelete();
	}

	public override void AIRun(bool isOn, bool resetAI = false)
	{
		if (_aiNPC == null)
		{
			return;
		}

		_aiNPC.AIRun(isOn, resetAI);
	}
	#endregion AI
	#endregion FUNCTION
}
