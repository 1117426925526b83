using UnityEngine;

/// <summary>
/// Plays its clip as an effect sound each time the component is enabled, or when Play is called;
/// playing again restarts the clip.
/// </summary>
public class PlayAudioClip : MonoBehaviour
{
	public AudioClip Clip;
	public float Volume = 1.0f;

	private AudioSource _source = null;

	void OnEnable()
	{
		Play();
	}

	public void Play()
	{
		if (Clip == null)
		{
			return;
		}

		if (_source == null)
		{
			_source = GetComponent<AudioSource>();
			if (_source == null)
			{
				_source = gameObject.AddComponent<AudioSource>();
			}
		}

		_source.clip = Clip;
		_source.volume = Volume * ImmortalMonoBehaviourSingleton<AudioMgr>.Inst.EFMVolume;
		_source.Play();
	}
}
