/*
 * Message box singleton built in code: unlike the boxes wired in the inspector, it loads its
 * prefab from Resources on the first Show and finds its parts by child name. The Show overloads
 * take text or string IDs, with or without a title, and show either one OK button or a Yes/No
 * pair. Every handler hides the box, fires the stored callback once and then clears it. Each Show
 * replaces the callback, so only the latest caller hears the result.
 */
using UnityEngine;

public class UISimpleMsgBox : Singleton<UISimpleMsgBox>
{
    private GameObject _msgbox;

    private GameObject _goTitle = null;
    private UILabel _lblTitle = null;

    private UILabel _lblText;

    private GameObject _goBtnOne;
    private UIButton _btnOK;
    private UILabel _lblOK;

    private GameObject _goBtnTwo;
    private UIButton _btnYes;
    private UILabel _lblYes;
    private UIButton _btnNo;
    private UILabel _lblNo;

    protected DelegateMsgBoxResult _onDelegateMsgBoxResult = null;

    private void initMsgBox()
    {
        // The path is relative to a Resources folder. The lookups below rely on the prefab keeping
        // the child names grp_title, lbl_text, grp_btn_one and grp_btn_two, along with their
        // button children.
        GameObject g = Resources.Load<GameObject>("UI_inAPK/UISimpleMsgBox");
        if (g == null)
            return;
        g.CreatePool();
        _msgbox = g.Spawn(true);
        _goTitle = _msgbox.transform.FindChild("grp_title").gameObject;
        _lblTitle = _goTitle.transform.FindChild("lbl_title").GetComponent<UILabel>();
        _lblText = _msgbox.transform.FindChild("lbl_text").GetComponent<UILabel>();

        _goBtnOne = _msgbox.transform.FindChild("grp_btn_one").gameObject;
        _btnOK = _goBtnOne.transform.FindChild("btn_ok").GetComponent<UIButton>();
        _lblOK = _btnOK.transform.FindChild("lbl_ok").GetComponent<UILabel>();
        // Button captions are set once here, not on each Show, so every box from this class shares
        // the same three captions.
        _lblOK.text = Singleton<DataMgr>.Inst.GetStringNameData(99995);
        // EventDelegate.Set replaces any existing click handlers rather than adding to them.
        EventDelegate.Set(_btnOK.onClick, onClieckOK);

        _goBtnTwo = _msgbox.transform.FindChild("grp_btn_two").gameObject;
        _btnYes = _goBtnTwo.transform.FindChild("btn_yes").GetComponent<UIButton>();
        _lblYes = _btnYes.transform.FindChild("lbl_yes").GetComponent<UILabel>();
        _lblYes.text = Singleton<DataMgr>.Inst.GetStringNameData(99993);
        EventDelegate.Set(_btnYes.onClick, onClieckYes);

        _btnNo = _goBtnTwo.transform.FindChild("btn_no").GetComponent<UIButton>();
        _lblNo = _btnNo.transform.FindChild("lbl_no").GetComponent<UILabel>();
        _lblNo.text = Singleton<DataMgr>.Inst.GetStringNameData(99994);
        EventDelegate.Set(_btnNo.onClick, onClieckNo);
    }

    public void Show(int msgID, MODAL_TYPE type = MODAL_TYPE.OK, DelegateMsgBoxResult onDelegateMsgBoxResult = null)
    {
        Show(Singleton<DataMgr>.Inst.GetStringNameData(msgID), type, onDelegateMsgBoxResult);
    }

    public void Show(string msg, MODAL_TYPE type = MODAL_TYPE.OK, DelegateMsgBoxResult onDelegateMsgBoxResult = null)
    {
        // Creation is lazy: the prefab is loaded and wired only on the first Show, and later calls
        // reuse the same instance.
        if (_msgbox == null)
        {
            initMsgBox();
        }
        _msgbox.SetActive(true);
        _onDelegateMsgBoxResult = onDelegateMsgBoxResult;

        // This overload has no title, so the title group is hidden in case an earlier titled Show
        // left it on.
        _goTitle.SetActive(false);

        _lblText.text = msg;

        // Only OK gets the single button; every other MODAL_TYPE shows Yes and No.
        if (type == MODAL_TYPE.OK)
        {
            _goBtnOne.SetActive(true);
            _goBtnTwo.SetActive(false);
        }
        else
        {
            _goBtnOne.SetActive(false);
            _goBtnTwo.SetActive(true);
        }
    }

    public void Show(int titleID, int msgID, MODAL_TYPE type = MODAL_TYPE.OK, DelegateMsgBoxResult onDelegateMsgBoxResult = null)
    {
        Show(Singleton<DataMgr>.Inst.GetStringNameData(titleID), Singleton<DataMgr>.Inst.GetStringNameData(msgID), type, onDelegateMsgBoxResult);
    }

    public void Show(string title, string msg, MODAL_TYPE type = MODAL_TYPE.OK, DelegateMsgBoxResult onDelegateMsgBoxResult = null)
    {
        if (_msgbox == null)
        {
            initMsgBox();
        }
        _msgbox.SetActive(true);
        _onDelegateMsgBoxResult = onDelegateMsgBoxResult;

        _goTitle.SetActive(true);

        _lblTitle.text = title; ;

        _lblText.text = msg;

        if (type == MODAL_TYPE.OK)
        {
            _goBtnOne.SetActive(true);
            _goBtnTwo.SetActive(false);
        }
        else
        {
            _goBtnOne.SetActive(false);
            _goBtnTwo.SetActive(true);
        }
    }

    private void onClieckOK()
    {
        _msgbox.SetActive(false);
        if (null != _onDelegateMsgBoxResult)
        {
            _onDelegateMsgBoxResult(MSGBOX_RESULT.YES);
            // Clearing the callback after the call makes it one-shot, so a second click before the
            // next Show does nothing beyond hiding the box.
            _onDelegateMsgBoxResult = null;
        }
    }

    private void onClieckYes()
    {
        _msgbox.SetActive(false);
        if (null != _onDelegateMsgBoxResult)
        {
            _onDelegateMsgBoxResult(MSGBOX_RESULT.YES);
            _onDelegateMsgBoxResult = null;
        }
    }

    private void onClieckNo()
    {
        _msgbox.SetActive(false);
        if (null != _onDelegateMsgBoxResult)
        {
            _onDelegateMsgBoxResult(MSGBOX_RESULT.NO);
            _onDelegateMsgBoxResult = null;
        }
    }
}
