/*
 * Each time the object is enabled, waits DestroyAfterTime seconds and then recycles it; disabling
 * it cancels the pending wait.
 */
using UnityEngine;
using System.Collections;

public class AutoDestroy : MonoBehaviour
{
    public float DestroyAfterTime = 1.0f;

	private void OnEnable()
    {
		StartCoroutine(autoDestroy());
	}

    private void OnDisable()
    {
		StopAllCoroutines();
    }

	private IEnumerator autoDestroy()
	{
		yield return new WaitForSeconds(DestroyAfterTime);
        this.gameObject.Recycle();
	}
}
