// NGUI stand-in: UIRoot, the top of a UI tree, laid out for a fixed height in UI units.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	public int manualHeight = 720;

	/// <summary>
	/// Screen height in UI units.
	/// </summary>
	public int activeHeight
	{
		get { return manualHeight; }
	}
}
