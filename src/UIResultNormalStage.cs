/*
 * Shows the result screen after a stage clear and applies the clear to the shared UserInfo. Init
 * finds the current spot's stage data and gets the end-of-game result, from
 * NetModule.Stage_EndGame or, for tutorial spots, from a locally built result. It then runs
 * processStageResult, either right away or as the completion callback of the star animation.
 * processStageResult updates spots, quests, skills, currencies, items and the clear level, and
 * sets up the labels, rank panels, buttons, exp bar and gamble hammer. The button handlers later
 * read what that pass stored (_res_ResultStage, ListAddItem, the _next* fields), and the
 * _isLevelUp and _isOnClick_GambleHammer flags defer or ignore clicks.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIResultNormalStage : MonoBehaviour
{
	#region Variables

	[SerializeField]
	private UIStarGroup _starGroup;										// 시간 별 보상 그룹
	[SerializeField]
	private GameObject _goMainRewardInfo;										// 본성 보상 정보 그룹 (2성 3성 지급)
	[SerializeField]
	private UIControlExpGrowth _uiControlExpGrowth;						// 경험치 바
	[SerializeField]
	private UILabel _clearTime;											// 빠른 스테이지 클리어 시간 보상
	[SerializeField]
	private UILabel _rewardGold;										// 클리어 골드 보상
	[SerializeField]
	private GameObject _rank2;											// 클리어 랭크 2 그룹
	[SerializeField]
	private UISprite[] _sprRank2Star;									// 클리어 랭크 2 별 이미지
	[SerializeField]
	private UILabel _lblrank2Text;										// 텍스트 컬러 제어
	[SerializeField]
	private UISprite _sprRank2Gold;										// 골드 아이콘 이미지
	[SerializeField]
	private UILabel _lblrank2Gold;
	[SerializeField]
	private GameObject _rank3;											// 클리어 랭크 3 그룹
	[SerializeField]
	private UISprite[] _sprRank3Star;									// 클리어 랭크 3 별 이미지
	[SerializeField]
	private UILabel _lblrank3Text;										// 텍스트 컬러 제어
	[SerializeField]
	private UISprite _sprRank3Ruby;										// 루비 아이콘 이미지
	[SerializeField]
	private UILabel _lblrank3Ruby;
	[SerializeField]
	private GameObject _goRetryStage;									// 다시 도전 버튼
	[SerializeField]
	private GameObject _goNextStage;										// 다음 스테이지 도전 버튼
	[SerializeField]
	private UILabel _lblExit;                                           // 닫기 버튼(새로운 퀘스트 획득 이면 [돌아가기] 아니면 [닫기])
	/// <summary>
	/// Delay in seconds given to Invoke before refreshGamblingInfo redraws the reward icons after a
	/// hammer use.
	/// </summary>
	[SerializeField]
	private float _changeTimingGamebleRewardIcon = 0.8f;

	[SerializeField]
	private GameObject _goGambleHammerBtn;
	[SerializeField]
	private UILabel _lblGambleHammerCount;
	[SerializeField]
	private GameObject _goGambleRubyCost;
	[SerializeField]
	private UILabel _lblGambleRubyCost;
	[SerializeField]
	private GameObject _goGambleHammerBtnLock;
	[SerializeField]
	private GameObject _goGambleHammerBtnOpenEffect;

	/// <summary>
	/// Played after a successful hammer use, and its finish callback clears
	/// _isOnClick_GambleHammer; processStageResult stops it if it is assigned.
	/// </summary>
	[SerializeField]
	private NSUIEffect _goEffHammering;

    [SerializeField]
    private UIGrid _gridRewardItemIcon;

	[SerializeField]
	private UICtrlStageCombo _uiCtrlStageCombo;

	[SerializeField]
	private UILabel _lblStageComboReward;

	[SerializeField]
	private GameObject _goStageComboComplete;

	/// <summary>
	/// Passed by ref to GlobalFunction.ShowRewardItemList for both the stage rewards and the hammer
	/// result, so both calls draw into the same icon list.
	/// </summary>
	private List<UIGameItemSimpleIconInfo> _listRewardItem;

	/// <summary>
	/// Set in updateReward from the result's item list; OnClick_GambleHammer builds its material
	/// list from it, so it has to be filled before the hammer button can be used.
	/// </summary>
	public List<masquerade_netmodule.ItemInfo> ListAddItem;
	/// <summary>
	/// Created on first use by addOpenContentDetailInfo; showTooltipNewOpenContent takes entries
	/// from the front, one per call.
	/// </summary>
	private List<OpenContentDetailInfo> _listOpenContentDetailInfo;		// 연출되어야 할 새로운 기능 리스트

	private StageData _stageData;										// 현재 클리어한 스테이지 데이터
	private masquerade_netmodule.Res_Stage_EndGame _res_ResultStage;	// 받아온 스테이지 결과 데이터
	/// <summary>
	/// Cleared by levelUPFin, or by a button handler when it skips the exp animation.
	/// </summary>
	private bool _isLevelUp;											// Exp 애니메이션 후에 레벨업 시 true
	private bool _isFirstClear;											// 처음 클리어 했을 때 true
	/// <summary>
	/// These three are written together by setNextStagePopupInfo and read by OnClick_NextStage; if
	/// chackBtnNextStage never sets them they keep their defaults.
	/// </summary>
	private int _nextSpotIndex;											// 다음 거점 인덱스
	private QuestInfo_Client _nextQuestInfo;							// 다음 퀘스트 정보
	private int _nextStageIndex;										// 다음 스테이지 인덱스
	/// <summary>
	/// Set only around the blocking Stage_StartGame call in OnClick_RetryGame, so a second retry
	/// click during that call returns early.
	/// </summary>
	private bool _isOnClick_OnGameStart;                                // ONGAMESTART 버튼 검증
	/// <summary>
	/// Set before GambleHammer_Use and cleared on a failed call or when the hammering effect
	/// finishes; while it is set, the retry, next-stage and field-map handlers do nothing.
	/// </summary>
	private bool _isOnClick_GambleHammer;								// GambleHammerBtn 버튼 검증

	/// <summary>
	/// Looked up once, on the first hammer use, from the effect's children, including inactive
	/// ones.
	/// </summary>
	UISortBehavior[] _sortBehaviors;
	/// <summary>
	/// Kept so refreshGamblingInfo, which runs later through Invoke, can read the hammer result.
	/// </summary>
	private masquerade_netmodule.Res_GambleHammer_Use _resGambleHammer;
	#endregion // Variables

	#region Private Methods

	/// <summary>
	/// 초기 세팅.
	/// </summary>
	public bool Init()
	{
		// Any exception raised during setup is reported to CrashReportToolWrapper and turns into
		// false. For non-NORMAL stages this includes exceptions from processStageResult, because
		// it runs inside this try.
		try {
			SpotInfo_Client currSpotInfo = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetCurrSpot();
			// createReqStageEndGame and processStageResult read the current spot without null
			// checks, so a missing spot or spot Info has to stop the setup here.
			if (currSpotInfo == null || currSpotInfo.Info == null) {
				UnityEngine.Debug.Log("##[Info][Error] CurrSpotData Is Null !!");
				return false;
			}

			_stageData = Singleton<DataMgr>.Inst.GetStageData(currSpotInfo.StageID);
			if (_stageData == null) {
				UnityEngine.Debug.Log("##[Info][Error] Not Find StageData : " + currSpotInfo.StageID);
				return false;
			}

			// Tutorial spots make no server call; tutorialNetModuleSetData builds a result from
			// the user's current values, so the rest of the flow runs unchanged.
			if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetCurrSpot().Data.SpotType != SPOTTYPE.TUTORIAL) {
				_res_ResultStage = NetModule.Stage_EndGame(createReqStageEndGame());

			} else {
				_res_ResultStage = tutorialNetModuleSetData();
			}

			// A null response is handled as a lost connection: the disconnect box is shown and the
			// stage is torn down.
			if(_res_ResultStage == null)
			{
				ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowDisconnectedMsgbox(false);
				ImmortalMonoBehaviourSingleton<StageMgr>.Inst.ForceDestroy();
				return false;
			}

			// 오류 발생 시 MsgBox 팝업
			if (_res_ResultStage.mResult != (int)masquerade_netmodule.ERROR.SUCCESS) {
				if (ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.IsTutorialing()) {
					ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox(Singleton<DataMgr>.Inst.GetStringNameData(_res_ResultStage.mResult) + "\n[" + _res_ResultStage.mResult + "]", MODAL_TYPE.OK, null);
				} else {
					ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(_res_ResultStage.mResult, MonoBehaviourSingleton<InGameUIHandler>.Inst.OnMsgBoxResultToFieldMap);
				}
				return false;
			}

			// For NORMAL stages the stars show the 2-star and 3-star clear-time thresholds, and
			// processStageResult is passed to PlayStar as its callback. Every other stage type
			// hides the stars and processes the result at once.
			if (_stageData.StageType == STAGETYPE.NORMAL) {
				_goMainRewardInfo.SetActive(false);
				_starGroup.gameObject.SetActive(true);
				_starGroup.SetClearTime(_stageData.ClearTime_2Star, _stageData.ClearTime_3Star);			
				if (_stageData != null && _stageData.StageType == STAGETYPE.NORMAL) {
					_starGroup.PlayStar(_res_ResultStage.mClearLevel, processStageResult);
				}

			}
			else {
				_starGroup.gameObject.SetActive(false);
				processStageResult();
			}
			return true;
		}
		catch (Exception e) {
			CrashReportToolWrapper.LogHandledException(e);
			return false;
		}
	}

	/// <summary>
	/// NetModule.Res_Stage_EndGame에 넘겨줄 Req 생성
	/// </summary>
	private masquerade_netmodule.Req_Stage_EndGame createReqStageEndGame()
	{
		// Assumes the current spot exists; Init checks this before calling here.
		SpotInfo_Client currSpotInfo = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetCurrSpot();

		masquerade_netmodule.Req_Stage_EndGame reqStageEndGame = new masquerade_netmodule.Req_Stage_EndGame();
		reqStageEndGame.mStageID = currSpotInfo.StageID;
		// Sends back the drop list that GameMgr stored at stage start (OnClick_RetryGame sets it
		// from Stage_StartGame).
		reqStageEndGame.mListGainItem = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.ListDropItemInfo;

		List<QuestInfo_Client> listQuestIng = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetQuestListIng();
		// Adds the index of every in-progress quest that has an objective on this stage. There is
		// no break, so a quest with two matching objectives is added twice.
		for (int i = 0 ; i < listQuestIng.Count ; i++) {
			if (listQuestIng[i] == null || listQuestIng[i].Data == null) continue;

			for (int j = 0 ; j < listQuestIng[i].Data.StructOBJECTIVE.Length ; j++) {
				if (listQuestIng[i].Data.StructOBJECTIVE[j].ObjectiveStageIndex != currSpotInfo.StageID) continue;

				reqStageEndGame.mListQuest.Add(listQuestIng[i].Data.Index) ;
			}
		}

		// Clear time, best combo, kill count and combo-clear flag all come from StageMgr's record
		// of the finished run.
		reqStageEndGame.mClearTime = ImmortalMonoBehaviourSingleton<StageMgr>.Inst.GetClearTimeForNetModule();
		reqStageEndGame.mComboCount = ImmortalMonoBehaviourSingleton<StageMgr>.Inst.MaxComboCount;
		reqStageEndGame.mKillNPCCount = ImmortalMonoBehaviourSingleton<StageMgr>.Inst.TotalMonsterKillCount;
		reqStageEndGame.mComboClear = ImmortalMonoBehaviourSingleton<StageMgr>.Inst.StageComboClear;
		return reqStageEndGame;
	}

	/// <summary>
	/// 스테이지 보상 처리 프로세스
	/// </summary>
	private void processStageResult()
	{
		// Shows the main reward group that Init hid for NORMAL stages.
		_goMainRewardInfo.SetActive(true);

		// 거의 변하지 않는 정보는 GameMgr.Inst 도움을 받지 말고 그냥 돌려쓰자.

		masquerade_netmodule.Res_Stage_EndGame res = _res_ResultStage;

		// True only when the stored clear level is 0 or less and the server returned a higher one.
		// Stored 0 with result 2 gives true; stored 0 with result 0, or stored 1 with result 3,
		// gives false. It must be read before SetSpotClearLevel below overwrites the stored level.
		_isFirstClear = (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetCurrSpot().Info.mClearLevel <= 0 && ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetCurrSpot().Info.mClearLevel < res.mClearLevel);

		// Order matters. checkOpenContent needs _isFirstClear, and showClearExtendInfo compares
		// against the old stored clear level, so both run before SetSpotClearLevel.
		// checkOpenContent fills the tooltip queue before showExpBar hands
		// showTooltipNewOpenContent to the exp animation.
		updateSpotList(res.mListOpenSpotID);
		checkBtnExit(res);
		checkBtnRetryStage(res);
		chackBtnNextStage(res);
		updateQuestList(res.mListClearQuest);
		updateStageClearList();
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.UpdateSubQuestProgress(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.QuestID, _stageData.Index);
		checkEquipNewSkill(res.mExp, res.mNewSkill);
		checkOpenContent();
		showClearInfo(res.mExp, _stageData);
		showClearExtendInfo(res.mClearLevel);
		// Saves the server's clear level together with the combo-clear value read from the current
		// spot. updateStageCombo writes that spot's mComboClear only afterwards.
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.SetSpotClearLevel(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetCurrSpot().Data.Index, res.mClearLevel, ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetCurrSpotByComboClear());
		// May call the server to refresh the remaining free hammer count.
		checkGambleHammerButton();
		showExpBar(res.mExp, res.mNewSkill);
		// Sets ListAddItem, which OnClick_GambleHammer needs later.
		updateReward(res);
		updateStageCombo(res.mListAddItem_Extra, res.mListAddItem_Equip_Extra);

		if (_goEffHammering != null)
		{
			_goEffHammering.Stop();
		}

		// In repeat-battle mode the next run of the same stage starts straight from this screen.
		if( ImmortalMonoBehaviourSingleton<GameMgr>.Inst.IsRepeatBattle )
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.StartRepeatBattle(_stageData);
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.RepeatBattleEnableBoxCollider(true);
		}

		ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SendMessageTutorialByStartType(TUTORIALSTARTTYPE.FORCEDSTAGECLEAR);
	}

	private void updateSpotList(List<int> listOpenSpotID)
	{
		// Each newly opened spot is registered with clear level 0 and combo clear 0; zero ids are
		// skipped.
		for (int i = 0 ; i < listOpenSpotID.Count ; i++) {

			if( listOpenSpotID[i] == 0 ) continue;

			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.SetSpotClearLevel(listOpenSpotID[i], 0, 0);
		}
	}

	private void updateQuestList(List<int> listClearQuest)
	{	
		// Each cleared quest id is marked AWARDED on the client; zero ids are skipped.
		for (int i = 0 ; i < listClearQuest.Count ; i++) {

			if( listClearQuest[i] == 0 ) continue;
			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.UpdateQuestStatus(listClearQuest[i], (int) QUEST_STATUS_SERVER.AWARDED);
		
		}
		
	}

	private void updateStageClearList()
	{
		SpotInfo_Client currSpot = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetCurrSpot();
		List<QuestInfo_Client> listIng = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetQuestListIng();
		// For each in-progress quest with an objective on this stage, records the stage once (the
		// break stops at the first match) in that quest's mClearStageID. chackBtnNextStage checks
		// this list to skip objectives that are already done.
		for (int i = 0 ; i < listIng.Count ; i++) {

			if (listIng[i] == null || listIng[i].Data == null) continue;

			for (int j = 0 ; j < listIng[i].Data.StructOBJECTIVE.Length ; j++) {

				if( listIng[i].Data.StructOBJECTIVE[j].ObjectiveStageIndex == currSpot.StageID )
				{
					listIng[i].Info.mClearStageID.Add(currSpot.StageID) ;
					break ;
				}
			}
		}
	}

	private void checkEquipNewSkill(int rewardExp, List<masquerade_netmodule.NewSkillInfo> listNewSkilli)
	{
		// A null or empty list leaves skills and presets unchanged.
		if (listNewSkilli == null || listNewSkilli.Count <= 0) return;

		// Every skill with a positive id is added to UserInfo, whatever its mGetPos.
		for (int i = 0 ; i < listNewSkilli.Count ; i++) {
			
			if (listNewSkilli[i].mNewSkillID <= 0) continue;

			// 스킬을 userInfo에 추가
			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.SkillAdd(listNewSkilli[i].mNewSkillID);
		}
		// rewardExp is the new total exp, the same value showExpBar uses. Only skills whose
		// mGetPos equals the level for that total are badged and auto-equipped.
		int newLevel = Singleton<DataMgr>.Inst.GetExpDataLevel(rewardExp);

		List<masquerade_netmodule.NewSkillInfo> result = listNewSkilli.FindAll
		(
			(masquerade_netmodule.NewSkillInfo skill) =>
			{
				return skill.mGetPos == newLevel;
			}
		);

		if (result == null) return;

		for (int i = 0 ; i < result.Count ; i++) {

			if (result[i].mNewSkillID <= 0) continue;

			Singleton<UIBadgeMgr>.Inst.AddNewSkillID(result[i].mNewSkillID);

			// Active skills fill the first empty (0) slot of the preset in use. If the skill is
			// already in a slot, this returns from the whole method, so later entries in result
			// are not handled.
			if (Singleton<DataMgr>.Inst.IsActiveSkillData(result[i].mNewSkillID)) {

				for (int j = 0 ; j < ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.UsingPresetInfo.mActiveSkillID.Length ; j++) {
					if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.UsingPresetInfo.mActiveSkillID[j] == result[i].mNewSkillID) {
						return;
					}

					if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.UsingPresetInfo.mActiveSkillID[j] == 0) {
						// The slot index is cast to byte for the request. On a server error the
						// loop goes on and tries the next empty slot; on success it stores the
						// skill id the server returned and stops.
						masquerade_netmodule.Res_Preset_InstallSkill res = NetModule.Preset_InstallSkill((int) SKILL_TYPE.ACITVE, (byte) j, result[i].mNewSkillID, ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.UsingPresetInfo.mPresetID);
						// A null response is handled as a lost connection: the stage is torn down
						// and all remaining skills are skipped.
						if(res == null)
						{
							ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowDisconnectedMsgbox(false);
							ImmortalMonoBehaviourSingleton<StageMgr>.Inst.ForceDestroy();
							return;
						}
						
						if (res.mResult != (int) masquerade_netmodule.ERROR.SUCCESS) {
							ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(res.mResult);
						}

						else {
							ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.UsingPresetInfo.mActiveSkillID[j] = (int) res.mSkillID;
							break;
						}
					}
				}
			}

			else if (Singleton<DataMgr>.Inst.IsPassiveSkillData(result[i].mNewSkillID)) {

				// Passive skills have no already-equipped check and go straight into the first
				// empty passive slot.
				for (int j = 0 ; j < ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.UsingPresetInfo.mPassiveSkillID.Length ; j++) {

					if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.UsingPresetInfo.mPassiveSkillID[j] == 0) {
						masquerade_netmodule.Res_Preset_InstallSkill res = NetModule.Preset_InstallSkill((int) SKILL_TYPE.PASSIVE, (byte) j, result[i].mNewSkillID, ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.UsingPresetInfo.mPresetID);
						if (res == null)
						{
							ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowDisconnectedMsgbox(false);
							ImmortalMonoBehaviourSingleton<StageMgr>.Inst.ForceDestroy();
							return;
						}
						
						if (res.mResult != (int) masquerade_netmodule.ERROR.SUCCESS) {
							ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(res.mResult);
						}

						else {
							ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.UsingPresetInfo.mPassiveSkillID[j] = (int) res.mSkillID;
							break;
						}
					}
				}
			}
		}



	}

	private void showClearInfo(int exp, StageData stageData)
	{
		// "#,0" adds group separators and drops decimals, for example 12345 shows as "12,345".
		_rewardGold.text = stageData.AlwaysClearReward_Gold.ToString("#,0");
		_clearTime.text = ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetStringRemainTime(ImmortalMonoBehaviourSingleton<StageMgr>.Inst.TotalClearTimeOfStage);
	}

	/// <summary>
	/// 2, 3성 보상 정보
	/// </summary>
	private void showClearExtendInfo(byte mClearLevel)
	{
		// Reads the spot's stored clear level, which is still the level from before this clear,
		// because processStageResult saves the new one only afterwards.
		SpotInfo_Client currSpotInfo = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetCurrSpot();

		// 본성이 아니면 2, 3성 보상정보 표시 않함
		if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.IsMainSpot(currSpotInfo.Data.SpotType) == false) {
			NGUITools.SetActive(_rank2, false);
			NGUITools.SetActive(_rank3, false);
			return;
		}

		// Stored 0 or 1 shows both rank panels, and stored 2 shows only rank 3.
		NGUITools.SetActive(_rank2, currSpotInfo.Info.mClearLevel < 2);
		NGUITools.SetActive(_rank3, currSpotInfo.Info.mClearLevel < 3);

		if (currSpotInfo.Info.mClearLevel >= 3) return;

		// With only the rank 3 panel left, it moves into the rank 2 panel's place so no empty gap
		// remains.
		if (currSpotInfo.Info.mClearLevel == 2) {
			_rank3.transform.localPosition = _rank2.transform.localPosition;
		}

		// This local variable hides the field of the same name and reloads the stage data from the
		// spot's stage id.
		StageData _stageData = Singleton<DataMgr>.Inst.GetStageData(currSpotInfo.StageID);

		_lblrank2Gold.text = _stageData.FirstClearReward_2Star_Gold.ToString("#,0");
		_lblrank3Ruby.text = _stageData.FirstClearReward_3Star_Ruby.ToString("#,0");


		// A panel is greyed only if its rank was neither reached before nor reached now. For
		// example, stored 0 with this clear at 2 leaves rank 2 lit and greys rank 3.
		if (currSpotInfo.Info.mClearLevel < 2 && mClearLevel < 2) {
			for (int i = 0 ; i < _sprRank2Star.Length ; i++) {
				_sprRank2Star[i].spriteName = "star_off";
			}
			_lblrank2Text.color = ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetColorTextOff();
			_sprRank2Gold.spriteName = "icon_gold_off";
			_lblrank2Gold.color = ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetColorTextOff();
		}

		if (currSpotInfo.Info.mClearLevel < 3 && mClearLevel < 3) {
			for (int i = 0 ; i < _sprRank3Star.Length ; i++) {
				_sprRank3Star[i].spriteName = "star_off";
			}
			_lblrank3Text.color = ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetColorTextOff();
			_sprRank3Ruby.spriteName = "icon_ruby_off";
			_lblrank3Ruby.color = ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetColorTextOff();
		}
	}

	/// <summary>
	/// 경험치 애니메이션 재생
	/// </summary>
	private void showExpBar(int rewardExp, List<masquerade_netmodule.NewSkillInfo> mNewSkill)
	{
		// Reads level and exp before SetExp, then the level again after it, to tell whether the
		// new total crosses a level. For example, current exp 900 and reward 1200 give diffExp
		// 300.
		int oldLevel = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetLevel();
		int oldExp = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetExp();
		int diffExp = rewardExp - ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetExp();
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.SetExp(rewardExp);
		int newLevel = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetLevel();

		// On a level-up, levelUPFin is passed as an extra callback so _isLevelUp is cleared when
		// the animation reports it is done. Until then, the button handlers skip the animation
		// first.
		if (oldLevel < newLevel) {
			_isLevelUp = true;
			_uiControlExpGrowth.ShowExp(oldLevel, newLevel, oldExp, diffExp, 1f, showTooltipNewOpenContent, mNewSkill, levelUPFin);
		}
		else {
			_isLevelUp = false;
			_uiControlExpGrowth.ShowExp(oldLevel, newLevel, oldExp, diffExp, 1f, showTooltipNewOpenContent, mNewSkill);
		}
	}

	private void levelUPFin()
	{
		_isLevelUp = false;
	}

	private void updateReward(masquerade_netmodule.Res_Stage_EndGame res)
	{
		// Stamina, ruby and gold are replaced with the server's absolute values, not added to.
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Stamina = res.mStamina;
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Ruby = res.mRuby;
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Gold = res.mGameMoney;

		// ListAddItem comes from GetItemInfoListByDeductMyInven applied to the result's item list,
		// and it becomes the hammer's material list.
		ListAddItem = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetItemInfoListByDeductMyInven(res.mListAddItem);
        GlobalFunction.ShowRewardItemList((int)LISTLINE_TYPE.QUEST_CLEAR_REWARD, _gridRewardItemIcon.transform, ref _listRewardItem, res.mItemVersion, res.mListAddItem_Equip, res.mListAddItem, res.mNewMask);
    }

	private void updateStageCombo(List<masquerade_netmodule.ItemInfo> mListAddItem_Extra, List<masquerade_netmodule.ItemInfo_Equip> mListAddItem_Equip_Extra)
	{
		// 추가 보상에 대해선 userInfo에 저장하는 부분이 따로 없었음. 그래서 장비만 저장, 나머진 NetModule 리턴 값에서 바로 가져다 쓸 수 있게 추가
		for (int i = 0 ; i < mListAddItem_Equip_Extra.Count ; i++) {
			EquipItem_Client equipClient = new EquipItem_Client();
			equipClient.ItemData = Singleton<DataMgr>.Inst.GetEquipItemData(mListAddItem_Equip_Extra[i].mID);
			equipClient.ItemInfo = mListAddItem_Equip_Extra[i];
			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().AddItem_Equip(equipClient);

			Singleton<UIBadgeMgr>.Inst.AddNewItemIdx(equipClient.ItemIdx);
		}

		// For extra non-equip items, null entries are skipped, a stack with the same mIdx has its
		// count raised, and otherwise a new entry is added; each item is badged.
		for (int i = 0 ; i < mListAddItem_Extra.Count ; i++) {

			if (mListAddItem_Extra[i] == null) continue;

			BaseItem_Client _inven = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetBaseItemClientByItemIdx(mListAddItem_Extra[i].mIdx);
			if (_inven != null) {
				_inven.ItemCnt += mListAddItem_Extra[i].mCnt;
			}
			else {
				ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().AddItem_Etc(mListAddItem_Extra[i]);
			}

			Singleton<UIBadgeMgr>.Inst.AddNewItemIdx(mListAddItem_Extra[i].mIdx);
		}

		// Copies StageMgr's combo-clear flag onto the spot, so the GetCurrSpotByComboClear checks
		// in showStageCombo see this run's value.
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetCurrSpot().Info.mComboClear = ImmortalMonoBehaviourSingleton<StageMgr>.Inst.StageComboClear;

		// A combo reward counts as received when either extra list is non-empty.
		showStageCombo(_stageData, mListAddItem_Equip_Extra.Count > 0 || mListAddItem_Extra.Count > 0 );
	}

	private void showStageCombo(StageData stageData, bool isStageComboReward)
	{
		// The combo panel is optional in the scene; without it nothing is shown.
		if (_uiCtrlStageCombo == null)
			return;

		// 보상상자 획득 실패시 : 미션이 없는 경우 표시하지 말것
		if (ImmortalMonoBehaviourSingleton<StageMgr>.Inst.StageComboClear == 1 && !isStageComboReward) {
			_uiCtrlStageCombo.gameObject.SetActive(false);
			return;
		}
		// Stages with no combo goal never show the panel.
		if (!isShowComboReward(stageData)) {
			_uiCtrlStageCombo.gameObject.SetActive(false);
			return;
		}
		
		// StageMgr's StageComboMaxCount is passed by ref, so InitStageCombo can write to it. A
		// false return hides the panel.
		if (_uiCtrlStageCombo.InitStageCombo(stageData, ImmortalMonoBehaviourSingleton<StageMgr>.Inst.StageComboClear == 1, ref ImmortalMonoBehaviourSingleton<StageMgr>.Inst.StageComboMaxCount) == false) {
			_uiCtrlStageCombo.gameObject.SetActive(false);
			return;
		}
		
		_uiCtrlStageCombo.gameObject.SetActive(true);
		// The complete marker and the reward label appear only when the spot's combo clear is 1.
		NGUITools.SetActive(_goStageComboComplete, ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetCurrSpotByComboClear() == 1);
		NGUITools.SetActive(_lblStageComboReward.gameObject, ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetCurrSpotByComboClear() == 1);

		string strReward = string.Empty;
		ItemBaseData itemBaseData = Singleton<DataMgr>.Inst.GetItemData(stageData.ComboReward_ItemIndex);
		if (itemBaseData != null) {
			strReward = Singleton<DataMgr>.Inst.GetStringNameData(itemBaseData.StringIndex);
		}

		// The reward text is "name xAmount", for example a name of "Box" with amount 3 gives "Box
		// x3"; the name is empty when the item data is missing.
		_lblStageComboReward.text = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(105101), strReward + " x" + stageData.ComboReward_Amount);
	}

	private bool isShowComboReward(StageData stageData)
	{
		// Returns true on the first goal that is not NONE; an empty goal array returns false.
		for (int i = 0 ; i < stageData.ComboGoal.Length ; i++ ) {
			if(stageData.ComboGoal[i] != STAGECOMBO.NONE)
			{
				return true;
			}
		}

		return false;
	}

	private void showTooltipNewOpenContent()
	{
		// Takes one entry from the front per call and passes itself as the close callback, so the
		// queued tooltips play one after another until the list is empty.
		if( _listOpenContentDetailInfo != null && _listOpenContentDetailInfo.Count > 0 )
		{
			if( _listOpenContentDetailInfo[0].Formula == FORMULA.OPEN_GAMBLEHAMMER)
			{
				// Hammer entries start the hammer tutorial instead of a tooltip, and that tutorial
				// continues the chain with the same callback.
				_listOpenContentDetailInfo.RemoveAt(0);
				ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SendMessageTutorialByStartType(TUTORIALSTARTTYPE.UIGAMBLEHAMMER, showTooltipNewOpenContent);
			}
			else
			{
				string title = _listOpenContentDetailInfo[0].Title;
				string content = _listOpenContentDetailInfo[0].Content;
				_listOpenContentDetailInfo.RemoveAt(0);
				ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowUITooltipOpenContent(title, content, showTooltipNewOpenContent);
			}
		}
	}

	/// <summary>
	/// 콘텐츠 기능이 Open 될 때 true (ex 3-1 클리어하면 근성의 징표 오픈 알림)
	/// </summary>
	private void checkOpenContent()
	{
		// The hammer open effect is always hidden here, including on repeat clears.
		NGUITools.SetActive(_goGambleHammerBtnOpenEffect, false);

		// Everything below runs only on the first clear of the spot.
		if (_isFirstClear == false) return;

		// Each content type is unlocked by one spot, found through GetSpotIDByFormula. These
		// checks are independent, so one spot can open several contents.
		if( ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetCurrSpot().Data.Index == GetSpotIDByFormula(FORMULA.OPEN_GAMBLEHAMMER) )
		{
			setOpenContents(FORMULA.OPEN_GAMBLEHAMMER);
		}

		if( ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetCurrSpot().Data.Index == GetSpotIDByFormula(FORMULA.OPEN_SEARCH) )
		{
			setOpenContents(FORMULA.OPEN_SEARCH);
		}

		if( ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetCurrSpot().Data.Index == GetSpotIDByFormula(FORMULA.OPEN_DUNGEON) )
		{
			setOpenContents(FORMULA.OPEN_DUNGEON);
		}

		if( ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetCurrSpot().Data.Index == GetSpotIDByFormula(FORMULA.OPEN_TOWER) )
		{
			setOpenContents(FORMULA.OPEN_TOWER);
		}

		if( ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetCurrSpot().Data.Index == GetSpotIDByFormula(FORMULA.OPEN_ARENA) )
		{
			setOpenContents(FORMULA.OPEN_ARENA);
		}

		// Saves the badge list after every AddNewOpenContentID call above has run.
		Singleton<UIBadgeMgr>.Inst.SaveOpenContentList();

		// A stage can also open a search region, and that adds its own tooltip whether or not any
		// content formula matched.
		SearchData searchData = Singleton<DataMgr>.Inst.GetSearchData(_stageData.Open_SearchRegion_Index);
		if (searchData != null) {
			string title = Singleton<DataMgr>.Inst.GetStringNameData(106021);
			string content = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(106022), Singleton<DataMgr>.Inst.GetStringNameData(searchData.Index));

			addOpenContentDetailInfo(title, content);
		}

		// 클리어 한 거점이 보스 스테이지인 경우
		SpotInfo_Client clearSpotInfo = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetCurrSpot();
		// The new-area effect is set only on the first clear of a boss spot and is reset on the
		// first clear of any other spot.
		if (clearSpotInfo.Data.SpotType == SPOTTYPE.BOSS) {
			// 지역해금 이펙트 완료전까지 개방안함!
			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.ShowNewAreaEffect = true;

			// 마지막에 도달한 보스 스테이지가 1루트 보스 스테이지 이면
			if (clearSpotInfo.Data.StageNo1 == Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.ENDZONENO)) {
				// The last digit of the spot id selects the route: a digit of 0 gives case 1 and
				// sets MidLevelOpen, 1 gives case 2 and sets HighLevelOpen, and any other digit
				// changes nothing.
				switch ((clearSpotInfo.Info.mSpotID % 10) + 1) {
					case 1:		// 2루트 시작
						ImmortalMonoBehaviourSingleton<GameMgr>.Inst.MidLevelOpen = true;
						break;
					case 2:		// 3루트 시작
						ImmortalMonoBehaviourSingleton<GameMgr>.Inst.HighLevelOpen = true;
						break;
				}
			}
		}
		else {
			// 추가 개방 텍스쳐를 초기화 한다
			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.ShowNewAreaEffect = false;
		}

		// For this one spot index, and only while mAndroidStarWatch is 0, the review popup is
		// flagged.
		if (clearSpotInfo.Data.Index == 1301100000 && LobbyInfo.General_CityInfo.mAndroidStarWatch == 0) {
			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.ShowReivewPopUp = true;
		}
	}

	private int GetSpotIDByFormula(FORMULA formula)
	{
		// The cast happens before the multiplication, so a formula value of 12.7 becomes 12 and
		// then 120000. A value of 0 or less gives a spot index of 0 or less.
		return (int)Singleton<DataMgr>.Inst.GetFormulaValue(formula) * 10000;
	}

	private void setOpenContents(FORMULA formula)
	{
		// The badge id is always added. Only search, dungeon, tower, arena and hammer also queue a
		// tooltip, tagged with their formula.
		Singleton<UIBadgeMgr>.Inst.AddNewOpenContentID(formula);

		if (formula == FORMULA.OPEN_SEARCH)
		{
			addOpenContentDetailInfo(Singleton<DataMgr>.Inst.GetStringNameData(106032), Singleton<DataMgr>.Inst.GetStringNameData(106037), formula);
		}
		else if (formula == FORMULA.OPEN_DUNGEON)
		{
			addOpenContentDetailInfo(Singleton<DataMgr>.Inst.GetStringNameData(106033), Singleton<DataMgr>.Inst.GetStringNameData(106038), formula);
		}
		else if (formula == FORMULA.OPEN_TOWER)
		{
			addOpenContentDetailInfo(Singleton<DataMgr>.Inst.GetStringNameData(106034), Singleton<DataMgr>.Inst.GetStringNameData(106039), formula);
		}
		else if (formula == FORMULA.OPEN_ARENA)
		{
			addOpenContentDetailInfo(Singleton<DataMgr>.Inst.GetStringNameData(106035), Singleton<DataMgr>.Inst.GetStringNameData(106040), formula);
		}
		else if (formula == FORMULA.OPEN_GAMBLEHAMMER)
		{
			addOpenContentDetailInfo(Singleton<DataMgr>.Inst.GetStringNameData(106036), Singleton<DataMgr>.Inst.GetStringNameData(106041), formula);
		}

		if (formula == FORMULA.OPEN_SEARCH)
		{
			// Opening search also records FORMULA.Max as an open-content id.
			Singleton<UIBadgeMgr>.Inst.AddNewOpenContentID(FORMULA.Max);
		}
	}

	private void addOpenContentDetailInfo(string title, string content, FORMULA formula = FORMULA.Max)
	{
		// Entries left at the default FORMULA.Max are shown as plain tooltips, because
		// showTooltipNewOpenContent treats only OPEN_GAMBLEHAMMER differently.
		if (_listOpenContentDetailInfo == null) {
			_listOpenContentDetailInfo = new List<OpenContentDetailInfo>();
		}

		OpenContentDetailInfo detailInfo = new OpenContentDetailInfo();
		detailInfo.Title = title;
		detailInfo.Content = content;
		detailInfo.Formula = formula;

		_listOpenContentDetailInfo.Add(detailInfo);
	}

	// 확인(완료) 또는 귀환(새로 퀘스트 얻은 경우) 버튼
	private void checkBtnExit(masquerade_netmodule.Res_Stage_EndGame res)
	{
		// Uses one string id when any quest was cleared by this run and another id otherwise.
		_lblExit.text = Singleton<DataMgr>.Inst.GetStringNameData((res.mListClearQuest.Count > 0) ? 105999 : 105016);
	}

	/// <summary>
	/// 다시도전 버튼 표시 조건 : 본성인 경우, 새로운 퀘스트를 클리어 하지 않은 경우
	/// </summary>
	private void checkBtnRetryStage(masquerade_netmodule.Res_Stage_EndGame res)
	{
		// Hidden first, so an early return leaves it hidden.
		_goRetryStage.SetActive(false);

		SpotInfo_Client currSpot = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetCurrSpot();

		if (currSpot == null) {
			return;
		}

		// Shown only on a main spot when this run cleared no quest.
		_goRetryStage.SetActive(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.IsMainSpot(currSpot.Data.SpotType) &&
					!(res.mListClearQuest.Count > 0));
	}

	/// <summary>
	/// 다음스테이지 버튼 표시 조건 :
	/// 마지막 거점(용의 신전) 보스 입장 불가
	/// 본성이거나 서브인 경우
	/// 다음 본성이 개방상태가 아닌 경우 보스 입장 불가
	/// </summary>
	private void chackBtnNextStage(masquerade_netmodule.Res_Stage_EndGame res)
	{
		// Hidden first, so every early return below leaves the button hidden.
		_goNextStage.SetActive(false);

		SpotInfo_Client currSpot = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetCurrSpot();

		if (currSpot == null) {
			return;
		}

		// Compares the value Util.GetDigitVaule takes from the spot index with ENDZONENO; a boss
		// spot in that zone gets no next-stage button.
		if (Util.GetDigitVaule(currSpot.Data.Index, 1000000, 100) == (int)Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.ENDZONENO) &&
			currSpot.Data.SpotType == SPOTTYPE.BOSS) {
			return;
		}

		// Only main spots and SUB spots can offer a next stage.
		if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.IsMainSpot(currSpot.Data.SpotType) == false &&
			currSpot.Data.SpotType != SPOTTYPE.SUB) {
			return;
		}

		SpotData nextSpotData = Singleton<DataMgr>.Inst.GetNextSpotDataByIndex(currSpot.Data.Index);

		// When the next spot is a main spot, it must already be in the user's spot list with Info,
		// or the button stays hidden.
		if (nextSpotData != null && ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.IsMainSpot(nextSpotData.SpotType)) {
			SpotInfo_Client nextSpotInfo = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.FindSpot(nextSpotData.Index);

			if (nextSpotInfo == null || nextSpotInfo.Info == null) {
				return;
			}
		}

		//(stageID -> QuestInfo_Client)
		QuestInfo_Client questInfo = getMyQuestDataByStageID(currSpot.StageID);

		// 클리어한 스테이지가 서브 퀘스트가 포함되지 않는 경우 : 항상 다음스테이지 문구 표시, (다음 거점, 다음 퀘스트 정보, 다음 스테이지 인덱스)
		if (questInfo == null) {
			// With no related quest, the button leads to the next spot's main stage, or stays
			// hidden if there is no next spot.
			if (nextSpotData == null) {
				return;
			}
			setNextStagePopupInfo(nextSpotData.Index, null, nextSpotData.MainStageIndex);
			_goNextStage.SetActive(true);
			return;
		}

		// 서브퀘스트가 포함된 정보인 경우 ! : 다음 스테이지 도전 버튼
		// 다음 스테이지 도전
		// 퀘스트의 조건(거점+스테이지)이 현재 스테이지 아닌 조건이 존재하는 경우(아직 클리어하지 못한 조건)
		for ( int i = 0; i < questInfo.Data.StructOBJECTIVE.Length ; i++ ) {

			// 하위 스테이지 인덱스 값이 0일 경우 도전 팝업을 제외 시키기 위한 값
			// ※ 단일 스테이지 도전 : [거점 000]; [상위 스테이지 인덱스 000]; [하위 스테이지 인덱스 000]
			if (questInfo.Data.StructOBJECTIVE[i].ObjectiveStageIndex == 0) {
				// A zero stage index ends the objective scan.
				break;
			}

			// Skips this stage and any objective stage already in the quest's mClearStageID.
			if (questInfo.Data.StructOBJECTIVE[i].ObjectiveStageIndex == currSpot.StageID) continue;
			if (questInfo.Info.mClearStageID.Contains(questInfo.Data.StructOBJECTIVE[i].ObjectiveStageIndex)) continue;

			// The first remaining objective whose spot data exists is chosen; if the spot data is
			// missing the scan goes on. If nothing remains, the button stays hidden.
			SpotData nextQuestObjectiveSpot = Singleton<DataMgr>.Inst.GetSpotData(questInfo.Data.StructOBJECTIVE[i].ObjectiveSpotIndex);

			if (nextQuestObjectiveSpot != null) {
				setNextStagePopupInfo(nextQuestObjectiveSpot.Index, questInfo, questInfo.Data.StructOBJECTIVE[i].ObjectiveStageIndex);
				_goNextStage.SetActive(true);
				break;
			}
		}
	}

	private QuestInfo_Client getMyQuestDataByStageID(int stageID)
	{
		// Returns the first in-progress quest, in list order, with any objective on the given
		// stage, or null if there is none.
		List<QuestInfo_Client> listIng = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetQuestListIng();
		for (int i = 0 ; i < listIng.Count ; i++) {

			if (listIng[i] == null || listIng[i].Data == null) continue;

			for (int j = 0 ; j < listIng[i].Data.StructOBJECTIVE.Length ; j++ ) {
				if (listIng[i].Data.StructOBJECTIVE[j].ObjectiveStageIndex != stageID) continue;

				return listIng[i];
			}
		}

		return null;
	}

	private void setNextStagePopupInfo(int nextSpotIndex, QuestInfo_Client nextQuestInfo, int nextStageIndex)
	{
		_nextSpotIndex = nextSpotIndex;
		_nextQuestInfo = nextQuestInfo;
		_nextStageIndex = nextStageIndex;
	}

	#endregion // Private Methods

	#region Event Handlers

	public void OnClick_RetryGame()
	{
		// Ignored while a hammer use is in progress.
		if (_isOnClick_GambleHammer)
			return;

		//exp바가 차오르는 애니메이션 중지시키고 레벨업 연출 및 종료.
		if (_isLevelUp) {
			_isLevelUp = false;
			_uiControlExpGrowth.skipExpGrowth(OnClick_RetryGame);
			return;
		}

		UnityEngine.Debug.Log("##[Info]## 다시하기 버튼 연결");

		// 퀘스트 클리어 스테이지면 클리어 보상화면으로 가기
		if (_res_ResultStage.mListClearQuest.Count > 0) {
			goToFieldMap("UIPopupStartStage", new object[] { ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetCurrSpot(), null, ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetCurrSpot().StageID });
			return;
		}

		SpotInfo_Client currentSpotInfo = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetCurrSpot();

		if (currentSpotInfo == null || currentSpotInfo.Info == null) {
			return;
		}

		StageData currentStageData = Singleton<DataMgr>.Inst.GetStageData(currentSpotInfo.StageID);
		// Retry needs TryAP + ClearAP stamina. For example, 5 + 3 against 7 stamina is blocked,
		// and the OK callback opens the shop package popup.
		if (currentStageData.TryAP + currentStageData.ClearAP > ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Stamina) {
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox(104001, MODAL_TYPE.OK, onConfirmStaminaInSufficient);
			return;
		}

		// A full inventory asks YES/NO, and YES opens the inventory popup.
		if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().IsInventoryFull()) {
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox(111212, MODAL_TYPE.YESNO, onConfirmInventoryFull);
			return;
		}

		if (_isOnClick_OnGameStart) return;
		_isOnClick_OnGameStart = true;

		masquerade_netmodule.Res_Stage_StartGame resStageStart = NetModule.Stage_StartGame(currentSpotInfo.Data.Index, currentSpotInfo.StageID, (int) RESTART_TYPE.RETRY);
		
		_isOnClick_OnGameStart = false;
		
		if (resStageStart == null) {
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
			return;
		}

		if (resStageStart.mResult != (int) masquerade_netmodule.ERROR.SUCCESS) {
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(resStageStart.mResult);
			return;
		}

		// The new drop list is stored so the next EndGame request sends it back. The quest id is
		// reset to -1, the stage scene loads, stamina takes the server value, and the current
		// stage is torn down.
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.ListDropItemInfo = resStageStart.mlistDropItem;
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.StageType = STAGE_TYPE.Normal;
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.QuestID = -1;

		ImmortalMonoBehaviourSingleton<Loading>.Inst.LoadStage(currentStageData.BackGroundScene_Name, currentStageData.Prefap_Name);
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Stamina = resStageStart.mStamina;
		ImmortalMonoBehaviourSingleton<StageMgr>.Inst.ForceDestroy();
	}
	
	private void goToFieldMap(string popupClassName, object[] nextStagePopupInfo) {

		// The lobby reads these LobbyInfo values after loading to open the field map page and the
		// named popup with the given parameters.
		LobbyInfo.NextLobbyPage = "UIFieldMapMenu";
		LobbyInfo.NextLobbyPopup = popupClassName;
		LobbyInfo.NextLobbyPopupParamList = nextStagePopupInfo;

		ImmortalMonoBehaviourSingleton<Loading>.Inst.LoadLobby(MYSPACE.Lobby, ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.MyCity);
		ImmortalMonoBehaviourSingleton<StageMgr>.Inst.ForceDestroy();
	}
	
	private void onConfirmStaminaInSufficient(MSGBOX_RESULT result)
	{
		if (result == MSGBOX_RESULT.OK) {
			// The shop popup gets a single parameter of 0.
			goToFieldMap("UIPopupShopSpecialPackage", new object[] { 0 });
		}
	}

	private void onConfirmInventoryFull(MSGBOX_RESULT result)
	{
		if (result == MSGBOX_RESULT.YES) {
			goToFieldMap("UIPopupInventory", null);
		}
	}

	/// <summary>
	/// 받아온 다음정보를 토대로 Loading 할 때 넘겨줄 데이터를 넣어서 LoadLobby 함수 호출
	/// </summary>
	public void OnClick_NextStage()
	{
		if (_isOnClick_GambleHammer)
			return;

		//exp바가 차오르는 애니메이션 중지시키고 레벨업 연출 및 종료.
		if (_isLevelUp) {
			_isLevelUp = false;
			_uiControlExpGrowth.skipExpGrowth(OnClick_NextStage);
			return;
		}

		UnityEngine.Debug.Log("##[Info]## 다음 스테이지 버튼 연결");

		// 개방 예약된 지역 효과가 있으면 취소
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.ShowNewAreaEffect = false;

		LobbyInfo.NextLobbyPage = "UIFieldMapMenu";
		LobbyInfo.NextLobbyPopup = "UIPopupStartStage";

		// The current spot is switched before GetCurrSpot is read, so the popup parameters hold
		// the next spot with the quest and stage stored by chackBtnNextStage.
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.SetCurrSpot(_nextSpotIndex);
		LobbyInfo.NextLobbyPopupParamList = new object[] { ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetCurrSpot(), _nextQuestInfo, _nextStageIndex };

		ImmortalMonoBehaviourSingleton<Loading>.Inst.LoadLobby(MYSPACE.Lobby, ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.MyCity);
		ImmortalMonoBehaviourSingleton<StageMgr>.Inst.ForceDestroy();
	}

	public void OnClick_ToFieldmap()
	{
		if (_isOnClick_GambleHammer)
			return;

		//exp바가 차오르는 애니메이션 중지시키고 레벨업 연출 및 종료.
		if (_isLevelUp) {
			_isLevelUp = false;
			_uiControlExpGrowth.skipExpGrowth(OnClick_ToFieldmap);
			return;
		}

		//FieldMap으로 돌아갈 때 분석UI 보여주지 않기 위함.
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.IsShowInspectByStageFailed =false;
		MonoBehaviourSingleton<InGameUIHandler>.Inst.OnButtonToFieldMap();
	}

	private void checkGambleHammerButton()
	{
		// The button exists only on stages with EnableGH; otherwise nothing else is set.
		_goGambleHammerBtn.SetActive(_stageData.EnableGH);

		if (_stageData.EnableGH == false)
			return;
		
		bool isLocked = true;
		// A formula value of 0 or less means the hammer is never locked. Otherwise it unlocks once
		// the gate spot exists and has a clear level above 0.
		if( Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.OPEN_GAMBLEHAMMER) <= 0 )
		{
			isLocked = false;
			NGUITools.SetActive(_goGambleHammerBtnLock, false);
		}
		else
		{
			SpotInfo_Client compareSportInfoClient = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.FindSpot(GetSpotIDByFormula(FORMULA.OPEN_GAMBLEHAMMER));
			isLocked = !(compareSportInfoClient != null && compareSportInfoClient.Info != null && compareSportInfoClient.Info.mClearLevel > 0);
		}
						
		NGUITools.SetActive(_goGambleHammerBtnLock, isLocked);

		if (isLocked == false) 
		{
			if (_stageData == null) {
				UnityEngine.Debug.Log("##[Error] Not Find StageData : " + ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetCurrSpot().StageID);
				return;
			}

			// Gets the remaining free-use count from the server; a null response shows the
			// disconnect alert and tears down the stage.
			masquerade_netmodule.Res_GambleHammer_GetInfo res = NetModule.GambleHammer_GetInfo();
			if (res == null)
			{
                ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
                ImmortalMonoBehaviourSingleton<StageMgr>.Inst.ForceDestroy();
                return;
            }

			if (res.mResult != (int)masquerade_netmodule.ERROR.SUCCESS)
			{
				ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(res.mResult);
				return;
			}

			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.RemainGambleCount = res.mRemainGambleCnt;

			// With at least one free use, the count/limit label is shown; with none, the ruby cost
			// panel shows the cost and current ruby. For example, a remaining count of 0 shows the
			// ruby cost.
			bool isGambleCount = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.RemainGambleCount >= 1;

			_lblGambleHammerCount.enabled = isGambleCount;
			_lblGambleHammerCount.text = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(116011), ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.RemainGambleCount.ToString("#,0"), ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GambleHammer_DailyLimit.ToString("#,0"));

			_goGambleRubyCost.SetActive(!isGambleCount);
			_lblGambleRubyCost.text = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(116011), _stageData.CostOfGH.ToString("#,0"), ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Ruby.ToString("#,0"));
		}
	}

	public void OnClick_GambleHammer()
	{
		// Blocked only when there are no free uses and ruby is below the stage's cost.
		if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.RemainGambleCount <= 0 &&
			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Ruby < _stageData.CostOfGH)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox(112901, MODAL_TYPE.OK);
			return;
		}

		SpotInfo_Client spot = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetCurrSpot();
		masquerade_netmodule.Req_GambleHammer_Use reqGambleHammerUse = new masquerade_netmodule.Req_GambleHammer_Use();
		reqGambleHammerUse.mStageID = spot.StageID;

		// Materials are the stage's non-equip rewards, skipping null entries, items without data,
		// NONE and GOLD types, and one specific item index.
		for (int i = 0; i < ListAddItem.Count; ++i)
		{
			if (ListAddItem[i] == null)
				continue;
            
			ItemBaseData itemBaseData = Singleton<DataMgr>.Inst.GetItemData(ListAddItem[i].mID);

			if( itemBaseData == null || itemBaseData.ItemType == ITEMTYPE.NONE
				|| itemBaseData.ItemType == ITEMTYPE.GOLD || itemBaseData.Index == 700000000)
				continue;

			masquerade_netmodule.GambleMaterial material = new masquerade_netmodule.GambleMaterial();
			material.mItemIdx = ListAddItem[i].mIdx;
			material.mItemCnt = ListAddItem[i].mCnt;
			reqGambleHammerUse.mlistMaterial.Add(material);
        }

		// Every non-null equipment reward from the stage result is also sent as a material.
		for (int i = 0; i < _res_ResultStage.mListAddItem_Equip.Count; ++i)
		{
			if (_res_ResultStage.mListAddItem_Equip[i] == null)
				continue;

			masquerade_netmodule.GambleMaterial material = new masquerade_netmodule.GambleMaterial();
			material.mItemIdx = _res_ResultStage.mListAddItem_Equip[i].mIdx;
			material.mItemCnt = _res_ResultStage.mListAddItem_Equip[i].mCnt;
			reqGambleHammerUse.mlistMaterial.Add(material);			
        }

		// The ruby cost is attached only when no free use remains.
		if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.RemainGambleCount <= 0)
		{
			reqGambleHammerUse.mUseRuby = _stageData.CostOfGH;
		}

		if (_isOnClick_GambleHammer)
			return;

		// The flag is set just before the call and stays set until the effect finishes or the call
		// fails.
		_isOnClick_GambleHammer = true;

		masquerade_netmodule.Res_GambleHammer_Use resGambleHammerUse = NetModule.GambleHammer_Use(reqGambleHammerUse);
		if (resGambleHammerUse == null)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
			ImmortalMonoBehaviourSingleton<StageMgr>.Inst.ForceDestroy();
			_isOnClick_GambleHammer = false;
			return;
		}

		if (resGambleHammerUse.mResult != (int)masquerade_netmodule.ERROR.SUCCESS)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(resGambleHammerUse.mResult);
			_isOnClick_GambleHammer = false;
			return;
		}

		_resGambleHammer = resGambleHammerUse;

		// The button is hidden after one successful use. Free count, ruby and gold take the
		// server's values, and each removed item is consumed from the inventory.
		_goGambleHammerBtn.SetActive(false);
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.RemainGambleCount = resGambleHammerUse.mRemainFreeGambleCnt;
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Ruby = resGambleHammerUse.mRemainRuby;
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Gold = resGambleHammerUse.mRemainGold;

		for (int i = 0; i < resGambleHammerUse.mListRemoveItem.Count; ++i)
		{
			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().ConsumeMaterial(resGambleHammerUse.mListRemoveItem[i].mIdx, resGambleHammerUse.mListRemoveItem[i].mCnt);
		}

		if (_goEffHammering != null)
		{
			// The sort behaviors are looked up once and bound to this object's UIPanel, so the
			// effect sorts against this screen's widgets.
			if (_sortBehaviors == null)
			{
				_sortBehaviors = _goEffHammering.GetComponentsInChildren<UISortBehavior>(true);
				for (int i = 0, max = _sortBehaviors.Length; i < max; ++i )
				{
					_sortBehaviors[i].SetTargetWidgetWithPanel(GetComponent<UIPanel>());
				}
			}

			_goEffHammering.Play(onFinishEffect);
		}

		// Invoke finds the method by name, so renaming refreshGamblingInfo also needs this string
		// changed.
		Invoke("refreshGamblingInfo", _changeTimingGamebleRewardIcon);
	}

	void onFinishEffect()
	{
		_isOnClick_GambleHammer = false;
	}

	void refreshGamblingInfo()
	{
        // Redraws the reward grid with the hammer's items into the same icon list, using item
        // version 0.
        GlobalFunction.ShowRewardItemList((int)LISTLINE_TYPE.QUEST_CLEAR_REWARD, _gridRewardItemIcon.transform, ref _listRewardItem, 0, _resGambleHammer.mListAddItem_Equip, _resGambleHammer.mListAddItem, _resGambleHammer.mListNewMask);
    }

	public void OnClick_GambleHammerBtnLock()
	{
		ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox(Singleton<DataMgr>.Inst.GetStringNameData(106046), MODAL_TYPE.OK);
	}

	private masquerade_netmodule.Res_Stage_EndGame tutorialNetModuleSetData()
	{
		// Copies the user's current stamina, exp, gold, ruby and item version, so updateReward and
		// showExpBar change nothing. Clear level 0 makes _isFirstClear false, so checkOpenContent
		// stops early.
		masquerade_netmodule.Res_Stage_EndGame res_stageEndGame = new masquerade_netmodule.Res_Stage_EndGame();
		res_stageEndGame.mStamina				= (short)ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Stamina;
		res_stageEndGame.mClearLevel			= 0;
		res_stageEndGame.mExp					= ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetExp();
		res_stageEndGame.mGameMoney				= ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Gold;
		res_stageEndGame.mRuby					= ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Ruby;
		res_stageEndGame.mItemVersion			= ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().ItemVersion;
		return res_stageEndGame;
	}

	#endregion

	void OnDestroy()
	{
		// Nulls the UI references and runtime data, clearing the slots of the arrays and lists
		// before dropping them.
		_starGroup = null;

		_clearTime = null;
		_rewardGold = null;

		_rank2 = null;
		if (_sprRank2Star != null) {
			for (int i = 0 ; i < _sprRank2Star.Length ; i++) {
				_sprRank2Star[i] = null;
			}
		}

		_sprRank2Star = null;
		_lblrank2Text = null;
		_sprRank2Gold = null;
		_lblrank2Gold = null;

		_rank3 = null;
		if (_sprRank3Star != null) {
			for (int i = 0 ; i < _sprRank3Star.Length ; i++) {
				_sprRank3Star[i] = null;
			}
		}

		_sprRank3Star = null;
		_lblrank3Text = null;
		_sprRank3Ruby = null;
		_lblrank3Ruby = null;

		_goRetryStage = null;
		_goNextStage = null;

		_lblGambleHammerCount = null;
		_goGambleRubyCost = null;
		_lblGambleRubyCost = null;

		if (ListAddItem != null) {
			for (int i = 0 ; i < ListAddItem.Count ; i++) {
				ListAddItem[i] = null;
			}
		}

		ListAddItem = null;
		_nextQuestInfo = null;

		if (_listOpenContentDetailInfo != null) {
			for (int i = 0 ; i < _listOpenContentDetailInfo.Count ; i++) {
				_listOpenContentDetailInfo[i] = null;
			}
		}

		_listOpenContentDetailInfo = null;

        _gridRewardItemIcon = null;
        if (_listRewardItem != null)
        {
            for (int i = 0; i < _listRewardItem.Count; i++)
            {
                _listRewardItem[i] = null;
            }
        }
        _listRewardItem = null;

        _resGambleHammer = null;
	}
}
