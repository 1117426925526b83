/*
 * Animates passive damage numbers: each entry rises by OffsetCurve and fades by AlphaCurve, both
 * timed from its AddedTime, and is deleted once the later curve's last key has passed.
 */
using UnityEngine;

[AddComponentMenu("SMUtil/NGUI/Damage Text/Passive Damage Text")]
public class PassiveDamageText : DamageText
{
    public AnimationCurve	OffsetCurve = new AnimationCurve(new[] { new Keyframe(0, 0), new Keyframe(1, 40) });
    public AnimationCurve	AlphaCurve = new AnimationCurve(new[] { new Keyframe(0, 1), new Keyframe(1, 0) });

    void Start()
    {
        // Pre-creates MaxTextCount = 4 entries through the base class and hands each straight back
        // with deleteTextInfo.
        MaxTextCount = 4;
        TextInfo text = null;
        for (int i = 0; i < MaxTextCount; i++)
        {
            text = createTextInfo(true);
            deleteTextInfo(text);
        }
    }

    protected override void updateTextInfo()
    {
        // delta texts by animation time
        float time = RealTime.time;  // ignore time scale

        Keyframe[] keyFrame_offset = OffsetCurve.keys;
        Keyframe[] keyFrame_alpha = AlphaCurve.keys;

        // With the default curves both end at time 1, so an entry lasts about a second; at t = 0.5
        // it sits 20 units up with alpha 0.5.
        float offsetTime = keyFrame_offset[keyFrame_offset.Length - 1].time;
        float alphaTime = keyFrame_alpha[keyFrame_alpha.Length - 1].time;
        float keyTime = Mathf.Max(offsetTime, alphaTime);

        // Walks the list backwards, so that if deleteTextInfo removes the current entry from
        // _usedTextInfoList, no other entry is skipped.
        for (int i = _usedTextInfoList.Count - 1; i >= 0; i--)
        {
            TextInfo textInfo = _usedTextInfoList[i];

            float t = time - textInfo.AddedTime;
            textInfo.Offset = OffsetCurve.Evaluate(t);
            textInfo.Text.alpha = AlphaCurve.Evaluate(t);
            textInfo.Text.cachedTransform.localScale = Vector3.one;

            if (t > keyTime)
            {
                // delete end object
                deleteTextInfo(textInfo);
            }
            else
            {
                textInfo.Text.enabled = true;
            }
        }

        // update
        for (int i = _usedTextInfoList.Count - 1; i >= 0; i--)
        {
            TextInfo textInfo = _usedTextInfoList[i];
            textInfo.Text.cachedTransform.localPosition = textInfo.StartPos + new Vector3(0, textInfo.Offset, 0);
        }
    }
}
