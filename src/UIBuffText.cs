/*
 * Floats a buff name over a character. ShowBuffText stops any running animation and starts a
 * coroutine. Each frame, that coroutine projects the character's anchor to 2D through BuffTextMgr
 * and samples three curves by elapsed time for the vertical offset, the scale and the alpha. The
 * object hides itself once the elapsed time reaches the last key time of OffsetCurve, or once the
 * target is gone.
 */
using UnityEngine;
using System.Collections;

public class UIBuffText : MonoBehaviour {

    public UILabel TextLabel;
    public AnimationCurve OffsetCurve;
    public AnimationCurve ScaleCurve;
    public AnimationCurve AlphaCurve;

    private Coroutine process;
    Color _textColorForAlpha;
    Vector3 _localScale;
    Vector3 _offsetPos;


    public void ShowBuffText(CommonChar targetChar, string buffName)
    {
        gameObject.SetActive(true);

        // Without this stop, two coroutines would write to the same label and fight over its
        // color, scale and position.
        if (process != null)
            StopCoroutine(process);
        process = StartCoroutine(processShowBuffText(targetChar, buffName));
    }

    private IEnumerator processShowBuffText(CommonChar targetChar, string buffName)
    {
        if(targetChar == null)
            yield break;

        // UIDummy is preferred as the anchor, and CharTransform is used only when UIDummy is null.
        var targetTransform = targetChar.UIDummy != null ? targetChar.UIDummy : targetChar.CharTransform;

        if(targetTransform == null)
            yield break;

        TextLabel.supportEncoding = true;
        TextLabel.text = buffName;
        _textColorForAlpha = TextLabel.color;
        _textColorForAlpha.a = 1;
        TextLabel.color = _textColorForAlpha;
        TextLabel.cachedTransform.localScale = Vector3.one;
        TextLabel.cachedTransform.localPosition = MonoBehaviourSingleton<BuffTextMgr>.Inst.Get2DPosFrom3DPos(targetTransform.position);

        float scale = 1;
        // Only OffsetCurve sets how long the animation runs. Alpha and scale keep being sampled up
        // to that time even if their own curves end earlier.
        float destTime = OffsetCurve.keys[OffsetCurve.length - 1].time;
        float duration = 0;
        while (duration < destTime && targetChar != null && targetTransform != null)
        {
            duration += Time.deltaTime;
            _textColorForAlpha.a = AlphaCurve.Evaluate(duration);
            TextLabel.color = _textColorForAlpha;
            scale = ScaleCurve.Evaluate(duration);
            _localScale.x = scale;
            _localScale.y = scale;
            // Only x and y follow the curve. z stays 1 so the flat label keeps a unit depth scale.
            _localScale.z = 1;
            TextLabel.cachedTransform.localScale = _localScale;
            _offsetPos = MonoBehaviourSingleton<BuffTextMgr>.Inst.Get2DPosFrom3DPos(targetTransform.position) + Vector3.up * OffsetCurve.Evaluate(duration);
            TextLabel.cachedTransform.localPosition = _offsetPos;
            yield return null;
        }

        gameObject.SetActive(false);
    }
}
