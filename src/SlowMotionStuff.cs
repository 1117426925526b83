using UnityEngine;

/// <summary>
/// An animation that, with chance SlowMotionChanceRate (0..1), slows to SlowMotionScale from
/// SlowMotionStartTime seconds on; with an effect and a sound.
/// </summary>
[System.Serializable]
public class SlowMotionStuff
{
	public AnimStuff Anim = new AnimStuff();
	public ParticleStuff Fx = new ParticleStuff();
	public SoundStuff Snd = new SoundStuff();
	public float SlowMotionStartTime = 0.0f;
	public float SlowMotionChanceRate = 0.0f;
	public float SlowMotionScale = 1.0f;
}
