/*
 * Drives one map screen: it rebuilds the spot manager's spots for a level, names the area after
 * the theme of its MAIN spot, sends the player back to the adventure popup and plays the
 * next-area-open banner. The level is kept in _CurrLevel so refreshUI can rebuild the same level
 * later. NewAreaOpen is a coroutine that clears GameMgr's ShowNewAreaEffect flag on every path.
 */
using System;
using System.Collections;
using UnityEngine;
using masquerade_netmodule;

public class UIMap : MonoBehaviour
{
    [SerializeField]
    private UISpotMgr _spotMgr;

    [SerializeField]
    private THEME _theme;
    [SerializeField]
    private NSLabel _areaName;

    [SerializeField]
    private GameObject _openNextArea;
    [SerializeField]
    private NSLabel _lblOpenNextArea;
    [SerializeField]
    private UITexture[] _sprBackGround;
    [SerializeField]
    private NSUIEffect _effOpenNextArea;

    public byte _CurrLevel = 0;

    public THEME Theme {
        get { return _theme; }
    }

    void OnDestroy()
    {
        _spotMgr = null;
        _areaName = null;
        _openNextArea = null;
        for (int i = 0; i < _sprBackGround.Length; ++i)
        {
            _sprBackGround[i] = null;
        }
    }

    public bool Init(SpotData spotClient)
    {
        // The level is the last decimal digit of the spot index, e.g. index 1023 gives 3.
        RefreshUI((byte)(spotClient.Index % 10));
        
        SpotData spotdata = Singleton<DataMgr>.Inst.GetSpotData(_spotMgr.SpotList.Find(_ => _.SpotType == SPOTTYPE.MAIN).SpotID);
        _areaName.ChangeStringID(spotdata.ThemeStringIndex);

        return true;
    }

    public void refreshUI()
    {
        RefreshUI(_CurrLevel);
    }

    public void RefreshUI(byte level)
    {
        _CurrLevel = level;
        // The quest list is refreshed before the spots are rebuilt for the level and their
        // indicators created.
        ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.UpdateMyQuestList();
        _spotMgr.OnEnterScene(_CurrLevel);
        _spotMgr.AllSpotCreateIndicator();
    }

    public void GotoCity()
    {
        MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPage("UIFieldMapMenu", "onBackbtn_HighLightEffect");
        // The popup is opened before its refresh message is sent.
        MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupAdventure");
        MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPopup("UIPopupAdventure", "onRefreshUI");
    }

    public UISpotMgr GetSpotMgr()
    {
        return _spotMgr;
    }

    public IEnumerator NewAreaOpen(float time, DefaultDelegate deleFinish)
    {
        if (_openNextArea == null)
        {
            Debug.Log("##[err] _openNextArea is null : ");
            ImmortalMonoBehaviourSingleton<GameMgr>.Inst.ShowNewAreaEffect = false;
            yield break;
        }

        SpotData spotdata = _spotMgr.SpotList.Find(_ => _.SpotType == SPOTTYPE.MAIN).GetSpotClient().Data;
        // On the end zone the banner uses string 900007, except at HARD level where nothing is
        // shown; other areas use 900006.
        if (spotdata != null && spotdata.StageNo1 == Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.ENDZONENO))
        {
            if (_CurrLevel == (int)DIFFICULTY_MODE.HARD)
            {
                ImmortalMonoBehaviourSingleton<GameMgr>.Inst.ShowNewAreaEffect = false;
                yield break;
            }
            _lblOpenNextArea.ChangeStringID(900007);
        }
        else
        {
            _lblOpenNextArea.ChangeStringID(900006);
        }
        _effOpenNextArea = _openNextArea.GetComponentInChildren<NSUIEffect>();
        _openNextArea.SetActive(true);
        _effOpenNextArea.Play(null);
        // The flag is cleared as soon as the banner starts, not after the wait.
        ImmortalMonoBehaviourSingleton<GameMgr>.Inst.ShowNewAreaEffect = false;

        yield return new WaitForSeconds(time);
        // Checked again because the object may be destroyed during the wait; destroyed Unity
        // objects compare equal to null.
        if (_openNextArea == null)
        {
            Debug.Log("##[err] _openNextArea is null : ");
            ImmortalMonoBehaviourSingleton<GameMgr>.Inst.ShowNewAreaEffect = false;
            yield break;
        }
        _openNextArea.SetActive(false);

        // deleFinish runs only when the banner finished normally; the early exits skip it.
        if (deleFinish != null)
            deleFinish();
    }
}
