/*
 * Box asking to use a material item plus gold, showing current and needed amounts in red when
 * short and green when enough. Show fills the labels and stores a callback, which the two click
 * handlers fire with YES or NO before hiding the box.
 */
using UnityEngine;

public class UIMsgBoxMaterial : MonoBehaviour
{
    [SerializeField]
    private UILabel _msg;
    [SerializeField]
    private UILabel _materialName;
    [SerializeField]
    private UILabel _count;
    [SerializeField]
    private UILabel _needGold;

    [SerializeField]
    GameObject _goOneButtons;
    [SerializeField]
    GameObject _goTwoButtons;

    protected DelegateMsgBoxResult _onDelegateMsgBoxResult = null;


    public void Show(int msgID, int matItemID, int curMatCnt, int needMatCnt, int curGoldCnt, int needGoldCnt, MODAL_TYPE type, DelegateMsgBoxResult onDelegateMsgBoxResult)
    {
        _onDelegateMsgBoxResult = onDelegateMsgBoxResult;
        // Every type other than YESNO gets the single-button group.
        _goOneButtons.SetActive(type != MODAL_TYPE.YESNO);
        _goTwoButtons.SetActive(type == MODAL_TYPE.YESNO);
        _materialName.text = Singleton<DataMgr>.Inst.GetStringNameData(matItemID);
        // A material shortage takes priority. The gold message appears only when there is enough
        // material but not enough gold; when both are enough, the material message is used again.
        if (curMatCnt < needMatCnt)
        {
            _msg.text = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(msgID), _materialName.text);
        }
        else if (curGoldCnt < needGoldCnt)
        {
            _msg.text = Singleton<DataMgr>.Inst.GetStringNameData(112013);
        }
        else
        {
            _msg.text = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(msgID), _materialName.text);
        }
        _count.text = Text.Str((curMatCnt < needMatCnt) ? "[FF0000]" : "[00FF00]", curMatCnt.ToString("#,0"), "[-]/", needMatCnt.ToString("#,0"));
        // Only the needed gold is printed, and the current gold only picks the colour. Example:
        // curGoldCnt 800 and needGoldCnt 1000 give a red "1,000".
        _needGold.text = Text.Str((curGoldCnt < needGoldCnt) ? "[FF0000]" : "[00FF00]", needGoldCnt.ToString("#,0"), "[-]");
        this.gameObject.SetActive(true);
    }

    public void OnClick_Yes()
    {
        if (null != _onDelegateMsgBoxResult)
            _onDelegateMsgBoxResult(MSGBOX_RESULT.YES);
        this.gameObject.SetActive(false);
    }

    public void OnClick_No()
    {
        if (null != _onDelegateMsgBoxResult)
            _onDelegateMsgBoxResult(MSGBOX_RESULT.NO);
        this.gameObject.SetActive(false);
    }
}
