using UnityEngine;

/// <summary>
/// An animation with the effects and sounds that go with it.
/// </summary>
[System.Serializable]
public class NormalStuff
{
	public AnimStuff Anim = new AnimStuff();
	public ParticleStuff[] Fx = new ParticleStuff[0];
	public SoundStuff[] Snd = new SoundStuff[0];
}
