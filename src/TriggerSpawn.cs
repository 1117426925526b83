/*
 * Runs wave-based monster spawning for a trigger volume inside a StageRoom. InitSpawn prepares
 * each SpawnMob, either from the serialized groups or, when none are set, from the SpawnMob
 * children gathered into one group. ActiveTrigger arms the box collider once, and an OnTrigger
 * call with a Player-tagged object spawns the first group. Groups form a queue headed by index 0:
 * CheckNextGroupSpawn removes the head once nothing in it is alive or on standby, then spawns the
 * new head. The counting methods sum over all remaining groups.
 */
using System.Collections.Generic;
using UnityEngine;

public class TriggerSpawn : MonoBehaviour 
{
    /// <summary>
    /// Index 0 is the current wave; finished waves are removed from the front.
    /// </summary>
    [SerializeField] List<GroupSpawnMob> _listGroupSpawnMob;
    BoxCollider _box;
    /// <summary>
    /// Once true, it stays true, so the trigger can be armed a single time.
    /// </summary>
    bool _isUseTrigger = false;

    BoxCollider Box
    {
        get
        {
            // The first read of Box from anywhere, OnDrawGizmos included, disables the collider,
            // so it only detects entries after ActiveTrigger enables it.
            if (_box == null)
            {
                _box = gameObject.GetComponent<BoxCollider>();
                _box.enabled = false;
            }

            return _box;
        }
    }

    StageRoom _parent;

    public void InitSpawn(StageRoom parent)
    {
        _parent = parent;

        gameObject.tag = "Trigger";

        if (_listGroupSpawnMob != null && _listGroupSpawnMob.Count > 0)
        {
            for (int i = 0; i < _listGroupSpawnMob.Count; i++)
            {
                if (_listGroupSpawnMob[i] == null)
                {
                    continue;
                }

                for (int j = 0; j < _listGroupSpawnMob[i].ListGroupSpawnMob.Count; j++)
                {
                    if (_listGroupSpawnMob[i].ListGroupSpawnMob[j] == null)
                    {
                        continue;
                    }

                    // Every non-null SpawnMob in every group is prepared up front with this
                    // trigger, not only those in the first wave.
                    _listGroupSpawnMob[i].ListGroupSpawnMob[j].CreateSpawnMonster(this);
                }
            }
        }
        else
        {
            _listGroupSpawnMob = new List<GroupSpawnMob>();

            GroupSpawnMob _group = new GroupSpawnMob();
            _group.ListGroupSpawnMob = new List<SpawnMob>();
            // Only active children are found, since includeInactive is not passed; all of them
            // form a single wave.
            SpawnMob[] _spawnMobs = gameObject.GetComponentsInChildren<SpawnMob>();
            for (int i = 0; i < _spawnMobs.Length; ++i)
            {
                _spawnMobs[i].CreateSpawnMonster(this);
                _group.ListGroupSpawnMob.Add(_spawnMobs[i]);
            }

            _listGroupSpawnMob.Add(_group);
        }
    }

    public void ActiveTrigger(bool isActive)
    {
        if (_isUseTrigger == true)
        {
            return;
        }

        _isUseTrigger = true;
        Box.enabled = true;
    }

    void OnTrigger(GameObject go)
    {
        if (go.CompareTag("Player") == false)
        {
            return;
        }

        // No groups left, or a head group without a list, means there is nothing to spawn.
        if (_listGroupSpawnMob == null || _listGroupSpawnMob.Count <= 0 || _listGroupSpawnMob[0].ListGroupSpawnMob == null)
        {
            return;
        }

        // 현재 들어온 그룹의 몬스터만 등장
        for (int i = 0; i < _listGroupSpawnMob[0].ListGroupSpawnMob.Count; i++)
        {
            if (_listGroupSpawnMob[0].ListGroupSpawnMob[i] == null)
            {
                continue;
            }

            _listGroupSpawnMob[0].ListGroupSpawnMob[i].OnSpawnMonster();
        }

        // 훈련소 가이드 연동
        ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SendMessageTutorial("openEventByOnTrigger", Box);

        // Disabling the box stops any further entry, and since _isUseTrigger stays true,
        // ActiveTrigger cannot enable it again.
        Box.enabled = false;
    }

    public void AllDespawn()
    {
        // This guard looks only at the head group; the loop below also skips null groups and null
        // lists further down.
        if (_listGroupSpawnMob == null || _listGroupSpawnMob.Count <= 0 || _listGroupSpawnMob[0].ListGroupSpawnMob == null)
        {
            return;
        }

        for (int i = 0; i < _listGroupSpawnMob.Count; i++)
        {
            if (_listGroupSpawnMob[i] == null)
            {
                continue;
            }

            if (_listGroupSpawnMob[i].ListGroupSpawnMob == null)
            {
                continue;
            }

            for (int j = 0; j < _listGroupSpawnMob[i].ListGroupSpawnMob.Count; j++)
            {
                if (_listGroupSpawnMob[i].ListGroupSpawnMob[j] == null)
                {
                    continue;
                }

                _listGroupSpawnMob[i].ListGroupSpawnMob[j].AllDespawn();
            }
        }
    }

    /// <summary>
    /// Sums standby monsters over the current wave and every wave still queued.
    /// </summary>
    public int GetStandbyMobCount()
    {
        if (_listGroupSpawnMob == null || _listGroupSpawnMob.Count <= 0 || _listGroupSpawnMob[0].ListGroupSpawnMob == null)
        {
            return 0;
        }

        int _standbyMobCount = 0;
        for (int i = 0; i < _listGroupSpawnMob.Count; i++)
        {
            if (_listGroupSpawnMob[i] == null)
            {
                continue;
            }

            for (int j = 0; j < _listGroupSpawnMob[i].ListGroupSpawnMob.Count; j++)
            {
                if (_listGroupSpawnMob[i].ListGroupSpawnMob[j] == null)
                {
                    continue;
                }

                _standbyMobCount += _listGroupSpawnMob[i].ListGroupSpawnMob[j].GetStandbyMobCount();
            }
        }

        return _standbyMobCount;
    }

    public void CheckNextGroupSpawn()
    {
        if (_listGroupSpawnMob == null || _listGroupSpawnMob.Count <= 0 || _listGroupSpawnMob[0].ListGroupSpawnMob == null)
        {
            return;
        }

        // Example: two spawn points reporting 1 alive with 0 on standby and 0 alive with 2 on
        // standby give 3, so the head stays. Only when every point reports 0 does the queue
        // advance.
        int _count = 0;
        for (int i = 0; i < _listGroupSpawnMob[0].ListGroupSpawnMob.Count; i++)
        {
            if (_listGroupSpawnMob[0].ListGroupSpawnMob[i] == null)
            {
                continue;
            }

            _count += _listGroupSpawnMob[0].ListGroupSpawnMob[i].GetMonsterLiveCount();
            _count += _listGroupSpawnMob[0].ListGroupSpawnMob[i].GetStandbyMobCount();
        }

        if (_count > 0) return;

        // 다음 몬스터 리스트로
        _listGroupSpawnMob.RemoveAt(0);

        if (_listGroupSpawnMob == null || _listGroupSpawnMob.Count <= 0 || _listGroupSpawnMob[0].ListGroupSpawnMob == null)
        {
            return;
        }

        // 다음 그룹 몬스터 등장
        for (int i = 0; i < _listGroupSpawnMob[0].ListGroupSpawnMob.Count; i++)
        {
            if (_listGroupSpawnMob[0].ListGroupSpawnMob[i] == null)
            {
                continue;
            }

            _listGroupSpawnMob[0].ListGroupSpawnMob[i].OnSpawnMonster();
        }

        _count = 0;
        for (int i = 0; i < _listGroupSpawnMob[0].ListGroupSpawnMob.Count; i++)
        {
            if (_listGroupSpawnMob[0].ListGroupSpawnMob[i] == null)
            {
                continue;
            }

            _count += _listGroupSpawnMob[0].ListGroupSpawnMob[i].GetMonsterLiveCount();
            _count += _listGroupSpawnMob[0].ListGroupSpawnMob[i].GetStandbyMobCount();
        }
    }

    public int GetKeyMonsterCount()
    {
        if (_listGroupSpawnMob == null || _listGroupSpawnMob.Count <= 0 || _listGroupSpawnMob[0].ListGroupSpawnMob == null)
        {
            return 0;
        }

        // Counts key monsters both alive and still on standby, across all waves.
        int _keyMonsterCount = 0;
        for (int i = 0; i < _listGroupSpawnMob.Count; i++)
        {
            if (_listGroupSpawnMob[i].ListGroupSpawnMob == null)
            {
                continue;
            }

            for (int j = 0; j < _listGroupSpawnMob[i].ListGroupSpawnMob.Count; j++)
            {
                if (_listGroupSpawnMob[i].ListGroupSpawnMob[j] == null)
                {
                    continue;
                }

                _keyMonsterCount += _listGroupSpawnMob[i].ListGroupSpawnMob[j].GetKeyMonsterLiveCount();
                _keyMonsterCount += _listGroupSpawnMob[i].ListGroupSpawnMob[j].GetStandbyKeyMobCount();
            }
        }

        return _keyMonsterCount;
    }

    /// <summary>
    /// Counts only bosses still on standby, across all waves.
    /// </summary>
    public int GetStandbyBigBossCount()
    {
        if (_listGroupSpawnMob == null || _listGroupSpawnMob.Count <= 0 || _listGroupSpawnMob[0].ListGroupSpawnMob == null)
        {
            return 0;
        }

        int _count = 0;
        for (int i = 0; i < _listGroupSpawnMob.Count; i++)
        {
            if (_listGroupSpawnMob[i] == null)
            {
                continue;
            }

            for (int j = 0; j < _listGroupSpawnMob[i].ListGroupSpawnMob.Count; j++)
            {
                if (_listGroupSpawnMob[i].ListGroupSpawnMob[j] == null)
                {
                    continue;
                }

                _count += _listGroupSpawnMob[i].ListGroupSpawnMob[j].GetStandbyBigBossCount();
            }
        }

        return _count;
    }

    public int GetStandbyMiddleBossCount()
    {
        if (_listGroupSpawnMob == null || _listGroupSpawnMob.Count <= 0 || _listGroupSpawnMob[0].ListGroupSpawnMob == null)
        {
            return 0;
        }

        int _count = 0;
        for (int i = 0; i < _listGroupSpawnMob.Count; i++)
        {
            if (_listGroupSpawnMob[i] == null)
            {
                continue;
            }

            for (int j = 0; j < _listGroupSpawnMob[i].ListGroupSpawnMob.Count; j++)
            {
                if (_listGroupSpawnMob[i].ListGroupSpawnMob[j] == null)
                {
                    continue;
                }

                _count += _listGroupSpawnMob[i].ListGroupSpawnMob[j].GetStandbyMiddleBossCount();
            }
        }

        return _count;
    }

    /// <summary>
    /// Returns the queue itself, not a copy, so changes by the caller alter the waves used here.
    /// </summary>
    public List<GroupSpawnMob> GetGroupSpawnMobList()
    {
		return _listGroupSpawnMob;
    }

	public int GetCommonNPCLevel()
	{
		// Relies on InitSpawn having run, since _parent is only set there.
		return _parent.GetCommonNPCLevel();
	}

    /// <summary>
    /// Nulls every group and SpawnMob entry so the lists no longer reference them after
    /// destruction.
    /// </summary>
    void OnDestroy()
    {
        if (_listGroupSpawnMob != null)
        {
            for (int i = 0; i < _listGroupSpawnMob.Count; i++)
            {
                if (_listGroupSpawnMob[i] == null)
                {
                    continue;
                }

                for (int j = 0; j < _listGroupSpawnMob[i].ListGroupSpawnMob.Count; j++)
                {
                    if (_listGroupSpawnMob[i].ListGroupSpawnMob[j] == null)
                    {
                        continue;
                    }

                    _listGroupSpawnMob[i].ListGroupSpawnMob[j] = null;
                }

                _listGroupSpawnMob[i] = null;
            }
        }

        _box = null;
        _parent = null;
    }

    void OnDrawGizmos()
    {
        if (Box != null)
        {
            // Draws the box in red, and only while a BoxCollider is present.
            Gizmos.color = Color.red;
            Gizmos.DrawWireCube(Box.bounds.center, Box.bounds.size);
        }
    }

    /// <summary>
    /// Serializable so that groups can be edited as list entries in the inspector.
    /// </summary>
    [System.Serializable]
    public class GroupSpawnMob
    {
        public List<SpawnMob> ListGroupSpawnMob;
    }
}
