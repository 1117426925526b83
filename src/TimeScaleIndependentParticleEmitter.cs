using UnityEngine;

public class TimeScaleIndependentParticleEmitter : TimeScaleIndependentUpdate
{
    private ParticleEmitter _particleEmitter;
    
    void Start()
    {
        _particleEmitter = GetComponent<ParticleEmitter>();
        // It simulates only while time is stopped, so it must keep its real-time delta then.
        PauseWhenGameIsPaused = false;
    }

    protected override void Update()
    {
        base.Update();

		// Simulates only while time is stopped. At normal speed the emitter advances by itself.
		if (Time.timeScale <= 0.0f && _particleEmitter != null)
		{
            _particleEmitter.Simulate(DeltaTime);
        }
    }
}
