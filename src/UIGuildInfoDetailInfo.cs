/*
 * Holds the scene references for the guild info panel: flag, name, master name, language icon,
 * auto-join level, notice, member count, and two recycling lists for skills and members.
 */
using UnityEngine;

public class UIGuildInfoDetailInfo : MonoBehaviour
{
	[SerializeField]
	private UIGuildFlagIconInfo _flagIcon;

	[SerializeField]
	private UILabel _nameLabel;

	[SerializeField]
	private UILabel _masterNameLabel;

	[SerializeField]
	private UISprite _languageSprite;

	[SerializeField]
	private UILabel _autoJoinLevelLabel;

	[SerializeField]
	private UIDraggableRecyclePanel _dragPanelSkillList;

	[SerializeField]
	private UILabel _noticeLabel;

	[SerializeField]
	private UILabel _memberCountLabel;

	[SerializeField]
	private UIDraggableRecyclePanel _dragPanelMemberList;

	/// <summary>
	/// Clears each serialized reference on destroy, the same way the other guild panels do.
	/// </summary>
	private void OnDestroy()
	{
		_flagIcon = null;
		_nameLabel = null;
		_masterNameLabel = null;
		_languageSprite = null;
		_autoJoinLevelLabel = null;
		_dragPanelSkillList = null;
		_noticeLabel = null;
		_memberCountLabel = null;
		_dragPanelMemberList = null;
	}

	public void Init()
	{
	}

	public void OnClick_Management()
	{
	}

	public void OnClick_SkillInfo()
	{
	}

	public void OnClick_ManageApplicant()
	{
	}
}
