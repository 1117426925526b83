using UnityEngine;

/// <summary>
/// Stops game time for PauseDuration seconds.
/// </summary>
[System.Serializable]
public class PauseStuff
{
	public float PauseDuration = 0.0f;
}
