/*
 * Fires a projectile that homes in on a target, or flies straight ahead until it finds one, and
 * applies the skill's hit when it arrives. Fire reads offsets, speed, distance, hit range, curve
 * height and ground mode from the numbered _fxData.Arg slots into a GuidedProjectileData. It hands
 * that data to FireGuidedProjectile, which runs processGuidedProjectile as a coroutine. The
 * coroutine plays the optional spawn and flight animations, moves the projectile object and its
 * particle each frame, and looks for a new target through StageMgr when the current one is lost.
 * It ends by hitting the target, cleaning up the spawned objects, and then either calling deleHit
 * or ending and recycling the skill object.
 */
using UnityEngine;
using System.Collections;

public class GuidedProjectile : BaseSkillObject
{
    /// <summary>
    /// Called at the end of the flight with the final target, which may be null. When it is set, it
    /// replaces the normal end and recycle step.
    /// </summary>
    public delegate void delegateHit(CommonChar target);

    /// <summary>
    /// Passed by value into the coroutine, so changes made during the flight, such as a new target,
    /// stay local to that run and never reach _guidedProjectileData.
    /// </summary>
    public struct GuidedProjectileData
    {
        public Vector3 StartPos;
        public GameObject projectileObj;
        public CommonChar target;
        /// <summary>
        /// velocity is in world units per second. distance sets both the flight time when there is
        /// no target and the search distance for a new target. range is how close the target's
        /// position must come to end the flight early.
        /// </summary>
        public float velocity;
        public float distance;
        public float range;

        public float minCurveRate;	// random.range을 위한 최소 높이
        public float maxCurveRate;	// random.range을 위한 최대 높이
        public bool isMoveOnGround;	// 운석처럼 땅에 뚫고 지나가지 말아야 할 경우

        public string spawnAnim;	// 소환시 실행하는 애님명
        public string walkAnim;		// 비행중 실행하는 애님명
        public string endAnim;		// 타겟에게 맞고 나서 실행하는 애님명

        public delegateHit deleHit;
    }
    protected GuidedProjectileData _guidedProjectileData = new GuidedProjectileData();

    protected override void Fire()
    {
        // Moves the start point Arg[6] forward in the facing direction and Arg[8] in depth. Arg[7]
        // is added upward only when ground mode (Arg[5] > 0) is off.
        _startPos.x += (_ownerChar.IsRight) ? _fxData.Arg[6] : -_fxData.Arg[6];
        _startPos.y += (_fxData.Arg[5] > 0f) ? 0f : _fxData.Arg[7];
        _startPos.z += _fxData.Arg[8];

        // Uses a projectile instance the owner already holds, and loads the mesh only when there
        // is none.
        GameObject projectile = _ownerChar.InstProjectileObj;
        if (projectile == null && _fxData.MeshAnimStuff.Mesh != null)
            projectile = MonoBehaviourSingleton<ResourceMgr>.Inst.LoadGameObject(_fxData.MeshAnimStuff.Mesh, _startPos, Quaternion.identity, true);
        // With neither an owner instance nor a mesh, projectile stays null here and the flight runs
        // without a visible object.
        if (projectile != null)
            projectile.transform.rotation = Quaternion.LookRotation(_ownerChar.IsRight ? Vector3.right : Vector3.left);

        _guidedProjectileData.StartPos = _startPos;
        _guidedProjectileData.projectileObj = projectile;
        _guidedProjectileData.target = _targetChar;
        _guidedProjectileData.velocity = _fxData.Arg[0];
        _guidedProjectileData.distance = _fxData.Arg[1];
        _guidedProjectileData.range = _fxData.Arg[2];

        _guidedProjectileData.minCurveRate = _fxData.Arg[3];
        _guidedProjectileData.maxCurveRate = _fxData.Arg[4];
        _guidedProjectileData.isMoveOnGround = ( _fxData.Arg[5]>0f );

        _guidedProjectileData.spawnAnim = _fxData.MeshAnimStuff.FirstAnimName;
        _guidedProjectileData.walkAnim = _fxData.MeshAnimStuff.SecondAnimName;
        _guidedProjectileData.endAnim = _fxData.MeshAnimStuff.ThirdAnimName;

        // With no callback, this class ends and recycles itself after the hit.
        _guidedProjectileData.deleHit = null;

        FireGuidedProjectile(_guidedProjectileData);
    }

    protected void FireGuidedProjectile(GuidedProjectileData guidedprojectiledata)
    {
        StartCoroutine(processGuidedProjectile(guidedprojectiledata));
    }

    IEnumerator processGuidedProjectile(GuidedProjectileData guidedprojectiledata)
    {
        OnStartEvent();

        Vector3 currPos = guidedprojectiledata.StartPos;
        Transform projectileTransform = null;
        if (guidedprojectiledata.projectileObj != null)
        {
            projectileTransform = guidedprojectiledata.projectileObj.transform;
			
			// Ground mode puts the projectile at y = 0 before the flight starts.
			if ( guidedprojectiledata.isMoveOnGround )
			{
	            currPos.y = 0f;
	            projectileTransform.position = currPos;
			}
        }

        Animation animation = (guidedprojectiledata.projectileObj != null) ? guidedprojectiledata.projectileObj.GetComponent<Animation>() : null;
        if (animation)
        {
			// The spawn animation holds the flight back for its full length. An empty animation
			// name skips that step.
			if ( guidedprojectiledata.spawnAnim != string.Empty )
			{
	            animation.Play(guidedprojectiledata.spawnAnim);
	            yield return new WaitForSeconds(animation[guidedprojectiledata.spawnAnim].length);
			}

            if (guidedprojectiledata.walkAnim != string.Empty)
                animation.Play(guidedprojectiledata.walkAnim);
        }

        EffectGameObject effectObj = null;
        // The particle is created at _startPos and then follows currPos every frame.
        if (_fxData.FirstFX.Fx.Length > 0 && _fxData.FirstFX.Fx[0].ParticleObj != null)
        {
            effectObj = MonoBehaviourSingleton<ResourceMgr>.Inst.LoadParticle(_fxData.FirstFX.Fx[0].ParticleObj, _startPos, Quaternion.identity, _ownerChar);
            effectObj.CheckRotation();
        }
        
        Transform effectTransform = null;
        if (effectObj != null)
        {
            effectTransform = effectObj.transform;
        }

        float flyingTime = 0f;
        float duration = 0f;
        Vector3 dir = _ownerChar.IsRight ? Vector3.right : Vector3.left;
        if (guidedprojectiledata.target != null)
        {
            // Flight time is fixed once: the distance to the target divided by velocity, or
            // distance divided by velocity when there is no target. For example, 10 units at 5 per
            // second gives 2 seconds.
            flyingTime = Vector3.Distance(currPos, guidedprojectiledata.target.CharTransform.position) / guidedprojectiledata.velocity;
        }
        else
        {
            flyingTime = (guidedprojectiledata.distance / guidedprojectiledata.velocity);
        }
        duration = flyingTime;
        
        Vector3 flyingStartPoint = (projectileTransform != null) ? projectileTransform.position : currPos;
        Vector3 flyingCurvePoint = flyingStartPoint;
        // The curve's control point sits above the start by a random height between minCurveRate
        // and maxCurveRate.
        flyingCurvePoint.y = flyingStartPoint.y + Random.Range(guidedprojectiledata.minCurveRate, guidedprojectiledata.maxCurveRate);
        Vector3 targetPos = Vector3.zero;

        // The loop ends when the time runs out or when the target comes within range. Either way,
        // a target that is still held is hit after the loop.
        while (duration >= 0f)
        {
            duration -= Time.deltaTime;
            if (guidedprojectiledata.target != null && guidedprojectiledata.target.gameObject.activeSelf)
            {
                targetPos = guidedprojectiledata.target.CharTransform.position;
				// Aims at the vertical middle of the target's collider rather than at its feet.
				targetPos.y += guidedprojectiledata.target.CharCollider.bounds.size.y / 2f;
				
                if (guidedprojectiledata.minCurveRate != 0f || guidedprojectiledata.maxCurveRate != 0f)
                {
                    // Curve progress is t = 1 - duration / flyingTime, so half a second into a
                    // 2-second flight gives t = 0.25. The end point follows the moving target each
                    // frame.
                    currPos = Util.Bezier3(flyingStartPoint, flyingCurvePoint, targetPos, 1f - (duration / flyingTime));
                }
                else
                {
                    // When both curve rates are zero, the projectile steers straight at the target
                    // at velocity per second instead of following the curve.
                    currPos += ((targetPos - ((projectileTransform != null) ? projectileTransform.position : currPos)).normalized * (guidedprojectiledata.velocity * Time.deltaTime));
                }

                if ( guidedprojectiledata.isMoveOnGround )
				{
					currPos.y = 0f;
				}

                // Setting targetPos to the projectile's height makes LookAt turn it only around
                // the vertical axis.
                targetPos.y = currPos.y;
                if (projectileTransform != null)
                {
                    projectileTransform.position = currPos;
                    projectileTransform.LookAt(targetPos);
                }
                
                if ( effectTransform != null )
                {
                    effectTransform.position = currPos;
                }
                
                // range is measured to the target's transform position, not to the raised aim
                // point.
                if (Vector3.Distance(guidedprojectiledata.target.CharTransform.position, currPos) < guidedprojectiledata.range)
                    break;
            }
            else
            {
                // When the target is missing or inactive, it takes the nearest target in the
                // facing direction within distance.
                guidedprojectiledata.target = null;
                guidedprojectiledata.target = ImmortalMonoBehaviourSingleton<StageMgr>.Inst.FindNearestTargetInSameDir(_targetLayer, currPos, dir, guidedprojectiledata.distance);
                if (guidedprojectiledata.target != null)
                {
                    // A new target restarts the curve from the current position. flyingTime and
                    // the remaining duration are not recomputed, so the curve continues from the
                    // current progress fraction.
                    flyingStartPoint = currPos;
                    flyingCurvePoint = currPos;
                    flyingCurvePoint.y = flyingStartPoint.y + Random.Range(guidedprojectiledata.minCurveRate, guidedprojectiledata.maxCurveRate);
                }
                else
                {
                    // With no target at all, the projectile keeps flying in the facing direction.
                    currPos += dir * (guidedprojectiledata.velocity * Time.deltaTime);

                    if ( guidedprojectiledata.isMoveOnGround )
					{
						currPos.y = 0f;
					}

                    if (projectileTransform != null)
                    {
                        projectileTransform.position = currPos;
                        projectileTransform.forward = dir.normalized;
                    }

                    if (effectTransform != null)
                    {
                        effectTransform.position = currPos;
                    }
                }
            }
            yield return null;
        }

		// The end animation plays in full before the hit is applied.
		if ( animation && guidedprojectiledata.endAnim != string.Empty )
		{
			animation.Play(guidedprojectiledata.endAnim);
        	yield return new WaitForSeconds(animation[guidedprojectiledata.endAnim].length);
		}

        // The hit plays the target's effect, sends damage, applies status, spawns the follow-up
        // skill object and raises the hit event.
        if (guidedprojectiledata.target != null)
        {
            guidedprojectiledata.target.GetActionMgr().PlayFXStuff(_fxData.EventTargetFx);
            guidedprojectiledata.target.SendMessage("OnApplyDamage", _dmgInfo, SendMessageOptions.DontRequireReceiver);
            ApplyTargetStatus( TARGETTYPE.ENEMY, guidedprojectiledata.target );
            CreateNextSkillObject(guidedprojectiledata.target, guidedprojectiledata.target.CharTransform.position);
            OnHitEvent( guidedprojectiledata.target );
        }

        // Cleanup runs whether or not anything was hit.
        if (effectObj != null)
        {
            effectObj.DestructParticle();
        }

        if (guidedprojectiledata.projectileObj != null)
        {
            guidedprojectiledata.projectileObj.Recycle();
            guidedprojectiledata.projectileObj = null;
        }

        // deleHit receives the final target, or null if none was found. OnEndEvent and OnRecycle
        // are then left to whoever supplied it.
        if (guidedprojectiledata.deleHit != null)
        {
            guidedprojectiledata.deleHit(guidedprojectiledata.target);
        }
        else
        {
            OnEndEvent();
            OnRecycle();
        }
    }
}
