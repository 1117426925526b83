/*
 * Sell popup that lets the player pick a quantity of one item, sends the sale to the server and
 * then shows the gold earned. Init stores the BaseItem_Client and starts the count at 1. The plus,
 * minus and text-input handlers keep _curCount and the input text in step. OnClick_Sell builds a
 * one-entry sell list, which may first go through a full-goods check. onRequestSell then applies
 * the server reply to gold, item version, stock and badges, closes this popup and opens the reward
 * popup.
 */
using UnityEngine;
using System.Collections.Generic;
using masquerade_netmodule;

public class UIPopupItemSell : BasePopup
{
    [SerializeField]
    UIGameItemIconInfo _itemIconInfo = null;

    [SerializeField]
    UIInput _inputCount = null;

    #region Private Members
    BaseItem_Client _baseItemClient = null;

    /// <summary>
    /// Rebuilt on every sell click, so it holds only this item's entry.
    /// </summary>
    List<SellItem> _sellItemlist = new List<SellItem>();

    short _curCount = 0;

    bool _isOnClick_Sell = false;
    #endregion

    #region Init
    public override bool Init(params object[] paramList)
    {
        base.Init(paramList);
        try
        {
            _isFakePage = false;
            _baseItemClient = (BaseItem_Client)paramList[0];
            showItem();
            return true;
        }
        catch (System.Exception ex)
        {
            CrashReportToolWrapper.LogHandledException(ex);
            return false;
        }
    }

    void OnDestroy()
    {
        _itemIconInfo = null;
        _inputCount = null;
        if (_sellItemlist != null)
        {
            for (int i = 0, count = _sellItemlist.Count; i < count; ++i)
            {
                _sellItemlist[i] = null;
            }
            _sellItemlist = null;
        }
        _baseItemClient = null;
    }
    #endregion

    #region UI
    void showItem()
    {
        _itemIconInfo.InitByIID(_baseItemClient.ItemIdx, false, true);
        _curCount = 1;
        // The "#,0" format groups digits, so 1234 shows as "1,234". The handlers strip the commas
        // before parsing.
        _inputCount.value = _curCount.ToString("#,0");
    }
    #endregion

    #region OnClick
    public void OnClick_AddCount()
    {
        ++_curCount;
        if (_curCount > _baseItemClient.ItemCnt)
        {
            _curCount = _baseItemClient.ItemCnt;
        }
        _inputCount.value = _curCount.ToString("#,0");
    }
    public void OnClick_SubCount()
    {
        --_curCount;
        if (_curCount < 1)
        {
            // Going below 1 wraps around to the full item count. With 5 owned, pressing minus at 1
            // gives 5.
            _curCount = _baseItemClient.ItemCnt;
        }
        _inputCount.value = _curCount.ToString("#,0");
    }

    /// <summary>
    /// input 改变值，替换文字“，”
    /// </summary>
    public void OnChangeInputCount()
    {
        short inputNum = 0;
        if (!string.IsNullOrEmpty(_inputCount.value))
        {
            string inputStr = _inputCount.value.Replace(",", string.Empty);
            inputNum = short.Parse(inputStr);
            _curCount = inputNum;
        }
        // Empty input leaves _curCount as it was. Input above the owned count is clamped: typing
        // 12 with 10 owned rewrites the box to 10.
        if (inputNum > _baseItemClient.ItemCnt)
        {
            inputNum = _baseItemClient.ItemCnt;
            _curCount = inputNum;
            _inputCount.value = inputNum.ToString("#,0");
        }
    }

    public void OnClick_Sell()
    {
        _sellItemlist.Clear();
        // The quantity sent is read from the input text, not from _curCount. Text that does not
        // parse as a short sends nothing.
        string value = _inputCount.value.Replace(",", string.Empty);
        short number;
        if (!short.TryParse(value, out number))
            return;
        _sellItemlist.Add(new SellItem() { mItemIdx = _baseItemClient.ItemIdx, mCount = number });

        // When the check returns true, the sale is deferred to deleCheckFullGoods, which sends it
        // only if the player answers OK.
        if (GlobalFunction.CheckFullGoodsByContentAction(deleCheckFullGoods, REWARDTYPE.GOLD))
        {
            return;
        }
        onRequestSell();
    }

    void deleCheckFullGoods(MSGBOX_RESULT result)
    {
        if (result == MSGBOX_RESULT.MBR_OK)
        {
            onRequestSell();
        }
    }

    /// <summary>
    /// 请求出售道具
    /// </summary>
    void onRequestSell()
    {
        if (_isOnClick_Sell)
            return;
        _isOnClick_Sell = true;

        Res_Item_Sell response = NetModule.Item_Sell(_sellItemlist);

        _isOnClick_Sell = false;

        if (response == null)
        {
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
            return;
        }

        if (response.mResult != 0)
        {
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(response.mResult, null, false, false);
            return;
        }
        
        // Gold gained is the server's new total minus the local total before it is updated. For
        // example, 1,000 locally and 1,250 returned gives 250 for the reward popup.
        int getGold = response.mGameMoney - ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Gold;

        ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Gold = response.mGameMoney;
        ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().ItemVersion = response.mItemVersion;
        for (int i = 0; i < response.mListChangeItem.Count; ++i)
        {
            // Each changed entry is deducted from local stock by index and count, and is also
            // removed from the new-item badge list.
            ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().ConsumeMaterial(response.mListChangeItem[i].mItemIdx, response.mListChangeItem[i].mCount, true);

            //从Badge列表里移除
            (Singleton<UIBadgeMgr>.Inst as UIBadgeMgr).RemoveNewItemIdx(response.mListChangeItem[i].mItemIdx);
        }

        // Mask pieces live in the mask popup, so for them only that list is refreshed. Other items
        // refresh the inventory and close its child popups.
        if (_baseItemClient.ItemType != ITEMTYPE.MASKPIECE)
        {
            MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPopup("UIPopupInventory", "refreshNewItemListUI");
            MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPopup("UIPopupInventory", "CloseChildPopupAll");
        }
        else
        {
            MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPopup("UIPopupMask", "refreshMaskPieceList");
        }
        OnClick_Exit();
        MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupItemSellReward", getGold);
    }
    #endregion
}
