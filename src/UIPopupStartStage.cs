/*
 * Shows the pre-battle popup for one stage and starts the stage when the player confirms. Init
 * takes a spot, an optional quest and a stage ID, looks up the StageData, and fills in the name,
 * description, stamina cost, difficulty comparison, stars, combo reward and the reward lists. The
 * layout depends on whether the stage is NORMAL. The reward pocket is chosen by the active
 * character class. OnGameStart checks stamina, inventory and goods limits before RealGameStart.
 * For NORMAL and SUB stages, RealGameStart sends the start request, stores the server's drops and
 * stamina in GameMgr, and then loads the stage scene.
 */
using UnityEngine;
using System.Collections.Generic;

//-- Defines

public class UIPopupStartStage : BasePopup
{
	[SerializeField] UILabel _lblStageName;
	[SerializeField] UILabel _lblStageDesc;
	[SerializeField] UISprite _sprStageDescBG;
	[SerializeField] GameObject _goDifficult;
	[SerializeField] UILabel _recommandAttack;
	[SerializeField] UILabel _myAttack;
	[SerializeField] UILabel _recommandArmor;
	[SerializeField] UILabel _myArmor;
	[SerializeField] UILabel _noticeEquipEnhance;

	[SerializeField] UILabel _lblStaminaCost;
	[SerializeField] UIStarGroup _clearLevel;
	[SerializeField] GameObject _goRepeatBattleBtn;
	[SerializeField] UISprite _sprRepeatBattleDisable;
	[SerializeField] UIToggle _toggleTabClearReward;
	[SerializeField] UIToggle _toggleTabGambleHammerReward;
	[SerializeField] UIGrid _gridRewardItemIcon;
	/// <summary>
	/// Holds the reward icons that ShowAcquireItemList creates. It is passed by ref so each tab
	/// switch reuses and refills the same list.
	/// </summary>
	List<UIGameItemSimpleIconInfo> _listRewardItem;

	[SerializeField] GameObject _goComboReward;
	[SerializeField] GameObject _goComboRewardContent;
	[SerializeField] UICtrlStageCombo _uiCtrlStageCombo;
	[SerializeField] UIGameItemSimpleIconInfo _itemIconCombo;
	[SerializeField] UISprite _sprComboRewardBlock;

	/// <summary>
	/// Used for NORMAL stages. The _subSpot_ values below are used for every other stage type.
	/// </summary>
	[SerializeField]		int _mainSpot_WidthStoryText = 600;
	[SerializeField]		int _mainSpot_WidthStoryBG = 630;
	[SerializeField]		Vector3 _mainSpot_PosDifficult = Vector3.zero;

	[SerializeField]		int _subSpot_WidthStoryText = 1100;
	[SerializeField]		int _subSpot_WidthStoryBG = 1142;
	[SerializeField]		Vector3 _subSpot_PosDifficult = Vector3.zero;

	QuestInfo_Client _questInfoClient;
	int _targetStageID;
	StageData _stageData;
	/// <summary>
	/// Both pockets are picked in Init using the class-based index. One is shown under the
	/// clear-reward tab and the other under the gamble-hammer tab.
	/// </summary>
	ItemPocketData _itemPocketData;
	ItemPocketData _itemPocketDataByGambleHammer;

	/// <summary>
	/// Re-entry guard for RealGameStart, so repeated clicks during the start request cannot send a
	/// second request.
	/// </summary>
	bool _isOnClick_OnGameStart = false;

	/// <summary>
	/// Set by checkAutoRepeat and read by OnClick_RepeatBattle. It is true only when the button is
	/// shown and the spot's clear level is above 2.
	/// </summary>
	bool _isRepeatBattle = true;

	/// <summary>
	/// Expects paramList as [0] SpotInfo_Client, [1] QuestInfo_Client (may be null) and [2] the
	/// stage ID as a boxed int. A false return means the popup could not be set up. A wrong type or
	/// a short array throws, is logged, and also returns false.
	/// </summary>
	public override bool Init(params object[] paramList)
	{
		base.Init(paramList);


        try
        {
            SpotInfo_Client spotInfoClient = paramList[0] != null ? (SpotInfo_Client)paramList[0] : null;

            if (spotInfoClient == null || spotInfoClient.Info == null)
                return false;

            _questInfoClient = (QuestInfo_Client)paramList[1];
            _targetStageID = (int)paramList[2];

            if (_targetStageID == 0)
            {
                Debug.LogError("##[Error] _targetStageID is 0 : " + _targetStageID);
                return false;
            }

            _stageData = Singleton<DataMgr>.Inst.GetStageData(_targetStageID);
            if (_stageData == null)
            {
                Debug.LogError("##[Error] Stage Data is null : " + _targetStageID);
                return false;
            }

            // When GameMgr is already in repeat-battle mode, the stage goes straight to GameUIMgr
            // before any of the UI below is filled.
            if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.IsRepeatBattle == true)
            {
                ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.StartRepeatBattle(_stageData);
            }

            _toggleTabClearReward.gameObject.SetActive(true);
            // The clear-reward tab starts selected, matching the clear pocket shown at the end of
            // Init. The gamble-hammer tab appears only when the stage has EnableGH.
            _toggleTabClearReward.value = true;
            _toggleTabGambleHammerReward.gameObject.SetActive(_stageData.EnableGH);


            if (_stageData.StageType == STAGETYPE.NORMAL)
            {
                // For example, StageNo1 3 and StageNo2 5 give "[3-5] " followed by the stage name.
                _lblStageName.text = string.Format("[{0}-{1}] {2}", spotInfoClient.Data.StageNo1, spotInfoClient.Data.StageNo2, Singleton<DataMgr>.Inst.GetStringNameData(_stageData.StringIndex));
            }
            else
            {
                _lblStageName.text = Singleton<DataMgr>.Inst.GetStringNameData(_stageData.StringIndex);
            }

            _lblStageDesc.text = Singleton<DataMgr>.Inst.GetStringDescData(_stageData.StringIndex);

            // TryAP 5 and ClearAP 3 show "x 8". OnGameStart compares this same sum against the
            // player's stamina.
            _lblStaminaCost.text = "x " + (_stageData.TryAP + _stageData.ClearAP);

            // Needs _stageData to be set already, because it reads the recommended attack and
            // armor ranges.
            setDifficult();

            if (_stageData.StageType == STAGETYPE.NORMAL)
            {
                NGUITools.SetActive(_clearLevel.gameObject, true);

                _clearLevel.SetClearTime(_stageData.ClearTime_2Star, _stageData.ClearTime_3Star);
                _clearLevel.ShowStar(spotInfoClient.Info.mClearLevel);

                // comboReward may hide only the inner content when no combo goal is set. The outer
                // combo object is still turned on by the next line.
                comboReward(_stageData);
                _goComboReward.SetActive(true);

                // Txt, TxtBG, Difficulty 위치
                _goDifficult.transform.localPosition = _mainSpot_PosDifficult;
                _lblStageDesc.width		= _mainSpot_WidthStoryText;
                _sprStageDescBG.width	= _mainSpot_WidthStoryBG;
            }
            else
            {
                NGUITools.SetActive(_clearLevel.gameObject, false);

                _goComboReward.SetActive(false);

                _goDifficult.transform.localPosition = _subSpot_PosDifficult;
                _lblStageDesc.width		= _subSpot_WidthStoryText;
                _sprStageDescBG.width	= _subSpot_WidthStoryBG;
            }

            // The pocket index is 0 by default, 1 for PHAEDRA and 2 for REAPER, so StructDROP and
            // StructFREEGH are indexed per class. An index beyond their length throws and makes
            // Init return false.
            int nPocketIndex = 0;
            if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterClass == CHARACTERCLASS.PHAEDRA)
            {
                nPocketIndex = 1;
            }
            else if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterClass == CHARACTERCLASS.REAPER)
            {
                nPocketIndex = 2;
            }
            _itemPocketData = Singleton<DataMgr>.Inst.GetItemPocketData(_stageData.StructDROP[nPocketIndex].Drop_PocketIndex);
            _itemPocketDataByGambleHammer = Singleton<DataMgr>.Inst.GetItemPocketData(_stageData.StructFREEGH[nPocketIndex].FreeGH_PocketIndex);
            updateUIforDesireItemList(_itemPocketData, 8);

            // Runs last, because it reads _stageData and the current spot to decide how the
            // repeat-battle button looks.
            checkAutoRepeat();
            return true;
        }
        catch (System.Exception e)
        {
            CrashReportToolWrapper.LogHandledException(e);
            return false;
        }
	}
	
	/// <summary>
	/// Returns true at the first nonzero ComboGoal. For example, {0, 0, 120} gives true, while an
	/// all-zero or empty array gives false.
	/// </summary>
	private bool isShowComboReward(StageData stageData)
	{
		for(int i = 0; i < stageData.ComboGoal.Length; ++i)
		{
			if(stageData.ComboGoal[i] == 0)
			{
				continue;
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// Fills the combo reward area, or hides its content when the stage has no combo goal.
	/// </summary>
	void comboReward(StageData stageData)
	{
		// 보상 콤보 사용X
		if (!isShowComboReward(stageData))
		{
            _goComboRewardContent.SetActive(false);
			return;
		}
        _goComboReward.SetActive(true);
        _goComboRewardContent.SetActive(true);

        // The block sprite appears when GetCurrSpotByComboClear returns 1, and the same condition
        // is passed to InitStageCombo.
        _sprComboRewardBlock.gameObject.SetActive(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetCurrSpotByComboClear() == 1);

		if(_uiCtrlStageCombo != null)
		{
			int nMax = 0;
			// The combo control is shown only when InitStageCombo reports success, and it is
			// hidden otherwise.
			if(_uiCtrlStageCombo.InitStageCombo(_stageData, ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetCurrSpotByComboClear() == 1, ref nMax))
			{
				_uiCtrlStageCombo.gameObject.SetActive(true);
			}
			else
			{
				_uiCtrlStageCombo.gameObject.SetActive(false);
			}
		}

		// The icon shows the stage's reward type, amount and item index for reaching the combo
		// goal.
		_itemIconCombo.InitByRewardType(stageData.RewardType, stageData.ComboReward_Amount, 0, stageData.ComboReward_ItemIndex);
	}

	/// <summary>
	/// Writes the player's attack and armor next to the stage's recommended ranges. It is called
	/// from Init and again from OnTop.
	/// </summary>
	void setDifficult()
	{
		// The null call runs before the active character's attack and armor are read below.
		ItemMgr.ApplyEquippedItemsToCharProp(null);

		float fAttack = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.CharProp.GetAttackPower(false); 
		float fDefense = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.CharProp.GetBaseArmorPower(false);

		_myAttack.text = GlobalFunction.ChangeAbilityToString(ABILITY.INC_ATTACK, fAttack);
		_myArmor.text = GlobalFunction.ChangeAbilityToString(ABILITY.INC_ARMOR, fDefense);

		if (_stageData != null)
		{
			// Stats are rounded to int before comparison, so 1234.6 attack is compared as 1235
			// against the min–max range.
			GameUIMgr.SetCPTextWithColor(ref _recommandAttack, _stageData.RecommendedAttack_Min, _stageData.RecommendedAttack_Max, Mathf.RoundToInt(fAttack));
			GameUIMgr.SetCPTextWithColor(ref _recommandArmor, _stageData.RecommendedArmor_Min, _stageData.RecommendedArmor_Max, Mathf.RoundToInt(fDefense));

			_noticeEquipEnhance.text = GameUIMgr.GetCommentEnhanceGuide(_stageData.RecommendedAttack_Min, Mathf.RoundToInt(fAttack), _stageData.RecommendedArmor_Min, Mathf.RoundToInt(fDefense));
		}
		else
		{
			// With no stage data the recommendation labels and guide text are blanked, not left
			// from an earlier stage.
			_recommandAttack.text = string.Empty;
			_recommandArmor.text = string.Empty;

			_noticeEquipEnhance.text = string.Empty;
		}
	}

	/// <summary>
	/// Recomputes the difficulty labels whenever BasePopup calls OnTop, so they track the
	/// character's current stats.
	/// </summary>
	public override void OnTop()
	{
		setDifficult();
	}

	void updateUIforDesireItemList(ItemPocketData itemPocketData, int limitCnt = 8)
	{
		// With a null pocket the grid keeps whatever icons it showed before.
		if (itemPocketData == null)
		{
			return;
		}

		// Builds up to 8 icons from the pocket's item groups into the grid. Reposition then lays
		// them out.
		GlobalFunction.ShowAcquireItemList(8, _gridRewardItemIcon.transform, ref _listRewardItem, itemPocketData.StructITEMGROUP);
		_gridRewardItemIcon.Reposition();
	}
	
	/// <summary>
	/// Clear-reward tab handler. It shows the drop pocket chosen in Init.
	/// </summary>
	public void OnClick_ClearRewardItemInfo()
	{
		updateUIforDesireItemList(_itemPocketData, 8);
	}

	/// <summary>
	/// Gamble-hammer tab handler. It shows the free gamble-hammer pocket chosen in Init.
	/// </summary>
	public void OnClick_GambleHammerRewardItemInfo()
	{
		updateUIforDesireItemList(_itemPocketDataByGambleHammer, 8);
	}

	/// <summary>
	/// The checks run in order (stamina, full inventory, full gold/ruby), and the first one that
	/// fails stops the start.
	/// </summary>
	public void OnGameStart()
	{
        // With a cost of 8, stamina 7 shows the insufficient-stamina box, while stamina 8 passes.
        if (_stageData.TryAP + _stageData.ClearAP > ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Stamina)
        {
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMsgBoxStaminaInSufficient();
            return;
        }

		if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().CheckInventoryFull())
		{
			return;
		}
		// A true result means the full-goods case is deferred to a message box. deleCheckFullGoods
		// then starts the game only if the player answers YES.
		if(GlobalFunction.CheckFullGoodsByContentAction(new DelegateMsgBoxResult(deleCheckFullGoods), REWARDTYPE.GOLD, REWARDTYPE.RUBY))
		{
			return;
		}

		RealGameStart();
	}

	void deleCheckFullGoods(MSGBOX_RESULT result)
	{
		if(result == MSGBOX_RESULT.YES)
		{
			RealGameStart();
		}
	}

	/// <summary>
	/// Public, so it can be reached both from OnGameStart and from the message-box callback. The
	/// guard stops a second run while one is in progress.
	/// </summary>
	public void RealGameStart()
	{
		if (_isOnClick_OnGameStart == true)
		{
			return;
		}
		_isOnClick_OnGameStart = true;

		// Only NORMAL and SUB stages send the start request. Other types go straight to loading
		// with the current stamina and drop list.
		if (_stageData.StageType == STAGETYPE.NORMAL || _stageData.StageType == STAGETYPE.SUB)
		{
			masquerade_netmodule.Res_Stage_StartGame resStageStartGame = NetModule.Stage_StartGame(
				ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetCurrSpot().Data.Index,
				_targetStageID,
				_questInfoClient != null ? _questInfoClient.Data.Index : 0);

			// The guard is cleared as soon as the response returns, so the disconnect and
			// server-error paths leave the button usable again.
			_isOnClick_OnGameStart = false;

			if (resStageStartGame == null)
			{
				ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
				return;
			}
			// A nonzero mResult is a server error code, which is shown to the player without
			// starting the stage.
			if (resStageStartGame.mResult != 0)
			{
				ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(resStageStartGame.mResult);
				return;
			}

			// The server's drop list and remaining stamina replace the local values before the
			// scene load.
			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.ListDropItemInfo = resStageStartGame.mlistDropItem;
			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Stamina = resStageStartGame.mStamina;
		}

		// GameMgr is told which stage and quest are being played. QuestID is -1 when the popup was
		// opened without a quest.
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetCurrSpot().StageID = _targetStageID;

		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.StageType = STAGE_TYPE.Normal;

		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.QuestID = -1;
		if (_questInfoClient != null)
		{
			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.QuestID = _questInfoClient.Data.Index;
		}

        int benedictionID = 0;
        // benedictionID stays 0 except when the current spot is stage 1-1.
        if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.IsCurrSpotByStageNo(1, 1)) { benedictionID = 10014; }

        ImmortalMonoBehaviourSingleton<Loading>.Inst.LoadStage(_stageData.BackGroundScene_Name, _stageData.Prefap_Name, true, OPERATIONPOINT.Max, benedictionID);
	}

	/// <summary>
	/// Starts by disabling repeat battle. Each early return hides both the button and its disabled
	/// overlay. The button shows only when the formula value is nonzero, the stage is not TUTORIAL,
	/// the current spot has info, and the spot type is a main spot.
	/// </summary>
	void checkAutoRepeat()
	{
		_isRepeatBattle = false;

		if (_goRepeatBattleBtn == null || _sprRepeatBattleDisable == null)
		{
			Debug.LogError("##[Error] _goRepeatBattleBtn == null || _sprRepeatBattleDisable == null");
			return;
		}

		// 클라가 막지는 않지만.. 디자이너 요청으로 막아 놓음.
		if (Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.BREPEATBATTLE) == 0)
		{
			_goRepeatBattleBtn.SetActive(false);
			_sprRepeatBattleDisable.gameObject.SetActive(false);
			return;
		}

		// 튜토리얼 맵이면 리턴
		if (_stageData.StageType == STAGETYPE.TUTORIAL)
		{
			_goRepeatBattleBtn.SetActive(false);
			_sprRepeatBattleDisable.gameObject.SetActive(false);
			return;
		}

		// 해당 맵 플레이가 1회라도 되었는지
		SpotInfo_Client spotInfoClient = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetCurrSpot();
		if(spotInfoClient == null || spotInfoClient.Info == null)
		{
			_goRepeatBattleBtn.SetActive(false);
			_sprRepeatBattleDisable.gameObject.SetActive(false);
			return;
		}

		// 월드 및 스팟정보
		SpotData spotData = Singleton<DataMgr>.Inst.GetSpotData(spotInfoClient.Info.mSpotID);
		// 월드 맵인지
		if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.IsMainSpot(spotData.SpotType) == false)
		{
			_goRepeatBattleBtn.SetActive(false);
			_sprRepeatBattleDisable.gameObject.SetActive(false);
			return;
		}

		// Reaching here means the button is visible. Whether it works depends only on the spot's
		// clear level.
		_isRepeatBattle = true;
		// 반복전투 버튼 보이기
		_goRepeatBattleBtn.SetActive(true);
		// 유저가 클리어 했었는지
		if (spotInfoClient.Info.mClearLevel <= 2)
		{
			// A clear level of 2 or less (for example, two stars) keeps repeat battle disabled,
			// and only a level above 2 enables it.
			_isRepeatBattle = false;
		}
		// The disabled overlay is shown exactly when repeat battle is not allowed.
		_sprRepeatBattleDisable.gameObject.SetActive(_isRepeatBattle == false);
	}

	/// <summary>
	/// When repeat battle is locked, message 104032 is shown instead of starting it.
	/// </summary>
	public void OnClick_RepeatBattle()
	{
		if (_isRepeatBattle == false)
		{
			// 콘텐츠 잠김
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox(104032, MODAL_TYPE.OK, null, false);
			return;
		}
		ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.StartRepeatBattle(_stageData);
	}

	void refreshUI()
	{

	}

	void onChangePresetCP(int cp)
	{
		
	}

	/// <summary>
	/// Releases every serialized and cached reference. The reward list's entries are nulled before
	/// the list itself.
	/// </summary>
	void OnDestroy()
	{
		_lblStageName = null;
		_lblStageDesc = null;
		_sprStageDescBG = null;
		_goDifficult = null;
		_recommandAttack = null;
		_myAttack = null;
		_recommandArmor = null;
		_myArmor = null;
		_noticeEquipEnhance = null;
		_lblStaminaCost = null;
		_clearLevel = null;
		_goRepeatBattleBtn = null;
		_sprRepeatBattleDisable = null;
		_toggleTabClearReward = null;
		_toggleTabGambleHammerReward = null;
		_gridRewardItemIcon = null;
		if(_listRewardItem != null)
		{
			for(int i = 0; i < _listRewardItem.Count; ++i)
			{
				_listRewardItem[i] = null;
			}
		}
		_listRewardItem = null;

		_goComboReward = null;
		_goComboRewardContent = null;
		_uiCtrlStageCombo = null;
		_itemIconCombo = null;
		_sprComboRewardBlock = null;

		_questInfoClient = null;
		_stageData = null;
		_itemPocketData = null;
		_itemPocketDataByGambleHammer = null;
	}
}
