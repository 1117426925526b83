using UnityEngine;

/// <summary>
/// A camera shake: Length seconds, starting at Amount and shrinking by DecreaseFactor per second; off
/// unless Use is set.
/// </summary>
[System.Serializable]
public class CameraShakeInfo
{
	public bool Use = false;
	public CameraShakeMode Mode;
	public float Length = 0.0f;
	public float Amount = 0.0f;
	public float DecreaseFactor = 1.0f;
}
