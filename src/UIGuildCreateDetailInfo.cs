/*
 * Lets the user pick a minimum level for a new guild, from 1 to 99, with down and up buttons. Each
 * change goes through OnRefreshLevelButtons, which clamps the value, sets both buttons and writes
 * the number to the label.
 */
using UnityEngine;

public class UIGuildCreateDetailInfo : MonoBehaviour
{
	public const int GuildRegisterMaxLevel = 99;

	[SerializeField]
	private UILabel _guildNameLabel;

	[SerializeField]
	private UILabel _minLevelLabel;

	[SerializeField]
	private UIButton _minLevelDownButton;

	[SerializeField]
	private UIButton _minLevelUpButton;

	[SerializeField]
	private UIGuildFlagIconInfo _guildFlag;

	[SerializeField]
	private UISprite _languageFlag;

	[SerializeField]
	private UILabel _noticeLabel;

	[SerializeField]
	private UILabel _costLabel;

	private int _minLevel;

	private void OnDestroy()
	{
		_guildNameLabel = null;
		_minLevelLabel = null;
		_minLevelDownButton = null;
		_minLevelUpButton = null;
		_guildFlag = null;
		_languageFlag = null;
		_noticeLabel = null;
		_costLabel = null;
	}

	/// <summary>
	/// Init resets the level to 1 and refreshes the buttons and the label.
	/// </summary>
	public void Init()
	{
		_minLevel = 1;
		OnRefreshLevelButtons();
	}

	public void OnClick_LevelDown()
	{
		// The value can reach 0 here; the refresh right after pulls it back to 1.
		_minLevel--;
		OnRefreshLevelButtons();
	}

	public void OnClick_LevelUp()
	{
		_minLevel++;
		OnRefreshLevelButtons();
	}

	public void OnRefreshLevelButtons()
	{
		// The clamp runs before the buttons are set. At 99, a LevelUp click gives 100, the clamp
		// turns it back to 99, and the up button stays disabled.
		_minLevel = Mathf.Max(_minLevel, 1);
		_minLevel = Mathf.Min(_minLevel, 99);
		_minLevelDownButton.enabled = _minLevel > 1;
		_minLevelUpButton.enabled = _minLevel < 99;
		_minLevelLabel.text = _minLevel.ToString();
	}

	public void OnClick_SetGuildFlag()
	{
	}

	public void OnClick_SetLanguage()
	{
	}

	public void OnClick_Create()
	{
	}
}
