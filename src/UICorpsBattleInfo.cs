/*
 * Runs the corps battle HUD: a countdown, a kill-count label, a gold tally, and a horizontal track
 * on which each participant's mark is placed by kill count. Init starts the timer, loads the
 * battle data for GameMgr.Inst.CorpsBattleIndex and builds one mark per entry of the shared
 * GameMgr.Inst.CorpsBattleUserList. StartGame starts the countdown. OnNPCKill adds reward gold,
 * raises the local player's mark value and repositions all marks. Init must run first, because
 * OnNPCKill relies on the battle data and the player's mark that Init sets up.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class UICorpsBattleInfo : MonoBehaviour
{
	[SerializeField] private UILabel		_lblCorpsBattleKillCount = null;
	[SerializeField] private UIInGameCountTime _uiCorpsBattleTime = null;
	[SerializeField] private GameObject _goRank = null;
	[SerializeField] private GameObject _goParentRank = null;
	[SerializeField] private GameObject _goMyArrow = null;
	[SerializeField] private UILabel _lblUserName = null;
	[SerializeField] private UISprite _sprUserNameBG = null;

	[SerializeField] private float _startPos = 115.0f;
	[SerializeField] private float _endPos = 507.0f;
	[SerializeField] private float _heightFace = -22.0f;
	[SerializeField] private float _heightUserName = -73.0f;

	public int GoldCount { get { return _goldCount; } }

	private int				_goldCount = 0;
	private CorpsBattleData _corpsBattleData = null;

	private List<UICorpsBattleUserMark> _listCorpsBattleUserInfo = null;
	private UICorpsBattleUserMark _myCorpsBattleUserInfo = null;

	private Vector3 _posFace = Vector3.zero;
	private Vector3 _posUserName = Vector3.zero;
	private float _width = 0.0f;
	/// <summary>
	/// Lowest kill count among the marks, taken once in Init; it stays the left end of the track
	/// for the whole battle, even as counts rise.
	/// </summary>
	private float _minKillCount = 0.0f;

	public void Init()
	{
		_goldCount = 0;

		_uiCorpsBattleTime.Init((float)Singleton<DataMgr>.Inst.GetFormulaValueByLevel(FORMULA.BATTLECORPS_TIMELIMIT_INGAME, GameMgr.Inst.UserInfo.GetLevel()));

		_corpsBattleData = Singleton<DataMgr>.Inst.GetCorpsBattleData(GameMgr.Inst.CorpsBattleIndex);
		// Returning here skips the ranking setup, so the marks list and the local player's mark
		// stay unset.
		if (null == _corpsBattleData)
		{
			Debug.Log("##[Info][Error] Not Find CorpsBattleData : " + GameMgr.Inst.CorpsBattleIndex);
			return;
		}

		_lblCorpsBattleKillCount.text = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(112125), StageMgr.Inst.TotalMonsterKillCount);

		initCorpsBattleUserRanking();
	}

	public void StartGame(DefaultDelegate deleBattleTime = null)
	{
        _uiCorpsBattleTime.StartCount(
            (float)Singleton<DataMgr>.Inst.GetFormulaValueByLevel(FORMULA.BATTLECORPS_TIMELIMIT_INGAME,
            GameMgr.Inst.UserInfo.GetLevel()),
            deleBattleTime);
	}

	public void OnNPCKill()
	{
		_goldCount += _corpsBattleData.Reward_Gold;
		_lblCorpsBattleKillCount.text = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(112125), StageMgr.Inst.TotalMonsterKillCount);

		++_myCorpsBattleUserInfo.Value;

		progressKill();
	}

	public void ShowUI(bool show)
	{
		this.gameObject.SetActive(show);
	}

	private void initCorpsBattleUserRanking()
	{
		if (null == GameMgr.Inst.CorpsBattleUserList)
			GameMgr.Inst.CorpsBattleUserList = new List<masquerade_netmodule.CorpBattleUser>();

		// Makes sure the local player is in the shared list: a new entry with zero kills is added,
		// or an existing one gets the current active character.
		masquerade_netmodule.CorpBattleUser findUser = GameMgr.Inst.CorpsBattleUserList.Find(data => data.mUserIdx == GameMgr.Inst.UserInfo.UserIdx);
		if (findUser == null)
		{
			findUser = new masquerade_netmodule.CorpBattleUser();
			findUser.mUserIdx = GameMgr.Inst.UserInfo.UserIdx;
			findUser.mUsingCharID = GameMgr.Inst.UserInfo.ActiveCharacterSlot.Data.Index;
			findUser.mNickname = GameMgr.Inst.UserInfo.BaseInfo.mName;
			findUser.mBadgeID = GameMgr.Inst.UserInfo.ActiveCharacterSlot.Info.mBadgeID;
			findUser.mKillCount = 0;
			GameMgr.Inst.CorpsBattleUserList.Add(findUser);
		}
		else
		{
			findUser.mUsingCharID = GameMgr.Inst.UserInfo.ActiveCharacterSlot.Data.Index;
		}

		_goRank.SetActive(true);
		// The nickname label starts hidden until a mark is clicked.
		invokeHideUserName();

		if (null == _listCorpsBattleUserInfo)
			_listCorpsBattleUserInfo = new List<UICorpsBattleUserMark>();

		_listCorpsBattleUserInfo.Clear();

		// Removes other players with no kills but keeps the local player at any count, so the list
		// is never empty and the Count - 1 lookup below is valid.
		GameMgr.Inst.CorpsBattleUserList.RemoveAll(data =>
		data.mKillCount == 0 && data.mUserIdx != GameMgr.Inst.UserInfo.UserIdx);

		for (int index = 0; index < GameMgr.Inst.CorpsBattleUserList.Count; ++index)
		{
            UICorpsBattleUserMark newRanking = MonoBehaviourSingleton<ResourceMgr>.Inst.LoadCorpsBattleUserMark(_goParentRank.transform);
			newRanking.transform.localScale = Vector3.one * 0.6f;
			newRanking.Init(GameMgr.Inst.CorpsBattleUserList[index].mBadgeID, GameMgr.Inst.CorpsBattleUserList[index].mUsingCharID,
				GameMgr.Inst.CorpsBattleUserList[index].mUserIdx, GameMgr.Inst.CorpsBattleUserList[index].mNickname,
				GameMgr.Inst.CorpsBattleUserList[index].mKillCount, OnClick_Mark);

			_listCorpsBattleUserInfo.Add(newRanking);

			if (GameMgr.Inst.CorpsBattleUserList[index].mUserIdx == GameMgr.Inst.UserInfo.UserIdx)
			{
				_myCorpsBattleUserInfo = newRanking;
			}
		}

		_posFace.y = _heightFace;
		_width = _endPos - _startPos;

		// Sorts by kill count, highest first, so the last element holds the smallest count.
		_listCorpsBattleUserInfo.Sort((UICorpsBattleUserMark a, UICorpsBattleUserMark b) =>
		{
			if (a.Value > b.Value)
				return -1;
			else if (a.Value == b.Value)
				return 0;
			return 1;
		});
		_minKillCount = _listCorpsBattleUserInfo[_listCorpsBattleUserInfo.Count - 1].Value;

		progressKill();
	}

	private void progressKill()
	{
		// Sorted again on each call because the local player's count may have changed; List.Sort
		// is not stable, so equal counts can swap order and therefore depth.
		_listCorpsBattleUserInfo.Sort((UICorpsBattleUserMark a, UICorpsBattleUserMark b) =>
		{
			if (a.Value > b.Value)
				return -1;
			else if (a.Value == b.Value)
				return 0;
			return 1;
		});

		// Right end of the track: with a single mark it is MonsterNumber, or the player's count
		// once that exceeds it; with several marks it is the leader's count when above zero,
		// otherwise MonsterNumber.
		float maxKillCount = _corpsBattleData.MonsterNumber;
		if (_listCorpsBattleUserInfo.Count == 1)
		{
			if(_corpsBattleData.MonsterNumber < _listCorpsBattleUserInfo[0].Value)
				maxKillCount = _listCorpsBattleUserInfo[0].Value;
		}
		else if(_listCorpsBattleUserInfo[0].Value > 0)
			maxKillCount = _listCorpsBattleUserInfo[0].Value;

		float killCount = maxKillCount - _minKillCount;
		for (int index = 0; index < _listCorpsBattleUserInfo.Count; ++index)
		{
			// Example with the default ends: min 2, max 10 gives a range of 8; a mark with 6 kills
			// gets ratio 0.5, so x = 115 + 392 * 0.5 = 311.
			float ratio = (_listCorpsBattleUserInfo[index].Value - _minKillCount) / killCount;
			// When all counts equal the minimum, 0 / 0 gives NaN, and the mark is placed at the
			// middle of the track.
			if (float.IsNaN(ratio))
				ratio = 0.5f;
			
			_posFace.x = _startPos + _width * ratio;
			_listCorpsBattleUserInfo[index].transform.localPosition = _posFace;

			// The local mark gets the arrow and depth 100, so its sprites sit at 1000 and above
			// and draw over every other mark; the other marks get Count - index, so better-ranked
			// marks draw on top.
			if (_listCorpsBattleUserInfo[index].UserIdx == GameMgr.Inst.UserInfo.UserIdx)
			{
				_goMyArrow.transform.localPosition = _posFace;
				_listCorpsBattleUserInfo[index].UpdateDepth(100);
			}
			else
				_listCorpsBattleUserInfo[index].UpdateDepth(_listCorpsBattleUserInfo.Count - index);
		}
	}

	/// <summary>
	/// Places the nickname under the clicked mark and clamps x so half the label width stays inside
	/// the track; for example, a 100-wide label is held at x of at least 165 with the default
	/// start. The background is 40 wider than the label.
	/// </summary>
	public void OnClick_Mark(UICorpsBattleUserMark uiCorpsBattleUserMark)
	{
		if (null == uiCorpsBattleUserMark)
			return;

		_lblUserName.gameObject.SetActive(true);
		_lblUserName.text = uiCorpsBattleUserMark.Nickname;
		_sprUserNameBG.width = _lblUserName.width + 40;
		_posUserName = uiCorpsBattleUserMark.transform.localPosition;
		if (_posUserName.x < _startPos + _lblUserName.width * 0.5f)
			_posUserName.x = _startPos + _lblUserName.width * 0.5f;
		if (_posUserName.x > _endPos - _lblUserName.width * 0.5f)
			_posUserName.x = _endPos - _lblUserName.width * 0.5f;
		_posUserName.y = _heightUserName;
		_lblUserName.transform.localPosition = _posUserName;

		// Restarting the timer keeps the name visible for two seconds after the latest click;
		// Invoke looks the method up by its string name, so renaming invokeHideUserName breaks
		// this without a compile error.
		if (IsInvoking("invokeHideUserName"))
			CancelInvoke("invokeHideUserName");

		Invoke("invokeHideUserName", 2.0f);
	}

	private void invokeHideUserName()
	{
		_lblUserName.gameObject.SetActive(false);
	}

	private void OnDestroy()
	{
		_lblCorpsBattleKillCount = null;
		_uiCorpsBattleTime = null;
	}
}
