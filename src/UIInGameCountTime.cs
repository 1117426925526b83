/*
 * Countdown display with split minute, colon and second labels. Init picks a formatter and shows
 * the starting time: minutes and seconds when a minute label exists, seconds only otherwise.
 * StartCount runs a coroutine that subtracts frame time only while InGameMain reports the game as
 * started. The coroutine refreshes the labels through OnUpdateTime and blinks the label colors
 * near the end. When the time runs out it calls the end delegate. StartCount depends on Init
 * having already assigned OnUpdateTime.
 */
using UnityEngine;
using System.Collections;

public class UIInGameCountTime : MonoBehaviour
{
    public delegate void DelegateUpdateTime(float time);
    /// <summary>
    /// Init assigns this event with "=", which replaces any earlier subscribers rather than adding
    /// to them.
    /// </summary>
    public event DelegateUpdateTime OnUpdateTime;

    [SerializeField]
    private UILabel _minuteLabel = null;
    [SerializeField]
    private UILabel _colonLabel = null;
    [SerializeField]
    private UILabel _secondLabel = null;

    private DefaultDelegate _delegateEnd;

    private float _restTime = 0;

    [SerializeField]
    private float _flashingStartTime = 10;
    [SerializeField]
    private float _flashInterval = 0.1f;
    private float _prevFlashingtime = 0;
    private bool _isFrash = false;
    [SerializeField]
    private Color _originColor = Color.white;
    [SerializeField]
    private Color _flashColor = Color.red;

    public void Init(float time)
    {
        gameObject.SetActive(true);

        if (_minuteLabel != null)
        {
            OnUpdateTime = updateTimeLabel;
        }
        else
        {
            OnUpdateTime = updateTimeLabelByOnlySecond;
        }
        _restTime = time;
        OnUpdateTime(time);
    }

    public void StartCount(float time, DefaultDelegate delegateEnd = null)
    {
        gameObject.SetActive(true);

        _restTime = time;
        _delegateEnd = delegateEnd;
        setTimeLabelColor(_originColor);
        // The coroutine is started by name, so StopCoroutine("processCounting") can end it.
        StartCoroutine("processCounting");
    }

    private IEnumerator processCounting()
    {
        while (_restTime > 0)
        {
            // While the game is not started, time is frozen but the loop keeps yielding every
            // frame.
            if (MonoBehaviourSingleton<InGameMain>.Inst.IsGameStart)
            {
                _restTime -= Time.deltaTime;

                // On reaching zero the end delegate fires and the coroutine stops, so the labels
                // keep the last value they showed.
                if (_restTime <= 0)
                {
                    if (_delegateEnd != null)
                    {
                        _delegateEnd();
                    }

                    yield break;
                }

                OnUpdateTime(_restTime);

                // Once the remaining time is at or below _flashingStartTime, the color switches
                // each time _flashInterval seconds of Time.time have passed. With the defaults of
                // 10 and 0.1, it alternates about every 0.1 s during the final ten seconds.
                if (_restTime <= _flashingStartTime && _prevFlashingtime + _flashInterval < Time.time)
                {
                    _prevFlashingtime = Time.time;
                    _isFrash = !_isFrash;
                    setTimeLabelColor(_isFrash ? _flashColor : _originColor);
                }
            }
            yield return null;
        }
    }

    private void updateTimeLabel(float time)
    {
        // Example: 125.7 gives minute 2 and sec 5.7. The second label then shows "05", because
        // values under 10 get a leading zero before truncation.
        int minute = (int)(time / 60);
        float sec = time % 60;

        _minuteLabel.text = minute.ToString();
        _secondLabel.text = (sec < 10) ? "0" + (int)sec : ((int)sec).ToString();
    }
    private void updateTimeLabelByOnlySecond(float time)
    {
        // Shows the total seconds without splitting off minutes, so 75.3 shows "75" and 4.9 shows
        // "04".
        _secondLabel.text = (time < 10) ? "0" + (int)time : ((int)time).ToString();
    }


    private void setTimeLabelColor(Color color)
    {
        // Each label is optional here, so a layout without a minute or colon label still gets its
        // colors changed.
        if (_minuteLabel != null)
        {
            _minuteLabel.color = color;
        }
        if (_colonLabel != null)
        {
            _colonLabel.color = color;
        }
        if (_secondLabel != null)
        {
            _secondLabel.color = color;
        }
    }
}
