/*
 * Shows the player and the chosen plunder defender side by side, counts down, then loads the
 * plunder battle stage. Init takes a PlunderMineInfo and a long town ID and asks the server to
 * start the plunder. It stores the returned plunder index, defender info, mine index, stage type
 * and session key on GameMgr before filling both sides. A repeating invoke lowers the label once
 * per interval, and when the count reaches 1 it cancels itself and calls startPlunder.
 */
using System;
using UnityEngine;

//-------------------------------------------------------------------------------
// 채굴소 : 탈취전 시작
//-------------------------------------------------------------------------------

public class UIPopupMinePlunderStart : BasePopup
{
    [SerializeField]
    public UILabel MyClassName = null;
    [SerializeField]
    public UILabel MyName = null;
    [SerializeField]
    public ManneguinChar MyChar = null;
    [SerializeField]
    private UILabel _lblMyAttack = null;
    [SerializeField]
    private UILabel _lblMyArmor = null;

    [SerializeField]
    public UILabel TargetClassName = null;
    [SerializeField]
    public UILabel TargetName = null;
    [SerializeField]
    public ManneguinChar TargetChar = null;
    [SerializeField]
    private UILabel _lblTargetAttack = null;
    [SerializeField]
    private UILabel _lblTargetArmor = null;

    [SerializeField]
    private UILabel _lblCountDown = null;
    /// <summary>
    /// The starting number on the label; the number of ticks before the stage loads follows from
    /// it.
    /// </summary>
    [SerializeField]
    private int _maxCountDown = 5;
    /// <summary>
    /// Seconds between ticks, and also the delay before the first tick.
    /// </summary>
    [SerializeField]
    private float _countDownInterval = 0.4f;
    private int _countDown;

    private masquerade_netmodule.PlunderMineInfo _plunderMineInfo = null;

    private void OnDestroy() //! OnDestroy
    {
        MyClassName = null;
        MyName = null;
        MyChar = null;
        TargetClassName = null;
        TargetName = null;
        TargetChar = null;
        _plunderMineInfo = null;
    }

    public override bool Init(params object[] paramList)//! Init
    {
        base.Init(paramList);

        try
        {
            _plunderMineInfo = (masquerade_netmodule.PlunderMineInfo)paramList[0];
            // Must be a boxed long; a boxed int throws InvalidCastException here, which the catch
            // turns into a false result.
            long plunderTownID = (long)paramList[1];

            masquerade_netmodule.Res_Mine_PlunderStart res = NetModule.Mine_PlunderStart(plunderTownID, _plunderMineInfo.mMineIdx);

            if (null == res)
            {
                GameUIMgr.Inst.ShowAlertDisconnectedMsgbox();
                return false;
            }
            else if (0 != res.mResult)
            {
                GameUIMgr.Inst.ShowServerErrorMessageBox(res.mResult);
                return false;
            }

            // The battle state is written to GameMgr only after a successful response, before any
            // label is filled.
            GameMgr.Inst.PlunderIdx = res.mPlunderIdx;
            GameMgr.Inst.PVPEnemyCharInfo = res.mDefenseUserInfo;
            GameMgr.Inst.IsPVPEnemyBOT = false;
            GameMgr.Inst.MineIdx = _plunderMineInfo.mMineIdx;
            GameMgr.Inst.StageType = STAGE_TYPE.PVP_PLUNDER;
            GameMgr.Inst.BattleSesssionKey = res.mPlunderSessionKey;

            MyClassName.text = DataMgr.Inst.GetStringNameData(GameMgr.Inst.UserInfo.ActiveCharacterID);
            MyName.text = GameMgr.Inst.UserInfo.BaseInfo.mName;
            // Runs before the attack and armor reads below, which come from the same CharProp.
            ItemMgr.ApplyEquippedItemsToCharProp();
            _lblMyAttack.text = GameMgr.Inst.UserInfo.ActiveCharacterSlot.CharProp.GetAttackPower().ToString("#,0");
            _lblMyArmor.text = GameMgr.Inst.UserInfo.ActiveCharacterSlot.CharProp.GetBaseArmorPower().ToString("#,0");
            MyChar.InitDataByMask(GameMgr.Inst.UserInfo.ActiveCharacterSlot.CharProp.CharClass, GameMgr.Inst.UserInfo.UsingPresetInfo.mMaskID);
            MyChar.Show(true);

            TargetClassName.text = DataMgr.Inst.GetStringNameData(res.mDefenseUserInfo.mCharID);
            TargetName.text = res.mDefenseUserInfo.mUserName;
            CharacterProperty charProp = ItemMgr.GetOtherUserCharProp(res.mDefenseUserInfo);
            // With no property data for the defender, both stats show "0".
            if (null != charProp)
            {
                _lblTargetAttack.text = charProp.GetAttackPower().ToString("#,0");
                _lblTargetArmor.text = charProp.GetBaseArmorPower().ToString("#,0");
            }
            else
            {
                _lblTargetAttack.text = "0";
                _lblTargetArmor.text = "0";
            }

            PCData character = DataMgr.Inst.GetPCData(res.mDefenseUserInfo.mCharID);
            // The defender mannequin is set up and shown only when PCData exists for its character
            // ID.
            if (null != character)
            {
                TargetChar.InitDataByMask(character.CharacterClass, res.mDefenseUserInfo.mMaskID);
                TargetChar.Show(true);
            }

            _countDown = _maxCountDown;
            _lblCountDown.text = _maxCountDown.ToString();
            // With the defaults (5 and 0.4), the label shows 5 at once, then 4, 3, 2 and 1 at 0.4,
            // 0.8, 1.2 and 1.6 seconds, and the tick at 2.0 seconds starts the plunder.
            InvokeRepeating("invokeCountDown", _countDownInterval, _countDownInterval);


            return true;
        }
        catch (System.Exception e)
        {
            CrashReportToolWrapper.LogHandledException(e);
            return false;
        } //! try ∼ catch
    }

    private void invokeCountDown()
    {
        if (_countDown <= 1)
        {
            // The invoke is cancelled before startPlunder so the stage load is requested only
            // once; the string must match the method name.
            CancelInvoke("invokeCountDown");
            startPlunder();
        }
        else
        {
            _countDown--;
            _lblCountDown.text = _countDown.ToString();
        }
    }

    //-------------------------------------------------------------------------------
    // 탈취 시작
    //-------------------------------------------------------------------------------
    private void startPlunder() //! startPlunder
    {
        MyChar.Show(false);
        TargetChar.Show(false);

        ArenaData ad = DataMgr.Inst.GetArenaData(PVPTYPE.PLUNDER);
        // The stage comes from the PLUNDER arena entry; a null ad or sd throws here because
        // nothing catches it.
        StageData sd = DataMgr.Inst.GetStageData(ad.StageIndex);

        Loading.Inst.LoadStage(
            sd.BackGroundScene_Name
            , sd.Prefap_Name
        );
    }
}
