/*
 * Field-map marker for one quest: it shows whether the quest is new or in progress, the offering
 * NPC's face, a countdown while the close time lies ahead, and for sub quests how many objectives
 * remain. Init or InitInCity fills it and starts a timer that ticks once per second.
 * UIQuestIndicatorBag stacks several markers and layers them through SetDefaultDepth, SetSubDepth
 * and EnableCollider. A click selects the spot and either loads the city lobby or opens the accept
 * or stage-start popup, then notifies the receiver set by SetReceiver.
 */
using System;
using UnityEngine;

public class UIQuestIndicator : MonoBehaviour
{
	[SerializeField]private UISprite _statusImg;
	[SerializeField]private UISprite _npcImg;
	[SerializeField]private UISprite _arrowImg;
	[SerializeField]private UISprite _backTime;
	[SerializeField]private UILabel _remainTime;
	[SerializeField]private UILabel	_lblQuestCount;
	[SerializeField]private GameObject _goQuiestCount;
	[SerializeField]private UISprite  _sprQuestCount;

	SpotInfo_Client _fieldmapspot = null;
	QuestInfo_Client _questInfoClient = null;
	int _targetStageID = 0;
	UISpotMgr _uiSpotMgr = null;
	UISpot _uiSpot = null;
	BoxCollider _boxCollider = null;
	GameObject _parentUI = null;	// 사망이벤트를 받기 위한 부모 UI

	/// <summary>
	/// Lowest depth among the widgets, captured once; 0 means it has not been captured yet.
	/// </summary>
	int _defaultDepth = 0;

	/// <summary>
	/// Full setup for a field-map spot. A null Info on the quest means it is not accepted yet,
	/// which picks the new icon here and the accept popup in OnClick.
	/// </summary>
	public void Init(SpotInfo_Client fieldmapspot, QuestInfo_Client questInfoClient, int targetStageID, UISpot uiSpot = null, UISpotMgr uiSpotMgr = null)
	{
		this._questInfoClient = questInfoClient;
		this._fieldmapspot = fieldmapspot;
		this._targetStageID = targetStageID;
		this._uiSpot = uiSpot;
		this._uiSpotMgr = uiSpotMgr;

		_boxCollider = GetComponent<BoxCollider>();

		// 대표퀘스트 이미지
		_statusImg.spriteName = _questInfoClient.Info == null ? "icon_quest_new" : "icon_quest_ing";

		//남은 서브퀘스트 갯수
		SetQuestCount();

		// 주는 사람 이미지
		CityNPCData cityNPCData = Singleton<DataMgr>.Inst.GetCityNPCData(_questInfoClient.Data.WhoisNPCOfferer);
		if (cityNPCData != null)
		{
			_npcImg.spriteName = Text.Str("face_", cityNPCData.ImageIndex);
		}
		else
		{
			_npcImg.spriteName = string.Empty;
		}

		_backTime.gameObject.SetActive(questInfoClient.CloseTime > Time.unscaledTime);
		_remainTime.gameObject.SetActive(questInfoClient.CloseTime > Time.unscaledTime);
		// Any timer left from an earlier Init is cancelled first, so a reused marker never runs
		// two timers; a new one starts only while CloseTime is ahead of Time.unscaledTime.
		if (IsInvoking("invokeUpdate"))
			CancelInvoke("invokeUpdate");
		if (questInfoClient.CloseTime > Time.unscaledTime)
			InvokeRepeating("invokeUpdate", 0.0f, 1.0f);

		defaultDepth();

		_boxCollider.enabled = true;
	}

	/// <summary>
	/// City variant: it always shows the new-quest icon, skips the sub-quest count and does not
	/// re-enable the collider.
	/// </summary>
	public void InitInCity(SpotInfo_Client fieldmapspot, QuestInfo_Client questInfoClient)
	{
		this._questInfoClient = questInfoClient;
		this._fieldmapspot = fieldmapspot;
		_boxCollider = GetComponent<BoxCollider>();

		// 대표퀘스트 이미지
		_statusImg.spriteName = "icon_quest_new";

		// 주는 사람 이미지
		CityNPCData cityNPCData = Singleton<DataMgr>.Inst.GetCityNPCData(_questInfoClient.Data.WhoisNPCOfferer);
		if (cityNPCData != null)
		{
			_npcImg.spriteName = Text.Str("face_", cityNPCData.ImageIndex);
		}
		else
		{
			_npcImg.spriteName = string.Empty;
		}

		_backTime.gameObject.SetActive(questInfoClient.CloseTime > Time.unscaledTime);
		_remainTime.gameObject.SetActive(questInfoClient.CloseTime > Time.unscaledTime);
		if (IsInvoking("invokeUpdate"))
			CancelInvoke("invokeUpdate");
		if (questInfoClient.CloseTime > Time.unscaledTime)
			InvokeRepeating("invokeUpdate", 0.0f, 1.0f);

		defaultDepth();
	}

	/// <summary>
	/// Timer tick. Above 60 seconds the text shows hours and zero-padded minutes, so 3725 seconds
	/// gives "1 : 02". At 60 seconds or less it formats string 101014 with the whole seconds. Once
	/// time runs out, only SEARCH quests remove the marker; other types keep their last text.
	/// </summary>
	private void invokeUpdate()
	{
		if (_questInfoClient == null || _questInfoClient.Data == null)
			return;

		float remainTime = Util.GetRemainTimeByRealTime(_questInfoClient.CloseTime, _questInfoClient.SaveRealTime);
		if (remainTime > 0.0f)
		{
            // Time포맷 통일
            _remainTime.text = ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetStringRemainTime(remainTime);

            if (remainTime > 60)
            {
                _remainTime.text = Text.Str((int)(remainTime / 3600), " : ", ((int)((remainTime % 3600) / 60)).ToString("D2"));
            }
            else
            {
                _remainTime.text = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(101014), (int)remainTime);
            }
		}
		else if (_questInfoClient.Data.QuestType == QUESTTYPE.SEARCH)
		{
			Clear();
		}
	}


	/// <summary>
	/// Fetches the collider lazily because this can be called before Init.
	/// </summary>
	public void EnableCollider(bool enabled)
	{
		if(_boxCollider==null)
			_boxCollider = GetComponent<BoxCollider>();
		_boxCollider.enabled = enabled;
	}

	

	/// <summary>
	/// Takes the minimum depth over the status, NPC, arrow, time background and time label widgets,
	/// skipping the optional ones that are null.
	/// </summary>
	private void defaultDepth()
	{
		if (_defaultDepth != 0)
			return;

		_defaultDepth = _statusImg.depth;

		if(_npcImg.depth < _defaultDepth)
			_defaultDepth = _npcImg.depth;
		if(_arrowImg != null)
				if(_arrowImg.depth < _defaultDepth)
					_defaultDepth = _arrowImg.depth;
		if(_backTime != null)
				if(_backTime.depth < _defaultDepth)
					_defaultDepth = _backTime.depth;
		if(_remainTime != null)
				if(_remainTime.depth < _defaultDepth)
					_defaultDepth = _remainTime.depth;
	}
	/// <summary>
	/// Restores a fixed layering from the captured base: NPC face at base, status +1, arrow +2,
	/// time background +3, time label +4, quest count sprite +5 and count label +6.
	/// </summary>
	public void SetDefaultDepth()
	{
		_npcImg.depth = _defaultDepth;
		_statusImg.depth = _defaultDepth+1;
		if(_arrowImg != null)
			_arrowImg.depth = _defaultDepth+2;
		if(_backTime != null)
			_backTime.depth = _defaultDepth+3;
		if(_remainTime != null)
			_remainTime.depth = _defaultDepth+4;
		if (_sprQuestCount != null)
			_sprQuestCount.depth = _npcImg.depth + 5;
		if (_lblQuestCount != null)
			_lblQuestCount.depth = _npcImg.depth + 6;
	}

	/// <summary>
	/// Shifts every widget's depth by the same amount, keeping their relative order; a negative
	/// value raises the marker above its neighbours.
	/// </summary>
	public void SetSubDepth(int subDepth)
	{
		_statusImg.depth -= subDepth;
		_npcImg.depth -= subDepth;
		if(_arrowImg != null)
			_arrowImg.depth -= subDepth;
		if(_backTime != null)
			_backTime.depth -= subDepth;
		if(_remainTime != null)
			_remainTime.depth -= subDepth;

		if (_sprQuestCount != null)
			_sprQuestCount.depth -= subDepth;
		if (_lblQuestCount != null)
			_lblQuestCount.depth -= subDepth;
	}

	public void SetReceiver(GameObject parentUI)
	{
		_parentUI = parentUI;
	}

	/// <summary>
	/// Returns the object to its pool through Recycle; Unity's null check skips this once the
	/// object is destroyed.
	/// </summary>
	public void Clear()
	{
		if(this != null)
			this.gameObject.Recycle();
	}

	public void OnClick()
	{
		// 현재 spotinfo_client 설정
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.SetCurrSpot(_fieldmapspot);
		if(_uiSpot != null && _uiSpotMgr != null)
			_uiSpotMgr.SetCurrSpot(_uiSpot);

		// 스팟 타입이 도시라면
		if(_fieldmapspot != null && _fieldmapspot.Data.SpotType == SPOTTYPE.CITY && LobbyInfo.CurrLobbyPage != "UICity")
		{
			LobbyInfo.NextLobbyPage = "UICity";
			ImmortalMonoBehaviourSingleton<Loading>.Inst.LoadLobby(MYSPACE.Lobby, _fieldmapspot.Data.Theme);
		}
		else
		{// 수주전에는 퀘스트 정보를 보여주고 수주후에는 스테이지 정보를 보여준다.
			// Only this non-city branch notifies the parent, which lets a bag collapse its spread
			// markers.
			if(_questInfoClient.Info == null)
				MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupQuestAccept",_questInfoClient, _fieldmapspot != null ? _fieldmapspot.Data.Index : 0);
			else
				MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupStartStage",_fieldmapspot, _questInfoClient, _targetStageID);

			if(_parentUI != null)
				_parentUI.SendMessage("refreshUI", SendMessageOptions.DontRequireReceiver);
		}
		
	}


	/// <summary>
	/// For accepted sub quests, the first objective whose stage index is 0 sets mainIndex. If an
	/// earlier objective at position i targets _targetStageID, mainIndex - i is shown. Example:
	/// stages [11, 12, 13, 0] with target 12 give mainIndex 3, i = 1 and a count of 2. In every
	/// other case the count is hidden.
	/// </summary>
	void SetQuestCount()
	{
		if (_questInfoClient.Info != null && _questInfoClient.Data.QuestGrade == QUESTGRADE.SUB)
		{
			int mainIndex = 0;

			for (var i = 0; i < _questInfoClient.Data.StructOBJECTIVE.Length; i++)
			{
				if (_questInfoClient.Data.StructOBJECTIVE[i].ObjectiveStageIndex == 0)
				{
					mainIndex = i;
					break;
				}
			}

			for (var i = 0; i < mainIndex; i++)
			{
				if (_questInfoClient.Data.StructOBJECTIVE[i].ObjectiveStageIndex == _targetStageID)
				{
					_goQuiestCount.SetActive(true);
					_lblQuestCount.text = Text.Str(mainIndex - i);
					return;
				}
			}
		}

		_goQuiestCount.SetActive(false);
	}
}
