/*
 * Animates an experience bar from a starting level and total toward a gained amount, then runs a
 * chain of level-up tooltips before calling a finish delegate. ShowExp stores the targets and
 * either shows a capped bar at once or starts processShowExp, which eases the total over the
 * duration and reloads level thresholds as each level is crossed. When the bar is done,
 * showTooltipLevelUp shows one tooltip per gained level and passes itself as each tooltip's
 * callback. skipExpGrowth stops the animation and enters the same chain directly. The level fields
 * are shared state that the chain advances.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using masquerade_netmodule;

public class UIControlExpGrowth : MonoBehaviour {

	[SerializeField]private UILabel	_curLv;
	[SerializeField]private UISprite _lvUpImg;
	[SerializeField]private UISprite _lvMaxImg;
	[SerializeField]private UISlider _expBar;
	[SerializeField]private UILabel _expTxt;

	/// <summary>
	/// _oldLevel moves up by one for each tooltip shown, while _newLevel stays the target level;
	/// the tooltip chain ends when the two meet.
	/// </summary>
	int	_oldLevel			= 0;
	int	_newLevel			= 0;
	private int _newskillindex = 0;
	private List<NewSkillInfo>	_newSkillInfo;

	DefaultDelegate _deleFinish = null;
	DefaultDelegate _deleLevelupFinish = null;
	float _duration = 2.0f;
	public void ShowExp( int curLv, int finalLv, int curExp, int addExp
						, float duration = 2.0f, DefaultDelegate deleFinish = null, List<NewSkillInfo> newSkillInfo = null, DefaultDelegate islevelup = null)
	{
		_duration = duration;
		_deleFinish = deleFinish;
		
		_oldLevel			= curLv;
		_newLevel			= finalLv;
		_newSkillInfo		= newSkillInfo;
		_deleLevelupFinish = islevelup;

		NGUITools.SetActive(_lvUpImg.gameObject, false);
		NGUITools.SetActive(_lvMaxImg.gameObject, false);

		// Level 50 is the cap here. At or above it, the bar is shown full and the finish delegate
		// runs at once, with no animation and no tooltips.
		if (curLv >= 50)
		{
			showExpUI(curLv, 1.0f);
			if (_deleFinish != null)
			{
				_deleFinish();
			}
		}
		else
		{
			StartCoroutine(processShowExp(curLv, curExp, addExp));
		}
	}

	////////////////////////////////////////////////////////
	#region extension properties
	#endregion

	////////////////////////////////////////////////////////
	#region extension method
	#endregion

	////////////////////////////////////////////////////////
	#region private method
	private void showExpUI(int lv, float barValue)
	{
		_curLv.text = Text.Str("LV.", lv, " ", ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.BaseInfo.mName);
		_expBar.value = barValue;
		// The bar fraction is shown as a percentage with two decimals; for example, 0.5 reads
		// "50.00%".
		_expTxt.text = Text.Str((barValue * 100.0f).ToString("0.00"), "%");

		// At the cap, the max-level marker, the max-level colour and an empty percentage text
		// replace the normal display.
		if (lv >= 50)
		{
			NGUITools.SetActive(_lvMaxImg.gameObject, true);
			NGUITools.SetActive(_lvUpImg.gameObject, false);

			_curLv.color	= ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.UITextColorOption.ColorPCMaxLevel;
			_expTxt.text	= string.Empty;
		}
		else
		{
			NGUITools.SetActive(_lvMaxImg.gameObject, false);
		}
	}

	private IEnumerator processShowExp(int curLv, int curExp, int addExp)
	{
		// Accumulate_EXP is treated as the running total at the start of a level. For example, 100
		// at level 3 and 250 at level 4 give a span of 150, so a total of 175 fills the bar to
		// 0.5.
		int	startExpForCurLv		= Singleton<DataMgr>.Inst.GetExpData(curLv).Accumulate_EXP;
		int	startExpForNextLv		= Singleton<DataMgr>.Inst.GetExpData(curLv + 1).Accumulate_EXP;
		float	termExp				= (float)(startExpForNextLv - startExpForCurLv);

		showExpUI(curLv, (curExp - startExpForCurLv) / termExp);

		float t	= 0.0f;
		while (t <= _duration)
		{
			// SmoothStep eases from the old total to the new one as t runs from 0 to _duration.
			// The loop is frame-driven, so the final sample falls on the last frame where t is
			// still within the duration.
			float	exp		= Mathf.SmoothStep(curExp, curExp + addExp, t / _duration);
			// At most one level is crossed per frame. After a crossing, the thresholds are
			// reloaded and the leftover exp fills the new level's bar while the level-up marker is
			// shown.
			if (exp - startExpForCurLv > termExp)
			{
				if (++curLv >= 50)
				{
					showExpUI(curLv, 1.0f);
					
					
					// Reaching the cap ends the animation early; the tooltip chain or the finish
					// delegate still runs below.
					break;
				}
				else
				{
					startExpForCurLv		= Singleton<DataMgr>.Inst.GetExpData(curLv).Accumulate_EXP;
					startExpForNextLv		= Singleton<DataMgr>.Inst.GetExpData(curLv + 1).Accumulate_EXP;
					termExp				= (float)(startExpForNextLv - startExpForCurLv);

					showExpUI(curLv, (exp - startExpForCurLv) / termExp);
					NGUITools.SetActive(_lvMaxImg.gameObject, false);
					NGUITools.SetActive(_lvUpImg.gameObject, true);
				}
			}
			else
			{
				showExpUI(curLv, (exp - startExpForCurLv) / termExp);
			}

			yield return null;

			t	+= Time.deltaTime;
		}

		// The choice uses the levels passed to ShowExp, not the level the animation reached. Any
		// gain leads into the tooltip chain, which calls the finish delegate itself at the end.
		if (_oldLevel < _newLevel)
		{
			showTooltipLevelUp();
		}
		else
		{
			if (_deleFinish != null)
			{
				_deleFinish();
			}
		}
	}

	/// <summary>
	/// Stops the bar animation and either finishes at once, when there is no gain, or shows the
	/// first tooltip. The first tooltip gets nextflow as its last argument rather than
	/// _deleLevelupFinish, and this step does not run the badge and achievement updates that
	/// showTooltipLevelUp runs.
	/// </summary>
	public void skipExpGrowth(DefaultDelegate nextflow = null)
	{
		StopAllCoroutines();
		if (_oldLevel >= _newLevel)
		{
			if (true == ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.IsLobby())
			{
				MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPopup("UIPopupInventory", "refreshUI", null);
				MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPopup("UIPopupEquipItemDetailInfo", "refreshUI", null);
				MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPopup("UIPopupStartStage", "refreshUI", null);
			}

			if (_deleFinish != null)
			{
				_deleFinish();
			}

			return;
		}
		
		_newskillindex = 0;
		
		if(_newSkillInfo != null && _newSkillInfo.Count > 0)
		{
			
			// A new skill is matched by the level about to be shown (_oldLevel + 1). If nothing
			// matches, 0 is passed as the skill index.
			NewSkillInfo newskillinfo = _newSkillInfo.Find(skill => skill.mGetPos == (_oldLevel + 1));
			
			_newskillindex = (newskillinfo != null)? newskillinfo.mNewSkillID : 0;
			
		}
		
		ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowUITooltipLevelUp(++_oldLevel, showTooltipLevelUp, _newskillindex, nextflow);
	}

	/// <summary>
	/// Shows the tooltip for the next level and passes itself as the tooltip's callback, so each
	/// dismissal shows the next level. For example, going from 3 to 5 shows level 4, then level 5,
	/// and the third call refreshes the lobby popups, runs the finish delegate and returns false.
	/// </summary>
	public bool showTooltipLevelUp()
	{
		if (_oldLevel >= _newLevel)
		{
			if (true == ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.IsLobby())
			{
				MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPopup("UIPopupInventory", "refreshUI", null);
				MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPopup("UIPopupEquipItemDetailInfo", "refreshUI", null);
				MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPopup("UIPopupStartStage", "refreshUI", null);
			}

			if (_deleFinish != null)
			{
				_deleFinish();
			}

			return false;
		}
		
		_newskillindex = 0;
		
		if(_newSkillInfo != null && _newSkillInfo.Count > 0)
		{
			NewSkillInfo newskillinfo = _newSkillInfo.Find(skill => skill.mGetPos == (_oldLevel + 1));
			
			_newskillindex = (newskillinfo != null)? newskillinfo.mNewSkillID : 0;
			
		}
		
		ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowUITooltipLevelUp(++_oldLevel, showTooltipLevelUp, _newskillindex, _deleLevelupFinish);

		// The badge and achievement checks run once per level shown, after _oldLevel has been
		// advanced.
		Singleton<UIBadgeMgr>.Inst.CheckLevelUp(_oldLevel);
		GooglePlayManager.getInstance().UpdateAchievementByLevelUp();

		return true;
	}
	#endregion
	////////////////////////////////////////////////////////
	#region callback method
	#endregion
	#region Unity
	void OnDestroy()
	{
		_curLv = null;
		_lvUpImg = null;
		_lvMaxImg = null;
		_expBar = null;
		_expTxt = null;

		_deleFinish = null;
	}
	#endregion
	////////////////////////////////////////////////////////
}
