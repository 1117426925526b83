/*
 * Base for NGUI pages that are switched on and off through the static Show. Activating a page
 * sends gameObjectShow, which applies the depth passed to Show, moves the page to its parent's
 * origin, calls OnEnterScene and restarts its tween. Hiding sends gameObjectHide, which calls
 * OnExitScene and restores the position and depth saved in Awake. The depth crosses from Show to
 * the handler through the static _tempDepth.
 */
using UnityEngine;

public class BasePage : MonoBehaviour
{
    protected static int _tempDepth = 95;

    public int Depth
    {
        get { return _myPanel.depth; }
        set { _myPanel.depth = value; }
    }

    protected Vector3 _originPosition;
    protected UIPanel _myPanel;
    protected int _originDepth;

    void Awake()
    {
        _originPosition = transform.localPosition;
        _myPanel = gameObject.GetComponent<UIPanel>();
        if (_myPanel == null)
        {
            Debug.LogError("##[Error]UIPanel Not Find : " + gameObject.name);
        }
        _originDepth = _myPanel.depth;

        InitInAwake();
    }

    public virtual void InitInAwake() { }

    // static method
    public static void Show(GameObject go, bool show, int depth = 1)
    {
        // No message is sent when the object is already in the requested state, so repeated calls
        // do nothing.
        if (go.activeSelf == show)
        {
            return;
        }

        if (show)
        {
            _tempDepth = depth;

            // The page is activated before the message, and on hide the message goes before
            // deactivation, because SendMessage does not reach inactive objects.
            go.SetActive(true);
            go.SendMessage("gameObjectShow", SendMessageOptions.DontRequireReceiver);
        }
        else
        {
            _tempDepth = depth;

            if(go.activeSelf)
            {
                go.SendMessage("gameObjectHide", SendMessageOptions.DontRequireReceiver);
                go.SetActive(false);
            }
        }
    }

    protected virtual void OnEnterScene()
    { }

    protected virtual void OnExitScene()
    { }

    public virtual bool OnKey_Back()
    {
        return false;
    }

    void gameObjectShow()
    {
        _myPanel.depth = _tempDepth;

        transform.localPosition = Vector3.zero;

        OnEnterScene();

        resetTweener();
    }

    void gameObjectHide()
    {
        OnExitScene();

        transform.localPosition = _originPosition;
        _myPanel.depth = _originDepth;
    }

    void resetTweener()
    {
        UITweener _tweener = transform.gameObject.GetComponent<UITweener>();
        if (_tweener)
        {
            _tweener.ResetToBeginning();
            _tweener.enabled = true;
        }
    }
}
