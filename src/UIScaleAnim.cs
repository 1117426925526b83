/*
 * Plays a uniform scale pop on this transform by evaluating a curve over elapsed real time, from 0
 * up to the last key's time, then calls an optional callback. The default curve goes from 0 to 1.2
 * at 0.7 s and settles to 1 at 1 s.
 */
using System.Collections;
using UnityEngine;

public class UIScaleAnim : MonoBehaviour
{
	private Transform _transform = null;

	[SerializeField]
	private AnimationCurve _animationCurve = new AnimationCurve(
		new Keyframe(0f, 0f, 0f, 1f),
		new Keyframe(0.7f, 1.2f, 1f, 1f),
		new Keyframe(1f, 1f, 1f, 0f));

	public delegate void OnFinishedAnim();

	public OnFinishedAnim onFinishedAnim;


	/// <summary>
	/// The passed callback replaces any earlier one, including with null. Play returns without
	/// animating while the object is inactive in the hierarchy.
	/// </summary>
	public void		Play( OnFinishedAnim func = null ) {
		if ( this.gameObject.activeInHierarchy == false ) {
			return;
		}

		_transform = transform;
		onFinishedAnim = func;

		StartCoroutine( process() );
	}

	private IEnumerator process()
	{
		Vector3 finalScale = Vector3.zero;

		float endTime = _animationCurve.keys[_animationCurve.keys.Length - 1].time;
		float startTime = Time.time;
		float curValue = 0.0f;
		float currentTime = 0.0f;

		// The last scale applied comes from the final sample taken at or before endTime, so the
		// end scale can differ slightly from the curve's final key.
		while ( currentTime <= endTime ) {
			curValue = _animationCurve.Evaluate( currentTime );

			finalScale.x = curValue;
			finalScale.y = curValue;
			finalScale.z = curValue;

			_transform.localScale = finalScale;

			yield return null;

			currentTime = Time.time - startTime;
		}

		if ( onFinishedAnim != null ) {
			onFinishedAnim();
		}
	}
}
