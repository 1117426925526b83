using System.Collections;
using UnityEngine;

/// <summary>
/// Short camera shots on a target (spawns, skills, stage actions). Each shot index has its own
/// length and offset; the shot runs in real time, since cinematics change the time scale, and
/// reports its end through the callback given to Show.
/// </summary>
public class CinematicCamera : MonoBehaviour
{
	[SerializeField] private float[] _shotDurations = new float[] { 1.5f };
	[SerializeField] private Vector3 _shotOffset = new Vector3(0.0f, 2.0f, -4.0f);

	private bool _isPlaying = false;
	private Coroutine _shot = null;

	public bool IsPlaying
	{
		get { return _isPlaying; }
	}

	/// <summary>
	/// active true starts shot cinematicIndex on the target and returns its length; active false
	/// ends the current shot without calling its callback and returns 0.
	/// </summary>
	public float Show(bool active, int cinematicIndex = -1, System.Action onFinished = null, Transform target = null, bool showUI = true, bool showScene = false)
	{
		if (_shot != null)
		{
			StopCoroutine(_shot);
			_shot = null;
		}

		if (active == false || cinematicIndex < 0)
		{
			_isPlaying = false;
			return 0.0f;
		}

		float duration = _shotDurations[Mathf.Min(cinematicIndex, _shotDurations.Length - 1)];
		if (target != null)
		{
			transform.position = target.position + _shotOffset;
			transform.LookAt(target);
		}

		_isPlaying = true;
		_shot = StartCoroutine(processShot(duration, onFinished));
		return duration;
	}

	private IEnumerator processShot(float duration, System.Action onFinished)
	{
		float startTime = Time.realtimeSinceStartup;
		while (Time.realtimeSinceStartup - startTime < duration)
		{
			yield return null;
		}

		_isPlaying = false;
		_shot = null;
		if (onFinished != null)
		{
			onFinished();
		}
	}
}
