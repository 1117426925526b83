/*
 * Shows a modal text box with either one confirm button or a Yes/No pair, and reports the pressed
 * button to a callback the caller supplies. Show fills in the text, stores the callback and the
 * mode, and picks which button group is visible. Each button handler goes through onMsgBoxResult,
 * which hides the box and then fires the callback. Only the latest Show's callback and mode are
 * kept, so a second Show before any click replaces the first caller's callback.
 */
using UnityEngine;

public class UIMsgBox : MonoBehaviour
{
    [SerializeField]
    private UILabel _contents;

    [SerializeField]
    GameObject _button_OneCount;

    [SerializeField]
    GameObject _button_TwoCount;

    [SerializeField]
    UILabel _label_Confirm;

    [SerializeField]
    UILabel _label_Yes;

    [SerializeField]
    UILabel _label_No;

    [SerializeField]
    UISprite _blackScreen;

    /// <summary>
    /// Set by Show and read only by OnButtonYes.
    /// </summary>
    MODAL_TYPE _modalType;
    protected DelegateMsgBoxResult _onDelegateMsgBoxResult = null;

    public void Show(string msg, MODAL_TYPE type = MODAL_TYPE.OK, DelegateMsgBoxResult onDelegateMsgBoxResult = null, bool showBlackScreen = false)
    {
        this.gameObject.SetActive(true);
        // The dimming backdrop is set on every call, so its state does not carry over from an
        // earlier Show.
        _blackScreen.gameObject.SetActive(showBlackScreen);
        _contents.text = msg;
        _onDelegateMsgBoxResult = onDelegateMsgBoxResult;
        _modalType = type;
        // A type not listed here leaves both button groups as the previous Show set them. Button
        // captions are looked up in the string table by ID.
        switch (type)
        {
            case MODAL_TYPE.OK:
                _button_OneCount.gameObject.SetActive(true);
                _button_TwoCount.gameObject.SetActive(false);
                _label_Confirm.text = Singleton<DataMgr>.Inst.GetStringNameData(99995);
                break;
            case MODAL_TYPE.OKCANCEL:
                _button_OneCount.gameObject.SetActive(false);
                _button_TwoCount.gameObject.SetActive(true);
                _label_Yes.text = Singleton<DataMgr>.Inst.GetStringNameData(99995);
                _label_No.text = Singleton<DataMgr>.Inst.GetStringNameData(99996);
                break;
            case MODAL_TYPE.YESNO:
                _button_OneCount.gameObject.SetActive(false);
                _button_TwoCount.gameObject.SetActive(true);
                _label_Yes.text = Singleton<DataMgr>.Inst.GetStringNameData(99993);
                _label_No.text = Singleton<DataMgr>.Inst.GetStringNameData(99994);
                break;
            case MODAL_TYPE.INVENTORYCANCEL:
                _button_OneCount.gameObject.SetActive(false);
                _button_TwoCount.gameObject.SetActive(true);
                _label_Yes.text = Singleton<DataMgr>.Inst.GetStringNameData(102011);
                _label_No.text = Singleton<DataMgr>.Inst.GetStringNameData(99996);
                break;
        }
    }

    void onMsgBoxResult(MSGBOX_RESULT result)
    {
        // The box is hidden before the callback runs, so a callback that calls Show again leaves
        // the box visible.
        this.gameObject.SetActive(false);

        if (null != _onDelegateMsgBoxResult)
            _onDelegateMsgBoxResult(result);
    }
    public void OnButtonConfirm()
    {
        onMsgBoxResult(MSGBOX_RESULT.YES);
    }
    public void OnButtonYes()
    {
        // Every mode, listed or not, reports YES, so this behaves the same as OnButtonConfirm.
        switch (_modalType)
        {
            //그냥 확인 창  
            case MODAL_TYPE.OK:
            case MODAL_TYPE.OKCANCEL:
                onMsgBoxResult(MSGBOX_RESULT.YES);
                break;
            //인벤토리용 확인창
            case MODAL_TYPE.INVENTORYCANCEL:
            default:
                onMsgBoxResult(MSGBOX_RESULT.YES);
                break;
        }
    }
    public void OnButtonNo()
    {
        onMsgBoxResult(MSGBOX_RESULT.NO);
    }
}
