/*
 * Pause menu for a running stage, switching between a pause panel and an options panel.
 * OnStagePauseStart stores a callback, which resume calls with true; exit asks for confirmation
 * first. The option controls write volumes to AudioMgr and the sleep and vibrate flags to player
 * prefs, but only once GameMgr reports it is initialized.
 */
using masquerade_netmodule;
using UnityEngine;

public class UIStagePause : MonoBehaviour
{
    [SerializeField] private GameObject _goStagePause;
    [SerializeField] private GameObject _goStageOption;
    [SerializeField] private UISlider _sliderBGM;
    [SerializeField] private UISlider _sliderEFM;
    [SerializeField] private UIToggle _toggleSleepTimeout;
    [SerializeField] private UIToggle _toggleVibrate;
    private DelegateBool _deleFinish;

    /// <summary>
    /// Syncs the controls from the current settings; both toggles default to on when no pref is
    /// stored.
    /// </summary>
    private void Start()
    {
        _sliderBGM.value = ImmortalMonoBehaviourSingleton<AudioMgr>.Inst.BGMVolume;
        _sliderEFM.value = ImmortalMonoBehaviourSingleton<AudioMgr>.Inst.EFMVolume;
        _toggleSleepTimeout.value = GlobalFunction.GetPlayerPrefsBool("Set_SleepTimeout", true);
        _toggleVibrate.value = GlobalFunction.GetPlayerPrefsBool("Set_Vibrate", true);
    }

    /// <summary>
    /// Always opens on the pause panel, even if the options panel was left open the last time.
    /// </summary>
    public void OnStagePauseStart(DelegateBool deleFinish)
    {
        _deleFinish = deleFinish;

        NGUITools.SetActive(_goStagePause, true);
        NGUITools.SetActive(_goStageOption, false);
    }

    /// <summary>
    /// The stored callback is optional; the stage resumes either way.
    /// </summary>
    public void OnButtonResume()
    {
        if (_deleFinish != null)
        {
            _deleFinish(true);
        }

        MonoBehaviourSingleton<InGameUIHandler>.Inst.OnStageResume();
    }

    public void OnButtonGameExit()
    {
        ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox(103006, MODAL_TYPE.OKCANCEL, onResultGameExitBox, false);
    }

    /// <summary>
    /// Only a YES answer acts. A personal PvP battle is reported as ended with code 2 and the
    /// current clear time before leaving. The stage is resumed before the switch to the field map.
    /// </summary>
    private void onResultGameExitBox(MSGBOX_RESULT result)
    {
        if (result == MSGBOX_RESULT.MSGBOX_RESULT_YES)
        {
            if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.StageType == STAGE_TYPE.PVP_PERSONAL)
            {
                NetModule.PVP_EndBattle(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.BattleSesssionKey, 2, ImmortalMonoBehaviourSingleton<StageMgr>.Inst.GetClearTimeForNetModule());
            }

            MonoBehaviourSingleton<InGameUIHandler>.Inst.OnStageResume();
            MonoBehaviourSingleton<InGameUIHandler>.Inst.OnButtonToFieldMap();
        }
    }

    public void OnButtonOption()
    {
        NGUITools.SetActive(_goStagePause, false);
        NGUITools.SetActive(_goStageOption, true);
    }

    public void OnButtonOptionExit()
    {
        NGUITools.SetActive(_goStagePause, true);
        NGUITools.SetActive(_goStageOption, false);
    }

    /// <summary>
    /// Returns without change until GameMgr is initialized, so change events raised before that
    /// point leave the stored volume as it is.
    /// </summary>
    public void ChangeValueBGM(float bgmValue)
    {
        if (!ImmortalMonoBehaviourSingleton<GameMgr>.Inst.Initialized)
        {
            return;
        }

        ImmortalMonoBehaviourSingleton<AudioMgr>.Inst.BGMVolume = bgmValue;
    }

    /// <summary>
    /// Steps the slider by 0.1 and hands the result to ChangeValueBGM.
    /// </summary>
    public void OnClick_BGMPlus()
    {
        ChangeValueBGM(_sliderBGM.value += 0.1F);
    }

    public void OnClick_BGMMinus()
    {
        ChangeValueBGM(_sliderBGM.value -= 0.1F);
    }

    public void ChangeValueEFM(float efmValue)
    {
        if (!ImmortalMonoBehaviourSingleton<GameMgr>.Inst.Initialized)
        {
            return;
        }

        ImmortalMonoBehaviourSingleton<AudioMgr>.Inst.EFMVolume = efmValue;
    }

    /// <summary>
    /// After the step, a sample effect plays at the resulting volume so the player hears the new
    /// level.
    /// </summary>
    public void OnClick_EFMPlus()
    {
        ChangeValueEFM(_sliderEFM.value += 0.1F);
        ImmortalMonoBehaviourSingleton<AudioMgr>.Inst.EFMPlay("Sound/UI/item_get", ".wav", ImmortalMonoBehaviourSingleton<AudioMgr>.Inst.EFMVolume);
    }

    public void OnClick_EFMMinus()
    {
        ChangeValueEFM(_sliderEFM.value -= 0.1F);
        ImmortalMonoBehaviourSingleton<AudioMgr>.Inst.EFMPlay("Sound/UI/item_get", ".wav", ImmortalMonoBehaviourSingleton<AudioMgr>.Inst.EFMVolume);
    }

    /// <summary>
    /// Stores the pref first, then asks GameSetting to apply the sleep timeout.
    /// </summary>
    public void OnToggle_SleepTimeout(bool val)
    {
        if (!ImmortalMonoBehaviourSingleton<GameMgr>.Inst.Initialized)
        {
            return;
        }

        GlobalFunction.SetPlayerPrefsBool("Set_SleepTimeout", val);
        ImmortalMonoBehaviourSingleton<GameMgr>.Inst.GameSetting.SleepTimeout();
    }

    /// <summary>
    /// Saves the flag, then sets IsVibrate from the stored int (1 means on, and a missing value
    /// counts as on). It gives a short vibration when the flag is on.
    /// </summary>
    public void OnToggle_Vibrate(bool val)
    {
        if (!ImmortalMonoBehaviourSingleton<GameMgr>.Inst.Initialized)
        {
            return;
        }

        GlobalFunction.SetPlayerPrefsBool("Set_Vibrate", val);
        ImmortalMonoBehaviourSingleton<GameMgr>.Inst.GameSetting.IsVibrate = (UnityEngine.PlayerPrefs.GetInt("Set_Vibrate", 1) == 1);

        if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.GameSetting.IsVibrate)
        {
            UnityEngine.Handheld.Vibrate();
        }
    }

    /// <summary>
    /// Releases the serialized references.
    /// </summary>
    private void OnDestroy()
    {
        _goStagePause = null;
        _goStageOption = null;
        _sliderBGM = null;
        _sliderEFM = null;
        _toggleSleepTimeout = null;
        _toggleVibrate = null;
    }
}
