using UnityEngine;

/// <summary>
/// One bracket of the arena season rewards: the rank (medal sprite for 1 to 3) or rank range, and
/// the points it pays.
/// </summary>
public class UIScrollArenaReward : UIScrollListBase
{
	[SerializeField] private UISprite _sprRank = null;
	[SerializeField] private UILabel _lblRank = null;
	[SerializeField] private UISprite _sprReward = null;
	[SerializeField] private UILabel _lblReward = null;

	public void Init(ArenaData.REWARDGROUP reward)
	{
		// Ranks 1 to 3 show the sprite "icon_grade_" plus the rank, and any other positive rank
		// shows as a number. A rank of 0 or below falls back to the Min~Max range, for example
		// "4~10", or to one number when Min equals Max.
		bool isMedal = reward.Reward_Ranking > 0 && reward.Reward_Ranking <= 3;
		_sprRank.gameObject.SetActive(isMedal);
		_lblRank.gameObject.SetActive(!isMedal);
		if (isMedal)
		{
			_sprRank.spriteName = Text.Str("icon_grade_", reward.Reward_Ranking);
		}
		else if (reward.Reward_Ranking > 0)
		{
			_lblRank.text = reward.Reward_Ranking.ToString();
		}
		else if (reward.Reward_Ranking_Min == reward.Reward_Ranking_Max)
		{
			_lblRank.text = reward.Reward_Ranking_Min.ToString();
		}
		else
		{
			_lblRank.text = Text.Str(reward.Reward_Ranking_Min, "~", reward.Reward_Ranking_Max);
		}

		// Every point type other than GUILDPOINT is shown with the topaz icon.
		CURRENCY currency = reward.Reward_PointType == POINTTYPE.GUILDPOINT ? CURRENCY.GUILDPOINT : CURRENCY.TOPAZ;
		ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetIconByCurrency(currency, ref _sprReward);
		_lblReward.text = reward.Reward_Point.ToString("#,0");
	}
}
