/*
 * Text box whose message and button captions all come from string-table IDs the caller passes in.
 * The three-argument Show uses the single confirm button and the four-argument Show uses the
 * Yes/No pair. Both go through setModalType, then set the text and callback and show the box. Each
 * button handler hides the box and then reports through the stored callback.
 */
using UnityEngine;

public class UIMsgBoxRandomBoard : MonoBehaviour
{
    [SerializeField]
    private UILabel _contents;

    [SerializeField]
    GameObject _goOneButton;

    [SerializeField]
    GameObject _goTweButtons;

    [SerializeField]
    UILabel _label_Confirm;

    [SerializeField]
    UILabel _label_Yes;

    [SerializeField]
    UILabel _label_No;

    protected DelegateMsgBoxResult _onDelegateMsgBoxResult = null;

    public void Show(int msgID, int buttonID1, DelegateMsgBoxResult onDelegateMsgBoxResult)
    {
        // 0 is passed for the unused second caption; the OK branch never reads it.
        setModalType(MODAL_TYPE.OK, buttonID1, 0);

        _contents.text = Singleton<DataMgr>.Inst.GetStringNameData(msgID);
        _onDelegateMsgBoxResult = onDelegateMsgBoxResult;

        this.gameObject.SetActive(true);
    }

    public void Show(int msgID, int buttonID1, int buttonID2, DelegateMsgBoxResult onDelegateMsgBoxResult)
    {
        setModalType(MODAL_TYPE.YESNO, buttonID1, buttonID2);

        _contents.text = Singleton<DataMgr>.Inst.GetStringNameData(msgID);
        _onDelegateMsgBoxResult = onDelegateMsgBoxResult;

        this.gameObject.SetActive(true);
    }

    /// <summary>
    /// Only OK and YESNO are handled; any other type leaves the button groups unchanged.
    /// </summary>
    protected void setModalType(MODAL_TYPE type, int buttonID1, int buttonID2)
    {
        switch (type)
        {
            case MODAL_TYPE.OK:
                _goOneButton.gameObject.SetActive(true);
                _goTweButtons.gameObject.SetActive(false);
                _label_Confirm.text = Singleton<DataMgr>.Inst.GetStringNameData(buttonID1);
                break;
            case MODAL_TYPE.YESNO:
                _goOneButton.gameObject.SetActive(false);
                _goTweButtons.gameObject.SetActive(true);
                _label_Yes.text = Singleton<DataMgr>.Inst.GetStringNameData(buttonID1);
                _label_No.text = Singleton<DataMgr>.Inst.GetStringNameData(buttonID2);
                break;
        }
    }

    void onMsgBoxResult(MSGBOX_RESULT result)
    {
        // Hiding first lets the callback reopen the box with another Show.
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
        // Gives the same result as OnButtonConfirm; only the button differs.
        onMsgBoxResult(MSGBOX_RESULT.YES);
    }

    public void OnButtonNo()
    {
        onMsgBoxResult(MSGBOX_RESULT.NO);
    }
}
