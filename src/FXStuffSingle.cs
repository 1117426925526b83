using UnityEngine;

/// <summary>
/// One effect and one sound played together.
/// </summary>
[System.Serializable]
public class FXStuffSingle
{
	public ParticleStuff Fx = new ParticleStuff();
	public SoundStuff Snd = new SoundStuff();
}
