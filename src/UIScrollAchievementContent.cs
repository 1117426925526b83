/*
 * Fills one achievement row in a scroll list: title, description, progress toward the goal, the
 * reward, and the reward button's look for its claim status. Init keeps the parent popup and
 * achievement, and OnClick_RewardButton passes the row's list index and onStartEffect to the
 * parent. The parent can call back to play the take-reward effect, whose end sends
 * onClickTakeRewardFinishEffect to the parent with the same index. Any exception in Init is logged
 * and turned into a false return.
 */
using UnityEngine;

//-------------------------------------------------------------------------------
//	Quest Content script
//-------------------------------------------------------------------------------
public class UIScrollAchievementContent : UIScrollListBase
{
    [SerializeField]
    private UILabel _lblTitle;
    [SerializeField]
    private UILabel _lblDesc;
    [SerializeField]
    private UISlider _sliderReteGoal;
    [SerializeField]
    private UILabel _lblReteGoal;

    [SerializeField]
    private GameObject _goRewardInfo;
    [SerializeField]
    private GameObject _goParentItemSimple;

    [SerializeField]
    private UILabel         _lblRewardInfoName;
    [SerializeField]
    private UILabel		    _lblRewardInfoCount;

    [SerializeField]
    private GameObject		_goRewardVIPEXP;
    [SerializeField]
    private UISprite        _sprRewardVIPEXP;
    [SerializeField]
    private UILabel		    _lblRewardVIPEXP;

    [SerializeField]
    private UIButton _btnRewardBtnPossible;
    [SerializeField]
    private UILabel _lblRewardBtnPossible;
    [SerializeField]
    private UISprite _sprRewardBtnPossibleBG;
    [SerializeField]
    private UISprite _sprRewardBtnPossibleEff;
    [SerializeField]
    private NSUIEffect _goTakeRewardEff;
    [SerializeField]
    private UISprite _sprTakeCheck_Block;
    
    private AchievementInfo_Client _achievementDetailInfo;
    private UIPopupAchievement _parentUI;
    /// <summary>
    /// Loaded on the first non-VIPEXP reward and reused by later Init calls, so a reused row does
    /// not load a second icon.
    /// </summary>
    private UIGameItemSimpleIconInfo _simpleIcon;

    //-----------------------------------------------------------	
    //	InitUI
    //-----------------------------------------------------------
    public bool Init(UIPopupAchievement parentUI, AchievementInfo_Client achievementInfo)
    {
        try
        {
            _parentUI = parentUI;
            _achievementDetailInfo = achievementInfo;
            // Stops an effect still playing from an earlier use of this row before it is filled
            // again.
            if (_goTakeRewardEff != null)
            {
                _goTakeRewardEff.Stop();
            }

            // quest title
            if (_lblTitle != null)
            {
                _lblTitle.text = Singleton<DataMgr>.Inst.GetStringNameData(achievementInfo.Data.Index);
            }

            // quest desc
            if (_lblDesc != null)
            {
				_lblDesc.text = Singleton<DataMgr>.Inst.GetStringDescData(achievementInfo.Data.Index);
            }
			
			
			// nSString is the goal and nNum the player's points capped at it, so the bar never
			// passes full, e.g. 150 points of 100 shows 100/100 and a value of 1.0.
			int nSString = achievementInfo.Data.GoalCount;
            int nNum = achievementInfo.Info.mPoint;
            nNum = Mathf.Min(nNum, nSString);
            nNum = (nNum > nSString) ? nSString : nNum;
            if (_sliderReteGoal != null)
            {
                _sliderReteGoal.value = ((float)nNum / (float)(nSString));
            }
            if (_lblReteGoal != null)
            {
                // The "#,0" format adds group separators and still prints 0 for zero, e.g. 1234 as
                // 1,234 under a culture using commas.
                _lblReteGoal.text = Text.Str(nNum.ToString("#,0"), "/", nSString.ToString("#,0"));												 
            }
            //
	        if (_goRewardInfo != null)
	        {
				// Both reward panels are hidden first, then each one is shown again only if a
				// matching reward entry exists.
				_goRewardInfo.SetActive(false);
	        }
	        if (_goRewardVIPEXP != null)
	        {
				_goRewardVIPEXP.SetActive(false);
	        }
            // Every entry writes to the same widgets, so with several entries of one kind only the
            // last one's values remain on screen.
            for (int idx = 0; idx < achievementInfo.Data.StructREWARDGROUP.Length; ++idx)
	        {
	            REWARDTYPE nType = achievementInfo.Data.StructREWARDGROUP[idx].Reward_Type;
	            if (nType == REWARDTYPE.VIPEXP)
	            {
					if (_goRewardVIPEXP != null)
					{
						_goRewardVIPEXP.SetActive(true);
					}
                    // The sprite field is passed by ref, so SetGoodsIcon can change the field
                    // itself.
                    ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetGoodsIcon(nType, ref _sprRewardVIPEXP);
					if (_lblRewardVIPEXP != null)
					{
                        _lblRewardVIPEXP.text = achievementInfo.Data.StructREWARDGROUP[idx].Reward_Amount.ToString("#,0");
					}
	            }
	            else
	            {
					if (_goRewardInfo != null)
					{
						_goRewardInfo.SetActive(true);
					}
					
                    if (_simpleIcon == null)
                    {
                        // The icon is created under _goParentItemSimple's transform.
                        _simpleIcon = MonoBehaviourSingleton<ResourceMgr>.Inst.LoadUIGameItemSimpleIconInfo(_goParentItemSimple.transform);
                    }
                    // The name label is read from the icon right after, so InitByRewardType must
                    // run first.
                    _simpleIcon.InitByRewardType(nType, 0,
                                        0,
                                        achievementInfo.Data.StructREWARDGROUP[idx].Reward_Index,
                                        false, true);
                    if (_lblRewardInfoName != null)
                    {
                        _lblRewardInfoName.text = _simpleIcon.GetItemName();
                    }
					if (_lblRewardInfoCount != null)
					{
						_lblRewardInfoCount.text = Text.Str("x ", achievementInfo.Data.StructREWARDGROUP[idx].Reward_Amount.ToString("#,0"));
					}
	            }
	        }

            // button & color update
            if (achievementInfo.Info.mReward == (int)QuestClearEnum.TakeRewarded)
            {
                // Already claimed: button disabled, bg_list background, no highlight effect, label
                // 102031 in the on color and the check block shown.
                if (_btnRewardBtnPossible != null)
                {
                    _btnRewardBtnPossible.enabled = false;
                }
                if (_sprRewardBtnPossibleBG != null)
                {
                    _sprRewardBtnPossibleBG.spriteName = "bg_list";
                }
                if (_sprRewardBtnPossibleEff != null)
                {
                    _sprRewardBtnPossibleEff.enabled = false;
                }
                if (_lblRewardBtnPossible != null)
                {
                    _lblRewardBtnPossible.text = Singleton<DataMgr>.Inst.GetStringNameData(102031);
                }
                if (_lblRewardBtnPossible != null)
                {
                    _lblRewardBtnPossible.color = ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetColorTextOn();
                }
                if (_sprTakeCheck_Block != null)
                {
                    _sprTakeCheck_Block.enabled = true;
                }
            }
            else if (achievementInfo.Info.mReward == (int)QuestClearEnum.Rewardable)
            {
                // Claimable: button enabled with the btn_y sprite, highlight effect, label 102030
                // in the on color and no check block.
                if (_btnRewardBtnPossible != null)
                {
                    _btnRewardBtnPossible.enabled = true;
                }
                if (_sprRewardBtnPossibleBG != null)
                {
                    _sprRewardBtnPossibleBG.spriteName = "btn_y";
                }
                if (_sprRewardBtnPossibleEff != null)
                {
                    _sprRewardBtnPossibleEff.enabled = true;
                }
                if (_lblRewardBtnPossible != null)
                {
                    _lblRewardBtnPossible.text = Singleton<DataMgr>.Inst.GetStringNameData(102030);
                }
                if (_lblRewardBtnPossible != null)
                {
                    _lblRewardBtnPossible.color = ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetColorTextOn();
                }
                if (_sprTakeCheck_Block != null)
                {
                    _sprTakeCheck_Block.enabled = false;
                }
            }
            else 
            {
                // Any other reward value: button disabled with the btn_b sprite, no effect, the
                // same label as claimable but in the off color.
                if (_btnRewardBtnPossible != null)
                {
                    _btnRewardBtnPossible.enabled = false;
                }
                if (_sprRewardBtnPossibleBG != null)
                {
                    _sprRewardBtnPossibleBG.spriteName = "btn_b";
                }
                if (_sprRewardBtnPossibleEff != null)
                {
                    _sprRewardBtnPossibleEff.enabled = false;
                }
                if (_lblRewardBtnPossible != null)
                {
                    _lblRewardBtnPossible.text = Singleton<DataMgr>.Inst.GetStringNameData(102030);
                }
                if (_lblRewardBtnPossible != null)
                {
                    _lblRewardBtnPossible.color = ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetColorTextOff();
                }

                if (_sprTakeCheck_Block != null)
                {
                    _sprTakeCheck_Block.enabled = false;
                }
            }

            return true;
        }
        catch (System.Exception ex)
        {
            // A failure can leave the row partly filled; the caller only learns of it through the
            // false result.
            CrashReportToolWrapper.LogHandledException(ex);
            return false;
        }
    }


    /// <summary>
    /// True only when a second argument type is set and at least one Argu2_Value entry is nonzero;
    /// an empty array gives false.
    /// </summary>
    private bool isBitValue(AchievementData achievementData)
    {
        if (achievementData.Argu2_Type != OBJARGUMENT.NONE)
        {
            for (int i = 0; i < achievementData.Argu2_Value.Length; i++)
            {
                if (achievementData.Argu2_Value[i] != 0)
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Counts the set low bits for values of the form 2^n−1 up to n = 10, e.g. 7 (binary 111) gives
    /// 3; any other value, such as 0 or 5, gives 0.
    /// </summary>
    public int getCountByBitValue(int bitValue)
    {
        switch (bitValue)
        {
            case 1:
                return 1;
            case 3:
                return 2;
            case 7:
                return 3;
            case 15:
                return 4;
            case 31:
                return 5;
            case 63:
                return 6;
            case 127:
                return 7;
            case 255:
                return 8;
            case 511:
                return 9;
            case 1023:
                return 10;
            default:
                return 0;
        }
    }

    //-----------------------------------------------------------	
    //	Callback Funtion
    //-----------------------------------------------------------
    public void OnClick_RewardButton()
    {
        // Before Init has set a parent, clicks do nothing.
        if (_parentUI == null)
        {
            return;
        }

        // The parent gets the list index and decides when to call onStartEffect to play the claim
        // effect.
        _parentUI.OnClickAchievementContent(ListItem.Index, onStartEffect);
    }

    void onStartEffect()
    {
        if (_goTakeRewardEff != null)
        {
            // onFinishEffect is handed to Play to run when the effect ends.
            _goTakeRewardEff.Play(onFinishEffect);
        }
    }

    void onFinishEffect()
    {
        // DontRequireReceiver means no error is raised if the parent has no handler with this
        // name.
        _parentUI.SendMessage("onClickTakeRewardFinishEffect", ListItem.Index, SendMessageOptions.DontRequireReceiver);
    }

    //-----------------------------------------------------------	
    //	OnDestroy
    //-----------------------------------------------------------
    void OnDestroy()
    {
        // Drops the serialized widget references when the row is destroyed.
        _lblTitle = null;
        _lblDesc = null;
        _sliderReteGoal = null;
        _lblReteGoal = null;

        _goRewardInfo = null;
        _goParentItemSimple = null;

        _lblRewardInfoName = null;
        _lblRewardInfoCount = null;

        _goRewardVIPEXP = null;
        _sprRewardVIPEXP = null;
        _lblRewardVIPEXP = null;

        _btnRewardBtnPossible = null;
        _lblRewardBtnPossible = null;
        _sprRewardBtnPossibleBG = null;
        _sprRewardBtnPossibleEff = null;
    }
}
