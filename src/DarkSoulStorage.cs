/*
 * Builds the body that carries the dark souls and keeps one soul object attached to each of its
 * slots. Start instantiates the body under this object, takes every descendant transform whose
 * name contains soul_dummy as a slot, and calls Refill to load one soul per slot. GetSoul hands a
 * soul out by detaching it from its slot, and Refill replaces the whole set.
 */
using System.Collections.Generic;
using UnityEngine;
 
public class DarkSoulStorage : MonoBehaviour
{
    [SerializeField]
    private GameObject _mainAnimBody;
    [SerializeField]
    private GameObject _soulObj;

    private GameObject _instMainAnimBody;

    private List<Transform> _slots = new List<Transform>();
    private List<GameObject> _instSoulObjs = new List<GameObject>();

    public int GetSoulCount()
    {
        return _instSoulObjs.Count;
    }

	// Use this for initialization
	void Start()
    {
        _instMainAnimBody = MonoBehaviourSingleton<ResourceMgr>.Inst.LoadGameObject(_mainAnimBody,
                                                                                    true);
        _instMainAnimBody.transform.parent = transform;
        _instMainAnimBody.transform.localPosition = Vector3.zero;
        _instMainAnimBody.transform.localScale =  Vector3.one;
        _instMainAnimBody.transform.localRotation = Quaternion.identity;

        _slots.Clear();
        // The true argument includes inactive children; the body's own transform is returned too
        // and becomes a slot if its name matches.
        Transform[] ts = _instMainAnimBody.GetComponentsInChildren<Transform>(true);

        for (int i = 0; i < ts.Length; ++i)
        {
            if (ts[i].gameObject.name.Contains("soul_dummy"))
            {
                _slots.Add(ts[i]);
            }
        }

        Refill();
    }

    public void Refill()
    {
        // Clear only drops the references; souls handed out earlier by GetSoul are not recycled
        // here.
        _instSoulObjs.Clear();
        
        for (int i = 0; i < _slots.Count; ++i)
        {
            GameObject inst = MonoBehaviourSingleton<ResourceMgr>.Inst.LoadGameObject(_soulObj,
                                                                                      true);
            inst.transform.parent = _slots[i];
            inst.transform.localPosition = Vector3.zero;
            inst.transform.localScale = Vector3.one;
            inst.transform.localRotation = Quaternion.identity;
            inst.name = Text.Str("DarkSoul", i);

            _instSoulObjs.Add(inst);
        }
    }

    public GameObject GetSoul(int index)
    {
        if (_instSoulObjs.Count <= 0) return null;

        // The soul stays in the list, so GetSoulCount does not drop; the index must stay below
        // that count.
        GameObject goSoul = _instSoulObjs[index];

        goSoul.transform.parent = null;

        return goSoul;
    }
}
