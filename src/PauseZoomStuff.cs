using UnityEngine;

/// <summary>
/// An effect and sound with a camera zoom (ZoomDist forward, ZoomRot roll, from ZoomStartTime over
/// ZoomDuration) and a pause of PauseDuration seconds.
/// </summary>
[System.Serializable]
public class PauseZoomStuff
{
	public ParticleStuff Fx = new ParticleStuff();
	public SoundStuff Snd = new SoundStuff();
	public float ZoomDist = 0.0f;
	public float ZoomRot = 0.0f;
	public float ZoomStartTime = 0.0f;
	public float ZoomDuration = 0.0f;
	public float PauseDuration = 0.0f;
}
