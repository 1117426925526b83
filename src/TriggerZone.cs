/*
 * Zone trigger that asks StageMgr to move to the configured next scene and stage prefab when
 * OnTrigger is called, and draws its box collider as a cyan gizmo.
 */
using UnityEngine;

public class TriggerZone : MonoBehaviour
{
    [SerializeField] string _nextSceneName;
    [SerializeField] string _stagePrefabName;

    bool _isLoading = false;

    public string NextSceneName
    {
        get { return _nextSceneName; }
    }
    public string StagePrefabName
    {
        get { return _stagePrefabName; }
    }

    BoxCollider _boxCollider;
    void Awake()
    {
        _boxCollider = gameObject.GetComponent<BoxCollider>();
    }

    void OnTrigger(GameObject go)
    {
        if (_isLoading)
        {
            return;
        }

        // Any object reaching OnTrigger counts, with no tag check. StageMgr's result becomes the
        // loading flag: true blocks every later call, false lets the next OnTrigger try again.
        _isLoading = ImmortalMonoBehaviourSingleton<StageMgr>.Inst.OnEnterZoneTrigger(_nextSceneName, _stagePrefabName);
    }
    
    void OnDestroy()
    {
        _boxCollider = null;
    }

    void OnDrawGizmos()
    {
        if (_boxCollider != null)
        {
            Gizmos.color = Color.cyan;
            Gizmos.DrawWireCube(_boxCollider.bounds.center, _boxCollider.bounds.size);
        }
    }
}
