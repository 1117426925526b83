/*
 * Base component that measures real elapsed time per frame from Time.realtimeSinceStartup and
 * exposes it as DeltaTime, zeroed while Time.timeScale is 0 unless PauseWhenGameIsPaused is
 * cleared; subclasses call base.Update before reading it.
 */
using UnityEngine;
using System.Collections;

public class TimeScaleIndependentUpdate : MonoBehaviour
{
    private float _previousTimeSinceStartup;

    public float DeltaTime { get; private set; }
    public bool PauseWhenGameIsPaused = true;

    protected virtual void Awake()
    {
        // Baseline so the first frame's delta counts from Awake.
        _previousTimeSinceStartup = Time.realtimeSinceStartup;
    }
    
    protected virtual void Update()
    {
        // Realtime since startup can decrease, so if it does we clamp to 0.
        float newTimeSinceStartup = Time.realtimeSinceStartup;
        DeltaTime = newTimeSinceStartup - _previousTimeSinceStartup;
        _previousTimeSinceStartup = newTimeSinceStartup;

        if (DeltaTime < 0)
        {
            DeltaTime = 0;
        }
        
        // Don't update while paused.
        if (PauseWhenGameIsPaused && Time.timeScale == 0.0f)
        {
            DeltaTime = 0;
        }
    }

    public IEnumerator TimeScaleIndependentWaitForSeconds(float seconds)
    {
        float elapsedTime = 0;
        while (elapsedTime < seconds)
        {
            // Waiting advances only by this component's DeltaTime, so it stalls while the game is
            // paused and pausing is enabled.
            yield return null;

            elapsedTime += DeltaTime;
        }
    }
}
