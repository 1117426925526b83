/*
 * Dashes the owner's hit box through enemies for a set duration, damaging each enemy it overlaps
 * once. Each frame, process queries targets inside the owner's BoxCollider and skips any object
 * already in targetList. When the duration runs out, it fires the end event and recycles.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Rush : BaseSkillObject
{
	private BoxCollider _boxCollider;

	protected override void Fire()
	{
		_boxCollider = _ownerChar.GetComponent<BoxCollider>();
		// SkillObject_Arg[0] is the rush duration in seconds.
		StartCoroutine(process(_skillObjectData.SkillObject_Arg[0]));
	}

	private IEnumerator process(float durationTime)
	{
		OnStartEvent();
		_ownerChar.GetActionMgr().PlayFXStuff(_fxData.FirstFX);
		List<TargetInfo> result = null;
		List<TargetInfo> targetList = new List<TargetInfo>();
		while (durationTime > 0f)
		{
			result = ImmortalMonoBehaviourSingleton<StageMgr>.Inst.FindTargetInCollider(_targetLayer, _boxCollider, _boxCollider.center);
			if (result != null)
			{
				int i = 0;
				while (i < result.Count)
				{
					// Targets are matched by their Obj, so a character stays in targetList for the
					// whole rush and is damaged, status-applied and chained only on first contact.
					TargetInfo ti = targetList.Find((TargetInfo data) => data.Obj == result[i].Obj);
					if (ti == null)
					{
						targetList.Add(result[i]);
						result[i].Obj.GetActionMgr().PlayFXStuff(_fxData.EventTargetFx);
						result[i].Obj.SendMessage("OnApplyDamage", _dmgInfo, SendMessageOptions.DontRequireReceiver);
						ApplyTargetStatus(TARGETTYPE.ENEMY, result[i].Obj);
						CreateNextSkillObject(result[i].Obj, result[i].Obj.CharTransform.position);
						OnHitEvent(result[i].Obj);
					}
					int num = i + 1;
					i = num;
				}
			}
			yield return null;
			// The duration is decremented after the yield, so the first overlap check runs on the
			// firing frame itself.
			durationTime -= Time.deltaTime;
		}
		OnEndEvent();
		OnRecycle();
	}
}
