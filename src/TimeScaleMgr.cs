/*
 * Merges time-scale requests from several systems into Unity's Time.timeScale, applying the lowest
 * requested value capped at 1. Requests keyed by TIMESCALE_TYPE last until restored, and a scale
 * of 0 is kept apart as a stop request. Timed requests expire through Update, which the owner must
 * call each frame because this class is not a MonoBehaviour. Adds, restores and expiries of the
 * entry that sets the scale recompute it in setLeastScaleTime.
 */
using System.Collections.Generic;
using UnityEngine;

//여러 시스템에서 시간을 다르게 진행시키고 싶을 때 사용
public class TimeScaleMgr
{
    private class RequestTimeScale
    {
        public TIMESCALE_TYPE TimeScaleType;
        public float TimeScale;
        
        public RequestTimeScale(TIMESCALE_TYPE timeScaleType, float timeScale)
        {
            TimeScale = timeScale;
            TimeScaleType = timeScaleType;
        }
    }

    private class DurationTimeScale
    {
        public float TimeScale;
        public float Duration;
        public DefaultDelegate DelFinish;

        public DurationTimeScale(float timeScale, float duration, DefaultDelegate delFinish)
        {
            TimeScale = timeScale;
            Duration = duration;
            DelFinish = delFinish;
        }
    }

    List<RequestTimeScale> _stopTimeScaleList = new List<RequestTimeScale>();
    List<RequestTimeScale> _requestTimeScaleList = new List<RequestTimeScale>();
    List<DurationTimeScale> _durationTimeScaleList = new List<DurationTimeScale>();

    float _tempTimeScale = 1f;

    /// <summary>
    /// Reads and writes the global Time.timeScale directly.
    /// </summary>
    float LeastTimeScale
    {
        get { return Time.timeScale; }
        set { Time.timeScale = value; }
    }

    public void InitTimeScale()
    {
        _stopTimeScaleList.Clear();
        _requestTimeScaleList.Clear();
        _durationTimeScaleList.Clear();
        LeastTimeScale = 1f;
    }

    public void AddRequestRestore(TIMESCALE_TYPE timeScaleType, float timeScale = 0.0f)
    {
        if(timeScaleType == TIMESCALE_TYPE.NONE)
        {
            return;
        }
        
        // A type already active in either list is ignored, so its scale cannot change until it is
        // restored first.
        if (_requestTimeScaleList.Find(data => data.TimeScaleType == timeScaleType) != null ||
            _stopTimeScaleList.Find(data => data.TimeScaleType == timeScaleType) != null)
        {
            return;
        }

        // A scale of exactly 0 goes to the stop list, which also pauses the countdown of timed
        // requests in Update.
        if (timeScale == 0)
        {
            _stopTimeScaleList.Add(new RequestTimeScale(timeScaleType, timeScale));
        }
        else
        {
            _requestTimeScaleList.Add(new RequestTimeScale(timeScaleType, timeScale));
        }
        setLeastScaleTime();
    }

    public void RestoreRequestRestore(TIMESCALE_TYPE timeScaleType)
    {
        _requestTimeScaleList.RemoveAll(data => data.TimeScaleType == timeScaleType);
        _stopTimeScaleList.RemoveAll(data => data.TimeScaleType == timeScaleType);
        setLeastScaleTime();
    }

    public bool IsPlayRequestRestore(TIMESCALE_TYPE timeScaleType)
    {
        if (_requestTimeScaleList.Find(data => data.TimeScaleType == timeScaleType) != null ||
           _stopTimeScaleList.Find(data => data.TimeScaleType == timeScaleType) != null)
        {
            return true;
        }

        return false;
    }

    public void AddDurationRestore(float timeScale, float duration, DefaultDelegate delFinish = null)
    {
        // Zero or negative durations are ignored, and their callback never fires.
        if (duration <= 0f)
        {
            return;
        }

        _durationTimeScaleList.Add(new DurationTimeScale(timeScale, duration, delFinish));
        setLeastScaleTime();
    }

    public void Update()
    {
        // While any stop request is active, timed requests do not count down.
        if (_stopTimeScaleList.Count >= 1)
        {
            return;
        }
        // Iterates backwards so removing an entry does not skip the next one.
        for (int i = _durationTimeScaleList.Count - 1; i >= 0; --i)
        {
            // An entry at or below the current scale is the one setting it, so it counts down with
            // RealTime.deltaTime. Higher entries use Time.deltaTime, which is scaled; at timeScale
            // 0.2, a 0.5 entry loses only a fifth of each frame's real time.
            if (_durationTimeScaleList[i].TimeScale <= LeastTimeScale)
            {
                _durationTimeScaleList[i].Duration -= RealTime.deltaTime;    
            }
            else
            {
                _durationTimeScaleList[i].Duration -= Time.deltaTime;    
            }

            if (_durationTimeScaleList[i].Duration <= 0f)
            {
                if (_durationTimeScaleList[i].DelFinish != null)
                {
                    // The callback runs before the entry is removed and before the scale is
                    // recomputed.
                    _durationTimeScaleList[i].DelFinish();
                }

                _tempTimeScale = _durationTimeScaleList[i].TimeScale;
                _durationTimeScaleList.Remove(_durationTimeScaleList[i]);

                // Only an expiring entry that was setting the scale causes a recompute, since a
                // higher one could not have affected the minimum.
                if (_tempTimeScale <= LeastTimeScale)
                {
                    setLeastScaleTime();
                }
            }
        }
    }

    private void setLeastScaleTime()
    {
        // Starts at 1, so requests above 1 never speed time up. Example: a request at 0.5 and a
        // timed entry at 0.2 give 0.2, and when the timed entry expires the scale returns to 0.5.
        _tempTimeScale = 1f;

        for (int i = 0; i < _stopTimeScaleList.Count; ++i)
        {
            if (_tempTimeScale > _stopTimeScaleList[i].TimeScale)
            {
                _tempTimeScale = _stopTimeScaleList[i].TimeScale;
            }
        }

        for (int i = 0; i < _requestTimeScaleList.Count; ++i)
        {
            if (_tempTimeScale > _requestTimeScaleList[i].TimeScale)
            {
                _tempTimeScale = _requestTimeScaleList[i].TimeScale;
            }
        }

        for (int i = 0; i < _durationTimeScaleList.Count; ++i)
        {
            if (_tempTimeScale > _durationTimeScaleList[i].TimeScale)
            {
                _tempTimeScale = _durationTimeScaleList[i].TimeScale;
            }
        }

        LeastTimeScale = _tempTimeScale;
    }

    /// <summary>
    /// Not a MonoBehaviour, so Unity does not call this; it runs only if something calls it.
    /// </summary>
    void OnDestroy()
    {
        if (_stopTimeScaleList != null)
        {
            for (int i = 0; i < _stopTimeScaleList.Count; ++i)
            {
                _stopTimeScaleList[ i ] = null;
            }
        }
        _stopTimeScaleList = null;
        if (_requestTimeScaleList != null)
        {
            for (int i = 0; i < _requestTimeScaleList.Count; ++i)
            {
                _requestTimeScaleList[ i ] = null;
            }
        }
        _requestTimeScaleList = null;
        if (_durationTimeScaleList != null)
        {
            for (int i = 0; i < _durationTimeScaleList.Count; ++i)
            {
                _durationTimeScaleList[ i ] = null;
            }
        }
        _durationTimeScaleList = null;
    }
}
