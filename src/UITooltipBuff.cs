/*
 * Shows a tooltip listing the city's active event buffs, with one row each for gold, experience,
 * mask piece and spirit. Init must be called to fill it: it places a pooled popup background
 * behind the panel, hides all four rows, then walks LobbyInfo.General_CityInfo.mListBuff and turns
 * on and fills the row matching each buff's event index. The back sprite is sized from the buff
 * count, and clicking the background calls OnClick_Exit, which returns the background to the pool
 * and hides the tooltip.
 */
using System;
using UnityEngine;
using masquerade;

public class UITooltipBuff : MonoBehaviour
{
    [SerializeField]
    private UISprite _sprBack;
    [SerializeField]
    private UIGrid _grid;
    [SerializeField]
    private GameObject _goEventBuffGold;
    [SerializeField]
    private UILabel _lblRemainTimeGold;
    [SerializeField]
    private UILabel _lblDescGold;
    [SerializeField]
    private GameObject _goEventBuffExp;
    [SerializeField]
    private UILabel _lblRemainTimeExp;
    [SerializeField]
    private UILabel _lblDescExp;
    [SerializeField]
    private GameObject _goEventBuffMaskPiece;
    [SerializeField]
    private UILabel _lblRemainTimeMaskPiece;
    [SerializeField]
    private UILabel _lblDescMaskPiece;
    [SerializeField]
    private GameObject _goEventBuffSpirit;
    [SerializeField]
    private UILabel _lblRemainTimeSpirit;
    [SerializeField]
    private UILabel _lblDescSpirit;

    /// <summary>
    /// _myself is this object's own panel; _backPanel holds the pooled background so it can be
    /// recycled on a later Init or on exit.
    /// </summary>
    private UIPanel _myself = null;
    private UIPanel _backPanel = null;

    //---------------------------------------------------------------------
    // Public : Init
    //---------------------------------------------------------------------
    public void Init()
    {
        _myself = gameObject.GetComponent<UIPanel>();
        // The background sits 10 depth units under this panel so it draws behind it, e.g. a panel
        // depth of 50 gives a background depth of 40.
        loadBackground(_myself.depth - 10);

        // All rows start hidden so a row left on from an earlier Init does not stay visible once
        // its buff is gone.
        _goEventBuffExp.SetActive(false);
        _goEventBuffGold.SetActive(false);
        _goEventBuffMaskPiece.SetActive(false);
        _goEventBuffSpirit.SetActive(false);

        for (int i = 0; i < LobbyInfo.General_CityInfo.mListBuff.Count; ++i)
        {
            EventData eventData = Singleton<DataMgr>.Inst.GetEventData(LobbyInfo.General_CityInfo.mListBuff[i].mEventID);
            // Buffs whose event index matches none of the four cases get no row. Each description
            // string is formatted with the buff value times 100, e.g. 0.2 becomes 20.
            switch (eventData.Index)
            {
                case (int)EventData.EVENTINDEX.GAMEEXP:
                    {
                        _goEventBuffExp.SetActive(true);
                        showRemainTime(LobbyInfo.General_CityInfo.mListBuff[i].mRemainTime, ref _lblRemainTimeExp);
                        _lblDescExp.text = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(eventData.StringIndex), LobbyInfo.General_CityInfo.mListBuff[i].mBuffValue * 100.0f);
                    }
                    break;
                case (int)EventData.EVENTINDEX.GAMEGOLD:
                    {
                        _goEventBuffGold.SetActive(true);
                        showRemainTime(LobbyInfo.General_CityInfo.mListBuff[i].mRemainTime, ref _lblRemainTimeGold);
                        _lblDescGold.text = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(eventData.StringIndex), LobbyInfo.General_CityInfo.mListBuff[i].mBuffValue * 100.0f);
                    }
                    break;
                case (int)EventData.EVENTINDEX.GAMESPIRIT:
                    {
                        _goEventBuffSpirit.SetActive(true);
                        showRemainTime(LobbyInfo.General_CityInfo.mListBuff[i].mRemainTime, ref _lblRemainTimeSpirit);
                        _lblDescSpirit.text = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(eventData.StringIndex), LobbyInfo.General_CityInfo.mListBuff[i].mBuffValue * 100.0f);
                    }
                    break;
                case (int)EventData.EVENTINDEX.GAMEMASK:
                    {
                        _goEventBuffMaskPiece.SetActive(true);
                        showRemainTime(LobbyInfo.General_CityInfo.mListBuff[i].mRemainTime, ref _lblRemainTimeMaskPiece);
                        _lblDescMaskPiece.text = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(eventData.StringIndex), LobbyInfo.General_CityInfo.mListBuff[i].mBuffValue * 100.0f);
                    }
                    break;
            }
        }

        // The height counts every entry in mListBuff plus 40, e.g. 3 buffs with a cell height of
        // 50 give 190; the grid is then enabled and repositioned so the active rows are laid out
        // again.
        _sprBack.height = (int)(_grid.cellHeight * LobbyInfo.General_CityInfo.mListBuff.Count + 40);
        _grid.enabled = true;
        _grid.Reposition();
    }

    //-----------------------------------------------------------------
    // Private : 
    //-----------------------------------------------------------------
    private void showRemainTime(float remainTime, ref UILabel lblRemainTime)
    {
        // Treats remainTime as seconds: whole hours are floored and the leftover minutes are
        // rounded up, e.g. 5430 gives 1 hour and 1830 / 60 = 30.5, shown as "01:31".
        int h = (int)Mathf.FloorToInt(remainTime / 3600);
        int m = (int)Mathf.CeilToInt((remainTime % 3600) / 60);

        lblRemainTime.text = string.Format("{0:00}:{1:00}", h, m);
    }

    private void loadBackground(int depth)
    {
        // A background from an earlier Init is returned to the pool first, so calling Init twice
        // does not leave two backgrounds.
        if (_backPanel != null)
        {
            ObjectPoolExtensions.Recycle(_backPanel.gameObject);
        }
        _backPanel = MonoBehaviourSingleton<ResourceMgr>.Inst.LoadPopupBackground();
        _backPanel.depth = depth;
        UISprite bgGradiation = _backPanel.GetComponentInChildren<UISprite>(true);
        if (bgGradiation != null)
        {
            bgGradiation.gameObject.SetActive(true);
            // The gradient sprite is switched on but made fully transparent.
            bgGradiation.alpha = 0.0f;
        }
        UIButton btn = _backPanel.gameObject.GetComponent<UIButton>();
        if (btn != null)
        {
            // EventDelegate.Set replaces the button's click handlers, so a click on the background
            // closes this tooltip.
            EventDelegate.Set(btn.onClick, OnClick_Exit);
        }
    }
    #region EVENT
    public void OnClick_Exit()
    {
        // Clearing _backPanel after recycling keeps a second exit or a later Init from recycling
        // the same object again.
        if (_backPanel != null)
        {
            ObjectPoolExtensions.Recycle(_backPanel.gameObject);
            _backPanel = null;
        }

        gameObject.SetActive(false);
    }
    #endregion //EVENT
}
