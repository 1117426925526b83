/*
 * Notice that rubies, gold or stamina are short, which on YES sends the player to the matching
 * shop tab. Each Show method sets the message from a string ID set in the inspector and records
 * the kind in _msgType (1 ruby, 2 gold, 3 stamina), which both click handlers switch on.
 */
using UnityEngine;

public class UIMsgBoxGoodsInSufficient : MonoBehaviour
{
    [SerializeField]
    private UILabel _msg;
    [SerializeField]
    private int _rubyMsgID;
    [SerializeField]
    private int _goldMsgID;
    [SerializeField]
    private int _staminaMsgID;

    /// <summary>
    /// Any value other than 1, 2 or 3, including the default 0 before any Show call, makes both
    /// clicks only hide the box.
    /// </summary>
    private int _msgType;

    public void ShowRubyMsg()
    {
        _msg.text = Singleton<DataMgr>.Inst.GetStringNameData(_rubyMsgID);
        _msgType = 1;

        this.gameObject.SetActive(true);
    }

    public void ShowGoldMsg()
    {
        _msg.text = Singleton<DataMgr>.Inst.GetStringNameData(_goldMsgID);
        _msgType = 2;

        this.gameObject.SetActive(true);
    }

    public void ShowStaminaMsg()
    {
        _msg.text = Singleton<DataMgr>.Inst.GetStringNameData(_staminaMsgID);
        _msgType = 3;

        this.gameObject.SetActive(true);
    }


    public void OnClick_Yes()
    {
        // If the shop is already open it is closed and reopened rather than left as it is, so it
        // ends on the requested category.
        bool isShow = MonoBehaviourSingleton<LobbyMgr>.Inst.IsShowUIPopupBy("UIPopupShop");
        switch (_msgType)
        {
            case 1:
                if (!isShow)
                {
                    MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupShop", SHOPCATEGORY.RUBY);
                }
                else
                {
                    MonoBehaviourSingleton<LobbyMgr>.Inst.CloseUIPopup("UIPopupShop");
                    MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupShop", SHOPCATEGORY.RUBY);
                }
                break;
            case 2:
                if (!isShow)
                {
                    MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupShop", SHOPCATEGORY.GOLD);
                }
                else
                {
                    MonoBehaviourSingleton<LobbyMgr>.Inst.CloseUIPopup("UIPopupShop");
                    MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupShop", SHOPCATEGORY.GOLD);
                }
                break;
            case 3:
                if (!isShow)
                {
                    MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupShop", SHOPCATEGORY.FUNCTIONAL);
                }
                else
                {
                    MonoBehaviourSingleton<LobbyMgr>.Inst.CloseUIPopup("UIPopupShop");
                    MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupShop", SHOPCATEGORY.FUNCTIONAL);
                }
                // The stamina case also opens the special package popup after the shop, both on
                // YES here and on NO in OnClick_No.
                MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupShopSpecialPackage", 0);
                break;
        }

        this.gameObject.SetActive(false);

    }

    public void OnClick_No()
    {
        // Unlike YES, this handler hides the box before opening any popup.
        this.gameObject.SetActive(false);
        switch (_msgType)
        {
            case 3:
                MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupShopSpecialPackage", 0);
                break;
        }
    }
}
