using UnityEngine;

/// <summary>
/// A sound clip played after DelayTime seconds at Volume (0..1); no clip plays nothing.
/// </summary>
[System.Serializable]
public class SoundStuff
{
	public AudioClip SoundName;
	public float DelayTime = 0.0f;
	public float Volume = 1.0f;
}
