/*
 * Holds the scene references for the guild battle panel: the player's guild flag, name, score and
 * rank labels, a recycling guild list, and labels for the browsing count, points and remaining
 * time.
 */
using UnityEngine;

public class UIGuildBattleDetailInfo : MonoBehaviour
{
	[SerializeField]
	private UIGuildFlagIconInfo _myGuildFlag;

	[SerializeField]
	private UILabel _myGuildNameLabel;

	[SerializeField]
	private UILabel _myGuildScoreLabel;

	[SerializeField]
	private UILabel _myGuildRankLabel;

	[SerializeField]
	private UIDraggableRecyclePanel _dragPanelGuildList;

	[SerializeField]
	private UILabel _browsingCountLabel;

	[SerializeField]
	private UILabel _guildPointLabel;

	[SerializeField]
	private UILabel _restTime;

	/// <summary>
	/// Drops every serialized reference when the object is destroyed.
	/// </summary>
	private void OnDestroy()
	{
		_myGuildFlag = null;
		_myGuildNameLabel = null;
		_myGuildScoreLabel = null;
		_myGuildRankLabel = null;
		_dragPanelGuildList = null;
		_browsingCountLabel = null;
		_guildPointLabel = null;
		_restTime = null;
	}

	public void Init()
	{
	}

	public void OnClick_Start()
	{
	}
}
