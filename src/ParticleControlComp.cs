using UnityEngine;

/// <summary>
/// One UI effect: the particle systems and/or animation under this object. Play shows and starts
/// them, Stop stops and hides them, GetDuration is the longest of their lengths.
/// </summary>
public class ParticleControlComp : MonoBehaviour
{
	private ParticleSystem[] getParticles()
	{
		return GetComponentsInChildren<ParticleSystem>(true);
	}

	public void Play()
	{
		gameObject.SetActive(true);

		ParticleSystem[] particles = getParticles();
		for (int i = 0; i < particles.Length; ++i)
		{
			particles[i].Clear();
			particles[i].enableEmission = true;
			particles[i].Play();
		}

		Animation anim = GetComponent<Animation>();
		if (anim != null)
		{
			anim.Stop();
			anim.Play();
		}
	}

	public void Stop()
	{
		ParticleSystem[] particles = getParticles();
		for (int i = 0; i < particles.Length; ++i)
		{
			particles[i].enableEmission = false;
			particles[i].Clear();
		}

		Animation anim = GetComponent<Animation>();
		if (anim != null)
		{
			anim.Stop();
		}

		gameObject.SetActive(false);
	}

	public float GetDuration()
	{
		float duration = 0.0f;

		ParticleSystem[] particles = getParticles();
		for (int i = 0; i < particles.Length; ++i)
		{
			duration = Mathf.Max(duration, particles[i].startLifetime);
		}

		Animation anim = GetComponent<Animation>();
		if (anim != null && anim.clip != null)
		{
			duration = Mathf.Max(duration, anim.clip.length);
		}

		return duration;
	}
}
