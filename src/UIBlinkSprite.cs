/*
 * Fades this object's alpha down and back up in one-second cycles on a coroutine, then fades it
 * out and deactivates it. Calling Blink again stops the running cycle and starts over.
 */
using System.Collections;
using UnityEngine;

public class UIBlinkSprite : MonoBehaviour {

	public void Blink( float duration = 0.0f ) {
		if ( gameObject.activeInHierarchy == false ) {
			return;
		}

		StopAllCoroutines();
		StartCoroutine( blink( duration ) );
	}

	private IEnumerator blink( float duration ) {
		TweenAlpha.Begin( gameObject, 0.01f, 1.0f );
		yield return new WaitForSeconds( 0.01f );

		float elapsedTime = 0.0f;

		// A duration of 0 loops until the coroutine is stopped. Otherwise elapsedTime counts
		// cycles, not seconds: a duration of 2 runs at 0, 1 and 2, which is three cycles.
		while ( duration == 0.0f || elapsedTime <= duration ) {
			TweenAlpha.Begin( gameObject, 0.5f, 0.0f );
			yield return new WaitForSeconds( 0.5f );

			TweenAlpha.Begin( gameObject, 0.5f, 1.0f );
			yield return new WaitForSeconds( 0.5f );

			elapsedTime++;
		}

		TweenAlpha to = TweenAlpha.Begin( gameObject, 0.1f, 0.0f );
		yield return new WaitForSeconds( 0.1f );
		to.enabled = false;

		NGUITools.SetActive( gameObject, false );
	}
}
