/*
 * Shows the level-up popup: the new level, the ruby and stamina rewards, attack, armor and life
 * before and after for the active character's class, and either the skill gained at this level or
 * the next level that grants one. Init stores the callbacks, syncs ruby from the server, adds the
 * stamina reward locally, places a pooled background, fills the stat and skill rows and may flag
 * the beginner shop popup. A newly shown skill is also equipped into the first empty slot of the
 * current preset through a server call. OnClick_Confirm closes the popup and runs the callbacks.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using masquerade;

public class UITooltipLevelUp : MonoBehaviour
{
    // ----------------------------------------------
    // Components
    // ----------------------------------------------
    [SerializeField]
    private UILabel _lblLevel;
    [SerializeField]
    private UILabel _lblRubyValue;
    [SerializeField]
    private UILabel _lblStaminaValue;
    [SerializeField]
    private UILevelUpStat[] _levelUpStates;
    [SerializeField]
    private NSUIEffect _goFX;

    [SerializeField]
    private UISprite _sprSkill;
    [SerializeField]
    private UILabel _lblSkill;
    [SerializeField]
    private UISprite _sprElement;
    [SerializeField]
    private UILabel _lblElement;
    [SerializeField] private UILabel _lblNoSkill;
    [SerializeField] private GameObject _grpSkill;

    /// <summary>
    /// The bool that _delegateConfirmFunc returns decides in OnClick_Confirm whether
    /// _delegateLevelUpFinishFunc also runs.
    /// </summary>
    private BoolDelegate _delegateConfirmFunc;
    private DefaultDelegate _delegateLevelUpFinishFunc;
    /// <summary>
    /// DelegateOnFinishEffect is set by the caller and runs each time the effect reports that it
    /// has finished.
    /// </summary>
    public DefaultDelegate DelegateOnFinishEffect = null;

    private UIPanel _myself = null;
    private UIPanel _backPanel = null;

    /// <summary>
    /// _isFinishEffect is cleared when the effect starts and set when it finishes.
    /// </summary>
    private bool _isFinishEffect = false;

    DefaultDelegate _deleFirstTakeSkill = null;

    private List<UILabelStatData> _labelStatDataList = new List<UILabelStatData>();

    void OnEnable()
    {
        // The effect replays every time this object is enabled, with OnFinishEffect as its
        // completion callback.
        if (_goFX != null)
        {
            _goFX.Play(OnFinishEffect);
            _isFinishEffect = false;
        }
    }

    public void OnFinishEffect()
    {
        _isFinishEffect = true;
        if(DelegateOnFinishEffect != null)
        {
            DelegateOnFinishEffect();
        }
    }
    //---------------------------------------------------------------------
    // Public : Init
    //---------------------------------------------------------------------
    public void Init(int curLevel, BoolDelegate delegateConfirmFunc, DefaultDelegate deleFirstTakeSkill, int skillindex = 0, DefaultDelegate levelUpFinish=null)
    {
        _delegateConfirmFunc = delegateConfirmFunc;
        _deleFirstTakeSkill = deleFirstTakeSkill;
        _delegateLevelUpFinishFunc = levelUpFinish;

        // GameUIMgr builds the level label from the level alone, with empty strings on both sides.
        _lblLevel.text = ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetStringUserInfoByLevel(string.Empty, curLevel.ToString(), string.Empty);
        // The reward labels show the formula values cast to int, dropping any fraction.
        _lblRubyValue.text = Text.Str((int)Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.LEVELUP_REWARD_RUBY));
        _lblStaminaValue.text = Text.Str((int)Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.LEVELUP_REWARD_ACTIONPOINT));
        
        // Ruby is replaced with the server's value, while stamina is only raised locally by the
        // same reward amount shown in the label above.
        masquerade_netmodule.Res_General_GetMoneyInfo res = NetModule.GetMoneyInfo();
        ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Ruby = res.mRuby;
        ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Stamina += (int)Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.LEVELUP_REWARD_ACTIONPOINT);

        _myself = gameObject.GetComponent<UIPanel>();
        // The background sits 10 depth units under this panel, e.g. a depth of 60 gives 50.
        loadBackground(_myself.depth - 10);

        SetChangedStatData(curLevel, skillindex);
        // Any nonzero GROWTHPACK_ALARM value for this level sets ShowShopBeginnerPopUp; zero
        // leaves the flag as it was.
        int merchantLevel = (int)Singleton<DataMgr>.Inst.GetFormulaValueByLevel(FORMULA.GROWTHPACK_ALARM, curLevel);

        if (merchantLevel != 0)
        {
            ImmortalMonoBehaviourSingleton<GameMgr>.Inst.ShowShopBeginnerPopUp = true;
        }
    }

    private void loadBackground(int depth)
    {
        // An earlier background is recycled first so repeated Init calls do not stack them; no
        // click handler is wired here, so closing goes through OnClick_Confirm.
        if (_backPanel != null)
        {
            ObjectPoolExtensions.Recycle(_backPanel.gameObject);
        }
        _backPanel = MonoBehaviourSingleton<ResourceMgr>.Inst.LoadPopupBackground();
        _backPanel.depth = depth;
    }

    private void SetChangedStatData(int curLevel, int skillindex)
    {
        // At level 1 or below there is no previous level to compare, so the stat rows and the
        // skill group keep the state they already had.
        if (curLevel <= 1)
            return;

        // Stats for the previous and current levels come from the EXP table, e.g. curLevel 5
        // compares rows 4 and 5.
        EXPData prevData = Singleton<DataMgr>.Inst.GetExpData(curLevel - 1);
        EXPData curData = Singleton<DataMgr>.Inst.GetExpData(curLevel);
        CharacterSlot character = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot;

        // The class stat group is indexed by the character's class value minus 2; the same index
        // is used for both levels and in the skill search below.
        EXPData.CLASSSTATGROUP prevStat = prevData.StructCLASSSTATGROUP[(int)character.CharProp.CharClass - 2];
        EXPData.CLASSSTATGROUP curStat = curData.StructCLASSSTATGROUP[(int)character.CharProp.CharClass - 2];

        _levelUpStates[0].Init(Singleton<DataMgr>.Inst.GetStringNameData(109040), prevStat.Attack.ToString(), curStat.Attack.ToString());
        _levelUpStates[1].Init(Singleton<DataMgr>.Inst.GetStringNameData(109041), prevStat.Armor.ToString(), curStat.Armor.ToString());
        // Life is cast to int before display, so any fraction is dropped.
        _levelUpStates[2].Init(Singleton<DataMgr>.Inst.GetStringNameData(109042), ((int)prevStat.Life).ToString(), ((int)curStat.Life).ToString());
        
        // A nonzero skillindex means a skill was gained at this level: it is badged as new, the
        // lobby menu is told to refresh its badge, and the skill row is filled.
        if(0 != skillindex)
        {
            _grpSkill.SetActive(true);
            _lblNoSkill.gameObject.SetActive(false);
            Singleton<UIBadgeMgr>.Inst.AddNewSkillID(skillindex);
            if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.IsLobby())
            {
                MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPage("UIFieldMapMenu", "onRefreshNewBadge");
            }

            SetSkill(skillindex);
        }
        else
        {
            _grpSkill.SetActive(false);
            // Without a new skill, levels from curLevel up to 98 are scanned, and the first one
            // whose class stat group grants a skill is written into the no-skill label, e.g. a
            // skill at level 10 puts 10 into that string.
            for (int i = curLevel; i < 99; ++i)
            {
                int skill = Singleton<DataMgr>.Inst.GetExpData(i).StructCLASSSTATGROUP[(int)character.CharProp.CharClass - 2].GetSkill;
                if (0 != skill)
                {
                    _lblNoSkill.gameObject.SetActive(true);
                    _lblNoSkill.text = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(119999), i.ToString());
                    return;
                }
            }
            // If no level up to 98 grants a skill, the parent of the skill label is hidden as
            // well.
            _lblSkill.gameObject.transform.parent.gameObject.SetActive(false);
        }
    }

    private void SetSkill(int SkillIndex)
    {
        // The index is tried as an active skill first, and as a passive skill only if that lookup
        // is null; if neither exists, nothing is filled.
        ActiveSkillData activeskill = Singleton<DataMgr>.Inst.GetActiveSkillData(SkillIndex);
        if (null != activeskill)
        {
            _grpSkill.SetActive(true);
            _sprElement.gameObject.SetActive(true);
            // The element icon and label are shown only for active skills; the passive branch
            // hides them.
            _lblElement.gameObject.SetActive(true);

            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetItemIcon(activeskill.AtlasName, activeskill.ResourceName, ref _sprSkill);
            // The skill text is built from a prefix string entry, the upgrade level, a space and
            // the skill name.
            _lblSkill.text = Text.Str(Singleton<DataMgr>.Inst.GetStringNameData(102018), activeskill.UpgradeLevel, " ", Singleton<DataMgr>.Inst.GetStringNameData(activeskill.StringIndex));

            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetImageByElementType(activeskill.Element_Type, ref _sprElement);
            _lblElement.text = Singleton<DataMgr>.Inst.GetStringNameData((int)activeskill.Element_Type);

            // Active skills go to the SPECIAL preset slots and passive skills to the SUPPORT
            // slots.
            CheckSkillSlot(SKILLTYPE.SPECIAL, SkillIndex);
            
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SendMessageTutorialByStartType(TUTORIALSTARTTYPE.UIGETSKILLFIRST);
        }
        else
        {
            PassiveSkillData passiveskill = Singleton<DataMgr>.Inst.GetPassiveSkillData(SkillIndex);
            if (null != passiveskill)
            {
                _grpSkill.SetActive(true);
                _sprElement.gameObject.SetActive(false);
                _lblElement.gameObject.SetActive(false);

                ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetItemIcon(passiveskill.AtlasName, passiveskill.ResourceName, ref _sprSkill);
                _lblSkill.text = Text.Str(Singleton<DataMgr>.Inst.GetStringNameData(102018), passiveskill.UpgradeLevel, " ", Singleton<DataMgr>.Inst.GetStringNameData(passiveskill.StringIndex));
                CheckSkillSlot(SKILLTYPE.SUPPORT, SkillIndex);

                ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SendMessageTutorialByStartType(TUTORIALSTARTTYPE.UIGETSKILLFIRST);
            }
        }
    }
    private bool CheckSkillSlot(SKILLTYPE type, int skillindex)
    { //기술 장착 가능한지 체크하자
        // Returns false if the skill is already in the matching list of the current preset;
        // otherwise it tries to equip it and returns that result.
        switch (type)
        {
            case SKILLTYPE.SUPPORT:
                {
                    for (int i = 0; i < ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.UsingPresetInfo.mPassiveSkillID.Length; ++i)
                    {
                        if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.UsingPresetInfo.mPassiveSkillID[i] == skillindex)
                        {
                            return false;
                        }
                    }
                }
                break;
            case SKILLTYPE.SPECIAL:
                {
                    for (int i = 0; i < ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.UsingPresetInfo.mActiveSkillID.Length; ++i)
                    {
                        if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.UsingPresetInfo.mActiveSkillID[i] == skillindex)
                        {
                            return false;
                        }
                    }
                }
                break;
        }
        return EquipSkill(type, skillindex);
    }

    /// <summary>
    /// Walks the slots of the current preset in order, and for each empty one (ID 0) asks the
    /// server to install the skill there, passing 0 for passive and 1 for active. The first reply
    /// with mResult 0 writes the returned skill ID into that local slot and returns true; a failed
    /// reply moves on to the next empty slot, and running out of slots returns false.
    /// </summary>
    private bool EquipSkill(SKILLTYPE type, int skillindex)
    {
        switch (type)
        {
            case SKILLTYPE.SUPPORT:
                {
                    for (int i = 0; i < ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.UsingPresetInfo.mPassiveSkillID.Length; ++i)
                    {
                        if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.UsingPresetInfo.mPassiveSkillID[i] == 0)
                        {
                            masquerade_netmodule.Res_Preset_InstallSkill res = new masquerade_netmodule.Res_Preset_InstallSkill();
                            res = NetModule.Preset_InstallSkill(0, (Byte)i, skillindex, ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.UsingPresetInfo.mPresetID);
                            if (res != null && res.mResult == 0)
                            {
                                ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.UsingPresetInfo.mPassiveSkillID[i] = (int)res.mSkillID;
                                return true;
                            }
                        }
                    }                     
                }
                break;
            case SKILLTYPE.SPECIAL:
                {
                    for (int i = 0; i < ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.UsingPresetInfo.mActiveSkillID.Length; ++i)
                    {
                        if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.UsingPresetInfo.mActiveSkillID[i] == 0)
                        {
                            masquerade_netmodule.Res_Preset_InstallSkill res = new masquerade_netmodule.Res_Preset_InstallSkill();
                            res = NetModule.Preset_InstallSkill(1, (Byte)i, skillindex, ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.UsingPresetInfo.mPresetID);
                            if (res != null && res.mResult == 0)
                            {
                                ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.UsingPresetInfo.mActiveSkillID[i] = (int)res.mSkillID;
                                return true;
                            }
                        }
                    }
                }
                break;
        }
        return false;
    }
    #region EVENT
    public void OnClick_Confirm()
    {
        if (_backPanel != null)
        {
            ObjectPoolExtensions.Recycle(_backPanel.gameObject);
            _backPanel = null;
        }

        // The popup hides before the callbacks run. The finish callback runs only when a confirm
        // callback exists and returns false.
        gameObject.SetActive(false);
        if (_delegateConfirmFunc != null)
        {
            if(false == _delegateConfirmFunc.Invoke())
            {
                if(_delegateLevelUpFinishFunc != null)
                    _delegateLevelUpFinishFunc();
            }
        }
    }

    #endregion //EVENT

    /// <summary>
    /// UILabelStatData holds a stat's display name with its previous and current values as strings.
    /// </summary>
    public class UILabelStatData
    {
        public string Name;
        public string PrevValue;
        public string Value;

        public UILabelStatData(string name, string prevValue, string value)
        {
            Name = name;
            PrevValue = prevValue;
            Value = value;
        }
    }
}
