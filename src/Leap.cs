/*
 * Teleports the owner onto the target's ground position, waits, then plays an attack animation
 * whose event damages everyone in range. The owner is invincible for the wait, plus the animation
 * length, plus Arg[2]. Its collider stays off and battle actions stay blocked until the animation
 * ends. onEventAttack is hooked to the owner's animation event receiver and reads the _destPos and
 * _range that process stores.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Leap : BaseSkillObject
{
    Vector3 _destPos;
    float _range;

    protected override void Fire()
    {
        StartCoroutine(process(_fxData.Arg[0], _fxData.Arg[1], _fxData.Arg[2]));
    }

    IEnumerator process(float waitAttackTime, float range, float endInvincibleTime)
    {
        // Without a target the owner stays where it is. y is set to 0 so the leap lands on the
        // ground.
        _destPos = ( _targetChar != null ) ? _targetChar.CharTransform.position : _ownerChar.CharTransform.position;
        _destPos.y = 0f;
        _range = range;

        float invincibleDuration = 0f;

        invincibleDuration += waitAttackTime;
        // For example, a wait of 0.5, an animation of 1.2 and an end time of 0.3 give 2.0 seconds
        // of invincibility.
        invincibleDuration += _ownerChar.GetActionMgr().GetAnimLengthByName(_fxData.MeshAnimStuff.FirstAnimName);
        invincibleDuration += endInvincibleTime;

        _ownerChar.SetStatusSpecial(STATUS.INVINCIBLE, invincibleDuration);
        _ownerChar.IsBattleActionBlock = true;
        _ownerChar.OnActionCommonStatus = false;

        _ownerChar.CharTransform.position = _destPos;

        // 공격이 끝날때 까지 맞지 않게 하기
        _ownerChar.CharCollider.enabled = false;

        MonoBehaviourSingleton<InGameMain>.Inst.PlayFXStuff(_fxData.SecondFX, _destPos, null);

        yield return new WaitForSeconds(waitAttackTime);

        // The owner's common status is off during the wait and back on once the attack begins.
        _ownerChar.OnActionCommonStatus = true;

        AnimationEventReceiver animEventReceiver = _ownerChar.GetAnimationEventReceiver();
        if (animEventReceiver)
            animEventReceiver.OnAnimEvent = onEventAttack;

        OnStartEvent();
        // 모션
        yield return new WaitForSeconds(_ownerChar.GetActionMgr().PlayAnim(_fxData.MeshAnimStuff.FirstAnimName));

        // 충돌이 가능하도록 설정
        _ownerChar.CharCollider.enabled = true;
        // Puts the owner back at _destPos after the animation, undoing any movement made during
        // it.
        _ownerChar.CharTransform.position = _destPos;
        _ownerChar.IsBattleActionBlock = false;

        OnEndEvent();
        OnRecycle();
    }

    void onEventAttack()
    {
        _ownerChar.GetActionMgr().PlayFXStuff(_fxData.FirstFX);

        // Uses the landing point and the range stored by process, not the owner's current
        // position.
        List<TargetInfo> targets = ImmortalMonoBehaviourSingleton<StageMgr>.Inst.FindTargetInRange(_targetLayer, _destPos, _range);
        if (targets != null)
        {
            // Hits at most NumberOfTarget targets, in the order FindTargetInRange returns them.
            for (int i = 0; i < targets.Count && i < _skillObjectData.NumberOfTarget; ++i)
            {
                targets[i].Obj.GetActionMgr().PlayFXStuff(_fxData.EventTargetFx);
                targets[i].Obj.SendMessage("OnApplyDamage", _dmgInfo, SendMessageOptions.DontRequireReceiver);
                ApplyTargetStatus(TARGETTYPE.ENEMY, targets[i].Obj);
                CreateNextSkillObject(targets[i].Obj, targets[i].Obj.CharTransform.position);
                OnHitEvent( targets[i].Obj );
            }
        }
    }
}
