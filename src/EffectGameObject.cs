/*
 * Runs a pooled particle effect from start to end. Start collects the child legacy emitters that
 * have animators and every child Shuriken system, and Init restarts them and subscribes Cancel to
 * the owner and skill cancel events. The effect ends either through the auto-destroy timer or
 * through Cancel. A normal end stops emission, waits until the legacy emitters are empty and the
 * longest remaining Shuriken lifetime has passed, then recycles the object, shows the hidden mesh
 * objects again and unsubscribes Cancel. While no end is in progress, Update turns off
 * auto-destructing legacy emitters that have run empty.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class EffectGameObject : MonoBehaviour
{
    /// <summary>
    /// Seconds that autoDestroy waits before the fade-out starts. A positive customDuration passed
    /// to StartCountAutoDestroy replaces this value, and the new value stays for later reuses of
    /// the object.
    /// </summary>
    public float _DestroyAfterTime = 0f;

    /// <summary>
    /// Objects hidden while the fade-out runs and shown again after Recycle, so a reused effect
    /// starts with them visible.
    /// </summary>
    public GameObject[] _meshRenderers = null;

    /// <summary>
    /// Emitters and systems listed here are switched off at once when the effect ends. The others
    /// only stop emitting and are left to fade.
    /// </summary>
    public List<ParticleEmitter> _ForceDestroyParticleEmitters = null;
    public List<ParticleSystem> _ForceDestroyParticleSystems = null;

    // 동적으로 가져오기 귀찮아서 박을 수도 있고 파티클 길이 늘어나도 영향 안 끼치려고 이럼. 동적으로 가져와도 됨.
    public bool _CancelWaitParticleAnim = false;

    /// <summary>
    /// Holds one entry for each child legacy emitter that has a ParticleAnimator, filled once in
    /// Start. Emitters without an animator are never restarted or tracked.
    /// </summary>
    private List<DestructLegacyParticleData> _legacyParticleList = new List<DestructLegacyParticleData>();

    /// <summary>
    /// Stays null until Start runs, which is why Init and both end paths check it first.
    /// </summary>
    private ParticleSystem[] _shurikenParticleList = null;
    /// <summary>
    /// Set from the start of processDestructParticle until Recycle. While it is true, Update leaves
    /// the legacy emitters alone so the fade-out loop alone decides when they turn off.
    /// </summary>
    private bool _isDestructing = false;
    private CommonChar _owner = null;
    private SkillComp _skill = null;

    /// <summary>
    /// Keeps the animator's original autodestruct flag, because Start clears that flag on the
    /// animator itself.
    /// </summary>
    private class DestructLegacyParticleData
    {
        public ParticleEmitter Emitter;
        public bool IsAuto;
        public DestructLegacyParticleData(ParticleEmitter emitter, bool isAuto)
        {
            Emitter = emitter;
            IsAuto = isAuto;
        }

        /// <summary>
        /// Reactivates the emitter, drops leftover particles and emits a fresh burst, undoing the
        /// deactivation from the previous end.
        /// </summary>
        public void Init()
        {
            Emitter.gameObject.SetActive( true );
            Emitter.ClearParticles();
            Emitter.emit = true;
            Emitter.Emit();
        }
    }

    private void Start()
    {
        try
        {
            _isDestructing = false;
            
            // A legacy animator with autodestruct destroys its GameObject once its particles are
            // gone. Start records the flag and clears it, so the object survives for Recycle while
            // Update copies the behaviour by deactivating the emitter instead.
            ParticleEmitter[] emitters = gameObject.GetComponentsInChildren<ParticleEmitter>();
            for ( int ii = 0; ii < emitters.Length ; ++ii )
            {
                ParticleAnimator anim = emitters[ii].gameObject.GetComponent<ParticleAnimator>();
                if ( anim != null )
                {
                    _legacyParticleList.Add( new DestructLegacyParticleData( emitters[ii], anim.autodestruct ) );
                    anim.autodestruct = false;       
                }
            }

            _shurikenParticleList = gameObject.GetComponentsInChildren<ParticleSystem>();
        }
        catch(Exception e)
        {
            // Exceptions are logged and swallowed, so the lists can be left only partly filled.
            CrashReportToolWrapper.LogHandledException( e );
        }
    }

    // Update
    // legacy emitter가, 모두 파티클이 꺼져 있으면 GameObject 자체도 off 되서.
    // Coroutine을 bg로 돌릴 수 가 없어서.
    // 그리고 기존 처럼 일일히 destroy 동작을 걸려, 코루틴을 사용해도, 
    // schuriken의 경우 파티클이 발동하기전에 꺼지진않는다.
    // 이점을 이용해서 off 돌림.
    private void Update()
    {
        // Only emitters whose animator originally had autodestruct, and that are still active, are
        // checked. An emitter with no particles left is stopped and deactivated, and Init
        // reactivates it on the next use.
        if (_isDestructing == false)
        {
            if ( _legacyParticleList != null )
            {
                for ( int ii = 0; ii < _legacyParticleList.Count; ++ii )
                {
                    if (_legacyParticleList[ii].IsAuto == true &&
                        _legacyParticleList[ii].Emitter != null &&
                        _legacyParticleList[ii].Emitter.gameObject.activeSelf == true)
                    {
                        if (_legacyParticleList[ii].Emitter.particleCount <= 0)
                        {
                            _legacyParticleList[ii].Emitter.emit = false;
                            _legacyParticleList[ii].Emitter.gameObject.SetActive( false );
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Stops the timer and any running fade-out when the object is deactivated, so a pending
    /// coroutine cannot recycle it later.
    /// </summary>
    private void OnDisable()
    {
        StopAllCoroutines();
    }

    // Init
    public void Init(CommonChar owner = null, SkillComp skillComp = null)
    {
        // If Init runs before Start has filled the lists, it restarts nothing. Cancel stays
        // subscribed until processDestructParticle or destructParticleForced removes it.
        try
        {
            _owner = owner;
            if ( _owner != null )
            {
                _owner.CancelEffectEvent += Cancel;
            }

            _skill = skillComp;
            if ( _skill != null )
            {
                _skill.CancelEffectEvent += Cancel;
            }

            // Restarts every tracked emitter and system from empty, so a recycled effect plays
            // from the beginning.
            for ( int ii = 0; ii < _legacyParticleList.Count; ++ii )
            {
                _legacyParticleList[ii].Init();
            }

            if ( _shurikenParticleList != null )
            {
                for ( int ii = 0; ii < _shurikenParticleList.Length; ++ii )
                {
                    _shurikenParticleList[ii].gameObject.SetActive( true );
                    _shurikenParticleList[ii].Clear();
                    _shurikenParticleList[ii].enableEmission = true;
                    _shurikenParticleList[ii].Play();
                }
            }

        }
        catch(Exception e)
        {
            CrashReportToolWrapper.LogHandledException( e );
        }
    }

    // 매번 바꾸기 귀찮으니까 돌아가게 해주자.
    public void CheckRotation()
    {
        // Only an unparented effect is turned, by 180 degrees about the up axis, and only when the
        // owner's IsRight is false. Rotate is relative, so a second call on the same instance
        // turns it back.
        if ( transform.parent == null )
        {
            if ( _owner != null &&
                 _owner.IsRight == false )
            {
                transform.Rotate( Vector3.up, 180f );
            }
        }
    }

    public void StartCountAutoDestroy( float customDuration = 0f )
    {
        // A customDuration of 0 or less keeps the current _DestroyAfterTime. For example,
        // StartCountAutoDestroy(2.5f) sets 2.5 seconds, and a later call with 0 also waits 2.5
        // seconds.
        if( customDuration > 0f )
        {
            _DestroyAfterTime = customDuration;
        }
		StartCoroutine( autoDestroy() );
    }

    private IEnumerator autoDestroy()
    {
        // When the wait ends, the effect takes the normal fade-out path, not the forced one.
        yield return new WaitForSeconds( _DestroyAfterTime );
            
        DestructParticle();
    }

    public void Cancel()
    {
        // Unity's overloaded == makes this == null true once the component is destroyed, and a
        // destroyed component can still receive the event if it was never unsubscribed.
        if ( this == null || this.gameObject == null )
        {
            return;
        }

        // An inactive object cannot start coroutines, so an effect that has already ended is
        // ignored.
        if ( this.gameObject.activeInHierarchy == false )
        {
            return;
        }
        
        // With _CancelWaitParticleAnim set, the effect fades out as it would after the timer.
        // Otherwise it is recycled within this call.
        if (_CancelWaitParticleAnim == true)
        {
            //강제로 빨리 꺼짐
            DestructParticle();
        }
        else
        {
            //강제로 무조건 꺼짐
            destructParticleForced();
        }
    }

    /// <summary>
    /// Stops emitters and systems the same way processDestructParticle does, but it does not wait
    /// and does not hide the mesh objects. It then recycles at once, shows the meshes and
    /// unsubscribes Cancel.
    /// </summary>
    private void destructParticleForced()
    {
        try
        {
            // set emitter
            for ( int ii = 0; ii < _legacyParticleList.Count; ++ii )
            {
                if ( _legacyParticleList[ii].Emitter != null )
                {
                        _legacyParticleList[ii].Emitter.emit = false;
                        
                    if ( _ForceDestroyParticleEmitters != null &&
                         _ForceDestroyParticleEmitters.Contains( _legacyParticleList[ii].Emitter ) == true )
                    {
                        _legacyParticleList[ii].Emitter.gameObject.SetActive( false );
                    }
                }
            }

            // set shurikens
            if ( _shurikenParticleList != null )
            {
                for ( int ii = 0; ii < _shurikenParticleList.Length; ++ii )
                {
                    if ( _shurikenParticleList[ii] == null )
                        continue;
                    _shurikenParticleList[ii].enableEmission = false;
                    if ( _ForceDestroyParticleSystems != null &&
                         _ForceDestroyParticleSystems.Contains( _shurikenParticleList[ii] ) == true )
                    {
                        _shurikenParticleList[ii].gameObject.SetActive( false );
                    }
                }
            }


            this.gameObject.Recycle();
            _isDestructing = false;

            if(_meshRenderers != null)
            {
                for(int i = 0; i < _meshRenderers.Length; i++)
                {
                    if(_meshRenderers[i] != null)
                    {
                        _meshRenderers[i].SetActive(true);
                    }
                }
            }

            if( _owner!= null)
            {
                _owner.CancelEffectEvent -= Cancel;
            }
            if( _skill!= null)
            {
                _skill.CancelEffectEvent -= Cancel;
            }
        }
        catch(Exception e)
        {
            CrashReportToolWrapper.LogHandledException( e );
        }
    }

    public void DestructParticle()
    {
        try
        {
            // Does nothing while the object is inactive, because a coroutine cannot start there.
            if ( this.gameObject.activeInHierarchy == false )
                return;
            StartCoroutine( processDestructParticle() );
        }
        catch(Exception e)
        {
            CrashReportToolWrapper.LogHandledException( e );
        }
    }

    private IEnumerator processDestructParticle()
    {
        float time = 0.0f;

        _isDestructing = true;
        
        // The mesh objects are hidden first, so only the particles stay visible during the
        // fade-out.
        if(_meshRenderers != null)
        {
            for(int i = 0; i < _meshRenderers.Length; i++)
            {
                if(_meshRenderers[i] != null)
                {
                    _meshRenderers[i].SetActive(false);
                }
            }
        }

        // set emitter
        for ( int ii = 0; ii < _legacyParticleList.Count; ++ii )
        {
            if ( _legacyParticleList[ii] == null )
                continue;
            if(_legacyParticleList != null && _legacyParticleList[ii] != null)
            {
                if ( _legacyParticleList[ii].Emitter != null )
                {
                         _legacyParticleList[ii].Emitter.emit = false;
          
                    if( _ForceDestroyParticleEmitters != null && 
                        _ForceDestroyParticleEmitters.Contains( _legacyParticleList[ii].Emitter ) == true )
                    {
                        _legacyParticleList[ii].Emitter.gameObject.SetActive( false );
                    }
                }
            }
        }

        // set shurikens
        time = 0.0f;
        if ( _shurikenParticleList != null )
        {
            for ( int ii = 0; ii < _shurikenParticleList.Length; ++ii )
            {
                if ( _shurikenParticleList[ii] == null )
                    continue;
                _shurikenParticleList[ii].enableEmission = false;

                if( _ForceDestroyParticleSystems != null &&
                    _ForceDestroyParticleSystems.Contains( _shurikenParticleList[ii] ) == true )
                {
                    _shurikenParticleList[ii].gameObject.SetActive( false );
                }
                else
                {
                    // Loop가 꺼질 경우 문제가 생길 우려가 있는지 파악해 봐야한다.
                    if ( _shurikenParticleList[ii].isStopped == false )
                    {
                        time = Mathf.Max( _shurikenParticleList[ii].startLifetime, time );
                    }
                }
            }
        }

        // Runs once per frame. Each active legacy emitter with no particles is deactivated, and
        // the loop ends when none are left active. time drops by each frame's delta, so frames
        // spent here count toward the Shuriken wait.
        while ( true )
        {
            time -= Time.deltaTime;

            bool isFinishDestruct = true;
            for ( int ii = 0; ii < _legacyParticleList.Count; ++ii )
            {
                if ( _legacyParticleList[ii].Emitter != null && _legacyParticleList[ii].Emitter.gameObject.activeSelf == true )
                {
                     //0보다 큰건 안 꺼진 상태로 나옴.
                    if ( _legacyParticleList[ii].Emitter.particleCount <= 0 )
                    {
                        _legacyParticleList[ii].Emitter.gameObject.SetActive( false );
                    }

                    if ( _legacyParticleList[ii].Emitter.gameObject.activeSelf == true )
                    {
                        isFinishDestruct = false;
                    }
                }
            }

            if ( isFinishDestruct == true )
            {
                break;
            }
            else
            {
                yield return new WaitForEndOfFrame();
            }
        }

        // Only the Shuriken lifetime that is left is waited out. For example, time 1.5 with 0.4
        // seconds spent in the loop waits 1.1 more seconds. If the legacy emitters took longer,
        // there is no extra wait.
        if ( time > 0 )
        {
            yield return new WaitForSeconds( time ); // 뽀샤시
        }

        this.gameObject.Recycle();
        _isDestructing = false;
        
        if(_meshRenderers != null)
        {
            for(int i = 0; i < _meshRenderers.Length; i++)
            {
                if(_meshRenderers[i] != null)
                {
                    _meshRenderers[i].SetActive(true);
                }
            }
        }

        // Unsubscribing here means a later cancel from the owner or skill does not reach this
        // instance while it sits in the pool.
        if( _owner!= null)
        {
            _owner.CancelEffectEvent -= Cancel;
        }
        if( _skill!= null)
        {
            _skill.CancelEffectEvent -= Cancel;
        }
    }
}
