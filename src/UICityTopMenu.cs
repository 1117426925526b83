/*
 * Runs the lobby's top bar: the currency labels, a stamina or world boss ticket counter with a
 * recovery countdown, and the corps battle, wandering shop, world boss, post, chat and buff event
 * buttons. OnEnterScene fetches stamina and ticket status from NetModule, subscribes the label
 * handlers to UserInfo change events and paints every label once; OnDestroy removes those
 * handlers. The countdowns are one-second InvokeRepeating callbacks that compare a remaining time
 * from the server with an unscaledTime snapshot taken when it arrived, and they ask the server
 * again when it reaches zero. Click handlers are gated by _enableMenu and open popups through
 * LobbyMgr.
 */
using System;
using System.Collections;
using UnityEngine;

public class UICityTopMenu : BasePage {
    #region Const
    #endregion // Const
    #region Variables
    [SerializeField]
    private GameObject _goBuffEvent = null;

    /// <summary>
    /// Gates the shop, corps battle, world boss, post and chat click handlers; OnEnterScene sets it
    /// back to true as its last step.
    /// </summary>
    private bool _enableMenu = true;

    [SerializeField]
    private UILabel _lblCash;

    [SerializeField]
    private UILabel _lblGold;

    [SerializeField]
    private UILabel _lblEtcCurrency;

    [SerializeField]
    private UISprite _sprEtcCurrency;

    [SerializeField]
    private GameObject _goStamina;
    [SerializeField]
    private UILabel _lblStamina;
    [SerializeField]
    private UILabel _lblStaminaRemainTime;
    /// <summary>
    /// Read from the formula table in OnEnterScene and used only as the number after the slash in
    /// the corps battle ticket label.
    /// </summary>
    private int _CORPSBATTLETICKET_AUTORECOVERY_MAX;
    /// <summary>
    /// Seconds until the next stamina recovery as of the last server reply; paired with
    /// _saveStaminaRealTime, the Time.unscaledTime of that reply, and both are handed to
    /// Util.GetRemainTimeByRealTime.
    /// </summary>
    private float _reaminTimeForStamina = 0;
    private float _saveStaminaRealTime = 0;

    [SerializeField]
    private GameObject _goWorldBossTicket;
    [SerializeField]
    private UILabel _lblWorldBossTicket;
    [SerializeField]
    private UILabel _lblWorldBossTicketRemainTime;
    /// <summary>
    /// Same pair as the stamina fields, for world boss tickets; requestNetModuleWorldBossTicket
    /// stores the server value here without the 0.001 scaling that the stamina value gets.
    /// </summary>
    private float _reaminTimeForWorldBossTicket = 0;
    private float _saveWorldBossTicketRealTime = 0;

    [SerializeField]
    private NSUIBadgeButton _btnCorpsBattle;

    /// <summary>
    /// Selects which currency the shared _lblEtcCurrency label shows; onFriendPoint, onTopaz and
    /// onTicketCropsBattle only write the label when it matches their currency.
    /// </summary>
    CURRENCY _curEtcCurrency = CURRENCY.FRIENDSHIPPOINT;

    [SerializeField]
    private UIButton _btnWanderShop;
    [SerializeField]
    private UILabel _lblWanderShopRemainTime;
    /// <summary>
    /// Remaining wandering shop time and the unscaledTime it was saved at, set by
    /// onRefreshWanderShopInfo and read by invokeUpdate and showCorpsBattleMenu.
    /// </summary>
    float _saveRemainTime;
    float _saveRealTime;

    [SerializeField]
    private NSUIBadgeButton _btnPost;
    [SerializeField]
    private NSUIBadgeButton _btnChat;

    [SerializeField]
    private UIButton _btnWorldBoss;
    #endregion // Variables

    #region Functions
    #region Action
    private void enableMenu() {
        _enableMenu = true;
    }

    private void disableMenu() {
        _enableMenu = false;
    }
    #endregion // Action

    #region MonoBehaviour Functions
    /// <summary>
    /// Unity stops coroutines and invokes with the object, but the UserInfo events would keep
    /// references to this page, so every handler added in OnEnterScene is removed here. The null
    /// checks let teardown pass when the manager or its UserInfo is already gone.
    /// </summary>
    void OnDestroy() {
        StopAllCoroutines();

        if( ImmortalMonoBehaviourSingleton<GameMgr>.Inst != null && ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo != null ) {
            ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.OnRuby -= onRuby;
            ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.OnGold -= onGold;
            ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.OnFriendPoint -= onFriendPoint;
            ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.OnStamina -= onStamina;
            ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.OnTopaz -= onTopaz;
            ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.OnCorpsBattleTicket -= onTicketCropsBattle;
            ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.OnWorldBossTicket -= onWorldBossTicket;
        }
    }
    #endregion // MonoBehaviour Functions

    #region override
    /// <summary>
    /// The order matters: the stamina and ticket replies set the time snapshots that onStamina and
    /// onWorldBossTicket format, and showWorldBossTicket(false) starts the stamina countdown before
    /// the labels are first painted. Every call adds the seven handlers again, and OnDestroy
    /// removes each one once.
    /// </summary>
    protected override void OnEnterScene() {
        UnityEngine.Debug.Log("##[info] UICityTopMenu - OnEnterScene");

        // 모든 로비 메뉴 비활성화 후 서버와 패킷 주고 받은 후에 활성화 시킴
        _btnCorpsBattle.gameObject.SetActive(false);

        // Loaded before any ticket label is built, because onTicketCropsBattle prints this value.
        _CORPSBATTLETICKET_AUTORECOVERY_MAX = (int)Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.CORPSBATTLETICKET_AUTORECOVERY_MAX);

        // 스테미나
        requestNetModuleStamina();

        requestNetModuleWorldBossTicket();

        // 체력 표시 기본으로
        showWorldBossTicket(false);
        // After subscribing, each handler below is also called once, because the events only fire
        // on later changes.
        ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.OnRuby += onRuby;
        ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.OnGold += onGold;
        ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.OnFriendPoint += onFriendPoint;
        ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.OnStamina += onStamina;
        ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.OnTopaz += onTopaz;
        ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.OnCorpsBattleTicket += onTicketCropsBattle;
        ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.OnWorldBossTicket += onWorldBossTicket;

        // 다이아몬드
        onRuby();
        // 골드
        onGold();
        // 스태미너
        onStamina();
        // 기타 재화
        showEtcCurrency(CURRENCY.FRIENDSHIPPOINT);
        // After showEtcCurrency picked friendship points, onTopaz and onTicketCropsBattle leave
        // the label alone because their currency check fails.
        onFriendPoint();
        onTopaz();
        onTicketCropsBattle();

        onWorldBossTicket();

        // UI 갱신 하기
        onRefreshUI();

        // Tells LobbyMgr this page finished initialising; the menu is only enabled after that.
        MonoBehaviourSingleton<LobbyMgr>.Inst.OnFinishedInitScenes();
        UnityEngine.Debug.Log("##[info] UICityTopMenu - OnEnterScene - finished !!!");

        _enableMenu = true;
    }
    #endregion // override

    #region Action
    #region BuffEvent
    /// <summary>
    /// Shows the buff icon only in the lobby with at least one buff. The countdown is stopped
    /// before it is started again so a repeated call cannot run two loops that would take two
    /// seconds off per second. Both calls pass the name as a string, which Unity needs:
    /// StopCoroutine with a string only stops coroutines started by that string.
    /// </summary>
    private void refreshBuffEvent() {
        if( _goBuffEvent != null ) {
            bool isState = LobbyInfo.General_CityInfo.mListBuff.Count > 0 && ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.MySpace == MYSPACE.Lobby;
            _goBuffEvent.SetActive( isState );
            if( isState ) {
                StopCoroutine( "checkEventBuffRemainTime" );
                StartCoroutine( "checkEventBuffRemainTime" );
            }
        }
    }

    /// <summary>
    /// Ticks the shared buff list once a second and removes entries whose time runs out; the loop
    /// ends once the list is empty. Example with remaining times [1, 3]: after the first second the
    /// first entry hits 0 and is removed, and the list becomes [2].
    /// </summary>
    private IEnumerator checkEventBuffRemainTime() {
        while( LobbyInfo.General_CityInfo.mListBuff.Count > 0 ) {
            yield return new WaitForSeconds( 1f );

            for( int i = 0; i < LobbyInfo.General_CityInfo.mListBuff.Count; ++i ) {
                --LobbyInfo.General_CityInfo.mListBuff[i].mRemainTime;

                if( LobbyInfo.General_CityInfo.mListBuff[i].mRemainTime <= 0 ) {
                    // Removing shifts the later entries down by one, so the index is moved back to
                    // visit the entry that now sits at i.
                    LobbyInfo.General_CityInfo.mListBuff.RemoveAt( i );
                    --i;
                }
            }
        }

        // Reached only after the list is empty, so the icon is hidden when the last buff expires.
        if( LobbyInfo.General_CityInfo.mListBuff.Count <= 0 && _goBuffEvent != null ) {
            _goBuffEvent.SetActive( false );
        }
    }

    public void OnClickBuffEvent() {
        ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowUITooltipBuff();
    }
    #endregion // BuffEvent

    // cash
    private void onRuby() {
        try {
            // Values at 90% of the cap or more are wrapped in the "goods sufficient" colour. If
            // RUBY_MAX were 1,000, a balance of 900 would be coloured and 899 would not. "#,0"
            // groups thousands in the current culture, so 12345 prints as "12,345".
            if( ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Ruby >= GlobalConst.RUBY_MAX * 0.9f ) {
                _lblCash.text = Text.Str( ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetTextColorGoodsSufficient(),
                                               ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Ruby.ToString( "#,0" ) );

            } else {
                _lblCash.text = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Ruby.ToString( "#,0" );
            }
        } catch( Exception e ) {
            // Exceptions from formatting or missing objects are reported and swallowed, so an
            // event handler failing here does not break whatever raised the event; the label then
            // keeps its previous text.
            CrashReportToolWrapper.LogHandledException(e);
        }
    }

    // gold
    private void onGold() {
        try {
            if( ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Gold >= GlobalConst.GOLD_MAX * 0.9f ) {
                _lblGold.text = Text.Str( ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetTextColorGoodsSufficient(),
                                               ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Gold.ToString( "#,0" ) );

            } else {
                _lblGold.text = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Gold.ToString( "#,0" );
            }
        } catch (Exception e) {
            CrashReportToolWrapper.LogHandledException(e);
        }
    }

    // 친선도
    private void onFriendPoint() {
        try {
            // Friendship point events also fire while another currency is on the shared label, so
            // the check keeps them from overwriting it.
            if( _curEtcCurrency == CURRENCY.FRIENDSHIPPOINT ) {
                if( ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.FriendPoint >= GlobalConst.FRIENDSHIPPOINT_MAX * 0.9f ) {
                    _lblEtcCurrency.text = Text.Str( ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetTextColorGoodsSufficient(),
                                                     ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.FriendPoint.ToString( "#,0" ) );

                } else {
                    _lblEtcCurrency.text = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.FriendPoint.ToString( "#,0" );
                }
            }
        } catch (Exception e) {
            CrashReportToolWrapper.LogHandledException(e);
        }
    }

    // 신비한별
    private void onTopaz() {
        try {
            if( _curEtcCurrency == CURRENCY.TOPAZ ) {
                if( ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Topaz >= GlobalConst.TOPAZ_MAX * 0.9f ) {
                    _lblEtcCurrency.text = Text.Str( ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetTextColorGoodsSufficient(),
                                                     ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Topaz.ToString( "#,0" ) );

                } else {
                    _lblEtcCurrency.text = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Topaz.ToString( "#,0" );
                }
            }
        } catch (Exception e) {
            CrashReportToolWrapper.LogHandledException(e);
        }
    }

    // 군단 티켓
    private void onTicketCropsBattle() {
        try {
            if( _curEtcCurrency == CURRENCY.CORPSBATTLETICKET ) {
                // Three tiers: at or above TICKET_CORPSBATTLE_MAX uses the max-stamina colour,
                // from 90% of it the sufficient colour, and below that no colour. "[-]" is the
                // NGUI tag that ends a colour run, followed by "/" and
                // _CORPSBATTLETICKET_AUTORECOVERY_MAX.
                if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.TicketCropsBattle >= GlobalConst.TICKET_CORPSBATTLE_MAX) {
                    _lblEtcCurrency.text = Text.Str(ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetTextColorMaxStamina(),
                                                    ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.TicketCropsBattle.ToString("#,0"), "[-]/", _CORPSBATTLETICKET_AUTORECOVERY_MAX);
                } else if ( ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.TicketCropsBattle >= GlobalConst.TICKET_CORPSBATTLE_MAX * 0.9f ) {
                    _lblEtcCurrency.text = Text.Str( ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetTextColorGoodsSufficient(),
                                                     ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.TicketCropsBattle.ToString( "#,0" ), "[-]/", _CORPSBATTLETICKET_AUTORECOVERY_MAX );
                } else {
                    _lblEtcCurrency.text = Text.Str(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.TicketCropsBattle.ToString("#,0"), "[-]/", _CORPSBATTLETICKET_AUTORECOVERY_MAX);
                }
            }
        } catch (Exception e) {
            CrashReportToolWrapper.LogHandledException(e);
        }
    }

    /// <summary>
    /// Switches the shared label and its icon to another currency and repaints right away, so the
    /// label never shows the old value under the new icon. A currency not in the switch changes
    /// only the icon and the selection, and the label text stays as it was.
    /// </summary>
    private void showEtcCurrency(CURRENCY currency) {
        _curEtcCurrency = currency;
        ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetIconByCurrency( currency, ref _sprEtcCurrency );
        switch( currency ) {
        case CURRENCY.FRIENDSHIPPOINT:
            onFriendPoint();
            break;
        case CURRENCY.TOPAZ:
            onTopaz();
            break;
        case CURRENCY.CORPSBATTLETICKET:
            onTicketCropsBattle();
            break;
        }
    }

    // 스태미너
    private void onStamina() {
        try {
            // When stamina is full the count uses the max colour and the countdown text is
            // cleared; otherwise the countdown is filled in straight away instead of waiting up to
            // a second for invokeTimeCountDown.
            if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Stamina >= ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActionPoint_AutoRecovery_Max) {
                _lblStamina.text = Text.Str(ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetTextColorMaxStamina(),
                                                ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Stamina.ToString("#,0"), "[-]/", ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActionPoint_AutoRecovery_Max);
                _lblStaminaRemainTime.text = string.Empty;
            } else {
                _lblStamina.text = Text.Str(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Stamina.ToString("#,0"), "/", ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActionPoint_AutoRecovery_Max);
                _lblStaminaRemainTime.text = getRemainTime(Util.GetRemainTimeByRealTime(_reaminTimeForStamina, _saveStaminaRealTime));
            }
        } catch (Exception e) {
            CrashReportToolWrapper.LogHandledException(e);
        }
    }

    /// <summary>
    /// Switches between the stamina and ticket panels and starts the matching countdown at once,
    /// then once a second. Any running copy of that countdown is cancelled first, because
    /// InvokeRepeating would otherwise add a second one.
    /// </summary>
    private void showWorldBossTicket(bool show) {
        _goStamina.SetActive(show == false);
        _goWorldBossTicket.SetActive(show);

        if (show) {
            if (IsInvoking("invokeTimeCountDownForWorldBossTicket")) {
                CancelInvoke("invokeTimeCountDownForWorldBossTicket");
            }
            InvokeRepeating("invokeTimeCountDownForWorldBossTicket", 0f, 1f);
        } else {
            if (IsInvoking("invokeTimeCountDown")) {
                CancelInvoke("invokeTimeCountDown");
            }
            InvokeRepeating("invokeTimeCountDown", 0f, 1f);
        }
    }

    // 월드보스 티켓
    private void onWorldBossTicket() {
        try {
            // The cap comes from the formula table on each call, so the label and
            // invokeTimeCountDownForWorldBossTicket use the same value.
            int ticketMax = (int)Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.WB_TICKET_MAX);
            if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.WorldBossTicket >= ticketMax) {
                _lblWorldBossTicket.text = Text.Str(ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetTextColorMaxStamina(),
                                                ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.WorldBossTicket.ToString("#,0"), "[-]/", ticketMax);
                _lblWorldBossTicketRemainTime.text = string.Empty;
            } else {
                _lblWorldBossTicket.text = Text.Str(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.WorldBossTicket.ToString("#,0"), "/", ticketMax);
                _lblWorldBossTicketRemainTime.text = getRemainTime(Util.GetRemainTimeByRealTime(_reaminTimeForWorldBossTicket, _saveWorldBossTicketRealTime));
            }
        } catch (Exception e) {
            CrashReportToolWrapper.LogHandledException(e);
        }
    }
    #endregion // Action

    #region Util Functions
    /// <summary>
    /// Stops both countdowns while the page is hidden; they do not restart on their own when it is
    /// shown again.
    /// </summary>
    private void OnDisable() {
        if( IsInvoking( "invokeTimeCountDown" ) ) {
            CancelInvoke( "invokeTimeCountDown" );
        }

        if (IsInvoking("invokeTimeCountDownForWorldBossTicket")) {
            CancelInvoke("invokeTimeCountDownForWorldBossTicket");
        }
    }

    /// <summary>
    /// Runs once a second. It does nothing at full stamina, so no request goes out while nothing is
    /// recovering. When the time reaches zero it asks the server again, which resets the snapshot;
    /// if that fails, requestNetModuleStamina cancels this callback so a lost connection does not
    /// send a request every second.
    /// </summary>
    void invokeTimeCountDown() {
        if( ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Stamina >= ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActionPoint_AutoRecovery_Max)
            return;
        float remainTime = Util.GetRemainTimeByRealTime(_reaminTimeForStamina, _saveStaminaRealTime);
        _lblStaminaRemainTime.text = getRemainTime(remainTime);

        if (remainTime <= 0) {
            requestNetModuleStamina();
        }
    }

    /// <summary>
    /// Formats seconds as minutes and two-digit seconds: 125.7 gives 2 and 5, so "2:05". Zero
    /// prints "0:00", while any negative value gives an empty string.
    /// </summary>
    string getRemainTime(float remainTime) {
        if (remainTime < 0) {
            return string.Empty;
        }
        return Text.Str((int)(remainTime / 60f), ":", ((int)(remainTime % 60f)).ToString("00"));
    }

    /// <summary>
    /// Synchronous server call. A null reply shows the disconnected box and a non-zero result shows
    /// the server error box, and both stop the stamina countdown. On success the remaining time is
    /// scaled by 0.001, so 90000 becomes 90 seconds, and it is stored with the current unscaled
    /// time, which keeps counting while Time.timeScale is changed.
    /// </summary>
    bool requestNetModuleStamina() {
        // 스태미너
        masquerade_netmodule.Res_Stage_GetStamina recvStamina = NetModule.Stage_GetStamina();
        if (recvStamina == null) {
            if (IsInvoking("invokeTimeCountDown")) {
                CancelInvoke("invokeTimeCountDown");
            }
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowDisconnectedMsgbox();
            return false;
        }

        if (0 != recvStamina.mResult) {
            if (IsInvoking("invokeTimeCountDown")) {
                CancelInvoke("invokeTimeCountDown");
            }
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(recvStamina.mResult);
            return false;
        }

        _reaminTimeForStamina = recvStamina.mRemainTime * 0.001f;
        _saveStaminaRealTime = Time.unscaledTime;
        ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Stamina = recvStamina.mStamnia;
        return true;
    }

    /// <summary>
    /// Same cycle as invokeTimeCountDown for world boss tickets, compared with WB_TICKET_MAX, and
    /// it asks the server again when the time runs out.
    /// </summary>
    void invokeTimeCountDownForWorldBossTicket() {
        if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.WorldBossTicket >= Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.WB_TICKET_MAX))
            return;
        float remainTime = Util.GetRemainTimeByRealTime(_reaminTimeForWorldBossTicket, _saveWorldBossTicketRealTime);
        _lblWorldBossTicketRemainTime.text = getRemainTime(remainTime);

        if (remainTime <= 0) {
            requestNetModuleWorldBossTicket();
        }
    }

    /// <summary>
    /// Sets only the remaining time; the saved real time is left as it is, so the new value is
    /// measured from the last server reply.
    /// </summary>
    void setRemainTimeForWorldBossTicket(int time) {
        _reaminTimeForWorldBossTicket = time;
    }

    /// <summary>
    /// Same error handling as requestNetModuleStamina, with the ticket countdown cancelled on
    /// failure. mRemainAddTicketTime is stored as it comes, with no scaling.
    /// </summary>
    bool requestNetModuleWorldBossTicket() {
        // 월드 보스 티켓
        masquerade_netmodule.Res_Worldboss_GetMyTicketInfo worldBossTicketInfo = NetModule.Worldboss_GetMyTicketInfo();
        if (worldBossTicketInfo == null) {
            if (IsInvoking("invokeTimeCountDownForWorldBossTicket")) {
                CancelInvoke("invokeTimeCountDownForWorldBossTicket");
            }
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowDisconnectedMsgbox();
            return false;
        }

        if (0 != worldBossTicketInfo.mResult) {
            if (IsInvoking("invokeTimeCountDownForWorldBossTicket")) {
                CancelInvoke("invokeTimeCountDownForWorldBossTicket");
            }
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(worldBossTicketInfo.mResult);
            return false;
        }

        _reaminTimeForWorldBossTicket = worldBossTicketInfo.mRemainAddTicketTime;
        _saveWorldBossTicketRealTime = Time.unscaledTime;
        ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.WorldBossTicket = worldBossTicketInfo.mRemainTicket;
        return true;
    }

    /// <summary>
    /// Refreshes the parts of the bar that depend on lobby state; called at the end of
    /// OnEnterScene.
    /// </summary>
    private void onRefreshUI() {
        // 군단전
        onRefreshCorpsBattle();
        // 떠돌이 상점 레벨
        onRefreshWanderShopInfo();
        // 우편함
        checkPostBadge();
        checkWorldBossButton();
    }

    #region 군단전
    /// <summary>
    /// Without an active character the button stays hidden and no request is made. The list is
    /// requested only when no popup is open and the city info marks a corps battle. The button
    /// shows only in the lobby when UIBadgeMgr accepts the returned list; every other path,
    /// including a failed or empty reply, falls through to hiding it.
    /// </summary>
    private void onRefreshCorpsBattle() {
        try {
            if( ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterID == 0 ) {
                _btnCorpsBattle.gameObject.SetActive( false );
                return;
            }

            if( !MonoBehaviourSingleton<LobbyMgr>.Inst.IsExistOpenPopup() &&
                LobbyInfo.General_CityInfo.mCorpsBattleExist == 1 ) {

                // 군단전 정보 요청
                masquerade_netmodule.Res_CorpsBattle_GetList recvCorpsBattle = NetModule.CorpsBattle_GetList();
                if( recvCorpsBattle != null && recvCorpsBattle.mResult == 0 && recvCorpsBattle.mListCorpBattleInfo.Count > 0 ) {

                    // Cached so showCorpsBattleMenu can repeat the badge check later without
                    // another request.
                    LobbyInfo.ListCorpsBattle = recvCorpsBattle.mListCorpBattleInfo;

                    if( ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.MySpace == MYSPACE.Lobby && Singleton<UIBadgeMgr>.Inst.CheckCorpsBattle( recvCorpsBattle.mListCorpBattleInfo ) ) {
                        // 로비에서 뱃지 버튼 확인
                        _btnCorpsBattle.gameObject.SetActive( true );
                        return;
                    }
                }
            }

            _btnCorpsBattle.gameObject.SetActive( false );
        } catch (Exception e) {
            CrashReportToolWrapper.LogHandledException(e);
        }
    }
    /// <summary>
    /// Recomputes button visibility from cached state only, with no server calls; each button needs
    /// the lobby and no open popup. The wandering shop also needs time left on its saved snapshot.
    /// </summary>
    private void showCorpsBattleMenu( bool show ) {
        _btnCorpsBattle.gameObject.SetActive( ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.MySpace == MYSPACE.Lobby
                                              && !MonoBehaviourSingleton<LobbyMgr>.Inst.IsExistOpenPopup()
                                              && Singleton<UIBadgeMgr>.Inst.CheckCorpsBattle( LobbyInfo.ListCorpsBattle ) );

        _btnWanderShop.gameObject.SetActive( ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.MySpace == MYSPACE.Lobby
                                              && !MonoBehaviourSingleton<LobbyMgr>.Inst.IsExistOpenPopup()
                                              && LobbyInfo.General_CityInfo.mExistWanderShop > 0
                                              && Util.GetRemainTimeByRealTime( _saveRemainTime, _saveRealTime ) > 0f );

        bool isWorldBoss = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.MySpace == MYSPACE.Lobby
                              && !MonoBehaviourSingleton<LobbyMgr>.Inst.IsExistOpenPopup()
                              && ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.Info.mLevel >= (int)Singleton<DataMgr>.Inst.GetFormulaValue( FORMULA.WB_DISPLAYBADGE_LEVEL );

        // When the level check passes, checkWorldBossButton then sets visibility again from the
        // lobby check and the new-boss test, so the button ends up visible only if both hold.
        _btnWorldBoss.gameObject.SetActive( isWorldBoss );
        if( isWorldBoss ) {
            checkWorldBossButton();
        }

        if( _goBuffEvent != null ) {
            _goBuffEvent.SetActive( MonoBehaviourSingleton<LobbyMgr>.Inst.IsExistOpenPopup() == false && LobbyInfo.General_CityInfo.mListBuff.Count > 0 );
        }
    }

    /// <summary>
    /// The flag goes straight to IsNewWorldBossForBadge; OnClickWorldBoss passes true, while the
    /// refresh paths use false.
    /// </summary>
    private void checkWorldBossButton( bool saveWorldBossIDToLocal = false ) {
        _btnWorldBoss.gameObject.SetActive( ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.MySpace == MYSPACE.Lobby
                                            && ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.IsNewWorldBossForBadge( saveWorldBossIDToLocal ) );
    }
    #endregion // 군단전

    #region Shop
    public void OnClickShopGoldPlus() {
        if( _enableMenu == false )
            return;

        // If the shop is already open it is closed and reopened, so clicking a different plus
        // button switches it to that category.
        BasePopup shopPopup = MonoBehaviourSingleton<LobbyMgr>.Inst.GetUIPopupBy("UIPopupShop");
        if( shopPopup == null || shopPopup.IsClosed ) {
            MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupShop", SHOPCATEGORY.GOLD);
        } else {
            MonoBehaviourSingleton<LobbyMgr>.Inst.CloseUIPopup("UIPopupShop");
            MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupShop", SHOPCATEGORY.GOLD);
        }
    }

    public void OnClickShopRubyPlus() {
        if( _enableMenu == false )
            return;

        BasePopup shopPopup = MonoBehaviourSingleton<LobbyMgr>.Inst.GetUIPopupBy("UIPopupShop");
        if( shopPopup == null || shopPopup.IsClosed ) {
            MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupShop", SHOPCATEGORY.RUBY);
        } else {
            MonoBehaviourSingleton<LobbyMgr>.Inst.CloseUIPopup("UIPopupShop");
            MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupShop", SHOPCATEGORY.RUBY);
        }
    }

    public void OnClickShopStaminaPlus() {
        if( _enableMenu == false )
            return;

        BasePopup shopPopup = MonoBehaviourSingleton<LobbyMgr>.Inst.GetUIPopupBy("UIPopupShop");
        if( shopPopup == null || shopPopup.IsClosed ) {
            MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupShop", SHOPCATEGORY.FUNCTIONAL);
        } else {
            MonoBehaviourSingleton<LobbyMgr>.Inst.CloseUIPopup("UIPopupShop");
            MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupShop", SHOPCATEGORY.FUNCTIONAL);
        }
    }
    #endregion // Shop

    #region CorpsBattle
    public void OnClickCropsBattle() {
        if( _enableMenu == false )
            return;

        // Both paths hide the button, but the corps battle popup opens only when a character is
        // active.
        if( ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterID == 0 ) {
            _btnCorpsBattle.gameObject.SetActive( false );
            return;
        }

        _btnCorpsBattle.gameObject.SetActive( false );
        MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UICorpsBattle");
    }
    #endregion // CorpsBattle

    #region World Boss
    public void OnClickWorldBoss() {
        if( _enableMenu == false )
            return;

        // Called with true before the button is hidden and the popup opened.
        checkWorldBossButton( true );
        _btnWorldBoss.gameObject.SetActive( false );

        MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupWorldBoss");
    }
    #endregion // World Boss

    public void OnClickPost() {
        if( _enableMenu == false )
            return;

        BasePopup popup = MonoBehaviourSingleton<LobbyMgr>.Inst.GetUIPopupBy("UIPopupPost");
        // Ignores the click while the post popup is open, so a second copy is not opened.
        if( popup != null && popup.IsClosed == false )
            return;

        MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupPost");
    }

    /// <summary>
    /// Sets the post badge from the unread count held in the cached city info; no request is made.
    /// </summary>
    void checkPostBadge()   {
        UnityEngine.Debug.Log("##[info] UICityTopMenu - checkPostBadge !!!");
        onSetPostBadge(LobbyInfo.General_CityInfo.mNonReadPostCnt);
    }

    void onSetPostBadge(int count) {
        _btnPost.SetBadgeCount(count);
    }

    public void OnClickChatting() {
        if( _enableMenu == false )
            return;

        ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowChat();
    }

    /// <summary>
    /// A count of zero or less clears the new badge; larger counts are capped, so 150 shows as 99.
    /// </summary>
    public void ShowBadgeChat( int count ) {
        if( count <= 0 ) {
            _btnChat.ShowBadegeNew( false );
            return;
        }

        if( count > 99 )
            count = 99;

        _btnChat.SetBadgeCount( count );
    }

    // 떠돌이 상점
    private void onRefreshWanderShopInfo() {
        // Hides the button when the city info has no shop. On a null reply or a non-zero result it
        // shows a message box and returns, leaving the button and any running countdown as they
        // were. On success any running countdown is cancelled before a new one is started, so only
        // one runs.
        if( _btnWanderShop == null )
            return;

        // 상점 확인
        if (LobbyInfo.General_CityInfo.mExistWanderShop <= 0) {
            _btnWanderShop.gameObject.SetActive(false);
            return;
        }

        // 떠돌이 상점 시간 요청
        masquerade_netmodule.Res_WanderShop_ViewStatusInfo recvInfo = NetModule.WanderShop_ViewStatusInfo();
        if ( recvInfo == null ) {
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowDisconnectedMsgbox();
            return;
        }

        if ( recvInfo.mResult != 0 ) {
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox( recvInfo.mResult );
            return;
        }

        // 남은 시간 갱신
        if( IsInvoking( "invokeUpdate" ) ) {
            CancelInvoke("invokeUpdate");
        }

        // A zero or negative remaining time starts no countdown, and the button is hidden below.
        if (recvInfo.mRemainTime > 0) {
            _saveRemainTime = (float)recvInfo.mRemainTime;
            _saveRealTime = Time.unscaledTime;

            InvokeRepeating("invokeUpdate", 0f, 1f);
        }

        // The button also needs the player to be in the lobby, even though the countdown runs
        // anywhere.
        _btnWanderShop.gameObject.SetActive(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.MySpace == MYSPACE.Lobby && recvInfo.mRemainTime > 0);
    }

    /// <summary>
    /// Once a second; when the snapshot reaches zero it hides the button and stops itself,
    /// otherwise it updates the label.
    /// </summary>
    void invokeUpdate() {
        float remainTime = Util.GetRemainTimeByRealTime( _saveRemainTime, _saveRealTime );

        if (remainTime <= 0) {
            _btnWanderShop.gameObject.SetActive(false);

            if (IsInvoking("invokeUpdate")) {
                CancelInvoke("invokeUpdate");
            }
            return;
        }

        _lblWanderShopRemainTime.text = ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetStringRemainTime(remainTime);
    }

    /// <summary>
    /// Hides the button before the merchant popup opens; onRefreshWanderShopInfo or
    /// showCorpsBattleMenu can show it again.
    /// </summary>
    public void OnClick_OpenWanderShop() {
        _btnWanderShop.gameObject.SetActive(false);

        MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupWanderMerchant");
    }
    #endregion // Util Functions
    #endregion // Functions
}
