/*
 * Confirmation box for spending rubies or gold that compares the player's current amount with the
 * amount needed. The currency is chosen by which icon is made active, and the shared showMsg picks
 * either a normal confirm state or a not-enough state, which it records in _notEnough. OnClick_Yes
 * reads both pieces of state: it reports YES in the normal state, or opens the shop at the shown
 * currency when funds are short.
 */
using UnityEngine;

public class UIMsgBoxGoods : MonoBehaviour
{
	[SerializeField]
	private UILabel _msg;
	[SerializeField]
	private UISprite _sprRuby;
	[SerializeField]
	private UISprite _sprGold;
	[SerializeField]
	private UILabel _count;
    [SerializeField]
    private UILabel _btnYesText;
 
	protected DelegateMsgBoxResult _onDelegateMsgBoxResult = null;

    private bool _notEnough;

    /// <summary>
    /// The int overloads only look up the message text by ID and pass it on to the string
    /// overloads.
    /// </summary>
    public void ShowRubyMsg(int msgID, int curGoodsCnt, int needGoodsCnt, DelegateMsgBoxResult onDelegateMsgBoxResult)
    {
        ShowRubyMsg(Singleton<DataMgr>.Inst.GetStringNameData(msgID), curGoodsCnt, needGoodsCnt, onDelegateMsgBoxResult);
    }

    public void ShowRubyMsg(string msg, int curGoodsCnt, int needGoodsCnt, DelegateMsgBoxResult onDelegateMsgBoxResult)
	{
		_sprRuby.gameObject.SetActive(true);
		_sprGold.gameObject.SetActive(false);

		showMsg(msg, Singleton<DataMgr>.Inst.GetStringNameData(108073), curGoodsCnt, needGoodsCnt, onDelegateMsgBoxResult);
	}
	
	public void ShowGoldMsg(int msgID, int curGoodsCnt, int needGoodsCnt, DelegateMsgBoxResult onDelegateMsgBoxResult)
	{
        ShowGoldMsg(Singleton<DataMgr>.Inst.GetStringNameData(msgID), curGoodsCnt, needGoodsCnt, onDelegateMsgBoxResult);
	}

    public void ShowGoldMsg(string msg, int curGoodsCnt, int needGoodsCnt, DelegateMsgBoxResult onDelegateMsgBoxResult)
	{
		_sprRuby.gameObject.SetActive(false);
		_sprGold.gameObject.SetActive(true);

		showMsg(msg, Singleton<DataMgr>.Inst.GetStringNameData(112013), curGoodsCnt, needGoodsCnt, onDelegateMsgBoxResult);
	}

	private void showMsg(string msg, string notEnoughMsg, int curGoodsCnt, int needGoodsCnt, DelegateMsgBoxResult onDelegateMsgBoxResult)
	{
		_onDelegateMsgBoxResult = onDelegateMsgBoxResult;

        // Example: curGoodsCnt 1500 and needGoodsCnt 2000 take this branch, giving "[FF0000]",
        // "1,500", "/[-]" and "2,000", which mark the current amount in red. The caller's msg is
        // replaced by the currency-specific text.
        if (curGoodsCnt < needGoodsCnt)
        {
            _notEnough = true;

            _msg.text = notEnoughMsg;
            _count.text = Text.Str("[FF0000]", curGoodsCnt.ToString("#,0"), "/[-]", needGoodsCnt.ToString("#,0"));
            _btnYesText.text = "#상점으로";
        }
        else
        {
            _notEnough = false;

            _msg.text = msg;
            // A negative need means no requirement: only the current amount is shown, in white,
            // with no "/need" part.
            if (needGoodsCnt >= 0)
                _count.text = Text.Str("[00FF00]", curGoodsCnt.ToString("#,0"), "/[-]", needGoodsCnt.ToString("#,0"));
            else
                _count.text = Text.Str("[FFFFFF]", curGoodsCnt.ToString("#,0"), "[-]");
            _btnYesText.text = Singleton<DataMgr>.Inst.GetStringNameData(99995);
        }

		this.gameObject.SetActive(true);
	}

	/// <summary>
	/// When funds were short, YES is never reported; the button opens the shop at the box's currency
	/// instead.
	/// </summary>
	public void OnClick_Yes()
	{
        if (!_notEnough)
        {
            _onDelegateMsgBoxResult(MSGBOX_RESULT.YES);
        }
        else
        {
            // The shop tab follows the icon that ShowRubyMsg or ShowGoldMsg activated, so that
            // toggling must stay in step with the currency.
            MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupShop", _sprRuby.gameObject.activeSelf ? SHOPCATEGORY.RUBY : SHOPCATEGORY.GOLD);
        }

		this.gameObject.SetActive(false);
	}

	public void OnClick_No()
	{
		_onDelegateMsgBoxResult(MSGBOX_RESULT.NO);
		this.gameObject.SetActive(false);
	}
}
