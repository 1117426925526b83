using UnityEngine;

/// <summary>
/// The dissolve a character plays when it dies: shader, pattern texture, edge colour and speed.
/// </summary>
[System.Serializable]
public class DeathMaterial
{
	public Shader DissolveShader;
	public Texture DissolvePattern;
	public Color DissolveEmissionColor = Color.white;
	public float DissolveSpeed = 1.0f;
}
