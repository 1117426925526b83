/*
 * Base for popups that tracks three things: child popups opened on top of it, a stack of
 * background panels loaded from ResourceMgr, and closing through LobbyMgr. Each LoadBackground
 * pushes one panel and raises a counter, and UnLoadBackground pops only while that counter is
 * positive, so the two calls are meant to be made in pairs. The back key closes the newest child
 * first, otherwise this popup. Closing through OnClick_Exit also rechecks missions once LobbyMgr
 * reports no open popups.
 */
using System.Collections.Generic;
using UnityEngine;

public class BasePopup : MonoBehaviour
{
    /// <summary>
    /// Filled on the first read of CachedChildUIPanels, inactive children included, and never
    /// refreshed, so panels added afterwards are not in it.
    /// </summary>
    UIPanel[] _cachedChildUIPanels;
    /// <summary>
    /// Set from outside through IsClosed; SendMessageToChildAll skips any child whose flag is true.
    /// </summary>
    bool _isClosed = true;
    protected bool _isFakePage = true;      // 팝업인 페이지인지 flag
    protected bool _isIgnoreBackKey;        // 백키 누르면 닫히지 않게
    protected BasePopup _parentPopup;       // 상위 팝업

    // 자식 팝업 최대 갯수는 검증되지 않았기 때문에 CloseChildPopupAll()으로 검증해서 사용해주세요.
    protected List<BasePopup> _childInnerPopupList = new List<BasePopup>();

    /// <summary>
    /// Kept equal to the stack size; UnLoadBackground tests this counter rather than the stack's
    /// Count.
    /// </summary>
    int _showBackPanelCount;
    private Stack<UIPanel> _backPanelStack = new Stack<UIPanel>();

    protected bool _isShowBackImage = true;

    // 팝업 케쉬 패널
    public UIPanel[]    CachedChildUIPanels
    {
        get
        {
            if (_cachedChildUIPanels != null)
                return _cachedChildUIPanels;

            _cachedChildUIPanels = gameObject.GetComponentsInChildren<UIPanel>(true);
            if (_cachedChildUIPanels == null)
            {
                Debug.LogError("##[Error]## Not found panels in UIPopup - " + gameObject.name);
                return _cachedChildUIPanels;
            }
            return _cachedChildUIPanels;
        }
    }

    //외부 Access
    public bool IsClosed
    {
        set { _isClosed = value; }
        get { return _isClosed; }
    }

    public bool IsFakePage
    {
        get { return _isFakePage; }
    }

    public bool IsIgnoreBackKey
    {
        get { return _isIgnoreBackKey; }
    }

    public BasePopup ParentPopup
    {
        get { return _parentPopup; }
        set { _parentPopup = value; }
    }

    public void ResetTweener()
    {
        UITweener _tweener = transform.gameObject.GetComponent<UITweener>();
        if (_tweener)
        {
            _tweener.ResetToBeginning();
            _tweener.enabled = true;
        }
    }

    public virtual bool Init(params object[] paramList)
    {
        return true;
    }
    /// <summary>
    /// 자식 팝업을 연다.
    /// 이 전에 전역 Mgr에서 back카운트 1증가
    /// mono안에서 Loadbackground
    /// </summary>
    /// <param name="popup"></param>
    public void OpenChildPopup(BasePopup popup)
    {
        // The list stays in opening order, so its last entry is the child that OnClick_BackButton
        // closes.
        popup.ParentPopup = this;
        _childInnerPopupList.Add(popup);
    }

    /// <summary>
    /// 자식 팝업을 닫는다.
    /// 이 전에 전역 Mgr에서 back카운트 1감소
    /// mono안에서 UnLoadbackground
    /// </summary>
    /// <param name="popup"></param>
    public void CloseChildPopup(BasePopup popup)
    {
        // A popup that was never added is ignored; Remove drops only its first occurrence if it
        // was added twice.
        if (!_childInnerPopupList.Contains(popup)) return;
        _childInnerPopupList.Remove(popup);
    }

    public void CloseChildPopupAll()
    {
        // Walks from newest to oldest; if closing a child removes it from this list, the reverse
        // loop still reaches every earlier entry.
        for (int i = _childInnerPopupList.Count - 1; i >= 0; i--)
        {
            if (_childInnerPopupList[i] != null)
            {
                _childInnerPopupList[i].OnClick_Exit();
            }
        }
    }

    public void SendMessageToChildAll(string methodName)
    {
        for (int i = _childInnerPopupList.Count - 1; i >= 0; i--)
        {
            if (_childInnerPopupList[i] != null && !_childInnerPopupList[i].IsClosed)
            {
                // SendMessage with default options logs an error when the child has no method of
                // that name.
                _childInnerPopupList[i].SendMessage(methodName);
            }
        }
    }

    public void LoadBackground(int depth)
    {
        _showBackPanelCount++;

        // The caller picks the depth, so a background can sit under this popup or under a child.
        UIPanel backPanel = MonoBehaviourSingleton<ResourceMgr>.Inst.LoadPopupBackground();

        backPanel.depth = depth;

        UISprite sprite = backPanel.GetComponentInChildren<UISprite>(true);
        if (sprite != null)
        {
            sprite.gameObject.SetActive(_isShowBackImage);
        }
        
        UIButton _backImgBtn = backPanel.gameObject.GetComponent<UIButton>();
        // EventDelegate.Set replaces any earlier click handlers, so a click on the background
        // closes this popup through OnClick_Exit.
        EventDelegate.Set(_backImgBtn.onClick, OnClick_Exit);
        
        _backPanelStack.Push(backPanel);
    }

    // 바닥 Panel 꺼주는 함수. 
    public void UnLoadBackground()
    {
        if (0 < _showBackPanelCount)
        {
            _showBackPanelCount--;
            // Pops the panel loaded most recently, so nested backgrounds come off in reverse
            // order; an inactive or destroyed panel is dropped without being recycled.
            UIPanel backPanel = _backPanelStack.Pop();
            if (backPanel != null && backPanel.gameObject.activeSelf)
            {
                backPanel.gameObject.Recycle();
            }
        }
    }

    // 팝업 언로드 될 때 패널 제거
    public virtual void OnClosePopup()
    {
        transform.parent = null;
    }

    public void OnClick_BackButton()
    {       
        //자식 팝업부터 닫는다.
        if (_childInnerPopupList.Count > 0)
        {
            // Only the newest child closes; this popup stays open until no children remain.
            _childInnerPopupList[_childInnerPopupList.Count - 1].OnClick_Exit();
        }
        else
        {
            OnClick_Exit();
        }
    }

    public virtual void OnClick_Exit()
    {
        if (MonoBehaviourSingleton<LobbyMgr>.Inst != null)
        {
            MonoBehaviourSingleton<LobbyMgr>.Inst.CloseUIPopup(this);
        }

        // 돌아왔는데, 열린 팝업이 없다?
        if (MonoBehaviourSingleton<LobbyMgr>.Inst != null && !MonoBehaviourSingleton<LobbyMgr>.Inst.IsExistOpenPopup())
        {
            // 다시 미션 정보 체크해서 갱신해주자.
            ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetMission_CheckComplete(
                ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.MySpace
            );
        }
    }

    public void ShowServerErrorMessageBox(int result)
    {
        // Closing the message box runs delegate_ClosePopup, which closes this popup through
        // LobbyMgr directly, so no mission check follows.
        ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox( result, delegate_ClosePopup  , false, false);
    }

    void delegate_ClosePopup (MSGBOX_RESULT result)
    {
        if (MonoBehaviourSingleton<LobbyMgr>.Inst != null)
        {
            MonoBehaviourSingleton<LobbyMgr>.Inst.CloseUIPopup(this);
        }
    }

    public virtual void OnBackFromTop() { }
    public virtual void OnTop() { }

    protected void AdjustColliderSize()
    {
        BoxCollider collider = gameObject.GetComponent<BoxCollider>();
        UIPanel panel = gameObject.GetComponent<UIPanel>();
        if (collider != null && panel != null)
        {
            // The second argument makes inactive widgets count toward the bounds, which are
            // measured relative to the panel's transform.
            Bounds b = NGUIMath.CalculateRelativeWidgetBounds(panel.transform, true);

            // center = Vector3.zero
            collider.center = Vector3.zero;
            collider.size = b.size;
        }
    }

    public Bounds GetBounds()
    {
        UIPanel panel = gameObject.GetComponent<UIPanel>();
        if (panel == null)
        {
            // With no panel, an empty Bounds (zero centre and size) is returned.
            return new Bounds();
        }

        return NGUIMath.CalculateRelativeWidgetBounds(panel.transform, true);
    }
}
