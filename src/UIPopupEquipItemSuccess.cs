/*
 * Shows a short success popup whose label is the string-table entry for the id in paramList[0],
 * and plays an effect whose end closes the popup.
 */
using UnityEngine;

public class UIPopupEquipItemSuccess : BasePopup
{
    [SerializeField]
    private UILabel _lblSuccess;
    [SerializeField]
    private UISortBehavior _effSortBehavior;
    [SerializeField]
    private NSUIEffect _effSuccess;

    void OnDestroy()
    {
        _lblSuccess = null;
        _effSuccess = null;
    }

    public override bool Init(params object[] paramList)
    {
        _effSortBehavior.SetDirty();

        // A null label or effect is skipped; without the effect, the popup does not close itself.
        if (_lblSuccess != null)
            _lblSuccess.text = Singleton<DataMgr>.Inst.GetStringNameData((int)paramList[0]);

        if (_effSuccess != null)
            _effSuccess.Play(onFinishEff);

        return true;
    }
    
    void onFinishEff()
    {
        OnClick_Exit();
    }
}
