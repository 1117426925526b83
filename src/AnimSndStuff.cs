using UnityEngine;

/// <summary>
/// An animation with one sound.
/// </summary>
[System.Serializable]
public class AnimSndStuff
{
	public AnimStuff Anim = new AnimStuff();
	public SoundStuff Snd = new SoundStuff();
}
