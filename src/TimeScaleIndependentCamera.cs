/*
 * Jumps the object forward along its facing and sets its roll, then after a delay eases it back to
 * the original local pose over a duration using real-time DeltaTime. Play captures the pose and
 * applies the offset at once; Update waits out startTime, interpolates, and calls the completion
 * handler when finished.
 */
using UnityEngine;

public class TimeScaleIndependentCamera : TimeScaleIndependentUpdate
{
    private bool _active;
    private Vector3 _oldPosition;
    private Quaternion _oldRotation;
    private Vector3 _targetPosition;
    private Quaternion _targetRotation;
    private float _startTime;
    private float _duration;
    private float _elapsedTime;
    private System.Action _completionHandler;

    public void Play(float deep, float rot, float startTime, float duration, System.Action completionHandler = null)
    {
        _active = true;
        _oldPosition = transform.localPosition;
        _oldRotation = transform.localRotation;

        _targetPosition = transform.localPosition + transform.forward * deep;
        transform.localPosition = _targetPosition;

        Vector3 targetEuler = transform.localRotation.eulerAngles;
        // Keeps the current pitch and yaw and replaces the roll with rot degrees.
        _targetRotation = Quaternion.Euler(targetEuler.x, targetEuler.y, rot);
        transform.localRotation = _targetRotation;

        _completionHandler = completionHandler;
        _startTime = startTime;
        _duration = duration;
        _elapsedTime = 0;
    }

    protected override void Update()
    {
        base.Update();

        if (_active == false)
            return;

        // The countdown runs while startTime is at least 0, so a start time of 0 still waits one
        // frame.
        if (_startTime >= 0)
        {
            _startTime -= DeltaTime;
            return;
        }

        // With a duration of 0 or less the object stays at the offset pose and the handler runs on
        // the first frame after the delay.
        if (0 < _duration && _elapsedTime <= _duration)
        {
            _elapsedTime += DeltaTime;
            transform.localPosition = Vector3.Lerp(_targetPosition, _oldPosition, _elapsedTime / _duration);
            transform.localRotation = Quaternion.Lerp(_targetRotation, _oldRotation, _elapsedTime / _duration);
        }
        else
        {
            if (_completionHandler != null)
            {
                _completionHandler();
            }
            
            _active = false;
        }
    }
}
