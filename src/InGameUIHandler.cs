/*
 * Drives the in-stage HUD as a scene singleton. Init loads either the normal or the PVP HUD prefab
 * and caches its special-skill buttons, ShowUI resets the panels and adds per-mode info panels,
 * and ShowStartUI and GameStartUI run the opening banner and then hand timer callbacks to those
 * panels. During play it keeps two two-second windows, one for combo hits and one for kills, and
 * forwards HP, skill, boss and auto-battle changes to the loaded HUD. When a stage ends,
 * processStageEnd shows a banner, waits, plays music and builds a result popup chosen by stage
 * type, while a player death in some stage types first offers a revive that the server must
 * accept. Leaving sets the next lobby page and popup on LobbyInfo, destroys the stage and loads
 * the lobby; Init must run before ShowUI because most later calls use only the instances it
 * creates.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Holds scene-wired widgets in serialized fields and fills the private runtime fields itself; most
/// actions go through the GameMgr, InGameMain and StageMgr singletons, so those must exist whenever
/// these methods run.
/// </summary>
public class InGameUIHandler : MonoBehaviourSingleton<InGameUIHandler>
{
    /// <summary>
    /// Outcome passed to processStageEnd. TimeOut is produced only by showTimeOut for corps and
    /// world boss stages; PVP timeouts are turned into Success or Fail there by comparing remaining
    /// life.
    /// </summary>
    public enum StageResultType
    {
        Success,
        Fail,
        TimeOut,
    }

    /// <summary>
    /// Chat panel, also reused to show a system message for two seconds; ShowUI turns it on and
    /// IsChatPause reports whether it is active.
    /// </summary>
    [SerializeField]
    private GameObject _goChat = null;        
    [SerializeField]
    private UILabel _lblChatMessage = null;
    [SerializeField]
    private NSUIBadgeButton _btnChat = null;

    /// <summary>
    /// Root of the default HUD. ShowDefaultUI, the pause flow and the revive offer toggle it, and
    /// SetParentDefaultIngameUI uses it as the parent for markers such as the player position mark.
    /// </summary>
    [SerializeField]
    private GameObject _goDefaultIngameUI = null;    
    /// <summary>
    /// A single animation replayed for every opening banner; its clip length is both the PVP wait
    /// in processShowStartUIForPVP and the base of GetDurationStartUI.
    /// </summary>
    [SerializeField]
    private Animation _aniStartUI = null;
    /// <summary>
    /// The three banner sprites under the start animation; ShowStartUI turns all three off and then
    /// turns on only the one the current mode needs.
    /// </summary>
    [SerializeField]
    private UISprite _sprStageStart = null;
    [SerializeField]
    private UISprite _sprStageReady = null;
    [SerializeField]
    private UISprite _sprStageFight = null;

    /// <summary>
    /// Container for the end-of-stage banner and effects. showUIStageEnd turns it on only for a
    /// non-success result outside PVP; hideUIStageEnd turns it off.
    /// </summary>
    [SerializeField]
    private GameObject _goStageEnd = null;
    [SerializeField]
    private UISprite _sprStageEndTitle = null;
    [SerializeField]
    private NSLabel _lblStageEndContent = null;
    /// <summary>
    /// Both effects are stopped by ShowUI; the value returned by playing the fail effect becomes
    /// the wait before the result popup.
    /// </summary>
    [SerializeField]
    private NSUIEffect _goEffSuccess = null;
    [SerializeField]
    private NSUIEffect _goEffFail = null;
    /// <summary>
    /// Manual exit button, hidden by ShowUI and processStageEnd and shown by showResultFailure for
    /// the stage types whose failure branch builds no result popup.
    /// </summary>
    [SerializeField]
    private UIButton _btnOutGameByStageFail = null;
    /// <summary>
    /// Revive offer panel with the current ruby balance; ShowResultFailure turns it on, while
    /// processStageEnd and a successful revive turn it off.
    /// </summary>
    [SerializeField]
    private GameObject _goFailureRuby = null;
    [SerializeField]
    private UILabel _lblFailureRubyCount = null;

    /// <summary>
    /// Pause panel, opened by OnButtonStagePause and closed by OnStageResume.
    /// </summary>
    [SerializeField]
    private UIStagePause _uiStagePause = null;
    [SerializeField]
    private GameObject _goPauseSprite = null;
    /// <summary>
    /// Combo counter display. Init hands it delegateStageCombo, and SetComboCount returns the
    /// STAGECOMBO value that ForceSetStageCombo forwards.
    /// </summary>
    [SerializeField]
    private UIComboEffect _uiComboEffect = null;
    /// <summary>
    /// Parent transform for the boss HP bar created in ShowBossUI.
    /// </summary>
    [SerializeField]
    private GameObject _goParentBossHpBar = null;

    /// <summary>
    /// Only one of these two is set, chosen by Init from IsStageOfPVP; the other stays null, which
    /// is why the forwarding methods null-check both.
    /// </summary>
    private InGameUINormal _uiNormal = null;
    private InGameUIPVP _uiPVP = null;
    /// <summary>
    /// Per-mode panels created on demand: the corps and world boss info panels in ShowUI, the boss
    /// bar in ShowBossUI and the boss name animation in ShowBossName.
    /// </summary>
    private UICorpsBattleInfo _uiCorpsBattleInfo = null;
    private UIWorldBossInfo _uiWorldBossInfo = null;
    private UIBossHPBar _uiBossHPBar = null;
    private UIBossNameAnim _uiBossNameAnim = null;
    /// <summary>
    /// Own array holding the loaded HUD's skill buttons. Slot i here is the same slot i the
    /// player's skill manager is queried with, so the two orders must agree. Stays null until Init
    /// succeeds.
    /// </summary>
    private UISpecialSkillButton[] _skillButtons = null;

    /// <summary>
    /// Running hit total; the companion field holds the Time.time of the last hit call, and zero
    /// there means no hit has been seen yet, which OnComboHit treats as the start of a new window.
    /// </summary>
    private int _comboCount = 0;
    private float _lastComboTime = 0f;

    /// <summary>
    /// Time.time of the last NPC kill and the number of kills chained within two seconds of each
    /// other.
    /// </summary>
    private float _lastKillTime = 0f;
    private int _multiKillCount = 0;

    /// <summary>
    /// Set by OnButtonCorpsBattleEnd from isClear, and forced to false for corps boss stages.
    /// </summary>
    private bool _isShowCorpsBattleRewardInLobby = false;
    /// <summary>
    /// Return value of the last result popup's Init. While it is true the back button leaves the
    /// stage instead of toggling pause.
    /// </summary>
    private bool _isResultPopup = false;
    
    /// <summary>
    /// Runs its body only once: the base flag isInitInAwake is set on the first call and any later
    /// call returns at once. Exceptions go to the crash reporter instead of propagating.
    /// </summary>
    public override void InitInAwake()
    {
        try
        {
            if (isInitInAwake == true)
            {
                return;
            }

            isInitInAwake = true;
        }
        catch (System.Exception ex)
        {
            CrashReportToolWrapper.LogHandledException(ex);
        }
    }
    
    /// <summary>
    /// Unity runs an IEnumerator Start as a coroutine, so this polls once per frame until GameMgr
    /// reports Initialized and only then clears the goods delegates on the user info.
    /// </summary>
    IEnumerator Start()
    {
        while (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.Initialized == false)
        {
            yield return null;
        }

        ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GoodsDelegeteClear();
    }

    /// <summary>
    /// Picks and instantiates the HUD prefab for the current mode, then copies its skill buttons
    /// and hooks the combo display. On a failed load it logs and returns before the skill array and
    /// combo hook are set, so later skill calls become no-ops.
    /// </summary>
    public void Init()
    {
        try
        {
            if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.IsStageOfPVP() == false)
            {
                InGameUINormal uiAsset = AssetBundleMgr.LoadAssetInStage<InGameUINormal>("assets/resources/ui/ingame/ingameuinormal", "UI/Ingame/InGameUINormal");

                if (uiAsset == null)
                {
                    Debug.LogError("##[Error][Resources.Load]Fail UI/Ingame/InGameUINormal");
                    return;
                }

                // Unity keeps world scale when a parent is assigned, so localScale is reset to one
                // afterwards to size the HUD in the parent's space.
                _uiNormal = Object.Instantiate(uiAsset) as InGameUINormal;
                _uiNormal.transform.parent = this.transform;
                _uiNormal.transform.localScale = Vector3.one;

                // Builds a new array of the same length and copies each reference, so
                // _skillButtons[i] is the instance's button at slot i.
                _skillButtons = new UISpecialSkillButton[_uiNormal.SkillButtons.Length];
                for (int i = 0; i < _uiNormal.SkillButtons.Length; i++)
                {
                    _skillButtons[i] = _uiNormal.SkillButtons[i];
                }
            }
            else
            {
                InGameUIPVP uiAsset = AssetBundleMgr.LoadAssetInStage<InGameUIPVP>("assets/resources/ui/ingame/ingameuipvp", "UI/Ingame/InGameUIPVP");

                if (uiAsset == null)
                {
                    Debug.LogError("##[Error][Resources.Load]Fail UI/Ingame/InGameUIPVP");
                    return;
                }

                // Same setup as the normal branch, using the PVP HUD instance.
                _uiPVP = Object.Instantiate(uiAsset) as InGameUIPVP;
                _uiPVP.transform.parent = this.transform;
                _uiPVP.transform.localScale = Vector3.one;

                _skillButtons = new UISpecialSkillButton[_uiPVP.SkillButtons.Length];
                for (int i = 0; i < _uiPVP.SkillButtons.Length; i++)
                {
                    _skillButtons[i] = _uiPVP.SkillButtons[i];
                }
            }

            // Reached only when the chosen prefab loaded, in either mode.
            if (_uiComboEffect != null)
            {
                _uiComboEffect.Init(delegateStageCombo);
            }
        }
        catch (System.Exception ex)
        {
            CrashReportToolWrapper.LogHandledException(ex);
        }
    }

    /// <summary>
    /// Puts the HUD back into its in-play state: chat and combo on, pause panel, exit button and
    /// stage-end container off, both end effects stopped, and the default UI shown. It then adds
    /// the per-mode extras and finally reapplies a pause that was already set.
    /// </summary>
    public void ShowUI()
    {
        try
        {
            if (_goChat != null)
            {
                NGUITools.SetActive(_goChat, true);
            }

            if (_uiStagePause != null)
            {
                NGUITools.SetActive(_uiStagePause.gameObject, false);
            }

            if (_uiComboEffect != null)
            {
                NGUITools.SetActive(_uiComboEffect.gameObject, true);
            }

            if (_btnOutGameByStageFail != null)
            {
                NGUITools.SetActive(_btnOutGameByStageFail.gameObject, false);
            }

            // Clears any stage-end container that is still active.
            hideUIStageEnd();

            if (_goEffSuccess != null)
            {
                _goEffSuccess.Stop();
            }

            if (_goEffFail != null)
            {
                _goEffFail.Stop();
            }

            MonoBehaviourSingleton<InGameMain>.Inst.ShowFrontEnvProps(true);
            ShowDefaultUI(true);

            if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.IsStageOfPVP() == false)
            {
                if (_uiNormal != null)
                {
                    _uiNormal.ShowUI();
                }

                // The corps battle info panel is created here rather than in Init, so it exists
                // only after ShowUI; GameStartUI, OnNPCKill and createUIResultCorpsBattle read it.
                if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.StageType == STAGE_TYPE.CorpsBattle)
                {
                    UICorpsBattleInfo uiAsset = AssetBundleMgr.LoadAssetInStage<UICorpsBattleInfo>("assets/resources/ui/ingame/uicorpsbattleinfo", "UI/Ingame/UICorpsBattleInfo");

                    if (uiAsset == null)
                    {
                        Debug.LogError("##[Error][Resources.Load]Fail UI/Ingame/UICorpsBattleInfo");
                        // Returning here also skips the pause handling at the end of the method.
                        return;
                    }

                    _uiCorpsBattleInfo = Object.Instantiate(uiAsset) as UICorpsBattleInfo;
                    _uiCorpsBattleInfo.transform.parent = this.transform;
                    _uiCorpsBattleInfo.transform.localScale = Vector3.one;

                    _uiCorpsBattleInfo.Init();
                }
                else if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.StageType == STAGE_TYPE.WorldBoss)
                {
                    UIWorldBossInfo uiAsset = AssetBundleMgr.LoadAssetInStage<UIWorldBossInfo>("assets/resources/ui/ingame/uiworldbossinfo", "UI/Ingame/UIWorldBossInfo");

                    if (uiAsset == null)
                    {
                        Debug.LogError("##[Error][Resources.Load]Fail UI/Ingame/UIWorldBossInfo");
                        return;
                    }

                    // World boss info panel, used later by GameStartUI, ShowBossUI, OnDamageToNPC
                    // and the world boss result.
                    _uiWorldBossInfo = Object.Instantiate(uiAsset) as UIWorldBossInfo;
                    _uiWorldBossInfo.transform.parent = this.transform;
                    _uiWorldBossInfo.transform.localScale = Vector3.one;

                    _uiWorldBossInfo.Init();
                }
            }
            else
            {
                // Opponent name: a bot's nickname when the enemy is a bot, otherwise the enemy's
                // user name.
                string targetName = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.IsPVPEnemyBOT ? GameMgr.Inst.PVPBotCharInfo.Nickname : GameMgr.Inst.PVPEnemyCharInfo.mUserName;
                
                if (_uiPVP != null)
                {
                    // Reads index 0 of both the ally and the enemy PC lists, so each must hold at
                    // least one PC by the time ShowUI runs in PVP.
                    _uiPVP.Init(StageMgr.Inst.AllyPCList[0], StageMgr.Inst.EnemyPCList[0], ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.BaseInfo.mName, targetName);

                    ArenaData arenaData = null;
                    // Only PVP_PERSONAL maps to the personal arena data; PVP_PLUNDER and any other
                    // PVP stage type use the plunder data.
                    switch (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.StageType)
                    {
                        case STAGE_TYPE.PVP_PERSONAL:
                            arenaData = Singleton<DataMgr>.Inst.GetArenaData(PVPTYPE.PERSONAL);
                            break;

                        case STAGE_TYPE.PVP_PLUNDER:
                            arenaData = Singleton<DataMgr>.Inst.GetArenaData(PVPTYPE.PLUNDER);
                            break;

                        default:
                            arenaData = Singleton<DataMgr>.Inst.GetArenaData(PVPTYPE.PLUNDER);
                            break;
                    }

                    // 턴제 배틀이면 활성화시켜둬서 체력바애니메이션 진행권한을 여기서 가진다.
                    _uiPVP.UIPVPBattleTime.gameObject.SetActive(true);
                    // Sets the time display to the arena's play limit; the countdown itself starts
                    // in GameStartUI.
                    _uiPVP.UIPVPBattleTime.Init(arenaData.PlayLimitTime);
                }
            }

            // If the game was already paused when the HUD reappears, a running tutorial forces a
            // resume, otherwise the pause panel is reopened so the screen matches IsPaused.
            if (MonoBehaviourSingleton<InGameMain>.Inst.IsPaused == true)
            {
                if (ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.IsTutorialing()) 
                {
                    OnStageResume();
                }
                else
                {
                    OnButtonStagePause();
                }
            }
        }
        catch (System.Exception ex)
        {
            CrashReportToolWrapper.LogHandledException(ex);
        }
    }

    /// <summary>
    /// Tells the caller how long the opening banner runs; without an animation or clip it is 0. In
    /// PVP it covers processShowStartUIForPVP: one clip play, the one-second gap and a second play,
    /// so a 1.5 s clip gives 1.5 * 2 + 1 = 4 s.
    /// </summary>
    public float GetDurationStartUI()
    {
        if (_aniStartUI == null || _aniStartUI.clip == null)
        {
            return 0f;
        }

        // N배속 일때 UnpausedTime에서 약간의 오차가 발생하므로 조금 더 여유를 준다.
        if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.IsStageOfPVP())
        {
            return (_aniStartUI.clip.length * 2f) + 1f;
        }
        return _aniStartUI.clip.length;
    }

    /// <summary>
    /// Resets the three banners, then plays the Start banner once outside PVP, or runs the two-step
    /// Ready then Fight sequence in PVP with a one-second gap. The banner sprites are used without
    /// null checks, so all three must be assigned.
    /// </summary>
    public void ShowStartUI()
    {
        if (_aniStartUI == null)
        {
            return;
        }

        NGUITools.SetActive(_aniStartUI.gameObject, true);

        NGUITools.SetActive(_sprStageStart.gameObject, false);
        NGUITools.SetActive(_sprStageReady.gameObject, false);
        NGUITools.SetActive(_sprStageFight.gameObject, false);

        if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.IsStageOfPVP() == false)
        {
            NGUITools.SetActive(_sprStageStart.gameObject, true);

            // Rewind before Play so the clip starts from its first frame even if it ran before.
            _aniStartUI.Rewind();
            _aniStartUI.Play();
        }
        else
        {
            StartCoroutine(processShowStartUIForPVP(1.0f));
        }
    }

    /// <summary>
    /// Shows Ready during one full clip play, hides it, waits term seconds, then shows Fight and
    /// plays the clip again. Fight stays visible until hideStartUI turns off the whole animation
    /// object. WaitForSeconds uses scaled time, so game speed changes affect these waits.
    /// </summary>
    IEnumerator processShowStartUIForPVP(float term)
    {
        if (_aniStartUI == null)
        {
            yield break;
        }

        NGUITools.SetActive(_sprStageReady.gameObject, true);
        _aniStartUI.Rewind();
        _aniStartUI.Play();
        yield return new WaitForSeconds(_aniStartUI.clip.length);

        NGUITools.SetActive(_sprStageReady.gameObject, false);
        yield return new WaitForSeconds(term);

        NGUITools.SetActive(_sprStageFight.gameObject, true);
        _aniStartUI.Rewind();
        _aniStartUI.Play();
    }

    /// <summary>
    /// Turns off the whole animation object, which hides whichever banner is still on.
    /// </summary>
    private void hideStartUI()
    {
        if (_aniStartUI == null)
        {
            return;
        }

        NGUITools.SetActive(_aniStartUI.gameObject, false);
    }
    
    /// <summary>
    /// Called when play begins: removes the banner, then starts the mode's timer with showTimeOut
    /// as the expiry callback. Corps boss stages start nothing, and each stage type not listed
    /// registers onUISetCurrRoom with StageMgr so room changes move the progress bar.
    /// </summary>
    public void GameStartUI()
    {
        try
        {
            hideStartUI();
            
            switch (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.StageType)
            {
                case STAGE_TYPE.CorpsBattle:
                    if (_uiCorpsBattleInfo != null)
                    {
                        _uiCorpsBattleInfo.StartGame(showTimeOut);
                    }
                    break;

                case STAGE_TYPE.CorpsBattleBoss:
                    break;

                case STAGE_TYPE.WorldBoss:
                    if (_uiWorldBossInfo != null)
                    {
                        _uiWorldBossInfo.StartGame(showTimeOut);
                    }
                    break;

                case STAGE_TYPE.PVP_PERSONAL:
                    {
                        ArenaData arenaData = Singleton<DataMgr>.Inst.GetArenaData(PVPTYPE.PERSONAL);
                        if (_uiPVP != null && arenaData != null)
                        {
                            // Looks the arena data up again instead of reusing the one from
                            // ShowUI, and skips the countdown when either the PVP HUD or the data
                            // is missing.
                            _uiPVP.UIPVPBattleTime.StartCount(arenaData.PlayLimitTime, showTimeOut);
                        }
                    }
                    break;

                case STAGE_TYPE.PVP_PLUNDER:
                    {
                        ArenaData arenaData = Singleton<DataMgr>.Inst.GetArenaData(PVPTYPE.PLUNDER);
                        if (_uiPVP != null && arenaData != null)
                        {
                            _uiPVP.UIPVPBattleTime.StartCount(arenaData.PlayLimitTime, showTimeOut);
                        }
                    }
                    break;

                default:
                    StageMgr.Inst.UISetCurrRoom = onUISetCurrRoom;
                    break;
            }
        }
        catch (System.Exception ex)
        {
            CrashReportToolWrapper.LogHandledException(ex);
        }
    }
    
    /// <summary>
    /// Only the normal HUD has the player HP bar, so in PVP this does nothing.
    /// </summary>
    public void ChangeHP(float HP, float maxHP)
    {
        if (_uiNormal != null)
        {
            _uiNormal.UserInfoPCHPBar.SetHP(HP, maxHP);
        }
    }

    /// <summary>
    /// Marks the normal HUD's HP bar as finished; does nothing in PVP.
    /// </summary>
    public void ForcedFinishHpBarShadow()
    {
        if (_uiNormal != null)
        {
            _uiNormal.UserInfoPCHPBar.Finished = true;
        }
    }

    /// <summary>
    /// For each slot whose skill object type matches, passes that slot's special skill origin ID,
    /// the show flag and firingTime to the button. Slots of other types and hidden buttons are
    /// skipped.
    /// </summary>
    public void SetSkillFiringTime(SKILLOBJECTTYPE type, bool show, float firingTime = 1.0f)
    {
        if (_skillButtons == null)
        {
            return;
        }

        for (int i = 0; i < _skillButtons.Length; i++)
        {
            if (MonoBehaviourSingleton<InGameMain>.Inst.GamePlayer.GetSkillMgr().GetSkillObjectType(i) != type)
            {
                continue;
            }

            // A button counts as hidden if it or any parent is inactive.
            if (_skillButtons[i].gameObject.activeInHierarchy == false || _skillButtons[i].gameObject.activeSelf == false)
            {
                continue;
            }

            _skillButtons[i].SetSkillFiringTime(MonoBehaviourSingleton<InGameMain>.Inst.GamePlayer.GetSkillMgr().GetSpecialSkillOriginID(i), show, firingTime);
        }
    }
    
    /// <summary>
    /// Counts hits that arrive within two seconds of the previous call. The first call only stamps
    /// the time, and a call after a longer gap resets the total to 0; neither adds its own hits.
    /// Example: 3 hits at t=10 only stamps; 2 hits at t=11 gives 2; 4 hits at t=12.5 gives 6; 1 hit
    /// at t=15 comes 2.5 s later and resets to 0.
    /// </summary>
    public void OnComboHit(int hitCount)
    {
        if (MonoBehaviourSingleton<InGameMain>.Inst.IsGameStart == false)
        {
            return;
        }

        if (hitCount == 0)
        {
            return;
        }

        if (_lastComboTime == 0f)
        {
            _lastComboTime = Time.time;
            return;
        }

        // The window is measured from the last call, so a steady stream of hits keeps extending
        // it.
        if (Time.time - _lastComboTime <= 2.0f)
        {
            _lastComboTime = Time.time;
            _comboCount += hitCount;

            if (_uiComboEffect != null)
            {
                // The display is capped at 9999 while StageMgr receives the uncapped total.
                _uiComboEffect.SetComboCount((_comboCount > 9999) ? 9999 : _comboCount);
            }

            StageMgr.Inst.ComboCount(_comboCount);
        }
        else
        {
            _lastComboTime = Time.time;
            _comboCount = 0;
        }
    }
    
    /// <summary>
    /// Callback given to the combo display in Init; forwards the reached combo tier to the normal
    /// HUD and is ignored in PVP.
    /// </summary>
    private void delegateStageCombo(STAGECOMBO stageCombo)
    {
        if (_uiNormal != null)
        {
            _uiNormal.CheckStageCombo(stageCombo);
        }
    }

    /// <summary>
    /// Flushes the combo at stage end: the display gets the capped total, its returned tier goes to
    /// the normal HUD, and the total resets to 0. _lastComboTime is set to now rather than 0, so a
    /// hit within the next two seconds adds to the fresh total instead of only stamping.
    /// </summary>
    public void ForceSetStageCombo()
    {
        if (_uiComboEffect == null)
        {
            return;
        }

        STAGECOMBO stageCombo = _uiComboEffect.SetComboCount((_comboCount > 9999) ? 9999 : _comboCount);
        delegateStageCombo(stageCombo);

        _lastComboTime = Time.time;
        _comboCount = 0;
    }

    /// <summary>
    /// In world boss stages only a show call does anything: it tells the world boss panel about the
    /// spawned boss. In other stages the room progress bar is hidden on every call, and on a show
    /// call the boss HP bar is created once under its parent at the origin and bound to boss.
    /// </summary>
    public void ShowBossUI(bool show, CommonChar boss = null)
    {
        try
        {
            if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.StageType == STAGE_TYPE.WorldBoss)
            {
                if (_uiWorldBossInfo != null && show)
                {
                    _uiWorldBossInfo.OnSpawnBoss(boss);
                }
            }
            else
            {
                NGUITools.SetActive(_uiNormal.UIRoomProgress.gameObject, false);

                if (show == false)
                {
                    return;
                }

                // Once a bar exists, later calls return here, so the bar stays bound to the boss
                // given first.
                if (_uiBossHPBar != null)
                {
                    return;
                }

                UIBossHPBar uiAsset = AssetBundleMgr.LoadAssetInStage<UIBossHPBar>("assets/resources/ui/ingame/uibosshpbar", "UI/Ingame/UIBossHPBar");

                if (uiAsset == null)
                {
                    Debug.LogError("##[Error][Resources.Load]Fail UI/Ingame/UIBossHPBar");
                    return;
                }

                _uiBossHPBar = Object.Instantiate(uiAsset) as UIBossHPBar;
                _uiBossHPBar.transform.parent = _goParentBossHpBar.transform;
                _uiBossHPBar.transform.localPosition = Vector3.zero;
                _uiBossHPBar.transform.localScale = Vector3.one;

                _uiBossHPBar.SetBoss(boss);
            }
        }
        catch (System.Exception ex)
        {
            CrashReportToolWrapper.LogHandledException(ex);
        }
    }

    /// <summary>
    /// Shows the player position mark first, creates the boss name animation on the first call
    /// only, then starts it for the given boss, which may be null.
    /// </summary>
    public void ShowBossName(NPC boss = null)
    {
        try
        {
            ShowPCPosMark();

            if (_uiBossNameAnim == null)
            {
                UIBossNameAnim uiAsset = AssetBundleMgr.LoadAssetInStage<UIBossNameAnim>("assets/resources/ui/ingame/uibossnameanim", "UI/Ingame/UIBossNameAnim");

                if (uiAsset == null)
                {
                    Debug.LogError("##[Error][Resources.Load]Fail UI/Ingame/UIBossNameAnim");
                    return;
                }

                _uiBossNameAnim = Object.Instantiate(uiAsset) as UIBossNameAnim;
                _uiBossNameAnim.transform.parent = this.transform;
                _uiBossNameAnim.transform.localScale = Vector3.one;
            }

            if (_uiBossNameAnim != null)
            {
                _uiBossNameAnim.StartActionBossName(boss);
            }
        }
        catch (System.Exception ex)
        {
            CrashReportToolWrapper.LogHandledException(ex);
        }
    }

    /// <summary>
    /// Loads a new position mark on each call, puts it under the default HUD with unit scale, zero
    /// position and no rotation, and makes it follow the player's transform using the collider
    /// height.
    /// </summary>
    public void ShowPCPosMark()
    {
        if (MonoBehaviourSingleton<InGameMain>.Inst.GamePlayer != null)
        {
            UIFollowTarget _uiPos = MonoBehaviourSingleton<ResourceMgr>.Inst.LoadPCPosMark();
            SetParentDefaultIngameUI(_uiPos.transform, Vector3.one, Vector3.zero, Quaternion.identity);
            _uiPos.Init(MonoBehaviourSingleton<InGameMain>.Inst.GamePlayer.CharTransform, MonoBehaviourSingleton<InGameMain>.Inst.GamePlayer.CharCollider.size.y);
        }
    }

    /// <summary>
    /// Both color setters do nothing until ShowBossUI has created the bar.
    /// </summary>
    public void SetBossNameColorAsNormal()
    {
        if (_uiBossHPBar != null)
        {
            _uiBossHPBar.SetBossNameColorAsNormal();
        }
    }

    public void SetBossNameColorAsFury()
    {
        if (_uiBossHPBar != null)
        {
            _uiBossHPBar.SetBossNameColorAsFury();
        }
    }

    /// <summary>
    /// Registered with StageMgr by GameStartUI for stage types without their own timer; moves the
    /// normal HUD's room progress to roomIndex.
    /// </summary>
    private void onUISetCurrRoom(int roomIndex)
    {
        if (_uiNormal != null)
        {
            _uiNormal.UIRoomProgress.SetRoom(roomIndex);
        }
    }

    #region Action
    /// <summary>
    /// Chat opens only after the game has started.
    /// </summary>
    public void OnClickChatting()
    {
        if (MonoBehaviourSingleton<InGameMain>.Inst.IsGameStart == false)
        {
            return;
        }

        ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowChat();
    }
    
    /// <summary>
    /// Sets the unread count on the chat button; does nothing when the button is not assigned.
    /// </summary>
    public void ShowBadgeChat(int count)
    {
        try
        {
            if (_btnChat == null)
            {
                return;
            }
            _btnChat.SetBadgeCount(count);
        }
        catch (System.Exception ex)
        {
            CrashReportToolWrapper.LogHandledException(ex);
        }
    }

    /// <summary>
    /// Reuses the chat panel to show msg and starts a two-second hide timer. Each call starts its
    /// own timer, so an earlier timer can hide a later message before its two seconds are up.
    /// </summary>
    public void ShowSystemMessage(string msg)
    {
        if (_goChat != null)
        {
            NGUITools.SetActive(_goChat, true);
        }

        if (_lblChatMessage != null)
        {
            _lblChatMessage.text = msg;
        }

        StartCoroutine(processSystemMessage(2.0f));
    }

    IEnumerator processSystemMessage(float duration)
    {
        yield return new WaitForSeconds(duration);

        if (_goChat != null)
        {
            NGUITools.SetActive(_goChat, false);
        }
    }
    
    /// <summary>
    /// These forwarders reach only the normal HUD, except OnAutoSkill, which also reaches the PVP
    /// HUD.
    /// </summary>
    public void ShowAutoBattle(bool isShow)
    {
        if (_uiNormal != null)
        {
            _uiNormal.ShowAutoBattle(isShow);
        }
    }

    public void OnAutoBattle(bool isOn)
    {
        if (_uiNormal != null)
        {
            _uiNormal.OnAutoBattle(isOn);
        }
    }

    public void ShowAutoSkill(bool isShow)
    {
        if (_uiNormal != null)
        {
            _uiNormal.ShowAutoSkill(isShow);
        }
    }
    
    public void OnAutoSkill(bool isOn)
    {
        if (_uiNormal != null)
        {
            _uiNormal.OnAutoSkill(isOn);
        }

        if (_uiPVP != null)
        {
            _uiPVP.OnAutoSkill(isOn);
        }
    }

    /// <summary>
    /// Sets the auto states at HUD start. Repeat battle forces both on and disables the
    /// repeat-battle colliders, PVP sets StageMgr's auto battle flag directly, and other stages
    /// restore auto battle from PlayerPrefs.
    /// </summary>
    public void CheckAutoButton()
    {
        if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.IsRepeatBattle)
        {
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.RepeatBattleEnableBoxCollider(false);
            OnAutoBattle(true);
            OnAutoSkill(true);
        }
        else if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.IsStageOfPVP())
        {
            StageMgr.Inst.IsAutoBattleOn = true;
        }
        else
        {
            OnAutoBattle(GlobalFunction.GetPlayerPrefsBool(GetPlayerPrefsKeyByAutoBattle()));
        }

        // Runs in every branch, so the stored auto-skill setting replaces the true set above
        // during repeat battle as well.
        OnAutoSkill(GlobalFunction.GetPlayerPrefsBool(GetPlayerPrefsKeyByAutoSkill()));
    }

    /// <summary>
    /// Builds the PlayerPrefs key from the user name, the player's character class and the stage
    /// type, so the setting is stored separately for each combination. Returns string.Empty when
    /// any of those objects is missing.
    /// </summary>
    public string GetPlayerPrefsKeyByAutoBattle()
    {
        if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst == null || ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo == null || 
            ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.BaseInfo == null || MonoBehaviourSingleton<InGameMain>.Inst.GamePlayer == null || MonoBehaviourSingleton<InGameMain>.Inst.GamePlayer.CharProp == null)
        {
            return string.Empty;
        }

        return Text.Str(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.BaseInfo.mName, "_", MonoBehaviourSingleton<InGameMain>.Inst.GamePlayer.CharProp.CharClass, "_AutoBattle_", ImmortalMonoBehaviourSingleton<GameMgr>.Inst.StageType);
    }

    /// <summary>
    /// Same key layout as GetPlayerPrefsKeyByAutoBattle with a different middle part, so the two
    /// settings never share a key.
    /// </summary>
    public string GetPlayerPrefsKeyByAutoSkill()
    {
        if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst == null || ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo == null || 
            ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.BaseInfo == null || MonoBehaviourSingleton<InGameMain>.Inst.GamePlayer == null || MonoBehaviourSingleton<InGameMain>.Inst.GamePlayer.CharProp == null)
        {
            return string.Empty;
        }
        return Text.Str(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.BaseInfo.mName, "_", MonoBehaviourSingleton<InGameMain>.Inst.GamePlayer.CharProp.CharClass, "_AutoSkill_", ImmortalMonoBehaviourSingleton<GameMgr>.Inst.StageType);
    }
    #endregion

    /// <summary>
    /// 스테이지 Pause 처리
    /// </summary>
    public bool IsShowPause
    {
        get
        {
            // False when no pause sprite is assigned.
            return _goPauseSprite != null ? _goPauseSprite.activeSelf : false;
        }
    }

    /// <summary>
    /// Toggles only the pause sprite; IsPaused on InGameMain is left as it is.
    /// </summary>
    public void ShowPauseSprite(bool isShow)
    {
        if (_goPauseSprite != null)
        {
            _goPauseSprite.SetActive(isShow);
        }
    }

    /// <summary>
    /// Reads whether the chat panel is active; the panel must be assigned.
    /// </summary>
    public bool IsChatPause
    {
        get
        {
            return _goChat.activeSelf;
        }
    }

    public void ShowChatSprite(bool isShow)
    {
        if (_goChat != null)
        {
            NGUITools.SetActive(_goChat, isShow);
        }
    }

    /// <summary>
    /// Each button gets its own slot index so it can look up its skill.
    /// </summary>
    public void RefreshSpecialSkillUI()
    {
        if (_skillButtons == null)
        {
            return;
        }

        for (int i = 0; i < _skillButtons.Length; i++)
        {
            _skillButtons[i].RefreshUI(i);
        }
    }

    /// <summary>
    /// 스킬 에너지 줄에 대한 UI 갱신
    /// </summary>
    public void CallbackUpdateSkillEnergy()
    {
        if (_skillButtons == null)
        {
            return;
        }

        for (int i = 0; i < _skillButtons.Length; i++)
        {
            _skillButtons[i].RefreshSkillEnergy(i);
        }
    }

    /// <summary>
    /// 스킬 쿨타임이 종료 되었을때 알림
    /// </summary>
    public void EndSkillCoolTime(int skillId)
    {
        if (_skillButtons == null)
        {
            return;
        }

        int skillIndex = MonoBehaviourSingleton<InGameMain>.Inst.GamePlayer.GetSkillMgr().GetSpecialSkillIndex(skillId);
        if (skillIndex < 0 || skillIndex >= _skillButtons.Length)
        {
            return;
        }

        _skillButtons[skillIndex].OnEndCoolTime();
    }

    #region Skill Button Action
    /// <summary>
    /// 스킬 버튼 활성화
    /// </summary>
    /// <param name="skillIdx">슬롯의 인덱스</param>
    /// <param name="active">활성화 여부</param>
    public void ActivateSkillButton(int skillIdx, bool active)
    {
        if (_skillButtons == null)
        {
            return;
        }

        if (skillIdx >= 0 && skillIdx < _skillButtons.Length)
        {
            _skillButtons[skillIdx].Activate(active);
        }
    }

    /// <summary>
    /// 특수 스킬 ui를 보여줄지에 대한 처리
    /// </summary>
    public void ShowSpecialSkillUI(bool isShow)
    {
        for (int i = 0; i < _skillButtons.Length; i++)
        {
            _skillButtons[i].gameObject.SetActive(isShow);
        }
    }
    #endregion

    #region MultiCount
    /// <summary>
    /// Chains kills that come within two seconds of the previous one: a chained kill raises the
    /// count and reports it to StageMgr, while a later kill starts a new chain at 1. Example: kills
    /// at t=5, 6 and 7.5 give 1, 2, 3; a kill at t=10 gives 1 again. In corps battles every kill is
    /// also forwarded to the corps panel.
    /// </summary>
    public void OnNPCKill()
    {
        // _lastKillTime starts at 0, so the first kill chains only if Time.time is still within
        // its first two seconds.
        if (Time.time - _lastKillTime <= 2f)
        {
            _lastKillTime = Time.time;
            _multiKillCount++;

            SetMultiKillCount(_multiKillCount);

            StageMgr.Inst.MultiKillCount(_multiKillCount);
        }
        else
        {
            _lastKillTime = Time.time;
            _multiKillCount = 1;
        }

        if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.StageType == STAGE_TYPE.CorpsBattle)
        {
            _uiCorpsBattleInfo.OnNPCKill();
        }
    }

    public void SetMultiKillCount(int count)
    {
        if (count <= 1)
        {
            return;
        }
    }

    /// <summary>
    /// Damage is forwarded only in world boss stages, where the world boss panel must exist.
    /// </summary>
    public void OnDamageToNPC(CommonChar victim, float damage)
    {
        if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.StageType == STAGE_TYPE.WorldBoss)
        {
            _uiWorldBossInfo.OnDamage(victim, damage);
        }
    }
    #endregion
    
    /// <summary>
    /// 스테이지 Pause UI를 보여준다. 
    /// </summary>
    public void OnButtonStagePause(DelegateBool deleFinish = null)
    {
        MonoBehaviourSingleton<InGameMain>.Inst.IsPaused = true;
        if (_goDefaultIngameUI != null)
        {
            NGUITools.SetActive(_goDefaultIngameUI, true);
        }

        if (_uiStagePause != null)
        {
            NGUITools.SetActive(_uiStagePause.gameObject, true);
            _uiStagePause.OnStagePauseStart(deleFinish);
        }
    }
    
    /// <summary>
    /// 스테이지 Pause UI를 없앤다.
    /// </summary>
    public void OnStageResume()
    {
        if (_uiStagePause != null)
        {
            NGUITools.SetActive(_uiStagePause.gameObject, false);
        }

        MonoBehaviourSingleton<InGameMain>.Inst.IsPaused = false;
    }

    /// <summary>
    /// 기본 UI를 처리한다.
    /// </summary>
    /// <param name="isPcDead">사망했다면 보여줄 필요없다.</param>
    public void ShowDefaultUI(bool isShow, bool isPcDead = false)
    {
        if (_goDefaultIngameUI != null)
        {
            NGUITools.SetActive(_goDefaultIngameUI, isShow);
        }

        if (_uiNormal != null)
        {
            _uiNormal.ShowUI(isShow);
        }

        if (_uiPVP != null)
        {
            _uiPVP.ShowUI(isShow);
        }

        // PC가 사망하면 umaUI를 없애고 일정시간 기다렸다가 결과화면이 나온다.
        if (_uiBossHPBar != null && isPcDead == false)
        {
            _uiBossHPBar.ShowUI(isShow);
        }
    }

    /// <summary>
    /// 성공시 결과
    /// </summary>
    /// <param name="isVictory">승리 유무</param>
    /// <param name="pc">이긴 pc</param>
    public void ShowResultSuccess(bool isVictory, PC pc)
    {
        StageResultType resultType = StageResultType.Success;

        if (isVictory == false)
        {
            resultType = StageResultType.Fail;
        }

        StartCoroutine(processStageEnd(resultType, pc));
    }

    /// <summary>
    /// 실패시 결과
    /// </summary>
    public void ShowResultFailure()
    {
        // 몬스터에 의해 죽으면 다시 부활할수 있음
        if (StageMgr.Inst.RevivalCount >= 1 &&
            (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.StageType == STAGE_TYPE.Normal ||
            ImmortalMonoBehaviourSingleton<GameMgr>.Inst.StageType == STAGE_TYPE.InfiniteTower ||
            ImmortalMonoBehaviourSingleton<GameMgr>.Inst.StageType == STAGE_TYPE.DailyDungeon ||
            ImmortalMonoBehaviourSingleton<GameMgr>.Inst.StageType == STAGE_TYPE.CorpsBattleBoss))
        {
            if (_goFailureRuby != null)
            {
                NGUITools.SetActive(_goFailureRuby, true);
            }
            if (_lblFailureRubyCount != null)
            {
                // Shows the ruby balance next to the revive offer.
                _lblFailureRubyCount.text = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Ruby.ToString();
            }

            if (_goDefaultIngameUI != null)
            {
                NGUITools.SetActive(_goDefaultIngameUI, false);
            }

            // onRevival receives the answer; the stage-end container stays hidden while the offer
            // is up.
            showMessageBoxByRevive();
            hideUIStageEnd();
        }
        else
        {
            StartCoroutine(processStageEnd(StageResultType.Fail, MonoBehaviourSingleton<InGameMain>.Inst.GamePlayer));
        }
    }

    /// <summary>
    /// Expiry callback passed to the timers in GameStartUI. It hides the HUD and ends the battle;
    /// corps and world boss stages then get a TimeOut result, while PVP compares remaining life:
    /// the player wins only with strictly more life, so a tie such as 500 vs 500 is a Fail with the
    /// enemy as winner. Other stage types stop after BattleEnd.
    /// </summary>
    private void showTimeOut()
    {
        ShowDefaultUI(false);
        StageMgr.Inst.BattleEnd();

        switch(GameMgr.Inst.StageType)
        {
            case STAGE_TYPE.CorpsBattle:
                StartCoroutine(processStageEnd(InGameUIHandler.StageResultType.TimeOut, MonoBehaviourSingleton<InGameMain>.Inst.GamePlayer));
                break;

            case STAGE_TYPE.WorldBoss:
                StartCoroutine(processStageEnd(InGameUIHandler.StageResultType.TimeOut, MonoBehaviourSingleton<InGameMain>.Inst.GamePlayer));
                break;

            case STAGE_TYPE.PVP_PERSONAL:
                {
                    PC pc = MonoBehaviourSingleton<InGameMain>.Inst.GamePlayer;
                    if (StageMgr.Inst.EnemyPCList != null && 0 < StageMgr.Inst.EnemyPCList.Count)
                    {
                        PC enemy = StageMgr.Inst.EnemyPCList[0];
                        if (enemy.CurLife < pc.CurLife)
                        {
                            StartCoroutine(processStageEnd(InGameUIHandler.StageResultType.Success, pc, enemy));
                        }
                        else
                        {
                            // Here the enemy is passed as pc, so the camera and win animation go
                            // to the enemy, and the player, passed as enemy, is hidden after the
                            // wait.
                            StartCoroutine(processStageEnd(InGameUIHandler.StageResultType.Fail, enemy, pc));
                        }
                        
                        if (pc != null)
                        {
                            // Moves the camera to the player's position as soon as the outcome is
                            // known.
                            MonoBehaviourSingleton<CameraController>.Inst.StageEndCameraPos(pc.transform.position);
                        }
                    }
                }
                break;
            case STAGE_TYPE.PVP_PLUNDER:
                {
                    PC pc = MonoBehaviourSingleton<InGameMain>.Inst.GamePlayer;
                    if (StageMgr.Inst.EnemyPCList != null && 0 < StageMgr.Inst.EnemyPCList.Count)
                    {
                        PC enemy = StageMgr.Inst.EnemyPCList[0];
                        if (enemy.CurLife < pc.CurLife)
                        {
                            StartCoroutine(processStageEnd(InGameUIHandler.StageResultType.Success, pc, enemy));
                        }
                        else
                        {
                            StartCoroutine(processStageEnd(InGameUIHandler.StageResultType.Fail, enemy, pc));
                            pc = enemy;
                        }
                    }
                    else
                    {
                        // 혹시몰라서 Enemy가 Null이면 승리처리
                        StartCoroutine(processStageEnd(InGameUIHandler.StageResultType.Success, pc));
                    }
                }
                break;
        }
    }

    /// <summary>
    /// 결과 처리
    /// </summary>
    IEnumerator processStageEnd(StageResultType result, PC pc, PC enemy = null)
    {
        Debug.Log("##[Info] processStageEnd result : " + result);

        float duration = 0f;

        // 포스 => 큰 악영향이 없어서 먼저 배제.
        if (_goFailureRuby != null)
        {
            NGUITools.SetActive(_goFailureRuby, false);
        }

        if (_btnOutGameByStageFail != null)
        {
            NGUITools.SetActive(_btnOutGameByStageFail.gameObject, false);
        }

        if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.IsStageOfPVP() == false)
        {
            // Returns the fail effect length for a non-success result, and 0 for success or when a
            // widget is missing, so a success moves on without waiting.
            duration = showUIStageEnd(result);
        }
        else
        {
            duration = 3.0f; // Pvp에서는 결과쇼등의 타이밍이 되지 않으므로 대기시간을 form에서 바른 시간으로 정한다. 
        }

        // IsLull is set before the wait so it holds during the banner time.
        MonoBehaviourSingleton<InGameMain>.Inst.IsLull = true;
        // Reports the final combo and resets the counters before the wait starts.
        ForceSetStageCombo();

        yield return new WaitForSeconds(duration);

        if (enemy != null)
        {
            // In a PVP timeout this is the loser, hidden so only the winner remains.
            enemy.gameObject.SetActive(false);
        }

        switch (result)
        {
            case StageResultType.Success:
                {
                    hideUIStageEnd();

                    // pc must be non-null here; its position centers the camera before the win
                    // animation.
                    MonoBehaviourSingleton<CameraController>.Inst.StageEndCameraPos(pc.transform.position);
                    duration = pc.GetActionMgr().PlayWin();

                    ImmortalMonoBehaviourSingleton<AudioMgr>.Inst.BGMPlayBattleSuccess();

                    showResultSuccess();
                }
                break;
            case StageResultType.Fail:
            case StageResultType.TimeOut:
                {
                    if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.IsStageOfPVP())
                    {
                        // In PVP the pc passed on failure is the winner, so the camera and win
                        // animation go to the opponent.
                        MonoBehaviourSingleton<CameraController>.Inst.StageEndCameraPos(pc.transform.position);
                        duration = pc.GetActionMgr().PlayWin();
                    }

                    ImmortalMonoBehaviourSingleton<AudioMgr>.Inst.BGMPlayBattleFail();
                    showResultFailure();
                }
                break;
        }
    }

    /// <summary>
    /// 결과 UI를 출력
    /// </summary>
    private void showResultSuccess()
    {
        try
        {
            switch(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.StageType)
            {
                case STAGE_TYPE.InfiniteTower:
                    {
                        createUIResultSpecialStage();
                    }
                    break;

                case STAGE_TYPE.DailyDungeon:
                    {
                        createUIResultDailyDungeon();
                    }
                    break;

                case STAGE_TYPE.CorpsBattle:
                    {
                        createUIResultCorpsBattle();
                    }
                    break;

                case STAGE_TYPE.CorpsBattleBoss:
                    {
                        createUIResultCorpsBattleBoss();
                    }
                    break;

                case STAGE_TYPE.PVP_PERSONAL:
                    {
                        createUIResultArena(true);
                    }
                    break;

                case STAGE_TYPE.PVP_PLUNDER:
                    {
                        createUIResultMinePlunder(true);
                    }
                    break;

                case STAGE_TYPE.WorldBoss:
                    {
                        createUIResultWorldBoss();
                    }
                    break;

                default:
                    {
                        createUIResultNormalStage();
                    }
                    break;
            }
        }
        catch (System.Exception ex)
        {
            CrashReportToolWrapper.LogHandledException(ex);

            MonoBehaviourSingleton<InGameUIHandler>.Inst.OnButtonToFieldMap();
        }
    }

    /// <summary>
    /// 결과 실패
    /// </summary>
    private void showResultFailure()
    {
        try
        {
            if (GameMgr.Inst.StageType == STAGE_TYPE.Normal)
            {
                // Raised only for Normal stages.
                GameMgr.Inst.IsShowInspectByStageFailed = true;
            }

            if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.StageType == STAGE_TYPE.PVP_PERSONAL)
            {
                createUIResultArena(false);
            }
            else if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.StageType == STAGE_TYPE.PVP_PLUNDER)
            {
                createUIResultMinePlunder(false);
            }
            else if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.StageType == STAGE_TYPE.CorpsBattle)
            {
                createUIResultCorpsBattle();
            }
            else if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.StageType == STAGE_TYPE.CorpsBattleBoss)
            {
                if (_btnOutGameByStageFail != null)
                {
                    NGUITools.SetActive(_btnOutGameByStageFail.gameObject, true);
                }
            }
            else if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.StageType == STAGE_TYPE.WorldBoss)
            {
                createUIResultWorldBoss();
            }
            else
            {
                // Sets the bar to 0 out of the player's full life; this branch needs the normal
                // HUD.
                _uiNormal.UserInfoPCHPBar.SetHP(0, MonoBehaviourSingleton<InGameMain>.Inst.GamePlayer.CharProp.GetLife());

                if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.StageType == STAGE_TYPE.InfiniteTower)
                {
                    if (_btnOutGameByStageFail != null)
                    {
                        NGUITools.SetActive(_btnOutGameByStageFail.gameObject, true);
                    }

                    // Reports the run with the win flag 0, together with clear time, best combo
                    // and kill count from StageMgr; the position spot ID and battle session key
                    // identify the run.
                    masquerade_netmodule.Req_InfiniteTop_EndStage req = new masquerade_netmodule.Req_InfiniteTop_EndStage();
                    req.mPlayStageID = GameMgr.Inst.UserInfo.InfiniteTowerPositionSpotID;
                    req.mPlaySessionKey = GameMgr.Inst.BattleSesssionKey;
                    req.mWin = 0;
                    req.mClearTime = StageMgr.Inst.GetClearTimeForNetModule();
                    req.mComboCount = StageMgr.Inst.MaxComboCount;
                    req.mKillNPCCount = StageMgr.Inst.TotalMonsterKillCount;

                    NetModule.InfiniteTop_EndStage(req);
                }
                else if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.StageType == STAGE_TYPE.DailyDungeon)
                {
                    if (_btnOutGameByStageFail != null)
                    {
                        NGUITools.SetActive(_btnOutGameByStageFail.gameObject, true);
                    }

                    // Same report for the daily dungeon with the clear flag 0; only the session
                    // key identifies the run.
                    masquerade_netmodule.Req_WeekDungeon_EndStage req = new masquerade_netmodule.Req_WeekDungeon_EndStage();
                    req.mPlaySessionKey = GameMgr.Inst.BattleSesssionKey;
                    req.mClear = 0;
                    req.mClearTime = StageMgr.Inst.GetClearTimeForNetModule();
                    req.mComboCount = StageMgr.Inst.MaxComboCount;
                    req.mKillNPCCount = StageMgr.Inst.TotalMonsterKillCount;

                    NetModule.WeekDungeon_EndStage(req);
                }
                else
                {
                    if (_btnOutGameByStageFail != null)
                    {
                        NGUITools.SetActive(_btnOutGameByStageFail.gameObject, true);
                    }
                }
            }
        }
        catch (System.Exception ex)
        {
            CrashReportToolWrapper.LogHandledException(ex);
        }
    }

    #region MessageBox Revive
    /// <summary>
    /// Works out the revive price shown in the prompt: a formula value by default, replaced by the
    /// current spot's stage Revival_Ruby when that data exists, and replaced again by
    /// SpecialStageNextContinueNeedRuby for daily dungeon, infinite tower and corps boss. Example:
    /// formula 50, stage 30, daily dungeon next price 80 gives 80.
    /// </summary>
    void showMessageBoxByRevive()
    {
        int nRebirthNeedRuby = (int)Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.STAGE_REVIVAL_RUBY);
        SpotInfo_Client spotData = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetCurrSpot();
        if (spotData != null)
        {
            StageData stageData = Singleton<DataMgr>.Inst.GetStageData(spotData.StageID);
            if (stageData != null)
            {
                nRebirthNeedRuby = stageData.Revival_Ruby;
            }
        }

        if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.StageType == STAGE_TYPE.DailyDungeon || 
            ImmortalMonoBehaviourSingleton<GameMgr>.Inst.StageType == STAGE_TYPE.InfiniteTower || 
            ImmortalMonoBehaviourSingleton<GameMgr>.Inst.StageType == STAGE_TYPE.CorpsBattleBoss)
        {
            nRebirthNeedRuby = GameMgr.Inst.SpecialStageNextContinueNeedRuby;
        }

        // Fills the string resource with the price and the remaining revival count.
        string message = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(105018), nRebirthNeedRuby, StageMgr.Inst.RevivalCount);
        ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox(message, MODAL_TYPE.YESNO, new DelegateMsgBoxResult(onRevival));
    }

    /// <summary>
    /// No runs the Fail end flow. Yes asks the server to continue through the helper for the stage
    /// type; a false return means the helper has already shown an error or scheduled leaving, so
    /// nothing else happens here. On success the end UI is hidden, the player revived, music
    /// restored and the HUD shown again.
    /// </summary>
    void onRevival(MSGBOX_RESULT result)
    {
        if (result == MSGBOX_RESULT.NO)
        {
            StartCoroutine(processStageEnd(StageResultType.Fail, MonoBehaviourSingleton<InGameMain>.Inst.GamePlayer));
        }
        else
        {
            try
            {
                if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.StageType == STAGE_TYPE.DailyDungeon)
                {
                    if (onRevivalDailyDungeon() == false)
                    {
                        return;
                    }
                }
                else if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.StageType == STAGE_TYPE.InfiniteTower)
                {
                    if (onRevivalInfiniteTower() == false)
                    {
                        return;
                    }
                }
                else
                {
                    if (onRevivalStage() == false)
                    {
                        return;
                    }
                }

                // Runs only after the server accepted the continue.
                hideUIStageEnd();
                StageMgr.Inst.ReviveGamePlayer();

                // Boss music resumes only when a boss bar exists and its boss has ACE grade;
                // otherwise normal in-game music plays.
                if (_uiBossHPBar == null)
                {
                    ImmortalMonoBehaviourSingleton<AudioMgr>.Inst.BGMPlay(BGM_TYPE.Ingame);
                }
                else
                {
                    CommonChar boss = _uiBossHPBar.GetBoss();
                    if (boss != null && boss.CharProp.Grade == CHARACTERGRADE.ACE)
                    {
                        ImmortalMonoBehaviourSingleton<AudioMgr>.Inst.BGMPlay(BGM_TYPE.Ingame_boss);
                    }
                    else
                    {
                        ImmortalMonoBehaviourSingleton<AudioMgr>.Inst.BGMPlay(BGM_TYPE.Ingame);
                    }
                }

                ShowDefaultUI(true);
                NGUITools.SetActive(_goFailureRuby, false);
            }
            catch (System.Exception ex)
            {
                CrashReportToolWrapper.LogHandledException(ex);
            }
        }
    }

    /// <summary>
    /// Finds the stage ID (from corps battle data for corps stages, else the current spot), checks
    /// the local ruby balance against that stage's Revival_Ruby, then asks the server. No reply
    /// shows a disconnect alert and a non-zero result shows the server error, and both leave the
    /// stage; success stores the server's remaining continue count and ruby.
    /// </summary>
    bool onRevivalStage()
    {
        int stageId = -1;
        if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.StageType == STAGE_TYPE.CorpsBattle || ImmortalMonoBehaviourSingleton<GameMgr>.Inst.StageType == STAGE_TYPE.CorpsBattleBoss)
        {
            var corpsBattle = Singleton<DataMgr>.Inst.GetCorpsBattleData(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.CorpsBattleIndex);
            if (corpsBattle != null)
            {
                // Corps boss stages use the boss stage index, plain corps stages the corps index.
                stageId = (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.StageType == STAGE_TYPE.CorpsBattleBoss) ? corpsBattle.StageIndex_Boss : corpsBattle.StageIndex_Corps;
            }
        }
        else
        {
            stageId = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetCurrSpot().StageID;
        }

        // 부활에 필요한 Ruby가 충분한지 확인
        StageData stageData = Singleton<DataMgr>.Inst.GetStageData(stageId);
        if (stageData == null)
        {
            UnityEngine.Debug.LogErrorFormat("##[info] RevivalStage - invalid stage id : {0}", stageId);
        }

        if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Ruby < stageData.Revival_Ruby)
        {
            // Invoke by name with zero delay runs invokeToFieldMap later rather than inside this
            // call; the string must match the method name.
            Invoke("invokeToFieldMap", 0f);
            return false;
        }

        masquerade_netmodule.Res_Stage_Continue resContinue = NetModule.Stage_ContinueGame(stageId);
        if (resContinue == null)
        {
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
            OnButtonToFieldMap();
            return false;
        }
        else if (resContinue.mResult != 0)
        {
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(resContinue.mResult);
            OnButtonToFieldMap();
            return false;
        }

        // 보유 Ruby 변경
        StageMgr.Inst.RevivalCount = resContinue.mRemainContinueCount;
        // The client balance is replaced by the server's value rather than reduced locally.
        ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Ruby = resContinue.mRemainRuby;
        return true;
    }

    /// <summary>
    /// Same flow for infinite tower, using SpecialStageNextContinueNeedRuby as the price and the
    /// position spot ID plus session key for the request. On success it stores the remaining ruby
    /// and the next price.
    /// </summary>
    bool onRevivalInfiniteTower()
    {
        // Ruby가 초과됬는지 확인
        if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Ruby < ImmortalMonoBehaviourSingleton<GameMgr>.Inst.SpecialStageNextContinueNeedRuby)
        {
            Invoke("invokeToFieldMap", 0f);
            return false;
        }

        masquerade_netmodule.Res_InfiniteTop_ContinueStage res =
            NetModule.InfiniteTop_ContinueStage(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.InfiniteTowerPositionSpotID, ImmortalMonoBehaviourSingleton<GameMgr>.Inst.BattleSesssionKey);
        if (res == null)
        {
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
            OnButtonToFieldMap();
            return false;
        }
        else if (res.mResult != 0)
        {
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(res.mResult);
            OnButtonToFieldMap();
            return false;
        }

        // 보유 Ruby 변경
        ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Ruby = res.mRemainRuby;
        ImmortalMonoBehaviourSingleton<GameMgr>.Inst.SpecialStageNextContinueNeedRuby = res.mNextContinueNeedRuby;
        return true;
    }

    /// <summary>
    /// Same flow for daily dungeon with the session key only; on success it stores the remaining
    /// continue count, ruby and next price.
    /// </summary>
    bool onRevivalDailyDungeon()
    {
        // Ruby가 초과됬는지 확인
        if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Ruby < ImmortalMonoBehaviourSingleton<GameMgr>.Inst.SpecialStageNextContinueNeedRuby)
        {
            Invoke("invokeToFieldMap", 0f);
            return false;
        }

        masquerade_netmodule.Res_WeekDungeon_ContinueStage res = 
            NetModule.WeekDungeon_ContinueStage(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.BattleSesssionKey);
        if (res == null)
        {
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
            OnButtonToFieldMap();
            return false;
        }
        else if (res.mResult != 0)
        {
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(res.mResult);
            OnButtonToFieldMap();
            return false;
        }

        // 보유 Ruby 변경
        StageMgr.Inst.RevivalCount = res.mRemainContinueCount;
        ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Ruby = res.mRemainRuby;
        ImmortalMonoBehaviourSingleton<GameMgr>.Inst.SpecialStageNextContinueNeedRuby = res.mNextContinueNeedRuby;
        return true;
    }
    #endregion

    #region UIStageEnd
    /// <summary>
    /// Sets up the end banner and returns how long to wait. Returns 0 when any of the four required
    /// widgets is missing. The title sprite is chosen by result and stage type, and for failures a
    /// content label with a stage-specific string is shown except in PVP and world boss. Only a
    /// non-success outside PVP opens the container and plays the fail effect, whose length is
    /// returned.
    /// </summary>
    private float showUIStageEnd(StageResultType result)
    {
        if (_sprStageEndTitle == null || _goStageEnd == null || _goEffSuccess == null || _goEffFail == null)
        {
            return 0;
        }

        if (_lblStageEndContent != null)
        {
            _lblStageEndContent.enabled = false;
        }

        // Turned on here so that the TimeOut branch can turn it off again for stage types without
        // a timeout title.
        NGUITools.SetActive(_sprStageEndTitle.gameObject, true);
        switch (result)
        {
            case StageResultType.Success:
                {
                    ImmortalMonoBehaviourSingleton<AudioMgr>.Inst.BGMPlayBattleSuccess();

                    if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.IsStageOfPVP())
                    {
                        _sprStageEndTitle.spriteName = "text_win";
                    }
                    else
                    {
                        _sprStageEndTitle.spriteName = "text_complete";
                    }
                }
                break;
            case StageResultType.Fail:
                {
                    ImmortalMonoBehaviourSingleton<AudioMgr>.Inst.BGMPlayBattleFail();

                    switch (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.StageType)
                    {
                        case STAGE_TYPE.Normal:
                            _sprStageEndTitle.spriteName = "text_fail";
                            break;

                        case STAGE_TYPE.InfiniteTower:
                            _sprStageEndTitle.spriteName = "text_fail";
                            break;

                        case STAGE_TYPE.DailyDungeon:
                            _sprStageEndTitle.spriteName = "text_fail";
                            break;

                        case STAGE_TYPE.CorpsBattle:
                            _sprStageEndTitle.spriteName = "text_die";
                            break;

                        case STAGE_TYPE.CorpsBattleBoss:
                            _sprStageEndTitle.spriteName = "text_die";
                            break;

                        case STAGE_TYPE.PVP_PERSONAL:
                            _sprStageEndTitle.spriteName = "text_lose";
                            break;

                        case STAGE_TYPE.PVP_PLUNDER:
                            _sprStageEndTitle.spriteName = "text_lose";
                            break;

                        case STAGE_TYPE.WorldBoss:
                            _sprStageEndTitle.spriteName = "text_die";
                            break;

                        default:
                            _sprStageEndTitle.spriteName = "text_fail";
                            break;
                    }

                    // This if/else runs after the switch above and sets the title that is finally
                    // shown: lose for PVP, die for corps stages, fail otherwise.
                    if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.IsStageOfPVP())
                    {
                        _sprStageEndTitle.spriteName = "text_lose";
                    }
                    else if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.IsStageOfCorps())
                    {
                        _sprStageEndTitle.spriteName = "text_die";
                    }
                    else
                    {
                        _sprStageEndTitle.spriteName = "text_fail";
                    }

                    // The label was disabled at the start, so it shows only when this branch
                    // enables it.
                    if (_lblStageEndContent != null)
                    {
                        _lblStageEndContent.enabled = true;

                        switch (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.StageType)
                        {
                            case STAGE_TYPE.Normal:
                                _lblStageEndContent.ChangeStringID(105017);
                                break;

                            case STAGE_TYPE.InfiniteTower:
                                _lblStageEndContent.ChangeStringID(130009);
                                break;

                            case STAGE_TYPE.DailyDungeon:
                                _lblStageEndContent.ChangeStringID(130113);
                                break;

                            case STAGE_TYPE.CorpsBattle:
                                _lblStageEndContent.ChangeStringID(105025);
                                break;

                            case STAGE_TYPE.CorpsBattleBoss:
                                _lblStageEndContent.ChangeStringID(105025);
                                break;

                            case STAGE_TYPE.PVP_PERSONAL:
                                _lblStageEndContent.enabled = false;
                                break;

                            case STAGE_TYPE.PVP_PLUNDER:
                                _lblStageEndContent.enabled = false;
                                break;

                            case STAGE_TYPE.WorldBoss:
                                _lblStageEndContent.enabled = false;
                                break;

                            default:
                                _lblStageEndContent.ChangeStringID(105017);
                                break;
                        }
                    }
                }
                break;

            case StageResultType.TimeOut:
                {
                    ImmortalMonoBehaviourSingleton<AudioMgr>.Inst.BGMPlayBattleFail();

                    // Normal, infinite tower, daily dungeon and unlisted stages hide the title on
                    // timeout; corps and world boss show the timeout title, PVP the lose title.
                    switch (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.StageType)
                    {
                        case STAGE_TYPE.Normal:
                            NGUITools.SetActive(_sprStageEndTitle.gameObject, false);
                            break;

                        case STAGE_TYPE.InfiniteTower:
                            NGUITools.SetActive(_sprStageEndTitle.gameObject, false);
                            break;

                        case STAGE_TYPE.DailyDungeon:
                            NGUITools.SetActive(_sprStageEndTitle.gameObject, false);
                            break;

                        case STAGE_TYPE.CorpsBattle:
                            _sprStageEndTitle.spriteName = "text_timeout";
                            break;

                        case STAGE_TYPE.CorpsBattleBoss:
                            _sprStageEndTitle.spriteName = "text_timeout";
                            break;

                        case STAGE_TYPE.PVP_PERSONAL:
                            _sprStageEndTitle.spriteName = "text_lose";
                            break;

                        case STAGE_TYPE.PVP_PLUNDER:
                            _sprStageEndTitle.spriteName = "text_lose";
                            break;

                        case STAGE_TYPE.WorldBoss:
                            _sprStageEndTitle.spriteName = "text_timeout";
                            break;

                        default:
                            NGUITools.SetActive(_sprStageEndTitle.gameObject, false);
                            break;
                    }
                }
                break;
        }

        // Resizes the sprite to match the chosen sprite name.
        _sprStageEndTitle.MakePixelPerfect();

        if (result != StageResultType.Success && ImmortalMonoBehaviourSingleton<GameMgr>.Inst.IsStageOfPVP() == false)
        {
            NGUITools.SetActive(_goStageEnd, true);
            // The fail effect's Play return value is the wait processStageEnd uses.
            return _goEffFail.Play();
        }

        return 0;
    }

    /// <summary>
    /// Does nothing when the container is not assigned.
    /// </summary>
    private void hideUIStageEnd()
    {
        if (_goStageEnd != null)
        {
            NGUITools.SetActive(_goStageEnd, false);
        }
    }
    #endregion

    #region Action To FieldMap
    /// <summary>
    /// Shows an OK box; whatever the answer, OnMsgBoxResultToFieldMap leaves the stage.
    /// </summary>
    void invokeToFieldMap()
    {
        ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox(112901, MODAL_TYPE.OK, new DelegateMsgBoxResult(OnMsgBoxResultToFieldMap));
    }

    public void OnMsgBoxResultToFieldMap(MSGBOX_RESULT result)
    {
        OnButtonToFieldMap();
    }

    /// <summary>
    /// 인게임에서 나갈수 있는 다른 화면으로의 이동 처리
    /// </summary>
    public void OnButtonToFieldMap()
    {
        try
        {
            switch (GameMgr.Inst.StageType)
            {
                case STAGE_TYPE.InfiniteTower:
                    {
                        LobbyInfo.NextLobbyPage = "UICity";
                        LobbyInfo.NextLobbyPopup = "UIPopupInfiniteTower";
                    }
                    break;

                case STAGE_TYPE.DailyDungeon:
                    {
                        LobbyInfo.NextLobbyPage = "UICity";
                        LobbyInfo.NextLobbyPopup = "UIPopupDailyDungeon";

                        // The lobby popup receives a single parameter, the integer 0.
                        object[] goArray = { (int)0 };
                        LobbyInfo.NextLobbyPopupParamList = goArray;
                    }
                    break;

                case STAGE_TYPE.CorpsBattle:
                case STAGE_TYPE.CorpsBattleBoss:
                    {
                        LobbyInfo.NextLobbyPopup = "UICorpsBattle";
                        LobbyInfo.NextLobbyPopupParamList = new object[] { UICorpsBattle.TabType.TAB_Playing };
                    }
                    break;

                case STAGE_TYPE.PVP_PERSONAL:
                    {
                        LobbyInfo.NextLobbyPage = "UICity";
                        LobbyInfo.NextLobbyPopup = "UIArenaSingle";
                    }
                    break;

                case STAGE_TYPE.PVP_PLUNDER:
                    {
                        LobbyInfo.NextLobbyPage = "UICity";
                        LobbyInfo.NextLobbyPopup = "UIPopupMine";
                    }
                    break;

                case STAGE_TYPE.WorldBoss:
                    {
                        LobbyInfo.NextLobbyPage = "UICity";
                        LobbyInfo.NextLobbyPopup = "UIPopupWorldBoss";
                    }
                    break;

                default:
                    {
                        LobbyInfo.NextLobbyPage = "UIFieldMapMenu";
                        LobbyInfo.NextLobbyPopup = string.Empty;
                    }
                    break;
            }

            int tutorialStringID = 0;
            // tutorialStringID stays 0 when neither spot check matches.
            if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.IsCurrSpotByStageNo(1, 0))
            {
                tutorialStringID = 10007;
            }
            else if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.IsCurrSpotByStageNo(1, 1))
            {
                tutorialStringID = 10002;
            }


            // 반복전투 중지
            if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.IsRepeatBattle)
            {
                ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.StopRepeatBattle();
                // Tells the player through a system message that repeat battle was stopped.
                ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SystemMessage(Singleton<DataMgr>.Inst.GetStringNameData(104031));
            }

            // The stage is destroyed before the lobby load starts.
            StageMgr.Inst.ForceDestroy();
            ImmortalMonoBehaviourSingleton<Loading>.Inst.LoadLobby(MYSPACE.Lobby, ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.MyCity, true, OPERATIONPOINT.Max, tutorialStringID);
        }
        catch (System.Exception ex)
        {
            CrashReportToolWrapper.LogHandledException(ex);
        }
    }

    /// <summary>
    /// 연합 전투
    /// </summary>
    public void OnButtonCorpsBattleEnd(bool isClear = false)
    {
        try
        {
            if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.StageType != STAGE_TYPE.CorpsBattle && ImmortalMonoBehaviourSingleton<GameMgr>.Inst.StageType != STAGE_TYPE.CorpsBattleBoss)
            {
                return;
            }

            StageMgr.Inst.ForceDestroy();

            // 보스 도전이면서 보스를 처치했다면 복귀후 보상을 준다. 보스도전이면서 보스를 처치하는 경우에만 아직 보스 보상에 대한 타입이 없는 상태이다. 
            _isShowCorpsBattleRewardInLobby = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.StageType == STAGE_TYPE.CorpsBattleBoss ? false : isClear;

            LobbyInfo.NextLobbyPopup = "UICorpsBattle";
            LobbyInfo.NextLobbyPopupParamList = new object[] { UICorpsBattle.TabType.TAB_Playing };
            ImmortalMonoBehaviourSingleton<Loading>.Inst.LoadLobby(MYSPACE.Lobby, ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.MyCity, true, OPERATIONPOINT.Max);
        }
        catch (System.Exception ex)
        {
            CrashReportToolWrapper.LogHandledException(ex);
        }
    }

    /// <summary>
    /// Leaves a world boss stage for the world boss popup on the city page; other stage types
    /// return at once.
    /// </summary>
    public void OnButtonWorldBossEnd()
    {
        try
        {
            if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.StageType != STAGE_TYPE.WorldBoss)
            {
                return;
            }

            StageMgr.Inst.ForceDestroy();

            LobbyInfo.NextLobbyPage = "UICity";
            LobbyInfo.NextLobbyPopup = "UIPopupWorldBoss";
            ImmortalMonoBehaviourSingleton<Loading>.Inst.LoadLobby(MYSPACE.Lobby, ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.MyCity, true, OPERATIONPOINT.Max);
        }
        catch (System.Exception ex)
        {
            CrashReportToolWrapper.LogHandledException(ex);
        }
    }
    #endregion

    /// <summary>
    /// Keeps the window when Init reported true and deactivates it otherwise; the object is not
    /// destroyed.
    /// </summary>
    private void checkResultStage(bool result, GameObject goResultWindow)
    {
        if (result == true)
        {
            return;
        }

        goResultWindow.SetActive(false);
    }
    
    /// <summary>
    /// UI 노멀 클리어화면
    /// </summary>
    private void createUIResultNormalStage()
    {
        try
        {
            UIResultNormalStage uiAsset = AssetBundleMgr.LoadAssetInStage<UIResultNormalStage>("assets/resources/ui/ingame/result/uiresultnormalstage", "UI/Ingame/Result/UIResultNormalStage");

            if (uiAsset == null)
            {
                Debug.LogError("##[Error][Resources.Load]Fail UI/Ingame/Result/uiresultnormalstage");
                return;
            }

            UIResultNormalStage ui = Object.Instantiate(uiAsset) as UIResultNormalStage;
            if (ui == null)
            {
                Debug.LogWarning("##[Warning] Fail (UIResultNormalStageClear)GameObject.Instantiate(uiAsset)");
                return;
            }

            ui.transform.parent = this.transform;
            ui.transform.localScale = Vector3.one;
            ui.gameObject.SetActive(true);

            _isResultPopup = ui.Init();

            checkResultStage(_isResultPopup, ui.gameObject);

            MonoBehaviourSingleton<InGameMain>.Inst.ShowFrontEnvProps(false);
        }
        catch (System.Exception ex)
        {
            CrashReportToolWrapper.LogHandledException(ex);
        }
    }

    /// <summary>
    /// UI 연합 클리어 화면
    /// </summary>
    private void createUIResultCorpsBattle()
    {
        try
        {
            UIResultCorpsBattle uiAsset = AssetBundleMgr.LoadAssetInStage<UIResultCorpsBattle>("assets/resources/ui/ingame/result/uiresultcorpsbattle", "UI/Ingame/Result/UIResultCorpsBattle");

            if (uiAsset == null)
            {
                Debug.LogError("##[Error][Resources.Load]Fail UI/Ingame/Result/UIResultCorpsBattle");
                return;
            }

            UIResultCorpsBattle ui = Object.Instantiate(uiAsset) as UIResultCorpsBattle;
            if (ui == null)
            {
                Debug.LogWarning("##[Warning] Fail (UIResultCorpsBattle)GameObject.Instantiate(uiAsset)");
                return;
            }

            ui.transform.parent = this.transform;
            ui.transform.localScale = Vector3.one;
            ui.gameObject.SetActive(true);

            // Passes the gold count from the corps info panel, which ShowUI created.
            _isResultPopup = ui.Init(_uiCorpsBattleInfo.GoldCount);

            checkResultStage(_isResultPopup, ui.gameObject);
        }
        catch (System.Exception ex)
        {
            CrashReportToolWrapper.LogHandledException(ex);
        }
    }

    /// <summary>
    /// UI 연합 클리어 화면(Boss)
    /// </summary>
    private void createUIResultCorpsBattleBoss()
    {
        try
        {
            UIResultCorpsBattleBoss uiAsset = AssetBundleMgr.LoadAssetInStage<UIResultCorpsBattleBoss>("assets/resources/ui/ingame/result/uiresultcorpsbattleboss", "UI/Ingame/Result/UIResultCorpsBattleBoss");

            if (uiAsset == null)
            {
                Debug.LogError("##[Error][Resources.Load]Fail UI/Ingame/Result/UIResultCorpsBattleBoss");
                return;
            }

            UIResultCorpsBattleBoss ui = Object.Instantiate(uiAsset) as UIResultCorpsBattleBoss;
            if (ui == null)
            {
                Debug.LogWarning("##[Warning] Fail (UIResultCorpsBattleBoss)GameObject.Instantiate(uiAsset)");
                return;
            }

            ui.transform.parent = this.transform;
            ui.transform.localScale = Vector3.one;
            ui.gameObject.SetActive(true);

            _isResultPopup = ui.Init();

            checkResultStage(_isResultPopup, ui.gameObject);
        }
        catch (System.Exception ex)
        {
            CrashReportToolWrapper.LogHandledException(ex);
        }
    }

    /// <summary>
    /// UI 월드보스 결과
    /// </summary>
    private void createUIResultWorldBoss()
    {
        try
        {
            UIResultWorldBoss uiAsset = AssetBundleMgr.LoadAssetInStage<UIResultWorldBoss>("assets/resources/ui/ingame/result/uiresultworldboss", "UI/Ingame/Result/UIResultWorldBoss");

            if (uiAsset == null)
            {
                Debug.LogError("##[Error][Resources.Load]Fail UI/Ingame/Result/UIResultWorldBoss");
                return;
            }

            UIResultWorldBoss ui = Object.Instantiate(uiAsset) as UIResultWorldBoss;
            if (ui == null)
            {
                Debug.LogWarning("##[Warning] Fail (UIResultCorpsBattleBoss)GameObject.Instantiate(uiAsset)");
                return;
            }

            ui.transform.parent = this.transform;
            ui.transform.localScale = Vector3.one;
            ui.gameObject.SetActive(true);

            _isResultPopup = ui.Init();

            checkResultStage(_isResultPopup, ui.gameObject);
        }
        catch (System.Exception ex)
        {
            CrashReportToolWrapper.LogHandledException(ex);
        }
    }

    /// <summary>
    /// UI 무한의 탑 클리어 화면
    /// </summary>
    private void createUIResultSpecialStage()
    {
        try
        {
            UIResultSpecialStage uiAsset = AssetBundleMgr.LoadAssetInStage<UIResultSpecialStage>("assets/resources/ui/ingame/result/uiresultspecialstage", "UI/Ingame/Result/UIResultSpecialStage");

            if (uiAsset == null)
            {
                Debug.LogError("##[Error][Resources.Load]Fail UI/Ingame/Result/UIResultSpecialStage");
                return;
            }

            UIResultSpecialStage ui = Object.Instantiate(uiAsset) as UIResultSpecialStage;
            if (ui == null)
            {
                Debug.LogWarning("##[Warning] Fail (UIResultSpecialStage)GameObject.Instantiate(uiAsset)");
                return;
            }

            ui.transform.parent = this.transform;
            ui.transform.localScale = Vector3.one;
            ui.gameObject.SetActive(true);

            // Passes the current stage type to the popup's Init.
            _isResultPopup = ui.Init(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.StageType);

            checkResultStage(_isResultPopup, ui.gameObject);
        }
        catch (System.Exception ex)
        {
            CrashReportToolWrapper.LogHandledException(ex);
        }
    }

    /// <summary>
    /// UI 주간 던전 클리어 화면
    /// </summary>
    private void createUIResultDailyDungeon()
    {
        try
        {
            UIResultDailyDungeon uiAsset = AssetBundleMgr.LoadAssetInStage<UIResultDailyDungeon>("assets/resources/ui/ingame/result/uiresultdailydungeon", "UI/Ingame/Result/UIResultDailyDungeon");

            if (uiAsset == null)
            {
                Debug.LogError("##[Error][Resources.Load]Fail UI/Ingame/Result/UIResultDailyDungeon");
                return;
            }

            UIResultDailyDungeon ui = Object.Instantiate(uiAsset) as UIResultDailyDungeon;
            if (ui == null)
            {
                Debug.LogWarning("##[Warning] Fail (UIResultDailyDungeon)GameObject.Instantiate(uiAsset)");
                return;
            }

            ui.transform.parent = this.transform;
            ui.transform.localScale = Vector3.one;
            ui.gameObject.SetActive(true);

            _isResultPopup = ui.Init();

            checkResultStage(_isResultPopup, ui.gameObject);
        }
        catch (System.Exception ex)
        {
            CrashReportToolWrapper.LogHandledException(ex);
        }
    }

    /// <summary>
    /// UI 약탈전 결과 성공과 실패 모두 여기서 호출된다.
    /// </summary>
    private void createUIResultMinePlunder(bool isSuccess)
    {
        try
        {
            UIResultMinePlunder uiAsset = AssetBundleMgr.LoadAssetInStage<UIResultMinePlunder>("assets/resources/ui/ingame/result/uiresultmineplunder", "UI/Ingame/Result/UIResultMinePlunder");

            if (uiAsset == null)
            {
                Debug.LogError("##[Error][Resources.Load]Fail UI/Ingame/Result/UIResultMinePlunder");
                return;
            }

            UIResultMinePlunder ui = Object.Instantiate(uiAsset) as UIResultMinePlunder;
            if (ui == null)
            {
                Debug.LogWarning("##[Warning] Fail (UIResultMinePlunder)GameObject.Instantiate(uiAsset)");
                return;
            }

            ui.transform.parent = this.transform;
            ui.transform.localScale = Vector3.one;
            ui.gameObject.SetActive(true);

            // Passes the match outcome to the popup's Init.
            _isResultPopup = ui.Init(isSuccess);

            checkResultStage(_isResultPopup, ui.gameObject);
        }
        catch (System.Exception ex)
        {
            CrashReportToolWrapper.LogHandledException(ex);
        }
    }

    /// <summary>
    /// UI 개인투기장
    /// </summary>
    private void createUIResultArena(bool isSuccess)
    {
        try
        {
            UIResultArena uiAsset = AssetBundleMgr.LoadAssetInStage<UIResultArena>("assets/resources/ui/ingame/result/uiresultarena", "UI/Ingame/Result/UIResultArena");

            if (uiAsset == null)
            {
                Debug.LogError("##[Error][Resources.Load]Fail UI/Ingame/Result/UIResultArena");
                return;
            }

            UIResultArena ui = Object.Instantiate(uiAsset) as UIResultArena;
            if (ui == null)
            {
                Debug.LogWarning("##[Warning] Fail (UIResultArena)GameObject.Instantiate(uiAsset)");
                return;
            }

            ui.transform.parent = this.transform;
            ui.transform.localScale = Vector3.one;
            ui.gameObject.SetActive(true);

            _isResultPopup = ui.Init(isSuccess);

            checkResultStage(_isResultPopup, ui.gameObject);
        }
        catch (System.Exception ex)
        {
            CrashReportToolWrapper.LogHandledException(ex);
        }
    }

    /// <summary>
    /// UI 길드던전
    /// </summary>
    private void createUIResultGuild(bool isSuccess)
    {
        try
        {
            UIResultArena uiAsset = AssetBundleMgr.LoadAssetInStage<UIResultArena>("assets/resources/ui/ingame/result/uiresultguild", "UI/Ingame/Result/UIResultGuild");

            if (uiAsset == null)
            {
                Debug.LogError("##[Error][Resources.Load]Fail UI/Ingame/Result/UIResultGuild");
                return;
            }

            UIResultArena ui = Object.Instantiate(uiAsset) as UIResultArena;
            if (ui == null)
            {
                Debug.LogWarning("##[Warning] Fail (UIResultArena)GameObject.Instantiate(uiAsset)");
                return;
            }

            ui.transform.parent = this.transform;
            ui.transform.localScale = Vector3.one;
            ui.gameObject.SetActive(true);

            _isResultPopup = ui.Init(isSuccess);

            checkResultStage(_isResultPopup, ui.gameObject);
        }
        catch (System.Exception ex)
        {
            CrashReportToolWrapper.LogHandledException(ex);
        }
    }

    /// <summary>
    /// Android Back키 이벤트를 처리한다.
    /// </summary>
    public void OnEvent_BackButton()
    {
        if (_isResultPopup)
        {
            OnButtonToFieldMap();
        }
        else
        {
            if (MonoBehaviourSingleton<InGameMain>.Inst.IsPaused)
            {
                OnStageResume();
            }
            else
            {
                OnButtonStagePause();
            }
        }
    }

    /// <summary>
    /// Dup. btnIndex를 이용하여 매칭되는 특수 스킬을 사용함.
    /// </summary>
    public void UseSpecialSkillByIndex(int selectIndex)
    {
        if (_skillButtons == null)
        {
            return;
        }

        if (selectIndex >= _skillButtons.Length)
        {
            Debug.LogWarning("##[Warning] IngameUI SpecialSkill Buttons - Over index : " + selectIndex);
            return;
        }

        if (_skillButtons[selectIndex].ActionButton == null)
        {
            Debug.LogWarning("##[Warning] IngameUI SpecialSkill Buttons - Is Null ActionButton : " + selectIndex);
            return;
        }

        _skillButtons[selectIndex].ActionButton.UseSpecialSkillByIndex(selectIndex);
    }
    
    /// <summary>
    /// UIFollowTarget 또는 UIFollowTargetManual 의 Parent를 DefaultIngameUI 하위로 설정하는 메서드
    /// </summary>
    /// <remarks>
    /// nguiTarget.gameObject.GetComponentInChildren&lt;UIFollowTarget&gt;();<br />
    /// nguiTarget.gameObject.GetComponentInChildren&lt;UIFollowTargetManual&gt;();<br />
    /// 의 결과 Component의 GameObject를 delegate로 전달하는 것을 권장합니다.<br />
	/// interface를 통해 전달하면 자원관리에 부하가 가실 수 있으나 프로그래머들이 알아볼수 없는 메서드가 생겨 가독성이 매우 떨어집니다.
    /// </remarks>
    /// <param name="trans">UIFollowTarget.transform 또는 UIFollowTargetManual.transform</param>
    /// <param name="scale">새로 설정할 scale 값</param>
    /// <param name="pos">새로 설정할 position 값</param>
    /// <param name="rot">새로 설정할 rotation 값</param>
    public void SetParentDefaultIngameUI(Transform trans, Vector3 scale, Vector3 pos, Quaternion rot)
    {
        // The parent is assigned first so the local values below are relative to the default HUD
        // root.
        trans.parent = _goDefaultIngameUI.transform;
        trans.localScale = scale;
        trans.localPosition = pos;
        trans.localRotation = rot;
    }

    /// <summary>
    /// Runs the base cleanup first, then drops this handler's references to widgets and runtime
    /// panels, clearing each skill button slot before the array itself.
    /// </summary>
    protected override void DestroyInSingleton()
    {
        base.DestroyInSingleton();

        _goChat = null;
        _lblChatMessage = null;
        _goDefaultIngameUI = null;
        _aniStartUI = null;
        _sprStageStart = null;
        _sprStageReady = null;
        _sprStageFight = null;
        _goStageEnd = null;
        _sprStageEndTitle = null;
        _lblStageEndContent = null;
        _goEffSuccess = null;
        _goEffFail = null;
        _btnOutGameByStageFail = null;
        _goFailureRuby = null;
        _lblFailureRubyCount = null;
        _uiStagePause = null;
        _goPauseSprite = null;
        _uiComboEffect = null;
        _uiNormal = null;
        _uiPVP = null;
        _uiCorpsBattleInfo = null;
        _uiBossHPBar = null;

        if (_skillButtons != null)
        {
            for (int i = 0; i < _skillButtons.Length; i++)
            {
                _skillButtons[i] = null;
            }
        }
        _skillButtons = null;
    }
}
