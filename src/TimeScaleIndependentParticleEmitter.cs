using UnityEngine;

public class TimeScaleIndependentParticleEmitter : TimeScaleIndependentUpdate
{
    private ParticleEmitter _particleEmitter;
    
    void Start()
    {
        _particleEmitter = GetComponent<ParticleEmitter>();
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
