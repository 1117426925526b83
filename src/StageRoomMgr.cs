/*
 * Runs a stage laid out as rooms along the X axis, kept in a serialized list in stage order.
 * InitStageRoom initializes every room and picks the starting room. SetCurrRoom then bounds the
 * battle area between the nearest closed start gate left of the room's centre and the nearest
 * closed end gate right of it, sends those limits to the camera, and destroys the previous room if
 * it was cleared. OpenEndGateByMonsterClear opens the way onward. A TriggerGate that closes the
 * next room's start gate brings control back to SetCurrRoom.
 */
using UnityEngine;
using System.Collections.Generic;

public class StageRoomMgr : MonoBehaviour
{
    [SerializeField]
    List<StageRoom> _stageRoomList = null;

    [SerializeField]
    List<TriggerZone> _triggerZoneList = null;

    [SerializeField]
    List<Transform> _pcSpawnPointList = null;

    [SerializeField]
    List<Transform> _EnemyPCSpawnPointList = null;

    [SerializeField]
    int _commonNPCLevel = 0;

    /// <summary>
    /// X limits used by CheckBattleArea and the camera; these defaults hold only until the first
    /// SetCurrRoom.
    /// </summary>
    float _battleAreaStart = 0f;
    float _battleAreaEnd = 2000f;
    StageRoom _currStageRoom = null;

    public List<StageRoom> StageRoomList { get { return _stageRoomList; } }
    public List<TriggerZone> TriggerZoneList { get { return _triggerZoneList; } }
    public List<Transform> PCSpawnPointList { get { return _pcSpawnPointList; } }
    public List<Transform> EnemyPCSpawnPointList { get { return _EnemyPCSpawnPointList; } }


    //--------------------------------------------------------------------------
    // private method
    //--------------------------------------------------------------------------

    void Awake()
    {
    }

    //--------------------------------------------------------------------------
    // public method
    //--------------------------------------------------------------------------
    public void InitStageRoom()
    {
        // Rooms must be initialized first, since the gate scans below read each room's Rect and
        // gate state.
        for (int i = 0; i < _stageRoomList.Count; ++i)
        {
            _stageRoomList[ i ].Init( this );
        }

        // Clearing the cache makes the CurrStageRoom getter choose again, so the start room is the
        // one spanning X 0. SetCurrRoom also reads that room as the previous room, and since Init
        // left it uncleared it is not destroyed.
        CurrStageRoom = null;
        SetCurrRoom( CurrStageRoom );
    }

    public void SetCurrRoom( StageRoom room )
    {
        // Captured before the switch so it can be destroyed afterwards; when no room is cached,
        // this read runs the getter's X 0 lookup.
        var prevStageRoom = CurrStageRoom;

        CurrStageRoom = room;
        // room is dereferenced at once, so it must not be null.
        CurrStageRoom.OnActiveTriggerGate( );

        // Example: the current room spans 80 to 120 (centre 100). Closed start gates at 81 and 121
        // and closed end gates at 119 and 159 give an area from 81 to 119.
        _battleAreaStart = CloseStartGatePosX( );
        _battleAreaEnd = CloseEndGatePosX( );

        MonoBehaviourSingleton<CameraController>.Inst.SetFollowLimitPos( _battleAreaStart, _battleAreaEnd );

        // 이전 방이 클리어된 상태면 삭제
        if (prevStageRoom.IsClear)
            Destroy (prevStageRoom.gameObject);
    }

    /// <summary>
    /// Marks the current room cleared, opens its exit and the next room's entry, and arms the next
    /// room's triggers. Only the end limit is recomputed, so the left limit stays where it was.
    /// </summary>
    public void OpenEndGateByMonsterClear()
    {
        if (CurrStageRoom == null)
        {
            return;
        }

        CurrStageRoom.IsClear = true;
        if (CurrStageRoom.EndGate != null)
            CurrStageRoom.EndGate.Open = true;

        var nextRoom = GetNextStageRoom();
        if(nextRoom != null)
        {
            if (nextRoom.StartGate != null)
                nextRoom.StartGate.Open = true;
            nextRoom.OnActiveTriggerGate();
        }

        // With the current end gate at 119 now open, the scan moves to the next closed end gate,
        // for example 159.
        _battleAreaEnd = CloseEndGatePosX( );

        MonoBehaviourSingleton<CameraController>.Inst.SetFollowLimitPos( _battleAreaStart, _battleAreaEnd );
    }

    public float CloseStartGatePosX( )
    {
        // -2000 is the fallback when no closed start gate lies at or left of the centre.
        float width = -2000f;
        float center = CurrStageRoom.Rect.x + CurrStageRoom.Rect.width * 0.5f;

        // Scans every room, not only the current one, so a closed gate from any room can bound the
        // area; destroyed rooms drop out because their OnDestroy nulled their gates.
        for (int i = 0; i < StageRoomList.Count; ++i)
        {
            if (StageRoomList[ i ].StartGate == null ||
                StageRoomList[ i ].StartGate.Open)
            {
                continue;
            }

            if (StageRoomList[ i ].GetStartGatePosX( ) <= center)
            {
                if (width < StageRoomList[ i ].GetStartGatePosX( ))
                {
                    width = StageRoomList[ i ].GetStartGatePosX( );
                }
            }
        }

        return width;
    }

    public float CloseEndGatePosX( )
    {
        // Mirror of CloseStartGatePosX: the smallest closed end-gate X at or right of the centre,
        // or 2000 if there is none.
        float width = 2000f;
        float center = CurrStageRoom.Rect.x + CurrStageRoom.Rect.width * 0.5f;

        for (int i = 0; i < StageRoomList.Count; ++i)
        {
            if (StageRoomList[ i ].EndGate == null ||
                StageRoomList[ i ].EndGate.Open)
            {
                continue;
            }

            if (center <= StageRoomList[ i ].GetEndGatePosX( ))
            {
                if (StageRoomList[ i ].GetEndGatePosX( ) < width)
                {
                    width = StageRoomList[ i ].GetEndGatePosX( );
                }
            }
        }

        return width;
    }

    public StageRoom CurrStageRoom
    {
        get
        {
            // With no cached room, picks the first room whose X span contains 0. If none does, it
            // returns null and searches again on the next read.
            if (_currStageRoom == null)
            {
                if (StageRoomList == null ||
                    StageRoomList.Count <= 0)
                {
                    return null;
                }

                Vector3 pos = Vector3.zero;
                for (int i = 0; i < StageRoomList.Count; ++i)
                {
                    float minX = StageRoomList[ i ].Rect.x;
                    float maxX = StageRoomList[ i ].Rect.x + StageRoomList[ i ].Rect.width;

                    if (minX <= pos.x &&
                        pos.x <= maxX)
                    {
                        _currStageRoom = StageRoomList[ i ];
                        break;
                    }
                }
            }

            return _currStageRoom;
        }

        private set
        {
            _currStageRoom = value;
        }
    }

    public StageRoom GetPrevStageRoom( )
    {
        // Neighbours follow list order, so the list must be sorted by position along the stage;
        // index 0 has no previous room.
        int idx = StageRoomList.IndexOf( CurrStageRoom );
        if (idx == 0)
        {
            return null;
        }

        return StageRoomList[ idx - 1 ];
    }

    public StageRoom GetNextStageRoom( )
    {
        int idx = StageRoomList.IndexOf( CurrStageRoom );
        // The last room has no next room.
        if (idx == StageRoomList.Count - 1)
        {
            return null;
        }

        return StageRoomList[ idx + 1 ];
    }

    /// <summary>
    /// 현재 StageRoom 값
    /// </summary>
    public int GetCurStageRoomIndex( )
    {
        return StageRoomList.IndexOf( CurrStageRoom );
    }

    /// <summary>
    /// Cleared rooms destroyed by SetCurrRoom compare equal to null under Unity's == operator, so
    /// these loops skip null entries.
    /// </summary>
    public void AllDespawn( )
    {
        for (int i = 0; i < StageRoomList.Count; ++i)
        {
            if (StageRoomList[ i ] == null)
            {
                continue;
            }

            StageRoomList[ i ].AllDespawn( );
        }
    }

    public void CheckNextGroupSpawn()
    {
        // Acts only on the current room, unlike the GetAll counting methods, which sum over every
        // room.
        CurrStageRoom.CheckNextGroupSpawn();
    }

    public int GetStandbyMobCount()
    {
        if(CurrStageRoom == null)
        {
            return 0;
        }

        return CurrStageRoom.GetStandbyMobCount();
    }

    public int GetKeyMonsterCount()
    {
        if(CurrStageRoom == null)
        {
            return 0;
        }

        return CurrStageRoom.GetKeyMonsterCount();
    }

    public int GetStandbyBigBossCount()
    {
        if(CurrStageRoom == null)
        {
            return 0;
        }

        return CurrStageRoom.GetStandbyBigBossCount();
    }

    public int GetStandbyMiddleBossCount()
    {
        if(CurrStageRoom == null)
        {
            return 0;
        }

        return CurrStageRoom.GetStandbyMiddleBossCount();
    }

    /// <summary>
    /// Totals over all rooms still in the list; destroyed cleared rooms are skipped and no longer
    /// add to the total.
    /// </summary>
    public int GetAllStandbyMobCount()
    {
        int standbyMobCount = 0;
        for (int i = 0; i < StageRoomList.Count; ++i)
        {
            if (StageRoomList[ i ] == null)
            {
                continue;
            }

            standbyMobCount += StageRoomList[ i ].GetStandbyMobCount( );
        }
        return standbyMobCount;
    }

    public int GetAllKeyMonsterCount()
    {
        int KeyMonsterCount = 0;
        for (int i = 0; i < StageRoomList.Count; ++i)
        {
            if (StageRoomList[ i ] == null)
            {
                continue;
            }

            KeyMonsterCount += StageRoomList[ i ].GetKeyMonsterCount( );
        }
        return KeyMonsterCount;
    }

    public int GetAllStandbyBigBossCount()
    {
        int standbyBigBossCount = 0;
        for (int i = 0; i < StageRoomList.Count; ++i)
        {
            if (StageRoomList[ i ] == null)
            {
                continue;
            }

            standbyBigBossCount += StageRoomList[ i ].GetStandbyBigBossCount( );
        }
        return standbyBigBossCount;
    }

    public int GetAllStandbyMiddleBossCount()
    {
        int standbyMiddleBossCount = 0;
        for (int i = 0; i < StageRoomList.Count; ++i)
        {
            if (StageRoomList[ i ] == null)
            {
                continue;
            }

            standbyMiddleBossCount += StageRoomList[ i ].GetStandbyMiddleBossCount( );
        }
        return standbyMiddleBossCount;
    }

    /// <summary>
    /// 몬스터나 주인공 위치를 현재 방에 유지한다.
    /// </summary>
    /// <param name="pos"></param>
    public Vector3 CheckBattleArea( Vector3 pos, Vector3 halfSize )
    {
        // With no current room, the position passes through unchanged.
        if (CurrStageRoom == null)
        {
            return pos;
        }

        // X is clamped to the battle area shrunk by the object's half width. Example: with an area
        // of 81 to 119 and halfSize.x 1, x 70 becomes 82 and x 130 becomes 118. When the area is
        // narrower than the object, the end clamp wins because it is applied last.
        if (pos.x < _battleAreaStart + halfSize.x)
        {
            pos.x = _battleAreaStart + halfSize.x;
        }

        if (_battleAreaEnd - halfSize.x < pos.x)
        {
            pos.x = _battleAreaEnd - halfSize.x;
        }

        // Z is clamped to the current room's Rect depth, not to the gate limits.
        if (pos.z < CurrStageRoom.Rect.y + halfSize.z)
        {
            pos.z = CurrStageRoom.Rect.y + halfSize.z;
        }

        if (CurrStageRoom.Rect.y + CurrStageRoom.Rect.height - halfSize.z < pos.z)
        {
            pos.z = CurrStageRoom.Rect.y + CurrStageRoom.Rect.height - halfSize.z;
        }

        return pos;
    }

    public int GetCommonNPCLevel()
    {
        return _commonNPCLevel;
    }

    void OnDestroy()
    {
        // Drops references only; the rooms themselves are not destroyed here.
        if (_stageRoomList != null)
        {
            for (int i = 0; i < _stageRoomList.Count; ++i)
            {
                _stageRoomList[ i ] = null;
            }
        }
        _stageRoomList = null;
        if (_triggerZoneList != null)
        {
            for (int i = 0; i < _triggerZoneList.Count; ++i)
            {
                _triggerZoneList[ i ] = null;
            }
        }
        _triggerZoneList = null;
        if (_pcSpawnPointList != null)
        {
            for (int i = 0; i < _pcSpawnPointList.Count; ++i)
            {
                _pcSpawnPointList[ i ] = null;
            }
        }
        _pcSpawnPointList = null;
        if (_EnemyPCSpawnPointList != null)
        {
            for (int i = 0; i < _EnemyPCSpawnPointList.Count; ++i)
            {
                _EnemyPCSpawnPointList[ i ] = null;
            }
        }
        _EnemyPCSpawnPointList = null;
        _currStageRoom = null;
    }
}
