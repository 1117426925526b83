/*
 * Makes the owner charge at enemies in range one after another, hitting each on arrival, or dash
 * straight ahead when the search returns no list. Movement uses Vector3.SmoothDamp on the owner's
 * transform while battle actions are blocked. The block, statuses and movement stop are lifted
 * before the end event and recycling.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShieldRush : BaseSkillObject
{
	protected override void Fire()
	{
		StartCoroutine(process(_fxData.Arg[0], (int)_skillObjectData.SkillObject_Arg[0], _fxData.Arg[1], _fxData.Arg[2], _fxData.Arg[3]));
	}

	/// <summary>
	/// FX Arg[0..3] are the search range, rush smoothing time, pause after each hit and fallback
	/// dash distance; SkillObject_Arg[0] caps the number of targets.
	/// </summary>
	private IEnumerator process(float range, int count, float rushTime, float waitTime, float defaultMoveDist)
	{
		OnStartEvent();
		Vector3 curVelocity = Vector3.zero;
		Vector3 moveDir = Vector3.zero;
		Vector3 targetPos = Vector3.zero;
		_ownerChar.IsBattleActionBlock = true;
		_ownerChar.GetActionMgr().PlayFXStuff(_fxData.FirstFX, rushTime + waitTime);
		ApplyTargetStatus(TARGETTYPE.SELF, _ownerChar);
		List<TargetInfo> result = ImmortalMonoBehaviourSingleton<StageMgr>.Inst.FindTargetInRange(_targetLayer, _ownerChar.CharTransform.position, range);
		if (result != null)
		{
			_ownerChar.StopMoveProcess = true;
			// Invincibility covers waitTime per found target, even when count allows fewer rushes.
			// An empty but non-null result also takes this branch and performs no rush.
			_ownerChar.SetStatusSpecial(STATUS.INVINCIBLE, waitTime * (float)result.Count);
			_ownerChar.SetCommonStatus(STATUS.ATTACK);
			for (int i = 0; i < result.Count && i < count; i++)
			{
				if (result[i] == null)
				{
					continue;
				}
				targetPos = result[i].Obj.CharTransform.position;
				targetPos.y = 0f;
				moveDir = (targetPos - _ownerChar.CharTransform.position).normalized;
				_ownerChar.ViewHorizontal(moveDir);
				// Chases the target's ground-projected position each frame until the owner is
				// closer than the target collider's x size, then applies damage and the chained
				// skill object. curVelocity carries over from one target to the next.
				while (true)
				{
					if (result[i] == null)
					{
						break;
					}
					targetPos = result[i].Obj.CharTransform.position;
					targetPos.y = 0f;
					_ownerChar.CharTransform.position = Vector3.SmoothDamp(_ownerChar.CharTransform.position, targetPos, ref curVelocity, rushTime);
					if (Vector3.Distance(targetPos, _ownerChar.CharTransform.position) < result[i].Obj.CharCollider.size.x)
					{
						result[i].Obj.GetActionMgr().PlayFXStuff(_fxData.EventTargetFx);
						result[i].Obj.SendMessage("OnApplyDamage", _dmgInfo, SendMessageOptions.DontRequireReceiver);
						CreateNextSkillObject(result[i].Obj, result[i].Obj.CharTransform.position);
						break;
					}
					yield return null;
				}
				yield return new WaitForSeconds(waitTime);
			}
			_ownerChar.RemoveCommonStatus(STATUS.ATTACK);
			_ownerChar.StopMoveProcess = false;
		}
		else
		{
			// The fallback dash smooths toward a point defaultMoveDist ahead at ground height for
			// rushTime seconds; it may stop short of that point.
			float duration = rushTime;
			targetPos = _ownerChar.CharTransform.position + _ownerChar.CharTransform.forward * defaultMoveDist;
			targetPos.y = 0f;
			while (duration > 0f)
			{
				_ownerChar.CharTransform.position = Vector3.SmoothDamp(_ownerChar.CharTransform.position, targetPos, ref curVelocity, rushTime);
				duration -= Time.deltaTime;
				yield return null;
			}
		}
		_ownerChar.IsBattleActionBlock = false;
		_ownerChar.SetCommonStatusAsIdle();
		OnEndEvent();
		OnRecycle();
	}
}
