using UnityEngine;

/// <summary>
/// An effect prefab spawned after DelayTime seconds, at the character or at its ApplyEffectDummy,
/// optionally scaled with the character and attached to it; DestroyAfterTime 0 keeps the prefab's own life.
/// </summary>
[System.Serializable]
public class ParticleStuff
{
	public GameObject ParticleObj;
	public float DelayTime = 0.0f;
	public EFFECTDUMMY ApplyEffectDummy = EFFECTDUMMY.None;
	public bool ApplyEffectScale = false;
	public float DestroyAfterTime = 0.0f;
	public bool Attached = false;
}
