/*
 * Surrounds the owner with a charge-based shield that soaks hits, damages nearby enemies on an
 * interval, and explodes at the end if charges remain. CreateShield subscribes
 * DelegateDamageToShield to the owner's DamagedEvent and spawns the shield effect. Each absorbed
 * hit removes one charge, and fewer charges lower the aura and explosion damage rates. process
 * runs the aura until the duration ends or the charges are gone, then RemoveShield unsubscribes
 * before the explosion check.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Shield : BaseSkillObject
{
	private EffectGameObject _shieldEffects;

	private int _maxShieldCount;

	private int _shieldCount;

	protected override void Fire()
	{
		// FX Arg[0] is the aura range, Arg[1] the charge count and Arg[2] the explosion range.
		// SkillObject_Arg[0..2] are the duration, damage interval and explosion damage rate. The
		// three flashing values are passed as zero.
		if (_fxData.Arg.Length <= 0)
		{
			Debug.LogWarning("##[Warning] Argument count of Shield is 0 !!!");
		}
		else
		{
			CreateShield((int)_fxData.Arg[1]);
			_dmgInfo.ImpossibleDamaged = true;
			StartCoroutine(process(_skillObjectData.SkillObject_Arg[0], _fxData.Arg[0], _skillObjectData.SkillObject_Arg[1], _skillObjectData.SkillObject_Arg[2], _fxData.Arg[2], 0f, 0f, 0f));
		}
	}

	private IEnumerator process(float durationTime, float poisonRange, float dmgInterval, float explosionDmgRate, float debuffRange, float flashesTime, float flashesInterval, float flashesIntervalRatio)
	{
		OnStartEvent();
		MonoBehaviourSingleton<InGameUIHandler>.Inst.SetSkillFiringTime(_skillObjectData.SkillObjectType, true, durationTime);
		_ownerChar.SetStatusSpecial(STATUS.SUPERARMOR, durationTime);
		float resetDmgTime = dmgInterval;
		float originSkillDmgRate = _dmgInfo.SkillDmgRate;
		float restFlashesTime = flashesInterval;
		bool flashesOn = true;
		List<CommonChar> damagedList = new List<CommonChar>();
		while (durationTime > 0f)
		{
			durationTime -= Time.deltaTime;
			if (_shieldCount <= 0)
			{
				break;
			}
			List<TargetInfo> result = ImmortalMonoBehaviourSingleton<StageMgr>.Inst.FindTargetInRange(_targetLayer, _ownerChar.CharTransform.position, poisonRange);
			if (result != null)
			{
				// The NumberOfTarget cap is applied by index into the result list, not by counting
				// new hits.
				for (int i = 0; i < result.Count && i < _skillObjectData.NumberOfTarget; i++)
				{
					if (!damagedList.Contains(result[i].Obj))
					{
						result[i].Obj.GetActionMgr().PlayFXStuff(_fxData.EventTargetFx, dmgInterval);
						// The damage rate is divided by the number of charges lost plus one. With
						// 3 charges it is the full rate; after one absorbed hit, 3 - 2 + 1 = 2, so
						// it is halved.
						_dmgInfo.SkillDmgRate = originSkillDmgRate / (float)(_maxShieldCount - _shieldCount + 1);
						result[i].Obj.SendMessage("OnApplyDamage", _dmgInfo, SendMessageOptions.DontRequireReceiver);
						ApplyTargetStatus(TARGETTYPE.ENEMY, result[i].Obj);
						OnHitEvent(result[i].Obj);
						damagedList.Add(result[i].Obj);
					}
				}
			}
			resetDmgTime -= Time.deltaTime;
			// Clearing the list every dmgInterval lets the same enemies be damaged again in the
			// next interval.
			if (resetDmgTime <= 0f)
			{
				damagedList.Clear();
				resetDmgTime = dmgInterval;
			}
			// With flashesTime 0, this branch can run only on the final pass, when durationTime
			// has dropped to zero or below.
			if (durationTime <= flashesTime)
			{
				if (restFlashesTime > 0f)
				{
					restFlashesTime -= Time.deltaTime;
				}
				else
				{
					flashesOn = !flashesOn;
					flashesInterval -= flashesIntervalRatio;
					restFlashesTime = Math.Max(flashesInterval, flashesIntervalRatio);
					if (_shieldEffects != null)
					{
						_shieldEffects.gameObject.SetActive(flashesOn);
					}
				}
			}
			yield return null;
		}
		MonoBehaviourSingleton<InGameUIHandler>.Inst.SetSkillFiringTime(_skillObjectData.SkillObjectType, false, 1f);
		RemoveShield();
		// The explosion happens only if the loop ran out its duration with charges still left.
		if (_shieldCount > 0)
		{
			_ownerChar.GetActionMgr().PlayFXStuff(_fxData.FirstFX);
			List<TargetInfo> result = ImmortalMonoBehaviourSingleton<StageMgr>.Inst.FindTargetInRange(_targetLayer, _ownerChar.CharTransform.position, debuffRange);
			if (result != null)
			{
				for (int i = 0; i < result.Count; i++)
				{
					_dmgInfo.SkillDmgRate = explosionDmgRate / (float)(_maxShieldCount - _shieldCount + 1);
					result[i].Obj.SendMessage("OnApplyDamage", _dmgInfo, SendMessageOptions.DontRequireReceiver);
					CreateNextSkillObject(result[i].Obj, result[i].Obj.CharTransform.position);
				}
			}
		}
		OnEndEvent();
		OnRecycle();
	}

	private void CreateShield(int shieldCount)
	{
		// A non-positive count returns before subscribing, so no damage is absorbed and no shield
		// effect appears.
		if (shieldCount <= 0)
		{
			return;
		}
		_maxShieldCount = shieldCount;
		_shieldCount = _maxShieldCount;
		// The shield effect comes from ExtraFXs[0] and is parented to the owner so it follows
		// them. If it is missing, _shieldEffects stays null and DelegateDamageToShield never
		// consumes a charge.
		if (_fxData.ExtraFXs.Length > 0 && _fxData.ExtraFXs[0] != null && _fxData.ExtraFXs[0].Fx.Length > 0 && _fxData.ExtraFXs[0].Fx[0] != null)
		{
			_shieldEffects = MonoBehaviourSingleton<ResourceMgr>.Inst.LoadParticle(_fxData.ExtraFXs[0].Fx[0].ParticleObj, _ownerChar.CharTransform.position, Quaternion.identity, _ownerChar);
			_shieldEffects.CheckRotation();
			_shieldEffects.transform.parent = _ownerChar.CharTransform;
			_shieldEffects.gameObject.SetActive(true);
		}
		_ownerChar.DamagedEvent += DelegateDamageToShield;
	}

	private void RemoveShield()
	{
		if (_shieldEffects != null)
		{
			_shieldEffects.transform.localScale = Vector3.one;
			_shieldEffects.DestructParticle();
			_shieldEffects = null;
		}
		// Unsubscribing a handler that was never added is a no-op for C# events, so this is
		// harmless after an early return.
		_ownerChar.DamagedEvent -= DelegateDamageToShield;
	}

	/// <summary>
	/// Returns true for DoT damage, or when there is no shield effect or no charge left. Otherwise
	/// it returns false, and it spends a charge only when the owner is not INVINCIBLE.
	/// </summary>
	private bool DelegateDamageToShield(DamageInfo info)
	{
		if (_shieldEffects == null || _shieldCount <= 0 || info.IsDotDamage)
		{
			return true;
		}
		if (GlobalFunction.IsStatus(_ownerChar.CurStatus, STATUS.INVINCIBLE))
		{
			return false;
		}
		// The last charge hides the shield effect and plays ExtraFXs[1]; the process loop then
		// sees zero charges and ends.
		if (--_shieldCount <= 0)
		{
			_shieldEffects.gameObject.SetActive(false);
			_ownerChar.GetActionMgr().PlayFXStuff(_fxData.ExtraFXs[1]);
		}
		return false;
	}
}
