using UnityEngine;

/// <summary>
/// Runs a 0..1 curve over a given time: Run starts it, UpdateAniCurve advances it each frame and
/// returns false once the time is over, GetEvaluate is the curve's value at the current point.
/// </summary>
[System.Serializable]
public class NSAnimationCurve
{
	public AnimationCurve Curve = new AnimationCurve(new Keyframe[] { new Keyframe(0.0f, 0.0f), new Keyframe(1.0f, 1.0f) });

	private float _duration = 0.0f;
	private float _elapsedTime = 0.0f;
	private bool _isRunning = false;

	public void Run(float duration)
	{
		_duration = duration;
		_elapsedTime = 0.0f;
		_isRunning = true;
	}

	public bool UpdateAniCurve()
	{
		if (_isRunning == false)
		{
			return false;
		}

		_elapsedTime += Time.deltaTime;
		if (_elapsedTime >= _duration)
		{
			_isRunning = false;
			return false;
		}
		return true;
	}

	/// <summary>
	/// The curve at elapsed time over duration, e.g. 0.5 s of 2 s reads the curve at 0.25.
	/// </summary>
	public float GetEvaluate()
	{
		float rate = _duration > 0.0f ? Mathf.Clamp(_elapsedTime / _duration, 0.0f, 1.0f) : 1.0f;
		return Curve.Evaluate(rate);
	}
}
