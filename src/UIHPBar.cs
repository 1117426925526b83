/*
 * Shows an HP bar with a trailing shadow bar: increases move both bars at once, while decreases
 * drop the main bar at once and let the shadow drain in a coroutine.
 */
using UnityEngine;
using System.Collections;
using ForDev;

public class UIHPBar : MonoBehaviour
{
	public delegate void delegateFinishiedShadowBar();
	public delegateFinishiedShadowBar OnFinishedShadowBarAnim;

	public UIProgressBar Bar;
	public UIProgressBar Shadow;
	[SerializeField] UILabel _lblHp;

	bool _waitProcessShadowBar = false;
	/// <summary>
	/// True when no drain is running; a drop during a drain only lowers the main bar, and the
	/// running loop catches up.
	/// </summary>
	bool _fininshed = true;
	#region Property

	public bool Finished
	{
		set { _fininshed = value ; }
	}

	#endregion

	public void Go()
	{
		_waitProcessShadowBar = false;
	}
	void Start()
	{
		_fininshed = true;
		_waitProcessShadowBar = false;
	}
	public void SetHP(float value, bool wait = false)
	{
		Bar.value = value;

		// Bar의 값을 키우면 ShadowBar도 같이 키움
		if (Bar.value >= Shadow.value) 
		{
			Shadow.value = Bar.value;
			return;
		}

		// 들어온 값이 Shadow의 값보다 작으면 Bar는 먼저 줄어들고 
		// Shadow는 Bar와 Shadow의 값이 같을때까지 천천이 줄어듦
		if (!_fininshed) 
			return;
		
		_fininshed = false;
		_waitProcessShadowBar = wait;
		
		if (gameObject.activeInHierarchy) {
			StartCoroutine("processShadowBar");
		} else {
			// Coroutines cannot start on an inactive object, so the shadow jumps to the bar.
			Shadow.value = Bar.value;
			if (OnFinishedShadowBarAnim != null)
				OnFinishedShadowBarAnim();
		}
	}

	public void SetHP(float HP, float maxHP)
	{
		SetHP(HP/maxHP);
		_lblHp.text = (int)HP + "/" + (int)maxHP;
	}

	IEnumerator processShadowBar()
	{
		yield return new WaitForSeconds(0.3f);

		// After a 0.3 s pause the shadow drains 0.5 per second; while wait is set, the loop idles
		// until Go clears it.
		while (Bar.value < Shadow.value) {
			if (!_waitProcessShadowBar)
				Shadow.value -= Time.deltaTime * 0.5f;

			yield return null;
		}

		_fininshed = true;

		if (OnFinishedShadowBarAnim != null)
			OnFinishedShadowBarAnim();
	}

	void OnDestroy()
	{
		Bar = null;
		Shadow = null;
		_lblHp = null;
	}
}
