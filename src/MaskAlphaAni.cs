/*
 * After waiting LifeTime seconds, fades _MaskAlpha on the renderer's material from 1 down to 0 or
 * below at Speed units per second, then stops.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(Renderer))]
public class MaskAlphaAni : MonoBehaviour {

	public float LifeTime = 2.0f;
	public float Speed = 1.0f;

	void Start ()
	{       
		StartCoroutine(animRoutine());
	}

	IEnumerator animRoutine()
	{
		yield return new WaitForSeconds(LifeTime);
	
		float curAlpha = 1f;
		bool finished = false;

		while(finished == false)
		{
			curAlpha -= Time.deltaTime * Speed;
			// Uses Renderer.material, which gives this renderer its own material instance.
			transform.GetComponent<Renderer>().material.SetFloat("_MaskAlpha", curAlpha);

			if(curAlpha <= 0f)
			{
				finished = true;
			}
			yield return null;
		}
      
	}

}
