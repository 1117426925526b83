/*
 * Shows one world-map area entry in one of four states and, when clicked, closes the world map
 * popup and opens the field map at the player's last spot there. SetUp picks the state from the
 * continent type and the player's current and last spots, stores it in _state, and OnClickButton
 * reads that stored value.
 */
using UnityEngine;
using System;


public class UIAreaButton : MonoBehaviour
{
    [SerializeField]
    private CONTINENTTYPE _continentType;
    [SerializeField]
    private GameObject _now;
    [SerializeField]
    private GameObject _lock;
    [SerializeField]
    private GameObject _on;
    [SerializeField]
    private GameObject _update;

    /// <summary>
    /// Value kept for OnClickButton: 0 locked, 1 reached before, 2 current spot, 3 always used for
    /// the EASTERNLERAD continent type.
    /// </summary>
    [SerializeField]
    private byte _state;
    private byte _areaLevel;

    public void SetUp(byte Arealevel)
    {
        _areaLevel = Arealevel;

        if(_continentType == CONTINENTTYPE.EASTERNLERAD)
        {
            _state = (byte)3;
            SetState(3);
        }
        else if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetCurrSpot().Data.ContinentType == _continentType
        && ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetCurrSpot().Data.Index % 10 == _areaLevel)
        {
            // The current spot matches when its continent is this one and the last decimal digit
            // of its index equals the area level, e.g. index 23 matches level 3.
            _state = (byte)2;
            SetState(2);
        }
        else
        {
            // A recorded last spot for this continent and level gives 1, none gives 0.
            _state = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetLastSpotByContinentType(_continentType, _areaLevel) == null ? (byte)0 : (byte)1;
            SetState(_state);
        }
    }

    /// <summary>
    /// Each case shows its own object and hides the others, but case 3 keeps the lock visible with
    /// the update object; values above 3 change nothing.
    /// </summary>
    public void SetState(byte state)
    {
        switch (state)
        {
            case 0:
                _lock.SetActive(true);
                _now.SetActive(false);
                _on.SetActive(false);
                _update.SetActive(false);
                break;
            case 1:
                _on.SetActive(true);
                _now.SetActive(false);
                _lock.SetActive(false);
                _update.SetActive(false);
                break;
            case 2:
                _now.SetActive(true);
                _on.SetActive(false);
                _lock.SetActive(false);
                _update.SetActive(false);
                break;
            case 3:
                _update.SetActive(true);
                _now.SetActive(false);
                _on.SetActive(false);
                _lock.SetActive(true);
                break;
        }
    }

    public void OnClickButton()
    {
        // State 3 ignores clicks, and a missing last spot also returns early, so a locked button
        // does nothing.
        if(_state != 3)
        {
            var lastSpot = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetLastSpotByContinentType(_continentType, _areaLevel);
            if (lastSpot == null)
                return;
            MonoBehaviourSingleton<LobbyMgr>.Inst.CloseUIPopup("UIPopupWorldMap");
            MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPage("UIFieldMapMenu", "OpenMap", lastSpot.Data);
        }
        else
        {
        }
    }
}
