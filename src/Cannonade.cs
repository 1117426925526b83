/*
 * Runs a bombardment. The owner becomes invincible and action-blocked, and after a ready delay one
 * shell per interval is aimed at visible targets in turn, or at random ground points around the
 * owner when no target list came back. Each shell runs its own processFire coroutine, which shows
 * a shadow and a falling shell, damages up to NumberOfTarget characters within the blast range,
 * and then counts itself done. The main coroutine plays the owner's closing animations and signals
 * the end, but recycles only after every shell has finished.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Cannonade : BaseSkillObject
{
    int _processFireCount;
    int _doneFireCount;
    List<TargetInfo> _targetList;
    Vector3 _cannonBallPos = Vector3.zero;
 
    protected override void Fire()
    { 
        // Arg[0] to Arg[9] map in order to the coroutine parameters, and Arg[0] is truncated to
        // the shell count.
        this.StartCoroutine(this.processCannonade((int)(this._fxData.Arg[0]), this._fxData.Arg[1], this._fxData.Arg[2], this._fxData.Arg[3], this._fxData.Arg[4], 
            this._fxData.Arg[5], this._fxData.Arg[6], this._fxData.Arg[7], this._fxData.Arg[8], this._fxData.Arg[9]));
    }
    
    IEnumerator processCannonade(int fireCount, float range, float readyTime, float endTime, float shadowTime, float interval, float cannonballParticleTime, float cannonballHitTime, float cannonballRange, float endInvincibleTime)
    {
        // 캐논에드 무적 시간
        float invincibleDuration = readyTime;
        // Invincibility covers the whole sequence. For example, ready 1, five shells at 0.2, end
        // 0.5, animations of 0.8 and 0.7, and a 0.3 tail give 1 + 1 + 0.5 + 0.8 + 0.7 + 0.3 = 4.3
        // seconds.
        invincibleDuration += fireCount * interval;
        invincibleDuration += endTime;
        invincibleDuration += this._ownerChar.GetActionMgr().GetAnimLengthByName(this._fxData.MeshAnimStuff.FirstAnimName);
        invincibleDuration += this._ownerChar.GetActionMgr().GetAnimLengthByName(this._fxData.MeshAnimStuff.SecondAnimName);
        invincibleDuration += endInvincibleTime;

        this._ownerChar.SetStatusSpecial(STATUS.INVINCIBLE, invincibleDuration);

        this._ownerChar.IsBattleActionBlock = true;
        this._ownerChar.OnActionCommonStatus = false;

        MonoBehaviourSingleton<InGameMain>.Inst.PlayFXStuff(this._fxData.FirstFX, this._startPos);
        this._dmgInfo.IsDotDamage = false;

        yield return new WaitForSeconds(readyTime);

        List<TargetInfo> targetList = ImmortalMonoBehaviourSingleton<StageMgr>.Inst.FindTargetInMainCamera(this._targetLayer);

        // -1 means there is no target list, so every shell falls at a random spot.
        int targetIndex = targetList == null ? -1 : 0;
                
        for (int i = 0; i < fireCount; i++)
        {
            if (targetIndex == -1)
            {
                this._cannonBallPos = this._ownerChar.CharTransform.position;
                // Random spots lie within plus or minus range of the owner on x and z, at ground
                // height.
                this._cannonBallPos.x += Singleton<RandomNumber>.Inst.NextFloat(-range, range);
                this._cannonBallPos.y = 0;
                this._cannonBallPos.z += Singleton<RandomNumber>.Inst.NextFloat(-range, range);
            }
            else
            {
                this._cannonBallPos = targetList[targetIndex].Obj.CharTransform.position;
                this._cannonBallPos.y = 0;

                // Targets are used in rotation; with three targets and five shells the order is 0,
                // 1, 2, 0, 1.
                if (++targetIndex >= targetList.Count)
                    targetIndex = 0;

            }

            // Shells start without waiting, so several can be in flight at once, spaced by
            // interval.
            this.StartCoroutine(this.processFire(this._cannonBallPos, cannonballParticleTime, cannonballHitTime, cannonballRange, shadowTime));

            yield return new WaitForSeconds(interval);
        }

        yield return new WaitForSeconds(endTime);

        this._ownerChar.OnActionCommonStatus = true;
        

        if (this._fxData.MeshAnimStuff.FirstAnimName != string.Empty)
            yield return new WaitForSeconds(this._ownerChar.GetActionMgr().PlayAnim(this._fxData.MeshAnimStuff.FirstAnimName));

        if (this._fxData.MeshAnimStuff.SecondAnimName != string.Empty)
            yield return new WaitForSeconds(this._ownerChar.GetActionMgr().PlayAnim(this._fxData.MeshAnimStuff.SecondAnimName));

        this._ownerChar.IsBattleActionBlock = false;

        // The finish callback fires once the animations are over, which can be before the last
        // shells land.
        this.OnEndEvent();

        // Recycling happens only after every started shell has raised the done count.
        while (this._doneFireCount < fireCount)
        {
            yield return null;
        }

        this.OnRecycle();
    }

    IEnumerator processFire(Vector3 targetPos, float cannonballParticleTime, float cannonballHitTime, float cannonballRange, float shadowTime)
    {
        this._processFireCount++;

        // The shadow uses the first extra FX and delays the shell by shadowTime; without a shadow
        // the shell appears at once.
        if (shadowTime > 0 && this._fxData.ExtraFXs.Length > 0)
        {
            MonoBehaviourSingleton<InGameMain>.Inst.PlayFXStuff(this._fxData.ExtraFXs[0], targetPos, this._ownerChar, shadowTime);

            yield return new WaitForSeconds(shadowTime);
        }

        MonoBehaviourSingleton<InGameMain>.Inst.PlayFXStuff(this._fxData.SecondFX, targetPos, this._ownerChar, cannonballParticleTime);

        // Damage lands cannonballHitTime after the shell effect starts, not at the end of the
        // effect's lifetime.
        yield return new WaitForSeconds(cannonballHitTime);

        this.OnStartEvent();

        // The result goes into a shared field, but the loop below does not yield, so overlapping
        // shells cannot interleave here.
        this._targetList = ImmortalMonoBehaviourSingleton<StageMgr>.Inst.FindTargetInRange(this._targetLayer, targetPos, cannonballRange);

        if (this._targetList != null)
        {
            for (int i = 0; i < this._targetList.Count && i < this._skillObjectData.NumberOfTarget; i++)
            {
                this._targetList[i].Obj.GetActionMgr().PlayFXStuff(this._fxData.EventTargetFx);
                this._targetList[i].Obj.SendMessage("OnApplyDamage", this._dmgInfo, SendMessageOptions.DontRequireReceiver);
                this.ApplyTargetStatus(TARGETTYPE.ENEMY, this._targetList[i].Obj);
                this.CreateNextSkillObject(this._targetList[i].Obj, this._targetList[i].Obj.CharTransform.position);
                this.OnHitEvent(this._targetList[i].Obj, 1);
            }
        }

        this._processFireCount--;

        // The rest of the shell effect is waited out before the shell counts as done. For example,
        // a 1.5 s effect that hits at 1.0 s waits 0.5 s more.
        if (cannonballParticleTime - cannonballHitTime > 0)
        {
            yield return new WaitForSeconds(cannonballParticleTime - cannonballHitTime);
        }

        this._doneFireCount++;
    }
}
