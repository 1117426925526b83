/*
 * Runs the in-game scene from start to play. Start waits for GameMgr, reads the layer numbers and
 * makes sure the in-game UI exists. It then resets the stage through StageMgr and builds the
 * player character from a tutorial preset, the active slot, or a PVP setup with an enemy player or
 * bot. That character is wired into the camera, UI and stage lists before gameStart runs the intro
 * camera and spawn animations. Update ticks TimeScaleMgr every frame and adds clear time only
 * after IsGameStart is set. Particle and sound effects play through delayed coroutines.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class InGameMain : MonoBehaviourSingleton<InGameMain>
{
    #region Variables
    /// <summary>
    /// Player character created in Start, exposed through GamePlayer and cleared in
    /// DestroyInSingleton.
    /// </summary>
    private PC _pc;

    /// <summary>
    /// Set only at the end of gameStart; Update adds stage clear time only while this is true.
    /// </summary>
    [HideInInspector]
    public bool IsGameStart = false;
    private bool _isPaused = false;
    private DamageTextMgr _instDamageTextMgr;

    [SerializeField] private GameObject _frontEnvProps;

    #region Layers
    /// <summary>
    /// These defaults are replaced in Start by LayerMask.NameToLayer once GameMgr is initialized,
    /// and setPCByPVP and setBOTByPVP read PCLayerNumber and EnemyPCLayerNumber, so characters must
    /// be built after that step.
    /// </summary>
    [HideInInspector]
    public int PCLayerNumber = 8;
    [HideInInspector]
    public int NPCLayerNumber = 9;
    [HideInInspector]
    public int EnemyPCLayerNumber = 10;
    [HideInInspector]
    public int SkillLayerNumber = 11;
    [HideInInspector]
    public int AllLayerNumber = -1;
    #endregion
    #endregion

    #region Properties
    public PC GamePlayer { get { return _pc; } }

    private bool _isLull = true;
    /// <summary>
    /// Every assignment of true calls StageMgr.OnLull, even if the value was already true, while
    /// false is only stored.
    /// </summary>
    public bool IsLull
    {
        get { return _isLull; }
        set
        {
            _isLull = value;

            if (value)
            {
                ImmortalMonoBehaviourSingleton<StageMgr>.Inst.OnLull();
            }
        }
    }

    public bool IsPaused
    {
        get
        {
            return _isPaused;
        }

        // True registers a Pause-type request on TimeScaleMgr with value 0, and false restores
        // that same request type.
        set
        {
            _isPaused = value;
            if (_isPaused)
                TimeScaleMgr.AddRequestRestore(TIMESCALE_TYPE.Pause, 0);
            else
                TimeScaleMgr.RestoreRequestRestore(TIMESCALE_TYPE.Pause);
        }
    }
    #endregion

    #region Protected Methods
    /// <summary>
    /// Runs the base teardown first, then drops the player and TimeScaleMgr references.
    /// </summary>
    protected override void DestroyInSingleton()
    {
        base.DestroyInSingleton();

        _pc = null;
        TimeScaleMgr = null;
    }
    #endregion

    #region Unity Methods
    /// <summary>
    /// The IsInitInAwake guard makes repeated calls return early, and any exception is sent to the
    /// crash reporter instead of propagating.
    /// </summary>
    public override void InitInAwake()
    {
        try
        {
            // 중복 콜 방지
            if (IsInitInAwake)
            {
                return;
            }
            IsInitInAwake = true;
        }
        catch (System.Exception e)
        {
            CrashReportToolWrapper.LogHandledException(e);
        }
    }

    /// <summary>
    /// The order of steps matters: layer numbers come before any PVP character is built, the UI is
    /// initialized before the player hooks into it, and StageMgr must report IsReady before spawn
    /// points and StageRoomMgr are read.
    /// </summary>
    IEnumerator Start()
    {
        while (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.Initialized == false)
        {
            yield return null;
        }
        PCLayerNumber = LayerMask.NameToLayer("PC");
        NPCLayerNumber = LayerMask.NameToLayer("NPC");
        EnemyPCLayerNumber = LayerMask.NameToLayer("EnemyPC");
        SkillLayerNumber = LayerMask.NameToLayer("Skill");
        AllLayerNumber = -1; // 전부 다 Ray Hit.
        // Reuses an InGameUIHandler already in the scene, and otherwise loads and instantiates the
        // prefab. Failing to load or instantiate it ends Start without creating a player.
        InGameUIHandler ingameUI = FindObjectOfType<InGameUIHandler>();
        if (ingameUI == null)
        {
            InGameUIHandler uiAsset = AssetBundleMgr.LoadAssetInStage<InGameUIHandler>("assets/resources/ui/ingame/ingameui", "UI/Ingame/InGameUI", ".prefab");
            if (uiAsset == null)
            {
                Debug.LogError("##[Error][Resources.Load]Fail UI/Ingame/InGameUI");
                yield break;
            }
            InGameUIHandler gonGameUIHandler = Instantiate(uiAsset) as InGameUIHandler;
            if (gonGameUIHandler == null)
            {
                Debug.LogWarning("##[Warning] Fail (InGameUIHandler)GameObject.Instantiate(uiAsset)");
                yield break;
            }
        }
        MonoBehaviourSingleton<InGameUIHandler>.Inst.Init();

        yield return null;

        StartCoroutine(ImmortalMonoBehaviourSingleton<StageMgr>.Inst.ResetStage());

        // ResetStage runs as its own coroutine. This loop checks IsReady once per frame and keeps
        // waiting for as long as it stays false.
        while (ImmortalMonoBehaviourSingleton<StageMgr>.Inst.IsReady != true)
        {
            yield return null;
        }

        #region EXCEPTION
        try
        {
            // Tutorial Stage에서는 UI Reset으로 CHALLENGE Spot의 Surrender 버튼 출력이 초기화 되는 경우가 있음.
            bool isBattleTutorial = false;
            // Only Tutorial stages are checked, and isBattleTutorial turns true when the current
            // spot's index matches any spot of type TUTORIAL.
            if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.StageType == STAGE_TYPE.Tutorial)
            {
                // TUTORIAL 타입 Spot(BattleTutorial, BattleTutorialFull)들의 List 구함
                List<SpotData> listSpot = Singleton<DataMgr>.Inst.GetListSpotDataBySpotType(SPOTTYPE.TUTORIAL);

                for (int i = 0; i < listSpot.Count; i++)
                {
                    // 현재 Spot이 없으면 다음것으로 넘어감.
                    if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetCurrSpot().Data.Index != listSpot[i].Index)
                        continue;

                    isBattleTutorial = true;
                    break;
                }
            }
            CharacterSlot characterSlot = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot;
            // The slot's property is marked Ally before either creation path runs.
            characterSlot.CharProp.Relation = RELATION_TYPE.Ally;
            if (isBattleTutorial)
            {
                // The tutorial path builds a preset character and skips the slot-based equipment
                // and skill setup in the else branch.
                _pc = createStageTutorialChar(characterSlot);
            }
            else
            {
                _pc = MonoBehaviourSingleton<ResourceMgr>.Inst.LoadPC(characterSlot.Data.ResourceName, Vector3.zero);
                //캐릭터 장착 효과 적용
                ItemMgr.ApplyEquippedItemsToCharProp(null, -1, null, new List<int>());
                _pc.InitData(characterSlot.CharProp, characterSlot.Info.mUseMaskID);

                // Each array index is passed as the skill slot, and zero IDs are skipped without
                // shifting slots. For the array {101, 0, 205}, skill 101 goes to slot 0 and skill
                // 205 to slot 2.
                for (int i = 0; i < ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetSelectedActiveSkillArray().Length; i++)
                {
                    int skillId = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetSelectedActiveSkillArray()[i];

                    Debug.Log(i);

                    if (skillId == 0)
                    {
                        Debug.Log("##[Warning]## Skill ID is 0 !!");
                        continue;
                    }
                    
                    _pc.GetSkillMgr().AddSpecialSkill(skillId, i, false);
                }

                // Support skills are added as passive skills in selection order.
                for (int i = 0; i < ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetSelectedSupportSkillCount(); i++)
                {
                    _pc.GetPassiveSkillMgr().AddPassiveSkill(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetSelectedSupportSkill(i));
                }
            }

            // Check Area
            if (ImmortalMonoBehaviourSingleton<StageMgr>.Inst.StageRoomMgr != null)
            {
                // The battle-area check is copied from StageRoomMgr only when the stage has one.
                _pc.CheckBattleArea = ImmortalMonoBehaviourSingleton<StageMgr>.Inst.StageRoomMgr.CheckBattleArea;
            }

            // gameStart walks AllyPCList to time and trigger spawn animations, so the player must
            // be registered here first.
            ImmortalMonoBehaviourSingleton<StageMgr>.Inst.AllyPCList.Add(_pc);

            // DamageText
            DamageTextMgr prefabDamageTextMgr = AssetBundleMgr.LoadAssetInStage<DamageTextMgr>("assets/resources/ui/controls/damagetext/damagetextmanager", "UI/Controls/DamageText/DamageTextManager", ".prefab");
            // The instance is initialized through the singleton accessor right after
            // instantiation.
            _instDamageTextMgr = Instantiate(prefabDamageTextMgr) as DamageTextMgr;
            MonoBehaviourSingleton<DamageTextMgr>.Inst.InitInAwake();


            MonoBehaviourSingleton<CameraController>.Inst.InitInAwake();
            // The camera follows the player's transform. If character creation produced null, this
            // throws and the catch below returns the player to the field map.
            MonoBehaviourSingleton<CameraController>.Inst.Initialize(_pc.CharTransform);

            #region PVP
            if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.IsStageOfPVP() == false)
            {
                // Outside PVP, HP changes are forwarded to the UI and the AI is created with
                // false.
                _pc.OnChangeHP += MonoBehaviourSingleton<InGameUIHandler>.Inst.ChangeHP;

                _pc.CreateAI(false);

                //보상보스전은 본인의 생명력으로 시작하기때문에
                if (_pc.CharProp.CharClass != CHARACTERCLASS.NPC && //보상보스 인지 검사
                    ImmortalMonoBehaviourSingleton<StageMgr>.Inst.CurrRoomIndex != 0) //자유참여 방은 다른클라이언트와 동기화
                {
                    // For example, a non-NPC character in room 2 keeps StageMgr's stored HP and
                    // energy table, while room 0 or an NPC class starts at full GetLife.
                    _pc.CurLife = ImmortalMonoBehaviourSingleton<StageMgr>.Inst.GamePlayerHP;
                    _pc.GetSkillMgr().GetSkillEnergyMgr().SetEnergyTable(ImmortalMonoBehaviourSingleton<StageMgr>.Inst.GamePlayerEnergyTable);
                }
                else
                {
                    _pc.CurLife = _pc.CharProp.GetLife();
                }
            }
            else // this is PVP stage
            {
                // In PVP the player is placed at ally spawn point 0 with full life, and the
                // opponent comes from a real player preset or from bot info, depending on
                // IsPVPEnemyBOT.
                _pc.CreateAI(true);
                _pc.transform.position = ImmortalMonoBehaviourSingleton<StageMgr>.Inst.GetAllyPCSpawnPointPos(0);
                _pc.CurLife = _pc.CharProp.GetLife();

                PC enemyPc = null;

                if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.IsPVPEnemyBOT == false)
                {
                    enemyPc = setPCByPVP(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.PVPEnemyCharInfo, true);
                }
                else
                {
                    enemyPc = setBOTByPVP(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.PVPBotCharInfo, true);
                }

                // Both builders return null from their catch blocks, which would make this line
                // throw and end in the field-map fallback.
                enemyPc.CharProp.Relation = RELATION_TYPE.Enemy;
                enemyPc.CreateAI(true, true);
                enemyPc.CurLife = enemyPc.CharProp.GetLife();

                List<PC> enemyList = new List<PC>();
                enemyList.Add(enemyPc);

                // Registering the enemy in EnemyPCList lets gameStart include it in spawn timing
                // and animations.
                ImmortalMonoBehaviourSingleton<StageMgr>.Inst.EnemyPCList.Add(enemyPc);
            }
            #endregion

            _pc.GetSkillMgr().CallbackUpdateSkillEnergy = MonoBehaviourSingleton<InGameUIHandler>.Inst.CallbackUpdateSkillEnergy;

            if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.StageType == STAGE_TYPE.DailyDungeon)
            {
                // DailyDungeon takes its revival count from GameMgr, while CorpsBattleBoss and
                // every other stage type read formula values truncated to int.
                ImmortalMonoBehaviourSingleton<StageMgr>.Inst.RevivalCount = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.SpecialStageRevivalCount;
            }
            else if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.StageType == STAGE_TYPE.CorpsBattleBoss)
            {
                ImmortalMonoBehaviourSingleton<StageMgr>.Inst.RevivalCount = (int)Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.CORPSBATTLE_BOSS_REVIVAL_LIMIT);
            }
            else
            {
                ImmortalMonoBehaviourSingleton<StageMgr>.Inst.RevivalCount = (int)Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.STAGE_REVIVAL_LIMIT);
            }
            

            MonoBehaviourSingleton<InGameUIHandler>.Inst.ShowUI();

            // The special skill UI is refreshed only after all skills have been added above.
            MonoBehaviourSingleton<InGameUIHandler>.Inst.RefreshSpecialSkillUI();

            //auto button check
            MonoBehaviourSingleton<InGameUIHandler>.Inst.CheckAutoButton();

            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.CheckTutorial(isBattleTutorial);

            // If the game was already paused, or time was stopped while loading, the pause button
            // handler is invoked with null so the pause UI matches.
            if (IsPaused || Time.timeScale == 0)
            {
                if (MonoBehaviourSingleton<InGameUIHandler>.Inst != null)
                    MonoBehaviourSingleton<InGameUIHandler>.Inst.OnButtonStagePause(null);
            }

            // gameStart runs on its own, so IsIngamePlay is set before the intro finishes.
            StartCoroutine(gameStart());

            LobbyInfo.IsIngamePlay = true;
        }
        catch (System.Exception e)
        {
            // Any failure during setup is reported and sends the player back to the field map
            // instead of leaving a half-built stage.
            System.Exception error = e;
            CrashReportToolWrapper.LogHandledException(error);
            MonoBehaviourSingleton<InGameUIHandler>.Inst.OnButtonToFieldMap();
        }
        #endregion EXCEPTION
    }

    /// <summary>
    /// Builds a preset from the tutorial data for the slot's class. Generated equipment that comes
    /// back null is skipped, and the rest has its ID overwritten with the table's EquipIndex. The
    /// first two ActiveSkillIndex entries are added, so that array needs at least two items. The
    /// character is built through setPCByPVP as an ally, and those two skills are then recorded as
    /// the user's selected active skills.
    /// </summary>
    private PC createStageTutorialChar(CharacterSlot characterSlot)
    {
        TutorialPCData pcData = Singleton<DataMgr>.Inst.GetTutorialPCDataList(characterSlot.Data.CharacterClass);
        masquerade_netmodule.OtherUserPresetInfo pvpCharInfo = new masquerade_netmodule.OtherUserPresetInfo();
        pvpCharInfo.mCharID = pcData.Index;
        pvpCharInfo.mLevel = (short)pcData.PCLevel;
        pvpCharInfo.mMaskID = pcData.MaskIndex;
        for (int i = 0; i < pcData.StructDEFAULTEQUIP.Length; i++)
        {
            masquerade_netmodule.ItemInfo_Equip equip = ItemMgr.MakeEquipItemInRandomValue(pcData.StructDEFAULTEQUIP[i].EquipIndex);
            if (equip == null)
                continue;

            equip.mID = pcData.StructDEFAULTEQUIP[i].EquipIndex;

            pvpCharInfo.mListEquip.Add(equip);
        }


        pvpCharInfo.mListSkill.Add(pcData.ActiveSkillIndex[0]);
        pvpCharInfo.mListSkill.Add(pcData.ActiveSkillIndex[1]);

        PC resultPC = setPCByPVP(pvpCharInfo, false);
        ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.AddSelectedActiveSkill(pvpCharInfo.mListSkill.ToArray());
        return resultPC;
    }

    void Update()
    {
        // TimeScaleMgr is ticked on every frame, including before the game starts.
        TimeScaleMgr.Update();

        if (MonoBehaviourSingleton<InGameMain>.Inst.IsGameStart)
        {
            // Time.deltaTime is scaled by Time.timeScale, so frames with the time scale at 0 add
            // nothing to the clear time.
            ImmortalMonoBehaviourSingleton<StageMgr>.Inst.TotalClearTimeOfStage += Time.deltaTime;
        }
    }

    IEnumerator gameStart()
    {
        ImmortalMonoBehaviourSingleton<AudioMgr>.Inst.BGMPlay(BGM_TYPE.Ingame);

        // nguibdlg를 hide하기전에 로딩에 시간이 소요되므로 한프레임 쉼.
        yield return null;

        // loading
        ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.HideLoading();
        ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.CheckStartRequestChat();

        #region CinematicCamera
        yield return null;

        float delayTime = 0f;
        float tempTime = 0f;

        // The start camera returns a delay that is compared with the longest spawn animation among
        // all allies and enemies.
        delayTime = ImmortalMonoBehaviourSingleton<StageMgr>.Inst.StageActionCamera(null, STAGE_ACTION_CAMERA_TYPE.Start);

        float maxSpawnAnimLength = 0f;
        for (int i = 0; i < ImmortalMonoBehaviourSingleton<StageMgr>.Inst.AllyPCList.Count; i++)
        {
            tempTime = ImmortalMonoBehaviourSingleton<StageMgr>.Inst.AllyPCList[i].GetSpawnActionLength();
            maxSpawnAnimLength = System.Math.Max(maxSpawnAnimLength, tempTime);
        }
        
        for (int i = 0; i < ImmortalMonoBehaviourSingleton<StageMgr>.Inst.EnemyPCList.Count; i++)
        {
            tempTime = ImmortalMonoBehaviourSingleton<StageMgr>.Inst.EnemyPCList[i].GetSpawnActionLength();
            maxSpawnAnimLength = System.Math.Max(maxSpawnAnimLength, tempTime);
        }

        // Spawn animations are delayed so they end together with the camera action. A delay of 3.0
        // with a longest animation of 1.2 waits 1.8 seconds, and if the delay is not longer than
        // the animation, spawning starts at once.
        if (delayTime > maxSpawnAnimLength)
        {
            yield return new WaitForSeconds(delayTime - maxSpawnAnimLength);
        }

        for (int i = 0; i < ImmortalMonoBehaviourSingleton<StageMgr>.Inst.AllyPCList.Count; i++)
        {
            ImmortalMonoBehaviourSingleton<StageMgr>.Inst.AllyPCList[i].SpawnAction();
        }

        for (int i = 0; i < ImmortalMonoBehaviourSingleton<StageMgr>.Inst.EnemyPCList.Count; i++)
        {
            ImmortalMonoBehaviourSingleton<StageMgr>.Inst.EnemyPCList[i].SpawnAction();
        }

        // Waits frame by frame until the cinematic camera stops playing.
        while (MonoBehaviourSingleton<CameraController>.Inst.CinematicCamera.IsPlaying)
        {
            yield return null;
        }

        // 최초 Ingame 등장시에만 StageInfo 보임
        if (ImmortalMonoBehaviourSingleton<StageMgr>.Inst.CurrStageIndex == 0)
        {
            MonoBehaviourSingleton<InGameUIHandler>.Inst.ShowStartUI();
            // Holds for the start UI's duration before applying cooldowns and starting the game.
            yield return new WaitForSeconds(MonoBehaviourSingleton<InGameUIHandler>.Inst.GetDurationStartUI());
        }

        if (ImmortalMonoBehaviourSingleton<StageMgr>.Inst.GamePlayerSkillCoolStartTimeTable != null &&
            ImmortalMonoBehaviourSingleton<StageMgr>.Inst.GamePlayerSkillCoolStartTimeTable.Count > 0)
        {
            // A carried-over cooldown table is applied only when it is non-empty, and the skill UI
            // is refreshed so it shows those cooldowns.
            _pc.GetSkillMgr().ApplyCoolStartTimeTable(ImmortalMonoBehaviourSingleton<StageMgr>.Inst.GamePlayerSkillCoolStartTimeTable);
            MonoBehaviourSingleton<InGameUIHandler>.Inst.RefreshSpecialSkillUI();
        }

        #endregion CinematicCamera


        // Set before StageMgr.GameStart so that Update begins adding clear time from this frame
        // on.
        IsGameStart = true;

        MonoBehaviourSingleton<InGameUIHandler>.Inst.GameStartUI();
        ImmortalMonoBehaviourSingleton<StageMgr>.Inst.GameStart(false);
        ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SendMessageTutorialByStartType(TUTORIALSTARTTYPE.FORCEDSTAGEENTER);
    }

    /// <summary>
    /// Builds a character from a preset. An unknown mCharID is logged and returns null. The
    /// character spawns at spawn point 0 on the enemy or ally side with the matching layer, and
    /// gets a fresh property at the preset level with its abilities reset and the preset's
    /// equipment applied. It faces right as an ally or left as an enemy, and any exception makes
    /// the method return null.
    /// </summary>
    private PC setPCByPVP(masquerade_netmodule.OtherUserPresetInfo pvpCharInfo, bool isPVPEnemy)
    {
        #region exception
        try
        {
            PCData pcData = Singleton<DataMgr>.Inst.GetPCData(pvpCharInfo.mCharID);
            if (pcData == null)
            {
                Debug.LogError("##[Error] (PVP) Not Find PCData : " + pvpCharInfo.mCharID);
                return null;
            }

            Vector3 floatpos = isPVPEnemy ? ImmortalMonoBehaviourSingleton<StageMgr>.Inst.GetEnemyPCSpawnPointPos(0) : ImmortalMonoBehaviourSingleton<StageMgr>.Inst.GetAllyPCSpawnPointPos(0);
            PC resultPC = MonoBehaviourSingleton<ResourceMgr>.Inst.LoadPC(pcData.ResourceName, floatpos);

            resultPC.gameObject.layer = isPVPEnemy ? EnemyPCLayerNumber : PCLayerNumber;

            CharacterProperty prop = new CharacterProperty(pcData, pvpCharInfo.mLevel);
            prop.GetAbilityMgr().ResetAbilityList();

            List<EquipItem_Client> EquipItemClientList = new List<EquipItem_Client>();
            for (int i = 0; i < pvpCharInfo.mListEquip.Count; i++)
            {
                // Each equipment entry is paired with its data looked up by mID.
                EquipItemClientList.Add(new EquipItem_Client() { ItemInfo = pvpCharInfo.mListEquip[i], ItemData = Singleton<DataMgr>.Inst.GetEquipItemData(pvpCharInfo.mListEquip[i].mID) });
            }
            //캐릭터 장착 효과 적용
            ItemMgr.ApplyEquippedItemsToCharProp(prop, pvpCharInfo.mMaskID, EquipItemClientList, pvpCharInfo.mListSkill);
            resultPC.InitData(prop, pvpCharInfo.mMaskID);

            if (pvpCharInfo.mListSkill != null)
            {
                // Each ID is tried as an active skill first, using its list position as the slot,
                // then as a passive skill, and IDs found in neither are ignored. For {active A,
                // passive P, active B}, A goes to slot 0, P is added as passive, and B goes to
                // slot 2.
                for (int i = 0; i < pvpCharInfo.mListSkill.Count; i++)
                {
                    ActiveSkillData skillData = Singleton<DataMgr>.Inst.GetActiveSkillData(pvpCharInfo.mListSkill[i]);
                    if (skillData != null)
                    {
                        resultPC.GetSkillMgr().AddSpecialSkill(pvpCharInfo.mListSkill[i], i, false);
                    }
                    else
                    {
                        PassiveSkillData passiveSkillData = Singleton<DataMgr>.Inst.GetPassiveSkillData(pvpCharInfo.mListSkill[i]);
                        if (passiveSkillData != null)
                        {
                            resultPC.GetPassiveSkillMgr().AddPassiveSkill(pvpCharInfo.mListSkill[i]);
                        }
                    }
                }
            }

            if (isPVPEnemy == false)
            {
                resultPC.gameObject.name += "_Ally";
                resultPC.ViewRight();
            }
            else
            {
                resultPC.gameObject.name += "_Enemy";
                resultPC.ViewLeft();
            }

            // Check Area
            if (ImmortalMonoBehaviourSingleton<StageMgr>.Inst.StageRoomMgr != null)
            {
                resultPC.CheckBattleArea = ImmortalMonoBehaviourSingleton<StageMgr>.Inst.StageRoomMgr.CheckBattleArea;
            }

            return resultPC;
        }
        catch (System.Exception e)
        {
            System.Exception error = e;
            CrashReportToolWrapper.LogHandledException(error);
            return null;
        }
        #endregion exception
    }

    /// <summary>
    /// Builds a bot opponent from bot info. It differs from setPCByPVP in that the property is
    /// marked BOT, no equipment is applied, and exactly one special skill is placed in slot 0.
    /// </summary>
    private PC setBOTByPVP(PVPBOTInfo pvpBotInfo, bool isPVPEnemy)
    {
        #region exception
        try
        {
            PCData pcData = Singleton<DataMgr>.Inst.GetPCData(pvpBotInfo.CharClass);
            if (pcData == null)
            {
                Debug.LogError("##[Error] (PVP) Not Find Bot's PCData : " + pvpBotInfo.CharClass.ToString());
            }

            Vector3 floatpos = isPVPEnemy ? ImmortalMonoBehaviourSingleton<StageMgr>.Inst.GetEnemyPCSpawnPointPos(0) : ImmortalMonoBehaviourSingleton<StageMgr>.Inst.GetAllyPCSpawnPointPos(0);
            PC resultPC = MonoBehaviourSingleton<ResourceMgr>.Inst.LoadPC(pcData.ResourceName, floatpos);

            resultPC.gameObject.layer = isPVPEnemy ? EnemyPCLayerNumber : PCLayerNumber;
            CharacterProperty prop = new CharacterProperty(pcData, pvpBotInfo.Level);


            prop.CharType = CHARACTERTYPE.BOT;

            prop.GetAbilityMgr().ResetAbilityList();

            resultPC.InitData(prop, pvpBotInfo.MaskIndex);

            resultPC.GetSkillMgr().AddSpecialSkill(pvpBotInfo.SpecialSkillIndex, 0, false);

            if (isPVPEnemy == false)
            {
                resultPC.gameObject.name += "_Ally";
                resultPC.ViewRight();
            }
            else
            {
                resultPC.gameObject.name += "_Enemy";
                resultPC.ViewLeft();
            }

            resultPC.CheckBattleArea = ImmortalMonoBehaviourSingleton<StageMgr>.Inst.StageRoomMgr.CheckBattleArea;

            return resultPC;
        }
        catch (System.Exception e)
        {
            System.Exception error = e;
            CrashReportToolWrapper.LogHandledException(error);
            return null;
        }
        #endregion exception
    }

    /// <summary>
    /// Particle and sound are started as separate coroutines, so each waits out its own delay.
    /// </summary>
    public void PlayFXStuff(FXStuffSingle fxStuff, Vector3 position, CommonChar owner = null, float customDuration = 0f)
    {
        try
        {
            if (fxStuff.Fx.ParticleObj != null)
            {
                StartCoroutine(ProcessPlayParticle(fxStuff.Fx, position, owner, customDuration));
            }

            if (fxStuff.Snd != null)
            {
                StartCoroutine(ProcessPlaySound(fxStuff.Snd));
            }
        }
        catch (System.Exception e)
        {
            CrashReportToolWrapper.LogHandledException(e);
        }
    }

    /// <summary>
    /// When the caller passes 0, the first particle with a nonzero DestroyAfterTime sets the
    /// duration for itself and every later particle. With DestroyAfterTime values {0, 2.5, 4}, the
    /// first particle uses its effect's own time and the next two both use 2.5.
    /// </summary>
    public void PlayFXStuff(FXStuff fxStuff, Vector3 position, CommonChar owner = null, float customDuration = 0f)
    {
        try
        {

            for (int i = 0; i < fxStuff.Fx.Length; i++)
            {
                if (customDuration == 0f && fxStuff.Fx[i].DestroyAfterTime != 0f)
                {
                    customDuration = fxStuff.Fx[i].DestroyAfterTime;
                }

                if (fxStuff.Fx[i].ParticleObj != null)
                {
                    StartCoroutine(ProcessPlayParticle(fxStuff.Fx[i], position, owner, customDuration));
                }
            }

            for (int i = 0; i < fxStuff.Snd.Length; i++)
            {
                // Sound entries with a null SoundName are skipped.
                if (fxStuff.Snd[i].SoundName != null)
                {
                    StartCoroutine(ProcessPlaySound(fxStuff.Snd[i]));
                }
            }
        }
        catch (System.Exception e)
        {
            CrashReportToolWrapper.LogHandledException(e);
        }
    }

    /// <summary>
    /// Waits DelayTime, then spawns the particle with identity rotation and lets it adjust its
    /// rotation. It keeps the particle for customDuration, or for the effect's own
    /// _DestroyAfterTime when that is 0, and then destroys it. Nothing more happens if loading
    /// returns null.
    /// </summary>
    public IEnumerator ProcessPlayParticle(ParticleStuff particle, Vector3 position, CommonChar owner, float customDuration)
    {
        if (particle == null)
        {
            yield break;
        }

        // WaitForSeconds uses scaled time, so a time scale of 0 holds effects back until time
        // resumes.
        yield return new WaitForSeconds(particle.DelayTime);

        // .2015-12-01. No-Pool로 전환
        EffectGameObject effectObj =
            MonoBehaviourSingleton<ResourceMgr>.Inst.LoadParticle(particle.ParticleObj, position, Quaternion.identity, owner);

        if (effectObj != null)
        {
            effectObj.CheckRotation();

            yield return new WaitForSeconds(customDuration == 0f ? effectObj._DestroyAfterTime : customDuration);

            effectObj.DestructParticle();
        }
    }

    /// <summary>
    /// Plays the sound only after its DelayTime, which is also measured in scaled time.
    /// </summary>
    public IEnumerator ProcessPlaySound(SoundStuff sound)
    {
        if (sound == null)
        {
            yield break;
        }

        yield return new WaitForSeconds(sound.DelayTime);

        ImmortalMonoBehaviourSingleton<AudioMgr>.Inst.EFMPlay(sound.SoundName, sound.Volume);
    }
    #endregion

    #region InputStick Check
    /// <summary>
    /// A zero vector means no stick input, and IsInputStick reports true for any other direction.
    /// </summary>
    [HideInInspector]
    public Vector3 InputStickDir = Vector3.zero;

    public bool IsInputStick()
    {
        return (InputStickDir != Vector3.zero);
    }
    #endregion

    /// <summary>
    /// Created with the component, ticked in Update, driven by IsPaused, and set to null in
    /// DestroyInSingleton.
    /// </summary>
    public TimeScaleMgr TimeScaleMgr = new TimeScaleMgr();

    public void ShowFrontEnvProps(bool show)
    {
        // Does nothing when no front props object is assigned.
        if(_frontEnvProps != null)
        {
            _frontEnvProps.gameObject.SetActive(show);
        }        
    }
}
