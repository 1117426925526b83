using UnityEngine;

/// <summary>
/// Damage numbers that pop in, rise by OffsetCurve (times the text's move factor) and fade out by
/// AlphaCurve, on real time.
/// </summary>
[AddComponentMenu("SMUtil/NGUI/Damage Text/Normal Damage Text")]
public class NormalDamageText : DamageText
{
	public AnimationCurve	OffsetCurve = new AnimationCurve(new[] { new Keyframe(0, 0), new Keyframe(1, 60) });
	public AnimationCurve	AlphaCurve = new AnimationCurve(new[] { new Keyframe(0.5f, 1), new Keyframe(1, 0) });
	public AnimationCurve	ScaleCurve = new AnimationCurve(new[] { new Keyframe(0, 1.5f), new Keyframe(0.15f, 1) });

	protected override void updateTextInfo()
	{
		float time = RealTime.time;  // ignore time scale

		Keyframe[] keyFrame_offset = OffsetCurve.keys;
		Keyframe[] keyFrame_alpha = AlphaCurve.keys;
		// The text lives until the later of the offset and alpha curves ends; the scale curve's
		// end is not counted. With the default curves both end at 1, so each number lasts 1
		// second.
		float keyTime = Mathf.Max(keyFrame_offset[keyFrame_offset.Length - 1].time, keyFrame_alpha[keyFrame_alpha.Length - 1].time);

		// Runs from the end so that, if deleteTextInfo takes the entry out of this list, the
		// entries still to visit keep their indexes.
		for (int i = _usedTextInfoList.Count - 1; i >= 0; i--)
		{
			TextInfo textInfo = _usedTextInfoList[i];

			float t = time - textInfo.AddedTime;
			if (t > keyTime)
			{
				deleteTextInfo(textInfo);
				continue;
			}

			textInfo.Offset = OffsetCurve.Evaluate(t) * textInfo.MoveFactor;
			textInfo.Text.alpha = AlphaCurve.Evaluate(t);
			textInfo.Text.cachedTransform.localScale = Vector3.one * ScaleCurve.Evaluate(t);
			textInfo.Text.cachedTransform.localPosition = textInfo.StartPos + new Vector3(0, textInfo.Offset, 0);
			textInfo.Text.enabled = true;
		}
	}
}
