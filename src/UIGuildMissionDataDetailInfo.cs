/*
 * Holds the labels, progress slider and reward icon for one guild mission entry.
 * UIGuildMissionDetailInfo keeps an array of these entries.
 */
using UnityEngine;

public class UIGuildMissionDataDetailInfo : MonoBehaviour
{
	[SerializeField]
	private UILabel _restTimeLabel;

	[SerializeField]
	private UILabel _missionTitleLabel;

	[SerializeField]
	private UILabel _missionDescLabel;

	[SerializeField]
	private UISlider _progressBar;

	[SerializeField]
	private UILabel _progressLabel;

	[SerializeField]
	private UISprite _rewardItemSprite;

	[SerializeField]
	private UILabel _rewardItemCountLabel;

	/// <summary>
	/// Releases each reference on destroy, including the progress slider.
	/// </summary>
	private void OnDestroy()
	{
		_restTimeLabel = null;
		_missionTitleLabel = null;
		_missionDescLabel = null;
		_progressBar = null;
		_progressLabel = null;
		_rewardItemSprite = null;
		_rewardItemCountLabel = null;
	}

	public void Init()
	{
	}

	public void OnClick_GetReward()
	{
	}
}
