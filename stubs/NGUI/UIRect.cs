// NGUI stand-in: UIRect, the common base of widgets and panels (alpha, cached transform, init hooks).
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	public Transform cachedTransform { get { return transform; } }

	public abstract float alpha { get; set; }

	/// <summary>
	/// Alpha multiplied by the alphas of the panels above.
	/// </summary>
	public abstract float finalAlpha { get; }

	// NGUI order: OnInit first from Start, then again on each later enable.
	protected virtual void OnEnable()
	{
		if (m_started)
			OnInit();
	}

	protected virtual void Start()
	{
		OnInit();
		OnStart();
	}

	protected virtual void OnInit() { }

	protected virtual void OnStart() { }
}
