/*
 * Shows one equipment item's details and routes its actions: Init stores the item and an optional
 * comparison item, then refreshUI fills the icon, enhance progress, abilities and set bonus and
 * decides which buttons are shown and enabled. Lock, sell, equip and unequip go through the item
 * manager or the network module, update shared user state, then message UIPopupInventory to
 * refresh. Enhance, upgrade, compose, reforge, sub-ability change and compare open other popups
 * for this item. Selling passes through chained confirmation callbacks before the request, and
 * boolean flags block re-entry while a request runs.
 */
using Log;
using masquerade_netmodule;
using System.Collections.Generic;
using UnityEngine;

public class UIPopupEquipItemDetailInfo : BasePopup
{
	[SerializeField]
	private UIButton _btnLock;

	[SerializeField]
	private UIButton _btnUnlock;

	[SerializeField]
	private UIGameItemIconInfo _equipItemIconInfo;

	[SerializeField]
	private UILabel _lblEnhanceLevel;

	[SerializeField]
	private UIProgressBar _progressEnhanceExp;

	[SerializeField]
	private UILabel _lblEnhaceExpRate;

	[SerializeField]
	private UIGameAbilityContainer _abilityContainer;

	[SerializeField]
	private UIGameSetItemAbilityInfo _setAbilityContainer;

	[SerializeField]
	private UIButton _btnEnhance;

	[SerializeField]
	private UIButton _btnUpgrade;

	[SerializeField]
	private UIButton _btnCompose;

	[SerializeField]
	private UIButton _btnReforge;

	[SerializeField]
	private UIButton _btnChangeAbility;

	[SerializeField]
	private UIButton _btnCompare;

	[SerializeField]
	private UIButton _btnSell;

	[SerializeField]
	private UIButton _btnEquip;

	[SerializeField]
	private UIButton _btnUnequip;

	private EquipItem_Client _equipItemClient;

	/// <summary>
	/// Item offered for comparison; it comes from Init's optional second parameter or from
	/// changeOtherItemInfo and may be null, which keeps the compare button disabled.
	/// </summary>
	private EquipItem_Client _compareEquipItemClient;

	/// <summary>
	/// Set only while the lock request runs; a lock or unlock call during that time returns at
	/// once.
	/// </summary>
	private bool _isLockItem;

	private bool _isOnClick_Sell;

	/// <summary>
	/// Shared by equip and unequip, so neither can start while the other's request is running.
	/// </summary>
	private bool _isOnClick_EquipItem;

	public bool IsEquipped
	{
		get
		{
            return (_equipItemClient != null) ? _equipItemClient.IsEquipped : false;
		}
	}

	public override bool Init(params object[] paramList)
	{
		try
		{
			_isFakePage = false;
			_equipItemClient = (EquipItem_Client)paramList[0];
			// The comparison item is optional; with one parameter it stays null.
			_compareEquipItemClient = ((paramList.Length >= 2) ? (EquipItem_Client)paramList[1] : null);
			refreshUI();
			return true;
		}
		catch (System.Exception ex)
		{
			CrashReportToolWrapper.LogHandledException(ex);
			return false;
		}
	}

	private void OnDestroy()
	{
		_btnLock = null;
		_btnUnlock = null;
		_equipItemIconInfo = null;
		_lblEnhanceLevel = null;
		_progressEnhanceExp = null;
		_lblEnhaceExpRate = null;
		_abilityContainer = null;
		_setAbilityContainer = null;
		_btnEnhance = null;
		_btnUpgrade = null;
		_btnCompose = null;
		_btnReforge = null;
		_btnChangeAbility = null;
		_btnCompare = null;
		_btnSell = null;
		_btnEquip = null;
		_btnUnequip = null;
		_equipItemClient = null;
		_compareEquipItemClient = null;
	}

	public override void OnClosePopup()
	{
		base.OnClosePopup();
		if (_parentPopup != null) {
			// Tells the parent popup which item was closed, sending 0 when there is none;
			// DontRequireReceiver keeps a parent without closeItemInfoPopup from raising an error.
			_parentPopup.SendMessage("closeItemInfoPopup", (_equipItemClient == null) ? 0L : _equipItemClient.ItemIdx, SendMessageOptions.DontRequireReceiver);
		}
	}

	private void changeOtherItemInfo(long openedInvenItemIdx)
	{
		// Replaces the comparison item by looking up the given index; the compare button is
		// updated only for an equipped item, enabled when the other item exists and has the same
		// MinorParts.
		_compareEquipItemClient = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetEquipItemByItemIdx(openedInvenItemIdx);
		if (_equipItemClient.IsEquipped)
		{
			_btnCompare.SetState(_compareEquipItemClient != null && _equipItemClient.ItemData.MinorParts == _compareEquipItemClient.ItemData.MinorParts);
		}
	}

	private void refreshUI()
	{
		showEquipItem();
		refreshEnhanceLv();
		refreshAbility();
		refreshSetAbility();
		_btnLock.gameObject.SetActive(_equipItemClient.IsLock);
		_btnUnlock.gameObject.SetActive(!_equipItemClient.IsLock);
		// Selling needs the item both unlocked and unequipped.
		_btnSell.SetState(!_equipItemClient.IsLock && !_equipItemClient.IsEquipped);
		// Needs fixed sub-abilities and a star level no more than one below the maximum; with
		// MaxStarGrade 6, star levels 5 and 6 qualify.
		_btnChangeAbility.SetState(_equipItemClient.FixedSubAbilityCount > 0 && !(_equipItemClient.StarLevel < _equipItemClient.MaxStarGrade - 1));
		// An equipped item swaps sell and equip for compare and unequip; an unequipped one shows
		// the reverse set.
		if (_equipItemClient.IsEquipped)
		{
			_btnSell.gameObject.SetActive(false);
			_btnEquip.gameObject.SetActive(false);
			_btnCompare.gameObject.SetActive(true);
			_btnCompare.SetState(_compareEquipItemClient != null && _equipItemClient.ItemData.MinorParts == _compareEquipItemClient.ItemData.MinorParts);
			_btnUnequip.gameObject.SetActive(true);
		}
		else
		{
			_btnCompare.gameObject.SetActive(false);
			_btnUnequip.gameObject.SetActive(false);
			_btnSell.gameObject.SetActive(true);
			_btnEquip.gameObject.SetActive(true);
		}
	}

	private void showEquipItem()
	{
		_equipItemIconInfo.InitByIID(_equipItemClient.ItemIdx, true, false);
	}

	private void checkConsumedMaterial()
	{
		// Closes the popup when the item is not equipped and the item manager no longer finds it
		// by its index.
		if (!_equipItemClient.IsEquipped && (_equipItemClient == null || ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetEquipItemByItemIdx(_equipItemClient.ItemIdx) == null))
		{
			OnClick_Exit();
		}
	}

	private void refreshAbility()
	{
		_abilityContainer.Init();
		_abilityContainer.SetMainAbility(0, _equipItemClient.ItemData.MainAbility_Type, _equipItemClient.MainAbilityValue, _equipItemClient.IsGoodMainAbility);
		// num counts only sub-abilities whose type is not 0, so they fill consecutive slots: fixed
		// types [A, 0, B] and random [C] land in slots 0, 1 and 2.
		int num = 0;
		ABILITY aBILITY = ABILITY.NONE;
		for (int i = 0; i < _equipItemClient.FixedSubAbilityCount; i++)
		{
			aBILITY = _equipItemClient.GetFixedSubAbilityType(i);
			if (aBILITY != 0)
			{
				_abilityContainer.SetFixedSubAbility(num++, aBILITY, _equipItemClient.GetFixedSubAbilityValue(i), _equipItemClient.IsGoodFixedSubAbility(i));
			}
		}
		for (int j = 0; j < _equipItemClient.RandomSubAbilityCount; j++)
		{
			aBILITY = _equipItemClient.GetRandomSubAbilityType(j);
			if (aBILITY != 0)
			{
				_abilityContainer.SetRandomSubAbility(num++, aBILITY, _equipItemClient.GetRandomSubAbilityValue(j, 0), _equipItemClient.IsGoodRandomSubAbility(j));
			}
		}
        _abilityContainer.Sort();
	}

	private void refreshSetAbility()
	{
		_setAbilityContainer.Init(_equipItemClient.ItemData.SetIndex, ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetSetItemPieceCount(_equipItemClient.ItemData.SetIndex), _equipItemClient.IsEquipped);
	}

	private void refreshEnhanceLv()
	{
		// String 109052 is a format taking the current and the maximum enhance level.
		_lblEnhanceLevel.text = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(109052), _equipItemClient.EnhanceLevel, _equipItemClient.ItemData.EnhanceLV_Max);
		if (_equipItemClient.EnhanceLevel >= _equipItemClient.ItemData.EnhanceLV_Max)
		{
			_progressEnhanceExp.value = 1f;
			_lblEnhaceExpRate.text = "Max";
		}
		else
		{
			// Progress within the current level is total exp modulo the exp per star grade: mExp
			// 250 with 100 per grade leaves 50, a bar of 0.5 and the label "50%".
			float num = (float)_equipItemClient.ItemInfo.mExp % (float)GlobalFunction.GetItemEnhanceExpPerStarGrade(_equipItemClient.StarLevel);
			_progressEnhanceExp.value = num / (float)GlobalFunction.GetItemEnhanceExpPerStarGrade(_equipItemClient.StarLevel);
			_lblEnhaceExpRate.text = Text.Str((100f * _progressEnhanceExp.value).ToString("#,0"), "%");
		}
		// Enhance needs a level below EnhanceMaxLevel; upgrade and compose need the formula's
		// minimum enhance level and a star level below the maximum, and compose also needs a star
		// level above 1.
		_btnEnhance.SetState(_equipItemClient.EnhanceLevel < _equipItemClient.EnhanceMaxLevel);
		_btnUpgrade.SetState(_equipItemClient.EnhanceLevel >= (int)Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.ENABLESTARUP_ENHANCELVMIN) && _equipItemClient.StarLevel < _equipItemClient.MaxStarGrade);
		_btnCompose.SetState(_equipItemClient.EnhanceLevel >= (int)Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.ENABLECOMPOSE_ENHANCELVMIN) && _equipItemClient.StarLevel > 1 && _equipItemClient.StarLevel < _equipItemClient.MaxStarGrade);
		// Reforge starts disabled and is enabled only at star level 6 or higher, with reforge data
		// below its max level and enough enhance level.
		_btnReforge.SetState(false);
		if (_equipItemClient.StarLevel >= 6)
		{
			ReforgeData reforgeData = Singleton<DataMgr>.Inst.GetReforgeData(_equipItemClient.ItemInfo.mReforgeID);
			if (reforgeData != null)
			{
				_btnReforge.SetState(reforgeData.Level < reforgeData.Max_Level && _equipItemClient.EnhanceLevel >= (int)Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.ENABLEREFORGE_ENHANCELVMIN));
			}
		}
	}

	public void OnClick_Lock()
	{
		lockItem(true);
	}

	public void OnClick_Unlock()
	{
		lockItem(false);
	}

	private void lockItem(bool lockItem)
	{
		if (_isLockItem)
		{
			return;
		}
		_isLockItem = true;
		// The request hands back its response directly, so the flag is cleared right after it;
		// null means no connection and a nonzero mResult is a server error code.
		masquerade_netmodule.Res_Item_Lock val = NetModule.Item_Lock(_equipItemClient.ItemIdx, lockItem);
		_isLockItem = false;
		if (val == null)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
		}
		else if (val.mResult != 0)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(val.mResult);
		}
		else
		{
			// On success the server's item version and lock state are stored, any nonzero mLock
			// meaning locked.
			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().ItemVersion = val.mItemVersion;
			_equipItemClient.IsLock = !(val.mLock == 0);
			_btnLock.gameObject.SetActive(_equipItemClient.IsLock);
			_btnUnlock.gameObject.SetActive(!_equipItemClient.IsLock);
			// Sell is hidden for equipped items, so its state is only updated for unequipped ones.
			if (!_equipItemClient.IsEquipped)
			{
				_btnSell.SetState(_equipItemClient.IsLock == false);
			}
			MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPopup("UIPopupInventory", "refreshItemListUI");
		}
	}

	public void OnClick_Enhance()
	{
		// The enhance popup receives the item index from ItemInfo, while the other action popups
		// receive the item object itself.
		MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupEquipItemEnhance", _equipItemClient.ItemInfo.mIdx);
	}

	public void OnClick_Upgrade()
	{
		MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupEquipItemUpgrade", _equipItemClient);
	}

	public void OnClick_Compose()
	{
		MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupEquipItemCompose", _equipItemClient);
	}

	public void OnClick_Reforge()
	{
		MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupEquipItemReforge", _equipItemClient);
	}

	public void OnClick_ChangeAbility()
	{
		MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupEquipItemSubAbilityChange", _equipItemClient);
	}

	public void OnClick_Sell()
	{
		// Locked items cannot be sold; a reforged item (reforge level above 0) or one enhanced
		// past level 1 first asks a yes/no question with its own message, and Yes leads to the
		// same gold prompt as a sale that needs no warning.
		if (!_equipItemClient.IsLock)
		{
			ReforgeData reforgeData = Singleton<DataMgr>.Inst.GetReforgeData(_equipItemClient.ItemInfo.mReforgeID);
			if (reforgeData != null && reforgeData.Level > 0)
			{
				ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox(108109, MODAL_TYPE.YESNO, onShowMsgBoxGold);
				return;
			}
			if (_equipItemClient.EnhanceLevel > 1)
			{
				ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox(108107, MODAL_TYPE.YESNO, onShowMsgBoxGold);
				return;
			}
			onShowMsgBoxGold(MSGBOX_RESULT.YES);
		}
	}

	private void onShowMsgBoxGold(MSGBOX_RESULT result)
	{
		if (result == MSGBOX_RESULT.YES)
		{
			string text = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(102403), Singleton<DataMgr>.Inst.GetStringNameData(_equipItemClient.ItemData.StringIndex));
			// Shows the item's selling gold; the answer goes to onDoneSellEquip.
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMsgBoxGold(text, _equipItemClient.ItemData.SellingGold, -1, onDoneSellEquip);
		}
	}

	private void onDoneSellEquip(MSGBOX_RESULT result)
	{
		if (result == MSGBOX_RESULT.YES)
		{
			// When the full-goods check returns true, the sale continues only through
			// deleCheckFullGoods on Yes; otherwise the request goes out at once.
			if (GlobalFunction.CheckFullGoodsByContentAction(deleCheckFullGoods, REWARDTYPE.GOLD))
			{
				return;
			}
			onRequestSellEquip();
		}
	}

	private void deleCheckFullGoods(MSGBOX_RESULT result)
	{
		if (result == MSGBOX_RESULT.YES)
		{
			onRequestSellEquip();
		}
	}

	private void onRequestSellEquip()
	{
		// The whole stack is sold as one entry, using the item's current count.
		List<SellItem> list = new List<SellItem>();
		list.Add(new SellItem
		{
			mItemIdx = _equipItemClient.ItemIdx,
			mCount = _equipItemClient.ItemCnt
		});
		if (!_isOnClick_Sell)
		{
			_isOnClick_Sell = true;
			masquerade_netmodule.Res_Item_Sell val = NetModule.Item_Sell(list);
			_isOnClick_Sell = false;
			if (val == null)
			{
				ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
				return;
			}
			if (val.mResult != 0)
			{
				ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(val.mResult);
				return;
			}
			// Gold and item version come from the server, and each changed item is consumed
			// locally and loses its new badge before the inventory refreshes and this popup
			// closes.
			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Gold = val.mGameMoney;
			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().ItemVersion = val.mItemVersion;
			for (int i = 0; i < val.mListChangeItem.Count; i++)
			{
				ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().ConsumeMaterial(val.mListChangeItem[i].mItemIdx, val.mListChangeItem[i].mCount, true);
				Singleton<UIBadgeMgr>.Inst.RemoveNewItemIdx(val.mListChangeItem[i].mItemIdx);
			}
			MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPopup("UIPopupInventory", "refreshNewItemListUI");
			OnClick_Exit();
		}
	}

	public void OnClick_EquipItem()
	{
		if (!_isOnClick_EquipItem)
		{
			_isOnClick_EquipItem = true;

            // Equips through the item manager; stats are recomputed right after by
            // ApplyEquippedItemsToCharProp.
            ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().EquipEquipment(_equipItemClient.ItemIdx);

			_isOnClick_EquipItem = false;
			ItemMgr.ApplyEquippedItemsToCharProp(null, -1, null, null);
			Singleton<UIBadgeMgr>.Inst.RemoveNewItemIdx(_equipItemClient.ItemIdx);
			// The popup closes before the inventory is refreshed and plays the equip effect for
			// the item's MinorParts slot.
			MonoBehaviourSingleton<LobbyMgr>.Inst.CloseUIPopup(this);
			MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPopup("UIPopupInventory", "refreshUI");
			MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPopup("UIPopupInventory", "playEquipEffect", (int)_equipItemClient.ItemData.MinorParts);
		}
	}

	public void OnClick_UnequipItem()
	{
		if (!_isOnClick_EquipItem)
		{
			_isOnClick_EquipItem = true;

            // Mirrors equipping, except that the new-item badge is left alone.
            ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().UnequipEquipment(_equipItemClient.ItemIdx);

			_isOnClick_EquipItem = false;
			ItemMgr.ApplyEquippedItemsToCharProp(null, -1, null, null);
			MonoBehaviourSingleton<LobbyMgr>.Inst.CloseUIPopup(this);
			MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPopup("UIPopupInventory", "refreshUI");
			MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPopup("UIPopupInventory", "playEquipEffect", (int)_equipItemClient.ItemData.MinorParts);
		}
	}

	public void OnClick_Compare()
	{
		// Passes this item first and the comparison item second; the compare popup equips the
		// second to snapshot stats and then equips this one again.
		MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupEquipItemCompare", _equipItemClient, _compareEquipItemClient);
	}
}
