/*
 * Slider animated by an NSAnimationCurve. OnRun sets the start and target values and starts the
 * curve, and each call to UpdateBar moves the bar between them by the curve's current evaluation.
 */
using UnityEngine;

public class NSSlider : UISlider
{
    public NSAnimationCurve GallevioAniCurve;
    public float RealValue = 0;

    private float _curr;
    private float _target;
    private DefaultDelegate _endDele;

    public void OnRun(float curr, float target, float duration, DefaultDelegate del)
    {
        _curr = curr;
        _target = target;
        _endDele = del;
        GallevioAniCurve.Run(duration);
    }

    public void UpdateBar()
    {
        if (!GallevioAniCurve.UpdateAniCurve())
        {
            // When the curve reports it has stopped, the bar snaps to the target's fractional
            // part, RealValue keeps the full value, and the end callback fires. For example, a
            // target of 2.3 shows 0.3 with RealValue 2.3.
            value = _target % 1;
            RealValue = _target;

            if(_endDele != null)
                _endDele();
            return;
        }

        float evaluate = GallevioAniCurve.GetEvaluate();
        // Values above 1 wrap the bar. Going from 0.5 to 1.5 with an evaluation of 0.8 gives
        // RealValue 1.3 and value 0.3.
        float dis = (_target - _curr) * evaluate;
        value = ((_curr + dis) % 1);
        RealValue = (_curr + dis);
    }
}
