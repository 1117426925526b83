/*
 * Trap trigger that latches on its first OnTrigger call and, when _duration is positive, schedules
 * TrapOff after that many seconds. It draws its box collider as a black gizmo.
 */
using UnityEngine;

public class TriggerTrap : MonoBehaviour 
{
	
    [SerializeField] protected float _duration;

    private bool _isOnTrigger = false;
    BoxCollider _boxCollider;



    void Start()
	{
        _boxCollider = gameObject.GetComponent<BoxCollider>();
	}

    void OnTrigger(GameObject go)
    {
        if (_isOnTrigger)
        {
            return;
        }

        // There is no tag check, so any object reaching OnTrigger latches it, and nothing here
        // clears the flag again.
        _isOnTrigger = true;

        if (_duration > 0f)
        {
            Invoke("TrapOff", _duration);
        }
    }

    void TrapOff()
    {

    } 

    void OnDestroy()
    {
        _boxCollider = null;
    }

    void OnDrawGizmos()
    {
        // The collider is fetched in Start, so the gizmo appears only once the object has started.
        if (_boxCollider != null)
        {
            Gizmos.color = Color.black;
            Gizmos.DrawWireCube(_boxCollider.bounds.center, _boxCollider.bounds.size);
        }
    }
}
