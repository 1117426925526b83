/*
 * Auto-select popup that passes the selected item indices, requested with MaxMaterialCount, to
 * _onAutoSelect when it is set, then closes.
 */
using UnityEngine;

using masquerade_enum;
using ClientAndMaster;


public class UIPopupMaterialAutoSelect : UIBaseItemAutoSelect
{
    public int MaxMaterialCount = 0;

    void OnDestroy()
    {
        destroy();
    }

    public void OnClick_Select()
    {
        if (_onAutoSelect != null)
            _onAutoSelect(GetSelectedItemIdxList(MaxMaterialCount));

        OnClick_Exit();
    }
}
