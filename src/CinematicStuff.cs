using UnityEngine;

/// <summary>
/// An animation with effects and sounds, shown through cinematic camera shot CinematicCameraIndex
/// (-1: no cinematic camera).
/// </summary>
[System.Serializable]
public class CinematicStuff
{
	public AnimStuff Anim = new AnimStuff();
	public ParticleStuff[] Fx = new ParticleStuff[0];
	public SoundStuff[] Snd = new SoundStuff[0];
	public int CinematicCameraIndex = -1;
}
