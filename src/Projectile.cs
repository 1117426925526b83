/*
 * Flings one or more projectiles along a ballistic arc and applies skill damage to targets they
 * reach. Fire picks a mesh path or a particle-only path, and each path launches one
 * processProjectile coroutine per projectile plus a single waitForProcessProjectile coroutine.
 * Each processProjectile moves its objects every frame, checks for ground or character hits, and
 * then deactivates its object. Both path methods and waitForProcessProjectile share
 * _projectileList: the waiter polls it until every entry is null or inactive, then recycles the
 * entries and ends the skill object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Projectile : BaseSkillObject
{
	public enum CollideType
	{
		GroundOnly,
		GroundAndCharacter,
		CharacterOnly
	}

	/// <summary>
	/// Holds the spawned objects that waitForProcessProjectile polls and then recycles; it is
	/// cleared at the start of each fire and again after recycling.
	/// </summary>
	private List<GameObject> _projectileList = new List<GameObject>();

	/// <summary>
	/// The mesh path is used when the owner carries its own projectile object or the FX data has a
	/// mesh. Both paths take the same mapping: FX Arg[0..3] are speed, distance, angle and hit
	/// range; SkillObject_Arg[0..4] are projectile count, fire interval, collide type, multi-strike
	/// interval and multi-strike count.
	/// </summary>
	protected override void Fire()
	{
		if (_ownerChar.InstProjectileObj != null || _fxData.MeshAnimStuff.Mesh != null)
		{
			FireMeshProjectile(_fxData.Arg[0], _fxData.Arg[1], _fxData.Arg[2], _fxData.Arg[3], _skillObjectData.SkillObject_Arg[0], _skillObjectData.SkillObject_Arg[1], (CollideType)(int)_skillObjectData.SkillObject_Arg[2], _skillObjectData.SkillObject_Arg[3], (int)_skillObjectData.SkillObject_Arg[4]);
		}
		else
		{
			FireParticleProjectile(_fxData.Arg[0], _fxData.Arg[1], _fxData.Arg[2], _fxData.Arg[3], _skillObjectData.SkillObject_Arg[0], _skillObjectData.SkillObject_Arg[1], (CollideType)(int)_skillObjectData.SkillObject_Arg[2], _skillObjectData.SkillObject_Arg[3], (int)_skillObjectData.SkillObject_Arg[4]);
		}
	}

	protected void FireParticleProjectile(float speed, float distance, float angle, float range, float projectileCount, float fireInterval, CollideType collideType, float multiStrikeInterval, int multiStrikeCount)
	{
		// The launch velocity is split by the angle in degrees (0.0174532924 is pi/180). Gravity
		// is chosen so vertical speed goes from +vy to -vy over the flight time. For example,
		// speed 10, angle 30 and distance 17.32 give vy 5, vx 8.66, duration 2 and gravity -5.
		float num = speed * Mathf.Sin(0.0174532924f * angle);
		float num2 = speed * Mathf.Cos(0.0174532924f * angle);
		float num3 = distance / num2;
		float num4 = (0f - num) * 2f / num3;
		// The start point is the owner's collider centre, unless a dedicated ProjectilePos
		// transform overrides it below.
		_startPos = _ownerChar.CharTransform.position + _ownerChar.CharCollider.center;
		_projectileList.Clear();
		if (_ownerChar.ProjectilePos != null)
		{
			_startPos = _ownerChar.ProjectilePos.position;
		}
		for (int i = 0; i < (int)projectileCount; i++)
		{
			EffectGameObject effectGameObject = null;
			// With no first particle, a null effect is passed on and nothing is added to the list,
			// so the waiter finds no active entry.
			if (_fxData.FirstFX.Fx.Length > 0 && _fxData.FirstFX.Fx[0].ParticleObj != null)
			{
				effectGameObject = MonoBehaviourSingleton<ResourceMgr>.Inst.LoadParticle(_fxData.FirstFX.Fx[0].ParticleObj, _startPos, Quaternion.identity, _ownerChar);
				effectGameObject.CheckRotation();
				_projectileList.Add(effectGameObject.gameObject);
			}
			StartCoroutine(processProjectile(i, null, effectGameObject, _ownerChar.CharTransform.forward, num2, num, num3, num4, distance, range, fireInterval, collideType, multiStrikeInterval, multiStrikeCount));
		}
		StartCoroutine(waitForProcessProjectile(false));
	}

	protected void FireMeshProjectile(float speed, float distance, float angle, float range, float projectileCount, float fireInterval, CollideType collideType, float multiStrikeInterval, int multiStrikeCount)
	{
		float num = speed * Mathf.Sin(0.0174532924f * angle);
		float num2 = speed * Mathf.Cos(0.0174532924f * angle);
		float num3 = distance / num2;
		float num4 = (0f - num) * 2f / num3;
		_projectileList.Clear();
		GameObject gameObject = null;
		for (int i = 0; i < (int)projectileCount; i++)
		{
			// Without a mesh, the owner's own projectile object is cloned at its current position
			// and the original is hidden; waitForProcessProjectile shows it again once firing time
			// ends.
			if (_fxData.MeshAnimStuff.Mesh == null)
			{
				_startPos = _ownerChar.InstProjectileObj.transform.position;
				gameObject = MonoBehaviourSingleton<ResourceMgr>.Inst.LoadGameObject(_ownerChar.InstProjectileObj);
				gameObject.transform.localScale = _ownerChar.InstProjectileObj.transform.localScale;
				_ownerChar.InstProjectileObj.SetActive(false);
			}
			else
			{
				if (_ownerChar.ProjectilePos != null)
				{
					_startPos = _ownerChar.ProjectilePos.position;
				}
				gameObject = MonoBehaviourSingleton<ResourceMgr>.Inst.LoadGameObject(_fxData.MeshAnimStuff.Mesh);
				gameObject.transform.localScale = _ownerChar.CharTransform.localScale;
			}
			gameObject.transform.position = _startPos;
			gameObject.SetActive(true);
			// The first animation plays only when a name is set and the Animation component
			// actually has that clip.
			if (_fxData.MeshAnimStuff.FirstAnimName != string.Empty)
			{
				Animation component = gameObject.GetComponent<Animation>();
				if (component != null && (bool)component[_fxData.MeshAnimStuff.FirstAnimName])
				{
					component.Play(_fxData.MeshAnimStuff.FirstAnimName);
				}
			}
			_projectileList.Add(gameObject);
			// The effect is not added to _projectileList on this path, so completion depends only
			// on the mesh objects.
			EffectGameObject effectGameObject = null;
			if (_fxData.FirstFX.Fx.Length > 0 && _fxData.FirstFX.Fx[0].ParticleObj != null)
			{
				effectGameObject = MonoBehaviourSingleton<ResourceMgr>.Inst.LoadParticle(_fxData.FirstFX.Fx[0].ParticleObj, _startPos, Quaternion.identity, _ownerChar);
				effectGameObject.CheckRotation();
			}
			StartCoroutine(processProjectile(i, gameObject, effectGameObject, _ownerChar.CharTransform.forward, num2, num, num3, num4, distance, range, fireInterval, collideType, multiStrikeInterval, multiStrikeCount));
		}
		StartCoroutine(waitForProcessProjectile(true));
	}

	private IEnumerator waitForProcessProjectile(bool isMesh)
	{
		if (isMesh)
		{
			// The mesh path first waits for the owner's firing time to end before restoring the
			// hidden projectile object.
			while (_ownerChar.GetSkillMgr().IsFiringTime)
			{
				yield return null;
			}
			if (_ownerChar.InstProjectileObj != null)
			{
				_ownerChar.InstProjectileObj.SetActive(true);
			}
		}
		bool isComplete = false;
		// The list is polled once per frame; a single entry that is non-null and still active
		// keeps the loop going.
		while (!isComplete)
		{
			isComplete = true;
			int i = 0;
			while (i < _projectileList.Count)
			{
				if (_projectileList[i] != null && _projectileList[i].activeSelf)
				{
					isComplete = false;
					break;
				}
				int num = i + 1;
				i = num;
			}
			yield return null;
		}
		int j = 0;
		while (j < _projectileList.Count)
		{
			_projectileList[j].Recycle();
			int num = j + 1;
			j = num;
		}
		_projectileList.Clear();
		OnEndEvent();
		OnRecycle();
	}

	private IEnumerator processProjectile(int projectileIndex, GameObject projectileObj, EffectGameObject effectObj, Vector3 projDir, float velocityX, float velocityY, float duration, float newGravity, float distance, float range, float fireInterval, CollideType collideType, float multiStrikeInterval, int multiStrikeCount)
	{
		// Runs once per projectile, so the start event fires projectileCount times while the end
		// event fires only once from the waiter.
		OnStartEvent();
		// Hit tracking is per projectile: one projectile hits a target at most once, but separate
		// projectiles can each hit it.
		HashSet<int> damagedTargets = new HashSet<int>();
		Transform projectileTransform = null;
		Transform effectTransform = null;
		if (projectileObj != null)
		{
			projectileTransform = projectileObj.transform;
			// Objects are parked at y = -100 during the staggered delay, so later projectiles stay
			// out of view until their turn; projectile i waits fireInterval * i seconds.
			projectileTransform.position = new Vector3(projectileTransform.position.x, -100f, projectileTransform.position.z);
		}
		if (effectObj != null)
		{
			effectTransform = effectObj.transform;
			effectTransform.position = new Vector3(effectTransform.position.x, -100f, effectTransform.position.z);
		}
		yield return new WaitForSeconds(fireInterval * (float)projectileIndex);
		int num = 0;
		while (num < _fxData.FirstFX.Snd.Length)
		{
			ImmortalMonoBehaviourSingleton<AudioMgr>.Inst.EFMPlay(_fxData.FirstFX.Snd[num].SoundName, _fxData.FirstFX.Snd[num].Volume);
			num = ++num;
		}
		Vector3 currPos = _startPos;
		Vector3 moveDir = Vector3.zero;
		List<TargetInfo> result = null;
		// An upward launch gets an extra half second, so the arc can continue below its launch
		// height and reach y <= 0.
		if (velocityY > 0f)
		{
			duration += 0.5f;
		}
		EffectGameObject collGroundEffect = null;
		while (duration > 0f)
		{
			// Position moves by the current velocity first, and gravity is applied to velocityY at
			// the end of the frame.
			moveDir = projDir * velocityX * Time.deltaTime + Vector3.up * velocityY * Time.deltaTime;
			currPos += moveDir;
			if (projectileTransform != null)
			{
				projectileTransform.position = currPos;
				if (moveDir.normalized != Vector3.zero)
				{
					projectileTransform.rotation = Quaternion.LookRotation(moveDir.normalized);
				}
			}
			if (effectTransform != null)
			{
				effectTransform.position = currPos;
			}
			// Ground is taken as y = 0. On contact, the flight effect is destroyed, the hit sounds
			// play, the second FX is held for its own lifetime, the next skill object spawns at
			// the contact point, and the flight ends.
			if ((collideType == CollideType.GroundOnly || collideType == CollideType.GroundAndCharacter) && currPos.y <= 0f)
			{
				if (effectObj != null)
				{
					effectObj.DestructParticle();
				}
				effectObj = null;
				if (_fxData.EventTargetFx.Snd != null)
				{
					int i = 0;
					while (i < _fxData.EventTargetFx.Snd.Length)
					{
						ImmortalMonoBehaviourSingleton<AudioMgr>.Inst.EFMPlay(_fxData.EventTargetFx.Snd[i].SoundName, _fxData.EventTargetFx.Snd[i].Volume);
						num = ++i;
					}
				}
				if (_fxData.SecondFX.Fx.Length > 0 && _fxData.SecondFX.Fx[0].ParticleObj != null)
				{
					collGroundEffect = MonoBehaviourSingleton<ResourceMgr>.Inst.LoadParticle(_fxData.SecondFX.Fx[0].ParticleObj, currPos, Quaternion.identity, _ownerChar);
					collGroundEffect.CheckRotation();
					yield return new WaitForSeconds(collGroundEffect._DestroyAfterTime);
					if (collGroundEffect != null)
					{
						collGroundEffect.DestructParticle();
					}
				}
				CreateNextSkillObject(_targetChar, currPos);
				break;
			}
			if (collideType == CollideType.CharacterOnly || collideType == CollideType.GroundAndCharacter)
			{
				result = ImmortalMonoBehaviourSingleton<StageMgr>.Inst.FindTargetByProjectile(_targetLayer, currPos, range);
				if (result != null)
				{
					bool isContinue = true;
					for (int j = 0; j < result.Count; j++)
					{
						// Targets that are mid-dash, or already hit by this projectile, are
						// skipped.
						if (result[j].Obj.GetSkillMgr().IsDashSkillProcessing() || damagedTargets.Contains(result[j].Obj.GetInstanceID()))
						{
							continue;
						}
						damagedTargets.Add(result[j].Obj.GetInstanceID());
						// A multi-strike count above 1 hands repeated damage to the target;
						// otherwise the target FX plays and one OnApplyDamage message is sent.
						if (multiStrikeCount > 1)
						{
							result[j].Obj.OnApplyMultipleDamage(_dmgInfo, multiStrikeCount, multiStrikeInterval, _fxData.EventTargetFx);
						}
						else
						{
							result[j].Obj.GetActionMgr().PlayFXStuff(_fxData.EventTargetFx);
							result[j].Obj.SendMessage("OnApplyDamage", _dmgInfo, SendMessageOptions.DontRequireReceiver);
						}
						ApplyTargetStatus(TARGETTYPE.ENEMY, result[j].Obj);
						CreateNextSkillObject(result[j].Obj, result[j].Obj.CharTransform.position);
						OnHitEvent(result[j].Obj);
						// Once this projectile has hit NumberOfTarget distinct targets, the flight
						// ends at once instead of waiting for the duration to run out.
						if (damagedTargets.Count >= _skillObjectData.NumberOfTarget)
						{
							isContinue = false;
							break;
						}
					}
					if (!isContinue)
					{
						break;
					}
				}
			}
			duration -= Time.deltaTime;
			velocityY += newGravity * Time.deltaTime;
			yield return null;
		}
		// Deactivating the object is what lets waitForProcessProjectile see this projectile as
		// finished.
		if (projectileObj != null)
		{
			projectileObj.SetActive(false);
		}
		if (effectObj != null)
		{
			effectObj.DestructParticle();
		}
	}
}
