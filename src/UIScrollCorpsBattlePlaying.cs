/*
 * Shows one corps battle entry in a scrolling list: boss, rank, discoverer, the progress of
 * remaining NPCs and a countdown, with the button text and action chosen by the entry's status.
 * Init fills the labels from the server's CorpBattleInfo and table data. It also starts a
 * once-per-second countdown that, on reaching zero, stops itself and sends this row's list index
 * to the parent UI. The confirm button opens the start popup for running entries and the reward
 * popup for the rest.
 */
using UnityEngine;
using Protocol;

public class UIScrollCorpsBattlePlaying : UIScrollListBase
{
	#region SerializeField
	[SerializeField] private UILabel _lblCorpsName;
	[SerializeField] private UILabel _lblLevel;
	[SerializeField] private UILabel _lblRemainTime;
	[SerializeField] private GameObject _grpProgress;
	[SerializeField] private UIProgressBar _progressRate;
	[SerializeField] private UILabel _lblProgressText;
	[SerializeField] private UILabel _lblDiscoverer;
	[SerializeField] private GameObject _appearBossMsg;
	[SerializeField] private UILabel _lblBtnText;
	[SerializeField] private UISprite _sprRank;
	[SerializeField] private UISprite _sprBossImage;
	[SerializeField] private UISprite _sprClearImage;
	[SerializeField] private GameObject _newImage;
	#endregion

	/// <summary>
	/// Receives the SendMessage notifications; while null, OnClick_Confirm does nothing.
	/// </summary>
	private GameObject _parentUI = null;
	/// <summary>
	/// Time value handed in by the list, passed together with mRemainTime to
	/// Util.GetRemainTimeByRealTime on every tick.
	/// </summary>
	private float _saveRealTime;
	private masquerade_netmodule.CorpBattleInfo _corpsBattleInfo = null;

	void OnDestroy()
	{
		_lblCorpsName = null;
		_lblLevel = null;
		_lblRemainTime = null;
		_grpProgress = null;
		_progressRate = null;
		_lblProgressText = null;
		_lblDiscoverer = null;
		_appearBossMsg = null;
		_lblBtnText = null;
		_sprBossImage = null;
		_sprClearImage = null;
		_newImage = null;
		_parentUI = null;
		_corpsBattleInfo = null;
	}

	/// <summary>
	/// Returns false when there is no table data for the battle id or when any exception is thrown;
	/// the countdown starts only after everything else is filled.
	/// </summary>
	public bool Init (GameObject parentUI, masquerade_netmodule.CorpBattleInfo corpsBattleInfo, float saveRemainRealTime)
	{
		try
		{
			_parentUI = parentUI;
			_corpsBattleInfo = corpsBattleInfo;

			CorpsBattleData corpsBattleData = Singleton<DataMgr>.Inst.GetCorpsBattleData(_corpsBattleInfo.mCorpBattleID);
			if (corpsBattleData == null)
				return false;

			//new
			_newImage.gameObject.SetActive(Singleton<UIBadgeMgr>.Inst.IsNewCorpsBattlePlayingIdx(corpsBattleInfo));
			
			NPCData npcData = Singleton<DataMgr>.Inst.GetNPCData(corpsBattleData.BossIndex);
			// Falls back to the raw rank number when no rank data exists for it.
			string rankName = corpsBattleData.Rank.ToString();

			CorpsBattleRankData data = Singleton<DataMgr>.Inst.GetCorpsBattleRankData(corpsBattleData.Rank);
			if(data != null)
			{
				rankName = Singleton<DataMgr>.Inst.GetStringNameData(data.StringIndex);
				if(_sprRank != null)
					_sprRank.spriteName = data.ResourceName;
			}
			else Debug.LogWarning("##[Warning] Not Find CorpsBattleRankData " + corpsBattleData.Rank);

			_lblCorpsName.text = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(112103), Singleton<DataMgr>.Inst.GetStringNameData(npcData.StringIndex));
			_sprBossImage.spriteName = corpsBattleData.ResourceName;
			_lblLevel.text = rankName;

			_grpProgress.SetActive(_corpsBattleInfo.mStatus == (int)masquerade_netmodule.CorpBattleInfo.ECorpBattleStage.Progress);
			_appearBossMsg.SetActive(_corpsBattleInfo.mStatus == (int)masquerade_netmodule.CorpBattleInfo.ECorpBattleStage.AppearBossMsg);
			if (_corpsBattleInfo.mStatus == (int)masquerade_netmodule.CorpBattleInfo.ECorpBattleStage.Progress)
			{
				//잔여 보스가 있을 경우 :보스가 있는 곳에 보이게 
				_sprBossImage.gameObject.SetActive(_corpsBattleInfo.mRemainNPCCnt > 0);
				//잔여 보스가 없을 경우 :클리어 이미지가 보이게
				_sprClearImage.gameObject.SetActive(_corpsBattleInfo.mRemainNPCCnt <= 0);

				// The bar shows the remaining share, e.g. 3 of 10 monsters left gives 0.3 and
				// "3/10".
				_progressRate.value = (float)_corpsBattleInfo.mRemainNPCCnt / corpsBattleData.MonsterNumber;
				_lblProgressText.text = _corpsBattleInfo.mRemainNPCCnt + "/" + corpsBattleData.MonsterNumber;
			}
			else
			{
				//보스가 달리 보이는 곳이 있기 때문에
				_sprBossImage.gameObject.SetActive(true);
				_sprClearImage.gameObject.SetActive(false);
			}
			_lblDiscoverer.text = _corpsBattleInfo.mOwnerNickname;

			// Button text depends on status: Progress uses first-join or rejoin text, the two over
			// states hide the timer, and any other status keeps the timer with its own text.
			if (_corpsBattleInfo.mStatus == (int)masquerade_netmodule.CorpBattleInfo.ECorpBattleStage.Progress)
			{
				_lblRemainTime.gameObject.SetActive(true);
				if (_corpsBattleInfo.mFirstJoin != 0)
				{
					//최초 참가
					_lblBtnText.text = Singleton<DataMgr>.Inst.GetStringNameData(112107);
				}
				else
				{
					//다시 설정한다
					_lblBtnText.text = Singleton<DataMgr>.Inst.GetStringNameData(112140);
				}
			}
			else if (_corpsBattleInfo.mStatus == (int)masquerade_netmodule.CorpBattleInfo.ECorpBattleStage.ProgressOver ||
					 _corpsBattleInfo.mStatus == (int)masquerade_netmodule.CorpBattleInfo.ECorpBattleStage.BossAppearOver)
			{
				_lblRemainTime.gameObject.SetActive(false);
				_lblBtnText.text = Singleton<DataMgr>.Inst.GetStringNameData(112108);
			}
			else
			{
				_lblRemainTime.gameObject.SetActive(true);
				_lblBtnText.text = Singleton<DataMgr>.Inst.GetStringNameData(112123);
			}

			_saveRealTime = saveRemainRealTime;
			// Any earlier countdown is cancelled first, so re-initializing a reused row never runs
			// two repeats; the first tick happens at once.
			if(IsInvoking("invokeTimeCountDown")) CancelInvoke("invokeTimeCountDown");
			InvokeRepeating("invokeTimeCountDown", 0f, 1f);

			return true;
		}
		catch (System.Exception e)
		{
			CrashReportToolWrapper.LogHandledException(e);
            return false;
		}
	}

	/// <summary>
	/// Stops the countdown while the row is inactive; it only starts again on the next Init.
	/// </summary>
	void OnDisable()
	{
		if(IsInvoking("invokeTimeCountDown")) CancelInvoke("invokeTimeCountDown");
	}

	/// <summary>
	/// The repeat is cancelled before notifying, so the parent receives onTimeEndCorpBattleInfo
	/// only once per Init.
	/// </summary>
	void invokeTimeCountDown()
	{
		float timeRemain = Util.GetRemainTimeByRealTime(_corpsBattleInfo.mRemainTime, _saveRealTime);
		if (timeRemain > 0)
		{
			_lblRemainTime.text = ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetStringRemainTime(timeRemain);	
		}
		else
		{
			if(IsInvoking("invokeTimeCountDown")) CancelInvoke("invokeTimeCountDown");
			_parentUI.SendMessage("onTimeEndCorpBattleInfo", ListItem.Index, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public void OnClick_Confirm()
	{
		if (_parentUI == null)
			return;

		// Progress and AppearBossMsg entries open UICorpsBattleStart with the whole info; other
		// statuses go to the reward popup, keyed by battle id and idx.
		if (_corpsBattleInfo.mStatus == (int)masquerade_netmodule.CorpBattleInfo.ECorpBattleStage.Progress ||
			_corpsBattleInfo.mStatus == (int)masquerade_netmodule.CorpBattleInfo.ECorpBattleStage.AppearBossMsg)
		{
			MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UICorpsBattleStart", new object[] { _corpsBattleInfo });
		}
		else
		{
			// The reward popup opens only when the inventory check passes.
			if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().CheckInventoryFull()) 
				return;

			MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UICorpsBattleReward", new object[] { _corpsBattleInfo.mCorpBattleID, _corpsBattleInfo.mCorpBattleIdx });
		}
	}
}
