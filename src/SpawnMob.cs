using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Spawn point in a stage room. CreateSpawnMonster makes its monsters up front and keeps them
/// hidden on standby; OnSpawnMonster brings them into the fight. The counts tell the room how
/// many are waiting and how many are still alive.
/// </summary>
public class SpawnMob : MonoBehaviour
{
	[SerializeField] private int _npcIndex = 0;
	[SerializeField] private int _count = 1;

	private List<NPC> _standbyList = new List<NPC>();
	private List<NPC> _spawnedList = new List<NPC>();

	/// <summary>
	/// Creates the monsters at this point, initialized from the NPC table, and hides them.
	/// </summary>
	public void CreateSpawnMonster(TriggerSpawn parent)
	{
		NPCData npcData = Singleton<DataMgr>.Inst.GetNPCData(_npcIndex);
		if (npcData == null)
		{
			Debug.LogWarning("##[Warning][SpawnMob] Invalid NPC ID : " + _npcIndex);
			return;
		}

		for (int i = 0; i < _count; ++i)
		{
			NPC npc = MonoBehaviourSingleton<ResourceMgr>.Inst.LoadNPC(npcData.AssetBundleName, npcData.CodeName, transform.position, transform.rotation);
			if (npc == null)
			{
				continue;
			}

			npc.InitData(_npcIndex);
			npc.gameObject.SetActive(false);
			_standbyList.Add(npc);
		}
	}

	/// <summary>
	/// Every standby monster appears, plays its spawn and joins the stage's monster list.
	/// </summary>
	public void OnSpawnMonster()
	{
		for (int i = 0; i < _standbyList.Count; ++i)
		{
			NPC npc = _standbyList[i];
			if (npc == null)
			{
				continue;
			}

			npc.SpawnAnim();
			ImmortalMonoBehaviourSingleton<StageMgr>.Inst.MonsterMgr.Add(npc);
			_spawnedList.Add(npc);
		}
		_standbyList.Clear();
	}

	/// <summary>
	/// Removes the monsters still on standby; spawned ones leave through their own death.
	/// </summary>
	public void AllDespawn()
	{
		for (int i = 0; i < _standbyList.Count; ++i)
		{
			if (_standbyList[i] != null)
			{
				_standbyList[i].gameObject.Recycle();
			}
		}
		_standbyList.Clear();
	}

	// Spawned monsters that the stage still lists, i.e. not dead yet.
	private List<NPC> getLiveList()
	{
		List<NPC> monsterList = ImmortalMonoBehaviourSingleton<StageMgr>.Inst.MonsterMgr.MonsterList;
		_spawnedList.RemoveAll(npc => npc == null || monsterList.Contains(npc) == false);
		return _spawnedList;
	}

	public int GetStandbyMobCount()
	{
		return _standbyList.Count;
	}

	public int GetStandbyKeyMobCount()
	{
		return _standbyList.FindAll(npc => npc != null && npc.IsKeyMob).Count;
	}

	public int GetStandbyBigBossCount()
	{
		return _standbyList.FindAll(npc => npc != null && npc.CharProp.Grade == CHARACTERGRADE.BOSS).Count;
	}

	public int GetStandbyMiddleBossCount()
	{
		return _standbyList.FindAll(npc => npc != null && npc.CharProp.Grade == CHARACTERGRADE.ACE).Count;
	}

	public int GetMonsterLiveCount()
	{
		return getLiveList().Count;
	}

	public int GetKeyMonsterLiveCount()
	{
		return getLiveList().FindAll(npc => npc.IsKeyMob).Count;
	}
}
