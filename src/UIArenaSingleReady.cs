using System;
using UnityEngine;

//-------------------------------------------------------------------------------
// 아레나 : 개인전 대전 준비
//-------------------------------------------------------------------------------

/// <summary>
/// Shows both fighters of an arena match found by the search, then starts the battle on the server
/// and loads the arena stage when the countdown ends.
/// </summary>
public class UIArenaSingleReady : BasePopup
{
    [SerializeField]
    private UILabel _lblMyClassName = null;
    [SerializeField]
    private UILabel _lblMyName = null;
    [SerializeField]
    private UILabel _lblMyRanking = null;
    [SerializeField]
    private UILabel _lblMyPoint = null;
    [SerializeField]
    private UILabel _lblMyAttack = null;
    [SerializeField]
    private UILabel _lblMyArmor = null;
    [SerializeField]
    private ManneguinChar _myChar = null;

    [SerializeField]
    private UILabel _lblTargetClassName = null;
    [SerializeField]
    private UILabel _lblTargetName = null;
    [SerializeField]
    private UILabel _lblTargetRanking = null;
    [SerializeField]
    private UILabel _lblTargetPoint = null;
    [SerializeField]
    private UILabel _lblTargetAttack = null;
    [SerializeField]
    private UILabel _lblTargetArmor = null;
    [SerializeField]
    private ManneguinChar _targetChar = null;

    // 이벤트 보너스
    [SerializeField]
    private GameObject _goEvent = null;
    [SerializeField]
    private UILabel _lblEventPlus = null;
    [SerializeField]
    private UILabel _lblEventMultiply = null;

    [SerializeField]
    private UILabel _lblCountDown = null;
    [SerializeField]
    private int _maxCountDown = 5;
    [SerializeField]
    private float _countDownInterval = 0.4f;
    private int _countDown;

    /// <summary>The browsed opponent; null when the search found a bot.</summary>
    private masquerade_netmodule.PVPPresetInfo _enemyInfo = null;

    /// <summary>
    /// Drops every reference the popup holds once Unity destroys it.
    /// </summary>
    private void OnDestroy() //! OnDestroy
    {
        _lblMyClassName = null;
        _lblMyName = null;
        _lblMyRanking = null;
        _lblMyPoint = null;
        _lblMyAttack = null;
        _lblMyArmor = null;
        _myChar = null;
        _lblTargetClassName = null;
        _lblTargetName = null;
        _lblTargetRanking = null;
        _lblTargetPoint = null;
        _lblTargetAttack = null;
        _lblTargetArmor = null;
        _targetChar = null;
        _goEvent = null;
        _lblEventPlus = null;
        _lblEventMultiply = null;
        _lblCountDown = null;
        _enemyInfo = null;
    }

    /// <summary>
    /// paramList: my ranking info, the browsed opponent (null for a bot), the event's added points
    /// and its point multiplier.
    /// </summary>
    public override bool Init(params object[] paramList)//! Init
    {
        base.Init(paramList);

        // A wrong count or wrong boxed type in paramList throws inside this try. The exception is
        // reported and Init returns false.
        try
        {
            masquerade_netmodule.RankingInfo myRankingInfo = (masquerade_netmodule.RankingInfo)paramList[0];
            // A null opponent is allowed and means a bot fights instead.
            _enemyInfo = (masquerade_netmodule.PVPPresetInfo)paramList[1];
            // The unboxing casts need the exact boxed types: an int here and a float below. A
            // boxed double or short throws.
            int plusEventFactor = (int)paramList[2];
            float multiplyEventFactor = (float)paramList[3];

            MyInfo(myRankingInfo);
            if (_enemyInfo != null)
                EnemyInfo();
            else
                BotInfo();

            // The event panel shows only when the event adds points or multiplies by more than 1.
            // Both labels are filled either way, for example "+0" and "x1".
            _goEvent.SetActive(plusEventFactor > 0 || multiplyEventFactor > 1f);
            _lblEventPlus.text = "+" + plusEventFactor;
            _lblEventMultiply.text = "x" + multiplyEventFactor;

            _countDown = _maxCountDown;
            _lblCountDown.text = _maxCountDown.ToString();
            // The method is called by its name as a string, so renaming invokeCountDown breaks the
            // countdown. With the defaults of 5 and 0.4 the label steps 5, 4, 3, 2, 1, and the
            // fifth tick starts the battle about 2 seconds after Init. The interval is measured in
            // scaled time.
            InvokeRepeating("invokeCountDown", _countDownInterval, _countDownInterval);

            return true;
        }
        catch (System.Exception e)
        {
            CrashReportToolWrapper.LogHandledException(e);
            return false;
        } //! try ∼ catch
    }

    private void MyInfo(masquerade_netmodule.RankingInfo myRankingInfo)
    {
        _lblMyClassName.text = DataMgr.Inst.GetStringNameData(GameMgr.Inst.UserInfo.ActiveCharacterID);
        _lblMyName.text = GameMgr.Inst.UserInfo.BaseInfo.mName;
        _lblMyRanking.text = myRankingInfo.mRanking.ToString();
        _lblMyPoint.text = GameMgr.Inst.UserInfo.PVPPoint.ToString();
        // Equipped items are applied to the character's properties before attack and armor are
        // read from them.
        ItemMgr.ApplyEquippedItemsToCharProp();
        _lblMyAttack.text = GameMgr.Inst.UserInfo.ActiveCharacterSlot.CharProp.GetAttackPower().ToString("#,0");
        _lblMyArmor.text = GameMgr.Inst.UserInfo.ActiveCharacterSlot.CharProp.GetBaseArmorPower().ToString("#,0");
        _myChar.InitDataByMask(GameMgr.Inst.UserInfo.ActiveCharacterSlot.CharProp.CharClass, GameMgr.Inst.UserInfo.UsingPresetInfo.mMaskID);
        _myChar.Show(true);
    }

    private void EnemyInfo()
    {
        masquerade_netmodule.OtherUserPresetInfo enemy = _enemyInfo.mPVPUserInfo;
        _lblTargetClassName.text = DataMgr.Inst.GetStringNameData(enemy.mCharID);
        _lblTargetName.text = enemy.mUserName;
        _lblTargetRanking.text = _enemyInfo.mPVPRanking.ToString();
        _lblTargetPoint.text = _enemyInfo.mPVPPoint.ToString();
        CharacterProperty charProp = ItemMgr.GetOtherUserCharProp(enemy);
        // When no property can be built for the opponent, attack and armor both show 0.
        _lblTargetAttack.text = (null != charProp) ? charProp.GetAttackPower().ToString("#,0") : "0";
        _lblTargetArmor.text = (null != charProp) ? charProp.GetBaseArmorPower().ToString("#,0") : "0";

        PCData character = DataMgr.Inst.GetPCData(enemy.mCharID);
        // Without PC data for the opponent's character, the target mannequin stays hidden.
        if (null != character)
        {
            _targetChar.InitDataByMask(character.CharacterClass, enemy.mMaskID);
            _targetChar.Show(true);
        }
    }

    /// <summary>A bot of the BOT table stands in for the opponent; its ranking and points are not told.</summary>
    private void BotInfo()
    {
        // The random pick is stored on GameMgr, so later code reads the same bot that is shown
        // here.
        BOTData bot = DataMgr.Inst.GetRandomBOTData();
        PVPBOTInfo botInfo = new PVPBOTInfo();
        botInfo.Nickname = DataMgr.Inst.GetStringNameData(bot.StringIndex);
        botInfo.CharClass = bot.CharacterClass;
        botInfo.Level = bot.BotLv;
        botInfo.MaskIndex = bot.MaskIndex;
        botInfo.SpecialSkillIndex = bot.SpecialSkillIndex;
        GameMgr.Inst.PVPBotCharInfo = botInfo;

        PCData character = DataMgr.Inst.GetPCData(bot.CharacterClass);
        CharacterProperty charProp = new CharacterProperty(character, bot.BotLv);
        _lblTargetClassName.text = DataMgr.Inst.GetStringNameData(character.Index);
        _lblTargetName.text = botInfo.Nickname;
        _lblTargetRanking.text = string.Empty;
        _lblTargetPoint.text = string.Empty;
        _lblTargetAttack.text = charProp.GetAttackPower().ToString("#,0");
        _lblTargetArmor.text = charProp.GetBaseArmorPower().ToString("#,0");
        _targetChar.InitDataByMask(bot.CharacterClass, bot.MaskIndex);
        _targetChar.Show(true);
    }

    private void invokeCountDown()
    {
        // The battle starts on the tick after the label shows 1, so 0 is never displayed.
        if (_countDown <= 1)
        {
            // The invoke is cancelled first so that no later tick can enter startBattle a second
            // time.
            CancelInvoke("invokeCountDown");
            startBattle();
        }
        else
        {
            _countDown--;
            _lblCountDown.text = _countDown.ToString();
        }
    }

    //-------------------------------------------------------------------------------
    // 대전 시작 : 검색된 상대(봇은 0)로 서버에 시작을 알리고 아레나 스테이지를 읽는다.
    //-------------------------------------------------------------------------------
    private void startBattle() //! startBattle
    {
        // A bot is sent to the server as opponent index 0.
        masquerade_netmodule.Res_PVP_StartBattle res = NetModule.PVP_StartBattle((_enemyInfo != null) ? _enemyInfo.mPVPUserInfo.mUserIdx : 0);
        // A null reply means no connection. This failure and a non-zero result both close the
        // popup without starting a battle.
        if (null == res)
        {
            GameUIMgr.Inst.ShowAlertDisconnectedMsgbox();
            LobbyMgr.Inst.CloseUIPopup(this);
            return;
        }
        else if (0 != res.mResult)
        {
            ShowServerErrorMessageBox(res.mResult);
            LobbyMgr.Inst.CloseUIPopup(this);
            return;
        }

        // GameMgr's match state is written only after the server accepted the start. A failed
        // start leaves it as it was.
        GameMgr.Inst.PVPEnemyCharInfo = (_enemyInfo != null) ? _enemyInfo.mPVPUserInfo : null;
        GameMgr.Inst.IsPVPEnemyBOT = (_enemyInfo == null);
        GameMgr.Inst.StageType = STAGE_TYPE.PVP_PERSONAL;
        GameMgr.Inst.BattleSesssionKey = res.mPVPSessionKey;

        // Both mannequins are hidden before the stage load begins.
        _myChar.Show(false);
        _targetChar.Show(false);

        ArenaData ad = DataMgr.Inst.GetArenaData(PVPTYPE.PERSONAL);
        StageData sd = DataMgr.Inst.GetStageData(ad.StageIndex);
        Loading.Inst.LoadStage(sd.BackGroundScene_Name, sd.Prefap_Name);
    }

    /// <summary>전투 시작 전에는 닫지 않는다 (서치 팝업과 같이).</summary>
    public override void OnClick_Exit()
    {
        return;
    }
}
