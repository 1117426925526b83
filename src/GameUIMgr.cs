/*
 * Owns the shared overlay UI: message boxes, purchase and shortage prompts, system messages, the
 * loading screen, the repeat-battle panel, chat, tooltips and the tutorial overlay. Each panel is
 * loaded from an asset bundle on first use, parented under this object by setParentGameUIMgr and
 * cached in a field, most of them static. Show methods therefore follow a create-if-null-then-show
 * pattern. Update and OnApplicationPause route the back key and app pause or resume according to
 * GameMgr's current space. A coroutine polls chat and feeds the badges, and tutorial checks
 * compare tutorial data against the cleared list set by InitTutorial.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ClientCommon;
using masquerade_netmodule;
using UnityEngine;

public class GameUIMgr : ImmortalMonoBehaviourSingleton<GameUIMgr>
{
    /// <summary>
    /// Localized format strings for remaining-time text, one per largest unit shown. They stay null
    /// until setStringRemainTime fills them; GetStringRemainTime triggers that lazily and
    /// ChangeLocalize refreshes them after a language change.
    /// </summary>
    private string _strDDHHMMSS = null;
    private string _strHHMMSS = null;
    private string _strMMSS = null;
    private string _strSS = null;

    /// <summary>
    /// Seconds between chat polls. The 2-second default holds only until CheckStartRequestChat
    /// replaces it with the CHAT_REFRESH_TIME formula value.
    /// </summary>
    private float _chatRefreshTime = 2f;

    /// <summary>
    /// Tweeners keyed by their GameObject's instance ID. Registering the same object twice replaces
    /// its entry instead of adding a second one, and SyncTweener restarts every entry.
    /// </summary>
    private Dictionary<int, UITweener> _tweenerMap = new Dictionary<int, UITweener>();
    /// <summary>
    /// Loading screen instance. Unlike the other panels it is an instance field; the first
    /// ShowLoading, HideLoading or GetUILoading call creates it.
    /// </summary>
    private UILoading _uiLoading;
    /// <summary>
    /// Scratch values used only by setParentGameUIMgr to carry a prefab's local position and
    /// rotation across reparenting.
    /// </summary>
    private Vector3 _originPos = Vector3.zero;
    private Vector3 _originRot = Vector3.zero;

    // Chat
    private int _guildChatBadgeCount = 0;
    /// <summary>
    /// Unread counters for guild and whisper chat. addChatList adds one per incoming message, and
    /// they are zeroed by the Clear methods or when the matching chat tab is open; their sum drives
    /// the lobby or in-game chat badge.
    /// </summary>
    private int _whisperChatBadgeCount = 0;

    /// <summary>
    /// Handle of the running chat-poll coroutine. StopRepeatRequestChat uses it to stop exactly
    /// that loop, so a restart does not leave two loops polling.
    /// </summary>
    private IEnumerator _processRepeatRequestChat = null;

    /// <summary>
    /// Callback stored by SetDeleFirstTakeSkill and handed to every later level-up tooltip through
    /// ShowUITooltipLevelUp. It stays set until replaced.
    /// </summary>
    private DefaultDelegate _deleFirstTakeSkill = null;

    /// <summary>
    /// Cached UI camera, looked up lazily by GetUICamera.
    /// </summary>
    private UICamera _uiCamera = null;

    /// <summary>
    /// Indices of cleared tutorials, assigned by reference in InitTutorial. Every tutorial check
    /// compares tutorial data against this list by group. It is null before InitTutorial and after
    /// ClearUITutorial.
    /// </summary>
    [HideInInspector]
    public List<int> ListTutorialClear = null;
    /// <summary>
    /// Set by CheckClearForceTutorial when the group of the tutorial returned for next index -1 is
    /// cleared. While true, checkMoveFieldMapTutorial does nothing and isRemainTutorial looks at
    /// the type-3 tutorials.
    /// </summary>
    public bool IsClearForceTutorial = false;

    /// <summary>
    /// Runs its work once. The _initialized guard makes repeat calls only log, so the
    /// resolution-based NGUI scale is applied a single time.
    /// </summary>
    public override void InitInAwake()
    {
        UnityEngine.Debug.Log("##[info] GameUIMgr - InitInAwake");
        if (_initialized) {
            return;
        }

        transform.localScale = GlobalFunction.GetNGUIScaleByResolution();
        _initialized = true;
    }

    /// <summary>
    /// Handles the back key with a fixed priority order, and the first match consumes the press, so
    /// one press closes only the topmost handled layer. The order is: loading swallows the press,
    /// then tutorial, level-up, open-content, equip info, buff, buy item, material, message box and
    /// chat. Only when none of these is visible does the current space decide: a quit prompt on the
    /// title, the lobby exit popup, or the in-game back handler.
    /// </summary>
    void Update()
    {
        // No key handling happens before the GameMgr singleton exists, since every branch below
        // reads its user info.
        if (!GameMgr.IsExist) {
            return;
        }

        // Unity reports the Android back button as KeyCode.Escape, so this covers the hardware
        // back key.
        if (Input.GetKeyDown(KeyCode.Escape)) {
            // Pressing back during loading does nothing, so a scene change is not interrupted by
            // it.
            if (IsLoading) {
                return;
            }

            // The tutorial overlay decides what back means while it runs, and no other panel
            // receives the press.
            if (IsTutorialing()) {
                _uiTutorial.CheckBackButtonByTutorial();
                return;
            }

            if (_uiTooltipLevelUp != null) {
                if (_uiTooltipLevelUp.gameObject.activeSelf) {
                    _uiTooltipLevelUp.OnClick_Confirm();
                    return;
                }
            }

            if (_tooltipOpenContent != null) {
                if (_tooltipOpenContent.gameObject.activeSelf) {
                    _tooltipOpenContent.OnClick_Close();
                    return;
                }
            }

            if (_uiTooltipEquipSimpleInfo != null) {
                if (_uiTooltipEquipSimpleInfo.gameObject.activeSelf) {
                    _uiTooltipEquipSimpleInfo.OnClick_Confirm();
                    return;
                }
            }

            if (_tooltipBuff != null) {
                if (_tooltipBuff.gameObject.activeSelf) {
                    _tooltipBuff.OnClick_Exit();
                    return;
                }
            }

            if (_uiMsgBoxBuyItem != null) {
                if (_uiMsgBoxBuyItem.gameObject.activeSelf) {
                    _uiMsgBoxBuyItem.OnClick_No();
                    return;
                }
            }

            if (_uiMsgBoxMaterial != null) {
                if (_uiMsgBoxMaterial.gameObject.activeSelf) {
                    _uiMsgBoxMaterial.OnClick_No();
                    return;
                }
            }

            if (_uiMessageBox != null) {
                if (_uiMessageBox.gameObject.activeSelf) {
                    _uiMessageBox.OnButtonNo();
                    return;
                }
            }

            if (_uiChat != null) {
                if (_uiChat.gameObject.activeSelf) {
                    _uiChat.OnClick_Exit();
                    return;
                }
            }

            // Fallback by space. String 900001 is the default game-end prompt, whose YES quits the
            // application through ApplicationQuit.
            if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.MySpace == MYSPACE.Title) {
                ShowMessageBox_GameEnd(900001, MODAL_TYPE.YESNO);
            }
            else if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.IsLobby()) {
                MonoBehaviourSingleton<LobbyMgr>.Inst.OnClick_ExitByFirstPopup();
            }
            else if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.MySpace == MYSPACE.InGame) {
                MonoBehaviourSingleton<InGameUIHandler>.Inst.OnEvent_BackButton();
            }
        }
    }

    /// <summary>
    /// Refreshes text cached in the previous language: the chat language setting and the
    /// remaining-time format strings.
    /// </summary>
    public void ChangeLocalize()
    {
        _uiChat.SetMainChatLanguage();
        setStringRemainTime();
    }

    //--------------------------------------------------------------------------------------------------
    // Close All UI & Reset Instance
    //--------------------------------------------------------------------------------------------------
    public void CloseAllOpenedUI()
    {
        // Hides every cached overlay without destroying it, so each can be reused later. Panels
        // that were never created are skipped by the null checks.
        if (_uiMessageBox != null) {
            _uiMessageBox.gameObject.SetActive(false);
        }

        if (_uiMsgBoxGoods != null) {
            _uiMsgBoxGoods.gameObject.SetActive(false);
        }

        if (_uiMsgboxGoodsInSufficient != null) {
            _uiMsgboxGoodsInSufficient.gameObject.SetActive(false);
        }

        if (_uiMsgBoxBuyItem != null) {
            _uiMsgBoxBuyItem.gameObject.SetActive(false);
        }

        if (_uiMsgBoxMaterial != null) {
            _uiMsgBoxMaterial.gameObject.SetActive(false);
        }

        if (_uiMsgBoxRandomBoard != null) {
            _uiMsgBoxRandomBoard.gameObject.SetActive(false);
        }

        if (_uISystemMessage != null) {
            _uISystemMessage.gameObject.SetActive(false);
        }

        if (_uiRepeatBattle != null) {
            _uiRepeatBattle.gameObject.SetActive(false);
        }

        if (_uiChat != null) {
            _uiChat.gameObject.SetActive(false);
        }
        
        if (_tooltipOpenContent != null) {
            _tooltipOpenContent.gameObject.SetActive(false);
        }

        if (_uiTooltipLevelUp != null) {
            _uiTooltipLevelUp.gameObject.SetActive(false);
        }

        if (_uiTooltipEquipSimpleInfo != null) {
            _uiTooltipEquipSimpleInfo.gameObject.SetActive(false);
        }

        if (_uiTooltipItemSimpleInfo != null) {
            _uiTooltipItemSimpleInfo.gameObject.SetActive(false);
        }

        if (_tooltipAchievementNamePlate != null) {
            _tooltipAchievementNamePlate.gameObject.SetActive(false);
        }

        if (_tooltipBoss != null) {
            _tooltipBoss.gameObject.SetActive(false);
        }
        
        if (_tooltipArenaNewSeason != null) {
            _tooltipArenaNewSeason.gameObject.SetActive(false);
        }

        if (_tooltipWorldBossEnd != null) {
            _tooltipWorldBossEnd.gameObject.SetActive(false);
        }

        if (_tooltipBuff != null) {
            _tooltipBuff.gameObject.SetActive(false);
        }

        // After hiding, returns to the title space through the lobby loader with no theme.
        // onConfirmRestart uses this as the restart path after a disconnect or server error.
        ImmortalMonoBehaviourSingleton<Loading>.Inst.LoadLobby(MYSPACE.Title, THEME.NONE);
    }

    //--------------------------------------------------------------------------------------------------
    // Show Reveiw
    //--------------------------------------------------------------------------------------------------
    public void ShowReview()
    {
        // Asks with a YES/NO box (string 101016). Only a YES answer opens the platform review
        // prompt through HiveMgr.
        ShowMessageBox(101016, MODAL_TYPE.YESNO, onConfirmShowReview);
    }
    
    private void onConfirmShowReview(MSGBOX_RESULT result)
    {
        if (result == MSGBOX_RESULT.YES) {
            ImmortalMonoBehaviourSingleton<HiveMgr>.Inst.Promotion_Show_Review();
        }
    }

    //--------------------------------------------------------------------------------------------------
    // MsgBox
    //--------------------------------------------------------------------------------------------------
    private static UIMsgBox _uiMessageBox = null;

    /// <summary>
    /// Creates the shared message box on first use. When the asset fails to load, only an error is
    /// logged and _uiMessageBox stays null. Otherwise the clone is parented under this object
    /// inactive, to be shown later by UIMsgBox.Show.
    /// </summary>
    private void initializeUIMsgBox()
    {
        UIMsgBox tempInstance = AssetBundleMgr.LoadAssetUI<UIMsgBox>("UI/msgbox/UIMsgBox");
        if (tempInstance == null) {
            UnityEngine.Debug.LogError("##[Error][Resources.Load]Fail UI/UIMsgBox");
            return;
        }
        _uiMessageBox = UnityEngine.Object.Instantiate(tempInstance) as UIMsgBox;
        setParentGameUIMgr(_uiMessageBox.gameObject, "UIMsgBox", false);
    }

    /// <summary>
    /// Both overloads route the box result to ApplicationQuit. Only a YES or OK answer ends the
    /// app; other results just close the box.
    /// </summary>
    public void ShowMessageBox_GameEnd(int msgID = 900001, MODAL_TYPE type = MODAL_TYPE.YESNO)
    {
        ShowMessageBox(msgID, type, ApplicationQuit);
    }

    public void ShowMessageBox_GameEnd(string msg, MODAL_TYPE type = MODAL_TYPE.YESNO)
    {
        ShowMessageBox(msg, type, ApplicationQuit);
    }

    /// <summary>
    /// Public so it can be passed as a message-box callback. It quits on YES or OK and ignores
    /// other results.
    /// </summary>
    public void ApplicationQuit(MSGBOX_RESULT result)
    {
        if (result == MSGBOX_RESULT.YES || result == MSGBOX_RESULT.OK) {
            Application.Quit();
        }
    }

    /// <summary>
    /// Notice only: string 91001 in an OK box with no callback. Unlike ShowDisconnectedMsgbox, it
    /// does not stop the tutorial or repeat battle.
    /// </summary>
    public void ShowAlertDisconnectedMsgbox()
    {
        ShowMessageBox(91001);
    }

    /// <summary>
    /// Disconnect path. It first stops the tutorial and repeat battle, then shows string 99997. Its
    /// OK returns to the title through onConfirmRestart, and showBlackScreen is passed through to
    /// the box.
    /// </summary>
    public void ShowDisconnectedMsgbox(bool showBlackScreen = false)
    {
        destroyUI();
        ShowMessageBox(99997, MODAL_TYPE.OK, onConfirmRestart, showBlackScreen);
    }

    /// <summary>
    /// Same flow as the overload above, with caller-supplied text instead of string 99997.
    /// </summary>
    public void ShowDisconnectedMsgbox(string content, bool showBlackScreen = false)
    {
        destroyUI();
        ShowMessageBox(content, MODAL_TYPE.OK, onConfirmRestart, showBlackScreen);
    }

    /// <summary>
    /// Restart path. On YES or OK it hides all overlays and reloads the title through
    /// CloseAllOpenedUI.
    /// </summary>
    private void onConfirmRestart(MSGBOX_RESULT result)
    {
        if (result == MSGBOX_RESULT.YES || result == MSGBOX_RESULT.OK) {
            CloseAllOpenedUI();
        }
    }

    /// <summary>
    /// Stops the running tutorial, which only acts when one is active. It also tears down the
    /// repeat-battle panel and clears GameMgr.IsRepeatBattle.
    /// </summary>
    void destroyUI()
    {
        StopTutorial();
        StopRepeatBattle();
    }

    /// <summary>
    /// Shows the localized error text with its code appended on a new line; errId 500 gives the
    /// text, a newline, then "[500]". With restart false, the caller's callback receives the
    /// result. With restart true, the tutorial and repeat battle are stopped, the result goes to
    /// onConfirmRestart, and onCallback is not used.
    /// </summary>
    public void ShowServerErrorMessageBox(int errId, DelegateMsgBoxResult onCallback = null, bool restart = false, bool showBlackScreen = false)
    {
        if (!restart) {
            ShowMessageBox(Singleton<DataMgr>.Inst.GetStringNameData(errId) + "\n[" + errId + "]", MODAL_TYPE.OK, onCallback, showBlackScreen);
        }
        else {
            destroyUI();
            ShowMessageBox(Singleton<DataMgr>.Inst.GetStringNameData(errId) + "\n[" + errId + "]", MODAL_TYPE.OK, onConfirmRestart, showBlackScreen);
        }
    }

    /// <summary>
    /// Resolves the string ID through DataMgr and forwards to the text overload.
    /// </summary>
    public void ShowMessageBox(
                    int stringID
                    , MODAL_TYPE type = MODAL_TYPE.OK
                    , DelegateMsgBoxResult onDelegateMsgBoxResult = null
                    , bool showBlackScreen = false
        )
    {
        ShowMessageBox(Singleton<DataMgr>.Inst.GetStringNameData(stringID), type, onDelegateMsgBoxResult, showBlackScreen);
    }

    public void ShowMessageBox(
                    string contents
                    , MODAL_TYPE type = MODAL_TYPE.OK
                    , DelegateMsgBoxResult onDelegateMsgBoxResult = null
                    , bool showBlackScreen = false
        )
    {
        // Creates the box lazily on first call. A Unity object that has been destroyed also
        // compares equal to null, so a destroyed box is recreated here.
        if (_uiMessageBox == null) {
            initializeUIMsgBox();
        }

        // Turns mouse and touch input back on for the UI camera before showing the box.
        OnCameraUse();

        _uiMessageBox.Show(contents, type, onDelegateMsgBoxResult, showBlackScreen);
    }

    /// <summary>
    /// Forces the message box to exist so the depth of its UIPanel can be read, letting callers
    /// place other panels relative to it.
    /// </summary>
    public int GetMessageBoxDepth()
    {
        if (_uiMessageBox == null) {
            initializeUIMsgBox();
        }

        UIPanel refPanel = _uiMessageBox.GetComponent<UIPanel>();
        return refPanel.depth;
    }

    //--------------------------------------------------------------------------------------------------
    // MsgBox Quantity
    //--------------------------------------------------------------------------------------------------
    private static UIMsgBoxGoods _uiMsgBoxGoods = null;

    /// <summary>
    /// Shared by the ruby and gold quantity prompts. On a failed load it returns silently and
    /// leaves _uiMsgBoxGoods null.
    /// </summary>
    private void initMsgBoxGoods()
    {
        UIMsgBoxGoods tempInstance = AssetBundleMgr.LoadAssetUI<UIMsgBoxGoods>("UI/msgbox/UIMsgBoxGoods");
        if (tempInstance == null) {
            return;
        }
        _uiMsgBoxGoods = UnityEngine.Object.Instantiate(tempInstance) as UIMsgBoxGoods;
        setParentGameUIMgr(_uiMsgBoxGoods.gameObject, "UIMsgBoxGoods", false);
    }

    /// <summary>
    /// Ruby prompts show the current amount against the needed one. The int overload passes the
    /// message ID on to UIMsgBoxGoods rather than resolving it here.
    /// </summary>
    public void ShowMsgBoxRuby(int msgID, int curGoodsCnt, int needGoodsCnt, DelegateMsgBoxResult onMsgBoxResult = null)
    {
        if (_uiMsgBoxGoods == null) {
            initMsgBoxGoods();
        }

        _uiMsgBoxGoods.ShowRubyMsg(msgID, curGoodsCnt, needGoodsCnt, onMsgBoxResult);
    }

    public void ShowMsgBoxRuby(string msg, int curGoodsCnt, int needGoodsCnt, DelegateMsgBoxResult onMsgBoxResult = null)
    {
        if (_uiMsgBoxGoods == null) {
            initMsgBoxGoods();
        }

        _uiMsgBoxGoods.ShowRubyMsg(msg, curGoodsCnt, needGoodsCnt, onMsgBoxResult);
    }

    /// <summary>
    /// Resolves the message ID here and forwards to the string overload, unlike the ruby overloads.
    /// </summary>
    public void ShowMsgBoxGold(int msgID, int curGoodsCnt, int needGoodsCnt, DelegateMsgBoxResult onMsgBoxResult = null)
    {
        ShowMsgBoxGold(Singleton<DataMgr>.Inst.GetStringNameData(msgID), curGoodsCnt, needGoodsCnt, onMsgBoxResult);
    }

    public void ShowMsgBoxGold(string msg, int curGoodsCnt, int needGoodsCnt, DelegateMsgBoxResult onMsgBoxResult = null)
    {
        if (_uiMsgBoxGoods == null) {
            initMsgBoxGoods();
        }

        _uiMsgBoxGoods.ShowGoldMsg(msg, curGoodsCnt, needGoodsCnt, onMsgBoxResult);
    }

    //--------------------------------------------------------------------------------------------------
    // MsgBox Goods InSufficient
    //--------------------------------------------------------------------------------------------------
    private static UIMsgBoxGoodsInSufficient _uiMsgboxGoodsInSufficient = null;   // 재화 부족 시 사용

    /// <summary>
    /// Lazily creates the ruby-shortage box. Gold and stamina shortages use the generic message box
    /// instead.
    /// </summary>
    private void initMsgBoxGoodsInSufficient()
    {
        UIMsgBoxGoodsInSufficient tempInstance = AssetBundleMgr.LoadAssetUI<UIMsgBoxGoodsInSufficient>("UI/msgbox/UIMsgBoxGoodsInSufficient");
        if (tempInstance == null) {
            return;
        }
        _uiMsgboxGoodsInSufficient = UnityEngine.Object.Instantiate(tempInstance) as UIMsgBoxGoodsInSufficient;
        setParentGameUIMgr(_uiMsgboxGoodsInSufficient.gameObject, "UIMsgBoxGoodsInSufficient", false);
    }

    public void ShowMsgBoxRubyInSufficient()
    {
        if (_uiMsgboxGoodsInSufficient == null) {
            initMsgBoxGoodsInSufficient();
        }

        _uiMsgboxGoodsInSufficient.ShowRubyMsg();
    }

    /// <summary>
    /// Gold shortage uses the generic OK box (string 112013). Its callback may then open the shop
    /// package popup.
    /// </summary>
    public void ShowMsgBoxGoldInSufficient()
    {
        ShowMessageBox(Singleton<DataMgr>.Inst.GetStringNameData(112013), MODAL_TYPE.OK, onDelegateMsgBoxGoldInSufficientResult);
    }

    /// <summary>
    /// Runs for any close result. Outside the lobby nothing happens; in the lobby it opens
    /// UIPopupShopSpecialPackage with argument 1, while the stamina handler passes 0.
    /// </summary>
    private void onDelegateMsgBoxGoldInSufficientResult(MSGBOX_RESULT result)
    {
        if (!ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.IsLobby()) {
            return;
        }

        MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupShopSpecialPackage", 1);
    }

    /// <summary>
    /// Stamina shortage shows string 104001. On close in the lobby it opens the same shop popup
    /// with argument 0.
    /// </summary>
    public void ShowMsgBoxStaminaInSufficient()
    {
        ShowMessageBox(Singleton<DataMgr>.Inst.GetStringNameData(104001), MODAL_TYPE.OK, onDelegateMsgBoxStaminaInSufficientResult);
    }

    private void onDelegateMsgBoxStaminaInSufficientResult(MSGBOX_RESULT result)
    {
        if (!ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.IsLobby()) {
            return;
        }

        MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupShopSpecialPackage", 0);
    }

    //--------------------------------------------------------------------------------------------------
    // MsgBoxShopBuy
    //--------------------------------------------------------------------------------------------------
    private static UIMsgBoxBuyItem _uiMsgBoxBuyItem = null;

    /// <summary>
    /// One buy-confirmation box, shared by the currency, buy-item, free and wander-shop prompts. It
    /// returns silently on a failed load.
    /// </summary>
    private void initMsgBoxBuyItem()
    {
        UIMsgBoxBuyItem tempInstance = AssetBundleMgr.LoadAssetUI<UIMsgBoxBuyItem>("UI/msgbox/UIMsgBoxBuyItem");
        if (tempInstance == null) {
            return;
        }
        _uiMsgBoxBuyItem = UnityEngine.Object.Instantiate(tempInstance) as UIMsgBoxBuyItem;
        setParentGameUIMgr(_uiMsgBoxBuyItem.gameObject, "UIMsgBoxBuyItem", false);
    }

    /// <summary>
    /// Picks the General show method for the currency. A currency without a case here, such as
    /// CORPSBATTLETICKET, shows nothing, and the callback is not invoked.
    /// </summary>
    public void ShowMsgBoxCurrency(CURRENCY currency, string productName, int price, DelegateMsgBoxResult onMsgBoxResult = null)
    {
        if (_uiMsgBoxBuyItem == null) {
            initMsgBoxBuyItem();
        }

        switch (currency) {
            case CURRENCY.RUBY:
                _uiMsgBoxBuyItem.ShowRubyMsgGeneral(productName, price, onMsgBoxResult);
                break;

            case CURRENCY.GOLD:
                _uiMsgBoxBuyItem.ShowGoldMsgGeneral(productName, price, onMsgBoxResult);
                break;

            case CURRENCY.TOPAZ:
                _uiMsgBoxBuyItem.ShowTopazMsgGeneral(productName, price, onMsgBoxResult);
                break;

            case CURRENCY.GUILDPOINT:
                _uiMsgBoxBuyItem.ShowGuildPointMsgGeneral(productName, price, onMsgBoxResult);
                break;

            case CURRENCY.FRIENDSHIPPOINT:
                _uiMsgBoxBuyItem.ShowFriendPointMsgGeneral(productName, price, onMsgBoxResult);
                break;

            default:
                break;
        }

    }


    /// <summary>
    /// Uses the same currency dispatch as ShowMsgBoxCurrency but calls the non-General show methods
    /// of UIMsgBoxBuyItem. Unlisted currencies likewise show nothing.
    /// </summary>
    public void ShowMsgBoxBuyItem(CURRENCY currency, string productName, int price, DelegateMsgBoxResult onMsgBoxResult = null)
    {
        if (_uiMsgBoxBuyItem == null) {
            initMsgBoxBuyItem();
        }

        switch (currency) {
            case CURRENCY.RUBY:
                _uiMsgBoxBuyItem.ShowRubyMsg(productName, price, onMsgBoxResult);
                break;

            case CURRENCY.GOLD:
                _uiMsgBoxBuyItem.ShowGoldMsg(productName, price, onMsgBoxResult);
                break;

            case CURRENCY.TOPAZ:
                _uiMsgBoxBuyItem.ShowTopazMsg(productName, price, onMsgBoxResult);
                break;

            case CURRENCY.GUILDPOINT:
                _uiMsgBoxBuyItem.ShowGuildPointMsg(productName, price, onMsgBoxResult);
                break;

            case CURRENCY.FRIENDSHIPPOINT:
                _uiMsgBoxBuyItem.ShowFriendPointMsg(productName, price, onMsgBoxResult);
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Prompt for a zero-cost purchase with caller-supplied text.
    /// </summary>
    public void ShowMsgBoxFreeBuyItem(string msg, DelegateMsgBoxResult onMsgBoxResult = null)
    {
        if (_uiMsgBoxBuyItem == null) {
            initMsgBoxBuyItem();
        }

        _uiMsgBoxBuyItem.ShowFreeMsg(msg, onMsgBoxResult);
    }

    /// <summary>
    /// Confirmation for refreshing the wander shop at the given price.
    /// </summary>
    public void ShowMsgBoxWanderShopRefresh(int price, DelegateMsgBoxResult onMsgBoxResult = null)
    {
        if (_uiMsgBoxBuyItem == null) {
            initMsgBoxBuyItem();
        }

        _uiMsgBoxBuyItem.ShowWanderShopRefresh(price, onMsgBoxResult);
    }

    private static UIMsgBoxMaterial _uiMsgBoxMaterial = null;

    /// <summary>
    /// The material box shows item and gold requirements together. It is created lazily and is
    /// silent on a failed load.
    /// </summary>
    private void initMsgBoxMaterial()
    {
        UIMsgBoxMaterial tempInstance = AssetBundleMgr.LoadAssetUI<UIMsgBoxMaterial>("UI/msgbox/UIMsgBoxMaterial");
        if (tempInstance == null) {
            return;
        }
        _uiMsgBoxMaterial = UnityEngine.Object.Instantiate(tempInstance) as UIMsgBoxMaterial;
        setParentGameUIMgr(_uiMsgBoxMaterial.gameObject, "UIMsgBoxMaterial", false);
    }

    /// <summary>
    /// Passes both the material counts (item matItemID, current against needed) and the gold counts
    /// to one box, so a single confirmation covers both costs. type selects the button layout.
    /// </summary>
    public void ShowMsgBoxMaterial(int msgID, int matItemID, int curMatCnt, int needMatCnt, int curGoldCnt, int needGoldCnt, MODAL_TYPE type, DelegateMsgBoxResult onMsgBoxResult = null)
    {
        if (_uiMsgBoxMaterial == null) {
            initMsgBoxMaterial();
        }

        _uiMsgBoxMaterial.Show(msgID, matItemID, curMatCnt, needMatCnt, curGoldCnt, needGoldCnt, type, onMsgBoxResult);
    }


    //--------------------------------------------------------------------------------------------------
    // MsgBoxPlug FormulaDataID
    //--------------------------------------------------------------------------------------------------  
    private static UIMsgBoxRandomBoard _uiMsgBoxRandomBoard = null;

    /// <summary>
    /// The random-board box is created on first use. Its two Show overloads differ only in taking
    /// one or two button IDs.
    /// </summary>
    private void initMsgBoxRandomBoard()
    {
        UIMsgBoxRandomBoard tempInstance = AssetBundleMgr.LoadAssetUI<UIMsgBoxRandomBoard>("UI/msgbox/UIMsgBoxRandomBoard");
        if (tempInstance == null) {
            return;
        }
        _uiMsgBoxRandomBoard = UnityEngine.Object.Instantiate(tempInstance) as UIMsgBoxRandomBoard;
        setParentGameUIMgr(_uiMsgBoxRandomBoard.gameObject, "UIMsgBoxRandomBoard", false);
    }

    public void ShowMsgBoxRandomBoard(int msgID, int buttonID1, DelegateMsgBoxResult onMsgBoxResult = null)
    {
        if (_uiMsgBoxRandomBoard == null) {
            initMsgBoxRandomBoard();
        }

        _uiMsgBoxRandomBoard.Show(msgID, buttonID1, onMsgBoxResult);
    }

    public void ShowMsgBoxRandomBoard(int msgID, int buttonID1, int buttonID2, DelegateMsgBoxResult onMsgBoxResult = null)
    {
        if (_uiMsgBoxRandomBoard == null) {
            initMsgBoxRandomBoard();
        }

        _uiMsgBoxRandomBoard.Show(msgID, buttonID1, buttonID2, onMsgBoxResult);
    }

    //--------------------------------------------------------------------------------------------------
    // System Message
    //--------------------------------------------------------------------------------------------------
    private static UISystemMessage _uISystemMessage = null;

    /// <summary>
    /// Both sizes of system message use one shared panel; Show receives the size type and the text.
    /// </summary>
    private void initializeUISystemMessage()
    {
        UISystemMessage tempInstance = AssetBundleMgr.LoadAssetUI<UISystemMessage>("UI/msgbox/UISystemMessage");
        if (tempInstance == null) {
            UnityEngine.Debug.LogError("##[Error][Resources.Load]Fail UI/UISystemMessage");
            return;
        }
        _uISystemMessage = UnityEngine.Object.Instantiate(tempInstance) as UISystemMessage;
        setParentGameUIMgr(_uISystemMessage.gameObject, "UISystemMessage", false);
    }

    /// <summary>
    /// Small variant of the system message, created lazily like the normal one.
    /// </summary>
    public void SystemMessageSmall(string contents)
    {
        if (_uISystemMessage == null) {
            initializeUISystemMessage();
        }

        _uISystemMessage.Show(UISystemMessage.Types.Small, contents);
    }

    public void SystemMessage(string contents)
    {
        if (_uISystemMessage == null) {
            initializeUISystemMessage();
        }

        _uISystemMessage.Show(UISystemMessage.Types.Normal, contents);
    }

    //--------------------------------------------------------------------------------------------------
    // Loading
    //--------------------------------------------------------------------------------------------------

    public static bool IsLoading = false;

    /// <summary>
    /// Loads the loading-screen prefab and parents it inactive; ShowLoading activates it.
    /// </summary>
    private void initializeUILoading()
    {
        UILoading tempInstance = AssetBundleMgr.LoadAssetUI<UILoading>("UI/Controls/UILoading");
        if (tempInstance == null) {
            UnityEngine.Debug.LogError("##[Error][Resources.Load]Fail UI/Controls/UILoading");
            return;
        }
        _uiLoading = UnityEngine.Object.Instantiate(tempInstance) as UILoading;
        setParentGameUIMgr(_uiLoading.gameObject, "UILoading", false);
    }

    /// <summary>
    /// Returns the loading screen, creating it if needed, so callers can drive its progress
    /// directly.
    /// </summary>
    public UILoading GetUILoading()
    {
        if (_uiLoading == null) {
            initializeUILoading();
        }

        return _uiLoading;
    }

    /// <summary>
    /// With isLoadingTip false, nothing is shown and IsLoading keeps its value. Otherwise the
    /// progress is reset and the content is chosen by priority: a specific operation point
    /// (anything but Max), else a nonzero tip index, else the default Init. For example,
    /// operationPoint Max with tip 3 calls SelectInit(3).
    /// </summary>
    public void ShowLoading(
                    bool isLoadingTip = true
                    , int loadingTipIndex = 0
                    , OPERATIONPOINT operationPoint = OPERATIONPOINT.Max
        )
    {
        try {
            if (!isLoadingTip) {
                return;
            }

            if (_uiLoading == null) {
                initializeUILoading();
            }

            _uiLoading.InitializeProgress();

            if (operationPoint != OPERATIONPOINT.Max) {
                _uiLoading.SelectedOperationInit(operationPoint);
                _uiLoading.gameObject.SetActive(true);
            }
            else if (loadingTipIndex != 0) {
                _uiLoading.SelectInit(loadingTipIndex);
                _uiLoading.gameObject.SetActive(true);
            }
            else {
                _uiLoading.Init();
                _uiLoading.gameObject.SetActive(true);
            }
            // Set only after the panel is active. An exception earlier leaves IsLoading unchanged,
            // so Update and OnApplicationPause keep handling input.
            IsLoading = true;

            UnityEngine.Debug.Log("##[info] Start Loading Time : " + RealTime.time);
        }
        catch (Exception e) {
            CrashReportToolWrapper.LogHandledException(e);
        }
    }

    /// <summary>
    /// Clears and hides the loading screen and resets IsLoading. It creates the panel first if it
    /// does not exist yet, so the flag is reset even when nothing was shown.
    /// </summary>
    public void HideLoading()
    {
        UnityEngine.Debug.Log("##[Info] Hide Loading -- !!!!");

        try {
            if (_uiLoading == null) {
                initializeUILoading();
            }
            _uiLoading.Clear();

            _uiLoading.gameObject.SetActive(false);
            IsLoading = false;

            UnityEngine.Debug.Log("##[info] End Loading Time : " + RealTime.time);
        }
        catch (Exception e) {
            CrashReportToolWrapper.LogHandledException(e);
        }
    }

    //--------------------------------------------------------------------------------------------------
    // Repeat Battle
    //--------------------------------------------------------------------------------------------------
    private static UIRepeatBattle _uiRepeatBattle = null;

    /// <summary>
    /// Creates the repeat-battle panel. StopRepeatBattle destroys it rather than hiding it, so each
    /// run starts with a new instance.
    /// </summary>
    private void initRepeatBattle()
    {
        UIRepeatBattle tempInstance = AssetBundleMgr.LoadAssetUI<UIRepeatBattle>("UI/Controls/UIRepeatBattle");
        if (tempInstance == null) {
            UnityEngine.Debug.LogError("##[Error][Resources.Load]Fail UI/UIRepeatBattle");
            return;
        }
        _uiRepeatBattle = UnityEngine.Object.Instantiate(tempInstance) as UIRepeatBattle;
        setParentGameUIMgr(_uiRepeatBattle.gameObject, "UIRepeatBattle", false);
    }

    /// <summary>
    /// Activates the panel before starting it, so it is in the active hierarchy when the panel's
    /// StartRepeatBattle runs with the stage data.
    /// </summary>
    public void StartRepeatBattle(StageData stageData)
    {
        if (_uiRepeatBattle == null) {
            initRepeatBattle();
        }

        _uiRepeatBattle.gameObject.SetActive(true);
        _uiRepeatBattle.StartRepeatBattle(stageData);
    }

    /// <summary>
    /// Clears GameMgr's repeat-battle flag even when no panel exists. It then destroys the panel,
    /// which also unloads unused assets, and drops the reference.
    /// </summary>
    public void StopRepeatBattle()
    {
        ImmortalMonoBehaviourSingleton<GameMgr>.Inst.IsRepeatBattle = false;

        if (_uiRepeatBattle != null) {
            destroyGameObject(_uiRepeatBattle.gameObject);
        }
        _uiRepeatBattle = null;
    }

    /// <summary>
    /// Does nothing when no repeat-battle panel exists; otherwise toggles the panel's input
    /// collider.
    /// </summary>
    public void RepeatBattleEnableBoxCollider(bool isEnable)
    {
        if (_uiRepeatBattle != null) {
            _uiRepeatBattle.EnableBoxCollider(isEnable);
        }
    }

    //--------------------------------------------------------------------------------------------------
    // Chat
    //--------------------------------------------------------------------------------------------------
    private static UIChat _uiChat = null;
    /// <summary>
    /// Messages received from the server that the chat window has not taken yet. The list grows
    /// across polls while the window is closed and is handed to UIChat by reference when the window
    /// is open.
    /// </summary>
    private static List<ChatInfo> _listChatInfo = new List<ChatInfo>();

    /// <summary>
    /// Creates the chat window inactive and applies the current chat language right away.
    /// </summary>
    private void initializeUIChat()
    {
        UIChat tempInstance = AssetBundleMgr.LoadAssetUI<UIChat>("UI/Controls/UIChat");
        if (tempInstance == null) {
            UnityEngine.Debug.LogError("##[Error][Resources.Load]Fail UI/UIChat");
            return;
        }
        _uiChat = UnityEngine.Object.Instantiate(tempInstance) as UIChat;
        setParentGameUIMgr(_uiChat.gameObject, "UIChat", false);
        _uiChat.SetMainChatLanguage();
    }

    /// <summary>
    /// Opens the chat window and passes deleFinish to UIChat.ShowChat.
    /// </summary>
    public void ShowChat(DelegateBool deleFinish = null)
    {
        if (_uiChat == null) {
            initializeUIChat();
        }

        _uiChat.gameObject.SetActive(true);
        _uiChat.ShowChat(deleFinish);
    }

    /// <summary>
    /// Pushes the combined guild plus whisper count to the badge of the current space, and the
    /// separate counts to the chat window's tabs. This compares MySpace to Lobby directly, unlike
    /// the IsLobby checks elsewhere.
    /// </summary>
    public void UpdateBadgeChat()
    {
        if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.MySpace == MYSPACE.Lobby) {
            MonoBehaviourSingleton<LobbyMgr>.Inst.ShowBadgeChat(_guildChatBadgeCount + _whisperChatBadgeCount);
        }
        else if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.MySpace == MYSPACE.InGame) {
            MonoBehaviourSingleton<InGameUIHandler>.Inst.ShowBadgeChat(_guildChatBadgeCount + _whisperChatBadgeCount);
        }

        _uiChat.SetGuildChatBadge(_guildChatBadgeCount);
        _uiChat.SetWhisperChatBadge(_whisperChatBadgeCount);
    }

    /// <summary>
    /// Zeroes the guild count and refreshes every badge.
    /// </summary>
    public void ClearBadgeGuildChat()
    {
        _guildChatBadgeCount = 0;
        UpdateBadgeChat();
    }

    /// <summary>
    /// Same as ClearBadgeGuildChat, for whisper messages.
    /// </summary>
    public void ClearBadgeWhisperChat()
    {
        _whisperChatBadgeCount = 0;
        UpdateBadgeChat();
    }

    /// <summary>
    /// Appends incoming messages to _listChatInfo and updates the badges. Each guild or whisper
    /// message adds one to its counter. In the lobby, every ALL, GUILD, WHISPER or NOTICE message
    /// is also forwarded to the city and field-map menus. If the chat window is open on the guild
    /// or whisper tab, that counter is reset afterwards. Example: 2 guild and 1 whisper message,
    /// with the window open on the guild tab, leave guild at 0 and whisper raised by 1.
    /// </summary>
    private void addChatList(List<ChatInfo> mChatList)
    {
        // An empty batch changes nothing and skips the badge refresh.
        if (mChatList.Count <= 0) {
            return;
        }

        for (int i = 0; i < mChatList.Count; i++) {
            _listChatInfo.Add(mChatList[i]);

            if (mChatList[i].mChatType == (int)CHATTYPE.GUILD) {
                _guildChatBadgeCount += 1;
            }

            if (mChatList[i].mChatType == (int)CHATTYPE.WHISPER) {
                _whisperChatBadgeCount += 1;
            }

            // 로비쪽 뱃지
            if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.IsLobby()) {
                if (mChatList[i].mChatType == (int)CHATTYPE.ALL ||
                    mChatList[i].mChatType == (int)CHATTYPE.GUILD ||
                    mChatList[i].mChatType == (int)CHATTYPE.WHISPER ||
                    mChatList[i].mChatType == (int)CHATTYPE.NOTICE) {

                    MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPage("UICityMenu", "OnRefreshChatNotice", mChatList[i]);
                    MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPage("UIFieldMapMenu", "OnRefreshChatNotice", mChatList[i]);
                }
            }

        }

        // 채팅창이 열려 있으면
        if (_uiChat != null && _uiChat.gameObject.activeInHierarchy) {
            // 채팅창 회색
            if (_uiChat.CurTabType == UIChat.TabType.TAB_GUILD) {
                _guildChatBadgeCount = 0;
            }

            // 채팅창 회색
            if (_uiChat.CurTabType == UIChat.TabType.TAB_WHISPER) {
                _whisperChatBadgeCount = 0;
            }
        }

        // 최종 갱신
        UpdateBadgeChat();
    }

    /// <summary>
    /// Stops the chat poll if one is running. With no loop running, the call does nothing.
    /// </summary>
    public void StopRepeatRequestChat()
    {
        if (_processRepeatRequestChat != null) {
            StopCoroutine(_processRepeatRequestChat);
            _processRepeatRequestChat = null;
        }
    }

    /// <summary>
    /// Starts or restarts chat polling, only in the lobby or in game; elsewhere any running loop is
    /// left untouched. The window is created first because each poll asks UIChat for its request.
    /// The interval is read fresh from the formula table, and stopping before starting keeps at
    /// most one loop.
    /// </summary>
    public void CheckStartRequestChat()
    {
        if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo == null)
            return;

        if (!ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.IsLobby() &&
            ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.MySpace != MYSPACE.InGame) {
            return;
        }

        if (_uiChat == null) {
            initializeUIChat();
        }

        _chatRefreshTime = (float)Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.CHAT_REFRESH_TIME);

        StopRepeatRequestChat();

        _processRepeatRequestChat = processRepeatRequestChat();
        StartCoroutine(_processRepeatRequestChat);
    }

    /// <summary>
    /// Endless poll loop. It waits the interval, runs the network request as a nested coroutine,
    /// then reads the response that NetModule stores in mChatGetMessage_Coroutine. A null response
    /// or a nonzero mResult skips the round without touching the badges. The loop ends only through
    /// StopCoroutine.
    /// </summary>
    private IEnumerator processRepeatRequestChat()
    {
        while (true) {
            yield return new WaitForSeconds(_chatRefreshTime);

            yield return StartCoroutine(NetModule.GetMessageByChat(_uiChat.GetReq_Chat_GetMessage()));
            Res_Chat_GetMessage ret = NetModule.NET().mChatGetMessage_Coroutine;
            if (ret == null) {
                continue;
            }
            if (ret.mResult != 0) {
                continue;
            }

            // 서버에서 온 내용을 모두 더해줌
            addChatList(ret.mChatList);

            // 받은 메모리 해제
            ret.mChatList.Clear();

            // 채팅창 열려있으면 업데이트
            if (_listChatInfo.Count > 0 && _uiChat != null && _uiChat.gameObject.activeInHierarchy) {
                // Passes the accumulated list by reference, so UIChat can read and change it
                // directly. While the window is closed, the list keeps growing.
                _uiChat.GetMessageByNetModule(ref _listChatInfo);
            }
        }
    }

    /// <summary>
    /// True when the language is in the mLanguage list of the chat window's current request. It is
    /// false if the window or its request does not exist. List.Find returns null when no entry
    /// matches.
    /// </summary>
    public bool IsContainChatLanguage(string language)
    {
        if (_uiChat == null || _uiChat.GetReq_Chat_GetMessage() == null) {
            return false;
        }

        return _uiChat.GetReq_Chat_GetMessage().mLanguage.Find(data => data.Equals(language)) != null;
    }

    public void StartServerConnect(short packet_id)
    {
    }
    
    public void EndServerConnect()
    {
    }

    //--------------------------------------------------------------------------------------------------
    // Tooltip
    //--------------------------------------------------------------------------------------------------
    public void CloseTooltipByLoadScene()
    {
        // Before a scene load, a visible level-up tooltip is confirmed through its own confirm
        // handler rather than just hidden, and a visible name-plate tooltip is closed.
        if (IsShowUITooltipLevelUp()) {
            _uiTooltipLevelUp.OnClick_Confirm();
        }

        if (IsShowUITooltipAchievementNamePlate()) {
            _tooltipAchievementNamePlate.OnClose();
        }
    }

    // default tooltip open content

    private static UITooltipOpenContent _tooltipOpenContent = null;

    /// <summary>
    /// Tooltip prefabs are loaded as GameObjects and the component is taken from the clone, unlike
    /// the message boxes, which load the component type directly.
    /// </summary>
    private void initTooltipOpenContent()
    {
        GameObject tempInstance = AssetBundleMgr.LoadAssetUI<GameObject>("UI/tooltip/UITooltipOpenContent");
        if (tempInstance == null) {
            return;
        }
        GameObject _instance = UnityEngine.Object.Instantiate(tempInstance) as GameObject;
        _tooltipOpenContent = _instance.GetComponent<UITooltipOpenContent>();
        setParentGameUIMgr(_tooltipOpenContent.gameObject, "UITooltipOpenContent", false);
    }

    /// <summary>
    /// Activates the tooltip before Init, so it is in the active hierarchy when its content and
    /// confirm callback are set.
    /// </summary>
    public void ShowUITooltipOpenContent(string title, string content, DefaultDelegate delegateConfirm = null)
    {
        if (_tooltipOpenContent == null) {
            initTooltipOpenContent();
        }

        _tooltipOpenContent.gameObject.SetActive(true);
        _tooltipOpenContent.Init(title, content, delegateConfirm);
    }

    //--------------------------------------------------------------------------------------------------
    // Level Up Tooltip
    //--------------------------------------------------------------------------------------------------
    private static UITooltipLevelUp _uiTooltipLevelUp = null;

    /// <summary>
    /// Creates the level-up tooltip; on a failed load only an error is logged.
    /// </summary>
    private void initTooltipLevelUp()
    {
        GameObject tempInstance = AssetBundleMgr.LoadAssetUI<GameObject>("UI/tooltip/UITooltipLevelUp");
        if (tempInstance == null) {
            UnityEngine.Debug.LogError("##[Error][Resources.Load]Fail UI/assetUITooltipLevelUp");
            return;
        }
        GameObject _instance = UnityEngine.Object.Instantiate(tempInstance) as GameObject;
        _uiTooltipLevelUp = _instance.GetComponent<UITooltipLevelUp>();
        setParentGameUIMgr(_uiTooltipLevelUp.gameObject, "UITooltipLevelUp", false);
    }

    /// <summary>
    /// Shows the level-up tooltip with the caller's confirm callback and the first-skill callback
    /// stored by SetDeleFirstTakeSkill. skillindex and levelupfinish pass through to Init.
    /// </summary>
    public void ShowUITooltipLevelUp(int curLevel, BoolDelegate delegateConfirm = null, int skillindex = 0, DefaultDelegate levelupfinish = null)
    {
        if (_uiTooltipLevelUp == null) {
            initTooltipLevelUp();
        }

        _uiTooltipLevelUp.gameObject.SetActive(true);
        _uiTooltipLevelUp.Init(curLevel, delegateConfirm, _deleFirstTakeSkill, skillindex, levelupfinish);
    }

    /// <summary>
    /// Returns the cached tooltip without creating it, so the result is null before the first
    /// ShowUITooltipLevelUp.
    /// </summary>
    public UITooltipLevelUp GetUITooltipLevelUp()
    {
        return _uiTooltipLevelUp;
    }

    /// <summary>
    /// Visible means created and activeSelf. Update and CloseTooltipByLoadScene use this to decide
    /// whether to confirm it.
    /// </summary>
    public bool IsShowUITooltipLevelUp()
    {
        if (_uiTooltipLevelUp == null || _uiTooltipLevelUp.gameObject == null) {
            return false;
        }

        return _uiTooltipLevelUp.gameObject.activeSelf;
    }

    /// <summary>
    /// Replaces the stored callback; passing null clears it for later tooltips.
    /// </summary>
    public void SetDeleFirstTakeSkill(DefaultDelegate dele)
    {
        _deleFirstTakeSkill = dele;
    }
    //--------------------------------------------------------------------------------------------------
    // Tooltip Detail Info
    //--------------------------------------------------------------------------------------------------

    private static UIPopupEquipItemSimpleInfo _uiTooltipEquipSimpleInfo = null;
    /// <summary>
    /// Both simple-info tooltips are created together by initTooltipItemDetailInfo, so showing
    /// either one creates both.
    /// </summary>
    private static UIPopupItemSimpleInfo _uiTooltipItemSimpleInfo = null;

    /// <summary>
    /// Creates the equipment tooltip, then the item tooltip. If the first load fails, it returns
    /// before the second, leaving both fields unset.
    /// </summary>
    private void initTooltipItemDetailInfo()
    {
        GameObject tempInstance = AssetBundleMgr.LoadAssetUI<GameObject>("UI/tooltip/UITooltipEquipSimpleInfo");
        if (tempInstance == null) {
            UnityEngine.Debug.LogError("##[Error][Resources.Load]Fail UI/UITooltipEquipSimpleInfo");
            return;
        }
        GameObject _instance = UnityEngine.Object.Instantiate(tempInstance) as GameObject;
        _uiTooltipEquipSimpleInfo = _instance.GetComponent<UIPopupEquipItemSimpleInfo>();
        setParentGameUIMgr(_uiTooltipEquipSimpleInfo.gameObject, "UITooltipEquipSimpleInfo", false);


        tempInstance = AssetBundleMgr.LoadAssetUI<GameObject>("UI/tooltip/UITooltipItemSimpleInfo");
        if (tempInstance == null) {
            UnityEngine.Debug.LogError("##[Error][Resources.Load]Fail UI/UITooltipItemSimpleInfo");
            return;
        }
        _instance = UnityEngine.Object.Instantiate(tempInstance) as GameObject;
        _uiTooltipItemSimpleInfo = _instance.GetComponent<UIPopupItemSimpleInfo>();
        setParentGameUIMgr(_uiTooltipItemSimpleInfo.gameObject, "UITooltipItemSimpleInfo", false);
    }

    /// <summary>
    /// Shows the equipment tooltip for the owned item found by itemIdx. When no owned item matches,
    /// it builds a display-only item from the equipment data of equipID, with a new ItemInfo_Equip
    /// whose values ItemMgr fills randomly.
    /// </summary>
    public void ShowUITooltipEquipSimpleInfo(long itemIdx, int equipID)
    {
        if (_uiTooltipEquipSimpleInfo == null) {
            initTooltipItemDetailInfo();
        }

        EquipItem_Client equipItem = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetEquipItemByItemIdx(itemIdx);

        if (equipItem == null) {
            equipItem = new EquipItem_Client();
            equipItem.ItemData = Singleton<DataMgr>.Inst.GetEquipItemData(equipID);
            equipItem.ItemInfo = new ItemInfo_Equip();
            ItemMgr.MakeEquipItemInRandomValue(ref equipItem);
        }

        _uiTooltipEquipSimpleInfo.gameObject.SetActive(true);
        _uiTooltipEquipSimpleInfo.Init(equipItem);
    }

    /// <summary>
    /// Looks up the item data first; unknown IDs show nothing. Equipment is redirected to the
    /// equipment tooltip, with itemID passed as its equipment ID. Every other type uses the simple
    /// item tooltip with just the item ID.
    /// </summary>
    public void ShowUITooltipItemSimpleInfo(long itemIdx, int itemID, int count = 1)
    {
        if (_uiTooltipItemSimpleInfo == null) {
            initTooltipItemDetailInfo();
        }

        ItemBaseData refItemData = Singleton<DataMgr>.Inst.GetItemData(itemID);
        if (refItemData == null) {
            return;
        }

        if (refItemData.ItemType == ITEMTYPE.EQUIPMENT) {
            ShowUITooltipEquipSimpleInfo(itemIdx, itemID);
            return;
        }

        _uiTooltipItemSimpleInfo.gameObject.SetActive(true);
        _uiTooltipItemSimpleInfo.Init(itemID);
    }

    //--------------------------------------------------------------------------------------------------
    // Achievement NamePlate
    //--------------------------------------------------------------------------------------------------

    private static UITooltipAchievementNamePlate _tooltipAchievementNamePlate = null;

    /// <summary>
    /// Returns silently on a failed load, like the tooltip initializers below.
    /// </summary>
    private void initTooltipAchievementNamePlate()
    {
        GameObject tempInstance = AssetBundleMgr.LoadAssetUI<GameObject>("UI/tooltip/UITooltipAchievementNamePlate");
        if (tempInstance == null) {
            return;
        }
        GameObject _instance = UnityEngine.Object.Instantiate(tempInstance) as GameObject;
        _tooltipAchievementNamePlate = _instance.GetComponent<UITooltipAchievementNamePlate>();
        setParentGameUIMgr(_tooltipAchievementNamePlate.gameObject, "UITooltipAchievementNamePlate", false);
    }

    /// <summary>
    /// Works only in the lobby and ignores a null info. It passes this manager's GameObject along
    /// with the info to AddNamePlate.
    /// </summary>
    public void ShowUITooltipAchievementNamePlate(AchievementInfo_Client achievementInfo)
    {
        if (!ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.IsLobby()) {
            return;
        }

        if (achievementInfo == null) {
            return;
        }

        if (_tooltipAchievementNamePlate == null) {
            initTooltipAchievementNamePlate();
        }

        _tooltipAchievementNamePlate.gameObject.SetActive(true);
        _tooltipAchievementNamePlate.AddNamePlate(gameObject, achievementInfo);
    }

    /// <summary>
    /// Runs the tooltip's close logic, then deactivates it. It does nothing if the tooltip was
    /// never created.
    /// </summary>
    public void HideUITooltipAchievementNamePlate()
    {
        if (_tooltipAchievementNamePlate == null) {
            return;
        }

        _tooltipAchievementNamePlate.OnClose();
        _tooltipAchievementNamePlate.gameObject.SetActive(false);
    }

    /// <summary>
    /// Same visibility rule as IsShowUITooltipLevelUp.
    /// </summary>
    public bool IsShowUITooltipAchievementNamePlate()
    {
        if (_tooltipAchievementNamePlate == null ||
            _tooltipAchievementNamePlate.gameObject == null)
            return false;
        return _tooltipAchievementNamePlate.gameObject.activeSelf;
    }

    //--------------------------------------------------------------------------------------------------
    public void OpenSimpleEquipItemTooltip(long itemIdx, int itemID)
    {
        // Checks that the item data exists and logs a warning otherwise. It then goes through the
        // singleton to the item tooltip, which redirects equipment itself.
        ItemBaseData tempData = Singleton<DataMgr>.Inst.GetItemData(itemID);
        if (tempData == null) {
            UnityEngine.Debug.LogWarning("##[Warning] Not Find ItemData : " + itemID);
            return;
        }
        ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowUITooltipItemSimpleInfo(itemIdx, itemID);
    }

    //--------------------------------------------------------------------------------------------------
    // Tooltip Boss
    //--------------------------------------------------------------------------------------------------

    private static UITooltipBoss _tooltipBoss = null;

    /// <summary>
    /// Besides a failed load, it also stops before parenting when the clone lacks the UITooltipBoss
    /// component.
    /// </summary>
    private void initTooltipBoss()
    {
        GameObject tempInstance = AssetBundleMgr.LoadAssetUI<GameObject>("UI/tooltip/UITooltipBoss");
        if (tempInstance == null) {
            return;
        }
        GameObject _instance = UnityEngine.Object.Instantiate(tempInstance) as GameObject;
        _tooltipBoss = _instance.GetComponent<UITooltipBoss>();
        if (_tooltipBoss == null) {
            return;
        }
        setParentGameUIMgr(_tooltipBoss.gameObject, "UITooltipBoss", false);
    }

    /// <summary>
    /// Lobby only. Activating the tooltip is all this method does; it sets no content.
    /// </summary>
    public void ShowUITooltipBoss()
    {
        if (!ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.IsLobby()) {
            return;
        }

        if (_tooltipBoss == null) {
            initTooltipBoss();
        }

        _tooltipBoss.gameObject.SetActive(true);
    }

    //--------------------------------------------------------------------------------------------------
    // Tooltip Arena NewSeason
    //--------------------------------------------------------------------------------------------------

    private static UITooltipArenaNewSeason _tooltipArenaNewSeason = null;

    /// <summary>
    /// Same creation pattern as initTooltipBoss.
    /// </summary>
    private void initTooltipArenaNewSeason()
    {
        GameObject tempInstance = AssetBundleMgr.LoadAssetUI<GameObject>("UI/tooltip/UITooltipArenaNewSeason");
        if (tempInstance == null) {
            return;
        }
        GameObject _instance = UnityEngine.Object.Instantiate(tempInstance) as GameObject;
        _tooltipArenaNewSeason = _instance.GetComponent<UITooltipArenaNewSeason>();
        if (_tooltipArenaNewSeason == null) {
            return;
        }
        setParentGameUIMgr(_tooltipArenaNewSeason.gameObject, "UITooltipArenaNewSeason", false);
    }

    /// <summary>
    /// Shown only in the lobby, and only once the OPENPOPUP tutorial whose start argument is
    /// "uiarenasingle" is cleared or when no such tutorial exists.
    /// </summary>
    public void ShowUITooltipArenaNewSeason()
    {
        if (!IsClearTutorial(TUTORIALSTARTTYPE.OPENPOPUP, "uiarenasingle")) {
            return;
        }

        if (!ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.IsLobby()) {
            return;
        }

        if (_tooltipArenaNewSeason == null) {
            initTooltipArenaNewSeason();
        }

        _tooltipArenaNewSeason.gameObject.SetActive(true);
    }
    
    //--------------------------------------------------------------------------------------------------
    // Tooltip World Boss End
    //--------------------------------------------------------------------------------------------------

    private static UITooltipWorldBossEnd _tooltipWorldBossEnd = null;

    /// <summary>
    /// Same creation pattern. A missing component leaves the field null, which
    /// ShowUITooltipWorldBossEnd checks.
    /// </summary>
    private void initTooltipWorldBossEnd()
    {
        GameObject tempInstance = AssetBundleMgr.LoadAssetUI<GameObject>("UI/tooltip/UITooltipWorldBossEnd");
        if (tempInstance == null) {
            return;
        }
        GameObject _instance = UnityEngine.Object.Instantiate(tempInstance) as GameObject;
        _tooltipWorldBossEnd = _instance.GetComponent<UITooltipWorldBossEnd>();
        if (_tooltipWorldBossEnd == null) {
            return;
        }
        setParentGameUIMgr(_tooltipWorldBossEnd.gameObject, "UITooltipWorldBossEnd", false);
    }

    /// <summary>
    /// Lobby only. Unlike the other tooltip Show methods, it checks the field again after creation,
    /// so a failed load shows nothing. Init runs before activation with the resource name, boss
    /// name, score and rank.
    /// </summary>
    public void ShowUITooltipWorldBossEnd(string resourceName, string bossName, long score, int rank)
    {
        if (!ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.IsLobby()) {
            return;
        }
        
        if (_tooltipWorldBossEnd == null) {
            initTooltipWorldBossEnd();
        }
        
        if (_tooltipWorldBossEnd != null) {
            _tooltipWorldBossEnd.Init(resourceName, bossName, score, rank);
            _tooltipWorldBossEnd.gameObject.SetActive(true);
        }
    }

    //--------------------------------------------------------------------------------------------------
    // Tooltip Buff
    //--------------------------------------------------------------------------------------------------

    private static UITooltipBuff _tooltipBuff = null;

    private void initTooltipBuff()
    {
        GameObject tempInstance = AssetBundleMgr.LoadAssetUI<GameObject>("UI/tooltip/UITooltipBuff");
        if (tempInstance == null) {
            return;
        }
        GameObject _instance = UnityEngine.Object.Instantiate(tempInstance) as GameObject;
        _tooltipBuff = _instance.GetComponent<UITooltipBuff>();
        if (_tooltipBuff == null) {
            return;
        }
        setParentGameUIMgr(_tooltipBuff.gameObject, "UITooltipBuff", false);
    }

    /// <summary>
    /// Lobby only. Init refreshes the buff contents each time, before the tooltip is activated.
    /// </summary>
    public void ShowUITooltipBuff()
    {
        if (!ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.IsLobby()) {
            return;
        }

        if (_tooltipBuff == null) {
            initTooltipBuff();
        }

        _tooltipBuff.Init();
        _tooltipBuff.gameObject.SetActive(true);
    }


    //--------------------------------------------------------------------------------------------------
    // Set Icon ElementAtlas
    //--------------------------------------------------------------------------------------------------
    private static Dictionary<string, UIAtlas> _iconAtlasList = new Dictionary<string, UIAtlas>();

    /// <summary>
    /// Sets a sprite and switches its atlas when atlasName names a different one. Atlases are
    /// cached by name in the static _iconAtlasList and loaded from UI/atlas/&lt;name&gt; on first
    /// use; an empty atlasName keeps the current atlas. If the sprite or its current atlas is null,
    /// or the atlas cannot be loaded, it logs and returns without changing the sprite name.
    /// </summary>
    public void SetItemIcon(string atlasName, string spriteName, ref UISprite refSprite)
    {
        if (refSprite == null) {
            UnityEngine.Debug.Log("##[Warning] SetItemIcon - refSprite is null");
            return;
        }

        if (refSprite.atlas == null) {
            UnityEngine.Debug.Log("##[Warning] SetItemIcon - refSprite's atlas is null");
            return;
        }

        if (!String.IsNullOrEmpty(atlasName)) {
            if (!refSprite.atlas.name.Equals(atlasName)) {
                UIAtlas tempAtlas = null;
                if (_iconAtlasList.ContainsKey(atlasName)) {
                    tempAtlas = _iconAtlasList[atlasName];
                }
                else {
                    string path_icon = "UI/atlas/" + atlasName;
                    tempAtlas = AssetBundleMgr.LoadAsset<UIAtlas>("assets/resources/" + path_icon, path_icon, ".prefab", true, AssetBundleGroup.Normal);
                    if (tempAtlas == null) {
                        UnityEngine.Debug.LogWarning("##[Warning] Not found atlas : " + path_icon);
                        return;
                    }
                    // Cached only after a successful load, so a name that failed is tried again on
                    // the next call.
                    _iconAtlasList.Add(atlasName, tempAtlas);
                }
                refSprite.atlas = tempAtlas;
            }
        }

        refSprite.spriteName = spriteName;
    }

    //--------------------------------------------------------------------------------------------------
    // Clear Atlas By Memory Leak UIAtals Icon Compare NGUI /Font Sprites
    //--------------------------------------------------------------------------------------------------
    public void ClearIconAtlasAll()
    {
        // Drops every cached atlas reference, so the next SetItemIcon reloads atlases by name.
        // Sprites already assigned keep their atlas.
        _iconAtlasList.Clear();
    }


    //--------------------------------------------------------------------------------------------------
    // Set Icon Goods
    //--------------------------------------------------------------------------------------------------
    public void SetGoodsIcon(REWARDTYPE rewardType, ref UISprite refSprite)
    {
        // Defaults to the gold icon, so reward types not listed below, such as ITEM, also show
        // gold. Every case uses the "icon" atlas.
        string spriteName = "icon_gold";

        switch (rewardType) {
            case REWARDTYPE.GOLD:
                spriteName = "icon_gold";
                break;

            case REWARDTYPE.RUBY:
                spriteName = "icon_ruby";
                break;

            case REWARDTYPE.TOPAZ:
                spriteName = "icon_topaz";
                break;

            case REWARDTYPE.ACTIONPOINT:
                spriteName = "icon_wing";
                break;

            case REWARDTYPE.FRIENDSHIPPOINT:
                spriteName = "icon_fp";
                break;

            case REWARDTYPE.VIPEXP:
                spriteName = "icon_vip";
                break;

            case REWARDTYPE.GACHA:
                spriteName = "lot_equipment_1";
                break;
        }

        SetItemIcon("icon", spriteName, ref refSprite);
    }

    /// <summary>
    /// Fills a reward slot. Currency-like rewards get the goods icon at 0.8 scale and a count
    /// formatted with string 130115. ITEM and GACHA use index as the item ID: the icon is
    /// initialized from the data, and the label shows the item name, a space and the formatted
    /// count. If no item data exists, nothing changes. Other reward types leave the slot as it is.
    /// </summary>
    public void RewardItemIcon(REWARDTYPE rewardType, int index, int count, ref UIBaseItemIconInfo rewardItem, ref UISprite sprIcon, ref UILabel lblCount)
    {
        switch (rewardType) {
            case REWARDTYPE.GOLD:
            case REWARDTYPE.RUBY:
            case REWARDTYPE.TOPAZ:
            case REWARDTYPE.ACTIONPOINT:
            case REWARDTYPE.FRIENDSHIPPOINT:
            case REWARDTYPE.VIPEXP:
                ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetGoodsIcon(rewardType, ref sprIcon);
                sprIcon.transform.localScale = new Vector3(0.8f, 0.8f, 1f);
                lblCount.text = String.Format(Singleton<DataMgr>.Inst.GetStringNameData(130115), count);
                break;

            case REWARDTYPE.ITEM:
            case REWARDTYPE.GACHA:
                ItemBaseData data;
                data = Singleton<DataMgr>.Inst.GetItemData(index);

                if (data != null) {
                    rewardItem.InitByDataID(index, true, true);
                    sprIcon.transform.localScale = new Vector3(1f, 1f, 1f);
                    lblCount.text = Singleton<DataMgr>.Inst.GetStringNameData(data.StringIndex) + " " + String.Format(Singleton<DataMgr>.Inst.GetStringNameData(130115), count);
                }

                break;
        }
    }
    //--------------------------------------------------------------------------------------------------
    // Set Icon Class
    //--------------------------------------------------------------------------------------------------
    public void SetImageByCharacterClass(ref UISprite sprImg, CHARACTERCLASS charClass)
    {
        // LAMBAST and any class without its own case share the default face.
        switch (charClass) {
            case CHARACTERCLASS.LAMBAST:
            default:
                sprImg.spriteName = "face_lambast";
                break;

            case CHARACTERCLASS.PHAEDRA:
                sprImg.spriteName = "face_phaedra";
                break;

            case CHARACTERCLASS.REAPER:
                sprImg.spriteName = "face_reaper";
                break;
        }
    }

    /// <summary>
    /// Unknown character IDs leave the sprite unchanged.
    /// </summary>
    public void SetImageByCharacterID(ref UISprite sprImg, int charDataID)
    {
        PCData data = Singleton<DataMgr>.Inst.GetPCData(charDataID);
        if (data == null) {
            return;
        }

        SetImageByCharacterClass(ref sprImg, data.CharacterClass);
    }
    //--------------------------------------------------------------------------------------------------
    // Set Star Grade
    //--------------------------------------------------------------------------------------------------
    public void SetMaskImageStarGrade(int starLevel, ref UISprite sprImg)
    {
        // Star 0 uses the plain background; star 3 gives "icon_bg_3".
        sprImg.spriteName = (starLevel == 0) ? "icon_bg" : "icon_bg_" + starLevel;
    }

    /// <summary>
    /// Only equipment gets a star-specific background; every other item type gets "icon_bg"
    /// whatever its star level.
    /// </summary>
    public void SetImageStarGrade(ITEMTYPE itemType, int starLevel, ref UISprite sprImg)
    {
        if (itemType == ITEMTYPE.EQUIPMENT) {
            sprImg.spriteName = (starLevel == 0) ? "icon_bg" : "icon_bg" + "_" + starLevel;
        }
        else {
            sprImg.spriteName = "icon_bg";
        }
    }

    /// <summary>
    /// Same naming rule as SetMaskImageStarGrade.
    /// </summary>
    public void SetJewelImageStarGrade(int starLevel, ref UISprite sprImg)
    {
        sprImg.spriteName = (starLevel == 0) ? "icon_bg" : "icon_bg" + "_" + starLevel;
    }
    //--------------------------------------------------------------------------------------------------
    // Set Element Class
    //--------------------------------------------------------------------------------------------------
    public void SetImageByElementType(ELEMENTTYPE elementType, ref UISprite sprImg)
    {
        // Element types without a case leave the sprite name unchanged.
        switch (elementType) {
            case ELEMENTTYPE.NONE:
                sprImg.spriteName = "element_none";
                break;

            case ELEMENTTYPE.FIRE:
                sprImg.spriteName = "element_fire";
                break;

            case ELEMENTTYPE.ICE:
                sprImg.spriteName = "element_ice";
                break;

            case ELEMENTTYPE.POISON:
                sprImg.spriteName = "element_poison";
                break;

            case ELEMENTTYPE.ELECTRICITY:
                sprImg.spriteName = "element_electricity";
                break;

            case ELEMENTTYPE.LIGHT:
                sprImg.spriteName = "element_light";
                break;
        }
    }

    /// <summary>
    /// Splits the badge ID at the thousands: 12345 gives face part 345 and frame part 12000. The
    /// face data lookup uses badgeFrameID, and a missing entry sets an empty sprite name. A null
    /// img skips the lookup.
    /// </summary>
    public static void SetFrameAndFace(int badgeID, ref UISprite img)
    {
        int badgeFaceID = badgeID % 1000;
        int badgeFrameID = badgeID - badgeFaceID;

        // face
        
        if (img != null) {
            FaceData faceData = Singleton<DataMgr>.Inst.GetFaceData(badgeFrameID);
            img.spriteName = (faceData != null) ? faceData.ResourceName : string.Empty;
        }
    }

    /// <summary>
    /// Currency icons come from the "main" atlas; a currency without a case leaves the sprite
    /// unchanged.
    /// </summary>
    public void SetIconByCurrency(CURRENCY currency, ref UISprite sprCost)
    {
        switch (currency) {
            case CURRENCY.RUBY:
                SetItemIcon("main", "icon_ruby", ref sprCost);
                break;
            case CURRENCY.GOLD:
                SetItemIcon("main", "icon_gold", ref sprCost);
                break;
            case CURRENCY.FRIENDSHIPPOINT:
                SetItemIcon("main", "icon_fp", ref sprCost);
                break;
            case CURRENCY.TOPAZ:
                SetItemIcon("main", "icon_topaz", ref sprCost);
                break;
            case CURRENCY.GUILDPOINT:
                SetItemIcon("main", "icon_guild_point", ref sprCost);
                break;
            case CURRENCY.CORPSBATTLETICKET:
                SetItemIcon("main", "icon_corps", ref sprCost);
                break;
        }
    }

    //--------------------------------------------------------------------------------------------------
    // Get World Boss ID
    //--------------------------------------------------------------------------------------------------

    public bool IsNewWorldBossForLobby(bool saveLocal = false)
    {
        // Compares the last-seen world boss ID with the current one. The last-seen ID is stored in
        // PlayerPrefs under the player name plus a suffix, and GetInt returns 0 when it was never
        // stored. On a change, it saves the new ID if saveLocal is set, then reports new only if
        // the active character has reached the WB_DISPLAYBADGE_LEVEL formula value. The lobby and
        // badge variants use separate keys, so each is acknowledged on its own.
        int local_World_Boss_ID = UnityEngine.PlayerPrefs.GetInt(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.BaseInfo.mName + "Current_WorldBossID_Lobby");
        if (local_World_Boss_ID != LobbyInfo.General_CityInfo.mWorldBossID) {
            if (saveLocal) {
                UnityEngine.PlayerPrefs.SetInt(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.BaseInfo.mName + "Current_WorldBossID_Lobby", LobbyInfo.General_CityInfo.mWorldBossID);
            }

            return ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.Info.mLevel
                                >= (int)Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.WB_DISPLAYBADGE_LEVEL);
        }

        return false;
    }

    /// <summary>
    /// Same comparison as IsNewWorldBossForLobby, under its own key.
    /// </summary>
    public bool IsNewWorldBossForBadge(bool saveLocal = false)
    {
        int local_World_Boss_ID = UnityEngine.PlayerPrefs.GetInt(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.BaseInfo.mName + "Current_WorldBossID_Badge");
        if (local_World_Boss_ID != LobbyInfo.General_CityInfo.mWorldBossID) {
            if (saveLocal) {
                UnityEngine.PlayerPrefs.SetInt(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.BaseInfo.mName + "Current_WorldBossID_Badge", LobbyInfo.General_CityInfo.mWorldBossID);
            }

            return ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.Info.mLevel
                                >= (int)Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.WB_DISPLAYBADGE_LEVEL);
        }

        return false;
    }

    //--------------------------------------------------------------------------------------------------
    // CaluateColor
    //--------------------------------------------------------------------------------------------------
    // Text Color = green to red
    public static void SetCPTextWithColor(ref UILabel label, int cpmin, int cpmax, int curCP)
    {
        // Colors the minimum value by where curCP falls: green above cpmax, yellow within cpmin to
        // cpmax inclusive, red below cpmin. Example: cpmin 100, cpmax 200, curCP 150 gives
        // "[FFFF00]100[-]", where [-] ends the NGUI color tag.
        if (cpmax < curCP) {
            label.text = "[00FF00]" + cpmin + "[-]";  // green
        }
        else if (cpmin <= curCP && curCP <= cpmax) {
            label.text = "[FFFF00]" + cpmin + "[-]";  // yellow
        }
        else {
            label.text = "[FF0000]" + cpmin + "[-]";  // red
        }
    }

    /// <summary>
    /// Returns string 103114 when both attack and armor are below their minimums, 103112 for attack
    /// only, 103113 for armor only, and an empty string when neither is short.
    /// </summary>
    public static string GetCommentEnhanceGuide(int minAttack, int curAttack, int minArmor, int curArmor)
    {
        string enhanceGuid = string.Empty;
        if (curAttack < minAttack && curArmor < minArmor) {
            enhanceGuid = Singleton<DataMgr>.Inst.GetStringNameData(103114);
        }
        else if (curAttack < minAttack) {
            enhanceGuid = Singleton<DataMgr>.Inst.GetStringNameData(103112);
        }
        else if (curArmor < minArmor) {
            enhanceGuid = Singleton<DataMgr>.Inst.GetStringNameData(103113);
        }

        return enhanceGuid;
    }

    /// <summary>
    /// Picks the attack or defense jewel sprite. Rate abilities show as a percentage, so 0.5
    /// becomes "50%"; other values print as they are.
    /// </summary>
    public static void SetAbilityValue(ABILITY abilType, float value, ref UISprite sprite, ref UILabel label)
    {
        sprite.spriteName = AbilityMgr.IsElementaryAttackPower(abilType) ? "jewel_atk" : "jewel_def";
        label.text = AbilityMgr.IsRateValueElementary(abilType) ? value * 100f + "%" : value.ToString();
    }

    /// <summary>
    /// The current count is red when short and green when enough; the needed count stays uncolored.
    /// Example: 3 of 5 gives "[ff0000]3[-]/5".
    /// </summary>
    public static string GetColorStringBy(int curCnt, int needCnt)
    {
        // Red
        if (curCnt < needCnt) {
            return "[ff0000]" + curCnt + "[-]/" + needCnt;
        }
        // Green
        
        return "[00ff00]" + curCnt + "[-]/" + needCnt;
    }

    /// <summary>
    /// Wraps the text in green when condition is true, red otherwise.
    /// </summary>
    public static string SetColorBBCode(string str, bool condition)
    {
        return (condition ? "[00FF00]" : "[FF0000]") + str + "[-]";
    }

    //--------------------------------------------------------------------------------------------------
    // Get UI Color Text
    //--------------------------------------------------------------------------------------------------
    public UITextColorOption UITextColorOption
    {
        // Returns the cached color option without loading it, so it is null until one of the Get
        // methods below has run.
        get {
            return _uiTextColorOption;
        }
    }

    /// <summary>
    /// Color settings shared by all the text-color helpers, loaded on first use by
    /// initializeUITextColorOption.
    /// </summary>
    private static UITextColorOption _uiTextColorOption = null;

    private void initializeUITextColorOption()
    {
        // Loaded with the .asset extension. Nothing is instantiated or parented, unlike the
        // panels.
        _uiTextColorOption = AssetBundleMgr.LoadAssetUI<UITextColorOption>("UI/Controls/UITextColorOption", ".asset");
    }

    /// <summary>
    /// Each getter below makes sure the color option is loaded, then delegates to it.
    /// </summary>
    public Color GetTextColorBy(ITEMTYPE itemType, int starLv)
    {
        if (_uiTextColorOption == null) {
            initializeUITextColorOption();
        }

        return _uiTextColorOption.GetColorBy(itemType, starLv);
    }

    public string GetTextColorHexBy(ITEMTYPE itemType, int starLv)
    {
        if (_uiTextColorOption == null) {
            initializeUITextColorOption();
        }

        return _uiTextColorOption.GetHexColorBy(itemType, starLv);
    }

    /// <summary>
    /// Enhance, transcendence and reforge levels each get their colored text from the option asset.
    /// </summary>
    public string GetTextEnhanceLevel(int enhanceLevel)
    {
        if (_uiTextColorOption == null) {
            initializeUITextColorOption();
        }

        return _uiTextColorOption.GetTextColorEnhanceLevel(enhanceLevel);
    }

    public string GetTextTranscendenceLevel(int transcendenceLevel)
    {
        if (_uiTextColorOption == null) {
            initializeUITextColorOption();
        }

        return _uiTextColorOption.GetTextColorTranscendenceLevel(transcendenceLevel);
    }

    public string GetTextReforgeLevel(int reforgeLevel)
    {
        if (_uiTextColorOption == null) {
            initializeUITextColorOption();
        }

        return _uiTextColorOption.GetTextColorReforgeLevel(reforgeLevel);
    }

    public string GetTextColorMaxStamina()
    {
        if (_uiTextColorOption == null) {
            initializeUITextColorOption();
        }

        return _uiTextColorOption.GetTextColorMaxStamina();
    }

    public string GetTextColorGoodsSufficient()
    {
        if (_uiTextColorOption == null) {
            initializeUITextColorOption();
        }

        return _uiTextColorOption.GetTextColorGoodsSufficient();
    }

    public string GetTextColorBySpecialAbil()
    {
        if (_uiTextColorOption == null) {
            initializeUITextColorOption();
        }

        return _uiTextColorOption.GetTextColorBySpecialAbil();
    }

    public string GetTextColorByGoodSpecialAbil()
    {
        if (_uiTextColorOption == null) {
            initializeUITextColorOption();
        }

        return _uiTextColorOption.GetTextColorByGoodSpecialAbil();
    }

    public string GetTextColorByMainAbil()
    {
        if (_uiTextColorOption == null) {
            initializeUITextColorOption();
        }

        return _uiTextColorOption.GetTextColorByMainAbil();
    }

    public string GetTextColorByGoodMainAbil()
    {
        if (_uiTextColorOption == null) {
            initializeUITextColorOption();
        }

        return _uiTextColorOption.GetTextColorByGoodMainAbil();
    }

    public string GetTextColorByFixedSubAbil()
    {
        if (_uiTextColorOption == null) {
            initializeUITextColorOption();
        }

        return _uiTextColorOption.GetTextColorByFixedSubAbil();
    }

    public string GetTextColorByGoodFixedSubAbil()
    {
        if (_uiTextColorOption == null) {
            initializeUITextColorOption();
        }

        return _uiTextColorOption.GetTextColorByGoodFixedSubAbil();
    }

    public string GetTextColorByRandomSubAbil()
    {
        if (_uiTextColorOption == null) {
            initializeUITextColorOption();
        }

        return _uiTextColorOption.GetTextColorByRandomSubAbil();
    }

    public string GetTextColorByGoodRandomSubAbil()
    {
        if (_uiTextColorOption == null) {
            initializeUITextColorOption();
        }

        return _uiTextColorOption.GetTextColorByGoodRandomSubAbil();
    }

    public string GetTextColorByNewAbil()
    {
        if (_uiTextColorOption == null) {
            initializeUITextColorOption();
        }

        return _uiTextColorOption.GetTextColorByNewAbil();
    }

    public string GetTextColorByGoodAbil()
    {
        if (_uiTextColorOption == null) {
            initializeUITextColorOption();
        }

        return _uiTextColorOption.GetTextColorByGoodAbil();
    }

    public string GetTextColorByBadAbil()
    {
        if (_uiTextColorOption == null) {
            initializeUITextColorOption();
        }

        return _uiTextColorOption.GetTextColorByBadAbil();
    }

    /// <summary>
    /// Colors for the on and off text states, with the same lazy load.
    /// </summary>
    public Color GetColorTextOn()
    {
        if (_uiTextColorOption == null) {
            initializeUITextColorOption();
        }
        return _uiTextColorOption.ColorTextOn;
    }

    public Color GetColorTextOff()
    {
        if (_uiTextColorOption == null) {
            initializeUITextColorOption();
        }
        return _uiTextColorOption.ColorTextOff;
    }

    //--------------------------------------------------------------------------------------------------
    // Get Text UserInfo level
    //--------------------------------------------------------------------------------------------------
    public string GetStringUserInfoByLevel(string pre = "", string level = "", string userName = "")
    {
        // Without base info, it returns only pre and userName. Otherwise a nonempty name gets a
        // leading space, and level is parsed as an integer. At 50 or more, pre and level get the
        // max-level color and the name the normal color; lower levels use the normal color
        // throughout. Example: pre "Lv.", level "50", name "Name" gives max-color "Lv.50" followed
        // by normal-color " Name".
        if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.BaseInfo == null) {
            return pre + userName;
        }

        if (_uiTextColorOption == null) {
            initializeUITextColorOption();
        }

        if (!String.IsNullOrEmpty(userName)) {
            userName = " " + userName;
        }

        if (Int32.Parse(level) >= 50) {
            return _uiTextColorOption.GetTextColorPCMaxLevel() + pre + level + _uiTextColorOption.GetTextColorPCNormalLevel() + userName;
        }
        else {
            return _uiTextColorOption.GetTextColorPCNormalLevel() + pre + level + userName;
        }
    }

    //--------------------------------------------------------------------------------------------------
    // Get String RemainTime ex) 10일
    //--------------------------------------------------------------------------------------------------
    private void setStringRemainTime()
    {
        // Four format strings, from days down to seconds only. GetStringRemainTime picks one by
        // the largest nonzero unit.
        _strDDHHMMSS = Singleton<DataMgr>.Inst.GetStringNameData(101011);
        _strHHMMSS = Singleton<DataMgr>.Inst.GetStringNameData(101012);
        _strMMSS = Singleton<DataMgr>.Inst.GetStringNameData(101013);
        _strSS = Singleton<DataMgr>.Inst.GetStringNameData(101014);
    }

    /// <summary>
    /// Splits seconds into units with modulo arithmetic and formats with the largest nonzero unit.
    /// Example: 3725 gives day 0, hour 1, minute (3725 % 3600) / 60 = 2 and second 5, so the hour
    /// format is used with 1, 2 and 5. The int casts drop fractions, and 0 or less falls to the
    /// seconds format.
    /// </summary>
    public string GetStringRemainTime(float remainTime)
    {
        if (_strDDHHMMSS == null || _strHHMMSS == null || _strMMSS == null || _strSS == null) {
            setStringRemainTime();
        }
            
        int mDay = (int)(remainTime / 86400);
        int mHour = (int)((remainTime % 86400) / 3600);
        int mMin = (int)((remainTime % 3600) / 60);
        int mSec = (int)(remainTime % 60);
       

        if (mDay > 0) {
            return string.Format(_strDDHHMMSS, mDay, mHour, mMin, mSec);
        }
        else if (mHour > 0) {
            return string.Format(_strHHMMSS, mHour, mMin, mSec);
        }
        else if (mMin > 0) {
            return string.Format(_strMMSS, mMin, mSec);
        }
        else {
            return string.Format(_strSS, mSec);
        }
    }

    //--------------------------------------------------------------------------------------------------
    // Get Text Parts Type
    //--------------------------------------------------------------------------------------------------
    public string GetStringPartsType(MAJORPARTS parts)
    {
        // Weapon, armor and accessory have their own labels; any other part gets string 109002.
        switch (parts) {
            case MAJORPARTS.WEAPON:
                return Singleton<DataMgr>.Inst.GetStringNameData(109026);   // 무기

            case MAJORPARTS.ARMOR:
                return Singleton<DataMgr>.Inst.GetStringNameData(109027);   // 갑옷

            case MAJORPARTS.ACCESSORY:
                return Singleton<DataMgr>.Inst.GetStringNameData(109028);   // 악세서리

            default:
                return Singleton<DataMgr>.Inst.GetStringNameData(109002);   // 알수없음
        }
    }

    //--------------------------------------------------------
    // Tween
    //--------------------------------------------------------
    public static void BeginTweenByIndex(GameObject go, int eventIndex, DefaultDelegate delegateTweenEnd = null)
    {
        // Does nothing when the object has no UISequenceTweenEvent. Otherwise it begins the event
        // at eventIndex and passes the end callback.
        UISequenceTweenEvent tweenEvent = go.GetComponent<UISequenceTweenEvent>();
        if (tweenEvent == null) {
            return;
        }

        tweenEvent.Begin(eventIndex, delegateTweenEnd);
    }

    /// <summary>
    /// Same lookup as BeginTweenByIndex, but calls SequentiallyBegin instead of a single indexed
    /// event.
    /// </summary>
    public static void BeginSequentiallyTween(GameObject go, DefaultDelegate delegateTweenEnd = null)
    {
        UISequenceTweenEvent tweenEvent = go.GetComponent<UISequenceTweenEvent>();
        if (tweenEvent == null) {
            return;
        }

        tweenEvent.SequentiallyBegin(delegateTweenEnd);
    }

    /// <summary>
    /// Finds the NGUI camera for the "UI" layer once and caches it. If none is found, it logs a
    /// warning and searches again on the next call.
    /// </summary>
    public UICamera GetUICamera()
    {
        if (_uiCamera == null) {
            _uiCamera = UICamera.FindCameraForLayer(LayerMask.NameToLayer("UI"));
            if (_uiCamera == null) {
                UnityEngine.Debug.LogWarning("##[Warning] Not Find UI Camera.");
            }
        }

        return _uiCamera;
    }

    /// <summary>
    /// Turns mouse and touch input on for the UI camera when one exists.
    /// </summary>
    public void OnCameraUse(bool isUse = true)
    {
        if (GetUICamera() != null) {
            GetUICamera().useMouse = true;
            GetUICamera().useTouch = true;
        }
    }

    //--------------------------------------------------------
    // Tutorial
    //--------------------------------------------------------
    private static UITutorial _uiTutorial = null;

    /// <summary>
    /// Adopts the cleared list by reference. The previous list object is emptied first, which also
    /// affects any other holder of that list. The force flag is reset until the next
    /// CheckClearForceTutorial.
    /// </summary>
    public void InitTutorial(List<int> listClear)
    {
        if (ListTutorialClear != null) {
            ListTutorialClear.Clear();
        }
        
        ListTutorialClear = listClear;

        IsClearForceTutorial = false;
    }
    
    /// <summary>
    /// Forgets the cleared tutorials and the force flag, then stops any running tutorial and
    /// destroys the overlay.
    /// </summary>
    public void ClearUITutorial()
    {
        if (ListTutorialClear != null) {
            ListTutorialClear.Clear();
        }
        ListTutorialClear = null;

        IsClearForceTutorial = false;

        if (_uiTutorial == null) {
            return;
        }
        StopTutorial();
        UnityEngine.Object.Destroy(_uiTutorial.gameObject);
        _uiTutorial = null;
    }

    /// <summary>
    /// Unlike the other panels, the tutorial is loaded from its own bundle path and parented
    /// active.
    /// </summary>
    private void createUITutorial()
    {
        UITutorial tempInstance = AssetBundleMgr.LoadAsset<UITutorial>("assets/resources/uitutorial", "UITutorial/UITutorial", ".prefab", false, AssetBundleGroup.Normal);
        if (tempInstance == null) {
            UnityEngine.Debug.LogError("##[Error][Resources.Load]Fail UITutorial");
            return;
        }
        _uiTutorial = UnityEngine.Object.Instantiate(tempInstance) as UITutorial;
        setParentGameUIMgr(_uiTutorial.gameObject, "UITutorial", true);
    }

    /// <summary>
    /// Decides whether a tutorial should run now; returns true only when the overlay has started
    /// one. First it drops a stale IsTutorialing flag when no page info exists, and bails out
    /// without user or character info or tutorial data. It then refreshes the force flag. Next it
    /// starts the in-game battle tutorial, or elsewhere checks for remaining tutorials, the
    /// tutorial-stage and field-map redirects, and finally the overlay's general check. A failed
    /// start destroys the overlay, so the next call creates a new one.
    /// </summary>
    public bool CheckTutorial(bool isBattleTutorial = false)
    {
        if (_uiTutorial != null) {
            if (!_uiTutorial.IsExistUITutorialPageInfo()) {
                _uiTutorial.IsTutorialing = false;
            }
        }

        if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo == null || ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot == null || ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.Info == null) {
            return false;
        }

        List<TutorialData> list = Singleton<DataMgr>.Inst.GetTutorialDataList();
        if (list == null) {
            return false;
        }

        // 필수는 아니지만, 진입하면서 강제로 넘어가는 경우 체크해야함
        CheckClearForceTutorial();

        // 국가대항전 튜토리얼 외에 다른 튜토리얼이 진행되어 있으면, 튜토리얼이 시작되지 않아서 예외처리
        // 강제튜토리얼은 진행에 지장을 받지 않도록 함
        if (isBattleTutorial && ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.MySpace == MYSPACE.InGame) {
            // The battle-tutorial path runs whatever other tutorials are cleared; the overlay
            // itself decides through StartBattleTutorial.
            if (_uiTutorial == null) {
                createUITutorial();
            }
            if (!_uiTutorial.StartBattleTutorial()) {
                UnityEngine.Object.Destroy(_uiTutorial.gameObject);
                _uiTutorial = null;

				return false;
			}
        }
        else {
            // 로비, 전투 외 튜토리얼은 강제로 넘어갔으면 하지 않도록 함
            if (!isRemainTutorial(ListTutorialClear)) {
                // Nothing is left to run, so any overlay is removed and IsTutorialing reads false.
                if (_uiTutorial != null) {
                    UnityEngine.Object.Destroy(_uiTutorial.gameObject);
                    _uiTutorial = null;
                }
                return false;
            }

            // 전투 튜토리얼이 끝나지 않으면 무조건 스테이지로 이동
            if (checkMoveBattleTutorialStage(list)) {
                // Both redirects return false because this call started no overlay tutorial.
                return false;
            }

            if (checkMoveFieldMapTutorial(list)) {
                return false;
            }

            // 일반적인 튜토리얼
            if (_uiTutorial == null) {
                createUITutorial();
            }
            if (!_uiTutorial.CheckTutorial()) {
                UnityEngine.Object.Destroy(_uiTutorial.gameObject);
                _uiTutorial = null;

                return false;
            }
        }

        return true;
    }


    //--------------------------------------------------------
    // Tutorial Method
    //--------------------------------------------------------
    public bool IsTutorialing()
    {
        // False whenever the overlay does not exist.
        if (_uiTutorial == null)
            return false;

        return _uiTutorial.IsTutorialing;
    }

    /// <summary>
    /// Acts only on a running tutorial: marks it stopped and destroys the prefabs its pages
    /// created.
    /// </summary>
    private void StopTutorial()
    {
        if (!IsTutorialing()) {
            return;
        }

        _uiTutorial.IsStop = true;
        _uiTutorial.DestroyPrefabByTutorialPage();
    }

    /// <summary>
    /// Finds the tutorial of the given start type whose start argument, trimmed and lowercased,
    /// equals conditionArgu. conditionArgu itself is not normalized, so callers pass it in
    /// lowercase. No data or no match counts as cleared; otherwise the result is whether its group
    /// appears in ListTutorialClear.
    /// </summary>
    public bool IsClearTutorial(TUTORIALSTARTTYPE type, string conditionArgu)
    {
        List<TutorialData> list = Singleton<DataMgr>.Inst.GetTutorialDataByStartType(type);
        if (list == null) {
            return true;
        }

        TutorialData data = list.Find(delegate (TutorialData tempData)
        {
            return tempData.Start_Condition_Argu != null && tempData.Start_Condition_Argu.Trim().ToLower() == conditionArgu;
        });

        if (data == null) {
            return true;
        }

        return isClearTutorialByGroup(data.Index, ListTutorialClear);
    }

    /// <summary>
    /// Loads the first tutorial stage. It sets the normal stage type, makes the stage's spot
    /// current with its clear level reset to 0, points the spot at the stage, and starts the stage
    /// load with the given tip and starting gauge. With no tutorial stages, nothing happens.
    /// </summary>
    public void LoadSceneTutorialStage(int loadingTipIndex = 0, float startGaugeValue = 0)
    {
        List<StageData> listStageData = Singleton<DataMgr>.Inst.GetStageDataByStageType(STAGETYPE.TUTORIAL);

        if (listStageData != null && listStageData.Count > 0) {
            ImmortalMonoBehaviourSingleton<GameMgr>.Inst.StageType = STAGE_TYPE.Normal;
            SpotData spotData = Singleton<DataMgr>.Inst.GetSpotDataByStage(listStageData[0].Index);
            ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.SetCurrSpot(spotData.Index);
            ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.SetSpotClearLevel(spotData.Index, 0, 0);
            ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetCurrSpot().StageID = listStageData[0].Index;
            ImmortalMonoBehaviourSingleton<Loading>.Inst.LoadStage(listStageData[0].BackGroundScene_Name, listStageData[0].Prefap_Name, true, OPERATIONPOINT.Max, loadingTipIndex, startGaugeValue);
        }
    }

    /// <summary>
    /// Reports as cleared, through the overlay's network call, every type-2 tutorial with Save_Type
    /// above 0 not yet in ListTutorialClear. List.Find returns 0 when no element matches, so a
    /// nonzero result means the index is already listed.
    /// </summary>
    public void SaveForceTutorial()
    {
        List<TutorialData> list = Singleton<DataMgr>.Inst.GetTutorialDataByType(2);
        List<TutorialData> listTuto = list.FindAll(delegate (TutorialData tempData)
        {
            return tempData.Save_Type > 0;
        });
  
        for(int i = 0; i < listTuto.Count; i++) {
            if(listTuto[i] == null) {
                continue;
            }

            if(ListTutorialClear.Find(delegate (int type)
             {
                 return type == listTuto[i].Index;
             }) != 0)
            {
                continue;
            }
            _uiTutorial.OnNetModule_ClearTutorial(listTuto[i].Index);
        }
    }

    /// <summary>
    /// Forwards popup-open events to the overlay and is ignored when no overlay exists; the two
    /// methods below follow the same pattern.
    /// </summary>
    public void PopupOpenEventByTutorial(Type type, params object[] paramList)
    {
        if (_uiTutorial == null) {
            return;
        }

        _uiTutorial.PopupOpenEvent(type, paramList);
    }

    public void SendMessageTutorialByStartType(TUTORIALSTARTTYPE type, DefaultDelegate deleFinish = null)
    {
        if (_uiTutorial == null) {
            return;
        }

        _uiTutorial.OpenEventByStartType(type, deleFinish);
    }

    public void SendMessageTutorial(string methodName, object value = null)
    {
        if (_uiTutorial == null) {
            return;
        }

        // SendMessage with DontRequireReceiver, so a method name with no receiver is ignored
        // instead of logging an error.
        _uiTutorial.gameObject.SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// Resets the force flag. It is set again only when character info exists and the group of the
    /// tutorial returned for next index -1 is in the cleared list.
    /// </summary>
    public void CheckClearForceTutorial()
    {
        IsClearForceTutorial = false;

        if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo == null || ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot == null || ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.Info == null) {
            return;
        }

        TutorialData data = Singleton<DataMgr>.Inst.GetTutorialDataByNextIndex(-1);
        if (data != null && isClearTutorialByGroup(data.Index, ListTutorialClear)) {
            IsClearForceTutorial = true;
        }
    }

    /// <summary>
    /// Moves to the tutorial stage only in the lobby and only while no character has experience
    /// above 0. It also does not move when any tutorial with type 1, scene type 3, level limit -1
    /// and a save type other than -1 is already cleared. Otherwise it loads the stage with the
    /// loadingtip_10014 tip and a starting gauge of 1f, and returns true.
    /// </summary>
    private bool checkMoveBattleTutorialStage(List<TutorialData> listData)
    {
        // 로비만 계산함
        if (!ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.IsLobby()) {
            return false;
        }

        // 경험치를 얻은 캐릭터가 있으면 실행 안함
        for (int i = 0; i < ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.CharacterList.Count; i++) {
            if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.CharacterList[i] == null) {
                continue;
            }
            if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.CharacterList[i].Info.mExp > 0) {
                return false;
            }
        }


        // 강제 튜토리얼은 체크 안함
        List<TutorialData> listTemp = listData.FindAll(delegate (TutorialData data)
        {
            return data.Tutorial_Type == 1 && data.Scene_Type == 3 && data.Level_Limit == -1 && data.Save_Type != -1;
        });

        // 하나라도 종료된 튜토리얼이 있으면 이동하지 않음
        for (int i = 0; i < listTemp.Count; i++) {
            if (isClearTutorialByGroup(listTemp[i].Index, ListTutorialClear)) {
                return false;
            }
        }

        LoadSceneTutorialStage(NetIndexPool.T_UI.loadingtip_10014, 1f);
        return true;
    }

    /// <summary>
    /// Opens the field map when some popup tutorial (type 2) is still pending for the active
    /// character. It is skipped when the force tutorial is cleared, when MySpace is not Lobby, or
    /// while a tutorial runs.
    /// </summary>
    private bool checkMoveFieldMapTutorial(List<TutorialData> listData)
    {
        // 성단계가 아니면 실행 안함, 강제로 넘어가더라도 성으로 이동시킬 수 있음
        if (IsClearForceTutorial) {
            return false;
        }

        if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.MySpace != MYSPACE.Lobby) {
            return false;
        }

        if(IsTutorialing()) {
            return false;
        }

        // 팝업 튜토리얼만 체크함
        List<TutorialData> listTemp = listData.FindAll(delegate (TutorialData data)
        {
            return (data.Tutorial_Type == 2);
        });

        // A positive level limit below the character's level skips the entry: limit 10 is skipped
        // at level 12 and kept at level 8. A limit of 0 or less does not skip.
        for (int i = 0; i < listTemp.Count; i++) {
            // 레벨 제한이 있을 경우, 해당 레벨이 되지 않았으면 실행할 필요가 없음
            if (0 < listTemp[i].Level_Limit && listTemp[i].Level_Limit < ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.Info.mLevel) {
                continue;
            }

            // 알드로스, 크레아논 여부
            if (listTemp[i].Class_Limit != CHARACTERCLASS.COMMON && ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.Data.CharacterClass != listTemp[i].Class_Limit) {
                // COMMON tutorials apply to every class; the others apply only to the active
                // character's matching class.
                continue;
            }

            // 종료된 튜토리얼이면 실행하지 않음
            if (isClearTutorialByGroup(listTemp[i].Index, ListTutorialClear)) {
                continue;
            }

            //한마디로 조건이 하나라도 충족하면 fieldmap으로 가야됨
            MonoBehaviourSingleton<LobbyMgr>.Inst.ShowFieldMap();
            return true;
        }

        return false;
    }

    /// <summary>
    /// Group key of a tutorial index; tutorials that share it are treated as one in clear checks.
    /// </summary>
    private int getGroup(int index)
    {
        return Util.GetDigitVaule(index, 1000, 1000);
    }

    /// <summary>
    /// True when any cleared index has the same group as indexTutorial; an empty list gives false.
    /// </summary>
    private bool isClearTutorialByGroup(int indexTutorial, List<int> listClear)
    {
        for (int i = 0; i < listClear.Count; i++) {
            if (getGroup(indexTutorial) != getGroup(listClear[i])) {
                continue;
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Returns true while the force tutorial is not cleared. After that, it returns true only if
    /// some type-3 tutorial is not cleared and is open to the active character under the same level
    /// and class rules as checkMoveFieldMapTutorial.
    /// </summary>
    private bool isRemainTutorial(List<int> listClear)
    {

        if (!IsClearForceTutorial) {
            return true;
        }

        // 강제성 튜토리얼이면 강제성이 없는 튜토리얼을 모두 종료했는지 체크함
        List<TutorialData> list = Singleton<DataMgr>.Inst.GetTutorialDataByType(3);
        for (int i = 0; i < list.Count; i++) {
            if (list[i] == null) {
                continue;
            }

            if (isClearTutorialByGroup(list[i].Index, listClear)) {
                continue;
            }

            if (0 < list[i].Level_Limit && list[i].Level_Limit < ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.Info.mLevel) {
                continue;
            }

            if (list[i].Class_Limit != CHARACTERCLASS.COMMON && ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.Data.CharacterClass != list[i].Class_Limit) {
                continue;
            }

            return true;
        }

        return false;
    }

    //--------------------------------------------------------
    // UITween
    //--------------------------------------------------------
    public void AddTweener(GameObject go)
    {
        // Objects without a UITweener are ignored.
        UITweener tweener = go.GetComponent<UITweener>();
        if (tweener == null) {
            return;
        }

        if (_tweenerMap.ContainsKey(go.GetInstanceID())) {
            _tweenerMap[go.GetInstanceID()] = tweener;
        }
        else {
            _tweenerMap.Add(go.GetInstanceID(), tweener);
        }
    }

    /// <summary>
    /// Restarts every registered tweener from its beginning, so they play in step. Destroyed ones
    /// compare equal to null and are skipped, but they stay in the map until ClearTweener.
    /// </summary>
    public void SyncTweener()
    {
        foreach (KeyValuePair<int, UITweener> keyValue in _tweenerMap) {
            if (keyValue.Value == null) {
                continue;
            }

            keyValue.Value.ResetToForwardBeginning();
            keyValue.Value.PlayForward();
        }
    }

    /// <summary>
    /// Drops all registrations without touching the tweeners themselves.
    /// </summary>
    public void ClearTweener()
    {
        _tweenerMap.Clear();
    }

    //--------------------------------------------------------
    // AutoEquip Popup
    //--------------------------------------------------------
    public void CheckAutoEquipPopup()
    {
        // Does nothing while a tutorial runs. Otherwise, if the auto-equip popup is not open and
        // no repeat battle is running, it opens the popup with GameMgr's newly acquired equipment
        // and clears that list. If the popup is still not shown afterwards, or opening was
        // skipped, the field-map menu receives onConfirmAutoEquip directly.
        if (IsTutorialing()) {
        }
        else {
            if (!MonoBehaviourSingleton<LobbyMgr>.Inst.IsShowUIPopupBy("UIPopupAutoEquip")
                && !ImmortalMonoBehaviourSingleton<GameMgr>.Inst.IsRepeatBattle) {
                MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupAutoEquip", ImmortalMonoBehaviourSingleton<GameMgr>.Inst.AcquiredNewEquipItemList);
                ImmortalMonoBehaviourSingleton<GameMgr>.Inst.ClearAquiredNewEquipItemList();

                if (!MonoBehaviourSingleton<LobbyMgr>.Inst.IsShowUIPopupBy("UIPopupAutoEquip")) {
                    MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPage("UIFieldMapMenu", "onConfirmAutoEquip", null);
                }
            }
            else {
                MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPage("UIFieldMapMenu", "onConfirmAutoEquip", null);
            }
        }
    }

    //--------------------------------------------------------
    // StageCombo Color
    //--------------------------------------------------------
    public Color GetColorStageCombo(STAGECOMBO stageCombo)
    {
        // Combo values without a case fall back to the Good color.
        if (_uiTextColorOption == null) {
            initializeUITextColorOption();
        }

        switch (stageCombo) {
            case STAGECOMBO.GOOD:
                return _uiTextColorOption.ColorComboGood;

            case STAGECOMBO.GREAT:
                return _uiTextColorOption.ColorComboGreat;

            case STAGECOMBO.AMAZING:
                return _uiTextColorOption.ColorComboAmazing;

            case STAGECOMBO.PERFECT:
                return _uiTextColorOption.ColorComboPerfect;
        }

        return _uiTextColorOption.ColorComboGood;
    }

    //--------------------------------------------------------
    // LifeCycle
    //--------------------------------------------------------
    public static bool IsApplicationPause = false;

	/// <summary>
	/// On pause it pauses audio and, in game when not loading, pauses the stage: a tutorial through
	/// InGameMain.IsPaused, otherwise through the stage pause button handler. On resume it unpauses
	/// audio, and only a tutorial stage is unpaused here. In the lobby it acts on a pending native
	/// shortcut, or else refreshes the city info.
	/// </summary>
	void OnApplicationPause(bool pauseStatus)
    {
        IsApplicationPause = pauseStatus;
        UnityEngine.Debug.Log("##[Info] OnApplicationPause [App Pause : " + IsApplicationPause + "] [IsLoading : " + IsLoading + "]");

        UnityEngine.Debug.LogFormat("##[info] OnApplication : {0}", UnityEngine.Time.realtimeSinceStartup);

        // IsApplicationPause is recorded before this check, so it follows the app state even
        // before GameMgr exists.
        if (!GameMgr.IsExist) {
            return;
        }

        if (pauseStatus) {
            ImmortalMonoBehaviourSingleton<AudioMgr>.Inst.PlayPause();

            // 인게임
            if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.MySpace == MYSPACE.InGame) {
                if (IsLoading) {
                    return;
                }

                // 튜토리얼
                if (IsTutorialing()) {
                    MonoBehaviourSingleton<InGameMain>.Inst.IsPaused = pauseStatus;
                }
                else {
                    MonoBehaviourSingleton<InGameUIHandler>.Inst.OnButtonStagePause();
                }
            }
        }
        else {
            ImmortalMonoBehaviourSingleton<AudioMgr>.Inst.PlayUnPause();

            // UserInfo is null-checked only on resume; the pause branch reads it directly.
            if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo == null) {
                return;
            }

            // 인게임
            if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.MySpace == MYSPACE.InGame) {
                if (IsLoading) {
                    return;
                }

                // 튜토리얼
                if (IsTutorialing()) {
                    MonoBehaviourSingleton<InGameMain>.Inst.IsPaused = pauseStatus;
                }
            }
            // 로비
            else if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.IsLobby()) {
                // A shortcut other than 0 comes from the native side. Outside a tutorial, the
                // matching case closes all popups and opens the field map, inventory or mask
                // popup; the value is then reset to 0 and the city refresh below is skipped.
                // During a tutorial the shortcut is not acted on and is cleared at the end.
                int shortcut = Nativefunction.GetFlowShortCut();
                if (shortcut != 0) {
                    if (!IsTutorialing()) {
                        if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.IsLobby()) {
                            switch (shortcut) {
                                case NetIndexPool.E_UI.shorcutkey_1: {
                                        MonoBehaviourSingleton<LobbyMgr>.Inst.CloseAllPopup();
                                        MonoBehaviourSingleton<LobbyMgr>.Inst.ShowFieldMap();
                                    }
                                    break;

                                case NetIndexPool.E_UI.shorcutkey_2: {
                                        MonoBehaviourSingleton<LobbyMgr>.Inst.CloseAllPopup();
                                        MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupInventory");
                                    }
                                    break;

                                case NetIndexPool.E_UI.shorcutkey_3: {
                                        MonoBehaviourSingleton<LobbyMgr>.Inst.CloseAllPopup();
                                        MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupMask");
                                    }
                                    break;
                            }

                            Nativefunction.SetFlowShortCut(0);
                            return;
                        }
                    }
                }
                
                // 화면 복구시 
                if(MonoBehaviourSingleton<LobbyMgr>.Inst.RefreshCityInfo(true)) {
                    // Runs only when the city info refresh returns true. The top menu is
                    // refreshed, and with a popup open it is sent showCorpsBattleMenu with false.
                    MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPage("UICityTopMenu", "onRefreshUI");

                    if (MonoBehaviourSingleton<LobbyMgr>.Inst.IsExistOpenPopup()) {
                        MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPage("UICityTopMenu", "showCorpsBattleMenu", false);
                    }
                }

                Nativefunction.SetFlowShortCut(0);
            }
        }
    }

    /// <summary>
    /// Destroys the object, then unloads assets that are no longer referenced.
    /// </summary>
    private void destroyGameObject(GameObject go)
    {
        UnityEngine.Object.Destroy(go);
        go = null;
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Reparents a newly instantiated panel under this object, keeping the local position and
    /// rotation it had. It also forces scale to one, renames the object and sets its active state.
    /// The prefab values are read before reparenting, because setting transform.parent keeps the
    /// world pose and changes the local values, and they are written back afterwards.
    /// </summary>
    private void setParentGameUIMgr(GameObject go, string name, bool active)
    {
        _originPos = go.transform.localPosition;
        _originRot = go.transform.localEulerAngles;

        go.transform.parent = this.gameObject.transform;
        go.transform.localScale = Vector3.one;
        go.transform.localEulerAngles = _originRot;
        go.transform.localPosition = _originPos;
        go.gameObject.name = name;
        go.SetActive(active);
    }

    /// <summary>
    /// Drops the tutorial list reference, runs the base singleton teardown, then saves the badge
    /// state through UIBadgeMgr.
    /// </summary>
    void OnDestroy()
    {
        ListTutorialClear = null;

        base.OnDestroy();
        Singleton<UIBadgeMgr>.Inst.Save();
    }
}
