using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A popup's result show: one named animation on this object plus the NSUIEffects under it.
/// Play runs the animation and every effect not listed in ExceptEffectList, then calls back once
/// the longest of them is over.
/// </summary>
public class UIAnimEffContainer : MonoBehaviour
{
	public List<NSUIEffect> ExceptEffectList = new List<NSUIEffect>();

	private NSUIEffect[] _effects = new NSUIEffect[0];
	private Animation _animation = null;
	private Coroutine _playing = null;

	/// <summary>
	/// Collects the effects and leaves them all stopped.
	/// </summary>
	public void Init()
	{
		_animation = GetComponent<Animation>();
		_effects = GetComponentsInChildren<NSUIEffect>(true);
		for (int i = 0; i < _effects.Length; ++i)
		{
			_effects[i].gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Plays animation animName and the effects; onFinished runs when they are over, after which
	/// the container hides itself if hideOnFinished is set.
	/// </summary>
	public void Play(string animName, DefaultDelegate onFinished = null, bool hideOnFinished = false)
	{
		if (_playing != null)
		{
			StopCoroutine(_playing);
			_playing = null;
		}

		gameObject.SetActive(true);

		float duration = 0.0f;
		if (_animation != null && _animation[animName] != null)
		{
			_animation.Stop();
			_animation.Play(animName);
			duration = _animation[animName].length;
		}

		for (int i = 0; i < _effects.Length; ++i)
		{
			if (_effects[i] == null || ExceptEffectList.Contains(_effects[i]))
			{
				continue;
			}
			_effects[i].Play();
			duration = Mathf.Max(duration, _effects[i].Duration);
		}

		_playing = StartCoroutine(processFinish(duration, onFinished, hideOnFinished));
	}

	private IEnumerator processFinish(float duration, DefaultDelegate onFinished, bool hideOnFinished)
	{
		yield return new WaitForSeconds(duration);

		_playing = null;
		if (onFinished != null)
		{
			onFinished();
		}
		if (hideOnFinished)
		{
			gameObject.SetActive(false);
		}
	}
}
