/*
 * Freezes characters that come within range of the start position, while an area effect plays for
 * the whole duration. Each frame it searches again, skips characters with super armor and those
 * already frozen, and applies status once to the rest. When time runs out, it spawns a follow-up
 * object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FreezingArea : BaseSkillObject
{
    public class FrozonInfo
    {
        public CommonChar Target;
        public GameObject ParticleEffect;

        public FrozonInfo(CommonChar target, GameObject particleEffect)
        {
            Target = target;
            ParticleEffect = particleEffect;
        }
    }

    protected override void Fire()
    {
        StartCoroutine(process(_fxData.Arg[0],
                               _fxData.Arg[1]));
    }

    IEnumerator process(float duration, float range)
    {
        OnStartEvent();

        MonoBehaviourSingleton<InGameMain>.Inst.PlayFXStuff(_fxData.FirstFX, _startPos, _ownerChar, duration);

        List<TargetInfo> targetList = null;
        List<CommonChar> frozonList = new List<CommonChar>();

        while (duration > 0.0f)
        {
            duration -= Time.deltaTime;

            targetList = ImmortalMonoBehaviourSingleton<StageMgr>.Inst.FindTargetInRange(_targetLayer, _startPos, range);

            if (null != targetList)
            {
                for (int i = 0; i < targetList.Count && i < _skillObjectData.NumberOfTarget; ++i)
                {
                    // Skipped characters are not recorded, so one whose super armor ends while it
                    // is in range is frozen on a later frame.
                    if (GlobalFunction.IsStatus(targetList[i].Obj.CurStatus, STATUS.SUPERARMOR))
                    {
                        continue;
                    }

                    if (frozonList.Contains(targetList[i].Obj))
                    {
                        continue;
                    }

                    // The remaining time is passed, so a character that enters late is frozen only
                    // for what is left of the area's duration.
                    ApplyTargetStatus(TARGETTYPE.ENEMY, targetList[i].Obj, duration);
                    frozonList.Add(targetList[i].Obj);

                    OnHitEvent(targetList[i].Obj, 0);
                }
            }

            yield return null;
        }

        CreateNextSkillObject(null, _startPos);

        OnEndEvent();
        OnRecycle();
    }
}
