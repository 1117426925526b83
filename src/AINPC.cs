/*
 * Drives a non-player character through a coroutine state machine of Idle, Move, Attack and
 * Direction states. Each state loops while State equals NewState, then hands off through
 * NextState. Init hooks OnChangeHP to the owner's HP event, so any HP change can queue a later
 * phase in _nextPhase or set _isGroggy. Either flag makes isDirection true, which pulls Move,
 * Attack and Idle into Direction; the groggy or phase change is played there before the AI returns
 * to Idle. Target falls back to the game player when the cached one is missing or dead.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// NPC AI 제어
/// </summary>
public class AINPC : AIFSM
{
	/// <summary>
	/// Index of the highest phase queued so far. OnChangeHP only queues phases with a larger index,
	/// so phases move forward and never go back.
	/// </summary>
	private int _nextPhaseIndex = 0; // 대기중인 Phase 의 index

	// Grogy
	private float _startGroggyHp = 0f;
	/// <summary>
	/// Set by OnChangeHP when enough damage has landed since _startGroggyHp, and cleared by
	/// StartGroggy. _startGroggyHp holds HP at the last groggy start, with 0 meaning no baseline
	/// yet.
	/// </summary>
	private bool _isGroggy = false;

	// cache
	private Vector3 _forward = Vector3.zero;


	/// <summary>
	/// Must run before OnStart, which reads _aiData.PhaseList[0]. The HP subscription lets the
	/// phase and groggy checks react to every HP change.
	/// </summary>
	public void Init( AIData aiData, CommonChar owner )
	{
		_aiData = aiData;
		_owner = owner;
		AddActiveSkillByAttackPoseList( _aiData );
		_owner.OnChangeHP += OnChangeHP;
	}


	public override void OnStart()
	{
		_nextPhase = _aiData.PhaseList[0];
		_nextPhaseIndex = 0;
		ChangePhase();

		StartCoroutine( processStart( 0.1f ) );
	}


	/// <summary>
	/// Polls every waitTime seconds until the owner has left NONE and SPAWN status. It then runs
	/// one HP check against current life, so a phase matching the starting HP is queued, and enters
	/// Direction.
	/// </summary>
	private IEnumerator processStart( float waitTime )
	{
		while ( _owner.CurStatus == STATUS.NONE || GlobalFunction.IsStatus( _owner.CurStatus, STATUS.SPAWN ) )
		{
			yield return new WaitForSeconds( waitTime );
		}

		OnChangeHP( _owner.CurLife, _owner.CharProp.GetLife() );
		State = AI_STATE.None;
		NewState = AI_STATE.Direction;
		NextState();
	}


	public void AIReset()
	{
		// Stopping every coroutine ends the running state loop before AIRun starts the AI again.
		StopAllCoroutines();
		AIRun( true );
	}


	protected override IEnumerator NoneState()
	{
		OnMoveStop();
		yield return null;
	}


	protected override IEnumerator IdleState()
	{
		// Polls every _routineTime and only looks for transitions while a live target exists.
		while ( State == NewState && State == AI_STATE.Idle )
		{
			if ( Target != null && !Target.IsDead() )
			{
				if ( isDirection() )
				{
					NewState = AI_STATE.Direction;
				}
				if ( IsAttackTransition() )
				{
					NewState = AI_STATE.Attack;
				}
				else if ( IsMoveTransition() )
				{
					NewState = AI_STATE.Move;
				}
			}
			yield return new WaitForSeconds( _routineTime );
		}
		NextState();
	}


	protected override IEnumerator MoveState()
	{
		while ( State == NewState && State == AI_STATE.Move )
		{
			// Waits frame by frame while the owner's status does not allow AI actions.
			while ( !IsPlayAIStatus( _owner.CurStatus ) )
			{
				yield return null;
			}

			if ( isDirection() )
			{
				NewState = AI_STATE.Direction;
				break;
			}

			if ( Target == null )
			{
				NewState = AI_STATE.Idle;
				break;
			}

			// The Default move type steers straight at _posTarget each frame and checks for an
			// attack before checking for idle.
			if ( _aiMoveType == AI_MOVETYPE.Default )
			{
				if ( !CheckArrive( _posTarget ) )
				{
					_forward = (_posTarget - _owner.CharTransform.position).normalized;
					_owner.Move( _forward.z, _forward.x );
					CheckNotMoveByBlock();
				}

				if ( IsAttackTransition() )
				{
					NewState = AI_STATE.Attack;
				}
				else if ( IsIdleTransition() )
				{
					NewState = AI_STATE.Idle;
				}
			}
			else if ( _aiMoveType == AI_MOVETYPE.TargetPos )
			{
				// Stays false only while still walking toward the point, so no transition is
				// picked mid-walk and the Move loop continues.
				bool isCompleteMove = true;
				if ( _currMove.Type == AIData.Move.TYPE.Default )
				{
					if ( !CheckArrive( _posTarget ) )
					{
						_forward = (_posTarget - _owner.CharTransform.position).normalized;
						_owner.Move( _forward.z, _forward.x );
						// Keeps the NPC facing its target even while moving away from it.
						npcMoveStepBack();
						CheckNotMoveByBlock();
						isCompleteMove = false;
					}
					else
					{
						OnMoveStop();

						_waitTime = _currMove.MoveToStopTime;
						yield return new WaitForSeconds( _waitTime );
					}
				}
				else if ( _currMove.Type == AIData.Move.TYPE.StopTime )
				{
					OnMoveStop();

					// StopTime moves stand still for a random span between StopTimeMin and
					// StopTimeMax.
					_waitTime = Singleton<RandomNumber>.Inst.NextFloat( _currMove.StopTimeMin, _currMove.StopTimeMax );
					yield return new WaitForSeconds( _waitTime );
				}

				if ( isCompleteMove )
				{
					if ( IsIdleTransition() )
					{
						NewState = AI_STATE.Idle;
					}
					else if ( IsAttackTransition() )
					{
						NewState = AI_STATE.Attack;
					}
					else if ( IsMoveTransition() )
					{
						NewState = AI_STATE.Move;
					}
					else
					{
						NewState = AI_STATE.Idle;
					}
				}
			}
			else
			{
				// Any other move type walks until it arrives, then takes either a fresh Move or
				// drops to Idle.
				if ( !CheckArrive( _posTarget ) )
				{
					_forward = (_posTarget - _owner.CharTransform.position).normalized;
					_owner.Move( _forward.z, _forward.x );
					CheckNotMoveByBlock();
				}
				else
				{
					OnMoveStop();
					if ( IsMoveTransition() )
					{
						NewState = AI_STATE.Move;
					}
					else
					{
						NewState = AI_STATE.Idle;
					}
				}
			}

			yield return null;
		}
		NextState();
	}


	protected override IEnumerator AttackState()
	{
		while ( State == NewState && State == AI_STATE.Attack )
		{
			while ( !IsPlayAIStatus( _owner.CurStatus ) )
			{
				yield return null;
			}

			if ( isDirection() )
			{
				NewState = AI_STATE.Direction;
				break;
			}

			if ( _currSkill != null )
			{
				_owner.UseActiveSkill( _currSkill.SkillID );

				// Blocks until the skill manager reports that firing has ended and nothing is
				// reserved, so no new transition is chosen mid-skill.
				while ( _owner.GetSkillMgr().IsFiringTime || _owner.GetSkillMgr().IsReservedSkill )
				{
					yield return null;
				}

				if ( _currSkill != null && 0f < _currSkill.SkillToStopTime )
				{
					_owner.GetActionMgr().PlayIdle();
					// The post-skill pause is skipped when a phase or groggy is pending, so
					// Direction is not delayed by it.
					if ( !isDirection() )
					{
						yield return new WaitForSeconds( _currSkill.SkillToStopTime );
					}
				}
			}

			if ( IsIdleTransition() )
			{
				NewState = AI_STATE.Idle;
			}
			else if ( IsAttackTransition() )
			{
				NewState = AI_STATE.Attack;
			}
			else if ( IsMoveTransition() )
			{
				NewState = AI_STATE.Move;
			}
			else
			{
				NewState = AI_STATE.Idle;
			}

			yield return null;
		}
		NextState();
	}


	protected IEnumerator DirectionState()
	{
		while ( State == NewState && State == AI_STATE.Direction )
		{
			while ( !IsPlayAIStatus( _owner.CurStatus ) )
			{
				yield return null;
			}

			// Phase 연출이 있는 항목
			if ( _isGroggy && !_owner.IsAngryModeAnim() )
			{
				// Groggy takes priority over a queued phase but waits while the angry-mode
				// animation plays. A phase change in turn waits while the owner is in GROGGY
				// status.
				StartGroggy();
			}
			else if ( _nextPhase != null && !GlobalFunction.IsStatus( _owner.CurStatus, STATUS.GROGGY ) )
			{
				ChangePhase();
			}

			// Direction ends only when no phase is queued, no groggy is pending or running, and
			// the angry-mode animation is not playing.
			if ( endDirection() )
			{
				NewState = AI_STATE.Idle;
				break;
			}

			yield return new WaitForSeconds( _routineTime );
		}
		NextState();
	}


	// Properties
	protected override CommonChar Target
	{
		get
		{
			// A missing or dead target is replaced by the game player. A hidden one yields null,
			// so the lookup repeats on the next access.
			if ( _target == null || _target.IsDead() )
			{
				_target = InGameMain.Inst.GamePlayer;
			}

			if ( _target != null && GlobalFunction.IsStatus( _target.CurStatus, STATUS.HIDE ) )
			{
				_target = null;
			}
			return _target;
		}
	}


	/// <summary>
	/// 몬스터용 이동 백스텝
	/// </summary>
	private void npcMoveStepBack()
	{
		if ( Target == null ) return;
		ActionMgr actionMgr = _owner.GetActionMgr();
		bool isBackStep = false;
		// Plays the step-back animation when the move point and the target lie on opposite sides.
		// For owner x 5, target x 8 and move point x 2, the NPC walks left, away from the target,
		// so isBackStep is true.
		if ( _posTarget.x < _owner.CharTransform.position.x && _owner.CharTransform.position.x < Target.CharTransform.position.x )
		{
			isBackStep = true;
		}
		else if ( _posTarget.x > _owner.CharTransform.position.x )
		{
			isBackStep = _owner.CharTransform.position.x > Target.CharTransform.position.x;
		}
		actionMgr.PlayMoveStepBack( isBackStep );
		_owner.ViewHorizontal( (Target.CharTransform.position.x - _owner.CharTransform.position.x) > 0 ? Vector3.right : Vector3.left );
	}

	private bool isDirection()
	{
		if ( _isGroggy || _nextPhase != null )
		{
			return true;
		}
		return false;
	}

	private bool endDirection()
	{
		if ( _nextPhase == null && !_owner.IsAngryModeAnim() && !_isGroggy && !GlobalFunction.IsStatus( _owner.CurStatus, STATUS.GROGGY ) )
		{
			return true;
		}
		return false;
	}

	protected void OnChangeHP( float HP, float maxHP )
	{
		if ( _owner.IsDead() ) return;

		// The HP ratio drives both checks; for example, HP 400 of max 1000 gives 0.4.
		float hpRatio = HP / maxHP;
		// Phase 확인 및 상태변경
		if ( 0 < _aiData.PhaseList.Count )
		{
			// Each phase other than the current one whose HP range holds the ratio and whose index
			// is above _nextPhaseIndex is taken in turn, so the last match wins. With ratio 0.4,
			// phase 1 at 0.3 to 0.7 and phase 2 at 0 to 0.5, phase 2 is queued.
			for ( int i = 0; i < _aiData.PhaseList.Count; ++i )
			{
				if ( _aiData.PhaseList[i] != CurPhase && _aiData.PhaseList[i].Condition.HPMin <= hpRatio && hpRatio <= _aiData.PhaseList[i].Condition.HPMax && i > _nextPhaseIndex )
				{
					_nextPhaseIndex = i;
					_nextPhase = _aiData.PhaseList[i];
				}
			}
		}

		// Groggy
		if ( _aiData.IsGroggy )
		{
			// Zero marks that no baseline exists yet, so the first HP report becomes the reference
			// for measuring damage.
			if ( _startGroggyHp == 0f )
			{
				_startGroggyHp = HP;
			}

			// Groggy triggers only while the ratio is still above GroggyLimitValidHP and the
			// damage since the baseline, as a share of max HP, exceeds GroggyConditionHP. Baseline
			// 1000, HP 750 and max 1000 give 0.25, which passes a limit of 0.2.
			if ( _aiData.GroggyLimitValidHP < hpRatio )
			{
				// 데미지 변화량 조건 확인
				if ( _aiData.GroggyConditionHP < ((_startGroggyHp - HP) / maxHP) )
				{
					_isGroggy = true;
				}
			}
		}
	}

	/// <summary>
	/// Resets the baseline to current life, so the next groggy needs another full share of damage.
	/// </summary>
	private void StartGroggy()
	{
		_owner.Groggy( _aiData.GroggyDuration );
		_startGroggyHp = _owner.CurLife;
		_isGroggy = false;
	}

	void OnDestroy()
	{
		// Drops the references this AI holds when the object is destroyed; list entries are
		// cleared in place before the lists are released.
		if ( _listSkillDataInfo != null )
		{
			for ( int i = 0; i < _listSkillDataInfo.Count; i++ )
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
		if ( _attackPoseList != null )
		{
			foreach ( KeyValuePair<AIData.Phase, List<AIData.AttackPose>> pair in _attackPoseList )
			{
				if ( pair.Value == null ) continue;
				for ( int i = 0; i < pair.Value.Count; i++ )
				{
					pair.Value[i] = null;
				}
			}
		}
		_attackPoseList = null;

		_currSkill = null;
	}
}
