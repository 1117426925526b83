/*
 * Displays a character model for a render-texture UI. InitDataByMask loads a skin prefab and
 * places it at the x of the "CameraForRT" object plus an offset. It sets a class-specific facing
 * and puts the model on the MANNEQUIN layer. Idle clips loop in a coroutine, and press and drag
 * callbacks rotate the model or, on a short press, play a click clip. Select and mask-change
 * sequences return to the idle loop when they finish. Each starter stops all coroutines first, so
 * one sequence runs at a time. Disabling recycles the body, and enabling restarts the idle loop,
 * which waits until a body exists.
 */
using System.Collections;
using UnityEngine;

public class ManneguinChar : MonoBehaviour
{
	[SerializeField]
	private UITexture _parentRenderTexture;

	[SerializeField]
	private float _offsetPosX;

	public string[] IdleAnims;

	private Transform _transform;

	private Transform _baseBodyTrans;

	private Animation _animation;

	private int _mannequinLayer;

	[SerializeField]
	private string[] _clickAnims;

	[SerializeField]
	private string[] _selectAnims;

	private bool _isPress;

	private float _pressDownTime;

	[SerializeField]
	private float _rotLambast = 180f;

	[SerializeField]
	private float _rotPheadra = 180f;

	[SerializeField]
	private float _rotReaper = 180f;

	/// <summary>
	/// Only x is set, from the camera's local x, and changeSkin adds _offsetPosX to it;
	/// updateMennequinPos resets it on each init, so the offset does not pile up. Example: camera x
	/// 3 with offset 1.5 puts the body at x 4.5.
	/// </summary>
	private Vector3 _mannequinPos = Vector3.zero;

	private Vector3 _rotChar = Vector3.zero;

	/// <summary>
	/// A press released within this many seconds counts as a click.
	/// </summary>
	[SerializeField]
	private float _clickThresholdTime = 0.2f;

	[SerializeField]
	private float _retateSpeed = 0.5f;

	private void Start()
	{
		checkFormat();
	}

	private void OnEnable()
	{
		PlayIdleAnim();
	}

	private void OnDisable()
	{
		StopAllCoroutines();
		if (_baseBodyTrans != null)
		{
			// Clearing the reference makes the idle loop started by OnEnable wait for a new body.
			_baseBodyTrans.gameObject.Recycle();
			_baseBodyTrans = null;
		}
	}

	private void checkFormat()
	{
		RenderTexture renderTexture = _parentRenderTexture.mainTexture as RenderTexture;
		// Switches the render texture to RGB565 when the device does not support its current
		// format.
		if (renderTexture != null && !SystemInfo.SupportsRenderTextureFormat(renderTexture.format))
		{
			renderTexture.format = RenderTextureFormat.RGB565;
		}
	}

	private void updateMennequinPos()
	{
		checkFormat();
		_mannequinLayer = LayerMask.NameToLayer("MANNEQUIN");
		GameObject cameraObject = GameObject.FindGameObjectWithTag("CameraForRT");
		if (cameraObject != null)
		{
			_mannequinPos.x = cameraObject.transform.localPosition.x;
		}
		else
		{
			Debug.Log("##[info] can not find CameraForRT !!!");
			_mannequinPos = Vector3.zero;
		}
	}

	public void InitDataByMask(CHARACTERCLASS charClass, int maskID, string defaultSkinName = "")
	{
		updateMennequinPos();
		_transform = base.transform;
		Transform[] children = _transform.gameObject.GetComponentsInChildren<Transform>(true);
		for (int i = 0; i < children.Length; i++)
		{
			if (string.Compare(children[i].gameObject.name, "baseBody", true) == 0)
			{
				_baseBodyTrans = children[i];
				break;
			}
		}
		MaskItemData maskItemData = Singleton<DataMgr>.Inst.GetMaskItemData(maskID);
		if (maskItemData == null)
		{
			Debug.LogWarning("## Skin is null !!!" + maskID);
			changeSkin(charClass, defaultSkinName, string.Empty);
		}
		else
		{
			changeSkin(charClass, maskItemData.MaskResourceName, string.Empty);
		}
		if (_baseBodyTrans != null)
		{
			_animation = _baseBodyTrans.GetComponentInChildren<Animation>();
		}
		else
		{
			Debug.Log(Text.Str("##[Info] ManneguinChar Not Find baseBody Class : ", charClass));
		}
	}

	/// <summary>
	/// Destroys any previous body before loading. The new body's local position, angles and scale
	/// are set without reparenting it to this object.
	/// </summary>
	private void changeSkin(CHARACTERCLASS charClass, string meshname, string materialName)
	{
		if (_baseBodyTrans != null)
		{
			Object.Destroy(_baseBodyTrans.gameObject);
		}
		_baseBodyTrans = null;
		string resPath = GlobalFunction.MakeSkinResourcePath(charClass);
		GameObject prefab = AssetBundleMgr.LoadAsset<GameObject>(Text.Str("assets/resources/", resPath, "/", meshname), Text.Str(resPath, "/", meshname), ".prefab", false, AssetBundleGroup.Normal);
		if (prefab == null)
		{
			Debug.LogWarning(Text.Str("##[Warning]## [MannequinChar::changeSkin] charClass : ", charClass.ToString(), " meshname : ", meshname, "... so don't load mesh."));
			return;
		}
		GameObject skinObject = MonoBehaviourSingleton<ResourceMgr>.Inst.LoadGameObject(prefab, true);
		if (skinObject != null)
		{
			_mannequinPos.x += _offsetPosX;
			_baseBodyTrans = skinObject.transform;
			_baseBodyTrans.localPosition = _mannequinPos;
			// Starts from this object's angles and overrides y for the three known classes with
			// serialized values; any other class keeps this object's y.
			_rotChar = _transform.localEulerAngles;
			switch (charClass)
			{
			case CHARACTERCLASS.LAMBAST:
				_rotChar.y = _rotLambast;
				break;
			case CHARACTERCLASS.PHAEDRA:
				_rotChar.y = _rotPheadra;
				break;
			case CHARACTERCLASS.REAPER:
				_rotChar.y = _rotReaper;
				break;
			}
			_baseBodyTrans.localEulerAngles = _rotChar;
			_baseBodyTrans.localScale = _transform.localScale;
			_baseBodyTrans.gameObject.SetActive(true);
			GlobalFunction.SetLayerInChildren(_baseBodyTrans.gameObject, _mannequinLayer);
		}
	}

	public void Show(bool isShow)
	{
		base.gameObject.SetActive(isShow);
		_parentRenderTexture.enabled = isShow;
	}

	public void PlayIdleAnim()
	{
		StopAllCoroutines();
		StartCoroutine(processIdleAnim());
	}

	private IEnumerator processIdleAnim()
	{
		if (IdleAnims.Length <= 0)
		{
			yield break;
		}
		while (_baseBodyTrans == null)
		{
			yield return null;
		}
		if (_animation == null)
		{
			_animation = _baseBodyTrans.GetComponentInChildren<Animation>();
		}
		while (true)
		{
			AnimationState animState = _animation[IdleAnims[Singleton<RandomNumber>.Inst.Next(0, IdleAnims.Length - 1)]];
			if (animState != null)
			{
				_animation.Play(animState.name);
				yield return new WaitForSeconds(animState.length);
			}
			else
			{
				yield return null;
			}
		}
	}

	private void OnDrag(Vector2 delta)
	{
		// Rotation happens only while pressed: for example, delta.x 10 at speed 0.5 turns 5
		// degrees around the down axis.
		if (_isPress && !(_baseBodyTrans == null))
		{
			_baseBodyTrans.Rotate(Vector3.down, delta.x * _retateSpeed);
		}
	}

	/// <summary>
	/// A release within _clickThresholdTime of the press, with click clips available, plays a touch
	/// clip.
	/// </summary>
	private void OnPress(bool isPress)
	{
		_isPress = isPress;
		if (isPress)
		{
			_pressDownTime = Time.time;
		}
		else if (Time.time - _pressDownTime <= _clickThresholdTime && _clickAnims.Length > 0)
		{
			PlayAnimByTouch();
		}
	}

	public void PlayAnimByTouch()
	{
		StopAllCoroutines();
		StartCoroutine(playTouchAnim());
	}

	private IEnumerator playTouchAnim()
	{
		AnimationState touchAnimState = _animation[_clickAnims[Singleton<RandomNumber>.Inst.Next(0, _clickAnims.Length - 1)]];
		if (touchAnimState != null)
		{
			_animation.Play(touchAnimState.name);
			yield return new WaitForSeconds(touchAnimState.length);
		}
		StartCoroutine(processIdleAnim());
	}

	public void PlayAnimBySelect()
	{
		StopAllCoroutines();
		StartCoroutine(playSelectAnim());
	}

	private IEnumerator playSelectAnim()
	{
		AnimationState selectAnimState = _animation[_selectAnims[Singleton<RandomNumber>.Inst.Next(0, _selectAnims.Length - 1)]];
		if (selectAnimState != null)
		{
			_animation.Play(selectAnimState.name);
			yield return new WaitForSeconds(selectAnimState.length);
		}
		StartCoroutine(processIdleAnim());
	}

	public void PlayMaskChange(CHARACTERCLASS charClass, GameObject maskMesh)
	{
		StopAllCoroutines();
		StartCoroutine(playMaskChangeAnim(charClass, maskMesh));
	}

	/// <summary>
	/// The mask is first attached to the hand dummy, then moved to the head dummy at a
	/// class-specific moment, and the coroutine waits out the rest of the clip. Example: LAMBAST
	/// with a 1.0 s clip waits 0.36 s, then 0.64 s. Without a "maskchange" clip, the mask stays on
	/// the hand. Other classes use a moment of 0.
	/// </summary>
	private IEnumerator playMaskChangeAnim(CHARACTERCLASS charClass, GameObject maskMesh)
	{
		if (_baseBodyTrans == null)
		{
			yield break;
		}
		float animEventTime = 0f;
		switch (charClass)
		{
		case CHARACTERCLASS.LAMBAST:
			animEventTime = 0.36f;
			break;
		case CHARACTERCLASS.PHAEDRA:
			animEventTime = 0.26f;
			break;
		case CHARACTERCLASS.REAPER:
			animEventTime = 0.2f;
			break;
		}
		Transform transHand = null;
		Transform transHead = null;
		Transform[] trans = _baseBodyTrans.gameObject.GetComponentsInChildren<Transform>(true);
		for (int i = 0; i < trans.Length; i++)
		{
			if (string.Compare(trans[i].gameObject.name, "effectdummy3", true) == 0)
			{
				transHand = trans[i];
			}
			if (string.Compare(trans[i].gameObject.name, "effectdummy4", true) == 0)
			{
				transHead = trans[i];
			}
		}
		maskMesh.transform.parent = transHand;
		// The name "mask" is how RemoveMaskFromFace finds it later.
		maskMesh.name = "mask";
		maskMesh.transform.localPosition = Vector3.zero;
		maskMesh.transform.localRotation = Quaternion.identity;
		maskMesh.transform.localScale = Vector3.one;
		AnimationState animState = _animation["maskchange"];
		if (animState != null)
		{
			_animation.Play(animState.name);
			yield return new WaitForSeconds(animEventTime);
			maskMesh.transform.parent = transHead;
			maskMesh.transform.localPosition = Vector3.zero;
			maskMesh.transform.localRotation = Quaternion.identity;
			maskMesh.transform.localScale = Vector3.one;
			yield return new WaitForSeconds(animState.length - animEventTime);
		}
		StartCoroutine(processIdleAnim());
	}

	/// <summary>
	/// Finds the head dummy, detaches its "mask" child and recycles it; it returns early when there
	/// is no body.
	/// </summary>
	public void RemoveMaskFromFace()
	{
		if (_baseBodyTrans == null)
		{
			return;
		}
		Transform headTrans = null;
		Transform[] children = _baseBodyTrans.gameObject.GetComponentsInChildren<Transform>(true);
		for (int i = 0; i < children.Length; i++)
		{
			if (string.Compare(children[i].gameObject.name, "effectdummy4", true) == 0)
			{
				headTrans = children[i];
				break;
			}
		}
		Transform maskTrans = headTrans.FindChild("mask");
		if (maskTrans != null)
		{
			maskTrans.parent = null;
			maskTrans.gameObject.Recycle();
		}
	}
}
