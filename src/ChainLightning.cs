/*
 * Bounces lightning outward from the initial target. Each generation launches up to lightCount
 * bolts toward undamaged characters within range and moves them every frame. On arrival a bolt
 * damages its target, applies the status, chains the next skill object, and starts a new
 * generation from that target while jumps remain. A shared list of damaged characters stops anyone
 * from being hit twice. A shared progress counter lets processWaitEnd end and recycle the object
 * once no generation is still moving bolts.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// fxData.Arg[0] = float speed, fxData.Arg[1] = float range, fxData.Arg[2] = int lightCount, fxData.Arg[3] = int count;
public class ChainLightning : BaseSkillObject
{
    int _progressCount;
    int _multiStrikeCount;
    float _multiStrikeInterval;
    List<CommonChar> _damagedTarget;
    Stack<ChainLightningData> _chainLightningDataStack = new Stack<ChainLightningData>();

    public class ChainLightningData
    {
        public CommonChar Target;
        public EffectGameObject Projectile;
        public Transform ProjectileTransform;

        public ChainLightningData(CommonChar target, EffectGameObject projectile)
        {
            this.Init(target, projectile);
        }

        public void Init(CommonChar target, EffectGameObject projectile)
        {
            this.Target = target;
            this.Projectile = projectile;
            this.ProjectileTransform = this.Projectile.transform;
        }

        public void RecycleProjectile()
        {
            this.Projectile.DestructParticle();
            this.Projectile = null;
        }
    }

    protected override void Fire()
    {
        // SkillObject_Arg[0] sets strikes per hit, where a value above 1 uses multi-damage, and
        // SkillObject_Arg[1] is passed as the interval between those strikes.
        this._multiStrikeCount = (int)(this._skillObjectData.SkillObject_Arg[0]);
        this._multiStrikeInterval = this._skillObjectData.SkillObject_Arg[1];
        
        if (this._damagedTarget == null)
            this._damagedTarget = new List<CommonChar>();
        else
            this._damagedTarget.Clear();

        // The initial target is seeded as already damaged, so it serves only as the first origin
        // and is never struck by this object.
        this._damagedTarget.Add(this._targetChar);

        this.StartCoroutine(this.process(this._fxData.Arg[0], this._fxData.Arg[1], (int)this._fxData.Arg[2], (int)this._fxData.Arg[3], this._targetChar));
        // StartCoroutine runs process up to its first yield, so the progress counter is already
        // raised when this waiter starts, unless no bolt was launched.
        this.StartCoroutine(this.processWaitEnd());
    }

    IEnumerator process(float speed, float range, int lightCount, int count, CommonChar victim = null)
    {
        this.OnStartEvent();

        if (victim == null)
            yield break;

        // The search is centred on _startPos for every generation, while bolts spawn at mid-height
        // of the current victim.
        List<TargetInfo> result = ImmortalMonoBehaviourSingleton<StageMgr>.Inst.FindTargetInRange(this._targetLayer, this._startPos, range); // 타겟들 결과값

        if (result == null)
            yield break;

        List<ChainLightningData> targetList = new List<ChainLightningData>();

        Vector3 createPos = Vector3.zero;

        for (int i = 0; i < result.Count; i++)
        {
            if (victim == result[i].Obj)
                continue;

            if (this._damagedTarget != null && this._damagedTarget.Contains(result[i].Obj) == true)
                continue;

            createPos = victim.CharTransform.position;
            createPos.y += victim.CharCollider.bounds.size.y / 2f;

            ChainLightningData chainLightningData = null;

            // Data holders are reused from the stack when it has one, and each still loads a new
            // particle for its projectile.
            if (this._chainLightningDataStack.Count > 0)
            {
                chainLightningData = this._chainLightningDataStack.Pop();
				chainLightningData.Init(result[i].Obj, MonoBehaviourSingleton<ResourceMgr>.Inst.LoadParticle(this._fxData.FirstFX.Fx[0].ParticleObj, createPos, Quaternion.identity, this._ownerChar));
            }
            else
            {
				chainLightningData = new ChainLightningData(result[i].Obj, MonoBehaviourSingleton<ResourceMgr>.Inst.LoadParticle(this._fxData.FirstFX.Fx[0].ParticleObj, createPos, Quaternion.identity, this._ownerChar));
            }

            targetList.Add(chainLightningData);

            chainLightningData.Projectile.CheckRotation();

            // Collection stops once lightCount bolts exist; for example, lightCount 2 with five
            // candidates launches two.
            if (targetList.Count >= lightCount)
                break;
        }

        if (targetList.Count <= 0)
            yield break;

        // Raised only when at least one bolt was launched, so an empty generation never holds the
        // object open.
        this._progressCount++;

        Vector3 targetPos = Vector3.zero;
        Vector3 distance = Vector3.zero;

        while (targetList.Count > 0)
        {
            // The step is speed times frame time; for example, 20 × 0.02 = 0.4 units per frame.
            float moveValue = speed * Time.deltaTime;

            // Walks backwards so that RemoveAt does not skip the next entry.
            for (int i = targetList.Count - 1; i >= 0; i--)
            {
                // A bolt whose target is gone, or was already hit by another bolt, is dropped,
                // which keeps each character to one hit.
                if (targetList[i].Target == null || targetList[i].Projectile == null || (this._damagedTarget != null && this._damagedTarget.Contains(targetList[i].Target) == true))
                {
                    if (targetList[i].Projectile != null)
                        targetList[i].RecycleProjectile();

                    targetList.RemoveAt(i);
                    continue;
                }

                targetPos = targetList[i].Target.CharTransform.position;
                targetPos.y += targetList[i].Target.CharCollider.bounds.size.y / 2f;

                distance = targetPos - targetList[i].ProjectileTransform.position;

                // A squared distance is compared with the squared step, so arrival triggers once
                // the bolt is within one step of the target.
                if (distance.sqrMagnitude > moveValue * moveValue)
                {
                    distance.Normalize();
                    targetList[i].ProjectileTransform.position += distance * moveValue;
                }
                else
                {
                    targetList[i].RecycleProjectile();

                    if (this._damagedTarget != null && this._damagedTarget.Contains(targetList[i].Target) == false)
                        this._damagedTarget.Add(targetList[i].Target);

                    if (this._multiStrikeCount > 1)
                        targetList[i].Target.OnApplyMultipleDamage(this._dmgInfo, this._multiStrikeCount, this._multiStrikeInterval, this._fxData.EventTargetFx);
                    else
                    {
                        targetList[i].Target.GetActionMgr().PlayFXStuff(this._fxData.EventTargetFx);
                        targetList[i].Target.SendMessage("OnApplyDamage", this._dmgInfo, SendMessageOptions.DontRequireReceiver);
                    }

                    this.ApplyTargetStatus(TARGETTYPE.ENEMY, targetList[i].Target);
                    this.CreateNextSkillObject(targetList[i].Target, targetList[i].Target.CharTransform.position);
                    // Each hit target starts a child generation with count reduced by one, so
                    // count 3 gives up to three generations of hits.
                    this.OnHitEvent(targetList[i].Target, 1);
 
                    // 연쇄 데미지 숫자만큼 실행
                    if (count > 1)
                        this.StartCoroutine(this.process(speed, range, lightCount, count - 1, targetList[i].Target));

                    targetList[i] = null;
                    targetList.RemoveAt(i);
                }
            }

            yield return null;
        }

        // Lowered only after every bolt of this generation has arrived or been dropped; by then
        // any child generation has already raised the counter for itself.
        this._progressCount--;
    }

    /// <summary>
    /// Polls every frame until no generation is active, then ends and recycles the object.
    /// </summary>
    IEnumerator processWaitEnd()
    {
        while (this._progressCount > 0)
        {
            yield return null;
        }

        this.OnEndEvent();
        this.OnRecycle();
    }
}
