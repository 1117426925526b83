using UnityEngine;

/// <summary>
/// Effects and sounds played together; every entry starts with its own delay.
/// </summary>
[System.Serializable]
public class FXStuff
{
	public ParticleStuff[] Fx = new ParticleStuff[0];
	public SoundStuff[] Snd = new SoundStuff[0];
}
