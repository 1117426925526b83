/*
 * Shared base for skill objects. Init stores the owner, target, layer, skill data and FX settings,
 * and fills a reusable DamageInfo. It then triggers a self passive skill when the target layer is
 * the owner's own layer, and calls the virtual Fire that each subclass overrides. Subclasses run
 * their behaviour in coroutines and call back into the protected helpers: OnStartEvent for camera
 * shake, ApplyTargetStatus and OnHitEvent for each victim, CreateNextSkillObject to chain a
 * follow-up object, and OnEndEvent and OnRecycle to finish. Init must run before any helper, since
 * each helper reads fields that Init sets.
 */
using UnityEngine;

/*
 *  SkillObject에 의해 1차적으로 생성된 객체(SkillObject)는 void Fire()를 통해 생성 됩니다.
 *  IndicatorZone에 의해 생성 되어 Fire()에 의해 호출되는 함수들은 coroutine(process~~)에서 동작 합니다.
 *  Fire()에 의해 생성된 SkillObject는 SKillObjectEvent에 의해 같이 생성되는  대미지, 타게팅된 객체에 붙을 파티클와 같은 요소에 처리를 담당 합니다.
 *  1차적으로 생성 되었더라도 이후 연계 시킬 SkillObject는 Fire()에서 생성이 가능하나 코루틴에서 생성 하는 스킬오브젝트에 대한 처리는 SkillObject에서 가지게 됩니다.
 * 
 */
public class BaseSkillObject : MonoBehaviour
{
    /// <summary>
    /// Hit listeners receive the number of hits, and the energy listener also receives this
    /// object's active skill data.
    /// </summary>
    public delegate void delegateOnHitForEnergy(int hitCount, ActiveSkillData skillData);
    public delegate void delegateOnHitForCombo(int hitCount);

    /// <summary>
    /// Invoked from OnHitEvent for each victim, with the hit count chosen by the subclass:
    /// Cannonade and ChainLightning pass 1, and ChangeStatus passes 0.
    /// </summary>
    public delegateOnHitForEnergy OnHitForEnergy;
    public delegateOnHitForCombo OnHitForCombo;

    protected int _objIndex;
    protected CommonChar _ownerChar;
    protected CommonChar _targetChar;
    protected int _targetLayer;
    protected ActiveSkillData _skillData;
    protected SkillObjectData _skillObjectData;
    /// <summary>
    /// Built or reused by SetSkillObjectDamageInfo, and the same instance is sent to every victim
    /// through OnApplyDamage; subclasses only toggle IsDotDamage on it.
    /// </summary>
    protected DamageInfo _dmgInfo;
    protected SkillFXComp _skillFxComp;
    protected SkillObjectFXComp _fxData;
    protected Vector3 _startPos = Vector3.one;
    protected DefaultDelegate _delegateFinish;

    /// <summary>
    /// Reads the skill data stored by Init, so it throws a NullReferenceException if Init has not
    /// run.
    /// </summary>
    public int ActiveSkillID { get { return this._skillData.Index; } }

    public void Init(int index, CommonChar ownerChar, CommonChar targetChar, int targetLayer, ActiveSkillData skillData, SkillFXComp skillFxComp, SkillObjectData skillObjectData, Vector3 startPos, SkillObjectFXComp fxData, DefaultDelegate delegateFinish = null)
    {
        this._objIndex = index;
        this._ownerChar = ownerChar;
        this._targetChar = targetChar;
        this._targetLayer = targetLayer;
        this._skillData = skillData;

        this._skillFxComp = skillFxComp;
        this._skillObjectData = skillObjectData;
        this._startPos = startPos;
        this._fxData = fxData;
        this._delegateFinish = delegateFinish;

        // Must come after the assignments above, because it reads _ownerChar, _skillData,
        // _skillObjectData and _fxData.
        this.SetSkillObjectDamageInfo();

        // SkillObject에 의해 기본적으로 생성되는 객체가 _ownerChar(자기 자신에게)에 붙는 PassiveSkill에 의해 생성되는 케이스에 대한 처리
        if (this._targetLayer == _ownerChar.gameObject.layer)
            this.CreatePassiveSkill(this._ownerChar);

        // Fire runs last, once the damage info and any self passive skill are in place.
        this.Fire();
    }

    protected virtual void Fire()
    {

    }

    /// <summary>
    /// Does nothing when the data's passive skill index is 0 or negative; otherwise it asks the
    /// target's passive skill manager to activate that skill, crediting the owner.
    /// </summary>
    protected void CreatePassiveSkill(CommonChar targetChar)
    {
        if (this._skillObjectData.PassiveSkill_Index > 0)
            targetChar.GetPassiveSkillMgr().OnActiveSkill(this._skillObjectData.PassiveSkill_Index, this._ownerChar);
    }

    /// <summary>
    /// Builds the follow-up object named by Next_SkillObject_Index, and a missing entry ends the
    /// chain. The new object's layer depends on its own target type, and a type other than SELF,
    /// ENEMY or ALL creates nothing.
    /// </summary>
    protected void CreateNextSkillObject(CommonChar targetChar, Vector3 startPos)
    {
        SkillObjectData skillObjectData = Singleton<DataMgr>.Inst.GetSkillObjectData(this._skillObjectData.Next_SkillObject_Index);

        if (skillObjectData == null)
            return;

        switch (skillObjectData.SkillObjectTargetType)
        {
            case TARGETTYPE.SELF:
                {
                    MonoBehaviourSingleton<SkillObjectMgr>.Inst.Create(0, this._ownerChar, this._ownerChar, this._ownerChar.gameObject.layer, this._skillData, skillObjectData, startPos);
                }
                break;
            case TARGETTYPE.ENEMY:
                {
                    int targetLayerNum = 0;

                    // Picks the side opposite the owner. In PVP a PC owner aims at the enemy PC
                    // layer; outside PVP it aims at the NPC layer; an owner on any other layer
                    // aims at the PC layer. For example, an NPC owner outside PVP gets
                    // PCLayerNumber.
                    if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.IsStageOfPVP() == true)
                    {
                        targetLayerNum = this._ownerChar.gameObject.layer == MonoBehaviourSingleton<InGameMain>.Inst.PCLayerNumber ? MonoBehaviourSingleton<InGameMain>.Inst.EnemyPCLayerNumber : MonoBehaviourSingleton<InGameMain>.Inst.PCLayerNumber;
                    }
                    else
                    {
                        targetLayerNum = this._ownerChar.gameObject.layer == MonoBehaviourSingleton<InGameMain>.Inst.PCLayerNumber ? MonoBehaviourSingleton<InGameMain>.Inst.NPCLayerNumber : MonoBehaviourSingleton<InGameMain>.Inst.PCLayerNumber;
                    }

                    MonoBehaviourSingleton<SkillObjectMgr>.Inst.Create(0, this._ownerChar, targetChar, targetLayerNum, this._skillData, skillObjectData, startPos);
                }
                break;
            case TARGETTYPE.ALL:
                {
                    // NPC끼리 전투 발생으로 LayerNumber 별도 분리
                    MonoBehaviourSingleton<SkillObjectMgr>.Inst.Create(0, this._ownerChar, null, MonoBehaviourSingleton<InGameMain>.Inst.AllLayerNumber, this._skillData, skillObjectData, startPos);
                }
                break;
        }
    }

    /// <summary>
    /// Keeps one DamageInfo per object across recycles and resets its victim to null on each
    /// activation.
    /// </summary>
    protected void SetSkillObjectDamageInfo()
    {
        if (_dmgInfo == null)
            _dmgInfo = new DamageInfo();

        this._dmgInfo.Attacker = this._ownerChar;
        this._dmgInfo.Victim = null;
        this._dmgInfo.ActiveSKillData = this._skillData;
        this._dmgInfo.SkillDmgRate = this._skillObjectData.SkillObjectDmgRate;

        // Copies only as many mob-type rates as both arrays hold. For example, lengths 4 and 3
        // copy indices 0 to 2 and leave index 3 as it was.
        for (int j = 0; j < this._dmgInfo.DmgRateToMobType.Length && j < this._skillData.DmgRateToMobType.Length; j++)
        {
            this._dmgInfo.DmgRateToMobType[j] = this._skillData.DmgRateToMobType[j];
        }

        this._dmgInfo.ImpossibleDamaged = this._skillData.TargetImpossibleDamaged;
        // The common event effect flag stays true only when EventTargetFx has no effect entries,
        // and the sound flag below follows the same rule for sound entries.
        this._dmgInfo.PlayCommonEventFxForEffect = true;

        if (this._fxData.EventTargetFx.Fx != null && this._fxData.EventTargetFx.Fx.Length > 0)
            this._dmgInfo.PlayCommonEventFxForEffect = false;

        this._dmgInfo.PlayCommonEventFxForSound = true;

        if (this._fxData.EventTargetFx.Snd != null && this._fxData.EventTargetFx.Snd.Length > 0)
            this._dmgInfo.PlayCommonEventFxForSound = false;
    }

    /// <summary>
    /// Applies the configured status to the owner, the target or both, depending on targetType. A
    /// NONE status skips everything, and FRIEND is accepted but does nothing. A positive duration
    /// is written into the first status argument of the FX data before the status is applied,
    /// replacing the value stored there.
    /// </summary>
    protected void ApplyTargetStatus(TARGETTYPE targetType, CommonChar targetChar, float duration = 0)
    {
        if (this._fxData.TargetStatusGroup.TargetStatus == STATUS.NONE)
            return;

        switch (targetType)
        {
            case TARGETTYPE.SELF:
                if (this._fxData.EventTargetStatusFx != null)
                    this._ownerChar.GetActionMgr().PlayFXStuff(this._fxData.EventTargetStatusFx, duration);

                if (duration > 0)
                    this._fxData.TargetStatusGroup.TargetStatus_Arg[0] = duration;

                this._ownerChar.ApplyStatusTargetSelf(targetType, this._fxData.TargetStatusGroup.TargetStatus, this._fxData.TargetStatusGroup.TargetStatus_Arg);
                break;
            case TARGETTYPE.FRIEND:
                break;
            case TARGETTYPE.ENEMY:
                // Enemy and all-target statuses need a target whose GameObject is still active.
                if (targetChar != null && targetChar.gameObject.activeSelf == true)
                {
                    if (this._fxData.EventTargetStatusFx != null)
                        targetChar.GetActionMgr().PlayFXStuff(this._fxData.EventTargetStatusFx, duration);

                    if (duration > 0)
                        this._fxData.TargetStatusGroup.TargetStatus_Arg[0] = duration;

                    targetChar.ApplyStatusTargetEnemy(this._ownerChar, this._fxData.TargetStatusGroup.TargetStatus, this._fxData.TargetStatusGroup.TargetStatus_Arg, this._fxData.EventTargetStatusPushedCurve, this._fxData.EventTargetStatusAirBounceStuff);
                }
                break;
            // ALL plays the status effect and applies the status on the owner first, then on the
            // target.
            case TARGETTYPE.ALL:
                if (targetChar != null && targetChar.gameObject.activeSelf == true)
                {
                    if (this._fxData.EventTargetStatusFx != null)
                        this._ownerChar.GetActionMgr().PlayFXStuff(this._fxData.EventTargetStatusFx, duration);

                    if (duration > 0)
                        this._fxData.TargetStatusGroup.TargetStatus_Arg[0] = duration;

                    this._ownerChar.ApplyStatusTargetSelf(targetType, this._fxData.TargetStatusGroup.TargetStatus, this._fxData.TargetStatusGroup.TargetStatus_Arg);

                    if (this._fxData.EventTargetStatusFx != null)
                        targetChar.GetActionMgr().PlayFXStuff(this._fxData.EventTargetStatusFx, duration);

                    if (duration > 0)
                        this._fxData.TargetStatusGroup.TargetStatus_Arg[0] = duration;

                    targetChar.ApplyStatusTargetAll(this._ownerChar, this._fxData.TargetStatusGroup.TargetStatus, this._fxData.TargetStatusGroup.TargetStatus_Arg, this._fxData.EventTargetStatusPushedCurve, this._fxData.EventTargetStatusAirBounceStuff);
                }
                break;
        }
    }

    /// <summary>
    /// Shakes the camera at the start of an action, only when a main camera exists and shake is
    /// enabled.
    /// </summary>
    protected void OnStartEvent()
    {
        if (Camera.main != null && this._fxData.EventCameraShakeInfo.Use == true)
            MonoBehaviourSingleton<CameraController>.Inst.OnShake(this._fxData.EventCameraShakeInfo);
    }

    /// <summary>
    /// Hit reactions run in a fixed order: listeners, camera shake, tremble, hit pause, owner
    /// slow-motion, air bounce for airborne victims, and last the victim's passive skill.
    /// </summary>
    protected void OnHitEvent(CommonChar victim, int hitCount = 1)
    {
        if (victim == null)
            return;

        if (this.OnHitForEnergy != null)
            this.OnHitForEnergy(hitCount, this._skillData);

        if (this.OnHitForCombo != null)
            this.OnHitForCombo(hitCount);

        if (Camera.main != null && this._fxData.EventTargetCameraShakeInfo.Use == true)
            MonoBehaviourSingleton<CameraController>.Inst.OnShake(this._fxData.EventTargetCameraShakeInfo);

        if (this._fxData.EventTargetDamageTrembleCurve != null && this._fxData.EventTargetDamageTrembleCurve.length > 0)
        {
            // The direction keeps only the x difference, so after normalizing it is (1,0,0) or
            // (-1,0,0), or zero when both stand at the same x. A null owner measures from the
            // world origin.
            Vector3 trembleDir = victim.CharTransform.position - (this._ownerChar != null ? this._ownerChar.CharTransform.position : Vector3.zero);
            trembleDir.y = 0;
            trembleDir.z = 0;
            trembleDir.Normalize();
            victim.GetActionMgr().PlayDamageTremble(trembleDir, this._fxData.EventTargetDamageTrembleCurve);
        }

        if (this._fxData.EventTargetPauseStuff != null && this._fxData.EventTargetPauseStuff.PauseDuration > 0)
            victim.GetActionMgr().PlayPauseStuff(this._fxData.EventTargetPauseStuff);

        // Slow info is played on the owner's action manager, not the victim's, and is skipped
        // without an owner.
        if (this._fxData.EventTargetSlowInfos != null && this._fxData.EventTargetSlowInfos.Length > 0 && this._ownerChar != null)
            this._ownerChar.GetActionMgr().PlaySlowInfo(0, this._fxData.EventTargetSlowInfos);

        if (this._fxData.EventTargetStatusAirBounceStuff != null && this._fxData.EventTargetStatusAirBounceStuff.Use == true && victim.IsAir == true)
            victim.Airbounce(this._fxData.EventTargetStatusAirBounceStuff);

        this.CreatePassiveSkill(victim);
    }

    protected void OnEndEvent()
    {
        if (this._delegateFinish != null)
            this._delegateFinish();
    }
    
    /// <summary>
    /// Hands this object back to SkillObjectMgr under its owner; subclasses call it after
    /// OnEndEvent.
    /// </summary>
    protected void OnRecycle()
    {
        MonoBehaviourSingleton<SkillObjectMgr>.Inst.Recycle(this._ownerChar, this);
    }

}
