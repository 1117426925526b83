/*
 * Holds a search label and a recycling guild list for the panel that UIGuild shows first after its
 * Init.
 */
using UnityEngine;

public class UIGuildRecommandDetailInfo : MonoBehaviour
{
	[SerializeField]
	private UILabel _searchLabel;

	[SerializeField]
	private UIDraggableRecyclePanel _dragPanelGuildList;

	private void OnDestroy()
	{
		_searchLabel = null;
		_dragPanelGuildList = null;
	}

	public void Init()
	{
	}

	public void OnClick_Search()
	{
	}

	public void OnClick_ShowRegisterInfo()
	{
	}

	public void OnClick_Refresh()
	{
	}
}
