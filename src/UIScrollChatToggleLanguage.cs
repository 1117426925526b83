using UnityEngine;

/// <summary>
/// One language of the chat language list: its name and a toggle whose changes go back to the
/// chat window for this row.
/// </summary>
public class UIScrollChatToggleLanguage : UIScrollListBase
{
	[SerializeField] private UILabel _lblLanguage = null;
	[SerializeField] private UIToggle _toggle = null;

	private UIChat _parent = null;

	public void Init(UIChat parent, SystemLanguage language, bool isOn)
	{
		_parent = parent;
		_lblLanguage.text = language.ToString();
		_toggle.value = isOn;
	}

	public void OnChange_Toggle()
	{
		if (_parent == null || ListItem == null)
		{
			return;
		}
		_parent.OnClickMultiLanguageInfo(ListItem.Index, _toggle.value);
	}
}
