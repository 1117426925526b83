/*
 * Puts the target into fury with super armor for a set time, showing its effect and the skill's
 * firing time on the UI, and changes its look when FuryBodyName is set. When time runs out or the
 * target dies, both statuses are removed and the UI firing time is switched off. A follow-up
 * object is then spawned at the target.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Fury : BaseSkillObject
{
	[SerializeField]
	private string FuryBodyName;

    protected override void Fire()
    {
        StartCoroutine(process(_skillObjectData.SkillObject_Arg[0]));
    }

    IEnumerator process(float durationTime)
    {
        OnStartEvent();

        _targetChar.SetStatusSpecialNonDuration(STATUS.FURY);
        _targetChar.SetStatusSpecialNonDuration(STATUS.SUPERARMOR);

		if(!string.IsNullOrEmpty(FuryBodyName))
			_targetChar.MakeUPInDuration(FuryBodyName, durationTime);

		MonoBehaviourSingleton<InGameUIHandler>.Inst.SetSkillFiringTime(_skillObjectData.SkillObjectType, true, durationTime);

        _targetChar.GetActionMgr().PlayFXStuff(_fxData.FirstFX, durationTime);
        ApplyTargetStatus(TARGETTYPE.SELF, _targetChar, 0.0f);

        // Death ends the fury early; the cleanup below runs on both paths.
        while (durationTime > 0.0f)
        {
            if (_targetChar.IsDead())
            {
                break;
            }

            durationTime -= Time.deltaTime;

            yield return null;
        }

        _targetChar.RemoveStatusSpecialNonDuration(STATUS.FURY);
        _targetChar.RemoveStatusSpecialNonDuration(STATUS.SUPERARMOR);

		MonoBehaviourSingleton<InGameUIHandler>.Inst.SetSkillFiringTime(_skillObjectData.SkillObjectType, false, 1.0f);

        CreateNextSkillObject(_targetChar, _targetChar.CharTransform.position);

        OnEndEvent();
        OnRecycle();
    }
}
