/*
 * Describes one room of a stage. It takes its floor rectangle and height from its own BoxCollider,
 * holds the entry and exit walls, and gathers the spawn and gate triggers among its children.
 * StageRoomMgr calls Init, then asks each room for gate X positions and spawn counts. The room
 * passes trigger events back to the manager, so closing its own start gate makes it the manager's
 * current room.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Xml.Serialization;

public class StageRoom : MonoBehaviour
{
    // 방 입구/출구에 있는 잠금장치
    [SerializeField]
    EnvObjectWall _startGate = null;
    [SerializeField]
    EnvObjectWall _endGate = null;

    // 방안에 있는 몬스터 스폰 트리거
    List<TriggerSpawn> _spawnTriggerList = null;

    // 방안에 있는 게이트 트리거
    List<TriggerGate> _triggerGateList = null;
    public EnvObjectWall StartGate { get { return _startGate; } set { _startGate = value; } }
    public EnvObjectWall EndGate { get { return _endGate; } set { _endGate = value; } }
    public List<TriggerSpawn> SpawnTriggerList { get { return _spawnTriggerList; } }
    StageRoomMgr _parentStageRoomMgr = null;
    /// <summary>
    /// Set by StageRoomMgr when the room's monsters are cleared; a cleared room is destroyed once
    /// another room becomes current.
    /// </summary>
    public bool IsClear = false;
    BoxCollider _box = null;
    Rect _rect = new Rect();
    /// <summary>
    /// Public and serialized, but Init overwrites it with the collider's Y size.
    /// </summary>
    public float _roomHeight = 15f;

    //--------------------------------------------------------------------------
    // public method
    //--------------------------------------------------------------------------
    
    public void Init(StageRoomMgr stageRoomMgr)
    {
        // Any exception is logged and swallowed, leaving the room partly set up; if the collider
        // lookup fails, the trigger lists are never created.
        try
        {
            _parentStageRoomMgr = stageRoomMgr;
     IsClear = false;
     // Both gates start closed, so the battle-area and camera limits treat them as walls until
     // they are opened.
     InitGate( );

            // Rect lies in the XZ plane: x and y are the collider's left and near edges in world X
            // and Z. Example: position.x 100, center.x 0 and size.x 40 give x 80 and width 40,
            // spanning 80 to 120.
            _rect.x = transform.position.x - Box.size.x * 0.5f + Box.center.x;
            _rect.y = transform.position.z - Box.size.z * 0.5f + Box.center.z;
            _rect.width = Box.size.x;
            _rect.height = Box.size.z;
            _roomHeight = Box.size.y;

            // The lists are kept across calls and only appended to, so a second Init adds each
            // child trigger again.
            if (_spawnTriggerList == null)
            {
                _spawnTriggerList = new List<TriggerSpawn>();
            }

            if (_triggerGateList == null)
            {
                _triggerGateList = new List<TriggerGate>();
            }

            // 방안에 있는 스폰트리거 초기화
            TriggerSpawn[] spawnTriggerList = gameObject.GetComponentsInChildren<TriggerSpawn>( );
            for (int i = 0; i < spawnTriggerList.Length; ++i)
            {
                // Each trigger is given this room before being stored, so its callbacks can reach
                // back here.
                spawnTriggerList[ i ].InitSpawn( this );
                _spawnTriggerList.Add( spawnTriggerList[ i ] );
            }

            // 방안에 있는 게이트 트리거 초기화
            TriggerGate[] triggerGateList = gameObject.GetComponentsInChildren<TriggerGate>( );
            for (int i = 0; i < triggerGateList.Length; ++i)
            {
                triggerGateList[ i ].Init( this );
                _triggerGateList.Add( triggerGateList[ i ] );
            }
        }
        catch (Exception e)
        {
            CrashReportToolWrapper.LogHandledException (e);
        }
    }

    void InitGate( )
    {
        if (StartGate != null)
        {
            StartGate.Open = false;
        }
        if (EndGate != null)
        {
            EndGate.Open = false;
        }
    }

    /// <summary>
    /// Called by TriggerGate for each wall it closes. Every wall passed in is closed, but only this
    /// room's own start gate switches the manager's current room, which then recomputes the battle
    /// area and camera limits.
    /// </summary>
    public void OnGateClose( EnvObjectWall obj )
    {
        obj.Open = false;

        if (StartGate != null &&
            StartGate == obj)
        {
            _parentStageRoomMgr.SetCurrRoom( this );
        }
    }

    /// <summary>
    /// Returns the inner face of the start gate, its X plus half its collider width, or the room's
    /// left edge when there is no start gate. Example: a gate at x 80 with collider width 2 gives
    /// 81.
    /// </summary>
    public float GetStartGatePosX( )
    {
        if (StartGate == null)
        {
            return Rect.x;
        }

        float width = 0f;
        if (StartGate.BoxCollider != null)
        {
            width = StartGate.BoxCollider.size.x / 2f;
        }

        return StartGate.transform.position.x + width;
    }

    /// <summary>
    /// Mirror of GetStartGatePosX: the end gate's left face, or the room's right edge when there is
    /// none. A gate at 120 with width 2 gives 119.
    /// </summary>
    public float GetEndGatePosX( )
    {
        if (EndGate == null)
        {
            return Rect.x + Rect.width;
        }

        float width = 0f;
        if (EndGate.BoxCollider != null)
        {
            width = EndGate.BoxCollider.size.x / 2f;
        }

        return EndGate.transform.position.x - width;
    }

    public void AllDespawn( )
    {
        for (int i = 0; i < SpawnTriggerList.Count; ++i)
        {
            if (SpawnTriggerList[ i ] == null)
            {
                continue;
            }

            SpawnTriggerList[ i ].AllDespawn( );
        }
    }

    public StageRoom GetCurStageRoom( )
    {
        return _parentStageRoomMgr.CurrStageRoom;
    }

    public StageRoom GetPrevStageRoom( )
    {
        return _parentStageRoomMgr.GetPrevStageRoom( );
    }

    /// <summary>
    /// Arms every spawn trigger and gate trigger in the room; TriggerGate ignores every call after
    /// its first.
    /// </summary>
    public void OnActiveTriggerGate( )
    {
        for (int i = 0; i < _spawnTriggerList.Count; ++i)
        {
            _spawnTriggerList[ i ].ActiveTrigger( true );
        }

        for (int i = 0; i < _triggerGateList.Count; ++i)
        {
            _triggerGateList[ i ].ActiveTrigger( true );
        }
    }

    /// <summary>
    /// Cached on first use; Init reads it, so the room object needs a BoxCollider.
    /// </summary>
    public BoxCollider Box
    {
        get
        {
            if (_box == null)
            {
                _box = gameObject.GetComponent<BoxCollider>( );
            }
            return _box;
        }
    }

    public Rect Rect { get { return _rect; } }

    public float RoomHeight
    {
        get { return _roomHeight; }
    }

    /// <summary>
    /// Forwards to every spawn trigger, and does nothing before Init has created the list.
    /// </summary>
    public void CheckNextGroupSpawn( )
    {
        if (SpawnTriggerList == null)
        {
            return;
        }

        for (int i = 0; i < SpawnTriggerList.Count; ++i)
        {
            SpawnTriggerList[ i ].CheckNextGroupSpawn( );
        }
    }

    // 방에서 몬스터 스폰할 남은 갯수 출력
    public int GetStandbyMobCount( )
    {
        // Sums the pending counts over all spawn triggers; the three methods below follow the same
        // pattern for key monsters and bosses.
        int standbyMobCount = 0;
        for (int i = SpawnTriggerList.Count - 1; i >= 0; --i)
        {
            standbyMobCount += SpawnTriggerList[ i ].GetStandbyMobCount( );
        }
        return standbyMobCount;
    }

    public int GetKeyMonsterCount( )
    {
        int KeyMonsterCount = 0;
        for (int i = SpawnTriggerList.Count - 1; i >= 0; --i)
        {
            KeyMonsterCount += SpawnTriggerList[ i ].GetKeyMonsterCount( );
        }
        return KeyMonsterCount;
    }

    public int GetStandbyBigBossCount( )
    {
        int standbyBigBossCount = 0;
        for (int i = SpawnTriggerList.Count - 1; i >= 0; --i)
        {
            standbyBigBossCount += SpawnTriggerList[ i ].GetStandbyBigBossCount( );
        }
        return standbyBigBossCount;
    }

    public int GetStandbyMiddleBossCount( )
    {
        int standbyMiddleBossCount = 0;
        for (int i = SpawnTriggerList.Count - 1; i >= 0; --i)
        {
            standbyMiddleBossCount += SpawnTriggerList[ i ].GetStandbyMiddleBossCount( );
        }
        return standbyMiddleBossCount;
    }

    public int GetCommonNPCLevel( )
    {
        return _parentStageRoomMgr.GetCommonNPCLevel();
    }

    void OnDestroy()
    {
     // Clearing the gates also makes StageRoomMgr's gate scans skip this room once it is
     // destroyed, because they ignore rooms whose gate is null.
     _startGate = null;
     _endGate = null;
        if (_spawnTriggerList != null)
        {
            for (int i = 0; i < _spawnTriggerList.Count; ++i)
            {
                _spawnTriggerList[ i ] = null;
            }
        }
        _spawnTriggerList = null;
        if (_triggerGateList != null)
        {
            for (int i = 0; i < _triggerGateList.Count; ++i)
            {
                _triggerGateList[ i ] = null;
            }
        }
        _triggerGateList = null;
        _parentStageRoomMgr = null;
        _box = null;
    }
}
