/*
 * Shows a fading name plate for an achievement and, when tapped in the lobby, opens the
 * achievement popup for it. AddNamePlate checks the data, the tween and the tutorial state before
 * show fills the label, restarts the alpha tween and hides the plate when the tween ends.
 * _isShowing makes a call while the plate is visible do nothing, so the first achievement stays;
 * OnClose clears it.
 */
using UnityEngine;
using System;


public class UITooltipAchievementNamePlate : MonoBehaviour
{
    #region variable
    // UI
    [SerializeField]
    private TweenAlpha _tweenAlpha;
    [SerializeField]
    private UILabel _lblContent;

    private AchievementInfo_Client _curAchievementInfo;
    /// <summary>
    /// Set by show and cleared only by OnClose, so the plate takes a new achievement only after it
    /// has closed.
    /// </summary>
    private bool _isShowing = false;
    #endregion

    #region Function
    public bool AddNamePlate( GameObject parentUI, AchievementInfo_Client achievementInfo)
    {
        try
        {
            if (achievementInfo == null || achievementInfo.Data == null)
            {
                return false;
            }

            if (_tweenAlpha == null)
            {
                Debug.LogWarning(Text.Str("##[Warning] AchievementNamePlate if (_tweenAlpha == null)"));
                return false;
            }

            if (ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.IsTutorialing())
            {
                return false;
            }

            show(achievementInfo);
            return true;
        }
        catch (Exception ex)
        {
            CrashReportToolWrapper.LogHandledException(ex);
            return false;
        }
    }

    private void show(AchievementInfo_Client achievementInfo)
    {
        if (_isShowing)
            return;
        _isShowing = true;

        _curAchievementInfo = achievementInfo;
        _lblContent.text = Singleton<DataMgr>.Inst.GetStringNameData(_curAchievementInfo.Data.Index);
        gameObject.SetActive(true);
        // Alpha is reset to 1 and the tween restarted from its start on every show.
        _tweenAlpha.value = 1;
        _tweenAlpha.enabled = true;
        _tweenAlpha.ResetToForwardBeginning();
        // The true argument adds OnClose as a one-shot callback that is removed after it runs, so
        // repeated shows do not stack handlers.
        EventDelegate.Add(_tweenAlpha.onFinished, OnClose, true);
    }

    public void OnClick()
    {
        // Taps outside the lobby or during a tutorial leave the plate untouched.
        if (!ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.IsLobby())
        {
            return;
        }

        if (ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.IsTutorialing())
        {
            return;
        }

        // ui
        if (_curAchievementInfo != null)
        {
            MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupAchievement", _curAchievementInfo);
        }
        // The plate closes after a valid tap even when no achievement is stored.
        OnClose();
    }
    public void OnClose()
    {
        _isShowing = false;
        gameObject.SetActive(false);
    }

    #endregion

    //-----------------------------------------------------------	
    //	OnDestroy
    //-----------------------------------------------------------
    private void OnDestroy()
    {
        _tweenAlpha = null;
        _lblContent = null;

        _curAchievementInfo = null;
    }
}
