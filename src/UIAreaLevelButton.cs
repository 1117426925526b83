/*
 * Draws one level button as locked, on or now, and forwards clicks to its owning UIAreaLevel.
 * SetState stores the owner and state; when the button is shown as on while GameMgr's MidLevelOpen
 * or HighLevelOpen flag for its level is set, a three-second effect plays and the flag is cleared
 * so it shows once. OnClick blocks further clicks for 0.6 seconds through _isClick.
 */
using UnityEngine;
using System.Collections;

public class UIAreaLevelButton : MonoBehaviour
{
    [SerializeField]
    private byte _level;
    [SerializeField]
    private GameObject _lock;
    [SerializeField]
    private GameObject _on;
    [SerializeField]
    private GameObject _now;
    [SerializeField]
    private UIMap _map;
    [SerializeField]
    private NSLabel _levelName;
    [SerializeField]
    private GameObject _effect;

    [SerializeField]
    private UIAreaLevel _areaLevel;

    private bool _isfirst = false;
    private byte _state;
    private bool _isClick = false;
    public bool IsClick
    {
        get { return _isClick; }
        set { _isClick = value; }
    }

    public byte Level
    {
        get { return _level; }
    }

    public void SetState(UIAreaLevel areaLevel, byte state = 0)
    {
        _areaLevel = areaLevel;
        _state = state;

        // The label id is 900011 plus the level, e.g. level 2 uses 900013.
        _levelName.ChangeStringID(900011 + _level);

        switch (_state)
        {
            case 0:     // lock
                _lock.SetActive(true);
                _now.SetActive(false);
                _on.SetActive(false);
                break;
            case 1:     // on
                _on.SetActive(true);
                _now.SetActive(false);
                _lock.SetActive(false);

                if (IsFirstOpen(_level))
                {
                    StartCoroutine(ShowEffect());
                }
                else
                {
                    if (_effect != null) _effect.SetActive(false);
                }
                break;
            case 2:     // now
                _now.SetActive(true);
                // Unlike state 1, the now state keeps the on object visible as well.
                _on.SetActive(true);
                _lock.SetActive(false);
                break;
        }
    }

    public void OnClick()
    {
        // Locked buttons and clicks inside the 0.6-second window are ignored.
        if (_state == 0 || _isClick)
            return;

        _isClick = true;
        _areaLevel.OnClickAreaButton(_level);
        // OpenButton is invoked by name after 0.6 seconds to clear _isClick again.
        Invoke("OpenButton", 0.6f);
    }

    /// <summary>
    /// Only levels 1 and 2 have a flag; for level 0 nothing is written and IsFirstOpen returns
    /// false.
    /// </summary>
    private void SetFirstOpen(byte level, bool value)
    {
        switch (level)
        {
            case 1:
                ImmortalMonoBehaviourSingleton<GameMgr>.Inst.MidLevelOpen = value;
                break;
            case 2:
                ImmortalMonoBehaviourSingleton<GameMgr>.Inst.HighLevelOpen = value;
                break;
        }
    }

    private bool IsFirstOpen(byte level)
    {
        switch(level)
        {
            case 1:
                return ImmortalMonoBehaviourSingleton<GameMgr>.Inst.MidLevelOpen;
            case 2:
                return ImmortalMonoBehaviourSingleton<GameMgr>.Inst.HighLevelOpen;
            default:
                return false;
        }
    }

    /// <summary>
    /// The flag is cleared before the wait, so a later SetState(1) within the three seconds takes
    /// the else branch and hides the effect early.
    /// </summary>
    private IEnumerator ShowEffect()
    {
        _isfirst = false;
        _effect.SetActive(true);
        SetFirstOpen(_level, false);
        yield return new WaitForSeconds(3.0f);
        _effect.SetActive(false);
    }

    private void OpenButton()
    {
        _isClick = false;
    }
}
