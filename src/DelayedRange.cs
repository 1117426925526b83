/*
 * Marks a spot, waits, then strikes everything in range there a set number of times. The spot is
 * the start position or, with forcedTargetPos, the target's position or a point ahead of the
 * owner. It can optionally be dropped to ground height. If the owner is gone or dead after the
 * warning wait, no hits or follow-up happen, but the end event and recycle still run.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DelayedRange : BaseSkillObject
{
    private Vector3 _destPos = Vector3.zero;

    protected override void Fire()
    {
        StartCoroutine(process(_skillObjectData.SkillObject_Arg[0],
                               (int)_fxData.Arg[0],
                               _fxData.Arg[1],
                               _fxData.Arg[2],
                               (_fxData.Arg[3] > 0f),
                               (_fxData.Arg[4] > 0f),
                               _fxData.Arg[5]));
    }

    IEnumerator process(float interval,
                        int hitCount, 
                        float range, 
                        float waitTime, 
                        bool forcedTargetPos, 
                        bool isGround,
                        float delayHitTime)
    {
        OnStartEvent();

        _destPos = _startPos;

        if (forcedTargetPos)
        {
            if (null != _targetChar)
            {
                _destPos = _targetChar.CharTransform.position;
            }
            else
            {
                // With no target, the point lies ahead of the owner's collider. With collider
                // depth 1, range distance 3 and center 0.5, offsetX is 0.5 + 3 + 0.5 = 4, so an
                // owner at x 10 facing right aims at x 14.
                float offsetX = _ownerChar.CharCollider.size.z * 0.5f
                    + _skillFxComp.Range.Distance
                    + _skillFxComp.Range.CenterZ;

                _destPos.x = _ownerChar.IsRight ? _destPos.x + offsetX : _destPos.x - offsetX;
                _destPos.y = 0f;
            }
        }

        if (isGround)
        {
            _destPos.y = 0f;
        }

        MonoBehaviourSingleton<InGameMain>.Inst.PlayFXStuff(_fxData.FirstFX, _destPos, _ownerChar, waitTime);

        yield return new WaitForSeconds(waitTime);

        if (null != _ownerChar
            && !_ownerChar.IsDead())
        {
            MonoBehaviourSingleton<InGameMain>.Inst.PlayFXStuff(_fxData.SecondFX, _destPos);

            yield return new WaitForSeconds(delayHitTime);

            List<TargetInfo> targetList = null;
            for (int hitCountIndex = 0;
                    hitCountIndex < hitCount;
                    ++hitCountIndex)
            {
                // Targets are searched again on each wave, so a character can be struck once per
                // wave, and characters that enter later are caught too.
                targetList = ImmortalMonoBehaviourSingleton<StageMgr>.Inst.FindTargetInRange(_targetLayer,
                                                                                     _destPos,
                                                                                     range);
                if (null != targetList)
                {
                    for (int i = 0; i < targetList.Count && i < _skillObjectData.NumberOfTarget; ++i)
                    {
                        targetList[i].Obj.GetActionMgr().PlayFXStuff(_fxData.EventTargetFx);
                        targetList[i].Obj.SendMessage("OnApplyDamage", _dmgInfo, SendMessageOptions.DontRequireReceiver);
                        ApplyTargetStatus(TARGETTYPE.ENEMY, targetList[i].Obj, 0.0f);

                        OnHitEvent(targetList[i].Obj, 1);
                    }
                }

                // The wait also follows the last wave: with hitCount 3 and interval 0.5, hits land
                // at 0, 0.5 and 1.0 seconds, and the follow-up object appears at 1.5.
                yield return new WaitForSeconds(interval);
            }

            CreateNextSkillObject(null, _destPos);
        }

        OnEndEvent();
        OnRecycle();
    }
}
