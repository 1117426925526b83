/*
 *  DamageZone.cs
 *  일정 시간동안 해당 지역에 데미지를 주는 Skill방식 중 하나.
 * 
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/*
 * fxData.Arg[0] : float duration(지속 시간), 
 * fxData.Arg[1] : float interval(간격), 
 * fxData.Arg[2] : float abs_x(콜라이더 x사이즈),
 * fxData.Arg[3] : float abs_z(콜라이더 z사이즈),
 * */
public class DamageZone : BaseSkillObject
{
    BoxCollider _collider;
    List<TargetInfo> _result;
    List<CommonChar> _changedTargetStatusList;

    protected override void Fire()
    {
		// The box covers Arg[2] by Arg[3] on the ground, 1.5 high, and sits SkillObject_Arg[0]
		// ahead in the owner's facing direction. For example, start x 10 with offset 2 gives 12
		// facing right and 8 facing left.
		this._collider       = this.GetComponent<Collider>() as BoxCollider;
        this._collider.size  = new Vector3(this._fxData.Arg[2], 1.5f, this._fxData.Arg[3]);
        this._startPos.y      = 0;
        this._startPos.x     = this._ownerChar.IsRight ? this._startPos.x + this._skillObjectData.SkillObject_Arg[0] : this._startPos.x - this._skillObjectData.SkillObject_Arg[0];  // x초기 소환 거리 추가
        this._collider.transform.position = this._startPos;
        Debug.Log(Text.Str("##[Info] SkillObject damagezone Fire  Time.unscaledTime : ", Time.unscaledTime));

        // Per-tick creation of the next object is off here, so the next object is made once when
        // the zone ends; SkillObject_Arg[1] selects how the zone attaches to the owner.
        this.StartCoroutine(this.intervalDamage(this._fxData.Arg[0], this._fxData.Arg[1], false, (int)this._skillObjectData.SkillObject_Arg[1]));
    }

    IEnumerator intervalDamage(float duration, float interval, bool isCreateNextSkillOnDamage, int attachToOwner)
    {
        this.OnStartEvent();

        // The list is kept across recycles and cleared on each activation.
        if (this._changedTargetStatusList == null)
            this._changedTargetStatusList = new List<CommonChar>();
        else
            this._changedTargetStatusList.Clear();

        this._dmgInfo.IsDotDamage = true;

		EffectGameObject effectObj = null;
        if (this._fxData.FirstFX.Fx.Length > 0 && this._fxData.FirstFX.Fx[0].ParticleObj != null)
        {
			effectObj = MonoBehaviourSingleton<ResourceMgr>.Inst.LoadParticle(this._fxData.FirstFX.Fx[0].ParticleObj, this._startPos,
			                                                                  Quaternion.identity, this._ownerChar);
            effectObj.CheckRotation();
        }

        for (int j = 0; j < this._fxData.FirstFX.Snd.Length; j++)
            ImmortalMonoBehaviourSingleton<AudioMgr>.Inst.EFMPlay(this._fxData.FirstFX.Snd[j].SoundName, this._fxData.FirstFX.Snd[j].Volume);

        float restDamageTime = interval;

        Vector3 ownerPos = this._ownerChar.CharTransform.position;

        while (duration > 0)
        {
            // With attachToOwner above 0, the box and its effect follow a living owner every
            // frame, and value 2 also pins them to ground height.
            if (attachToOwner > 0 && this._ownerChar.IsDead() == false)
            {
                ownerPos = this._ownerChar.CharTransform.position;

                if (attachToOwner == 2)
                {
                    ownerPos.y = 0;
                }

                this._collider.transform.position = ownerPos;

                if (effectObj != null)
                {
                    effectObj.transform.position = ownerPos;
                }
            }

            this._result = ImmortalMonoBehaviourSingleton<StageMgr>.Inst.FindTargetInCollider(this._targetLayer, this._collider, this._collider.center, false);

            if (this._result != null)
            {
                // Dead characters are skipped, but they still use up one of the NumberOfTarget
                // slots, because the index counts them.
                for (int i = 0; i < this._result.Count && i < this._skillObjectData.NumberOfTarget; i++)
                {
                    if (this._result[i].Obj.IsDead() == true)
                        continue;

                    // Each character gets the status once per activation, lasting for the time the
                    // zone still has left.
                    if (this._fxData.TargetStatusGroup.TargetStatus != STATUS.NONE && this._changedTargetStatusList.Contains(this._result[i].Obj) == false)
                    {
                        this.ApplyTargetStatus(TARGETTYPE.ENEMY, this._result[i].Obj, duration);
                        this._changedTargetStatusList.Add(this._result[i].Obj);
                    }

                    // Damage lands only on frames where the countdown has run out.
                    if (restDamageTime <= 0)
                    {
                        this._result[i].Obj.GetActionMgr().PlayFXStuff(this._fxData.EventTargetFx, interval);
                        this._result[i].Obj.SendMessage("OnApplyDamage", this._dmgInfo, SendMessageOptions.DontRequireReceiver);

                        this.OnHitEvent(this._result[i].Obj, 1);
                    }

                    if (isCreateNextSkillOnDamage == true)
                        this.CreateNextSkillObject(this._result[i].Obj, this._result[i].Obj.CharTransform.position);
                }
            }

            duration -= Time.deltaTime;

            // The countdown restarts one frame after it reaches zero. With interval 0.5, ticks
            // come roughly every 0.5 seconds plus a frame, and the first tick follows the first
            // full interval.
            if (restDamageTime > 0)
                restDamageTime -= Time.deltaTime;
            else
                restDamageTime = interval;

            yield return null;
        }

        // With per-tick creation off, one next object is made at the zone's starting point, with
        // no target.
        if (isCreateNextSkillOnDamage == false)
            this.CreateNextSkillObject(null, this._startPos);

        Vector3 particleObjPos = Vector3.zero;

        // The closing effect plays where the zone's effect last was, or at the world origin when
        // there was no effect.
        if (effectObj != null)
        {
            particleObjPos = effectObj.transform.position;
            effectObj.DestructParticle();
        }

        // 지속시간이 끝난 후 Fx.
        MonoBehaviourSingleton<InGameMain>.Inst.PlayFXStuff(this._fxData.SecondFX, particleObjPos);

        this.OnEndEvent();
        this.OnRecycle();
    }
}
