/*
 * Shows a lobby character. InitData loads a skin prefab as a "baseBody" child, and a coroutine
 * then loops random idle clips on it. Touch handling in LobbyCharRotController sends onRotate and
 * onSelect messages, which turn the character or either report its slot or play a touch clip. A
 * class change is a two-step sequence: PlayAnimChangeStart returns the clip length so the caller
 * can time it, and PlayAnimChangeEnd plays the end clip, fires the finish callback and resumes
 * idles. While _isCharacterChangeAnim is set, idle and touch requests are ignored. Each animation
 * starter stops all coroutines first, so only one sequence runs.
 */
using System.Collections;
using UnityEngine;

public class LobbyChar : MonoBehaviour
{
	[SerializeField]
	private string[] _idleAnims;

	[SerializeField]
	private string[] _clickAnims;

	/// <summary>
	/// Applied to every child of the loaded skin; it matches the layer LobbyCharRotController
	/// accepts for touch hits.
	/// </summary>
	private int _lobbCharLayer = 8;

	private Transform _transform;

	private Transform _baseBodyTrans;

	private Animation _animation;

	/// <summary>
	/// Captured in Start and restored by InitData, so a reinitialized character returns to its
	/// starting facing instead of a dragged one; identity counts as not yet captured.
	/// </summary>
	private Quaternion _curRot = Quaternion.identity;

	private DelegateInt _onSelectClass;

	private DefaultDelegate _callbackFinishChange;

	private bool _showSelectClass;

	private int _slotIndex;

	private bool _isCharacterChangeAnim;

	private void Start()
	{
		_curRot = base.transform.rotation;
		PlayIdleAnim();
	}

	public void InitData(int slotIndex, CHARACTERCLASS charClass, int maskID, string assetBundleName, string defaultSkinName, bool showSelectClass, DelegateInt callbackSelectClass = null, bool dontPlayIdle = false, DefaultDelegate callbackFinishChange = null)
	{
		_slotIndex = slotIndex;
		_onSelectClass = callbackSelectClass;
		_showSelectClass = showSelectClass;
		_callbackFinishChange = callbackFinishChange;
		_transform = base.transform;
		if (_curRot != Quaternion.identity)
		{
			_transform.rotation = _curRot;
		}
		// The search includes inactive children, so an existing body is found and changeSkin can
		// destroy it before loading the replacement.
		Transform[] children = _transform.gameObject.GetComponentsInChildren<Transform>(true);
		foreach (Transform child in children)
		{
			if (string.Compare(child.gameObject.name, "baseBody", true) == 0)
			{
				_baseBodyTrans = child;
				break;
			}
		}
		// Without mask data, the default skin name is loaded instead.
		MaskItemData maskItemData = Singleton<DataMgr>.Inst.GetMaskItemData(maskID);
		if (maskItemData == null)
		{
			changeSkin(charClass, defaultSkinName, string.Empty);
		}
		else
		{
			changeSkin(charClass, maskItemData.MaskResourceName, string.Empty);
		}
		// If loading failed, the body stays null and no idle starts here.
		if (_baseBodyTrans != null)
		{
			_animation = _baseBodyTrans.GetComponentInChildren<Animation>();
			if (!dontPlayIdle)
			{
				PlayIdleAnim();
			}
		}
	}

	/// <summary>
	/// Destroys the current body before loading, so a failed load leaves the character with no body
	/// at all. The prefab path is the class resource path plus "/" plus the mesh name, looked up
	/// under "assets/resources/". The instance is renamed "baseBody" so the next InitData finds and
	/// replaces it.
	/// </summary>
	private void changeSkin(CHARACTERCLASS charClass, string meshname, string materialName)
	{
		if (_baseBodyTrans != null)
		{
			Object.Destroy(_baseBodyTrans.gameObject);
		}
		_baseBodyTrans = null;
		string resPath = GlobalFunction.MakeSkinResourcePath(charClass);
		string objectname = Text.Str(resPath, "/", meshname);
		GameObject prefab = AssetBundleMgr.LoadAsset<GameObject>(Text.Str("assets/resources/", objectname), objectname, ".prefab", false, AssetBundleGroup.Normal);
		if (prefab == null)
		{
			Debug.LogError(Text.Str("##[Error]changeSkin charClass : ", charClass.ToString(), " meshname : ", meshname, "... so don't load mesh."));
			return;
		}
		GameObject skinObject = MonoBehaviourSingleton<ResourceMgr>.Inst.LoadGameObject(prefab, true);
		if (skinObject != null)
		{
			_baseBodyTrans = skinObject.transform;
			_baseBodyTrans.gameObject.name = "baseBody";
			_baseBodyTrans.parent = _transform;
			_baseBodyTrans.localPosition = Vector3.zero;
			_baseBodyTrans.localRotation = Quaternion.identity;
			_baseBodyTrans.localScale = Vector3.one;
			_baseBodyTrans.gameObject.SetActive(true);
			GlobalFunction.SetLayerInChildren(_baseBodyTrans.gameObject, _lobbCharLayer);
		}
		else
		{
			Debug.LogError(Text.Str("##[Error] Load Fail ResourceMgr.Inst.LoadGameObject(", prefab.name, ")"));
		}
	}

	/// <summary>
	/// Receives the negated horizontal drag delta from LobbyCharRotController and spins around the
	/// local Y axis, but only once LobbyMgr reports IsComplete.
	/// </summary>
	private void onRotate(float delta)
	{
		if (MonoBehaviourSingleton<LobbyMgr>.Inst.IsComplete)
		{
			if (_transform == null)
			{
				_transform = base.transform;
			}
			_transform.Rotate(0f, delta, 0f);
		}
	}

	/// <summary>
	/// A tap reports the slot index to the callback in select-class mode; otherwise it plays a
	/// touch clip.
	/// </summary>
	private void onSelect()
	{
		Debug.Log("##[Info] LobbChar is Selected !!!");
		if (MonoBehaviourSingleton<LobbyMgr>.Inst.IsComplete)
		{
			if (_showSelectClass)
			{
				if (_onSelectClass != null)
				{
					_onSelectClass(_slotIndex);
				}
			}
			else
			{
				PlayAnimByTouch();
			}
		}
	}

	public void PlayIdleAnim()
	{
		if (!_isCharacterChangeAnim)
		{
			StopAllCoroutines();
			StartCoroutine(processIdleAnim());
		}
	}

	/// <summary>
	/// Waits frame by frame until a body exists, then loops forever. Each pass rewinds, plays a
	/// random idle clip and waits its length; an unknown clip name just retries on the next frame.
	/// </summary>
	private IEnumerator processIdleAnim()
	{
		if (_idleAnims.Length <= 0)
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
			AnimationState animState = _animation[_idleAnims[Singleton<RandomNumber>.Inst.Next(0, _idleAnims.Length - 1)]];
			if (animState != null)
			{
				_animation.Rewind();
				_animation.Play(animState.name);
				yield return new WaitForSeconds(animState.length);
			}
			else
			{
				yield return null;
			}
		}
	}

	public void PlayAnimByTouch()
	{
		if (!_isCharacterChangeAnim)
		{
			StopAllCoroutines();
			StartCoroutine(playTouchAnim());
		}
	}

	/// <summary>
	/// After the touch clip finishes, control returns to the idle loop.
	/// </summary>
	private IEnumerator playTouchAnim()
	{
		if (_clickAnims.Length > 0)
		{
			AnimationState touchAnimState = _animation[_clickAnims[Singleton<RandomNumber>.Inst.Next(0, _clickAnims.Length - 1)]];
			if (touchAnimState != null)
			{
				_animation.Play(touchAnimState.name);
				yield return new WaitForSeconds(touchAnimState.length);
			}
			PlayIdleAnim();
		}
	}

	/// <summary>
	/// Sets the flag that blocks idle and touch animations until playChangeEndAnim clears it. It
	/// returns the clip length, or 0 when the clip is missing, so the caller knows how long to
	/// wait.
	/// </summary>
	public float PlayAnimChangeStart()
	{
		StopAllCoroutines();
		_isCharacterChangeAnim = true;
		AnimationState animationState = _animation["lobbychange_start"];
		if (animationState != null)
		{
			_animation.Play(animationState.name);
			return animationState.length;
		}
		return 0f;
	}

	public void PlayAnimChangeEnd()
	{
		StopAllCoroutines();
		StartCoroutine(playChangeEndAnim());
	}

	private IEnumerator playChangeEndAnim()
	{
		AnimationState changeAnimEnd = _animation["lobbychange_end"];
		if (changeAnimEnd != null)
		{
			_animation.Play(changeAnimEnd.name);
			yield return new WaitForSeconds(changeAnimEnd.length);
		}
		// The flag is cleared before the callback and PlayIdleAnim, because PlayIdleAnim does
		// nothing while it is set.
		_isCharacterChangeAnim = false;
		if (_callbackFinishChange != null)
		{
			_callbackFinishChange();
		}
		PlayIdleAnim();
	}
}
