/*
 * Applies a status to a single target for a set time. Unless the target has super armor or
 * invincibility, it applies the status (as SELF on the owner, otherwise as ENEMY), reports a hit
 * count of 0, and chains the next skill object. It then waits SkillObject_Arg[0] seconds or until
 * the target dies, and plays the target effect if the target is still alive. After that it ends
 * and recycles.
 */
using UnityEngine;
using System.Collections;

public class ChangeStatus : BaseSkillObject
{
    protected override void Fire()
    {
        if (this._targetChar == null)
        {
            return;
        }

        this.StartCoroutine(this.process());
    }

    IEnumerator process()
    {
        this.OnStartEvent();

        if (
            GlobalFunction.IsStatus(this._targetChar.CurStatus, STATUS.SUPERARMOR) == false &&
            GlobalFunction.IsStatus(this._targetChar.CurStatus, STATUS.INVINCIBLE) == false
        )
        {
            float duration = this._skillObjectData.SkillObject_Arg[0];

            this.ApplyTargetStatus(this._targetChar == this._ownerChar ? TARGETTYPE.SELF : TARGETTYPE.ENEMY, this._targetChar);
            this.OnHitEvent(this._targetChar, 0);

            this.CreateNextSkillObject(this._targetChar, this._targetChar.CharTransform.position);

            while (duration > 0 && this._targetChar.IsDead() == false)
            {
                duration -= Time.deltaTime;
                yield return null;
            }

            // _targetChar가 중간에 사라진 경우 체크
            if (this._targetChar.IsDead() == false)
                if (this._fxData.EventTargetFx != null)
                    this._targetChar.GetActionMgr().PlayFXStuff(this._fxData.EventTargetFx);
        }

        this.OnEndEvent();
        this.OnRecycle();
    }
}
