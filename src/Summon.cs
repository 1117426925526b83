/*
 * Spawns a ring of NPCs around the owner and keeps the skill object alive until they all die or
 * the owner dies. process looks up the NPC data, waits delayTime, places summonCount NPCs on a
 * circle and registers them with the stage monster manager. It then polls each frame,
 * force-killing any surviving summons if the owner dies.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Summon : BaseSkillObject
{
	private List<NPC> _sommonList;

	protected override void Fire()
	{
		// The NPC id is composed from two args; for example, Arg[3] = 2 and Arg[4] = 15 give
		// 200015. Arg[0] is the count, Arg[1] the distance and Arg[2] the delay.
		int npcCode = 100000 * (int)_fxData.Arg[3] + (int)_fxData.Arg[4];
		StartCoroutine(process((int)_fxData.Arg[0], _fxData.Arg[1], npcCode, _fxData.Arg[2]));
	}

	private IEnumerator process(int summonCount, float summonDist, int summonNpcID, float delayTime)
	{
		OnStartEvent();
		if (_sommonList == null)
		{
			_sommonList = new List<NPC>();
		}
		else
		{
			_sommonList.Clear();
		}
		NPCData npcData = Singleton<DataMgr>.Inst.GetNPCData(summonNpcID);
		if (npcData == null)
		{
			Debug.LogWarning("##[Warning][Summon Skill]if (NPCData == null) : " + summonNpcID);
		}
		else
		{
			_ownerChar.GetActionMgr().PlayFXStuff(_fxData.FirstFX);
			yield return new WaitForSeconds(delayTime);
			// The owner is turned by 360/summonCount degrees before each spawn. With 4 NPCs the
			// steps are 90, 180, 270 and 360 degrees, so the last NPC lands straight ahead; the
			// original forward is restored afterwards.
			float radianAmongNpcs = 360f / (float)summonCount;
			Vector3 originOwnerDir = _ownerChar.CharTransform.forward;
			for (int i = 0; i < summonCount; i++)
			{
				_ownerChar.CharTransform.Rotate(Vector3.up, radianAmongNpcs);
				Vector3 sommonPos = _ownerChar.CharTransform.position + _ownerChar.CharTransform.forward * summonDist;
				NPC npc = MonoBehaviourSingleton<ResourceMgr>.Inst.LoadNPC(npcData.AssetBundleName, npcData.CodeName, sommonPos, Quaternion.identity);
				npc.InitData(summonNpcID);
				// Every summon faces the owner's original direction, not outward from the circle.
				npc.transform.forward = originOwnerDir;
				npc.SpawnAnim();
				npc.GetActionMgr().PlayFXStuff(_fxData.SecondFX);
				ImmortalMonoBehaviourSingleton<StageMgr>.Inst.MonsterMgr.Add(npc);
				_sommonList.Add(npc);
			}
			_ownerChar.CharTransform.forward = originOwnerDir;
			while (true)
			{
				if (isAllDead())
				{
					break;
				}
				if (_ownerChar.IsDead())
				{
					for (int j = 0; j < _sommonList.Count; j++)
					{
						if (_sommonList[j] != null && !_sommonList[j].IsDead())
						{
							_sommonList[j].ForceDeath(_ownerChar);
						}
					}
					break;
				}
				yield return null;
			}
			OnEndEvent();
			OnRecycle();
		}
	}

	/// <summary>
	/// Null entries count as dead, so an empty or fully destroyed list returns true.
	/// </summary>
	private bool isAllDead()
	{
		for (int i = 0; i < _sommonList.Count; i++)
		{
			if (_sommonList[i] != null && !_sommonList[i].IsDead())
			{
				return false;
			}
		}
		return true;
	}
}
