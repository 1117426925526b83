/*
 * Fills one mission category row with its title, progress bar and count, a badge while a reward
 * can be claimed, a block overlay once it has been claimed, and a selection highlight. Init
 * rejects a mission missing its data or info and logs any exception as a false return; OnClick
 * reports the row's list index to the stored parent object by SendMessage.
 */
using UnityEngine;

//-------------------------------------------------------------------------------
//	Quest category script
//-------------------------------------------------------------------------------
public class UIScrollMissionCategory : UIScrollListBase
{
    [SerializeField]
    private UILabel _lblTitle;
    [SerializeField]
    private UISlider _sliderReteGoal;
    [SerializeField]
    private UILabel _lblReteGoal;
    [SerializeField]
    private UISprite _sprSelect;

    [SerializeField]
    private GameObject _goBadge;
    [SerializeField]
    private GameObject _goBlock;

    private GameObject _parentUI;
    //-----------------------------------------------------------	
    //	InitUI
    //-----------------------------------------------------------
    public bool Init(GameObject parentUI, MissionInfo_Client missionInfo, bool isSelect = false)
    {
        try
        {
            // All three must be present; the parent is not stored when this check fails.
            if (missionInfo == null || missionInfo.Data == null || missionInfo.Info == null)
            {
                return false;
            }
            _parentUI = parentUI;

            // quest title
            _lblTitle.text = Singleton<DataMgr>.Inst.GetStringNameData(missionInfo.Data.Index);

            // Points are capped at the goal, e.g. 40 of 25 shows 25/25 and a full bar.
            int count = Mathf.Min(missionInfo.Info.mPoint, missionInfo.Data.GoalCount);
            _sliderReteGoal.value = ((float)count / (float)(missionInfo.Data.GoalCount));
            _lblReteGoal.text = Text.Str(count.ToString("#,0"), "/", missionInfo.Data.GoalCount.ToString("#,0"));

            // Badge and block are set from the same reward value, so at most one of them shows.
            _goBadge.SetActive(missionInfo.Info.mReward == (int)QuestClearEnum.Rewardable);
            _goBlock.SetActive(missionInfo.Info.mReward == (int)QuestClearEnum.TakeRewarded);

            _sprSelect.gameObject.SetActive(isSelect);
            return true;
        }
        catch (System.Exception ex)
        {
            CrashReportToolWrapper.LogHandledException(ex);
            return false;
        }
    }

    //-----------------------------------------------------------	
    //	Callback Funtion
    //-----------------------------------------------------------
    public void OnClick()
    {
        // Clicks before a successful Init do nothing.
        if (_parentUI == null)
        {
            return;
        }
        // DontRequireReceiver keeps SendMessage from raising an error when the parent has no such
        // handler.
        _parentUI.SendMessage("onClickMissionSimpleInfo", ListItem.Index, SendMessageOptions.DontRequireReceiver);
    }

    //-----------------------------------------------------------	
    //	OnDestroy
    //-----------------------------------------------------------
    void OnDestroy()
    {
    }
}
