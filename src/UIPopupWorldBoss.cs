/*
 * Runs the world boss lobby popup. Init fetches the boss info from the server and looks up the
 * boss and its NPC in the data tables. It then fills the ranking list, the boss HP panel and the
 * reward lists in turn. The info response, the boss data and the ranking response stay in fields
 * that the refresh methods, the list callbacks and the start button read later, so they depend on
 * Init having got that far. A once-per-second repeating invoke counts down to the daily reset and
 * is cancelled on close. Starting a battle spends a ticket, or offers a ruby purchase when none
 * are left.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Protocol;

public class UIPopupWorldBoss : BasePopup
{
	/// <summary>
	/// Recycled list of ranked users; delegate_DailyRanking fills each row from the ranking
	/// response.
	/// </summary>
	[SerializeField] UIDraggableRecyclePanel	_dragPanelRank = default(UIDraggableRecyclePanel);

	[SerializeField] UILabel					_lblRemainTimeLabel = default(UILabel);					// 갱신 시간
	[SerializeField] UICharFace					_uiMyCharFace = default(UICharFace);					// 내 캐릭터 및 이름
	[SerializeField] UISprite					_sprMyCharRank = default(UISprite);						// 앞에 3개까지의 순위는 Image 준비되어있음
	[SerializeField] UILabel					_lblMyCharRank = default(UILabel);						// 나머지는 숫자
	[SerializeField] UILabel					_lblMyScore = default(UILabel);							// 내 점수

	[SerializeField] UILabel					_lblBossName = default(UILabel);
	[SerializeField] UIProgressBar				_guageBossHp = default(UIProgressBar);
	[SerializeField] UILabel					_lblBossHp = default(UILabel);
	[SerializeField] UITexture					_textureBoss = default(UITexture);

	/// <summary>
	/// Panel holding the reward lists; Init hides it and the two reward-list buttons show or hide
	/// it.
	/// </summary>
	[SerializeField] GameObject					_goRewardList = default(GameObject);
	[SerializeField] UIGameItemSimpleIconInfo	_iconJoinReward = default(UIGameItemSimpleIconInfo);		//참가보상 아이콘
	[SerializeField] UILabel					_lblJoinReward = default(UILabel);						//참가보상 설명
	[SerializeField] UILabel					_lblJoinRewardCount = default(UILabel);					//참가보상 갯수
	[SerializeField] UIGameItemSimpleIconInfo	_iconWinReward = default(UIGameItemSimpleIconInfo);		//승리보상 아이콘
	[SerializeField] UILabel					_lblWinReward = default(UILabel);						//승리보상 설명
	[SerializeField] UILabel					_lblWinRewardCount = default(UILabel);					//승리보상 갯수
	[SerializeField] UIDraggableRecyclePanel	_dragPanelRewardPerRank = default(UIDraggableRecyclePanel);

	/// <summary>
	/// Info response kept from Init; refreshDailyInfo reads the boss HP from it, so it must be
	/// assigned before that call.
	/// </summary>
	masquerade_netmodule.Res_Worldboss_GetInfo	_res_Worldboss_GetInfo = null;
	string										_worldBossName = string.Empty;
	WorldBossData								_worldBossData = null;
	NPCData										_worldBossNPCData = null;
	float										_dailyRemainTime = 0;		//서버에서 받은 다음 정보 갱신까지의 시간
	string										_strRemainTime = string.Empty;	//"일일 보상까지 {0} 남음"
	string										_strCheckTime = string.Empty;	//"일일 보상까지 {0}이내 확인하세요"

	/// <summary>
	/// Holds only the ranking-reward rows of the current boss's reward group, sorted by Index.
	/// initRewardList rebuilds it and delegate_DailyRankingReward indexes into it.
	/// </summary>
	List<WorldBossRewardData>					_listDailyRankingReward = null;		//일일 순위까지 리워드는 별도 리스트.

	/// <summary>
	/// Ranking response kept for the row callback and for the rank handed to the battle in
	/// OnClick_Start; it stays null if the first request fails.
	/// </summary>
	masquerade_netmodule.Res_Worldboss_GetRanking	_res_Worldboss_GetRanking = null;
	/// <summary>
	/// Unscaled time at which _dailyRemainTime was received; the countdown pairs the two values on
	/// every tick.
	/// </summary>
	float										_saveDailyRemainRealTime = 0;

	void OnDestroy()
	{
		_dragPanelRank = null;

		_lblRemainTimeLabel = null;
		_uiMyCharFace = null;
		_sprMyCharRank = null;
		_lblMyCharRank = null;
		_lblMyScore = null;

		_lblBossName = null;
		_guageBossHp = null;
		_lblBossHp = null;
		_textureBoss = null;

		_goRewardList = null;
		_iconJoinReward = null;
		_lblJoinReward = null;
		_iconWinReward = null;
		_lblWinReward = null;
		_dragPanelRewardPerRank = null;

		_res_Worldboss_GetInfo = null;

		_worldBossData = null;
		_worldBossNPCData = null;
	}

	public override void OnClosePopup()
	{
		// Stops the countdown started in Init, so the label is no longer updated after the popup
		// closes.
		base.CancelInvoke("invokeTimeCountDown");
	}

	public override void OnClick_Exit()
	{
		// Returns the top menu to its lobby state, undoing the ticket and topaz display and the
		// BGM change that Init made.
		MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPage("UICityTopMenu", "showWorldBossTicket", false);
		MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPage("UICityTopMenu", "showEtcCurrency", CURRENCY.FRIENDSHIPPOINT);
		ImmortalMonoBehaviourSingleton<AudioMgr>.Inst.BGMPlay(BGM_TYPE.City);
		base.OnClick_Exit();
	}

	/// <summary>
	/// Returns false on a null response (shown as a disconnect), on a nonzero result code, on
	/// missing boss or NPC data, or on any exception, which is logged. On success the popup is
	/// fully populated and the countdown is running.
	/// </summary>
	public override bool Init(params object[] paramList)
	{
		base.Init(paramList);
        try {
            _res_Worldboss_GetInfo = NetModule.Worldboss_GetInfo();
            if (null == _res_Worldboss_GetInfo) {
                ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
                return false;
            } else if (0 != _res_Worldboss_GetInfo.mResult) {
                ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(_res_Worldboss_GetInfo.mResult, null);
                return false;
            }
            // These shared city values are written before the data lookups, so they are stored
            // even when a later lookup fails.
            LobbyInfo.General_CityInfo.mWorldbossStatus = _res_Worldboss_GetInfo.mStatus;
            LobbyInfo.General_CityInfo.mRemainWorldbossTime = _res_Worldboss_GetInfo.mRemainTime;

            _worldBossData = Singleton<DataMgr>.Inst.GetWorldBossData(_res_Worldboss_GetInfo.mBossID);
            if (null == _worldBossData) {
                Debug.Log(Text.Str("##[Warning] Not found world boss data (", _res_Worldboss_GetInfo.mBossID, ")"));
                return false;
            }

            _worldBossNPCData = Singleton<DataMgr>.Inst.GetNPCData(_worldBossData.NPCIndex);
            if (null == _worldBossNPCData) {
                Debug.Log(Text.Str("##[Warning] Not found world boss npc data (", _worldBossData.NPCIndex, ")"));
                return false;
            }

            // The boss ID is recorded only after both data lookups have succeeded.
            LobbyInfo.General_CityInfo.mWorldBossID = _res_Worldboss_GetInfo.mBossID;

            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.IsNewWorldBossForBadge(true);

            _worldBossName = Singleton<DataMgr>.Inst.GetStringNameData(_worldBossNPCData.StringIndex);

            ImmortalMonoBehaviourSingleton<AudioMgr>.Inst.BGMPlay(BGM_TYPE.PopupArana);

            MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPage("UICityTopMenu", "showWorldBossTicket", true);
            MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPage("UICityTopMenu", "showEtcCurrency", CURRENCY.TOPAZ);

            _lblRemainTimeLabel.text = string.Empty;

            // refreshDailyInfo and initRewardList read _worldBossData and the info response
            // assigned above. A failed ranking request only shows an error box, and Init carries
            // on.
            refreshRankingList();
            refreshDailyInfo();
            initRewardList();
            // The reward panel starts hidden.
            OnClick_CloseRewardList();

            // Snapshots the server countdown together with the current unscaled time. CancelInvoke
            // first keeps a repeated Init from stacking a second schedule, and the zero delay
            // fills the label at once.
            _dailyRemainTime = _res_Worldboss_GetInfo.mRemainTime;
            _saveDailyRemainRealTime = Time.unscaledTime;
            base.CancelInvoke("invokeTimeCountDown");
            base.InvokeRepeating("invokeTimeCountDown", 0, 1.0f);

            // A nonzero reward rank means a finished boss has a reward to report. The tooltip uses
            // that boss's own data rather than the current boss, and one unread post is added for
            // the mailed reward.
            if (0 != _res_Worldboss_GetInfo.mRewardRank) {
                WorldBossData data = Singleton<DataMgr>.Inst.GetWorldBossData(_res_Worldboss_GetInfo.mRewardBossID);
                if (null != data) {
                    NPCData npcdata = Singleton<DataMgr>.Inst.GetNPCData(data.NPCIndex);
                    if (null != npcdata) {
                        ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowUITooltipWorldBossEnd(data.BossResourceName_tooltip,
                                                                                                Singleton<DataMgr>.Inst.GetStringNameData(npcdata.StringIndex),
                                                                                                _res_Worldboss_GetInfo.mRewardTotalDamage,
                                                                                                _res_Worldboss_GetInfo.mRewardRank);

                        //우편 갯수 표시
                        LobbyInfo.General_CityInfo.mNonReadPostCnt += 1;
                        //U 메뉴 뱃지
                        MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPage("UICityTopMenu", "onSetPostBadge", LobbyInfo.General_CityInfo.mNonReadPostCnt);
                    }
                }
            }

            // UIResultWorldBoss.Init sets this flag and the one below after a battle. Each is
            // shown once, cleared and counted as one more unread post, so with both flags and a
            // reward rank set the unread count rises by three.
            if (true == ImmortalMonoBehaviourSingleton<GameMgr>.Inst.IsWorldBossFirstJoinReward) {
                //"월드보스에 처음 참가하여 우편으로 참가보상이 전달됩니다".
                ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox(160027, MODAL_TYPE.OK);
                ImmortalMonoBehaviourSingleton<GameMgr>.Inst.IsWorldBossFirstJoinReward = false;

                //우편 갯수 표시
                LobbyInfo.General_CityInfo.mNonReadPostCnt += 1;
                //U 메뉴 뱃지
                MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPage("UICityTopMenu", "onSetPostBadge", LobbyInfo.General_CityInfo.mNonReadPostCnt);
            }

            if (true == ImmortalMonoBehaviourSingleton<GameMgr>.Inst.IsWorldBossWinGift) {
                //"{0}를 물리쳐 승리보상이 우편으로 전달 됩니다".
                string messagestring = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(160028), _worldBossName);
                ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox(messagestring, MODAL_TYPE.OK);
                ImmortalMonoBehaviourSingleton<GameMgr>.Inst.IsWorldBossWinGift = false;

                //우편 갯수 표시
                LobbyInfo.General_CityInfo.mNonReadPostCnt += 1;
                //U 메뉴 뱃지
                MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPage("UICityTopMenu", "onSetPostBadge", LobbyInfo.General_CityInfo.mNonReadPostCnt);
            }
        }
        catch (System.Exception e) {
            CrashReportToolWrapper.LogHandledException(e);
            return false;
        }
		return true;
	}

	/// <summary>
	/// Walks every world boss reward row once. Join and victory rows overwrite the two fixed icons
	/// and labels, so a later row of the same category replaces an earlier one. Ranking rows are
	/// collected for the scroll list.
	/// </summary>
	void initRewardList() {
		List<WorldBossRewardData> list = Singleton<DataMgr>.Inst.GetWorldBossRewardDataList();

		ItemBaseData itemdata = null;

		// The list is reused across calls and cleared, so rows from an earlier call do not remain.
		if (null == _listDailyRankingReward) {
			_listDailyRankingReward = new List<WorldBossRewardData>();
		}
		else {
			_listDailyRankingReward.Clear();
		}

		for (int i = 0; i < list.Count; ++i) {
			switch (list[i].Reward_category) {
				case REWARDCATEGORY.DAILYJOINREWARD:
					// The icon is set from the reward type and index, and the amount goes to its
					// own label as "X" plus the amount, e.g. "X5". The name falls back to empty
					// when the index has no item data.
					_iconJoinReward.InitByRewardType(list[i].StructREWARDGROUP.reward_type, 1, 0, list[i].StructREWARDGROUP.reward_index, showDetailInfo : false);
					_lblJoinRewardCount.text = Text.Str("X", list[i].StructREWARDGROUP.Reward_amount);

					itemdata = Singleton<DataMgr>.Inst.GetItemData(list[i].StructREWARDGROUP.reward_index);
					if (null != itemdata) {
						_lblJoinReward.text = Singleton<DataMgr>.Inst.GetStringNameData(itemdata.StringIndex);
					}
					else {
						_lblJoinReward.text = string.Empty;
					}
					break;

				case REWARDCATEGORY.DAILYVICTORYREWARD:
					_iconWinReward.InitByRewardType(list[i].StructREWARDGROUP.reward_type, 1, 0, list[i].StructREWARDGROUP.reward_index, showDetailInfo : false);
					_lblWinRewardCount.text = Text.Str("X", list[i].StructREWARDGROUP.Reward_amount);

					itemdata = Singleton<DataMgr>.Inst.GetItemData(list[i].StructREWARDGROUP.reward_index);
					if (null != itemdata) {
						_lblWinReward.text = Singleton<DataMgr>.Inst.GetStringNameData(itemdata.StringIndex);
					}
					else {
						_lblWinReward.text = string.Empty;
					}
					break;

				case REWARDCATEGORY.DAILYRANKINGREWARD:
					//현재 보스의 보상 그룹이 아니면 표시하지 않음.
					if (list[i].Index / 1000 != _worldBossData.rewardindex / 1000) {
						continue;
					}

					_listDailyRankingReward.Add(list[i]);
					break;
			}
		}

		// Rows are sorted by Index so they appear in table order. With no matching rows the panel
		// is not initialised at all.
		if (null != _listDailyRankingReward && 0 < _listDailyRankingReward.Count) {
			_listDailyRankingReward.Sort((data1, data2)=>{ return data1.Index.CompareTo(data2.Index); });
			_dragPanelRewardPerRank.Init(_listDailyRankingReward.Count, delegate_DailyRankingReward);
		}
	}

	/// <summary>
	/// Row callback for the ranking-reward panel: index is the row's position in the sorted list,
	/// and a row without the reward component is left untouched.
	/// </summary>
	void delegate_DailyRankingReward(UIListItem item, int index) {
		UIScrollWorldBossReward reward = item.Target.GetComponent<UIScrollWorldBossReward>();
		if (null == reward) {
			return;
		}
		reward.gameObject.SetActive(true);
		reward.Init(_listDailyRankingReward[index]);
	}

	void refreshRankingList() {
		// Fetches the ranking with arguments 0, 0 and 99 and sizes the list to the users returned.
		// On a null or failed response it shows an error and leaves the rank panel and the
		// player's own entry unchanged.
		_res_Worldboss_GetRanking = NetModule.Worldboss_GetRanking(0, 0, 99);
		if (null == _res_Worldboss_GetRanking) {
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
			return;
		}
		else if (0 != _res_Worldboss_GetRanking.mResult) {
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(_res_Worldboss_GetRanking.mResult, null);
			return;
		}
		_dragPanelRank.Init(_res_Worldboss_GetRanking.mUserList.Count, delegate_DailyRanking, null);

		//3위까지는 그림.
		string charname = Text.Str("Lv.", ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.CharProp.Level, " ", ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.BaseInfo.mName);
		_uiMyCharFace.Init(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.Info.mBadgeID, ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.CharProp.CharClass, charname, string.Empty);

		// Ranks 1 to 3 show a sprite and hide the label, while rank 0 or above 3 shows the label
		// instead; rank 0 prints "-" and rank 7 prints "7".
		_sprMyCharRank.gameObject.SetActive(0 < _res_Worldboss_GetRanking.mMyRank && 3 >= _res_Worldboss_GetRanking.mMyRank);
		bool showRankLabel = ((_res_Worldboss_GetRanking.mMyRank == 0) || (_res_Worldboss_GetRanking.mMyRank > 3));
		_lblMyCharRank.gameObject.SetActive(showRankLabel);
		switch (_res_Worldboss_GetRanking.mMyRank) {
            case 0:
                _lblMyCharRank.text = "-";
                break;

            case 1:
                _sprMyCharRank.spriteName = "icon_grade_1";
                break;

            case 2:
                _sprMyCharRank.spriteName = "icon_grade_2";
                break;

            case 3:
                _sprMyCharRank.spriteName = "icon_grade_3";
                break;

            default:
                _lblMyCharRank.text = _res_Worldboss_GetRanking.mMyRank.ToString();
                break;
		}

		// Groups thousands, e.g. 1234567 shows as 1,234,567.
		_lblMyScore.text = _res_Worldboss_GetRanking.mMyTotalDamage.ToString("##,#");
	}

	/// <summary>
	/// Hands the row its index, the matching user entry and this popup's GameObject.
	/// </summary>
	void delegate_DailyRanking(UIListItem item, int index) {
		UIScrollWorldBossRanker ranker = item.Target.GetComponent<UIScrollWorldBossRanker>();
		if (null == ranker) {
			return;
		}
		ranker.gameObject.SetActive(true);
		ranker.Init(base.gameObject, index, _res_Worldboss_GetRanking.mUserList[index]);
	}

	void refreshDailyInfo() {
		_lblBossName.text = _worldBossName;
        // The boss picture is loaded from a UI texture path built from the boss's main resource
        // name.
        _textureBoss.mainTexture = AssetBundleMgr.LoadAssetUI<Texture2D>(Text.Str("UI/texture/npc/", _worldBossData.BossResourceName_main), ".png");
		// Divides in double before narrowing to float. For example, 4,500 HP of 10,000 gives 0.45,
		// and the label reads 45.00%.
		float bossHpRate = (float)((double)_res_Worldboss_GetInfo.mBossHP / _res_Worldboss_GetInfo.mBossFullHP);

		//프로그래스바 상태: 가득 차지 않았으면 100%로 보이지 않도록 0.9999로 제한.
		if ((bossHpRate < 1.0f) && bossHpRate > 0.9999f) {
			bossHpRate = 0.9999f;
		}
		_guageBossHp.value = bossHpRate;

		_lblBossHp.text = Text.Str((bossHpRate * 100).ToString("0.00"), "%");
	}

	public void OnClick_RewardList() {
		_goRewardList.SetActive(true);
	}

	public void OnClick_CloseRewardList() {
		_goRewardList.SetActive(false);
	}

	/// <summary>
	/// Status 0 blocks the start with a message. With at least one ticket it asks the server to
	/// start, copies the returned ticket count, boss state and battle session into GameMgr, and
	/// loads the boss stage. With no tickets it offers a ruby purchase instead.
	/// </summary>
	public void OnClick_Start() {
		if (0 == LobbyInfo.General_CityInfo.mWorldbossStatus) {
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox(160025, MODAL_TYPE.OK);
			return;
		}

		if (0 < ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.WorldBossTicket) {
			masquerade_netmodule.Res_Worldboss_StartGame resStartGame = NetModule.Worldboss_StartGame();
			if (null == resStartGame) {
				ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
				return;
			}
			else if (0 != resStartGame.mResult) {
				ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(resStartGame.mResult, null);
				return;
			}

			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.WorldBossTicket = resStartGame.mRemainTicket;
			MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPage("UICityTopMenu", "setRemainTimeForWorldBossTicket", resStartGame.mRemainAddTicketTime);

			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.WorldBossID = resStartGame.mBossID;
			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.WorldBossHP = resStartGame.mBossHP;
			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.WorldBossFullHP = resStartGame.mBossFullHP;
			// The rank falls back to 0 when no ranking response was kept.
			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.WorldBossMyRank = (null != _res_Worldboss_GetRanking) ? _res_Worldboss_GetRanking.mMyRank : 0;
			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.StageType = STAGE_TYPE.WorldBoss;
			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.BattleSesssionKey = resStartGame.mBattleSession;

			ImmortalMonoBehaviourSingleton<Loading>.Inst.LoadStage(_worldBossData.BackGroundScene_Name, _worldBossData.Prefap_Name);
		}
		else {
			// The message takes the formula's maximum ticket count as its argument. The prompt's
			// price is the ticket ruby cost, and the player's answer goes to onChargeTicket.
			string msg = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(160008), (int)Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.WB_TICKET_MAX));
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMsgBoxCurrency(CURRENCY.RUBY, msg, (int)Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.WB_TICKET_COSTRUBY), onChargeTicket);
		}
	}

	/// <summary>
	/// Acts only on a YES answer. The ruby balance is checked locally against the ticket cost
	/// before any request, and on success both the ruby and ticket counts are taken from the server
	/// reply. The battle is not started here.
	/// </summary>
	void onChargeTicket(MSGBOX_RESULT result) {
		if (MSGBOX_RESULT.YES == result) {
			if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Ruby < (int)Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.WB_TICKET_COSTRUBY)) {
				ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMsgBoxRubyInSufficient();
				return;
			}

			//티켓을 구입합니다.
			masquerade_netmodule.Res_Worldboss_BuyTicket resTicket = NetModule.Worldboss_BuyTicket((int)Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.WB_TICKET_COSTRUBY));
			if (null == resTicket) {
				ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
				return;
			}
			else if (0 != resTicket.mResult) {
				ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(resTicket.mResult, null);
				return;
			}

			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Ruby = resTicket.mRemainUseRuby;
			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.WorldBossTicket = resTicket.mRemainTicket;
		}
	}

	/// <summary>
	/// Runs every second once Init schedules it. Both format strings are looked up on the first
	/// tick and then cached. Status 0 picks the check-time text and any other status the
	/// remain-time text; the label is cleared once no time remains.
	/// </summary>
	void invokeTimeCountDown() {
		if (string.Empty == _strRemainTime) {
			_strRemainTime = Singleton<DataMgr>.Inst.GetStringNameData(102133);
		}

		if (string.Empty == _strCheckTime) {
			_strCheckTime = Singleton<DataMgr>.Inst.GetStringNameData(102132);
		}

		// Passes the countdown received in Init together with the unscaled time captured at that
		// moment.
		float remaintime = Util.GetRemainTimeByRealTime(_dailyRemainTime, _saveDailyRemainRealTime);
		if (0 < remaintime) {
			_lblRemainTimeLabel.text = string.Format(0 == LobbyInfo.General_CityInfo.mWorldbossStatus ? _strCheckTime : _strRemainTime, ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetStringRemainTime(remaintime));
		}
		else {
			_lblRemainTimeLabel.text = string.Empty;
		}
	}
}
