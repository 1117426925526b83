/*
 * One row of a frame picker list: Init fills in the sprite, optional name label, lock marker and
 * selection marker, and a click either explains the VIP requirement or reports this row's index to
 * the parent object.
 */
using UnityEngine;

public class UIGameFrameSimpleInfo : UIScrollListBase
{
    [SerializeField]
    private UISprite _sprFrame;
    [SerializeField]
    private UILabel _lblFrameName;
    [SerializeField]
    private GameObject _goLock;
    [SerializeField]
    private UIButton _btnSelect;
    [SerializeField]
    private UISprite _sprSelected;

    private int _index;
    private GameObject _parentUI;
    private string _vipName = string.Empty;

    private void OnDestroy()
    {
        _sprFrame = null;
        _lblFrameName = null;
        _goLock = null;
        _btnSelect = null;
        _sprSelected = null;
        _parentUI = null;
    }

    public void Init(GameObject parentUI, int index, string spriteName, string frameName, bool enabled, bool selected, string vipName)
    {
        _parentUI = parentUI;
        _index = index;
        _vipName = vipName;

        _sprFrame.spriteName = spriteName;
        // The name label is optional; rows without one show only the sprite.
        if (_lblFrameName != null)
            _lblFrameName.text = frameName;

        ///enable 이 false 면 VIP 를 높여야 산다.
        _goLock.SetActive(!enabled);
        _sprSelected.gameObject.SetActive(selected);
    }

    public void OnClick_SelectFrame()
    {
        // Uses activeInHierarchy, so the lock counts only while it and its parents are shown; the
        // message puts the VIP name into string 112802.
        if (_goLock.activeInHierarchy)
        {
            string strMsg = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(112802), _vipName);
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox(strMsg, MODAL_TYPE.OK, null);
            return;
        }

        if (_parentUI != null)
        {
            // A parent without a selectFrameSimpleInfo method is ignored instead of logging an
            // error.
            _parentUI.SendMessage("selectFrameSimpleInfo", _index, SendMessageOptions.DontRequireReceiver);
        }
    }
}
