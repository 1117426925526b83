/*
 * Sells the items chosen in an auto-select popup. OnClick_Sell builds the sell list and checks
 * whether any item is enhanced or reforged equipment. It then runs the full-gold check and an
 * optional confirmation before onRequestSell. onRequestSell sends the request, applies the
 * returned gold, item version and consumed items, and refreshes either the mask popup or the
 * inventory popup. Finally it closes and opens the reward popup with the gold gained.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

using masquerade_enum;
using ClientAndMaster;


public class UIPopupItemAutoSell : UIBaseItemAutoSelect
{
    /// <summary>
    /// Chooses which popup is refreshed after a sale: the mask piece list when true, the inventory
    /// otherwise.
    /// </summary>
    public bool IsMask = false;

    private bool _isEnhancedEquipment = false;
    /// <summary>
    /// Re-entry guard around the sell request in onRequestSell.
    /// </summary>
    private bool _isOnClick_Sell = false;

    List<masquerade_netmodule.SellItem> _sellItemlist = new List<masquerade_netmodule.SellItem>();

    void OnDestroy() 
    {
        if (_sellItemlist != null)
        {
            for (int i = 0; i < _sellItemlist.Count; ++i)
            {
                _sellItemlist[i] = null;
            }

            _sellItemlist = null;
        }
    }

    public void OnClick_Sell()
    {
        List<long> selectedItemIdx = GetSelectedItemIdxList();

        // With nothing selected, a message is shown and the popup closes without any request.
        if (selectedItemIdx.Count <= 0)
        {
            _isOnClick_Sell = false;
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox(108103, MODAL_TYPE.OK);
            OnClick_Exit();
            return;
        }

        int gold = 0;
        _sellItemlist.Clear();

        BaseItem_Client itemClient = null;
        _isEnhancedEquipment = false;

        for (int i = 0; i < selectedItemIdx.Count; i++)
        {
            itemClient = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetBaseItemClientByItemIdx(selectedItemIdx[i]);

            // The item's whole stack count is sold.
            _sellItemlist.Add(new masquerade_netmodule.SellItem() { mItemIdx = selectedItemIdx[i], mCount = itemClient.ItemCnt });
            gold += itemClient.SellingPrice;

            // Once one item is flagged, the check is skipped for the remaining items.
            if (_isEnhancedEquipment == false)
            {
                if (itemClient.ItemType == ITEMTYPE.EQUIPMENT)
                {
                    EquipItem_Client equipItemClient = (EquipItem_Client)itemClient;

                    if (equipItemClient != null && equipItemClient.ItemInfo != null)
                    if (equipItemClient.EnhanceLevel > 1)
                    {
                        _isEnhancedEquipment = true;
                    }
                    else 
                    {
                        ReforgeData reforgeData = Singleton<DataMgr>.Inst.GetReforgeData(equipItemClient.ItemInfo.mReforgeID);
                        if (reforgeData != null && reforgeData.Level > 0)
                        {
                            _isEnhancedEquipment = true;
                        }
                    }
                }
            }
        }

        // When the check returns true, selling continues only through deleCheckFullGoods: YES
        // resumes at checkMsgBoxBySell, and NO drops the sale.
        if (GlobalFunction.CheckFullGoodsByContentAction(deleCheckFullGoods, REWARDTYPE.GOLD))
        {
            return;
        }

        checkMsgBoxBySell();
    }

    private void deleCheckFullGoods(MSGBOX_RESULT result)
    {
        switch (result)
        {
            case MSGBOX_RESULT.YES:

                checkMsgBoxBySell();
                break;

            case MSGBOX_RESULT.NO:
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// A confirmation appears only when enhanced or reforged equipment is in the list; otherwise
    /// the request is sent directly.
    /// </summary>
    private void checkMsgBoxBySell()
    {
        if (_isEnhancedEquipment)
        {
	        ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox(108106, MODAL_TYPE.YESNO, new DelegateMsgBoxResult(onResultMsgBox));
        }
        else
        {
            onRequestSell();
        }
    }

    private void onResultMsgBox(MSGBOX_RESULT result)
    {
        switch (result)
        {
            case MSGBOX_RESULT.YES:

                onRequestSell();

                break;

            case MSGBOX_RESULT.NO:

                break;

            default:

                break;
        }
    }

    private void onRequestSell()
    {
        if (_isOnClick_Sell)
            return;

        _isOnClick_Sell = true;

        // The reply is read directly from the call, and the guard is cleared as soon as it
        // returns. A null reply is treated as a disconnection.
        masquerade_netmodule.Res_Item_Sell res = NetModule.Item_Sell(_sellItemlist);
        _isOnClick_Sell = false;

        if (res == null)
        {
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
            return;
        }

        if (res.mResult != (int)masquerade_netmodule.ERROR.SUCCESS)
        {
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(res.mResult);
            return;
        }

        // The gain is taken before Gold is overwritten. For example, going from 1,000 to 1,450
        // passes 450 to the reward popup.
        int gold = (int)(res.mGameMoney - ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Gold);

        ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Gold = res.mGameMoney;
        ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().ItemVersion = res.mItemVersion;

        for (int i = 0; i < res.mListChangeItem.Count; ++i)
        {
            // Each changed entry consumes its count locally and clears that item's new-item badge.
            ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().ConsumeMaterial(res.mListChangeItem[i].mItemIdx, res.mListChangeItem[i].mCount);
            Singleton<UIBadgeMgr>.Inst.RemoveNewItemIdx(res.mListChangeItem[i].mItemIdx);
        }

        if (IsMask)
            MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPopup("UIPopupMask", "refreshMaskPieceList");
        else
            MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPopup("UIPopupInventory", "refreshNewItemListUI");
        // The sell popup closes before the reward popup opens.
        OnClick_Exit();
        MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupItemSellReward", new object[1] { gold });
    }
}
