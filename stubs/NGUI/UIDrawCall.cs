// NGUI stand-in: UIDrawCall. Nothing is drawn, so widgets never hold one; the clipping modes remain.
using UnityEngine;

public class UIDrawCall : MonoBehaviour
{
	public enum Clipping
	{
		None,
		TextureMask,
		SoftClip,
		ConstrainButDontClip,
	}

	public int renderQueue;
}
