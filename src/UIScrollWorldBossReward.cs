/*
 * Displays one row of the world boss reward table. A non-zero Reward_ranking shows a medal sprite,
 * while 0 means a percentage bracket shown as a label; the row then shows the reward group's icon
 * and amount.
 */
using UnityEngine;

public class UIScrollWorldBossReward : UIScrollListBase
{
	[SerializeField] private UISprite _sprRank = null;
	[SerializeField] private UILabel _lblRank = null;
	[SerializeField] private UISprite _sprReward1 = null;
	[SerializeField] private UILabel _lblReward1 = null;
	[SerializeField] private UISprite _sprReward2 = null;
	[SerializeField] private UILabel _lblReward2 = null;

	public void Init(WorldBossRewardData worldBossRewardData)
	{
		if (null == worldBossRewardData)
			return;

		if (0 != worldBossRewardData.Reward_ranking)
		{
			_sprRank.gameObject.SetActive(true);
			_lblRank.gameObject.SetActive(false);

			switch (worldBossRewardData.Reward_ranking)
			{
				case 1:
					_sprRank.spriteName = "icon_grade_1";
					break;
				case 2:
					_sprRank.spriteName = "icon_grade_2";
					break;
				case 3:
					_sprRank.spriteName = "icon_grade_3";
					break;
			}
		}
		else
		{
			_sprRank.gameObject.SetActive(false);
			_lblRank.gameObject.SetActive(true);

			// Equal bounds form a single percentage such as 5%; otherwise both bounds form a range
			// such as 1%~5%.
			if (worldBossRewardData.ranking_min == worldBossRewardData.ranking_max)
			{
				_lblRank.text = Text.Str(worldBossRewardData.ranking_min.ToString(), "%");
			}
			else
			{
				_lblRank.text = Text.Str(worldBossRewardData.ranking_min.ToString(), "%~", worldBossRewardData.ranking_max.ToString(), "%");
			}
		}

        // The icon is picked from the reward type and the label shows the amount of the reward
        // group.
        GameUIMgr.Inst.SetGoodsIcon(worldBossRewardData.StructREWARDGROUP.reward_type, ref _sprReward1);
		_lblReward1.text = worldBossRewardData.StructREWARDGROUP.Reward_amount.ToString();
	}
}
