/*
 * Marks one target with an effect that follows it for a set time. If the target is still alive at
 * the end, a second effect plays on it and it takes one damage hit flagged as damage over time.
 * Instances are staggered by their index. The coroutine can also hook the target's DamagedEvent
 * while waiting, and the hook is removed after the wait on every path.
 */
using System.Collections;
using UnityEngine;

public class DeadMarkBomb : BaseSkillObject
{
    [SerializeField]
    private float _fireInterval = 0.3f;

    protected override void Fire()
    {
        StartCoroutine(processDeadMarkBomb(_fxData.Arg[0],
                                           false));
    }

    private IEnumerator processDeadMarkBomb(float durationTime,
                                            bool isWeakRange)
    {
        // Staggers the instances: with _fireInterval 0.3, the object at index 2 starts 0.6 seconds
        // late.
        yield return new WaitForSeconds(_objIndex * _fireInterval);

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
        if (effectObj)
        {
            particleTransform = effectObj.transform;
        }

        if(isWeakRange)
        {
            _targetChar.DamagedEvent += new CommonChar.DamagedDelegate(DelegateDamage);
        }

        while (durationTime > 0.0f)
        {
            if (_targetChar.IsDead())
            {
                // Death ends the wait early and skips the hit below.
                break;
            }

            durationTime -= Time.deltaTime;

            if (null != particleTransform)
            {
                particleTransform.position = _targetChar.CharTransform.position;
            }

            yield return null;
        }

        if (null != effectObj)
        {
            effectObj.DestructParticle();
        }

        if(!_targetChar.IsDead())
        {
            // After a full wait, durationTime is zero or below when it is passed on here.
            _targetChar.GetActionMgr().PlayFXStuff(_fxData.SecondFX, durationTime);
            _dmgInfo.IsDotDamage = true;
            _targetChar.SendMessage("OnApplyDamage", _dmgInfo, SendMessageOptions.DontRequireReceiver);
            ApplyTargetStatus(TARGETTYPE.ENEMY, _targetChar, 0.0f);

            CreateNextSkillObject(_targetChar, _targetChar.CharTransform.position);

            OnHitEvent(_targetChar, 1);
        }
        // Removing a handler that was never added leaves the event unchanged, so this runs on
        // every path.
        _targetChar.DamagedEvent -= new CommonChar.DamagedDelegate(DelegateDamage);

        OnEndEvent();
        OnRecycle();
    }

    private bool DelegateDamage(DamageInfo info)
    {
        // Only damage from a skill whose range type is RANGE triggers the event effect, but every
        // damage clears ImpossibleDamaged.
        if (info.ActiveSKillData.RangeType ==  RANGETYPE.RANGE)
        {
            _targetChar.GetActionMgr().PlayFXStuff(_fxData.EventTargetFx);
        }
        info.ImpossibleDamaged = false;
        return true;
    }
}
