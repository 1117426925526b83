// NGUI stand-in: TweenRotation, tweens the local rotation (as Euler angles) of its object.
using UnityEngine;

public class TweenRotation : UITweener
{
	public Vector3 from;
	public Vector3 to;

	/// <summary>
	/// Euler angles here; NGUI's TweenRotation value is a Quaternion.
	/// </summary>
	public Vector3 value
	{
		get { return transform.localEulerAngles; }
		set { transform.localEulerAngles = value; }
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		value = new Vector3(
			Mathf.Lerp(from.x, to.x, factor),
			Mathf.Lerp(from.y, to.y, factor),
			Mathf.Lerp(from.z, to.z, factor));
	}

	public static TweenRotation Begin(GameObject go, float duration, Vector3 euler)
	{
		return Begin(go, duration, euler, null);
	}

	public static TweenRotation Begin(GameObject go, float duration, Vector3 euler, AnimationCurve curve)
	{
		TweenRotation comp = UITweener.Begin<TweenRotation>(go, duration);
		comp.animationCurve = curve;
		comp.from = comp.value;
		comp.to = euler;

		if (duration <= 0f)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}
}
