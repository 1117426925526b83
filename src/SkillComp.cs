/*
 * Runs one character's active skill as a timed state machine. Init loads up to four grade rows of
 * skill data and one FX asset, then sizes a child box collider as the hit area in front of the
 * owner. GO starts the skillProcess coroutine, and animation events routed to onAttackEvent find
 * targets inside that box and deliver damage, statuses and skill objects. The state goes from
 * Ready to Attack, FinishEvent and Waiting, and returns to Ready when the cooldown Invoke fires;
 * Cancel stops the coroutine and both pending Invokes and forces Ready at once. _targetList and
 * _dmgInfo are shared by the hit, status and skill-object steps, so each step acts on whatever
 * targets the latest FindEnemyTarget call left behind.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SkillComp : MonoBehaviour
{
    /// <summary>
    /// States of one cast. skillProcess sets Attack, FinishEvent and Waiting, and
    /// InvokeSkillStateReady or Cancel set Ready again. IsFiringTime and IsProcessing test ranges
    /// of these values, so their numeric order matters.
    /// </summary>
    public enum Skill_State
    {
        Ready = 0,
        Attack,
        AttackEvent,
        FinishEvent,
        Waiting,
        Max
    }

    public delegate void delegateOnFinishSkill();
    /// <summary>
    /// hitCount is the number of characters damaged by one attack event, and it includes the owner
    /// when the target type is ALL.
    /// </summary>
    public delegate void delegateOnHit(int hitCount);
    public event delegateOnHit OnHit;
    /// <summary>
    /// Raised once per cast when the firing time has elapsed, just before the cooldown starts;
    /// Cancel does not raise it.
    /// </summary>
    public event delegateOnFinishSkill OnFinishSkill;
    /// <summary>
    /// Raised by CancelEffect, which Cancel calls after resetting the state.
    /// </summary>
    public event DefaultDelegate CancelEffectEvent;

    /// <summary>
    /// One row per grade, where the index is the grade. Init fills it from skillID, skillID+1000,
    /// +2000 and +3000, stopping at the first ID with no data.
    /// </summary>
    private List<ActiveSkillData> _listBaseSkillData = new List<ActiveSkillData>();
    private int _grade;
    
    /// <summary>
    /// Range and FX asset, loaded once in Init from the CodeName of the grade current at that
    /// moment.
    /// </summary>
    private SkillFXComp _baseSkillFxData;
	
	[SerializeField]
	private float _waitingTimeNextSkill = 0.3f;	//다음 스킬 발동 가능시간	
    /// <summary>
    /// Set to 0 at the start of every cast, so IsWaitingNextSkill and IsCooltime read false while
    /// the skill is firing.
    /// </summary>
    private float _finishTime;					//스킬 끝난 시간 
    private float _coolStartTime = 0.0f;

    /// <summary>
    /// createSkillObject sets this and the delegateFinishSkillObject callback clears it;
    /// skillProcess holds back its ATTACK-status cleanup until it is false.
    /// </summary>
    private bool _isWaitSkillObject;			//SkillObject가 끝나길 기다리는가?
	private bool _isPlayingSkillAnimation = false;

    /// <summary>
    /// Filled by FindEnemyTarget and then read by createSkillObject and applyTargetStatus, so all
    /// three act on the same set of characters.
    /// </summary>
    private List<TargetInfo> _targetList = new List<TargetInfo>();
    /// <summary>
    /// A single instance that setDmgInfo rewrites on each attack event; the same object is sent to
    /// every damaged character.
    /// </summary>
    private DamageInfo _dmgInfo = new DamageInfo();
    /// <summary>
    /// Starts at -1 because onAttackEvent increments it before use, so the first event reads index
    /// 0 of SkillDmgRate.
    /// </summary>
    private int _multiAttackIndex = -1;
    /// <summary>
    /// Layer handed to spawned skill objects; createSkillObject recomputes it on every spawn.
    /// </summary>
    private int _targetLayer = -1;

    private BoxCollider _collider;
    private Skill_State _skillState = Skill_State.Ready;

    private CommonChar _ownerChar;
    private Transform _transform;

    public int Grade
    {
        set
        {
            // Out-of-range values are ignored. Before Init the list is empty, so every value is
            // rejected. A valid grade only re-sizes the box from the same FX asset; the asset is
            // not reloaded.
            if(value < 0 || value >= _listBaseSkillData.Count) return;

            _grade = value;

            updateSkillBounds();
        }
    }

    /// <summary>
    /// Returns null when _grade has no row. The properties below dereference it directly, so they
    /// need a successful Init.
    /// </summary>
    private ActiveSkillData _getSkillData { get {
                                                  return (_grade < _listBaseSkillData.Count) ? _listBaseSkillData[_grade] : null;
                                                }
    }
    public int SkillID { get { return _getSkillData.Index; } }
    public int NextSkillID { get { return _getSkillData.NextSkill_Index; } }
    public int AlternativeSkillIDInFury { get { return _getSkillData.AlternativeSkillInFury; } }
    public int SkillObjectID { get { return _getSkillData.SkillObjectIndex; } }
    public string SpriteName { get { return _getSkillData.ResourceName; } }
    public RangeParameter Range { get { return _baseSkillFxData.Range; } }

    public bool IsReady { get { return _skillState == Skill_State.Ready; } }
    public bool IsFiringTime { get { return Skill_State.Attack <= _skillState && _skillState <= Skill_State.FinishEvent; } }
    /// <summary>
    /// Firing time shrinks as attack speed grows: a base of 0.6 at attack speed 1.5 gives 0.4
    /// seconds.
    /// </summary>
    public float FiringTime { get { return _baseSkillFxData.FiringTime / _ownerChar.CharProp.GetAttackSpeed(); } }
    public bool IsWaitingNextSkill
    {
        get
        { 
            // True only inside the combo window after a completed cast: finishing at 10.0 with a
            // 0.3 window gives true through 10.3. Cancel leaves _finishTime unchanged, so the
            // window stays measured from the last completed cast.
            return 0.0f < _finishTime && Time.time - _finishTime <= _waitingTimeNextSkill;
        }
    }

    public bool IsCooltime
    {
        get
        {
            // The same window test as above, but using CoolTime. It is independent of _skillState,
            // which returns to Ready through an Invoke instead.
            return 0.0f < _finishTime && Time.time - _finishTime <= _getSkillData.CoolTime;
        }        
    }
    public float CoolTime
    {
        get
        {
            return _getSkillData.CoolTime;
        }        
    }
    public float CoolStartTime
    {
        get
        {
            return _coolStartTime;
        } 
		// skillProcess sets this to Time.time when firing ends; Cancel and InvokeSkillStateReady
		// set it back to 0.
		set
		{
			 _coolStartTime = value;
		}
    }
    public float Arg { get { return _getSkillData.Arg; } }
    public bool IsProcessing { get { return Skill_State.Attack <= _skillState && _skillState < Skill_State.Waiting; } }
	public bool IsPlayingSkillAnimation { get { return _isPlayingSkillAnimation; } }
    public int SkillPriority { get { return _getSkillData.SkillPriority; } }
    public int SkillEneryValue { get { return _getSkillData.StackAcquire; } }
    public RANGETYPE RangeType { get { return _getSkillData.RangeType; } }
	public BoxCollider Collider { get { return _collider; } }
    public string SkillName { get { return Singleton<DataMgr>.Inst.GetStringNameData(_getSkillData.StringIndex); } }
    public Skill_State SkillState { get { return _skillState; } }

    //Create Skill
    public bool Init(int skillID, GameObject owner)
    {
        try
        {
            // Cleared so that calling Init again replaces the grades instead of adding to them.
            _listBaseSkillData.Clear();
            // For skillID 120001 this tries 120001, 121001, 122001 and 123001. If 121001 is
            // missing, only grade 0 is kept.
            for (int i = 0; i <= 3; ++i)
            {
                var skillData = Singleton<DataMgr>.Inst.GetActiveSkillData(skillID + i * 1000);
                if (skillData == null) break;
                _listBaseSkillData.Add(skillData);
            }
            if( _listBaseSkillData.Count <= 0)
            {
                Debug.LogWarning(string.Format("##[Info] ActiveSkillData[{0}] is null !!!", skillID));
                return false;
            }

            // Uses the row of the current _grade, which is 0 on a fresh component, to build the
            // asset path.
            var dataPath = "Skill/SkillFXComp/" + _getSkillData.CodeName;
            _baseSkillFxData = AssetBundleMgr.LoadAssetInStage<SkillFXComp>("assets/resources/" + dataPath, dataPath, ".asset");
            if(_baseSkillFxData == null)
            {
                Debug.LogWarning(string.Format("##[Warning]Skill FX Data is null !!! - SkillID[{0}]", skillID));
                return false;
            }

            // Integer division drops the last four digits: 120001 gives "SkillComp_12".
            gameObject.name = "SkillComp_" + (skillID/10000);
            _transform = transform;
            _collider = GetComponent<BoxCollider>();
            // _collider and _ownerChar must be set before updateSkillBounds runs, because it reads
            // both.
            _ownerChar = owner.GetComponent<CommonChar>();

            _transform.localScale = owner.transform.localScale;
            // After parenting, the localPosition written by updateSkillBounds is relative to the
            // owner, so the box moves and turns with the character.
            _transform.parent = owner.transform;

            //Awake Init
            initForRecycle();            

            updateSkillBounds();

            return true;
        }
        catch(System.Exception ex)
        {
			// Any exception is reported and Init returns false.
			CrashReportToolWrapper.LogHandledException(ex);
        }

        return false;
    }

    /// <summary>
    /// Pre-warms the attack particles and sounds, the three event FX sets and the skill object of
    /// every grade, so they are ready before the first cast. Only AttackFxStuff is null-checked
    /// here.
    /// </summary>
    private void initForRecycle()
    {
		if(_baseSkillFxData.AttackFxStuff != null) {
	        GlobalFunction.AwakeParticleStuffs(_baseSkillFxData.AttackFxStuff.Fx);
	        GlobalFunction.AwakeSoundStuffs(_baseSkillFxData.AttackFxStuff.Snd);
		}
        GlobalFunction.AwakeFXStuff(_baseSkillFxData.EventFxStuff);
        GlobalFunction.AwakeFXStuff(_baseSkillFxData.EventTargetFxStuff);
        GlobalFunction.AwakeFXStuff(_baseSkillFxData.EventTargetStatusFxStuff);

        // Skill objects are prepared for every grade, even though there is only one FX asset.
        for(int ii = 0; ii < _listBaseSkillData.Count; ++ii)
            MonoBehaviourSingleton<SkillObjectMgr>.Inst.InitForRecycle(Singleton<DataMgr>.Inst.GetSkillObjectData(_listBaseSkillData[ii].SkillObjectIndex));
    }

    //Reset Collider
    void updateSkillBounds()
    {
        // Without FX data there is no range to size the box from, so the collider is left as it
        // is.
        if(_baseSkillFxData == null)
        {
            Debug.Log("##[error] updateSkillBounds - _getSkillData is null !!!");
            return;
        }

        //Wherever, coordinates in Unity3D is based on the normal and local center of mass, the origin of the Object is generated.
        Vector3 vPos = Vector3.zero;
        vPos.x = _baseSkillFxData.Range.CenterX;
        // Raising the center by half the height puts the bottom of the box at CenterY.
        vPos.y = _baseSkillFxData.Range.Height * 0.5f + _baseSkillFxData.Range.CenterY;
        // The box starts at the owner's front face and reaches Distance forward. With an owner
        // collider depth of 1, Distance 4 and CenterZ 0, z is 0.5+2=2.5, so the box spans 0.5 to
        // 4.5.
        vPos.z = _ownerChar.CharCollider.size.z * 0.5f + _baseSkillFxData.Range.Distance * 0.5f + _baseSkillFxData.Range.CenterZ;

        Vector3 vSize = Vector3.zero;
        // Depth becomes the width on x, and Distance is the reach along the owner's forward z
        // axis.
        vSize.x = _baseSkillFxData.Range.Depth;
        vSize.y = _baseSkillFxData.Range.Height;
        vSize.z = _baseSkillFxData.Range.Distance;

        //From the left of the character it is moved vertically.
        _transform.localPosition = vPos;
        _transform.localRotation = Quaternion.identity;

        // FindEnemyTarget tests against this collider's bounds, so this size is the actual hit
        // area.
        _collider.size = vSize;
    }

    public bool GO()
    {
        try
        {
            // Turning happens before the Ready check, so the owner turns even when GO is rejected.
            // The local player faces the stick direction when there is stick input; otherwise the
            // default facing is used.
            if (_baseSkillFxData.IsViewHorz)
            {
                if (_ownerChar == InGameMain.Inst.GamePlayer && MonoBehaviourSingleton<InGameMain>.Inst.InputStickDir != Vector3.zero)
                    _ownerChar.ViewHorizontal(MonoBehaviourSingleton<InGameMain>.Inst.InputStickDir);
                else
                    _ownerChar.ViewHorizontal();
            }

			if(_skillState != Skill_State.Ready)
			{
				Debug.LogWarning("##[Warning]## Skill is not Ready !!");
				return false;
			}

            // Started by name because Unity can only stop a coroutine by name if it was started by
            // name, and Cancel relies on that.
            StartCoroutine("skillProcess");            

            return true;            
        }
        catch( System.Exception ex)
        {
			CrashReportToolWrapper.LogHandledException(ex);
        }

        return false;
        
    }

    public void Cancel()
    {
        // Stopping the coroutine and both Invokes prevents a later step from putting back ATTACK
        // or Ready after this reset.
        StopCoroutine("skillProcess");
        if(IsInvoking("InvokeSkillStateReady"))
            CancelInvoke("InvokeSkillStateReady");
        if(IsInvoking("InvokeRemoveStatusATTACK"))
            CancelInvoke("InvokeRemoveStatusATTACK");

        _coolStartTime = 0.0f;
        // Cancel skips the rest of the cooldown and makes the skill Ready immediately. _finishTime
        // is not reset, so IsCooltime can still report true.
        _skillState = Skill_State.Ready;
        _targetList.Clear();
		_isPlayingSkillAnimation = false;

        // ATTACK is removed here because the Invoke that would normally remove it was just
        // cancelled.
        if(GlobalFunction.IsStatus(_ownerChar.CurStatus, STATUS.ATTACK))
            _ownerChar.RemoveCommonStatus(STATUS.ATTACK);

        CancelEffect();
    }

    public void CancelEffect()
    {
        if (CancelEffectEvent != null)
            CancelEffectEvent();
    }	

    IEnumerator skillProcess()
    {
        // Covers one cast from start to cleanup; damage is not dealt here but by the animation
        // events that PlayAttackFX hooks to onAttackEvent while this waits.
        _skillState = Skill_State.Attack;

        _ownerChar.SetCommonStatus(STATUS.ATTACK);
        // SelfStatus[0] gives super armor and [1] gives invincibility, both for the unscaled base
        // firing time. At attack speed 1.5 a 0.6 base therefore protects for 0.6 seconds while the
        // firing window is 0.4.
        if (_getSkillData.SelfStatus[0])
            _ownerChar.SetStatusSpecial(STATUS.SUPERARMOR, _baseSkillFxData.FiringTime);
        if (_getSkillData.SelfStatus[1])
            _ownerChar.SetStatusSpecial(STATUS.INVINCIBLE, _baseSkillFxData.FiringTime);

        // Resetting to -1 makes the first attack event use damage index 0, and a zero _finishTime
        // hides the combo and cooldown windows while firing.
        _multiAttackIndex = -1;
        _finishTime = 0.0f;

        //Started Animation
        var skillStartTime = Time.time;
        var animLength = PlayAttackFX();
		// Reset after PlayAttackFX so that createSkillObject further down can set it again for
		// this cast.
		_isWaitSkillObject = false;
		_isPlayingSkillAnimation = true;		

        // A value of 0 in the data means no follow-up skill, and it is passed on as -1.
        if (_getSkillData.NextSkill_Index != 0)
            _ownerChar.GetSkillMgr().ReservedSkillID = _getSkillData.NextSkill_Index;
        else
            _ownerChar.GetSkillMgr().ReservedSkillID = -1;

        _targetList.Clear();        

        // Targets are gathered now for ATTACKSTART skill objects and statuses; onAttackEvent
        // gathers them again when the hit lands.
        if (_getSkillData.Skill_TargetType == TARGETTYPE.ENEMY || _getSkillData.Skill_TargetType == TARGETTYPE.ALL)
        {
            FindEnemyTarget(ref _targetList);
        }

        //Create SkillObject 
        if(_getSkillData.SkillObjectIndex != 0 && _getSkillData.SkillObjectStartType == ATTACKSTARTTYPE.ATTACKSTART)
        {
            createSkillObject();
        }

        //Apply Status : Attack Start
        if (_baseSkillFxData.TargetStatusGroup.TargetStatus_StartType == ATTACKSTARTTYPE.ATTACKSTART)
        {
            applyTargetStatus();
        }

        yield return new WaitForSeconds(FiringTime);

        ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SendMessageTutorial("openEventByOnFireTimeEnd");

        // FinishEvent only lasts during the OnFinishSkill handlers, after which the state is
        // Waiting.
        _skillState = Skill_State.FinishEvent;
        _finishTime = Time.time;

        if(OnFinishSkill != null)
            OnFinishSkill();

        _skillState = Skill_State.Waiting;
        _coolStartTime = Time.time;

		if(IsInvoking("InvokeSkillStateReady"))
			CancelInvoke("InvokeSkillStateReady");
        // The cooldown is counted from the end of firing: finishing at 10.0 with CoolTime 5 makes
        // the skill Ready at 15.0. Any earlier pending Invoke is cancelled, so only one stays
        // scheduled.
        Invoke("InvokeSkillStateReady", _getSkillData.CoolTime);

        if (_getSkillData.SkillType == SKILLTYPE.SPECIAL)
            MonoBehaviourSingleton<InGameUIHandler>.Inst.RefreshSpecialSkillUI();
		
        // Polls once per frame until the skill object reports it has finished. The cooldown Invoke
        // is already scheduled, so Ready can arrive during this wait.
        while (_isWaitSkillObject)
        {
            yield return null;
        }

        // When a follow-up skill is reserved, ATTACK is left on for it. Otherwise ATTACK is
        // removed when the animation ends: a length of 1.2 started at 5.0 and checked at 5.5
        // leaves 0.7 seconds.
        if(_ownerChar.GetSkillMgr().IsReservedSkill == false)
        {
            animLength -= (Time.time - skillStartTime);
            if(animLength <= 0.0f)
            {
                InvokeRemoveStatusATTACK();
            }
            else
            {
		        if(IsInvoking("InvokeRemoveStatusATTACK"))
			        CancelInvoke("InvokeRemoveStatusATTACK");
                Invoke("InvokeRemoveStatusATTACK", animLength);
            }
        }
    }

    /// <summary>
    /// Ends the attack pose. It is called directly or through an Invoke from skillProcess, and
    /// Cancel stops the pending Invoke.
    /// </summary>
    void InvokeRemoveStatusATTACK()
    {
        if (GlobalFunction.IsStatus(_ownerChar.CurStatus, STATUS.ATTACK))
            _ownerChar.RemoveCommonStatus(STATUS.ATTACK);

        _isPlayingSkillAnimation = false;
    }

    /// <summary>
    /// Runs by Invoke once the cooldown ends, and reopens the skill for GO.
    /// </summary>
    void InvokeSkillStateReady()
    {
        _coolStartTime = 0.0f;
        _targetList.Clear();
        _skillState = Skill_State.Ready;

        // Special skills also tell the UI, using SkillID, that their cooldown is over.
        if (_getSkillData.SkillType == SKILLTYPE.SPECIAL)
            MonoBehaviourSingleton<InGameUIHandler>.Inst.EndSkillCoolTime(SkillID);
    }

    public float PlayAttackFX()
    {
        try
        {
            //AttackFXComp
            var animEventReceiver = _ownerChar.GetAnimationEventReceiver();
            // The handlers are assigned rather than added, so animation events from this clip
            // reach only this skill's onAttackEvent.
            if((bool)animEventReceiver)
            {
                animEventReceiver.OnAnimEvent = onAttackEvent;
                animEventReceiver.OnJumpEvent = _ownerChar.OnJumpEvent;
            }

            //Slow
            if(_baseSkillFxData.AttackSlowInfos.Length > 0)
            {
                _ownerChar.GetActionMgr().PlaySlowInfo(_baseSkillFxData.StartTimeForAttackSlow, _baseSkillFxData.AttackSlowInfos);
            }

            //for Animation Speed - FiringTime : 크리티컬 연출에 사용되니 이 값을 변경시키면 안됨
            if (_ownerChar.CharProp.CharType == CHARACTERTYPE.PC)
            {
                // Dash and back-dash skills keep their normal animation speed. Other PC skills and
                // all NPC skills play at attack speed, and other character types are left
                // unchanged.
                if (SkillID != _ownerChar.CharProp.GetPCData().Dash_Skill_Index &&
                    SkillID != _ownerChar.CharProp.GetPCData().BackDash_Skill_Index)
                    _ownerChar.GetActionMgr().SetAniSpeed(_baseSkillFxData.AttackFxStuff.Anim.AnimationName, _ownerChar.CharProp.GetAttackSpeed());
            }
            else if (_ownerChar.CharProp.CharType == CHARACTERTYPE.NPC)
                _ownerChar.GetActionMgr().SetAniSpeed(_baseSkillFxData.AttackFxStuff.Anim.AnimationName, _ownerChar.CharProp.GetAttackSpeed());

			// The clip is rewound so it replays from the start. The value PlayNormalStuff returns
			// becomes animLength in skillProcess.
			_ownerChar.GetActionMgr().RewindAnimation();
			return _ownerChar.GetActionMgr().PlayNormalStuff(_baseSkillFxData.AttackFxStuff, true, !GlobalFunction.IsStatus(_ownerChar.CurStatus, STATUS.RESTRICTION), this);
        }
        catch(System.Exception ex)
        {
			CrashReportToolWrapper.LogHandledException(ex);
        }

        // When an exception occurs, 0 is returned and skillProcess removes ATTACK as soon as
        // firing ends.
        return 0.0f;
    }

    void onAttackEvent()
    {
        // Events that arrive after Cancel, or after the cooldown has set the state back to Ready,
        // are ignored.
        try
        {
            //AttackEvent
            if (_skillState == Skill_State.Ready)
                return;

            // Counts the characters damaged by this event; it drives OnHit and the hit pause at
            // the end.
            int targetCount = 0;

            _targetList.Clear();

            //Search for Enemy
            if (_getSkillData.Skill_TargetType == TARGETTYPE.ENEMY || _getSkillData.Skill_TargetType == TARGETTYPE.ALL)
            {
                // Targets are gathered again from the box's current position, so only characters
                // inside it at the moment of the hit count.
                FindEnemyTarget(ref _targetList);
            }

			++_multiAttackIndex;
            // Every event advances the index, but only the first SkillDmgRate.Length events enter
            // this block. With three rates, events one to three hit with rates 0, 1 and 2; a
            // fourth event only plays statuses, shake and FX.
            if (_multiAttackIndex < _getSkillData.SkillDmgRate.Length)
            {
                // With a passive attached, SELF and ALL skills trigger it on the owner once per
                // damaging event.
                if (_getSkillData.PassiveSkill_Index > 0)//If a passive skill is active
                {
                    //self
                    if (_getSkillData.Skill_TargetType == TARGETTYPE.SELF ||
                        _getSkillData.Skill_TargetType == TARGETTYPE.ALL)
                    {
                        _ownerChar.GetPassiveSkillMgr().OnActiveSkill(_getSkillData.PassiveSkill_Index, _ownerChar);
                    }
                }

                if (_getSkillData.SkillObjectIndex != 0 && _getSkillData.SkillObjectStartType == ATTACKSTARTTYPE.ATTACKEVENT)
                {
                    createSkillObject();
                }
				
				// The index passed here is always below SkillDmgRate.Length because of the check
				// above.
				setDmgInfo(_getSkillData, _multiAttackIndex);

	            // With a zero or negative rate, the else branch below only triggers passives on
	            // targets. targetCount stays 0, so there is no hit pause.
	            if(_dmgInfo.SkillDmgRate > 0.0f)
				{
					if (_getSkillData.Skill_TargetType == TARGETTYPE.SELF ||
						_getSkillData.Skill_TargetType == TARGETTYPE.ALL)
					{
						// setDmgInfo clears these flags when the skill has its own target
						// particles or sounds, and then this skill's FX is played on the
						// character.
						if(_dmgInfo.PlayCommonEventFxForEffect == false ||
						   _dmgInfo.PlayCommonEventFxForSound == false)
						{
							_ownerChar.GetActionMgr().PlayFXStuff(_baseSkillFxData.EventTargetFxStuff, 0.0f);
						}
                        // Victim is left null in _dmgInfo, and the same object goes to every
                        // receiver.
                        _ownerChar.SendMessage("OnApplyDamage", _dmgInfo, SendMessageOptions.DontRequireReceiver); //Damage
						++targetCount;
					}

                    //Enemy
                    if (_getSkillData.Skill_TargetType == TARGETTYPE.ENEMY ||
                        _getSkillData.Skill_TargetType == TARGETTYPE.ALL)
                    {
                        for (int ii = 0; ii < _targetList.Count; ++ii)
                        {
                            if (_targetList[ii].Obj.IsDead())
                                continue;

							if(_dmgInfo.PlayCommonEventFxForEffect == false || 
							   _dmgInfo.PlayCommonEventFxForSound == false) {
								_targetList[ii].Obj.GetActionMgr().PlayFXStuff(_baseSkillFxData.EventTargetFxStuff, 0.0f);
							}
							_targetList[ii].Obj.SendMessage("OnApplyDamage", _dmgInfo, SendMessageOptions.DontRequireReceiver);//Damage
                            if (_getSkillData.PassiveSkill_Index > 0)
                            {
                                if (_getSkillData.Skill_TargetType == TARGETTYPE.ENEMY ||
                                    _getSkillData.Skill_TargetType == TARGETTYPE.ALL)
                                {
                                    _targetList[ii].Obj.GetPassiveSkillMgr().OnActiveSkill(_getSkillData.PassiveSkill_Index, _ownerChar);
                                }
                            }
                            //전기 넉백 밀리는 커브 테이블 적용
                            if(_baseSkillFxData.DamageTrembleCurve != null && _baseSkillFxData.DamageTrembleCurve.length > 0)
                            {
                                // Only the x component is kept, so the push direction is (1,0,0),
                                // (-1,0,0), or zero when both characters share x.
                                Vector3 vDir = _targetList[ii].Obj.CharTransform.position - _ownerChar.CharTransform.position;
                                vDir.y = 0;
                                vDir.z = 0;
                                vDir.Normalize();

                                _targetList[ii].Obj.GetActionMgr().PlayDamageTremble(vDir, _baseSkillFxData.DamageTrembleCurve);
                            }

                            ++targetCount;

                            // The cap compares the list index, not the hit count. With
                            // NumberOfTarget 2 and targets [dead, alive, alive], only the second
                            // entry is hit.
                            if(ii >= _getSkillData.NumberOfTarget - 1)
                                break;
                        }

                        // Raised even when no target was damaged, in which case the count is 0.
                        if (OnHit != null)
                            OnHit(targetCount);
                    }
                }
                else
                {
                    for (int ii = 0; ii < _targetList.Count; ++ii)
                    {
                        if (_targetList[ii].Obj.IsDead())
                            continue;

                        if (_getSkillData.PassiveSkill_Index > 0)
                        {
                            if (_getSkillData.Skill_TargetType == TARGETTYPE.ENEMY ||
                                _getSkillData.Skill_TargetType == TARGETTYPE.ALL)
                            {
                                _targetList[ii].Obj.GetPassiveSkillMgr().OnActiveSkill(_getSkillData.PassiveSkill_Index, _ownerChar);
                            }
                        }

                        if (ii >= _getSkillData.NumberOfTarget - 1)
                            break;
                    }
                }
            }

            //Apply Status : Attack Event
            if (_baseSkillFxData.TargetStatusGroup.TargetStatus_StartType == ATTACKSTARTTYPE.ATTACKEVENT)
            {
                applyTargetStatus();
            }
            
            // The shake runs only when a main camera exists.
            if (Camera.main != null && _baseSkillFxData.EventCameraShakeInfo.Use)
                MonoBehaviourSingleton<CameraController>.Inst.OnShake(_baseSkillFxData.EventCameraShakeInfo);

            // The event FX on the owner plays on every event, whether or not anything was hit.
            _ownerChar.GetActionMgr().PlayFXStuff(_baseSkillFxData.EventFxStuff, 0.0f, this);

            if(targetCount > 0)
                _ownerChar.GetActionMgr().PlayPauseStuff(_baseSkillFxData.EventPauseStuff);
        }
        catch (System.Exception ex)
        {
			CrashReportToolWrapper.LogHandledException(ex);
        }
    }

    void setDmgInfo(ActiveSkillData skillData, int multiAttackIndex)
    {
        try
        {
            // Only the fields below are rewritten, because this object is reused for every event.
            _dmgInfo.Attacker = _ownerChar;
            _dmgInfo.Victim = null;
            _dmgInfo.ActiveSKillData = skillData;
            // The caller must keep multiAttackIndex below SkillDmgRate.Length, or this line throws
            // and the exception handler logs it.
            _dmgInfo.SkillDmgRate = skillData.SkillDmgRate[multiAttackIndex];
            // Copies up to the shorter of the two arrays. Slots beyond the skill's array keep
            // whatever values the previous skill wrote.
            for (int ii = 0; ii < _dmgInfo.DmgRateToMobType.Length; ++ii)
            {
                if (ii < skillData.DmgRateToMobType.Length)
                {
                    _dmgInfo.DmgRateToMobType[ii] = skillData.DmgRateToMobType[ii];
                }
            }
            _dmgInfo.ImpossibleDamaged = skillData.TargetImpossibleDamaged;

            // True tells the receiver to use the common hit effect; it is set to false when this
            // skill has its own target particles, and likewise for sounds below.
            _dmgInfo.PlayCommonEventFxForEffect = true;
            {
                if (_baseSkillFxData.EventTargetFxStuff.Fx != null &&
                    _baseSkillFxData.EventTargetFxStuff.Fx.Length > 0)
                    _dmgInfo.PlayCommonEventFxForEffect = false;
            }

            _dmgInfo.PlayCommonEventFxForSound = true;
            {
                if (_baseSkillFxData.EventTargetFxStuff.Snd != null &&
                    _baseSkillFxData.EventTargetFxStuff.Snd.Length > 0)
                    _dmgInfo.PlayCommonEventFxForSound = false;
            }
        }
        catch (System.Exception ex)
        {
			CrashReportToolWrapper.LogHandledException(ex);
        }
    }

    void createSkillObject()
    {
        try
        {
            Debug.Log("##[Info] create skill object Index : " + _getSkillData.SkillObjectIndex + " Time.unscaledTime : " + Time.unscaledTime);

            var getSkillData = _getSkillData;
            if(getSkillData == null)
                return;

            var skillObjectData = Singleton<DataMgr>.Inst.GetSkillObjectData(getSkillData.SkillObjectIndex);
            if(skillObjectData == null)
                return;


            Debug.Log("##[Info] create skill object name : " + skillObjectData.CodeName + " Time.unscaledTime : " + Time.unscaledTime);
            // Whether skillProcess waits for the object depends on its object type, as the manager
            // reports it.
            _isWaitSkillObject = MonoBehaviourSingleton<SkillObjectMgr>.Inst.IsWaitFinishSkillObject(skillObjectData.SkillObjectType);

            // The spawn point is the center of the owner's collider pushed forward by half its
            // depth, which is the middle of its front face.
            var offset = _ownerChar.CharCollider.bounds.center + _ownerChar.CharTransform.forward * _ownerChar.CharCollider.bounds.extents.z;

            // By default objects hit the owner's own layer. ENEMY objects switch to the opposing
            // layer: PC against enemy PC in PvP, PC against NPC otherwise, and any non-PC against
            // PC. ALL objects use the shared all-layers value.
            _targetLayer = _ownerChar.gameObject.layer;
            if (skillObjectData.SkillObjectTargetType == TARGETTYPE.ENEMY)
            {
                if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.IsStageOfPVP())
                {
                    _targetLayer = _ownerChar.gameObject.layer == MonoBehaviourSingleton<InGameMain>.Inst.PCLayerNumber ?
                                        MonoBehaviourSingleton<InGameMain>.Inst.EnemyPCLayerNumber :
                                        MonoBehaviourSingleton<InGameMain>.Inst.PCLayerNumber;
                }
                else
                {
                    _targetLayer = _ownerChar.gameObject.layer == MonoBehaviourSingleton<InGameMain>.Inst.PCLayerNumber ?
                                       MonoBehaviourSingleton<InGameMain>.Inst.NPCLayerNumber :
                                       MonoBehaviourSingleton<InGameMain>.Inst.PCLayerNumber;
                }
            }
            else if (skillObjectData.SkillObjectTargetType == TARGETTYPE.ALL)
            {
                _targetLayer = MonoBehaviourSingleton<InGameMain>.Inst.AllLayerNumber;
            }

            //Self
            if (getSkillData.Skill_TargetType == TARGETTYPE.SELF ||
                getSkillData.Skill_TargetType == TARGETTYPE.ALL)
            {
                // SELF and ALL skills spawn one object aimed at the owner.
                MonoBehaviourSingleton<SkillObjectMgr>.Inst.Create(0, _ownerChar, _ownerChar, _targetLayer, getSkillData, skillObjectData, offset, _baseSkillFxData, delegateFinishSkillObject);
            }
            
            //Enemy
            if (getSkillData.Skill_TargetType == TARGETTYPE.ENEMY ||
                getSkillData.Skill_TargetType == TARGETTYPE.ALL)
            {
                if (_targetList.Count > 0)
                {
                    for (int ii = 0; ii < _targetList.Count; ++ii)
                    {
                        if (_targetList[ii].Obj.IsDead())
                            continue;

                        // Each live target gets its own object, with the list index passed as the
                        // first argument.
                        MonoBehaviourSingleton<SkillObjectMgr>.Inst.Create(ii, _ownerChar, _targetList[ii].Obj, _targetLayer, getSkillData, skillObjectData, offset, _baseSkillFxData, delegateFinishSkillObject);

                        // For object types that ignore the target count, a single object is
                        // spawned for the first live target.
                        if(MonoBehaviourSingleton<SkillObjectMgr>.Inst.IsIgnoreTargetCount(skillObjectData.SkillObjectType))
                            break;

                        if (ii >= getSkillData.NumberOfTarget - 1)
                            break;
                    }
                }
                else if (MonoBehaviourSingleton<SkillObjectMgr>.Inst.IsNoneTarget(skillObjectData.SkillObjectType))
                {
                    // When no target was found, only types that allow no target spawn one object,
                    // and its target is null.
                    MonoBehaviourSingleton<SkillObjectMgr>.Inst.Create(0, _ownerChar, null, _targetLayer, getSkillData, skillObjectData, offset, _baseSkillFxData, delegateFinishSkillObject);
                }
            }
        }
        catch (System.Exception ex)
        {
			CrashReportToolWrapper.LogHandledException(ex);
        }
    }

    /// <summary>
    /// Passed to every Create call; the first object to report finishing clears the wait for the
    /// whole cast.
    /// </summary>
    void delegateFinishSkillObject()
    {
        _isWaitSkillObject = false;
    }

    void applyTargetStatus()
    {
        try
        {
            var getSkillData = _getSkillData;
            if(getSkillData == null)
                return;

            // FRIEND applies nothing. ENEMY affects only the targets, and ALL affects the owner
            // and then the targets.
            switch (_getSkillData.Skill_TargetType)
            {
                //Self
                case TARGETTYPE.SELF:
                    if (_baseSkillFxData.EventTargetStatusFxStuff != null)
                        _ownerChar.GetActionMgr().PlayFXStuff(_baseSkillFxData.EventTargetStatusFxStuff, 0.0f);
                    _ownerChar.ApplyStatusTargetSelf(_getSkillData.Skill_TargetType, _baseSkillFxData.TargetStatusGroup.TargetStatus, _baseSkillFxData.TargetStatusGroup.TargetStatus_Arg);
                    break;

                case TARGETTYPE.FRIEND:
                    break;

                //Enemy
                case TARGETTYPE.ENEMY:
                    // If the owner is airborne and the status is FALLED, the owner also drops,
                    // using the first status argument.
                    if (_ownerChar.IsAir && _baseSkillFxData.TargetStatusGroup.TargetStatus == STATUS.FALLED)
                        _ownerChar.FallJumpDown(_baseSkillFxData.TargetStatusGroup.TargetStatus_Arg[0]);

                    // Unlike the damage loop, this loop does not skip dead targets. It is capped
                    // by the list index.
                    for (int ii = 0; ii < _targetList.Count; ++ii)
                    {
                        if (_baseSkillFxData.EventTargetStatusFxStuff != null)
                            _targetList[ii].Obj.GetActionMgr().PlayFXStuff(_baseSkillFxData.EventTargetStatusFxStuff, 0.0f);

						_targetList[ii].Obj.ApplyStatusTargetEnemy(_ownerChar, 
									                               _baseSkillFxData.TargetStatusGroup.TargetStatus,
																   _baseSkillFxData.TargetStatusGroup.TargetStatus_Arg,
																   _baseSkillFxData.TargetPushedCurve,
																   _baseSkillFxData.AirBounceStuff);
						// A target in the air also gets an air bounce when the skill enables it.
						if (_baseSkillFxData.AirBounceStuff.Use && _targetList[ii].Obj.IsAir)
							_targetList[ii].Obj.Airbounce(_baseSkillFxData.AirBounceStuff);//검기 스킬

                        if (ii >= getSkillData.NumberOfTarget - 1)
                            break;
                    }
                    break;

                //Self & Enemy
                case TARGETTYPE.ALL:
                    if (_baseSkillFxData.EventTargetStatusFxStuff != null)
                        _ownerChar.GetActionMgr().PlayFXStuff(_baseSkillFxData.EventTargetStatusFxStuff, 0.0f);
                    // The owner receives the status first; then each target gets the ALL variant.
                    _ownerChar.ApplyStatusTargetSelf(_getSkillData.Skill_TargetType, _baseSkillFxData.TargetStatusGroup.TargetStatus, _baseSkillFxData.TargetStatusGroup.TargetStatus_Arg);

                    for (int ii = 0; ii < _targetList.Count; ++ii)
                    {
                        if (_baseSkillFxData.EventTargetStatusFxStuff != null)
                            _targetList[ii].Obj.GetActionMgr().PlayFXStuff(_baseSkillFxData.EventTargetStatusFxStuff, 0.0f);

                        _targetList[ii].Obj.ApplyStatusTargetAll(_ownerChar, _baseSkillFxData.TargetStatusGroup.TargetStatus,
                                                                             _baseSkillFxData.TargetStatusGroup.TargetStatus_Arg,
                                                                             _baseSkillFxData.TargetPushedCurve,
                                                                             _baseSkillFxData.AirBounceStuff);

                        if (_baseSkillFxData.AirBounceStuff.Use && _targetList[ii].Obj.IsAir)
                            _targetList[ii].Obj.Airbounce(_baseSkillFxData.AirBounceStuff);

                        if (ii >= getSkillData.NumberOfTarget - 1)
                            break;
                    }
                    break;
            }
        }
        catch (System.Exception ex)
        {
			CrashReportToolWrapper.LogHandledException(ex);
        }
    }

    public void FindEnemyTarget(ref List<TargetInfo> targetList)
    {
        // With a null list nothing happens; otherwise the list is cleared and rebuilt from the
        // owner's layer.
        if (targetList == null)
            return;

        targetList.Clear();

        // PC-layer owners hit enemy PCs in PvP and monsters otherwise. Enemy-PC and NPC owners hit
        // ally PCs. Owners on any other layer end with an empty list.
        if (_ownerChar.gameObject.layer == MonoBehaviourSingleton<InGameMain>.Inst.PCLayerNumber)
        {
            if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.IsStageOfPVP())
            {
                //Ally -> Enemy
                for (int ii = 0; ii < ImmortalMonoBehaviourSingleton<StageMgr>.Inst.EnemyPCList.Count; ++ii)
                {
                    // An enemy PC counts as a target when its collider's world bounding box
                    // overlaps this skill's box.
                    if (ImmortalMonoBehaviourSingleton<StageMgr>.Inst.EnemyPCList[ii].CharCollider.bounds.Intersects(_collider.bounds))
                    {
                        TargetInfo targetInfo = new TargetInfo();
                        targetInfo.Obj = ImmortalMonoBehaviourSingleton<StageMgr>.Inst.EnemyPCList[ii];
                        targetInfo.Pos = ImmortalMonoBehaviourSingleton<StageMgr>.Inst.EnemyPCList[ii].CharTransform.position;
                        targetInfo.Distance = Vector3.Distance(_collider.center, targetInfo.Pos);

                        targetList.Add(targetInfo);
                    }
                }
            }
            else
            {
                // Outside PvP the monster manager does the lookup against the same collider; a
                // null result leaves the list empty.
                var parsedEnemyList = ImmortalMonoBehaviourSingleton<StageMgr>.Inst.MonsterMgr.FindTargetInCollider(_collider, _ownerChar.CharTransform.localPosition, true);
                if (parsedEnemyList != null)
                    targetList.AddRange(parsedEnemyList);
            }
        }
        else if(_ownerChar.gameObject.layer == MonoBehaviourSingleton<InGameMain>.Inst.EnemyPCLayerNumber || 
                _ownerChar.gameObject.layer == MonoBehaviourSingleton<InGameMain>.Inst.NPCLayerNumber)
        {
            //Enemy -> Ally
            for (int ii = 0; ii < ImmortalMonoBehaviourSingleton<StageMgr>.Inst.AllyPCList.Count; ++ii)
            {
                if (ImmortalMonoBehaviourSingleton<StageMgr>.Inst.AllyPCList[ii].CharCollider.bounds.Intersects(_collider.bounds))
                {
                    TargetInfo targetInfo = new TargetInfo();
                    targetInfo.Obj = ImmortalMonoBehaviourSingleton<StageMgr>.Inst.AllyPCList[ii];
                    targetInfo.Pos = ImmortalMonoBehaviourSingleton<StageMgr>.Inst.AllyPCList[ii].CharTransform.position;
                    targetInfo.Distance = Vector3.Distance(_collider.center, targetInfo.Pos);

                    targetList.Add(targetInfo);
                }
            }
        }
    }

    public SKILLOBJECTTYPE GetSkillObjectType()
    {
        // Returns NONE when no skill object data exists for this skill's object ID.
        var skillObjectData = Singleton<DataMgr>.Inst.GetSkillObjectData(SkillObjectID);
        if(skillObjectData != null)
            return skillObjectData.SkillObjectType;
        else
            return SKILLOBJECTTYPE.NONE;
    }
}
