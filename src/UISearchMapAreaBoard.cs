/*
 * One board on a search map, tied to a single THEME area. GetSearchData loads and caches the
 * area's data on first use and fills the theme and reward labels; Init then sets LOCK if there is
 * no data, otherwise WAIT, SEARCHING or COMPLETE from the dispatch result. SetAreaBoardStatus
 * switches the status objects and, in SEARCHING, starts a one-second countdown that moves the
 * board to COMPLETE when time runs out. Clicks show the lock text, toggle WAIT and SELECT while
 * informing the parent, offer a ruby-paid instant finish, or ask the parent for the result. The
 * parent's RefreshSearchAreaViewStatus then decides whether its popup closes.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using System.Collections;

using masquerade_netmodule;

using Action = System.Action;
using Debug = UnityEngine.Debug;

public class UISearchMapAreaBoard : MonoBehaviour
{
	public enum STATUS_TYPE
	{
		LOCK,				// 잠금 이벤트
		WAIT,				// 대기 이벤트
		SELECT,				// 선택됨 이벤트
		SEARCHING,			// 탐색 중 이벤트
		COMPLETE,			// 완료 됨 이벤트
	}

	[SerializeField] private THEME				_themeSearchArea;
	[SerializeField] private UISprite			_sprSelect;
	[SerializeField] private TweenAlpha			_tweenAlphaSelect;
	[SerializeField] private UILabel			_lblThemeName;
	[SerializeField] private UILabel			_lblSpecialReward;

	[SerializeField] private GameObject			_goSearchLock;
	[SerializeField] private UILabel			_lblSearchLock;

	[SerializeField] private GameObject			_goSearchWait;
	[SerializeField] private UILabel			_lblSearchWaitbySearchTime;

	[SerializeField] private GameObject			_goSearchSelect;

	[SerializeField] private GameObject			_goSearchIng;
	[SerializeField] private UILabel			_lblSearchIngbyRemainTime;
	
	[SerializeField] private GameObject			_goSearchComplete;

	[SerializeField] private UICharFace			_uiCharFace;
	
	/// <summary>
	/// Written only by SetAreaBoardStatus; both click handling and the countdown branch on it.
	/// </summary>
	private STATUS_TYPE							_statusType;
	private UISearchMap							_parent;
	private SearchData							_searchData;
	/// <summary>
	/// Null when the area has no dispatch; its mRemainTime goes to Util.GetRemainTimeByRealTime
	/// together with _saveRemainRealTime.
	/// </summary>
	private SearchMap_Dispatch_Result			_disPatchInfo;
	private string								_lockComment = string.Empty;
	/// <summary>
	/// Time.unscaledTime at the moment SEARCHING was last entered.
	/// </summary>
	private float								_saveRemainRealTime;

	private void OnDestroy()
	{
		_sprSelect					= null;
		_tweenAlphaSelect			= null;
		_lblThemeName				= null;
		_lblSpecialReward			= null;

		_goSearchLock				= null;
		_lblSearchLock				= null;

		_goSearchWait				= null;
		_lblSearchWaitbySearchTime	= null;

		_goSearchSelect				= null;

		_goSearchIng				= null;
		_lblSearchIngbyRemainTime	= null;

		_goSearchComplete			= null;

		_uiCharFace					= null;
		_parent						= null;
		_searchData					= null;
		_disPatchInfo				= null;
	}

	/// <summary>
	/// GetSearchData runs first, so an unknown theme locks the board before _parent and
	/// _disPatchInfo are ever stored.
	/// </summary>
	public void Init(UISearchMap parent, SearchMap_Dispatch_Result disPatchInfo)
	{
		if (GetSearchData() == null)
		{
			Lock();
			return;
		}

		_parent = parent;
		_disPatchInfo = disPatchInfo;

		_sprSelect.gameObject.SetActive(false);

		// No dispatch means the area is free to pick; remaining time above zero means the search
		// is still running; zero or less means the result is ready to collect.
		if (disPatchInfo == null)
		{
			SetAreaBoardStatus(STATUS_TYPE.WAIT);
			checkFirstOpen();
		}
		else if (disPatchInfo.mRemainTime > 0f)
		{
			SetAreaBoardStatus(STATUS_TYPE.SEARCHING);
		}
		else
		{
			SetAreaBoardStatus(STATUS_TYPE.COMPLETE);
		}
	}

	public void Lock()
	{
		// Lock is also reached when GetSearchData() returned null, so the stage lookup is skipped
		// then.
		var stageData = GetSearchData() != null ? Singleton<DataMgr>.Inst.GetStageDataBySearchRegion(GetSearchData().Index) : null;
		if (stageData != null)
		{
			var spotData = Singleton<DataMgr>.Inst.GetSpotDataByStage(stageData.Index);
			if (spotData != null)
			{
				// The lock text comes from string 112047 with StageNo1, "-" and StageNo2; without
				// stage or spot data, _lockComment keeps its previous value, empty at first.
				_lockComment = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(112047), Text.Str(spotData.StageNo1, "-", spotData.StageNo2));
			}
		}

		SetAreaBoardStatus(STATUS_TYPE.LOCK);
		_sprSelect.gameObject.SetActive(false);
	}

	public void SetAreaBoardStatus(STATUS_TYPE status)
	{
		_statusType					= status;

		// Exactly one of the five status objects stays active; the character face shows only in
		// SEARCHING and COMPLETE, the states that have a dispatch.
		_goSearchLock.SetActive(status == STATUS_TYPE.LOCK);
		_goSearchWait.SetActive(status == STATUS_TYPE.WAIT);
		_goSearchSelect.SetActive(status == STATUS_TYPE.SELECT);
		_goSearchIng.SetActive(status == STATUS_TYPE.SEARCHING);
		_goSearchComplete.SetActive(status == STATUS_TYPE.COMPLETE);

		_uiCharFace.gameObject.SetActive(status == STATUS_TYPE.SEARCHING || status == STATUS_TYPE.COMPLETE);

		switch (status)
		{
		case STATUS_TYPE.LOCK:
			_lblSearchLock.text				= _lockComment;
			break;
		case STATUS_TYPE.WAIT:
			_sprSelect.gameObject.SetActive(false);
			// Time is in seconds and shown in hours: a Time of 5400 is shown as 1.5.
			_lblSearchWaitbySearchTime.text = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(112016), GetSearchData().Time / 3600f);
			break;
		case STATUS_TYPE.SELECT:
			_sprSelect.gameObject.SetActive(true);
			break;
		case STATUS_TYPE.SEARCHING:
			if (_disPatchInfo != null
				&& _uiCharFace != null
				&& _lblSearchIngbyRemainTime != null)
			{
				_uiCharFace.Init(_disPatchInfo.mBadgeID, _disPatchInfo.mCharID, _disPatchInfo.mUserName, string.Empty);

				_saveRemainRealTime = Time.unscaledTime;
				_lblSearchIngbyRemainTime.text = ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetStringRemainTime(Util.GetRemainTimeByRealTime(_disPatchInfo.mRemainTime, _saveRemainRealTime));
				// Cancelling first stops a repeated SEARCHING call from stacking a second
				// repeating invoke.
				if (IsInvoking("invokeTimeCountDown"))
				{
					CancelInvoke("invokeTimeCountDown");
				}
				InvokeRepeating("invokeTimeCountDown", 0f, 1f);
			}
			break;
		case STATUS_TYPE.COMPLETE:
			if (_disPatchInfo != null
				&& _uiCharFace != null)
			{
				_uiCharFace.Init(_disPatchInfo.mBadgeID, _disPatchInfo.mCharID, _disPatchInfo.mUserName, string.Empty);
			}
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// The countdown starts again only when SEARCHING is set again.
	/// </summary>
	private void OnDisable()
	{
		if (IsInvoking("invokeTimeCountDown"))
		{
			CancelInvoke("invokeTimeCountDown");
		}
	}

	private void invokeTimeCountDown()
	{
		// Any other SetAreaBoardStatus call ends the countdown on its next tick.
		if (_statusType != STATUS_TYPE.SEARCHING)
		{
			CancelInvoke("invokeTimeCountDown");
			return;
		}

		var remainTime = Util.GetRemainTimeByRealTime(_disPatchInfo.mRemainTime, _saveRemainRealTime);
		if (remainTime > 0f)
		{
			_lblSearchIngbyRemainTime.text = ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetStringRemainTime(remainTime);
		}
		else
		{
			// COMPLETE stops the countdown on its next tick; the parent popup closes when
			// RefreshSearchAreaViewStatus returns true.
			SetAreaBoardStatus(STATUS_TYPE.COMPLETE);
			if (_parent.RefreshSearchAreaViewStatus())
			{
				MonoBehaviourSingleton<LobbyMgr>.Inst.CloseUIPopup(_parent);
			}
		}
	}

	public void OnClick_AreaInBoard()
	{
		switch (_statusType)
		{
		case STATUS_TYPE.LOCK:
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox(_lockComment, MODAL_TYPE.OK, null);
			break;
		case STATUS_TYPE.WAIT:
			// WAIT and SELECT toggle into each other, telling the parent about the pick or its
			// cancellation.
			SetAreaBoardStatus(STATUS_TYPE.SELECT);
			_parent.PossibleUserSelect(this);
			break;
		case STATUS_TYPE.SELECT:
			SetAreaBoardStatus(STATUS_TYPE.WAIT);
			_parent.CancelUserSelect();
			break;
		case STATUS_TYPE.SEARCHING:
			// Cost scales with the share of time left, rounded up: Ruby_QuickSearch 30, Time 3600
			// and 1000 s left gives ceil(8.33) = 9.
			var ruby = Mathf.CeilToInt(GetSearchData().Ruby_QuickSearch * (Util.GetRemainTimeByRealTime(_disPatchInfo.mRemainTime, _saveRemainRealTime) / GetSearchData().Time));
			ruby = Mathf.Max(ruby, 1);
			// The balance is checked before the confirmation box; the server is called only after
			// OK.
			if (ruby > ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Ruby)
			{
				ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMsgBoxRubyInSufficient();
				return;
			}
			
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox(string.Format(Singleton<DataMgr>.Inst.GetStringNameData(112022), ruby.ToString("#,0")), MODAL_TYPE.OKCANCEL, onConfirmSearchingComplete);
			break;
		case STATUS_TYPE.COMPLETE:
			var resultList = new List<SearchMap_Dispatch_Result>();
			resultList.Add(_disPatchInfo);
			_parent.GetSearchResultByNetModule(resultList);
			break;
		}
	}

	private void onConfirmSearchingComplete(MSGBOX_RESULT result)
	{
		if (result == MSGBOX_RESULT.OK)
		{
			if (_disPatchInfo == null)
				return;

			// A null response counts as a lost connection and a nonzero mResult as a server error;
			// only on success is PushUnRegister called with the area index and the ruby balance
			// set to the server's remaining amount.
			var res = NetModule.SearchMap_CompleteDispatchImmediately(_disPatchInfo.mSearchMapIdx);
			if (res == null)
			{
				ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
				return;
			}

			if (res.mResult != 0)
			{
				ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(res.mResult);
				return;
			}

			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.GameSetting.PushUnRegister(_searchData.Index);
			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Ruby = res.mRemainRuby;

			// Here the parent popup closes when RefreshSearchAreaViewStatus returns false.
			if (!_parent.RefreshSearchAreaViewStatus())
			{
				MonoBehaviourSingleton<LobbyMgr>.Inst.CloseUIPopup(_parent);
			}
		}
	}

	/// <summary>
	/// Labels are written only on a load attempt; when no data is found, later calls try the lookup
	/// again and rewrite the "##" placeholders.
	/// </summary>
	public SearchData GetSearchData()
	{
		if (_searchData == null)
		{
			_searchData = Singleton<DataMgr>.Inst.GetSearchDataByRegion(_themeSearchArea);

			if (_searchData == null)
			{
				_lblThemeName.text = "##";
				_lblSpecialReward.text = "##";
				_sprSelect.gameObject.SetActive(false);
				Debug.LogWarning("##[Warning] theme is unknown !!!");
			}
			else
			{
				_lblThemeName.text = Singleton<DataMgr>.Inst.GetStringNameData(GetSearchData().Index);

				// Reward types other than these four leave the label text unchanged.
				switch (GetSearchData().SpecialityReward)
				{
				case SPREWARD.CORPSBATTLE:
					_lblSpecialReward.text = Singleton<DataMgr>.Inst.GetStringNameData(112043);
					break;
				case SPREWARD.RARECHEST:
					_lblSpecialReward.text = Singleton<DataMgr>.Inst.GetStringNameData(112044);
					break;
				case SPREWARD.MERCHANT:
					_lblSpecialReward.text = Singleton<DataMgr>.Inst.GetStringNameData(112045);
					break;
				case SPREWARD.MINE:
					_lblSpecialReward.text = Singleton<DataMgr>.Inst.GetStringNameData(112046);
					break;
				}
			}
		}

		return _searchData;
	}
	public SearchMap_Dispatch_Result GetDisPatchInfo()
	{
		return _disPatchInfo;
	}

	public STATUS_TYPE GetSearchStatus()
	{
		return _statusType;
	}
	
	private void checkFirstOpen()
	{
		var isOpen = GlobalFunction.GetPlayerPrefsBool(Text.Str("SearchAreaOpne_", _searchData.Index), false);
		// The highlight runs only when the flag is not yet set, and then sets it.
		if (isOpen)
		{
			return;
		}

		GlobalFunction.SetPlayerPrefsBool(Text.Str("SearchAreaOpne_", _searchData.Index), true);
		// isOpen is always false at this point, so the tween object is always turned on.
		_tweenAlphaSelect.gameObject.SetActive(!isOpen);
		StartCoroutine(processTwinkle());
	}

	/// <summary>
	/// Announces the newly opened area, restarts the alpha tween on the selection sprite, and hides
	/// the sprite after 3 seconds.
	/// </summary>
	private IEnumerator processTwinkle()
	{
		ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SystemMessage(string.Format(Singleton<DataMgr>.Inst.GetStringNameData(112048), _lblThemeName.text));
		_sprSelect.gameObject.SetActive(true);
		_tweenAlphaSelect.enabled = true;
		_tweenAlphaSelect.ResetToBeginning();
		yield return new WaitForSeconds(3f);
		_sprSelect.gameObject.SetActive(false);
	}

	/// <summary>
	/// Disabling the tween stops any blink left by processTwinkle and pins the alpha at 1 or 0.
	/// </summary>
	public void Select(bool select)
	{
		_sprSelect.gameObject.SetActive(select);
		_sprSelect.alpha = select ? 1f : 0f;
		_tweenAlphaSelect.enabled = false;
	}
}
