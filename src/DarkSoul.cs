/*
 * Launches every soul held by the owner's dark soul storage as a guided projectile, one per
 * interval, and spreads them over the targets found at launch. Fire looks up the storage and
 * starts the process coroutine, which builds one GuidedProjectileData per soul and hands it to
 * FireGuidedProjectile. Each hit calls delegate_Hit, which lowers _firedSoulCount. Once that count
 * is no longer above zero, the coroutine raises the end event, has the storage refill its souls
 * and recycles this object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
 
public class DarkSoul : GuidedProjectile
{
    private DarkSoulStorage _darkSoulStorage;
    /// <summary>
    /// Souls launched and not yet reported back through delegate_Hit; the coroutine waits for this
    /// to drop to zero.
    /// </summary>
    private int _firedSoulCount;
    private List<GuidedProjectileData> _projectileDataList =
        new List<GuidedProjectileData>();

    protected override void Fire()
    {
        _darkSoulStorage =  _ownerChar.GetSkillMgr().GetDarkSoulStorage();
        // Without a storage no coroutine starts, so neither OnEndEvent nor OnRecycle runs for this
        // launch.
        if (null == _darkSoulStorage) return;

        StartCoroutine(process(_fxData.Arg[0],
                               _fxData.Arg[1],
                               _fxData.Arg[2],
                               _fxData.Arg[3],
                               _fxData.Arg[4],
                               false,
                               _fxData.Arg[5]));
    }

    private IEnumerator process(float velocity,
                                float distance,
                                float range,
                                float minCurveRate,
                                float maxCurveRate,
                                bool isMoveOnGround,
                                float interval)
    {
        // Targets are gathered once, within distance of the start position, and every later soul
        // reuses this list.
        List<TargetInfo> targetList = ImmortalMonoBehaviourSingleton<StageMgr>.Inst.FindTargetInRange(_targetLayer, _startPos, distance);

        GameObject soulObj = null;

        int soulCount = _darkSoulStorage.GetSoulCount();

        CommonChar curTarget = null;

        _firedSoulCount = 0;

        for (int i = 0; i < soulCount; i++)
        {
            soulObj = _darkSoulStorage.GetSoul(i);
            if (null == soulObj) continue;

            curTarget = null;
            if (null != targetList
                && targetList.Count > 0)
            {
                // Dead targets are pruned before each pick, so a soul never aims at a character
                // that died during an earlier interval.
                targetList.RemoveAll((target) => { return target.Obj.IsDead(); });
                if (targetList.Count > 0)
                {
                    // Targets are taken round-robin over the living ones: with 5 souls and 2
                    // targets, the souls go to targets 0, 1, 0, 1, 0. If none are left, the target
                    // stays null.
                    curTarget = targetList[i % targetList.Count].Obj;
                }
            }

            GuidedProjectileData newGuidedProjectileData = new GuidedProjectileData();
            newGuidedProjectileData.StartPos = soulObj.transform.position;
            newGuidedProjectileData.projectileObj = soulObj;
            newGuidedProjectileData.target = curTarget;
            newGuidedProjectileData.velocity = velocity;
            newGuidedProjectileData.distance = distance;
            newGuidedProjectileData.range = range;
            newGuidedProjectileData.minCurveRate = minCurveRate;
            newGuidedProjectileData.maxCurveRate = maxCurveRate;
            newGuidedProjectileData.isMoveOnGround = isMoveOnGround;
            newGuidedProjectileData.spawnAnim = _fxData.MeshAnimStuff.FirstAnimName;
            newGuidedProjectileData.walkAnim = _fxData.MeshAnimStuff.SecondAnimName;
            newGuidedProjectileData.endAnim = _fxData.MeshAnimStuff.ThirdAnimName;
            newGuidedProjectileData.deleHit = delegate_Hit;

            _projectileDataList.Add(newGuidedProjectileData);
            // The count is raised once per fired soul, matching the single decrement delegate_Hit
            // makes per hit.
            ++_firedSoulCount;

            FireGuidedProjectile(newGuidedProjectileData);

            yield return new WaitForSeconds(interval);
        }

        while(_firedSoulCount > 0)
        {
            yield return null;
        }

        OnEndEvent();
        _darkSoulStorage.Refill();
        OnRecycle();
    }

    private void delegate_Hit(CommonChar target)
    {
        --_firedSoulCount;
    }
}
