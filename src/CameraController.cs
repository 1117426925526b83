using UnityEngine;

/// <summary>
/// Stage camera rig. It follows the player at a fixed offset, kept between the battle-area limits
/// on x and at most FollowLimitHeight above the ground; it shakes, zooms (through a real-time
/// child camera), plays stage camera animations and owns the cinematic camera.
/// </summary>
public class CameraController : MonoBehaviourSingleton<CameraController>
{
	[SerializeField] private Vector3 _followOffset = new Vector3(0.0f, 6.0f, -9.0f);
	[SerializeField] private float _followSmoothTime = 0.1f;

	// Highest target height the camera still follows; skills set 0 while the owner jumps.
	public float FollowLimitHeight = 1.0f;

	// Layer that the cinematic camera renders; characters and effects are moved onto it.
	public int CinematicCameraLayer = 12;

	private Transform _target = null;
	private Vector3 _lookPos = Vector3.zero;
	private Vector3 _velocity = Vector3.zero;
	private bool _isStageEnd = false;

	private float _limitStartX = -2000.0f;
	private float _limitEndX = 2000.0f;

	private CameraShakeInfo _shakeInfo = null;
	private float _shakeTime = 0.0f;
	private float _shakeAmount = 0.0f;

	private TimeScaleIndependentCamera _zoomCamera = null;
	private CinematicCamera _cinematicCamera = null;
	private Animation _animation = null;

	public CinematicCamera CinematicCamera
	{
		get
		{
			if (_cinematicCamera == null)
			{
				_cinematicCamera = GetComponentInChildren<CinematicCamera>();
				if (_cinematicCamera == null)
				{
					GameObject go = new GameObject("CinematicCamera");
					go.transform.parent = transform;
					_cinematicCamera = go.AddComponent<CinematicCamera>();
				}
			}
			return _cinematicCamera;
		}
	}

	public override void InitInAwake()
	{
		if (isInited)
		{
			return;
		}

		_zoomCamera = GetComponentInChildren<TimeScaleIndependentCamera>();
		if (_zoomCamera == null)
		{
			GameObject go = new GameObject("ZoomCamera");
			go.transform.parent = transform;
			go.transform.localPosition = Vector3.zero;
			go.transform.localRotation = Quaternion.identity;
			_zoomCamera = go.AddComponent<TimeScaleIndependentCamera>();
		}

		_animation = GetComponent<Animation>();
		if (_animation == null)
		{
			_animation = gameObject.AddComponent<Animation>();
		}

		isInited = true;
	}

	/// <summary>
	/// Starts following the target and places the camera behind it at once.
	/// </summary>
	public void Initialize(Transform target)
	{
		_target = target;
		_isStageEnd = false;
		_shakeTime = 0.0f;
		_velocity = Vector3.zero;

		if (_target != null)
		{
			_lookPos = getFollowPos(_target.position);
			transform.position = _lookPos + _followOffset;
			transform.LookAt(_lookPos);
		}
	}

	/// <summary>
	/// Battle-area limits on x; the followed point never leaves them.
	/// </summary>
	public void SetFollowLimitPos(float start, float end)
	{
		_limitStartX = Mathf.Min(start, end);
		_limitEndX = Mathf.Max(start, end);
	}

	/// <summary>
	/// Stops following and frames the given position for the end of the stage.
	/// </summary>
	public void StageEndCameraPos(Vector3 pos)
	{
		_isStageEnd = true;
		_lookPos = pos;
	}

	/// <summary>
	/// Shakes for info.Length seconds, starting at info.Amount and shrinking by info.DecreaseFactor
	/// per second. Infos that are off do nothing.
	/// </summary>
	public void OnShake(CameraShakeInfo info)
	{
		if (info == null || info.Use == false)
		{
			return;
		}

		_shakeInfo = info;
		_shakeTime = info.Length;
		_shakeAmount = info.Amount;
	}

	public void PlayZoomEffectCamera(float dist, float rot, float startTime, float duration)
	{
		if (isInited == false)
		{
			InitInAwake();
		}
		_zoomCamera.Play(dist, rot, startTime, duration);
	}

	public void PlayCameraAniamtion(AnimationClip clip)
	{
		if (clip == null)
		{
			return;
		}
		if (isInited == false)
		{
			InitInAwake();
		}
		_animation.clip = clip;
		_animation.Play();
	}

	public void StopCameraAniamtion()
	{
		if (_animation != null)
		{
			_animation.Stop();
		}
	}

	private Vector3 getFollowPos(Vector3 targetPos)
	{
		targetPos.x = Mathf.Clamp(targetPos.x, _limitStartX, _limitEndX);
		targetPos.y = Mathf.Min(targetPos.y, FollowLimitHeight);
		return targetPos;
	}

	void LateUpdate()
	{
		if (_isStageEnd == false && _target != null)
		{
			_lookPos = getFollowPos(_target.position);
		}

		Vector3 pos = Vector3.SmoothDamp(transform.position, _lookPos + _followOffset, ref _velocity, _followSmoothTime);

		if (_shakeTime > 0.0f)
		{
			pos += Random.Range(-1.0f, 1.0f) * _shakeAmount * Vector3.right + Random.Range(-1.0f, 1.0f) * _shakeAmount * Vector3.up;
			_shakeTime -= Time.deltaTime;
			_shakeAmount = Mathf.Max(0.0f, _shakeAmount - _shakeInfo.DecreaseFactor * Time.deltaTime);
		}

		transform.position = pos;
	}

	protected override void DestroyInSingleton()
	{
		base.DestroyInSingleton();

		_target = null;
		_shakeInfo = null;
		_zoomCamera = null;
		_cinematicCamera = null;
		_animation = null;
	}
}
