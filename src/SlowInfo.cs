using UnityEngine;

/// <summary>
/// One slow-motion step: after Start seconds the time scale is Scale for Duration seconds.
/// </summary>
[System.Serializable]
public class SlowInfo
{
	public float Start = 0.0f;
	public float Scale = 1.0f;
	public float Duration = 0.0f;
}
