using UnityEngine;

/// <summary>
/// 마스크 아이템 정보(장착중 보유마스크)
/// 마스크 비교 버튼 추가 및 카메라 뒤에 마네킹 추가 등으로 별도 구현
/// </summary>
public class UIPopupMaskItemInfoEquip : UIPopupMaskItemInfo
{
    public void OnClick_Compare()
    {
        // 선택된 마스크가 없거나, 장착중인 마스크를 선택중이라면 패스
        if(UIPopupMask.SelectedMaskItemClient == null || _maskItemClient == UIPopupMask.SelectedMaskItemClient)
            return;

        MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupMaskItemCompare", _maskItemClient, UIPopupMask.SelectedMaskItemClient);
    }
}
