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

	protected virtual void OnEnable()
	{
		OnInit();
	}

	protected virtual void Start()
	{
		OnStart();
	}

	protected virtual void OnInit() { }

	protected virtual void OnStart() { }
}
