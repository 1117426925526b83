using UnityEngine;

/// <summary>
/// A skill object's mesh prefab and the up to three animation names it plays in turn; an empty name is
/// skipped.
/// </summary>
[System.Serializable]
public class MeshAnimStuff
{
	public GameObject Mesh;
	public string FirstAnimName = string.Empty;
	public string SecondAnimName = string.Empty;
	public string ThirdAnimName = string.Empty;
}
