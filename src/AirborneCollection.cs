using UnityEngine;

/// <summary>
/// Height-over-time curves of a character knocked into the air (asset Skill/AirborneCollection),
/// one per character class; classes without their own curve use DefaultCurve.
/// </summary>
public class AirborneCollection : ScriptableObject
{
	[System.Serializable]
	public class AirborneCurve
	{
		public CHARACTERCLASS CharClass;
		public AnimationCurve Curve = new AnimationCurve();
	}

	public AirborneCurve[] Curves = new AirborneCurve[0];
	public AnimationCurve DefaultCurve = new AnimationCurve(new Keyframe[] { new Keyframe(0.0f, 0.0f), new Keyframe(0.3f, 2.0f), new Keyframe(0.6f, 0.0f) });

	private AnimationCurve getCurve(CHARACTERCLASS charClass)
	{
		for (int i = 0; i < Curves.Length; ++i)
		{
			if (Curves[i] != null && Curves[i].CharClass == charClass && Curves[i].Curve != null && Curves[i].Curve.length > 0)
			{
				return Curves[i].Curve;
			}
		}
		return DefaultCurve;
	}

	/// <summary>
	/// Height at curTime seconds after the hit.
	/// </summary>
	public float GetPosAirborneAnimCurve(CHARACTERCLASS charClass, float curTime)
	{
		return getCurve(charClass).Evaluate(curTime);
	}

	/// <summary>
	/// Time of the curve's last key, when the character is back on the ground; 0 for an empty
	/// curve.
	/// </summary>
	public float GetEndTimeAirborneAnimCurv(CHARACTERCLASS charClass)
	{
		AnimationCurve curve = getCurve(charClass);
		if (curve == null || curve.length == 0)
		{
			return 0.0f;
		}
		return curve.keys[curve.length - 1].time;
	}
}
