/*
 * Purchase-confirmation box that shows a message, a formatted price and, in most variants, a
 * currency icon, then reports YES or NO to a stored callback. Each Show method fills the labels,
 * sets the icon sprite by name, stores the callback and activates the box. The paired variants
 * differ only in how the message is built: the plain ones use the _defaultMsgID template plus a
 * currency name, and the General ones show the caller's text as it is. OnClick_Yes and OnClick_No
 * fire the callback from the most recent Show and then hide the box.
 */
using UnityEngine;

public class UIMsgBoxBuyItem : MonoBehaviour
{
    [SerializeField]
    private UILabel _lblMsg;
    [SerializeField]
    private UILabel _lblPrice;
    [SerializeField]
    private UISprite _sprType;

    /// <summary>
    /// String-table ID of the template used by the non-General Show methods. The template receives
    /// the currency name as {0} and the product name as {1}; a placeholder past {1} makes
    /// string.Format throw.
    /// </summary>
    [SerializeField]
    private int _defaultMsgID;

    protected DelegateMsgBoxResult _onDelegateMsgBoxResult = null;


    /// <summary>
    /// The price label gets a fixed looked-up text instead of a number, and the currency icon is
    /// hidden with its sprite name left unchanged.
    /// </summary>
    public void ShowFreeMsg(string msg, DelegateMsgBoxResult onDelegateMsgBoxResult)
    {
        _lblMsg.text = msg;
        _onDelegateMsgBoxResult = onDelegateMsgBoxResult;
        _lblPrice.text = Singleton<DataMgr>.Inst.GetStringNameData(102232);
        _lblPrice.gameObject.SetActive(true);
        _sprType.gameObject.SetActive(false);
        this.gameObject.SetActive(true);
    }

    public void ShowRubyMsg(string productName, int price, DelegateMsgBoxResult onDelegateMsgBoxResult)
    {
        // The currency name is itself a string-table lookup, so the final text is built from two
        // table entries plus the caller's productName.
        _lblMsg.text = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(_defaultMsgID), Singleton<DataMgr>.Inst.GetStringNameData(102251), productName);
        // The "#,0" format groups thousands and drops decimals: 12500 becomes "12,500" with the
        // current culture's separator, and 0 becomes "0".
        _lblPrice.text = price.ToString("#,0");
        _sprType.spriteName = "icon_ruby";
        _lblPrice.gameObject.SetActive(true);
        _sprType.gameObject.SetActive(true);
        _onDelegateMsgBoxResult = onDelegateMsgBoxResult;
        this.gameObject.SetActive(true);
    }

    public void ShowRubyMsgGeneral(string productName, int price, DelegateMsgBoxResult onDelegateMsgBoxResult)
    {
        // The caller's text replaces the whole message; no template or currency name is added.
        _lblMsg.text = productName;
        _lblPrice.text = price.ToString("#,0");
        _sprType.spriteName = "icon_ruby";
        _lblPrice.gameObject.SetActive(true);
        _sprType.gameObject.SetActive(true);
        _onDelegateMsgBoxResult = onDelegateMsgBoxResult;
        this.gameObject.SetActive(true);
    }

    public void ShowGoldMsg(string productName, int price, DelegateMsgBoxResult onDelegateMsgBoxResult)
    {
        // Uses the same template as the ruby variant; across these four pairs only the
        // currency-name ID and the icon differ.
        _lblMsg.text = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(_defaultMsgID), Singleton<DataMgr>.Inst.GetStringNameData(102252), productName);
        _lblPrice.text = price.ToString("#,0");
        _sprType.spriteName = "icon_gold";
        _lblPrice.gameObject.SetActive(true);
        _sprType.gameObject.SetActive(true);
        _onDelegateMsgBoxResult = onDelegateMsgBoxResult;
        this.gameObject.SetActive(true);
    }

        public void ShowGoldMsgGeneral(string productName, int price, DelegateMsgBoxResult onDelegateMsgBoxResult)
    {
        _lblMsg.text = productName;
        _lblPrice.text = price.ToString("#,0");
        _sprType.spriteName = "icon_gold";
        _lblPrice.gameObject.SetActive(true);
        _sprType.gameObject.SetActive(true);
        _onDelegateMsgBoxResult = onDelegateMsgBoxResult;
        this.gameObject.SetActive(true);
    }

    public void ShowFriendPointMsg(string productName, int price, DelegateMsgBoxResult onDelegateMsgBoxResult)
    {
        _lblMsg.text = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(_defaultMsgID), Singleton<DataMgr>.Inst.GetStringNameData(102253), productName);
        _lblPrice.text = price.ToString("#,0");
        _sprType.spriteName = "icon_fp";
        _lblPrice.gameObject.SetActive(true);
        _sprType.gameObject.SetActive(true);
        _onDelegateMsgBoxResult = onDelegateMsgBoxResult;
        this.gameObject.SetActive(true);
    }

    public void ShowFriendPointMsgGeneral(string productName, int price, DelegateMsgBoxResult onDelegateMsgBoxResult)
    {
        _lblMsg.text = productName;
        _lblPrice.text = price.ToString("#,0");
        _sprType.spriteName = "icon_fp";
        _lblPrice.gameObject.SetActive(true);
        _sprType.gameObject.SetActive(true);
        _onDelegateMsgBoxResult = onDelegateMsgBoxResult;
        this.gameObject.SetActive(true);
    }

    public void ShowGuildPointMsg(string productName, int price, DelegateMsgBoxResult onDelegateMsgBoxResult)
    {
        _lblMsg.text = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(_defaultMsgID), Singleton<DataMgr>.Inst.GetStringNameData(102254), productName);
        _lblPrice.text = price.ToString("#,0");
        _sprType.spriteName = "icon_guild_point";
        _lblPrice.gameObject.SetActive(true);
        _sprType.gameObject.SetActive(true);
        _onDelegateMsgBoxResult = onDelegateMsgBoxResult;
        this.gameObject.SetActive(true);
    }

    public void ShowGuildPointMsgGeneral(string productName, int price, DelegateMsgBoxResult onDelegateMsgBoxResult)
    {
        _lblMsg.text = productName;
        _lblPrice.text = price.ToString("#,0");
        _sprType.spriteName = "icon_guild_point";
        _lblPrice.gameObject.SetActive(true);
        _sprType.gameObject.SetActive(true);
        _onDelegateMsgBoxResult = onDelegateMsgBoxResult;
        this.gameObject.SetActive(true);
    }


    public void ShowTopazMsg(string productName, int price, DelegateMsgBoxResult onDelegateMsgBoxResult)
    {
        _lblMsg.text = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(_defaultMsgID), Singleton<DataMgr>.Inst.GetStringNameData(102255), productName);
        _lblPrice.text = price.ToString("#,0");
        _sprType.spriteName = "icon_topaz";
        _lblPrice.gameObject.SetActive(true);
        _sprType.gameObject.SetActive(true);
        _onDelegateMsgBoxResult = onDelegateMsgBoxResult;
        this.gameObject.SetActive(true);
    }

    public void ShowTopazMsgGeneral(string productName, int price, DelegateMsgBoxResult onDelegateMsgBoxResult)
    {
        _lblMsg.text = productName;
        _lblPrice.text = price.ToString("#,0");
        _sprType.spriteName = "icon_topaz";
        _lblPrice.gameObject.SetActive(true);
        _sprType.gameObject.SetActive(true);
        _onDelegateMsgBoxResult = onDelegateMsgBoxResult;
        this.gameObject.SetActive(true);
    }

    /// <summary>
    /// The message is a fixed table entry rather than one built from a product name, and the price
    /// is shown with the ruby icon.
    /// </summary>
    public void ShowWanderShopRefresh(int price, DelegateMsgBoxResult onDelegateMsgBoxResult)
    {
        _lblMsg.text = Singleton<DataMgr>.Inst.GetStringNameData(112308);
        _lblPrice.text = price.ToString("#,0");
        _sprType.spriteName = "icon_ruby";
        _lblPrice.gameObject.SetActive(true);
        _sprType.gameObject.SetActive(true);
        _onDelegateMsgBoxResult = onDelegateMsgBoxResult;
        this.gameObject.SetActive(true);
    }

    /// <summary>
    /// Hiding follows the callback, so the box ends up hidden even if the callback calls a Show
    /// method on it.
    /// </summary>
    public void OnClick_Yes()
    {
        // A null callback is allowed; the click then only hides the box.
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
