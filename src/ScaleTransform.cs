/*
 * Animates this object's local scale along an AnimationCurve, from a starting scale towards a
 * target, played once, once there and back, looping, or looping there and back. Awake disables the
 * component and records the starting scale. OnRun re-enables it and resets per-run state, after
 * which Update advances elapsed time each frame and passes the curve's rate to UpdateScale.
 * UpdateScale returns false once the rate reaches 1, and every play mode treats that as the end of
 * a leg. An optional end time counts down in Update and tells the looping modes to stop at their
 * next leg end.
 */
using UnityEngine;

public class ScaleTransform : MonoBehaviour
{
    private enum PLAY_TYPE
    {
        Once,
        OncePingPong,
        Loop,
        LoopPingPong,
    }

    [SerializeField]
    private PLAY_TYPE _playType = PLAY_TYPE.Once;

    [SerializeField]
    private float _Duration = 1.0f;

    /// <summary>
    /// Seconds between end requests for Loop and LoopPingPong; 0 turns the countdown off, and the
    /// once modes never check the request.
    /// </summary>
    [SerializeField]
    private float _endTime = 0;

    [SerializeField]
    private AnimationCurve _animationCurve;

    [SerializeField]
    private bool _IsRelative = true;

    /// <summary>
    /// With _IsRelative this is an offset added to the start scale, otherwise the absolute scale to
    /// reach.
    /// </summary>
    [SerializeField]
    private Vector3 _saveTargetScale = Vector3.one;

    private float _elapsedTime = 0.0f;
    private float _tempEndTime = 0;

    private Vector3 _saveOriginScale = Vector3.one;
    private Vector3 _originScale = Vector3.one;
    private Vector3 _targetScale = Vector3.one;

    private bool _ping = true;
    private bool _reverveEnd = false;

    void Awake ()
    {
        enabled = false;
        // Recorded only here, so every OnRun starts from the scale this object had at Awake, not
        // from where a previous run left it.
        _saveOriginScale = transform.localScale;
    }

    public void OnRun()
    {
        enabled = true;

        _ping = true;
        _tempEndTime = _endTime;

        _originScale = _saveOriginScale;
        _targetScale = _saveTargetScale;

        _reverveEnd = false;

        Reset();

        if( 0 >= _Duration )
        {
            UpdateScale( 1 );
        }
    }

    private void Reset()
    {
        _elapsedTime = 0;
    }

    private void OnEnd()
    {
        enabled = false;
    }

    private void SwapScaleOriginTarget()
    {
        if( _IsRelative )
        {
            // In relative mode the leg's end becomes the new start and the offset flips; e.g.
            // start 1 with offset 0.5 becomes start 1.5 with offset -0.5, heading back to 1.
            _originScale = _originScale + _targetScale;
            _targetScale = -_targetScale;
            return;
        }

        Vector3 tempScale = _originScale;
        _originScale = _targetScale;
        _targetScale = tempScale;
    }

    void Update ()
    {
        UpdateEndTime();

        _elapsedTime += Time.deltaTime;

        // Progress is not clamped; e.g. Duration 2 and elapsed 0.5 give 0.25, and a leg ends only
        // when the curve's value reaches 1.
        float progress = _elapsedTime / _Duration;
        float rate = _animationCurve.Evaluate( progress );

        switch( _playType )
        {
            case PLAY_TYPE.Once:
                {
                    if( false == UpdateScale( rate ) )
                        OnEnd();
                }
                break;

            // After the first leg the ends are swapped and timing restarts, so the second leg
            // plays back; its end disables the component.
            case PLAY_TYPE.OncePingPong:
                {
                    if( _ping )
                    {
                        if( false == UpdateScale( rate ) )
                        {
                            SwapScaleOriginTarget();
                            _ping = false;
                            Reset();
                        }
                    }
                    else
                    {
                        if( false == UpdateScale( rate ) )
                            OnEnd();
                    }
                }
                break;

            case PLAY_TYPE.Loop:
                {
                    if( false == UpdateScale( rate ) )
                    {
                        Reset();
                        // Each loop snaps back to the start scale and restarts timing; once the
                        // end time has been flagged, the run stops here.
                        transform.localScale = _originScale;

                        if( _reverveEnd )
                        {
                            OnEnd();
                        }
                    }
                }
                break;

            case PLAY_TYPE.LoopPingPong:
                {
                    if( _ping )
                    {
                        if( false == UpdateScale( rate ) )
                        {
                            SwapScaleOriginTarget();
                            _ping = false;
                            Reset();
                        }
                    }
                    else
                    {
                        if( false == UpdateScale( rate ) )
                        {
                            // _ping stays false after the first leg, so from then on every leg end
                            // lands here and reverses direction again.
                            SwapScaleOriginTarget();
                            Reset();

                            if( _reverveEnd )
                            {
                                OnEnd();
                            }
                        }
                    }
                }
                break;
        }
    }

    private bool UpdateScale( float rate )
    {
        if( 1 <= rate )
        {
            rate = 1;
            return false;
        }

        Vector3 resultScale = Vector3.one;
        if( _IsRelative )
        {
            resultScale = _originScale + ( _targetScale * rate );
        }
        else
        {
            Vector3 distance = _targetScale - _originScale;
            resultScale = _originScale + ( distance * rate );
        }
        transform.localScale = resultScale;
        return true;
    }

    private void UpdateEndTime()
    {
        // Once flagged, _reverveEnd stays true until the next OnRun, even though the countdown
        // reloads.
        if( 0 == _endTime )
            return;

        _tempEndTime -= Time.deltaTime;
        if( _tempEndTime <= 0 )
        {
            _tempEndTime = _endTime;

            _reverveEnd = true;
        }
    }
}
