/*
 * Steps the attached ParticleSystem and its children each frame by the base class's real-time
 * DeltaTime without restarting it.
 */
using UnityEngine;

public class TimeScaleIndependentParticleSystem : TimeScaleIndependentUpdate
{
    private ParticleSystem _particleSystem;
    
    void Start()
    {
        _particleSystem = GetComponent<ParticleSystem>();
    }

    protected override void Update()
    {
        base.Update();

        _particleSystem.Simulate(DeltaTime, true, false);
    }
}
