/*
 * A one-shot trigger volume that closes a set of walls for its room. Its BoxCollider starts
 * disabled until StageRoom arms it through ActiveTrigger. OnTrigger then parents each listed wall
 * under the gate, has the room close it, and disables the collider again.
 */
using System.Collections.Generic;
using UnityEngine;

public class TriggerGate : MonoBehaviour
{
    private StageRoom _parentStageRoom = null;
	[SerializeField]
	List<EnvObjectWall> _envObjectList = new List<EnvObjectWall>();
    private BoxCollider _box;
	public List<EnvObjectWall> EnvObjectList { get { return _envObjectList; } set { _envObjectList = value; } }
    bool _isUseTrigger = false;
    BoxCollider Box
    {
        get
        {
            // The first read of Box, including from OnDrawGizmos, turns the collider off, so it
            // stays inactive until ActiveTrigger.
            if (_box == null)
            {
                _box = gameObject.GetComponent<BoxCollider>();
                _box.enabled = false;
            }
            return _box;
        }
    }

    public void Init( StageRoom stageRoom )
    {
        _parentStageRoom = stageRoom;
    }

    public void ActiveTrigger( bool isActive )
    {
        // Only the first call counts; after it, this gate is never re-armed.
        if (_isUseTrigger)
        {
            return;
        }

        _isUseTrigger = true;

        Box.enabled = true;
    }

    void OnTrigger( GameObject go )
    {
        for (int i = 0; i < _envObjectList.Count; ++i)
        {
            if (_envObjectList[ i ] == null)
            {
                continue;
            }

            // From here on, each wall moves with this gate's transform.
            _envObjectList[ i ].transform.parent = transform;

            if (_parentStageRoom != null)
            {
                _parentStageRoom.OnGateClose( _envObjectList[ i ] );
            }
        }

        // Disabling the collider after one pass makes the gate fire only once.
        Box.enabled = false;
    }

    void OnDestroy()
    {
        if (_envObjectList != null)
        {
            for (int i = 0; i < _envObjectList.Count; ++i)
            {
                _envObjectList[ i ] = null;
            }
        }
        _envObjectList = null;
        _parentStageRoom = null;
        _box = null;
    }

    void OnDrawGizmos()
    {
        if(Box != null)
        {
            Gizmos.color = Color.blue;
            Gizmos.DrawWireCube(Box.bounds.center, Box.bounds.size);
        }
    }
}
