using UnityEngine;

/// <summary>
/// One renderer of a character with the colours and shader it had before any damage tint or dissolve.
/// </summary>
[System.Serializable]
public class DamageMaterial
{
	public Renderer DamageTargetRenderer;
	public Color HightlightColor = Color.white;
	public Color ShadowColor = Color.white;
	public Shader OriginShader;
}
