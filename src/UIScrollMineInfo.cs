/*
 * Draws one row of the mine list from a MineInfo and opens the matching popup when tapped. Init
 * looks up the defender's character properties, sets the new badge, and dispatches on mMineType to
 * one of four setters that switch sprites, labels and the attack and armor groups. The empty,
 * plunder and digging setters store a remaining time that Update counts down each frame into an
 * hours or minutes label. When a digging mine reaches zero, Update marks it complete in place and
 * redraws the row as finished.
 */
using System;
using masquerade_netmodule;
using UnityEngine;

public class UIScrollMineInfo : UIScrollListBase
{
    [SerializeField]
    private NSUIBadgeButton _btnBadge = null;

    public UISprite CharImage = null;

    public UISprite BackImage = null;

    // 완료 상태 이면 노출되는 사인
    public UISprite FinishImage = null;

    public UILabel RemainTimeText = null;

    public UILabel StatusText = null;

    // 공격력, 방어력은 광산초기화중, 광산이 없을때는 안보이게 해야한다.
    public GameObject AttackObject = null;

    public UILabel AttackLabel = null;

    public GameObject ArmorObject = null;

    public UILabel ArmorLabel = null;

    // 자신의 광산정보가 노출될 수 있도록 참조함.
    private MineInfo _mineInfo = null;

    /// <summary>
    /// Seconds left on the row's timer; only Update counts it down, and only while it is positive.
    /// </summary>
    private float _remainTime = 0f;

    /// <summary>
    /// Looked up in Init; null when the mine has no defender, in which case the attack and armor
    /// getters return 0.
    /// </summary>
    private CharacterProperty _defenderCharProp;

    private void OnDestroy()
    {
        CharImage = null;
        BackImage = null;
        FinishImage = null;
        RemainTimeText = null;
        StatusText = null;
        AttackObject = null;
        AttackLabel = null;
        ArmorObject = null;
        ArmorLabel = null;
        _mineInfo = null;
    }

    /// <summary>
    /// Stores the MineInfo and fills the row for its type. Any exception is logged and makes Init
    /// return false, and a type outside the four cases leaves the row's widgets unchanged.
    /// </summary>
    public bool Init(GameObject parentUI, MineInfo mineInfo)
    {
        try
        {
            _mineInfo = mineInfo;

            // 방어자 없을수도 있음.
            if (_mineInfo.mineDefenserInfo != null)
            {
                _defenderCharProp = ItemMgr.GetOtherUserCharProp(_mineInfo.mineDefenserInfo.mUserIdx);
            }
            else
            {
                _defenderCharProp = null;
            }

            checkBadge(_mineInfo);

            switch (mineInfo.mMineType)
            {
                case (byte)MINE_TYPE.EMPTY:
                    setEmptyMineInfo(mineInfo.mRemainTime);
                    break;
                case (byte)MINE_TYPE.DIG:
                    setProgressMineInfo(mineInfo.mRemainTime, mineInfo.mineDefenserInfo.mUsingCharacterID, mineInfo.mineDefenserInfo.mNickname,
                        getDefenderCharAttack(), getDefenderCharArmor());
                    break;
                case (byte)MINE_TYPE.OPERATION_COMPLETE:
                    setCompelteMineInfo(mineInfo.mineDefenserInfo.mUsingCharacterID, mineInfo.mineDefenserInfo.mNickname,
                        getDefenderCharAttack(), getDefenderCharArmor());
                    break;
                case (byte)MINE_TYPE.PLUNDER:
                    setPlunderMineInfo(mineInfo.mRemainTime);
                    break;
            }
        }
        catch (System.Exception exception)
        {
            CrashReportToolWrapper.LogHandledException(exception);
            return false;
        }
        return true;
    }

    /// <summary>
    /// Counts down and redraws the time label each frame while time remains, rounding up. For
    /// example, 5400 seconds reads 2 with string 112105 and 90 seconds reads 2 with 112106. It uses
    /// Time.deltaTime, so it follows scaled time.
    /// </summary>
    private void Update()
    {
        if (_remainTime > 0)
        {
            RemainTimeText.gameObject.SetActive(true);
            _remainTime -= UnityEngine.Time.deltaTime;

            if (_remainTime >= 3600)
            {
                RemainTimeText.text = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(112105),
                    (int)Math.Ceiling(_remainTime / 3600f));
            }
            else
            {
                RemainTimeText.text = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(112106),
                    (int)Math.Ceiling(_remainTime / 60f));
            }

            // A digging mine that reaches zero becomes OPERATION_COMPLETE on the shared MineInfo
            // and is redrawn as finished. Empty and plunder rows simply stop with their last
            // label.
            if (_mineInfo.mMineType == (byte)MINE_TYPE.DIG &&
                _remainTime <= 0f)
            {
                _mineInfo.mMineType = (byte)MINE_TYPE.OPERATION_COMPLETE;
                setCompelteMineInfo(_mineInfo.mineDefenserInfo.mUsingCharacterID, _mineInfo.mineDefenserInfo.mNickname,
                        getDefenderCharAttack(), getDefenderCharArmor());
            }
        }
    }

    /// <summary>
    /// Rounds the defender's attack power to the nearest int, or returns 0 without properties.
    /// </summary>
    private int getDefenderCharAttack()
    {
        if (_defenderCharProp == null)
            return 0;

        return Mathf.RoundToInt(_defenderCharProp.GetAttackPower());
    }

    /// <summary>
    /// Same as getDefenderCharAttack, but for base armor power.
    /// </summary>
    private int getDefenderCharArmor()
    {
        if (_defenderCharProp == null)
            return 0;

        return Mathf.RoundToInt(_defenderCharProp.GetBaseArmorPower());
    }

    /// <summary>
    /// Empty mine: hides the finish sign and the stats, shows the empty sprites and string 112403,
    /// and starts the timer.
    /// </summary>
    private void setEmptyMineInfo(float remainTime)
    {
        FinishImage.gameObject.SetActive(false);
        AttackObject.gameObject.SetActive(false);
        ArmorObject.gameObject.SetActive(false);
        CharImage.spriteName = "mine_icon_empty";
        BackImage.spriteName = "mine_empty";
        RemainTimeText.gameObject.SetActive(true);
        _remainTime = remainTime;
        StatusText.text = Singleton<DataMgr>.Inst.GetStringNameData(112403);
    }

    /// <summary>
    /// Plunder mine: the same layout as an empty mine, but with the attack sprites and string
    /// 112404.
    /// </summary>
    private void setPlunderMineInfo(float remainTime)
    {
        FinishImage.gameObject.SetActive(false);
        AttackObject.gameObject.SetActive(false);
        ArmorObject.gameObject.SetActive(false);
        CharImage.spriteName = "mine_icon_attack";
        BackImage.spriteName = "mine_attack";
        RemainTimeText.gameObject.SetActive(true);
        _remainTime = remainTime;
        StatusText.text = Singleton<DataMgr>.Inst.GetStringNameData(112404);
    }

    /// <summary>
    /// Digging mine: the defender's character portrait, the nickname as status, visible attack and
    /// armor, and a started timer.
    /// </summary>
    private void setProgressMineInfo(float remainTime, int charID, string nickName, int attack, int armor)
    {
        FinishImage.gameObject.SetActive(false);
        ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetImageByCharacterID(ref CharImage, charID);
        BackImage.spriteName = "mine_mine";
        RemainTimeText.gameObject.SetActive(true);
        _remainTime = remainTime;
        StatusText.text = nickName;
        AttackObject.gameObject.SetActive(true);
        AttackLabel.text = attack.ToString();
        ArmorObject.gameObject.SetActive(true);
        ArmorLabel.text = armor.ToString();
    }

    /// <summary>
    /// Finished mine: the finish sign and sprite, string 112405 in the time label, and the
    /// defender's portrait, nickname and stats.
    /// </summary>
    private void setCompelteMineInfo(int charID, string nickName, int attack, int armor)
    {
        FinishImage.gameObject.SetActive(true);
        ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetImageByCharacterID(ref CharImage, charID);
        BackImage.spriteName = "mine_mine_finish";
        RemainTimeText.gameObject.SetActive(true);

        RemainTimeText.text = Singleton<DataMgr>.Inst.GetStringNameData(112405);

        StatusText.text = nickName;
        AttackObject.gameObject.SetActive(true);
        AttackLabel.text = attack.ToString();
        ArmorObject.gameObject.SetActive(true);
        ArmorLabel.text = armor.ToString();
    }

    /// <summary>
    /// Passes this row's own MineInfo object to the opened popup, so changes that popup makes to
    /// it, such as the progress popup marking it complete, are seen by this row.
    /// </summary>
    public void OnClick_MineInfo()
    {
        switch (_mineInfo.mMineType)
        {
            case (byte)MINE_TYPE.EMPTY:
                // 광산 설치팝업 
                MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupMineDefense", _mineInfo);
                break;
            case (byte)MINE_TYPE.DIG:
            case (byte)MINE_TYPE.OPERATION_COMPLETE:
                // 채굴 내용보여주는 팝업
                MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupMineProgress", _mineInfo);
                break;
            case (byte)MINE_TYPE.PLUNDER:
                // 약탈 대상 광산 보여주는 팝업
                MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupMinePlunderTarget", _mineInfo);
                break;
        }
    }

    /// <summary>
    /// Builds the PlayerPrefs key that stores a mine's new-badge flag.
    /// </summary>
    private string getMineBadgeKey(long mMineIdx)
    {
        return "UIMineBadge_" + mMineIdx;
    }

    /// <summary>
    /// For any type but DIG, the new badge shows only when its key is missing, and the key is then
    /// written so later calls hide it; digging mines never show it. The key uses the mine index
    /// plus 3, so mine 10 uses UIMineBadge_13.
    /// </summary>
    private void checkBadge(MineInfo mineInfo)
    {
        if (mineInfo.mMineType != (byte)MINE_TYPE.DIG)
        {
            string key = getMineBadgeKey(mineInfo.mMineIdx+3);
            if (PlayerPrefs.HasKey(key) == false)
            {
                GlobalFunction.SetPlayerPrefsBool(key, true);
                _btnBadge.ShowBadegeNew(true);
            }
            else
            {
                _btnBadge.ShowBadegeNew(false);
            }
        }
        else
        {
            _btnBadge.ShowBadegeNew(false);
        }
    }

    /// <summary>
    /// Deletes the key built from the index exactly as passed.
    /// </summary>
    private void deleteBadgeKey(long mMineIdx)
    {
        PlayerPrefs.DeleteKey(getMineBadgeKey(mMineIdx));
    }
}
