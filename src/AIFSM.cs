using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class AIFSM : MonoBehaviour
{
	protected class SkillDataSimpleInfo
	{
		public int SkillID;

		public bool IsSelectSkill;

		public int SkillPriority;
	}

	protected enum AI_STATE
	{
		None,
		Idle,
		Move,
		Attack,
		Direction,
		MaxState
	}

	[SerializeField]
	protected AI_STATE _state;

	protected AIData _aiData;

	protected CommonChar _owner;

	protected CommonChar _target;

	protected AI_MOVETYPE _aiMoveType = AI_MOVETYPE.TargetPos;

	protected AI_GRADE _aiGrade;

	protected float _routineTime;

	private AIData.Phase _curPhase;

	protected AIData.Phase _nextPhase;

	private AI_STATE _newState = AI_STATE.Idle;

	protected AIData.Move _currMove;

	protected AIData.AttackPoseData _currSkill;

	protected List<SkillDataSimpleInfo> _listSkillDataInfo = new List<SkillDataSimpleInfo>();

	protected Vector3 _posTarget;

	protected float _waitTime;

	private string _aiMethodName;

	private bool _checkTargetStatus;

	protected Dictionary<AIData.Phase, List<AIData.AttackPose>> _attackPoseList = new Dictionary<AIData.Phase, List<AIData.AttackPose>>();

	private List<int> listCanFireSkillID = new List<int>();

	private float totalProbability;

	private Vector3 _tempPos = Vector3.zero;

	private Vector3 _myTempPos;

	private float _notMoveTime;

	protected AI_STATE State
	{
		get
		{
			return _state;
		}
		set
		{
			_state = value;
		}
	}

	protected AI_STATE NewState
	{
		get
		{
			return _newState;
		}
		set
		{
			_newState = value;
			// Leaving Move for any other state zeroes movement at once.
			if (_newState != AI_STATE.Move)
			{
				OnMoveStop();
			}
		}
	}

	protected AIData.Phase CurPhase
	{
		get
		{
			return _curPhase;
		}
		set
		{
			_curPhase = value;
		}
	}

	public virtual void OnStart()
	{
	}

	public void AIRun(bool isOn, bool resetAI = false)
	{
		if (!base.gameObject.activeInHierarchy)
		{
			return;
		}
		if (isOn)
		{
			// State is reset to None so that NextState sees a change and restarts IdleState even
			// if the AI was already idle.
			State = AI_STATE.None;
			NewState = AI_STATE.Idle;
			NextState();
		}
		else
		{
			CancelInvoke("InvokeSetTargetPosInRealTime");
			StopAllCoroutines();
			OnMoveStop();
			State = AI_STATE.None;
		}
		if (resetAI)
		{
			CurPhase = null;
			_nextPhase = null;
		}
	}

	public void CurSkillDelete()
	{
		_currSkill = null;
	}

	protected virtual IEnumerator NoneState()
	{
		yield return null;
	}

	protected virtual IEnumerator IdleState()
	{
		yield return null;
	}

	protected virtual IEnumerator MoveState()
	{
		yield return null;
	}

	protected virtual IEnumerator AttackState()
	{
		yield return null;
	}

	protected bool IsIdleTransition()
	{
		if (Target != null && !Target.IsDead())
		{
			return false;
		}
		return true;
	}

	protected bool IsMoveTransition()
	{
		if (_owner.CharProp.MoveType == MOVETYPE.FIXTURE)
		{
			return false;
		}
		_currMove = GetMove(CurPhase);
		Vector3 targetPosByMoveType = GetTargetPosByMoveType();
		// Vector3.one means "no reachable skill position". A real destination of exactly (1,1,1)
		// would also be read as "no move".
		if (targetPosByMoveType == Vector3.one)
		{
			return false;
		}
		_posTarget = targetPosByMoveType;
		return true;
	}

	protected bool IsAttackTransition()
	{
		_currSkill = FindPossbieSkill();
		if (_currSkill == null)
		{
			return false;
		}
		return true;
	}

	protected void NextState()
	{
		if (State != NewState)
		{
			State = NewState;
			// The coroutine is started by name, so each state needs a method called
			// "<State>State", for example "AttackState". StopAllCoroutines in AIRun is what ends
			// it.
			_aiMethodName = State.ToString() + "State";
			StartCoroutine(_aiMethodName);
		}
	}

	protected bool IsPlayAIStatus(STATUS status)
	{
		if (_owner.IsDead() || !MonoBehaviourSingleton<InGameMain>.Inst.IsGameStart || MonoBehaviourSingleton<InGameMain>.Inst.IsLull || GlobalFunction.IsStatus(status, STATUS.SPAWN) || GlobalFunction.IsStatus(status, STATUS.RUSH) || GlobalFunction.IsStatus(status, STATUS.INVISABLE) || GlobalFunction.IsStatus(status, STATUS.DAMAGED) || GlobalFunction.IsStatus(status, STATUS.PUSHED) || GlobalFunction.IsStatus(status, STATUS.PULLED) || GlobalFunction.IsStatus(status, STATUS.AIRBORNE) || GlobalFunction.IsStatus(status, STATUS.DOWNED) || GlobalFunction.IsStatus(status, STATUS.FALLED) || GlobalFunction.IsStatus(status, STATUS.ROLLED) || GlobalFunction.IsStatus(status, STATUS.THROWN) || GlobalFunction.IsStatus(status, STATUS.STUN) || GlobalFunction.IsStatus(status, STATUS.FROZEN))
		{
			return false;
		}
		return true;
	}

	protected void OnMoveStop()
	{
		_owner.Move(0f, 0f);
	}

	protected void ViewHorizontal()
	{
		if (!(Target == null) && !GlobalFunction.IsStatus(_owner.CurStatus, STATUS.STUN) && !GlobalFunction.IsStatus(_owner.CurStatus, STATUS.FROZEN))
		{
			if (_owner.CharTransform.position.x < Target.CharTransform.position.x)
			{
				_owner.ViewRight();
			}
			else
			{
				_owner.ViewLeft();
			}
		}
	}

	private bool IsPossibleSkillByStatus(AIData.AttackPose attackPose)
	{
		if (attackPose == null)
		{
			return false;
		}
		if (Target == null || Target.IsDead())
		{
			return false;
		}
		// Poses marked Air need the owner airborne, and poses marked Ground need it grounded. Any
		// other value allows both.
		if ((!_owner.IsAir && attackPose.MyAttackPos == AI_MY_POS_STATUS.Air) || (_owner.IsAir && attackPose.MyAttackPos == AI_MY_POS_STATUS.Ground))
		{
			return false;
		}
		if (attackPose.MySpecialStatus == AI_MY_ACTION_STATUS.Fury && !GlobalFunction.IsStatus(_owner.CurStatus, STATUS.FURY))
		{
			return false;
		}
		_checkTargetStatus = true;
		// Every listed target status must hold. One mismatch rejects the pose.
		for (int i = 0; i < attackPose.TargetSpecialStatusList.Count; i++)
		{
			if (attackPose.TargetSpecialStatusList[i] == AI_TARGET_STATUS.Air && !GlobalFunction.IsStatus(Target.CurStatus, STATUS.AIRBORNE))
			{
				_checkTargetStatus = false;
			}
			else if (attackPose.TargetSpecialStatusList[i] == AI_TARGET_STATUS.Downed && !GlobalFunction.IsStatus(Target.CurStatus, STATUS.DOWNED))
			{
				_checkTargetStatus = false;
			}
		}
		if (!_checkTargetStatus)
		{
			return false;
		}
		// A non-zero ComboIndex makes the pose a follow-up. It is usable only while the current
		// skill's ID equals that index.
		if (attackPose.ComboIndex != 0)
		{
			if (_currSkill == null)
			{
				return false;
			}
			if (attackPose.ComboIndex != _currSkill.SkillID)
			{
				return false;
			}
		}
		return true;
	}

	private bool IsTargetInRange(Vector3 ownerPos, Vector3 targetPos, Vector3 range)
	{
		// In range, x is the total depth width centred on the owner's z, y is the minimum
		// horizontal distance and z the maximum. For example, owner x=0 and range (2,1,4) accept a
		// target whose x is in [-4,-1] or [1,4] and whose z is within ±1 of the owner.
		if (targetPos.x < ownerPos.x)
		{
			if (ownerPos.x - range.z <= targetPos.x && targetPos.x <= ownerPos.x - range.y && ownerPos.z - range.x * 0.5f <= targetPos.z && targetPos.z <= ownerPos.z + range.x * 0.5f)
			{
				return true;
			}
		}
		else if (ownerPos.x + range.y <= targetPos.x && targetPos.x <= ownerPos.x + range.z && ownerPos.z - range.x * 0.5f <= targetPos.z && targetPos.z <= ownerPos.z + range.x * 0.5f)
		{
			return true;
		}
		return false;
	}

	protected virtual bool IsCanFire(AIData.AttackPoseData attackPoseData, Vector3 range, bool isRange)
	{
		if (GlobalFunction.IsStatus(_owner.CurStatus, STATUS.CONFUSION))
		{
			SkillDataSimpleInfo skillDataSimpleInfo = _listSkillDataInfo.Find((SkillDataSimpleInfo data) => data.SkillID == attackPoseData.SkillID);
			// While confused, any skill whose priority is at least the owner's ConfusionPriority
			// is blocked.
			if (skillDataSimpleInfo != null && _owner.ConfusionPriority <= skillDataSimpleInfo.SkillPriority)
			{
				return false;
			}
		}
		if (!_owner.GetSkillMgr().IsActiveSkillReady(attackPoseData.SkillID))
		{
			return false;
		}
		if (!isRange)
		{
			if (!_owner.GetSkillMgr().IsIntersectByID(attackPoseData.SkillID, Target.CharCollider.bounds))
			{
				return false;
			}
		}
		else if (!IsTargetInRange(_owner.CharTransform.position, Target.CharTransform.position, range))
		{
			return false;
		}
		return true;
	}

	private AIData.AttackPoseData getCanFireByAttackPoseData(AIData.AttackPose attackPose, bool isRange = false)
	{
		listCanFireSkillID.Clear();
		totalProbability = 0f;
		for (int i = 0; i < attackPose.AttackPoseDataList.Count; i++)
		{
			if (IsCanFire(attackPose.AttackPoseDataList[i], attackPose.Range, isRange))
			{
				listCanFireSkillID.Add(attackPose.AttackPoseDataList[i].SkillID);
				totalProbability += attackPose.AttackPoseDataList[i].Probability;
			}
		}
		// This is a gate on the summed weights of the skills that can fire, checked against a
		// single NextFloat() roll. For example, weights 0.2 and 0.3 give a total of 0.5, so the
		// roll must not exceed 0.5 for any skill in this pose to be tried.
		if (totalProbability < Singleton<RandomNumber>.Inst.NextFloat())
		{
			return null;
		}
		// This is a weighted pick within the total. With weights 0.2 and 0.3 and a roll of 0.35,
		// the first weight (0.2) is below the roll, so 0.2 is subtracted and 0.15 remains. That is
		// not above 0.3, so the second skill is chosen.
		float num = Singleton<RandomNumber>.Inst.NextFloat(0f, totalProbability);
		for (int j = 0; j < listCanFireSkillID.Count; j++)
		{
			// Find returns the first entry with that SkillID. If the same ID appears twice in one
			// pose, both draws use the first entry's probability.
			AIData.AttackPoseData attackPoseData = attackPose.AttackPoseDataList.Find((AIData.AttackPoseData data) => data.SkillID == listCanFireSkillID[j]);
			if (attackPoseData.Probability < num)
			{
				num -= attackPoseData.Probability;
				continue;
			}
			return attackPoseData;
		}
		return null;
	}

	protected AIData.AttackPoseData FindPossbieSkill()
	{
		if (CurPhase == null)
		{
			return null;
		}
		if (!_attackPoseList.ContainsKey(CurPhase))
		{
			return null;
		}
		ViewHorizontal();
		// In the first pass a skill fires only if its collider already intersects the target's
		// bounds. Each pose also rolls its own probability gate.
		for (int i = 0; i < _attackPoseList[CurPhase].Count; i++)
		{
			AIData.AttackPose attackPose = _attackPoseList[CurPhase][i];
			if (IsPossibleSkillByStatus(attackPose))
			{
				AIData.AttackPoseData canFireByAttackPoseData = getCanFireByAttackPoseData(attackPose);
				if (canFireByAttackPoseData != null)
				{
					return canFireByAttackPoseData;
				}
			}
		}
		// The second pass falls back to each pose's configured Range box, so collider hits are
		// always preferred over range hits.
		for (int j = 0; j < _attackPoseList[CurPhase].Count; j++)
		{
			AIData.AttackPose attackPose2 = _attackPoseList[CurPhase][j];
			if (IsPossibleSkillByStatus(attackPose2))
			{
				AIData.AttackPoseData canFireByAttackPoseData2 = getCanFireByAttackPoseData(attackPose2, true);
				if (canFireByAttackPoseData2 != null)
				{
					return canFireByAttackPoseData2;
				}
			}
		}
		return null;
	}

	private void InvokeSetTargetPosInRealTime()
	{
		// This method reschedules itself. Cancelling first keeps only one chain alive. The chain
		// stops once NewState is no longer Move, and it retries after 0.05 s while no skill spot
		// is found.
		CancelInvoke("InvokeSetTargetPosInRealTime");
		if (NewState != AI_STATE.Move)
		{
			return;
		}
		Vector3 tragetMovePosBySkill = GetTragetMovePosBySkill();
		if (tragetMovePosBySkill != Vector3.one)
		{
			_posTarget = tragetMovePosBySkill;
			Invoke("InvokeSetTargetPosInRealTime", _routineTime);
		}
		else
		{
			Invoke("InvokeSetTargetPosInRealTime", 0.05f);
		}
	}

	protected Vector3 GetTargetPosByMoveType()
	{
		if (_aiMoveType == AI_MOVETYPE.Random)
		{
			float num = Singleton<RandomNumber>.Inst.NextFloat(0f - _currMove.RandomAreaX, _currMove.RandomAreaX);
			float num2 = Singleton<RandomNumber>.Inst.NextFloat(0f - _currMove.RandomAreaZ, _currMove.RandomAreaZ);
			_posTarget.x = _owner.CharTransform.position.x + num;
			_posTarget.y = _owner.CharTransform.position.y;
			_posTarget.z = _owner.CharTransform.position.z + num2;
			_tempPos = _owner.CheckBattleArea(_posTarget, _owner.CharCollider.bounds.extents);
			// When the battle area clamps an axis, the random offset is mirrored in _posTarget.
			// The clamped position is what gets returned.
			if (_posTarget.x != _tempPos.x)
			{
				_posTarget.x -= num * 2f;
			}
			if (_posTarget.z != _tempPos.z)
			{
				_posTarget.z -= num2 * 2f;
			}
			return _tempPos;
		}
		if (_aiMoveType == AI_MOVETYPE.TargetPos)
		{
			// This starts the periodic refresh of the destination used while the move type is
			// TargetPos.
			Invoke("InvokeSetTargetPosInRealTime", _routineTime);
		}
		return GetTragetMovePosBySkill();
	}

	protected bool CheckArrive(Vector3 targetPos)
	{
		if (0.1f >= Vector3.Distance(_owner.CharTransform.position, targetPos))
		{
			return true;
		}
		return false;
	}

	protected void CheckNotMoveByBlock()
	{
		// Position is compared exactly. If it stays unchanged for 0.5 s of accumulated frame time,
		// the AI goes back to Idle and drops its target.
		if (_myTempPos == _owner.CharTransform.position)
		{
			_notMoveTime += Time.deltaTime;
			if (_notMoveTime >= 0.5f)
			{
				_notMoveTime = 0f;
				NewState = AI_STATE.Idle;
				Target = null;
				Debug.Log("##[Info]I am hold, Again AI!!");
			}
		}
		else
		{
			_myTempPos = _owner.CharTransform.position;
			_notMoveTime = 0f;
		}
	}

	protected float GetRoutineTime()
	{
		// These are seconds between destination refreshes. Smart and Elite refresh three times as
		// often as Normal.
		switch (_aiGrade)
		{
		case AI_GRADE.Normal:
			return 0.3f;
		case AI_GRADE.Smart:
			return 0.1f;
		case AI_GRADE.Elite:
			return 0.1f;
		default:
			return 0.5f;
		}
	}

	protected virtual CommonChar Target
	{
		get
		{
			CommonChar target = (_target = null);
			return target;
		}
		set
		{
			_target = value;
		}
	}

	private float GetBoundsRight(Bounds bounds)
	{
		return bounds.center.x + bounds.extents.x;
	}

	private float GetBoundsLeft(Bounds bounds)
	{
		return bounds.center.x - bounds.extents.x;
	}

	private float GetBoundsFar(Bounds bounds)
	{
		return bounds.center.z + bounds.extents.z;
	}

	private float GetBoundsNear(Bounds bounds)
	{
		return bounds.center.z - bounds.extents.z;
	}

	private bool GetTragetMovePosBySkillComp(SkillComp comp, ref Vector3 pos)
	{
		ViewHorizontal();
		if (_owner.transform.position.x < Target.transform.position.x)
		{
			// This is the gap between the target's left edge and the skill collider's right edge.
			// Moving by that gap plus 0.1 brings them into overlap. A negative gap means they
			// already overlap, so x stays put.
			float num = GetBoundsLeft(Target.CharCollider.bounds) - GetBoundsRight(comp.Collider.bounds);
			pos.x = _owner.CharTransform.position.x + num + 0.1f;
			if (num < 0f)
			{
				pos.x = _owner.CharTransform.position.x;
			}
		}
		else
		{
			float num2 = GetBoundsLeft(comp.Collider.bounds) - GetBoundsRight(Target.CharCollider.bounds);
			pos.x = _owner.CharTransform.position.x - num2 - 0.1f;
			if (num2 < 0f)
			{
				pos.x = _owner.CharTransform.position.x;
			}
		}
		if (_owner.CharTransform.position.z < Target.CharTransform.position.z)
		{
			// The same rule applies on the z axis, using the near and far bound edges.
			float num3 = GetBoundsNear(Target.CharCollider.bounds) - GetBoundsFar(comp.Collider.bounds);
			pos.z = _owner.CharTransform.position.z + num3 + 0.1f;
			if (num3 < 0f)
			{
				pos.z = _owner.CharTransform.position.z;
			}
		}
		else
		{
			float num4 = GetBoundsNear(comp.Collider.bounds) - GetBoundsFar(Target.CharCollider.bounds);
			pos.z = _owner.CharTransform.position.z - num4 - 0.1f;
			if (num4 < 0f)
			{
				pos.z = _owner.CharTransform.position.z;
			}
		}
		pos.y = _owner.CharTransform.position.y;
		// A spot counts only if the battle area leaves it unchanged. A position that would be
		// clamped is rejected, and the next skill is tried.
		if (pos != _owner.CheckBattleArea(pos, _owner.CharCollider.bounds.extents))
		{
			return false;
		}
		return true;
	}

	private Vector3 GetTragetMovePosBySkill()
	{
		if (CurPhase == null)
		{
			return Vector3.zero;
		}
		if (!_attackPoseList.ContainsKey(CurPhase))
		{
			return Vector3.zero;
		}
		Vector3 pos = Vector3.zero;
		for (int i = 0; i < _attackPoseList[CurPhase].Count; i++)
		{
			AIData.AttackPose attackPose = _attackPoseList[CurPhase][i];
			if (!IsPossibleSkillByStatus(attackPose))
			{
				continue;
			}
			for (int j = 0; j < attackPose.AttackPoseDataList.Count; j++)
			{
				// Each ready skill re-rolls its probability here. Which skill the owner walks
				// toward can therefore change on every refresh.
				if (_owner.GetSkillMgr().IsActiveSkillReady(attackPose.AttackPoseDataList[j].SkillID) && !(attackPose.AttackPoseDataList[j].Probability < Singleton<RandomNumber>.Inst.NextFloat()))
				{
					SkillComp activeSkillByID = _owner.GetSkillMgr().GetActiveSkillByID(attackPose.AttackPoseDataList[j].SkillID);
					if (!(activeSkillByID == null) && GetTragetMovePosBySkillComp(activeSkillByID, ref pos))
					{
						return pos;
					}
				}
			}
		}
		return Vector3.one;
	}

	protected void AddActiveSkillByAttackPoseList(AIData aiData)
	{
		for (int i = 0; i < aiData.PhaseList.Count; i++)
		{
			if (!_attackPoseList.ContainsKey(aiData.PhaseList[i]))
			{
				List<AIData.AttackPose> value = new List<AIData.AttackPose>();
				_attackPoseList.Add(aiData.PhaseList[i], value);
			}
			for (int j = 0; j < aiData.PhaseList[i].Action.AttackPoseList.Count; j++)
			{
				AIData.AttackPose attackPose = new AIData.AttackPose();
				List<AIData.AttackPoseData> list = new List<AIData.AttackPoseData>();
				for (int k = 0; k < aiData.PhaseList[i].Action.AttackPoseList[j].AttackPoseDataList.Count; k++)
				{
					int skillID = aiData.PhaseList[i].Action.AttackPoseList[j].AttackPoseDataList[k].SkillID;
					ActiveSkillData activeSkillData = Singleton<DataMgr>.Inst.GetActiveSkillData(skillID);
					if (activeSkillData == null)
					{
						continue;
					}
					AIData.AttackPoseData attackPoseData = aiData.PhaseList[i].Action.AttackPoseList[j].AttackPoseDataList[k];
					SkillDataSimpleInfo skillDataSimpleInfo = new SkillDataSimpleInfo();
					skillDataSimpleInfo.SkillID = skillID;
					skillDataSimpleInfo.IsSelectSkill = activeSkillData.SkillType == SKILLTYPE.SPECIAL;
					skillDataSimpleInfo.SkillPriority = activeSkillData.SkillPriority;
					_listSkillDataInfo.Add(skillDataSimpleInfo);
					// Special skills are kept only if selected, but their priority is still
					// recorded above for the confusion check.
					if (activeSkillData.SkillType == SKILLTYPE.SPECIAL && !_owner.GetSkillMgr().IsSelectedActiveSkill(skillID))
					{
						continue;
					}
					AIData.AttackPoseData item = new AIData.AttackPoseData();
					item = attackPoseData;
					list.Add(item);
				}
				if (list.Count > 0)
				{
					attackPose.MyAttackPos = aiData.PhaseList[i].Action.AttackPoseList[j].MyAttackPos;
					attackPose.MySpecialStatus = aiData.PhaseList[i].Action.AttackPoseList[j].MySpecialStatus;
					attackPose.TargetSpecialStatusList = aiData.PhaseList[i].Action.AttackPoseList[j].TargetSpecialStatusList;
					attackPose.ComboIndex = aiData.PhaseList[i].Action.AttackPoseList[j].ComboIndex;
					attackPose.Range = aiData.PhaseList[i].Action.AttackPoseList[j].Range;
					attackPose.AttackPoseDataList = list;
					_attackPoseList[aiData.PhaseList[i]].Add(attackPose);
				}
			}
		}
		for (int num = 0; num < aiData.PhaseList.Count; num++)
		{
			for (int num2 = 0; num2 < _attackPoseList[aiData.PhaseList[num]].Count; num2++)
			{
				// Skills are registered in reverse list order within each pose.
				for (int num3 = _attackPoseList[aiData.PhaseList[num]][num2].AttackPoseDataList.Count - 1; num3 >= 0; num3--)
				{
					_owner.GetSkillMgr().AddActiveSkill(_attackPoseList[aiData.PhaseList[num]][num2].AttackPoseDataList[num3].SkillID);
				}
			}
		}
	}

	protected AIData.Move GetMove(AIData.Phase phase)
	{
		// The null check is on CurPhase, while the moves come from the phase argument.
		if (CurPhase == null)
		{
			return null;
		}
		if (_aiMoveType == AI_MOVETYPE.TargetPos)
		{
			return null;
		}
		if (phase.Action.MoveList.Count <= 0)
		{
			Debug.LogWarning("##[Warning][_aiData.PhaseList[0].Action.MoveList.Count <= 0]");
			return null;
		}
		List<AIData.Move> moveList = phase.Action.MoveList;
		// This is a cumulative pick. If the move probabilities sum to less than 1, a roll above
		// the sum returns null and logs the total.
		float num = Singleton<RandomNumber>.Inst.NextFloat();
		float num2 = 0f;
		for (int i = 0; i < moveList.Count; i++)
		{
			num2 += moveList[i].Probability;
			if (num2 >= num)
			{
				return moveList[i];
			}
		}
		Debug.LogWarning("##[Warning][AIData.Move] Total Probability : " + num2);
		return null;
	}

	protected void ChangePhase()
	{
		if (CurPhase != null)
		{
			// SpeedAttack is a multiplier, so the leaving phase's bonus is undone first. For
			// example, 1.5 adds +0.5, and leaving adds -0.5. This has to run before CurPhase is
			// replaced.
			float multiplyValue = CurPhase.Setting.SpeedAttack - 1f;
			_owner.CharProp.GetAbilityMgr().AddAbility(ABILITY.MULTIPLY_ATTACKSPEED, 0f - multiplyValue, true);
			for (int num = 0; num < CurPhase.Setting.ImmuneInfoList.Count; num++)
			{
				_owner.CharProp.GetAbilityMgr().AddAbility(CurPhase.Setting.ImmuneInfoList[num].Ability, 0f - CurPhase.Setting.ImmuneInfoList[num].Amount, true);
			}
			for (int num2 = 0; num2 < CurPhase.Setting.SpecialStateInfoList.Count; num2++)
			{
				if (CurPhase.Setting.SpecialStateInfoList[num2].CharState == AI_SETTING_MY_STATUS.SUPERARMOR)
				{
					_owner.RemoveMyStatus(STATUS.SUPERARMOR);
				}
				else if (CurPhase.Setting.SpecialStateInfoList[num2].CharState == AI_SETTING_MY_STATUS.INVINCIBLE)
				{
					_owner.RemoveMyStatus(STATUS.INVINCIBLE);
				}
				else if (CurPhase.Setting.SpecialStateInfoList[num2].CharState == AI_SETTING_MY_STATUS.RESTRICTION)
				{
					_owner.RemoveMyStatus(STATUS.RESTRICTION);
				}
			}
			for (int num3 = 0; num3 < CurPhase.Setting.PhaseOptionInfoList.Count; num3++)
			{
				if (CurPhase.Setting.PhaseOptionInfoList[num3] == AI_PHASE_OPTION.AngryMode)
				{
					_owner.EndAngryMode();
				}
			}
		}
		// _nextPhase must be set before calling. CurPhase is dereferenced straight after, and
		// _nextPhase is cleared at the end.
		CurPhase = _nextPhase;
		// A speed of 0 keeps the current SpeedInAI, and only NPCs take the phase speed.
		if (_owner.CharProp.CharType == CHARACTERTYPE.NPC && CurPhase.Setting.Speed != 0f)
		{
			_owner.SpeedInAI = CurPhase.Setting.Speed;
		}
		float multiplyValue2 = CurPhase.Setting.SpeedAttack - 1f;
		_owner.CharProp.GetAbilityMgr().AddAbility(ABILITY.MULTIPLY_ATTACKSPEED, multiplyValue2, true);
		for (int num4 = 0; num4 < CurPhase.Setting.PhaseOptionInfoList.Count; num4++)
		{
			if (CurPhase.Setting.PhaseOptionInfoList[num4] == AI_PHASE_OPTION.AngryMode)
			{
				_owner.StartAngryMode();
			}
		}
		for (int num5 = 0; num5 < CurPhase.Setting.SpecialStateInfoList.Count; num5++)
		{
			if (CurPhase.Setting.SpecialStateInfoList[num5].CharState == AI_SETTING_MY_STATUS.SUPERARMOR)
			{
				_owner.SetMyStatus(STATUS.SUPERARMOR);
			}
			else if (CurPhase.Setting.SpecialStateInfoList[num5].CharState == AI_SETTING_MY_STATUS.INVINCIBLE)
			{
				_owner.SetMyStatus(STATUS.INVINCIBLE);
			}
			else if (CurPhase.Setting.SpecialStateInfoList[num5].CharState == AI_SETTING_MY_STATUS.RESTRICTION)
			{
				_owner.SetMyStatus(STATUS.RESTRICTION);
			}
		}
		for (int num6 = 0; num6 < CurPhase.Setting.ImmuneInfoList.Count; num6++)
		{
			_owner.CharProp.GetAbilityMgr().AddAbility(CurPhase.Setting.ImmuneInfoList[num6].Ability, CurPhase.Setting.ImmuneInfoList[num6].Amount, true);
		}
		// The grade and move type are read after the phase switch, so the routine time matches the
		// new phase.
		_aiGrade = CurPhase.Setting.AIGrade;
		_routineTime = GetRoutineTime();
		_aiMoveType = CurPhase.Action.AIMoveType;
		_nextPhase = null;
	}

	private void OnDestroy()
	{
		// References are released so the data no longer points back to destroyed objects.
		if (_listSkillDataInfo != null)
		{
			for (int i = 0; i < _listSkillDataInfo.Count; i++)
			{
				_listSkillDataInfo[i] = null;
			}
		}
		_listSkillDataInfo = null;
		_aiData = null;
		_owner = null;
		_target = null;
		CurPhase = null;
		_nextPhase = null;
		_currMove = null;
		if (_attackPoseList != null)
		{
			foreach (KeyValuePair<AIData.Phase, List<AIData.AttackPose>> attackPose in _attackPoseList)
			{
				if (attackPose.Value == null)
				{
					continue;
				}
				for (int i = 0; i < attackPose.Value.Count; i++)
				{
					attackPose.Value[i] = null;
				}
			}
		}
		_attackPoseList = null;
		_currSkill = null;
		listCanFireSkillID = null;
	}
}
