using UnityEngine;

/// <summary>
/// One line of a package's contents: an icon and its text.
/// </summary>
public class UIShopItemSimpleInfo : UIScrollListBase
{
	[SerializeField] private UISprite _sprIcon = null;
	[SerializeField] private UILabel _lblInfo = null;

	public bool Init(string atlasName, string spriteName, string info)
	{
		if (_sprIcon == null || _lblInfo == null)
		{
			return false;
		}

		ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetItemIcon(atlasName, spriteName, ref _sprIcon);
		_lblInfo.text = info;
		return true;
	}
}
