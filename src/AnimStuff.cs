using UnityEngine;

/// <summary>
/// An animation clip by name, cross-faded over BlendAnimLength seconds (0 plays it directly); AnimMoveCurve
/// moves the character while it plays, passing colliders up to ColliderPassGradeInAnimMove.
/// </summary>
[System.Serializable]
public class AnimStuff
{
	public string AnimationName = string.Empty;
	public float BlendAnimLength = 0.0f;
	public AnimationCurve AnimMoveCurve = new AnimationCurve();
	public int ColliderPassGradeInAnimMove = 0;
}
