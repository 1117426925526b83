using UnityEngine;

/// <summary>
/// A gate wall of a stage room. While closed its box collider blocks the way; opening it turns
/// the collider off.
/// </summary>
public class EnvObjectWall : MonoBehaviour
{
	private bool _open = false;
	private BoxCollider _boxCollider = null;

	public BoxCollider BoxCollider
	{
		get
		{
			if (_boxCollider == null)
			{
				_boxCollider = GetComponent<BoxCollider>();
			}
			return _boxCollider;
		}
	}

	public bool Open
	{
		get { return _open; }
		set
		{
			_open = value;
			if (BoxCollider != null)
			{
				BoxCollider.enabled = !_open;
			}
		}
	}
}
