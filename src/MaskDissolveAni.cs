/*
 * After waiting LifeTime seconds, lowers _DissolvePower on the renderer's material from 0.65 at
 * Speed units per second, stopping once it reaches 0.2 or below.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(Renderer))]
public class MaskDissolveAni : MonoBehaviour
{
    Renderer _renderer;
    /// <summary>
    /// Looks up the Renderer on first use and caches it.
    /// </summary>
    Renderer Renderer 
    {
        get
        {
            if(_renderer == null)
            {
                _renderer = GetComponent<Renderer>();
            }
            return _renderer;
        }
    }
    public float LifeTime = 2.0f;
    public float Speed = 1.0f;

    // Use this for initialization
    void Start()
    {
        StartCoroutine(animRoutine());
    }

    IEnumerator animRoutine()
    {
        yield return new WaitForSeconds(LifeTime);

        float _DissolvePower = 0.65f;
        bool finished = false;

        while (finished == false)
        {
            _DissolvePower -= Time.deltaTime * Speed;
            Renderer.material.SetFloat("_DissolvePower", _DissolvePower);
            // With Speed 1, the drop of 0.45 takes about 0.45 seconds. The last value written can
            // fall slightly below 0.2.
            if (_DissolvePower <= 0.2f)
            {
                finished = true;
            }
            yield return null;
        }
    }
}
