/*
 * Scales the object once, on its first enable, by the 1280x720 aspect divided by the screen
 * aspect.
 */
using UnityEngine;

public class UIResizeByResolution : MonoBehaviour
{
	private bool IsStart;
	private	Vector3 _originScale = Vector3.one;

	void Awake()
	{
		_originScale = this.transform.localScale;
		IsStart = false;
	}

	void OnEnable()
	{
		if (IsStart) return;
		IsStart = true;

		float orignRatio = 1280f/720f;
		float curRatio = NGUITools.screenSize.x / NGUITools.screenSize.y;
		// Example: a 2:1 screen gives 1.778 / 2 = 0.889, shrinking the object.
		float changeRatio = orignRatio / curRatio;
		this.transform.localScale = _originScale * changeRatio;
	}
}
