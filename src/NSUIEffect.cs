/*
 * Plays delayed sound and particle entries. After a fixed duration it stops every coroutine, calls
 * the finish callback and hides the object. Play stores the callback and starts one coroutine per
 * entry plus one timer. Stop halts the particles and hides the object without calling the
 * callback.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class UISndStuff {
	public AudioClip	AudioClip;
	[Range(0.0f, 1.0f)]public float Volume = 1.0f;
}

[System.Serializable]
public class UIFXStuff {
	[Range(0.0f, 10.0f)]public float	DelayTime;
	public UISndStuff	Snd;
	/// <summary>
	/// Fx may be null; Stop, play and processPlay check it.
	/// </summary>
	public ParticleControlComp Fx;	// 파티클, 트레일, 애니메이션 중 하나.
}

public class NSUIEffect : MonoBehaviour {
	
	[SerializeField]UIFXStuff[]			_fx;
	[SerializeField]float				_duration = 1.0f;
	DefaultDelegate						_callbackOnFinished;
	
	public float	Duration { get { return _duration; } }
	
	public void Stop() {
		
		for (int i = 0; i < _fx.Length; ++i) {
			if (_fx[i].Fx != null)
				_fx[i].Fx.Stop();
		}
		
		gameObject.SetActive(false);
	}
	
	public float Play(DefaultDelegate	callbackOnFinished = null) {
		
		// Deactivating first resets an already active object, and in Unity this also stops any
		// coroutines still running from an earlier Play.
		gameObject.SetActive(false);
		gameObject.SetActive(true);
		_callbackOnFinished = callbackOnFinished;
		return play();
	}
	
	float play() {
		float	animDuration = 0.0f;
		for (int i = 0; i < _fx.Length; ++i) {
			if (_fx[i].Fx != null)
				animDuration = _fx[i].Fx.GetDuration();
			
			Debug.Log(Text.Str("##[Info] animDuration : ", animDuration));
			StartCoroutine(processPlay(_fx[i]));
		}
		
		StartCoroutine(processDuration(_duration));
		return animDuration;
	}
	
	IEnumerator processDuration(float duration) {
		
		yield return new WaitForSeconds(duration);
		
		// Cancels any entry still waiting on its delay, so its sound and particle never start.
		StopAllCoroutines();
		if (_callbackOnFinished != null)
			_callbackOnFinished();
		
		gameObject.SetActive(false);
	}
	
	IEnumerator processPlay(UIFXStuff fx) {
		
		if (fx.Fx != null)
			fx.Fx.Stop();
		
		yield return new WaitForSeconds(fx.DelayTime);
		
		ImmortalMonoBehaviourSingleton<AudioMgr>.Inst.EFMPlay(fx.Snd.AudioClip, fx.Snd.Volume);
		
		if (fx.Fx != null)
			fx.Fx.Play();
		
		yield return null;
	}
}
