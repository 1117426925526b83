/*
 * Inspect popup that opens the inventory, mask, skill and shop popups through the lobby manager
 * and tells the field map menu when it is closed. Every open handler closes and then reopens its
 * popup, so a popup that is already showing is rebuilt instead of being left in its old state.
 */
using UnityEngine;

public class UIPopupInspect : BasePopup
{
    public override bool Init(params object[] paramList)
    {
        base.Init(paramList);

        _isFakePage = false;

        return true;
    }

    public void OnClick_Inventory()
    {
        // Closing first means OpenUIPopup always starts from a fresh Init. The other three
        // handlers repeat this pattern.
        if (MonoBehaviourSingleton<LobbyMgr>.Inst.IsShowUIPopupBy("UIPopupInventory"))
        {
            MonoBehaviourSingleton<LobbyMgr>.Inst.CloseUIPopup("UIPopupInventory");
        }
        MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupInventory");
    }

    public void OnClick_Mask()
    {
        if (MonoBehaviourSingleton<LobbyMgr>.Inst.IsShowUIPopupBy("UIPopupMask"))
        {
            MonoBehaviourSingleton<LobbyMgr>.Inst.CloseUIPopup("UIPopupMask");
        }
        MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupMask");
    }

    public void OnClick_Skill()
    {
        if (MonoBehaviourSingleton<LobbyMgr>.Inst.IsShowUIPopupBy("UIPopupSkill"))
        {
            MonoBehaviourSingleton<LobbyMgr>.Inst.CloseUIPopup("UIPopupSkill");
        }
        MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupSkill");
    }

    public void OnClick_Shop()
    {
        if (MonoBehaviourSingleton<LobbyMgr>.Inst.IsShowUIPopupBy("UIPopupShop"))
        {
            MonoBehaviourSingleton<LobbyMgr>.Inst.CloseUIPopup("UIPopupShop");
        }
        MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupShop");
    }

    public override void OnClick_Exit()
    {
        base.OnClick_Exit();
        MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPage("UIFieldMapMenu", "onConfirmInspect", null);
    }
}
