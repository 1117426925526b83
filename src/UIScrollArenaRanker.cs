using UnityEngine;

/// <summary>
/// One row of the arena ranking: rank (medal sprite for 1 to 3), change since yesterday, face and
/// name, and points. Tapping it opens that player's details.
/// </summary>
public class UIScrollArenaRanker : UIScrollListBase
{
	[SerializeField] private UISprite _sprRank = null;
	[SerializeField] private UILabel _lblRank = null;
	[SerializeField] private UISprite _sprRankMove = null;
	[SerializeField] private UILabel _lblRankMove = null;
	[SerializeField] private UICharFace _uiCharFace = null;
	[SerializeField] private UILabel _lblScore = null;

	private UIArenaSingle _parent = null;
	private int _index = 0;

	public void Init(UIArenaSingle parent, int index, int ranking, int rankingMove, int badgeID, CHARACTERCLASS charClass, string nickName, int score)
	{
		_parent = parent;
		_index = index;

		bool isMedal = ranking > 0 && ranking <= 3;
		_sprRank.gameObject.SetActive(isMedal);
		_lblRank.gameObject.SetActive(!isMedal);
		if (isMedal)
		{
			_sprRank.spriteName = Text.Str("icon_grade_", ranking);
		}
		else
		{
			_lblRank.text = ranking > 0 ? ranking.ToString() : "-";
		}

		// A positive move is a climb, a negative one a drop; no change hides the marker.
		_sprRankMove.gameObject.SetActive(rankingMove != 0);
		_lblRankMove.gameObject.SetActive(rankingMove != 0);
		_sprRankMove.spriteName = rankingMove > 0 ? "icon_rank_up" : "icon_rank_down";
		_lblRankMove.text = Mathf.Abs(rankingMove).ToString();

		_uiCharFace.Init(badgeID, charClass, nickName, string.Empty);
		_lblScore.text = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(102223), score.ToString());
	}

	public void OnClick_DetailInfo()
	{
		if (_parent == null)
		{
			return;
		}
		_parent.ShowPlayerDetailInfo(_index);
	}
}
