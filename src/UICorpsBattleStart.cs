/*
 * Runs the start popup for a corps battle in one of two modes, a normal corps fight (status 1) or
 * a boss fight (status 3). Init reads a CorpBattleInfo from the first parameter, looks up the
 * battle and stage tables, and fills the layout, progress, party text, class-specific reward tabs,
 * boss name and rank, stamina cost and the attack/armor comparison. The start button runs stamina,
 * inventory and goods checks, then sends the matching start request, stores session data on
 * GameMgr and loads the stage. The participant list is kept on GameMgr.CorpsBattleUserList;
 * netModuleJoinUserList fills and sorts it, and the party panel and its row delegate read it.
 * Every click handler depends on the fields Init sets.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Boomlagoon.JSON;


public class UICorpsBattleStart : BasePopup
{
	[SerializeField] private UIDraggableRecyclePanel _dragPanelCharList = null;

	[SerializeField] private UILabel _lblCorpsName = null;
	[SerializeField] private UISprite _sprBoss = null;
	[SerializeField] private UISprite _sprRank = null;
	[SerializeField] private UILabel _lblCorpsDesc = null;
	[SerializeField] private UISprite _sprCorpsDescBG = null;
	/// <summary>
	/// Normal-mode layout: Init applies these widths and the difficulty panel position when mStatus
	/// is 1.
	/// </summary>
	[SerializeField] private int _normal_WidthStoryText = 360;
	[SerializeField] private int _normal_WidthStoryBG = 626;
	[SerializeField] private Vector3 _normal_PosDifficult = Vector3.zero;
	/// <summary>
	/// Boss-mode layout: Init applies these wider values when mStatus is 3, where the party info
	/// block is hidden.
	/// </summary>
	[SerializeField] private int _boss_WidthStoryText = 875;
	[SerializeField] private int _boss_WidthStoryBG = 1139;
	[SerializeField] private Vector3 _boss_PosDifficult = Vector3.zero;

	[SerializeField] private UIProgressBar _progressBarCorpsProgress = null;
	[SerializeField] private UILabel _lblCorpsProgress = null;

	[SerializeField] private GameObject _goPartyInfo = null;
	[SerializeField] private UILabel _lblPartyUserInfo = null;

	[SerializeField] private GameObject _goPartyUserList = null;			// 접속자 리스트

	[SerializeField] private UIToggle _toggleTabClearReward_1st = null;
	[SerializeField] private UIToggle _toggleTabClearReward_2st = null;
	[SerializeField] private UILabel _lblTabClearReward_1st = null;
	[SerializeField] private UILabel _lblTabClearReward_1st_On = null;
	[SerializeField] private UILabel _lblTabClearReward_2st = null;
	[SerializeField] private UILabel _lblTabClearReward_2st_On = null;
	
	[SerializeField] private UIGrid _gridRewardItemIcon = null;
	/// <summary>
	/// Passed by ref to GlobalFunction.ShowAcquireItemList, so that helper can create or replace
	/// the icon list held here each time a reward tab is shown.
	/// </summary>
	private List<UIGameItemSimpleIconInfo>		_listRewardItem = null;
	
	// 도전정보
	[SerializeField] private GameObject _goDifficult = null;			// 도전정보 UI 위치 보스전/일반 전투 때문에 다시지정
	[SerializeField] private UILabel _recommandAttack = null;
	[SerializeField] private UILabel _myAttack = null;
	[SerializeField] private UILabel _recommandArmor = null;
	[SerializeField] private UILabel _myArmor = null;
	[SerializeField] private UILabel _lblCommentEnhanceGuide;
	[SerializeField] private UILabel _lblStaminaCost = null;

	private masquerade_netmodule.CorpBattleInfo	_corpsBattleInfo = null;
	private CorpsBattleData						_corpsBattleData = null;
	private StageData 							_stageData		= null;
	
	/// <summary>
	/// Reward pockets for the two tabs. In corps mode they are the class's corps and boss rewards.
	/// In boss mode they are the class's boss reward and the stage's StructFREEGH entry. They stay
	/// null for any class other than the three handled.
	/// </summary>
	private ItemPocketData 						_itemPocketData_1st = null;
	private ItemPocketData 						_itemPocketData_2st = null;
	
	/// <summary>
	/// Set and cleared inside the same gameStart call, so it blocks only a re-entrant call made
	/// while that start is still running.
	/// </summary>
	private bool								_isOnClick_GameStart = false;			// GameStart 버튼을 누른 상태

	/// <summary>
	/// Drops references to labels, icon list entries and battle data when the popup object is
	/// destroyed.
	/// </summary>
	void OnDestroy()
	{
		_lblCorpsName  = null;
		_sprBoss = null;
		_lblCorpsDesc = null;
		
		_progressBarCorpsProgress = null;
		_lblCorpsProgress = null;
		
		_goPartyInfo = null;
		_lblPartyUserInfo = null;
		
		_lblStaminaCost = null;
		
		_gridRewardItemIcon = null;
		if (_listRewardItem != null)
		{
			for(int idx = 0; idx < _listRewardItem.Count; idx++)
			{
				_listRewardItem[idx] = null;
			}
		}
		_listRewardItem = null;
		
		_corpsBattleInfo = null;
		_corpsBattleData = null;
	}

	/// <summary>
	/// Returns false when the battle or stage data is missing, when the status is not 1 or 3, when
	/// the boss NPC is missing, or when any exception is thrown. If paramList[0] is not a
	/// CorpBattleInfo, the cast yields null and the next line throws into the catch.
	/// </summary>
	public override bool Init(params object[] paramList)
	{
		base.Init (paramList);
		try
		{
			_corpsBattleInfo = paramList[0] as masquerade_netmodule.CorpBattleInfo;
			_corpsBattleData = Singleton<DataMgr>.Inst.GetCorpsBattleData(_corpsBattleInfo.mCorpBattleID);
			if (_corpsBattleData == null)
			{
				return false;
			}
			
			// 보상탭 공통
			if (_corpsBattleInfo.mStatus == 1)		// 군단전
			{
				_stageData = Singleton<DataMgr>.Inst.GetStageData(_corpsBattleData.StageIndex_Corps);
				if (_stageData == null)
				{
					Debug.LogWarning("##[Warning] Not Find SorpsBattle StageID : " + _corpsBattleData.StageIndex_Corps);
					return false;
				}
				
				_goPartyInfo.SetActive(true);
				
				// 도전정보 UI 위치
				_goDifficult.transform.localPosition = _normal_PosDifficult;
				_lblCorpsDesc.width = _normal_WidthStoryText;
				_sprCorpsDescBG.width = _normal_WidthStoryBG;
				
				// 진척도
				_lblCorpsProgress.text = _corpsBattleInfo.mRemainNPCCnt + "/" + _corpsBattleData.MonsterNumber;
				// Shows mRemainNPCCnt as a share of MonsterNumber, so 30 of 120 gives a bar value
				// of 0.25 and the text "30/120".
				_progressBarCorpsProgress.value = (float)_corpsBattleInfo.mRemainNPCCnt / (float)_corpsBattleData.MonsterNumber;
				// With no attendees, the solo string gets only the owner's nickname. Otherwise the
				// count passed is one less than mAttendUserCnt, so 4 attendees format as 3.
				if (_corpsBattleInfo.mAttendUserCnt <= 0)		// 현재 혼자 시작하는지 여부 추가
				{
					_lblPartyUserInfo.text = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(112126), _corpsBattleInfo.mOwnerNickname);
				}
				else
				{
					_lblPartyUserInfo.text = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(112110), _corpsBattleInfo.mOwnerNickname, (_corpsBattleInfo.mAttendUserCnt - 1));
				}	
				
				// Toggle 이미지 교체
				_toggleTabClearReward_1st.value = true;
				_lblTabClearReward_1st.text = Singleton<DataMgr>.Inst.GetStringNameData(103107);					// "전투 승리 보상"
				_lblTabClearReward_1st_On.text = Singleton<DataMgr>.Inst.GetStringNameData(103107);				// "전투 승리 보상"
				
				_toggleTabClearReward_2st.value = false;
				_lblTabClearReward_2st.text = Singleton<DataMgr>.Inst.GetStringNameData(103108);					// "군단 전투 보상" 
				_lblTabClearReward_2st_On.text = Singleton<DataMgr>.Inst.GetStringNameData(103108);					// "군단 전투 보상" 
				
				// The active class picks which pocket columns are read. For any other class both
				// pockets stay null and the grid is left unfilled.
				if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterClass == CHARACTERCLASS.LAMBAST)
				{
					_itemPocketData_1st = Singleton<DataMgr>.Inst.GetItemPocketData(_corpsBattleData.CorpsRw_4La);
					_itemPocketData_2st = Singleton<DataMgr>.Inst.GetItemPocketData(_corpsBattleData.BossRw_4La);
				}
				else if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterClass == CHARACTERCLASS.PHAEDRA)
				{
					_itemPocketData_1st = Singleton<DataMgr>.Inst.GetItemPocketData(_corpsBattleData.CorpsRw_4Ph);
					_itemPocketData_2st = Singleton<DataMgr>.Inst.GetItemPocketData(_corpsBattleData.BossRw_4Ph);
				}
				else if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterClass == CHARACTERCLASS.REAPER)
				{
					_itemPocketData_1st = Singleton<DataMgr>.Inst.GetItemPocketData(_corpsBattleData.CorpsRw_4Re);
					_itemPocketData_2st = Singleton<DataMgr>.Inst.GetItemPocketData(_corpsBattleData.BossRw_4Re);
				}
				updateUIforDesireItemList(_itemPocketData_1st);
			}
			else if (_corpsBattleInfo.mStatus == 3)		// 보스전
			{
				_stageData = Singleton<DataMgr>.Inst.GetStageData(_corpsBattleData.StageIndex_Boss);
				if (_stageData == null)
				{
					Debug.LogWarning("##[Warning] Not Find SorpsBattle StageID : " + _corpsBattleData.StageIndex_Boss);
					return false;
				}
				
				_goPartyInfo.SetActive(false);
				
				// 도전정보 UI 위치
				_goDifficult.transform.localPosition = _boss_PosDifficult;
				_lblCorpsDesc.width = _boss_WidthStoryText;
				_sprCorpsDescBG.width = _boss_WidthStoryBG;
				
				_toggleTabClearReward_1st.value = true;
				_lblTabClearReward_1st.text = Singleton<DataMgr>.Inst.GetStringNameData(103108);					// "군단 전투 보상"
				_lblTabClearReward_1st_On.text = Singleton<DataMgr>.Inst.GetStringNameData(103108);					// "군단 전투 보상" 
				
				_toggleTabClearReward_2st.value = false;
				_lblTabClearReward_2st.text = Singleton<DataMgr>.Inst.GetStringNameData(104008);					// "보스 도벌 보상"
				_lblTabClearReward_2st_On.text = Singleton<DataMgr>.Inst.GetStringNameData(104008);					// "보스 도벌 보상"
				
				// Maps the class to a StructFREEGH slot: LAMBAST keeps 0, PHAEDRA uses 1, REAPER
				// uses 2.
				int idx = 0;
				if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterClass == CHARACTERCLASS.PHAEDRA)
				{
					idx = 1;	
				}
				else if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterClass == CHARACTERCLASS.REAPER)
				{
					idx = 2;
				}
				if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterClass == CHARACTERCLASS.LAMBAST)
				{
					_itemPocketData_1st = Singleton<DataMgr>.Inst.GetItemPocketData(_corpsBattleData.BossRw_4La);
					_itemPocketData_2st = Singleton<DataMgr>.Inst.GetItemPocketData(_stageData.StructFREEGH[idx].FreeGH_PocketIndex);
				}
				else if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterClass == CHARACTERCLASS.PHAEDRA)
				{
					_itemPocketData_1st = Singleton<DataMgr>.Inst.GetItemPocketData(_corpsBattleData.BossRw_4Ph);
					_itemPocketData_2st = Singleton<DataMgr>.Inst.GetItemPocketData(_stageData.StructFREEGH[idx].FreeGH_PocketIndex);
				}
				else if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterClass == CHARACTERCLASS.REAPER)
				{
					_itemPocketData_1st = Singleton<DataMgr>.Inst.GetItemPocketData(_corpsBattleData.BossRw_4Re);
					_itemPocketData_2st = Singleton<DataMgr>.Inst.GetItemPocketData(_stageData.StructFREEGH[idx].FreeGH_PocketIndex);
				}
				updateUIforDesireItemList(_itemPocketData_1st);
			}
			else
			{
				// Status values other than 1 and 3 stop Init with false.
				Debug.LogWarning("##[Warning] 군단전투 시작창 Init중에 비정상적인 상태 값 : " + _corpsBattleInfo.mStatus + " (1:군단전투, 2:군단전투 보상, 3:보스전 4:보스전 보상)");
				return false;
			}
			
			// 보스 정보 갱신
			NPCData npcData =  Singleton<DataMgr>.Inst.GetNPCData(_corpsBattleData.BossIndex);
			if(npcData == null)
			{
				return false;
			}

			// Falls back to the numeric rank when no rank data exists. The rank sprite changes
			// only when both the rank data and the sprite are present.
			string tempStrRank = _corpsBattleData.Rank.ToString();
			CorpsBattleRankData corpsBattleRankData = Singleton<DataMgr>.Inst.GetCorpsBattleRankData(_corpsBattleData.Rank);
			if (corpsBattleRankData != null)
			{
				tempStrRank = Singleton<DataMgr>.Inst.GetStringNameData(corpsBattleRankData.StringIndex);
				if (_sprRank != null)
				{
					_sprRank.spriteName = corpsBattleRankData.ResourceName;
				}
			}
			_lblCorpsName.text = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(112103), Singleton<DataMgr>.Inst.GetStringNameData(npcData.StringIndex), tempStrRank);
						
			_lblCorpsDesc.text = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(112117), Singleton<DataMgr>.Inst.GetStringNameData(npcData.StringIndex));
			
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetItemIcon(_corpsBattleData.AtlasName, _corpsBattleData.ResourceName, ref _sprBoss);
			
			// 스테미너
			_lblStaminaCost.text = "x " + (_stageData.TryAP + _stageData.ClearAP);
		
			// 도전 정보
			setDifficult();
			
			// The participant panel starts hidden and is opened by OnClick_PartyUserDetailInfo.
			_goPartyUserList.SetActive(false);
			return true;
		}
		catch(Exception exception)
		{
			CrashReportToolWrapper.LogHandledException(exception);
			return false;
		}
	}

	// 도전 정보
	private void setDifficult()
	{
		// Called with null and -1 arguments before the active character's CharProp values are read
		// below.
		ItemMgr.ApplyEquippedItemsToCharProp(null, -1, null, null);
		
		float fMyAttack = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.CharProp.GetAttackPower();
		float fMyArmor = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.CharProp.GetBaseArmorPower();
		_myAttack.text = GlobalFunction.ChangeAbilityToString(ABILITY.INC_ATTACK, fMyAttack);
		_myArmor.text = GlobalFunction.ChangeAbilityToString(ABILITY.INC_ARMOR, fMyArmor);
		
		if (_stageData != null)
		{
			// The recommended ranges are compared against the player's values rounded to whole
			// numbers, e.g. 1234.6 becomes 1235. The enhance guide uses only the minimums.
			GameUIMgr.SetCPTextWithColor(ref _recommandAttack, _stageData.RecommendedAttack_Min, _stageData.RecommendedAttack_Max, Mathf.RoundToInt(fMyAttack));
			GameUIMgr.SetCPTextWithColor(ref _recommandArmor, _stageData.RecommendedArmor_Min, _stageData.RecommendedArmor_Max, Mathf.RoundToInt(fMyArmor));
			_lblCommentEnhanceGuide.text = GameUIMgr.GetCommentEnhanceGuide(_stageData.RecommendedAttack_Min, Mathf.RoundToInt(fMyAttack), _stageData.RecommendedArmor_Min, Mathf.RoundToInt(fMyArmor));
		}
		else
		{
			_recommandAttack.text = string.Empty;
			_recommandArmor.text = string.Empty;
			_lblCommentEnhanceGuide.text = string.Empty;
		}
	}

	private void updateUIforDesireItemList(ItemPocketData itemPocketData)
	{
		// A null pocket, e.g. for an unhandled class, leaves whatever icons the grid already
		// shows.
		if (itemPocketData == null)
		{
			return;
		}
		GlobalFunction.ShowAcquireItemList(8, _gridRewardItemIcon.transform, ref _listRewardItem, itemPocketData.StructITEMGROUP);
		// Lays the grid out again after its children were rebuilt.
		_gridRewardItemIcon.Reposition();
	}

	// 전투 시작버튼, Not 보스친구, 보스도전권
	public void OnClick_GameStart()
	{
		// Checks run in this order: stage data, stamina, inventory, then goods. The first that
		// fails stops the start.
		if (_stageData == null)
		{
			Debug.LogWarning("##[Warning] Not Find SorpsBattle StageID : " + _corpsBattleData.StageIndex_Corps);
			return;
		}
		
		// Blocks only when the cost exceeds stamina, so a cost of 15 with exactly 15 stamina
		// proceeds.
		if (_stageData.TryAP + _stageData.ClearAP > ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Stamina)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMsgBoxStaminaInSufficient();
			return;
		}
		
		if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().CheckInventoryFull())
		{
			return;
		}

		// When this returns true, the start is deferred to deleCheckFullGoods. That path calls
		// gameStart directly and does not refresh the join list first.
		if (GlobalFunction.CheckFullGoodsByContentAction(deleCheckFullGoods, new[] { REWARDTYPE.GOLD, REWARDTYPE.RUBY }))
		{
			return;
		}

		// The join list is refreshed before starting. Its false result does not stop gameStart.
		netModuleJoinUserList();
		gameStart();
	}

	private void deleCheckFullGoods(MSGBOX_RESULT result)
	{
		// Only a YES answer continues to the start request; any other result leaves the popup as
		// it is.
		if (result == MSGBOX_RESULT.YES)
		{
			gameStart();
		}
	}

	private void gameStart()
	{
		if (_isOnClick_GameStart == true)
		{
			return;
		}
		_isOnClick_GameStart = true;
		
		// Branches on the same status value that Init accepted, so the request type matches the
		// stage chosen there.
		if (_corpsBattleInfo.mStatus == 1)		// 군단전
		{
			loadCorpsBattle();
		}
		else if (_corpsBattleInfo.mStatus == 3)		// 보스전
		{
			loadCorpsBossBattle();
		}
		else
		{
			Debug.LogWarning("##[Warning] 군단전투 시작창 비정상적인 상태 값 : " + _corpsBattleInfo.mStatus + " (1:군단전투, 2:군단전투 보상, 3:보스전 4:보스전 보상)");
		}
		_isOnClick_GameStart = false;
	}

	// 군단전 GameStart 버튼 클릭
	private void loadCorpsBattle()
	{
		if (_stageData == null || _corpsBattleInfo == null)
		{
			return;
		}
		
		// A null response is treated as a lost connection, and a nonzero mResult is shown as a
		// server error. In both cases no game state is written.
		masquerade_netmodule.Res_CorpsBattle_StartGame res = NetModule.CorpsBattle_StartGame(_corpsBattleInfo.mCorpBattleIdx);	
		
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
		
		// Stores the stage type, session key, table index and server index on GameMgr before the
		// stage loads.
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.StageType = STAGE_TYPE.CorpsBattle;            
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.BattleSesssionKey = res.mCorpPlaySessionKey;   	// 세션키
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.CorpsBattleIndex = _corpsBattleData.Index;			// 군단전투 인덱스
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.CorpsBattleServerIdx = _corpsBattleInfo.mCorpBattleIdx;	// 군단전투 (인덱스) - 서버 인덱스
		// The ruby total is replaced with the server's remaining value from this response.
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Ruby = res.mRemainRuby;					// 루비
		
		// Chooses the page to return to from the current space. In any other space, NextLobbyPage
		// keeps its previous value.
		if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.MySpace == MYSPACE.Lobby)
		{
			LobbyInfo.NextLobbyPage = "UICity";
		}
		else if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.MySpace == MYSPACE.FieldMap)
		{
			LobbyInfo.NextLobbyPage = "UIFieldMapMenu";
		}

		// 스테이지의 로딩 및 화면 로딩
		ImmortalMonoBehaviourSingleton<Loading>.Inst.LoadStage(_stageData.BackGroundScene_Name, _stageData.Prefap_Name, true);
	}

	// 보스전 GameStart 버튼 클릭
	// 보스는 (클리어 대상인 동료 + 잔여동료 파워) 합으로 보내준다.(랭커가 계산해서 보내준다.)
	private void loadCorpsBossBattle()
	{
		// Unlike loadCorpsBattle, the request is sent before the _stageData null check.
		masquerade_netmodule.Res_CorpsBattle_StartBossGame res = NetModule.CorpsBattle_StartBossGame(_corpsBattleInfo.mCorpBattleIdx);						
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
		
		if (_stageData == null)
		{
			return;
		}
		
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.StageType = STAGE_TYPE.CorpsBattleBoss;
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.BattleSesssionKey = res.mCorpPlaySessionKey;   											// 세션키
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.CorpsBattleIndex = _corpsBattleData.Index;													// 군단전투 인덱스
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.CorpsBattleServerIdx = _corpsBattleInfo.mCorpBattleIdx;										// 군단전투 (인덱스) - 서버 인덱스		
		// The revival ruby cost comes from the stage table, while the remaining continue count
		// comes from the server response.
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.SpecialStageNextContinueNeedRuby = _stageData.Revival_Ruby;
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.SpecialStageRevivalCount = res.mRemainContinueCnt;
		
		if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.MySpace == MYSPACE.Lobby)
		{
			LobbyInfo.NextLobbyPage = "UICity";
		}
		else if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.MySpace == MYSPACE.FieldMap)
		{
			LobbyInfo.NextLobbyPage = "UIFieldMapMenu";
		}
		ImmortalMonoBehaviourSingleton<Loading>.Inst.LoadStage(_stageData.BackGroundScene_Name, _stageData.Prefap_Name, true);
	}
		
	/////////////////////////////////////////////////////////////////////
	//  보상 아이템 Tab 버튼 클릭 콜백
	/////////////////////////////////////////////////////////////////////
	public void OnClick_TabClearRewardItemInfo()
	{
		// Switches the reward grid to the first pocket chosen in Init.
		updateUIforDesireItemList(_itemPocketData_1st);
	}

	public void OnClick_TabClearRewardItemInfoByBoss()
	{
		// Switches the reward grid to the second pocket, whose meaning depends on the mode Init
		// chose.
		updateUIforDesireItemList(_itemPocketData_2st);
	}

	// 동료 리스트 떼기
	public void OnClick_ExitPartyUserDetailInfo()
	{
		// Only hides the panel; the participant list on GameMgr is kept.
		_goPartyUserList.SetActive(false);
	}
	
	// 동료 리스트
	public void OnClick_PartyUserDetailInfo()
	{
		// Fetches a fresh list first, and the panel stays closed if the request fails.
		if (netModuleJoinUserList() == false)
		{
			return;
		}
		
		_dragPanelCharList.Init(	ImmortalMonoBehaviourSingleton<GameMgr>.Inst.CorpsBattleUserList.Count, 
									delegateCharList, 
									null );
		long lMyUserIdx = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.UserIdx;
		// Searches from the end for the current user's UserIdx; iMyIndex is -1 when the user is
		// not in the list.
		int iMyIndex = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.CorpsBattleUserList.FindLastIndex(delegate (masquerade_netmodule.CorpBattleUser data)			// 맨처음 뒤에서 부터 찾기성공시 멈춤
		{
			return(data.mUserIdx == lMyUserIdx);
		});
		// Scrolls so the user's row appears within the four rows before it. At index 7 the view
		// starts at 3, and at index 4 or below no scrolling happens.
		if (iMyIndex > 4)														//잔여를 찾았어서 4개 보이는 아이템을 기준으로 스크롤해야한다.
		{
			iMyIndex = iMyIndex - 4;
			_dragPanelCharList.ViewItemByIndex(iMyIndex);
		}
		
		_goPartyUserList.SetActive(true);
	}
	
	// 군단전투 참여 유저 리스트 갱신
	private bool netModuleJoinUserList()
	{
		// Shows the same disconnect or server-error box as the start requests, and returns false
		// so callers can stop.
		masquerade_netmodule.Res_CorpsBattle_GetJoinUserList res = NetModule.CorpsBattle_GetJoinUserList(_corpsBattleInfo.mCorpBattleIdx);						
		if (res == null)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
			return false;
		}
		
		if (res.mResult != 0)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(res.mResult);
			return false;
		}
		// Replaces the shared GameMgr list with the server's list. Both the party panel and
		// delegateCharList read it from there.
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.CorpsBattleUserList = res.mlistAttendUser;
		
		// Sorts by kill count, highest first. List.Sort is not stable, so players with equal kill
		// counts may come out in any order.
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.CorpsBattleUserList.Sort(	delegate (masquerade_netmodule.CorpBattleUser a, masquerade_netmodule.CorpBattleUser b)
		{
			if (a.mKillCount > b.mKillCount)
			{
				return -1;
			}
			else if (a.mKillCount == b.mKillCount)
			{
				return 0;
			}
		 	return 1;																							// a.mKillCount < b.mKillCount
		});
		
		return true;
	}
	
	private void delegateCharList(UIListItem item, int index)
	{
		// Each row starts hidden and is shown only after its script initialises, so indexes past
		// the list end stay hidden.
		item.Target.SetActive(false);
		if (index >= ImmortalMonoBehaviourSingleton<GameMgr>.Inst.CorpsBattleUserList.Count)
		{
			return;
		}
		
		UIScrollCorpsBattlePartyUser script = item.Target.GetComponent<UIScrollCorpsBattlePartyUser>();
        if (script == null)
		{
			return;
		}
		
		// Compares only with the row directly above. With kills 10, 8, 8, 5, index 2 shows rank 2.
		// With 10, 8, 8, 8, index 3 compares with index 2 and shows rank 3.
		int iSetIndex = index;															// 동점자 라면 index 를 그 이전에 주기
		if (	(index > 0) 
			&& 	(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.CorpsBattleUserList[index - 1].mKillCount == ImmortalMonoBehaviourSingleton<GameMgr>.Inst.CorpsBattleUserList[index].mKillCount))
		{
			iSetIndex = index - 1;			
		}
		
		// The ratio passed is the player's kills over MonsterNumber, e.g. 30 of 120 gives 0.25.
		if (script.Init(iSetIndex + 1, ImmortalMonoBehaviourSingleton<GameMgr>.Inst.CorpsBattleUserList[index], ((float)ImmortalMonoBehaviourSingleton<GameMgr>.Inst.CorpsBattleUserList[index].mKillCount / (float)_corpsBattleData.MonsterNumber)) == false)
		{
			return;
		}
		
		item.Target.SetActive(true);
	}
	
}
