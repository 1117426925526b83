/*
 * Turns the target into a bomb for a set time: while it lives, it is tinted and flagged, and an
 * effect follows it. If it dies before time runs out, its animation is frozen for a delay. Then
 * characters near the body take damage, the second effect, status and follow-up skill objects, and
 * the target is forced dead in the attacker's name. Whether it explodes or time runs out, the tint
 * and flag are cleared and the effect is destroyed before recycling.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DeathBomb : BaseSkillObject
{
    protected override void Fire()
    {
        StartCoroutine(process(_skillObjectData.SkillObject_Arg[0],
                               _fxData.Arg[0],
                               _skillObjectData.SkillObject_Arg[1]));
    }

    IEnumerator process(float durationTime, float range, float firingDelayTime)
    {
        OnStartEvent();

        EffectGameObject effectObj = null;
        if (_fxData.FirstFX.Fx.Length > 0
            && null != _fxData.FirstFX.Fx[0].ParticleObj)
        {
            effectObj = MonoBehaviourSingleton<ResourceMgr>.Inst.LoadParticle(_fxData.FirstFX.Fx[0].ParticleObj,
                                                                              _startPos,
                                                                              Quaternion.identity,
                                                                              _ownerChar);
            effectObj.CheckRotation();
        }

        for (int i = 0; i < _fxData.FirstFX.Snd.Length; ++i)
        {
            ImmortalMonoBehaviourSingleton<AudioMgr>.Inst.EFMPlay(_fxData.FirstFX.Snd[i].SoundName, _fxData.FirstFX.Snd[i].Volume);
        }

        Transform particleTransform = null;
        if (null != effectObj)
        {
            particleTransform = effectObj.transform;
        }

        _targetChar.ChangePoisonColor(true);
        _targetChar.IsDeathBomb = true;

        while (durationTime > 0.0f)
        {
            // Time is reduced before the death check, so a death on the final frame still
            // detonates.
            durationTime -= Time.deltaTime;

            if (null != particleTransform)
            {
                particleTransform.position = _targetChar.CharTransform.position;
            }

            if (_targetChar.IsDead())
            {
                _targetChar.GetActionMgr().StopAnimation();

                // The coroutine pauses here inside the loop, so the particle stays where it was
                // until the blast.
                yield return new WaitForSeconds(firingDelayTime);

                _targetChar.GetActionMgr().ResumeAnimation();

                // Targets are searched around the dead target's position after the delay.
                List<TargetInfo> targetlist = ImmortalMonoBehaviourSingleton<StageMgr>.Inst.FindTargetInRange(_targetLayer, _targetChar.CharTransform.position, range);

                if (null != targetlist)
                {
                    // Dead entries are skipped but still take up one of the NumberOfTarget places,
                    // because i counts list entries.
                    for (int i = 0; i < targetlist.Count && i < _skillObjectData.NumberOfTarget; ++i)
                    {
                        if (targetlist[i].Obj.IsDead()) continue;

                        targetlist[i].Obj.GetActionMgr().PlayFXStuff(_fxData.SecondFX);
                        targetlist[i].Obj.SendMessage("OnApplyDamage", _dmgInfo, SendMessageOptions.DontRequireReceiver);
                        ApplyTargetStatus(TARGETTYPE.ENEMY, targetlist[i].Obj, 0.0f);

                        CreateNextSkillObject(targetlist[i].Obj, targetlist[i].Obj.CharTransform.position);
                    }
                }

                OnHitEvent(_targetChar, 1);

                _targetChar.ChangePoisonColor(false);

                // After the blast the loop is left with break, so the cleanup below runs once.
                _targetChar.ForceDeath(_dmgInfo.Attacker);
                break;
            }

            yield return null;
        }

        _targetChar.ChangePoisonColor(false);
        _targetChar.IsDeathBomb = false;

        if (null != effectObj)
        {
            effectObj.DestructParticle();
        }

        OnEndEvent();
        OnRecycle();
    }
}
