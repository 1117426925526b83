/*
 * Throws a ring of bombs from the owner; each flies in an arc toward a ground point around it and
 * explodes after a delay. processDrop plays the opening effect, waits, and starts one processBomb
 * coroutine per bomb, each starting a little later than the one before. Each bomb coroutine moves
 * its bomb and plays a warning effect, then waits. It then damages and applies status to targets
 * in range, spawns follow-up objects and raises _dropBombCount. processDrop waits until that count
 * reaches bombCount before ending and recycling.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DropDelayedBomb : BaseSkillObject
{
    /// <summary>
    /// Counts finished bombs; it is reset in Fire and raised once at the end of each processBomb.
    /// </summary>
    private int _dropBombCount;

    protected override void Fire()
    {
        _dropBombCount = 0;

        StartCoroutine(processDrop((int)_fxData.Arg[0],
                                   _fxData.Arg[1],
                                   _fxData.Arg[2],
                                   _fxData.Arg[3],
                                   _fxData.Arg[4],
                                   _fxData.Arg[5],
                                   _fxData.Arg[6],
                                   _fxData.Arg[7],
                                   _fxData.Arg[8]));
    }

    IEnumerator processDrop(int bombCount,
                            float dropDist,
                            float startDelayTime,
                            float bombDelayTime,
                            float dropInterval,
                            float dropSpeed,
                            float dropAngle,
                            float bombRange,
                            float bombLandingHeight)
    {
        OnStartEvent();

        _ownerChar.GetActionMgr().PlayFXStuff(_fxData.FirstFX);

        yield return new WaitForSeconds(startDelayTime);

        // This is the angle step in degrees for Transform.Rotate. Four bombs give 90, so the bombs
        // head at 90, 180, 270 and 360 degrees from the owner's facing, and the last one goes
        // straight ahead. With bombCount 0 no bomb starts and the wait below ends at once.
        float radianAmongBombs = 360f / (float)bombCount;
        Vector3 originOwnerDir = _ownerChar.CharTransform.forward;
        Vector3 startPos = _ownerChar.CharTransform.position;
        if (null != _ownerChar.ProjectilePos)
        {
            startPos = _ownerChar.ProjectilePos.position;
        }

        for (int bombIndex = 0; bombIndex < bombCount; ++bombIndex)
        {
            // The owner is turned so each direction can be read from its forward vector; the
            // original facing is restored after the loop.
            _ownerChar.CharTransform.Rotate(Vector3.up, radianAmongBombs);
            Vector3 dropDestPos = startPos + _ownerChar.CharTransform.forward * dropDist;
            dropDestPos.y = 0f;

            // Bomb k waits dropInterval * k before flying, for example 0, 0.2 and 0.4 seconds with
            // an interval of 0.2.
            StartCoroutine(processBomb(startPos,
                                       dropDestPos,
                                       dropInterval * bombIndex,
                                       bombDelayTime,
                                       dropSpeed,
                                       dropAngle,
                                       bombRange,
                                       bombLandingHeight));
        }

        _ownerChar.CharTransform.forward = originOwnerDir;

        while(true)
        {
            if (_dropBombCount >= bombCount)
            {
                break;
            }
            yield return null;
        }

        OnEndEvent();
        OnRecycle();
    }

    IEnumerator processBomb(Vector3 startPos,
                            Vector3 destPos,
                            float dropDelay, 
                            float bombDelayTime,
                            float speed, 
                            float angle,
                            float bombRange,
                            float bombLandingHeight)
    {
        yield return new WaitForSeconds(dropDelay);

		// dir points from the launch point to the ground point, so it can slope downward itself;
		// the arc adds velocityY on top of it.
		Vector3 dir = (destPos - startPos).normalized;

		float distance = Vector3.Distance(startPos, destPos);

		float velocityY = speed * Mathf.Sin(Mathf.Deg2Rad * angle);
		float velocityX = speed * Mathf.Cos(Mathf.Deg2Rad * angle);

		float duration = distance / velocityX;
		// Gravity is chosen so the upward speed is fully reversed by the end of duration. For
		// example, speed 10 at 30 degrees gives velocityY 5 and velocityX about 8.66, so a
		// distance of 8.66 gives duration 1 and gravity -10.
		float newGravity = -velocityY * 2f / duration;

		// The extra half second lets the flight continue past the computed time; it ends earlier
		// if the bomb reaches bombLandingHeight.
		duration += 0.5f;

        GameObject bomb = MonoBehaviourSingleton<ResourceMgr>.Inst.LoadGameObject(_fxData.MeshAnimStuff.Mesh,
                                                                                  startPos,
                                                                                  Quaternion.identity,
                                                                                  true);
        if(null != bomb && _fxData.MeshAnimStuff.FirstAnimName != string.Empty)
        {
            Animation animation = bomb.GetComponent<Animation>();
            if (null != animation
                && null != animation[_fxData.MeshAnimStuff.FirstAnimName])
            {
                animation.Play(_fxData.MeshAnimStuff.FirstAnimName);
            }
        }

        Transform bombTransform = null;
        if (null != bomb)
        {
            bombTransform = bomb.transform;
            bombTransform.position = startPos;
        }

		Vector3 currPos = startPos;

        Vector3 moveDir = Vector3.zero;

        while (duration > 0) 
        {
            // This is checked before moving, so a bomb that starts at or below the landing height
            // explodes at its start point.
            if (currPos.y <= bombLandingHeight)
            {
                break;
            }

            moveDir = dir * velocityX * Time.deltaTime + Vector3.up * velocityY * Time.deltaTime;
            currPos += moveDir;

            if (null != bombTransform)
            {
                bombTransform.position = currPos;
            }

			duration -= Time.deltaTime;
			velocityY += newGravity * Time.deltaTime;

			yield return null;
		}

        // currPos matches the bomb's position, so a bomb that fails to load still explodes where
        // it would have landed.
        MonoBehaviourSingleton<InGameMain>.Inst.PlayFXStuff(_fxData.SecondFX, currPos ,_ownerChar, bombDelayTime);

        yield return new WaitForSeconds(bombDelayTime);        

        MonoBehaviourSingleton<InGameMain>.Inst.PlayFXStuff(_fxData.ExtraFXs[0], currPos);

        List<TargetInfo> targetList = ImmortalMonoBehaviourSingleton<StageMgr>.Inst.FindTargetInRange(_targetLayer, currPos, bombRange);

        if (null != targetList)
        {
            for (int i = 0; i < targetList.Count && i < _skillObjectData.NumberOfTarget; ++i)
            {
                targetList[i].Obj.GetActionMgr().PlayFXStuff(_fxData.EventTargetFx);
                targetList[i].Obj.SendMessage("OnApplyDamage", _dmgInfo, SendMessageOptions.DontRequireReceiver);
                ApplyTargetStatus(TARGETTYPE.ENEMY, targetList[i].Obj, 0.0f);

                CreateNextSkillObject(targetList[i].Obj, targetList[i].Obj.CharTransform.position);

                OnHitEvent(targetList[i].Obj, 1);
            }
        }

        if (null != bomb)
        {
            bomb.Recycle();
        }

        ++_dropBombCount;
    }
}
