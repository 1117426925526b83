/*
 * Drives a row of three level buttons (low, mid, high) for one continent and opens the field map
 * for the level picked. SetUp stores the continent and hands the selected level to
 * SetUpAreaButton, which marks that button as current and each other one as unlocked or locked.
 * Each button calls OnClickAreaButton back with its level, which redraws the row before the field
 * map page is told to open.
 */
using UnityEngine;

public class UIAreaLevel : MonoBehaviour
{
    [SerializeField]
    private UIAreaLevelButton _lowLevelButton;
    [SerializeField]
    private UIAreaLevelButton _midLevelButton;
    [SerializeField]
    private UIAreaLevelButton _highLevelButton;
    [SerializeField]
    private NSLabel _name;

    [SerializeField]
    private CONTINENTTYPE _continentType;

    private THEME _selectTheme = THEME.EASTERNLERAD;

    public void SetUp(CONTINENTTYPE ContinentType, byte SelectAreaLevel = 0, THEME SelectTheme = THEME.EASTERNLERAD)
    {
        _continentType = ContinentType;

        if (_name != null)
            _name.ChangeStringID(900014);

        SetUpAreaButton(SelectAreaLevel);
    }

    /// <summary>
    /// Levels 0, 1 and 2 pick the low, mid and high button as current; any other value changes no
    /// button.
    /// </summary>
    private void SetUpAreaButton(byte SelectAreaLevel)
    {
        switch (SelectAreaLevel)
        {
            case 0:
                _lowLevelButton.SetState(this, 2);
                // A non-current button gets 1 when GetFirstSpotStateByTheme returns true for its
                // level under THEME.EASTERNLERAD, otherwise 0.
                _midLevelButton.SetState(this, (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetFirstSpotStateByTheme(THEME.EASTERNLERAD, 1)) == true ? (byte)1 : (byte)0);
                _highLevelButton.SetState(this, (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetFirstSpotStateByTheme(THEME.EASTERNLERAD, 2)) == true ? (byte)1 : (byte)0);
                break;
            case 1:
                _midLevelButton.SetState(this, 2);
                _lowLevelButton.SetState(this, (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetFirstSpotStateByTheme(THEME.EASTERNLERAD, 0)) == true ? (byte)1 : (byte)0);
                _highLevelButton.SetState(this, (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetFirstSpotStateByTheme(THEME.EASTERNLERAD, 2)) == true ? (byte)1 : (byte)0);
                break;
            case 2:
                _highLevelButton.SetState(this, 2);
                _lowLevelButton.SetState(this, (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetFirstSpotStateByTheme(THEME.EASTERNLERAD, 0)) == true ? (byte)1 : (byte)0);
                _midLevelButton.SetState(this, (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetFirstSpotStateByTheme(THEME.EASTERNLERAD, 1)) == true ? (byte)1 : (byte)0);
                break;
        }        
    }

    /// <summary>
    /// The clicked level becomes current only when the last spot for this continent and level has
    /// data; that same data is then sent to the field map page.
    /// </summary>
    public void OnClickAreaButton(byte _level)
    {
        SpotData newMapSpot = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetLastSpotByContinentType(_continentType, _level).Data;
        if (newMapSpot != null)
        {
            SetUpAreaButton(_level);

            MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPage("UIFieldMapMenu", "OpenMap", newMapSpot);
        }
    }
}
