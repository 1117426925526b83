using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One chat line. LabelContent shows the text; tapping the line asks the chat window to show its
/// sender. ListPosNumber holds the clickable spans of the text (the first one is the name).
/// </summary>
public class UIScrollChatLabel : UIScrollListBase
{
	public UILabel LabelContent;

	private UIChat _parent = null;
	private List<Vector2> _listPosNumber = null;

	public void Init(UIChat parent, string content, List<Vector2> listPosNumber)
	{
		_parent = parent;
		_listPosNumber = listPosNumber;
		LabelContent.text = content;
	}

	public void OnClick_Label()
	{
		if (_parent == null || ListItem == null || _listPosNumber == null || _listPosNumber.Count == 0)
		{
			return;
		}
		_parent.OnClickChatItem(ListItem.Index, 0);
	}
}
