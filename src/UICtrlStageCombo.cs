/*
 * Drives the stage combo strip, one slot per entry of the stage's ComboGoal array, each with on,
 * off and head-effect sprites. InitStageCombo must run first: it checks that the serialized arrays
 * match the goal count, sets sprite names and colors, and restores a fully cleared strip or a
 * partial count. CheckStageCombo then moves a shared index forward when the expected combo arrives
 * and resets it on any other, writing the best run and the clear flag to StageMgr. Reaching the
 * end of the goals, or a None entry, plays the completion tween.
 */
using UnityEngine;
using ForDev;

public class UICtrlStageCombo : MonoBehaviour
{
	[SerializeField] UIGrid _gridStageCombo = null;
	[SerializeField] UITweener _tweenStageComboComplete = null;
	[SerializeField] GameObject[] _goStageCombo = null;
	[SerializeField] UISprite[] _sprStageComboOn = null;
	[SerializeField] TweenScale[] _tweenStageComboOn = null;
	[SerializeField] UISprite[] _sprStageComboOff = null;
	[SerializeField] UISprite[] _sprStageComboHeadEff = null;

	StageData _stageData = null;
	/// <summary>
	/// Number of goals matched in a row, which is also the index of the next goal CheckStageCombo
	/// expects.
	/// </summary>
	int _stageComboIndex = 0;

	/// <summary>
	/// Returns false when stageData is null or an array length differs from ComboGoal, after the
	/// grid has already been turned on; comboCount is written only in the cleared case.
	/// </summary>
	public bool InitStageCombo(StageData stageData, bool isComboClear, ref int comboCount)
	{
		if (stageData == null)
			return false;
		_stageData = stageData;

		NGUITools.SetActive(_gridStageCombo.gameObject, true);

		int length = _stageData.ComboGoal.Length;
		if (length != _goStageCombo.Length) {
			Debug.LogError("##[Error] InGameUINormal _goStageCombo.Length : " + _goStageCombo.Length);
			return false;
		}
		if (length != _sprStageComboOff.Length) {
			Debug.LogError("##[Error] InGameUINormal _sprStageComboOff.Length : " + _sprStageComboOff.Length);
			return false;
		}
		if (length != _sprStageComboOn.Length) {
			Debug.LogError("##[Error] InGameUINormal _sprStageComboOn.Length : " + _sprStageComboOn.Length);
			return false;
		}
		if (length != _sprStageComboHeadEff.Length) {
			Debug.LogError("##[Error] InGameUINormal _sprStageComboHeadEff.Length : " + _sprStageComboHeadEff.Length);
			return false;
		}
		if (_tweenStageComboComplete != null) { 
			NGUITools.SetActive(_tweenStageComboComplete.gameObject, false);
		}

		for (int i = 0; i < _stageData.ComboGoal.Length; ++i) {
			NGUITools.SetActive(_goStageCombo[i].gameObject, false);
			NGUITools.SetActive(_sprStageComboOn[i].gameObject, false);
			NGUITools.SetActive(_sprStageComboHeadEff[i].gameObject, false);
			_sprStageComboOn[i].spriteName = GlobalFunction.SpriteNameByStageCombo(_stageData.ComboGoal[i]);
			_sprStageComboOff[i].spriteName = GlobalFunction.SpriteNameByStageCombo(_stageData.ComboGoal[i]) + "_off";

			_sprStageComboHeadEff[i].color = ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetColorStageCombo(_stageData.ComboGoal[i]);
		}

		// Cleared stage: every real goal, not None or Max, is shown lit and counted onto
		// _stageComboIndex, so from a fresh component goals [A, B, None] give comboCount 2.
		if (isComboClear) {
			for (int i = 0; i < _stageData.ComboGoal.Length; ++i) {
				if (_stageData.ComboGoal[i] == STAGECOMBO.None || _stageData.ComboGoal[i] == STAGECOMBO.Max) 
					continue;
				NGUITools.SetActive(_goStageCombo[i].gameObject, true);
				NGUITools.SetActive(_sprStageComboOn[i].gameObject, true);
				NGUITools.SetActive(_sprStageComboOff[i].gameObject, true);
				NGUITools.SetActive(_sprStageComboHeadEff[i].gameObject, true);
				++_stageComboIndex;
			}
			comboCount = _stageComboIndex;
		} else {
			for (int i = 0; i < _stageData.ComboGoal.Length; ++i) {
				if (_stageData.ComboGoal[i] == STAGECOMBO.None || _stageData.ComboGoal[i] == STAGECOMBO.Max) 
					continue;
				NGUITools.SetActive(_goStageCombo[i].gameObject, true);
				NGUITools.SetActive(_sprStageComboOff[i].gameObject, true);
			}

			// Uncleared stage: the saved count resumes progress and lights the first comboCount
			// slots with their tween; a count past the goal length is clipped for display but kept
			// as the index.
			_stageComboIndex = comboCount;
			for (int i = 0; i < comboCount; ++i) {
				if (i >= _stageData.ComboGoal.Length)
					break;
				NGUITools.SetActive(_sprStageComboOn[i].gameObject, true);
				_tweenStageComboOn[i].ResetToBeginning();
				_tweenStageComboOn[i].PlayForward();
				NGUITools.SetActive(_sprStageComboHeadEff[i].gameObject, true);
			}
		}

		_gridStageCombo.Reposition();

		return true;
	}

	public void CheckStageCombo(STAGECOMBO stageCombo)
	{
		// A combo counts only in game and only until StageMgr records the clear flag.
		if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.MySpace != MYSPACE.InGame)
			return;
		
		if (ImmortalMonoBehaviourSingleton<StageMgr>.Inst.StageComboClear == 1)
			return;
		
		if (_stageData == null || _stageComboIndex >= _stageData.ComboGoal.Length)
			return;

		// A match lights the slot and moves on; any other combo resets to zero and turns every
		// slot off. With goals [A, B, C], input A, B, A ends at index 0, because the third A is
		// not taken as a fresh start.
		if (_stageData.ComboGoal[_stageComboIndex] == stageCombo) {
			NGUITools.SetActive(_sprStageComboOn[_stageComboIndex].gameObject, true);
			_tweenStageComboOn[_stageComboIndex].ResetToBeginning();
			_tweenStageComboOn[_stageComboIndex].PlayForward();
			NGUITools.SetActive(_sprStageComboHeadEff[_stageComboIndex].gameObject, true);
			++_stageComboIndex;
		} else {	
			_stageComboIndex = 0;
			for (int i = 0; i < _stageData.ComboGoal.Length; ++i) {
				NGUITools.SetActive(_sprStageComboOn[i].gameObject, false);
				NGUITools.SetActive(_sprStageComboHeadEff[i].gameObject, false);
			}
		}

		// Keeps the longest run reached in StageMgr.
		if (ImmortalMonoBehaviourSingleton<StageMgr>.Inst.StageComboMaxCount < _stageComboIndex)
			ImmortalMonoBehaviourSingleton<StageMgr>.Inst.StageComboMaxCount = _stageComboIndex;

		// The length test comes first so the array read stays in range; a None entry ends a
		// shorter combo.
		if (_stageComboIndex >= _stageData.ComboGoal.Length ||
			_stageData.ComboGoal[_stageComboIndex] == STAGECOMBO.None) {
			ImmortalMonoBehaviourSingleton<StageMgr>.Inst.StageComboClear = 1;
			NGUITools.SetActive(_tweenStageComboComplete.gameObject, true);
			_tweenStageComboComplete.enabled = true;
			_tweenStageComboComplete.ResetToBeginning();
			// The true argument makes the handler one-shot, so it is not added again on every
			// clear.
			EventDelegate.Add(_tweenStageComboComplete.onFinished, onFinishStageComboComplete, true);
		}
	}

	/// <summary>
	/// Hides the completion effect once its tween finishes.
	/// </summary>
	void onFinishStageComboComplete()
	{
		NGUITools.SetActive(_tweenStageComboComplete.gameObject, false);
	}
}
