// NGUI stand-in: UIProgressBar, a value from 0 to 1 and its foreground widget; nothing is drawn.
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
	[SerializeField] protected UIWidget mFG;
	[SerializeField] protected float mValue = 1f;

	public UIWidget foregroundWidget
	{
		get { return mFG; }
		set { mFG = value; }
	}

	public float value
	{
		get { return mValue; }
		set { mValue = Mathf.Clamp(value, 0f, 1f); }
	}
}
