/*
 * Draws a guild flag from three stacked sprites. Init sets each sprite's name and then a fixed
 * depth, so the pattern draws over the background and the outline draws on top.
 */
using UnityEngine;

public class UIGuildFlagIconInfo : MonoBehaviour
{
	[SerializeField]
	private UISprite _backgroundSprite;

	[SerializeField]
	private UISprite _patternSprite;

	[SerializeField]
	private UISprite _outLineSprite;

	/// <summary>
	/// The defaults 30, 31 and 32 keep the three layers in order, and they can be changed in the
	/// Inspector.
	/// </summary>
	[SerializeField]
	private int _backgroundDepth = 30;

	[SerializeField]
	private int _patternDepth = 31;

	[SerializeField]
	private int _outLineDepth = 32;

	private void OnDestroy()
	{
		_backgroundSprite = null;
		_patternSprite = null;
		_outLineSprite = null;
	}

	public void Init(string bgName, string patternName, string outLineName)
	{
		_backgroundSprite.spriteName = bgName;
		_patternSprite.spriteName = patternName;
		_outLineSprite.spriteName = outLineName;
		_backgroundSprite.depth = _backgroundDepth;
		_patternSprite.depth = _patternDepth;
		_outLineSprite.depth = _outLineDepth;
	}
}
