/*
 * Runs a party character's combat AI as a coroutine state machine of None, Idle, Move and Attack
 * states. Init picks the target search and skill delegates once. The search scans monsters outside
 * PVP and one of the two PC lists in PVP. The skill pair adds rush-skill handling when the
 * character's rush attack appears among its attack poses. Each state first asks IsStopAI and drops
 * to None on true; None then polls through InvokeWaitAI until the game has started and no stick
 * input or cinematic is active, then restarts the AI. The Target getter re-runs the search
 * whenever the cached target is gone.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// PC AI 제어
/// </summary>
public class AIPC : AIFSM
{
	private delegate CommonChar delegateFindTarget( Vector3 pos, float distance );
	/// <summary>
	/// Chosen in Init by PVP mode and side; returns the nearest live candidate within the given
	/// distance of a position.
	/// </summary>
	private event delegateFindTarget onFindTarget = null;
	private delegate void delegateUseActiveSkill( int skillID );
	/// <summary>
	/// Set in Init to either the plain skill call or the rush-aware one.
	/// </summary>
	private event delegateUseActiveSkill deleUseActiveSkill = null;
	/// <summary>
	/// Set in Init; a false result blocks a skill in IsCanFire.
	/// </summary>
	private event BoolDelegateInt deleCheckExceptionSkill = null;

	// 접근 단축성
	private List<int> _listRushSkillID = null;

	// cache
	private float _minDist;
	/// <summary>
	/// _minDist, _distFromTarget and _findedTarget are scratch values for the nearest-target scans
	/// and are overwritten on each search.
	/// </summary>
	private float _distFromTarget;
	private CommonChar _findedTarget = null;
	private Vector3 _forward = Vector3.zero;
	/// <summary>
	/// Holds the owner position with y flattened to 0 for the target search.
	/// </summary>
	private Vector3 _myPos = Vector3.zero;

	public void Init( AIData aiData, CommonChar owner, bool isPVP, bool isEnemy )
	{
		_aiData = aiData;
		_owner = owner;
		AddActiveSkillByAttackPoseList( _aiData );
		// Collects rush skill IDs by checking every attack pose of every phase for the character's
		// rush attack skill. On PVP stages that skill is swapped for its PVP alternative when one
		// is set. Each match is stored once.
		foreach ( KeyValuePair<AIData.Phase, List<AIData.AttackPose>> pair in _attackPoseList )
		{
			List<AIData.AttackPose> listAttackPose = pair.Value;
			for ( int i = 0; i < listAttackPose.Count; ++i )
			{
				int skillID = _owner.CharProp.GetPCData().RushAttack_Skill_Index;
				if ( ImmortalMonoBehaviourSingleton<GameMgr>.Inst.IsStageOfPVP() )
				{
					ActiveSkillData tempSkillData = Singleton<DataMgr>.Inst.GetActiveSkillData( skillID );
					if ( tempSkillData != null && tempSkillData.AlternativeSkillInPVP != 0 ) skillID = tempSkillData.AlternativeSkillInPVP;
				}
				AIData.AttackPoseData attackPoseData = listAttackPose[i].AttackPoseDataList.Find( ( AIData.AttackPoseData data ) => { return data.SkillID == skillID; } );
				// 이부분에 스킬ID로 돌격스킬 검사
				if ( attackPoseData != null )
				{
					if ( _listRushSkillID == null )
					{
						_listRushSkillID = new List<int>();
					}

					if ( !_listRushSkillID.Contains( attackPoseData.SkillID ) )
					{
						_listRushSkillID.Add( attackPoseData.SkillID );
					}
				}
			}
		}

		// If any rush skill was found, skill use and the fire check go through the rush-aware
		// variants.
		if ( _listRushSkillID != null && _listRushSkillID.Count > 0 )
		{
			deleUseActiveSkill = useActiveSkillorRushSkill;
			deleCheckExceptionSkill = checkExceptionSkillorRushSkill;
		}
		else
		{
			deleUseActiveSkill = useActiveSkill;
			deleCheckExceptionSkill = checkExceptionSkill;
		}

		// Outside PVP the targets are monsters. In PVP a non-enemy character searches EnemyPCList
		// and an enemy one searches AllyPCList.
		if ( !isPVP )
		{
			onFindTarget = findNearestTarget;
		}
		else
		{
			if ( !isEnemy )
			{
				onFindTarget = findNearestTargetByPVPEnemy;
			}
			else
			{
				onFindTarget = findNearestTargetByPVPParty;
			}
		}
	}


	/// <summary>
	/// Queues and applies the first phase from PhaseList.
	/// </summary>
	public override void OnStart()
	{
		_nextPhase = _aiData.PhaseList[0];
		ChangePhase();
	}


	/// <summary>
	/// AI 작동가능 상태인지 확인 시켜줌
	/// </summary>
	private void InvokeWaitAI()
	{
		// Polls every 0.1 s via Invoke. Once the game has started, the pending invoke is
		// cancelled. With auto battle off, polling stops for good; with no stick input and no
		// cinematic, the AI restarts; otherwise it checks again 0.1 s later.
		if ( MonoBehaviourSingleton<InGameMain>.Inst.IsGameStart )
		{
			CancelInvoke( "InvokeWaitAI" );

			if ( !ImmortalMonoBehaviourSingleton<StageMgr>.Inst.IsAutoBattleOn )
			{
				return;
			}

			// AUTO 플레이에서 임의 조작 기간
			if ( !MonoBehaviourSingleton<InGameMain>.Inst.IsInputStick() && !MonoBehaviourSingleton<CameraController>.Inst.CinematicCamera.IsPlaying )
			{
				AIRun( true );
				return;
			}
		}

		Invoke( "InvokeWaitAI", 0.1f );
	}


	/// <summary>
	/// AI 동작을 지연시켜줌
	/// true : AI 중지
	/// </summary>
	protected bool IsStopAI()
	{
		// A dead owner or an unstarted game always stops the AI. With auto battle off nothing else
		// is checked and the AI keeps running.
		if ( _owner.IsDead() ) return true;
		if ( !MonoBehaviourSingleton<InGameMain>.Inst.IsGameStart ) return true;

		// AUTO 플레이 확인
		if ( !ImmortalMonoBehaviourSingleton<StageMgr>.Inst.IsAutoBattleOn )
		{
			return false;
		}

		// 시네마틱 중일때
		if ( MonoBehaviourSingleton<CameraController>.Inst.CinematicCamera.IsPlaying ) return true;

		// AUTO 플레이에서 임의 조작 기간
		// 입력이 들어왔을때 메인이 되는 캐릭터
		if ( MonoBehaviourSingleton<InGameMain>.Inst.IsInputStick()
			 && ImmortalMonoBehaviourSingleton<StageMgr>.Inst.AllyPCList.Count > 0
			 && ImmortalMonoBehaviourSingleton<StageMgr>.Inst.AllyPCList[0] == _owner )
		{
			// Stick input pauses only the character at index 0 of AllyPCList, the main one; other
			// allies keep acting.
			return true;
		}

		return false;
	}

	private bool IsMoveTransitionByPC_NonTarget()
	{
		// With no live target outside PVP, the point moves 10 units along +x on each call and a
		// move is taken, so the character keeps advancing until a target appears. MoveState calls
		// this every frame, pushing the point further each time.
		if ( Target != null && !Target.IsDead() ) return false;
		if ( ImmortalMonoBehaviourSingleton<GameMgr>.Inst.IsStageOfPVP() ) return false;

		_posTarget.x += 10f;
		_currMove = GetMove( CurPhase );

		return true;
	}


	/// <summary>
	/// Stops movement and starts the InvokeWaitAI poll that restarts the AI.
	/// </summary>
	protected override IEnumerator NoneState()
	{
		OnMoveStop();
		Invoke( "InvokeWaitAI", 0.1f );

		yield return null;
	}


	protected override IEnumerator IdleState()
	{
		while ( State == NewState && State == AI_STATE.Idle )
		{
			if ( IsStopAI() )
			{
				NewState = AI_STATE.None;
				break;
			}

			// Movement is halted on every Idle pass, so the character stands still while waiting
			// for a transition.
			OnMoveStop();

			if ( !IsMoveTransitionByPC_NonTarget() )
			{
				if ( IsAttackTransition() )
				{
					NewState = AI_STATE.Attack;
				}
				else if ( IsMoveTransition() )
				{
					NewState = AI_STATE.Move;
				}
			}
			else
			{
				NewState = AI_STATE.Move;
			}

			yield return new WaitForSeconds( _routineTime );
		}

		NextState();
	}


	protected override IEnumerator MoveState()
	{
		while ( State == NewState && State == AI_STATE.Move )
		{
			if ( IsStopAI() )
			{
				NewState = AI_STATE.None;
				break;
			}

			while ( !IsPlayAIStatus( _owner.CurStatus ) )
			{
				yield return null;
			}

			if ( !CheckArrive( _posTarget ) )
			{
				_forward = (_posTarget - _owner.CharTransform.localPosition).normalized;
				_owner.Move( _forward.z, _forward.x );
				CheckNotMoveByBlock();
			}

			// A true result keeps the Move state without checking for an attack, since the point
			// has just been pushed forward.
			if ( IsMoveTransitionByPC_NonTarget() )
			{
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


	protected override IEnumerator AttackState()
	{
		while ( State == NewState && State == AI_STATE.Attack )
		{
			if ( IsStopAI() )
			{
				NewState = AI_STATE.None;
				break;
			}

			while ( !IsPlayAIStatus( _owner.CurStatus ) )
			{
				yield return null;
			}

			if ( _currSkill != null )
			{
				// Goes through the delegate chosen in Init, so rush skills are tried first when
				// present.
				deleUseActiveSkill( _currSkill.SkillID );

				// Waits until firing ends and nothing is reserved before picking the next state.
				while ( _owner.GetSkillMgr().IsFiringTime || _owner.GetSkillMgr().IsReservedSkill )
				{
					yield return null;
				}

				if ( _currSkill != null && 0f < _currSkill.SkillToStopTime )
				{
					_owner.GetActionMgr().PlayIdle();
					yield return new WaitForSeconds( _currSkill.SkillToStopTime );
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


	private void useActiveSkill( int skillID )
	{
		// For the controlled player, a skill with a special index is sent by that index to the UI
		// handler's UseSpecialSkillByIndex. An index of -1 means no special slot, and the skill is
		// used directly.
		if ( _owner == InGameMain.Inst.GamePlayer )
		{
			int tempSkillIndex = _owner.GetSkillMgr().GetSpecialIndexBySkillID( skillID );
			if ( tempSkillIndex != -1 )
			{
				MonoBehaviourSingleton<InGameUIHandler>.Inst.gameObject.SendMessage( "UseSpecialSkillByIndex", tempSkillIndex, SendMessageOptions.DontRequireReceiver );
			}
			else
			{
				_owner.UseActiveSkill( skillID ); // 자식도 UI 체크를 하도록
			}
		}
		else
		{
			_owner.UseActiveSkill( skillID );
		}
	}


	private void useActiveSkillorRushSkill( int skillID )
	{
		// Rush IDs try UseRushSkill first; if it returns false, the normal path is used.
		if ( _listRushSkillID.Contains( skillID ) )
		{
			if ( _owner.GetSkillMgr().UseRushSkill() )
			{
				return;
			}
		}

		useActiveSkill( skillID );
	}


	/// <summary>
	/// Without rush skills, no skill is excluded.
	/// </summary>
	private bool checkExceptionSkill( int skillID )
	{
		return true;
	}


	private bool checkExceptionSkillorRushSkill( int skillID )
	{
		if ( _listRushSkillID.Contains( skillID ) )
		{
			// 보스돌격 계열 스킬은 RushSkill 계열만 사용 (BossRushSkillData 전부를 돌면서 타겟거리를 검사하면 결국에는 벗어나지 않고 계속 사용하게 됨)
			if ( _owner.GetSkillMgr().CheckRushSkill() == null )
			{
				return false;
			}
		}

		// Non-rush IDs, and rush IDs for which a rush skill is available, pass.
		return true;
	}


	// Properties
	protected override CommonChar Target
	{
		get
		{
			// Re-searches when the cached target is missing, dead, in NONE status or inactive,
			// looking within 2000 units of the owner's ground position. A hidden result is dropped
			// to null.
			if ( _target == null || _target.IsDead() || _target.CurStatus == STATUS.NONE || !_target.gameObject.activeSelf )
			{
				_myPos = (_owner.CharTransform.position - (Vector3.up * _owner.CharTransform.position.y));

				// 타겟 선정
				_target = onFindTarget( _myPos, 2000f );
			}

			if ( _target != null && GlobalFunction.IsStatus( _target.CurStatus, STATUS.HIDE ) )
			{
				_target = null;
			}

			return _target;
		}
		// Setting null forces a new search on the next read.
		set
		{
			_target = value;
		}
	}

	public CommonChar GetTarget()
	{
		return Target;
	}

	/// <summary>
	/// 가장가까운 타겟 찾기
	/// </summary>
	private CommonChar findNearestTarget( Vector3 pos, float distance )
	{
		return FindNearestTargetByNPC( ImmortalMonoBehaviourSingleton<StageMgr>.Inst.MonsterMgr.MonsterList, pos, distance );
	}

	/// <summary>
	/// 가장가까운 타겟 찾기
	/// 아군기준
	/// </summary>
	private CommonChar findNearestTargetByPVPParty( Vector3 pos, float distance )
	{
		return FindNearestTargetByPC( ImmortalMonoBehaviourSingleton<StageMgr>.Inst.AllyPCList, pos, distance );
	}

	/// <summary>
	/// 가장가까운 타겟 찾기
	/// 적군기준
	/// </summary>
	private CommonChar findNearestTargetByPVPEnemy( Vector3 pos, float distance )
	{
		return FindNearestTargetByPC( ImmortalMonoBehaviourSingleton<StageMgr>.Inst.EnemyPCList, pos, distance );
	}

	/// <summary>
	/// 공격자 검사
	/// </summary>
	public CommonChar FindNearestTargetByNPC( List<NPC> list, Vector3 pos, float distance )
	{
		// Scans linearly for the closest live entry strictly inside distance; 99999 seeds the
		// minimum and ties keep the earlier entry. For distance 2000 and entries at 300 and 150,
		// the one at 150 is returned; with none inside the range, null comes back.
		_minDist = 99999f;
		_distFromTarget = 0f;
		_findedTarget = null;

		for ( int i = 0; i < list.Count; i++ )
		{
			if ( list[i].IsDead() ) continue;

			_distFromTarget = Vector3.Distance( list[i].CharTransform.position, pos );
			if ( distance > _distFromTarget && _minDist > _distFromTarget )
			{
				_minDist = _distFromTarget;
				_findedTarget = list[i];
			}
		}

		return _findedTarget;
	}

	/// <summary>
	/// 가장가까운 타겟 찾기
	/// </summary>
	public CommonChar FindNearestTargetByPC( List<PC> list, Vector3 pos, float distance )
	{
		// A null list returns null; otherwise the scan matches the NPC search.
		if ( list == null ) return null;

		_minDist = 99999f;
		_distFromTarget = 0f;
		_findedTarget = null;

		for ( int i = 0; i < list.Count; i++ )
		{
			if ( list[i].IsDead() ) continue;

			_distFromTarget = Vector3.Distance( list[i].CharTransform.position, pos );
			if ( distance > _distFromTarget && _minDist > _distFromTarget )
			{
				_minDist = _distFromTarget;
				_findedTarget = list[i];
			}
		}

		return _findedTarget;
	}


	/// <summary>
	/// 공격받을시 타겟 검사
	/// </summary>
	public void CheckTarget( CommonChar attacker )
	{
		// An attack from the current target changes nothing.
		if ( Target == attacker ) return;

		// 가까울때 범위 스킬이 있는지 검사해서 추가 해준다.
		_currSkill = FindPossbieSkill();
		// Keeps the current target when a usable skill is found, storing it as _currSkill.
		// Otherwise Target is cleared, so the next read searches for the nearest target again.
		if ( _currSkill != null ) return;

		// 액티브 스킬도 있없는경우 공격자를 타겟으로 변경
		Target = null;
	}


	protected override bool IsCanFire( AIData.AttackPoseData attackPoseData, Vector3 range, bool isRange )
	{
		// With auto skills off, the controlled player's skills marked IsSelectSkill are refused,
		// leaving them to manual use.
		if ( !ImmortalMonoBehaviourSingleton<StageMgr>.Inst.IsAutoSkillOn && _owner == InGameMain.Inst.GamePlayer )
		{
			AIFSM.SkillDataSimpleInfo data = _listSkillDataInfo.Find( ( AIFSM.SkillDataSimpleInfo d ) => { return d.SkillID == attackPoseData.SkillID; } );
			if ( data != null )
			{
				if ( data.IsSelectSkill == true )
				{
					// 수동 사용 체크된것만 사용
					return false;
				}
			}
		}

		// Rush skills may be rejected here before the base range check.
		if ( !deleCheckExceptionSkill( attackPoseData.SkillID ) ) return false;

		return base.IsCanFire( attackPoseData, range, isRange );
	}

	void OnDestroy()
	{
		// Releases references and delegates on destroy; list entries are nulled in place first.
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
		onFindTarget = null;
		deleUseActiveSkill = null;
		deleCheckExceptionSkill = null;
		_listRushSkillID = null;
		_findedTarget = null;
	}
}
