/*
 * Deals repeated damage to _targetChar and tints it with the poison colour until the time runs out
 * or the target dies. SkillObject_Arg[0] is the total duration and Arg[1] the tick interval.
 */
using UnityEngine;
using System.Collections;

public class PoisonEffect : BaseSkillObject
{
    protected override void Fire()
    {
        StartCoroutine(process(_skillObjectData.SkillObject_Arg[0], _skillObjectData.SkillObject_Arg[1]));
    }

    IEnumerator process(float durationTime, float interval)
    {
        OnStartEvent();

        // Marks every tick's damage as damage over time.
        _dmgInfo.IsDotDamage = true;

        _targetChar.GetActionMgr().PlayFXStuff(_fxData.EventTargetStatusFx, durationTime);
        _targetChar.ChangePoisonColor(true);

        // The first tick lands immediately. A duration of 3 with an interval of 1 gives three
        // ticks, at 0, 1 and 2 seconds.
        while (durationTime > 0f)
        {
            _targetChar.GetActionMgr().PlayFXStuff(_fxData.EventTargetFx, durationTime);
            _targetChar.SendMessage("OnApplyDamage", _dmgInfo, SendMessageOptions.DontRequireReceiver);

            durationTime -= interval;
            if (_targetChar.IsDead())
                break;
            yield return new WaitForSeconds(interval);
        }
        _targetChar.ChangePoisonColor(false);

        OnEndEvent();
        OnRecycle();
    }
}
