/*
 * Icon cell for consumable items, filled either from item data alone (InitByDataID) or from an
 * owned instance (InitByIID). Only the owned path adds a stack count and a new-item badge. Any
 * lookup that fails falls back to InitEmpty. The shared applyItemData sets the icon and name and
 * hides the enhance marker. A click reports the held instance's index and ID through the base
 * class's OnClickItemIcon.
 */
using UnityEngine;

public class UIGameConsumableItemIconInfo : UIBaseItemIconInfo
{
	#region serialize SF
	[SerializeField] private GameObject _goEnhanceLv = null;
	[SerializeField] private UILabel _itemEnhanceLv = null;
	[SerializeField] private UILabel _itemCount = null;
	[SerializeField] private GameObject _goNewBadge = null;
	[SerializeField] private UIButton _btnRemoveSelectedCount = null;
	#endregion
	#region private SF
	private BaseItem_Client _itemBaseClient = null;
	private ItemBaseData _itemBaseData = null;
	private bool _showDetailInfo = true;
	#endregion

	#region function
	public override void InitEmpty()
	{
		_empty = true;
		_itemBaseData = null;
		_itemBaseClient = null;
		_itemName = string.Empty;
		SetIconAsEmpty();
		SetItemSelected(false);
		if (_itemEnhanceLv != null)
			_itemEnhanceLv.gameObject.SetActive(false);
		if (_goNewBadge != null)
			_goNewBadge.SetActive(false);
	}
	public override void InitByDataID(int itemID, bool showBadge = false, bool showDetailInfo = true)
	{
		_empty = false;
		_itemBaseClient = null;
		// No owned instance is kept here, so the count label and badge are left as they were.
		_itemBaseData = Singleton<DataMgr>.Inst.GetItemData(itemID);
		if (_itemBaseData == null)
		{
			InitEmpty();
			return;
		}

		applyItemData();
		SetItemSelected(false);
	}
	public override void InitByIID(long itemIdx, bool showBadge = false, bool showDetailInfo = true)
	{
		_empty = false;
		// Both lookups must succeed: the owned instance by index, then its data by ID; either
		// failing leaves the cell empty.
		_itemBaseClient = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetBaseItemClientByItemIdx(itemIdx);
		if (_itemBaseClient == null)
		{
			InitEmpty();
			return;
		}

		_itemBaseData = Singleton<DataMgr>.Inst.GetItemData(_itemBaseClient.ItemID);
		if (_itemBaseData == null)
		{
			InitEmpty();
			return;
		}

		applyItemData();
		SetItemSelected(false);
		
		// A single item shows no count, and for example 5 items show "× 5".
		_itemCount.gameObject.SetActive(_itemBaseClient.ItemCnt > 1);
		if (_itemBaseClient.ItemCnt > 1) 
			_itemCount.text = Text.Str("× ", _itemBaseClient.ItemCnt);

		if (showBadge)
			showNewBadge(itemIdx);
	}

	private void applyItemData()
	{
		SetIconAsItem(_itemBaseData.AtlasName, _itemBaseData.ResourceName);
		SetItemName(Singleton<DataMgr>.Inst.GetStringNameData(_itemBaseData.StringIndex));
		_goEnhanceLv.gameObject.SetActive(false);
	}
	/// <summary>
	/// An index of 0 always hides the badge; otherwise the badge manager decides whether the item
	/// is new.
	/// </summary>
	private void showNewBadge(long itemIdx = 0)
	{
		if (_goNewBadge == null)
			return;

		bool isItemIdx = false;
		if (itemIdx != 0)
			isItemIdx = Singleton<UIBadgeMgr>.Inst.CheckNewItemIdx(itemIdx);
		_goNewBadge.SetActive(isItemIdx);
	}
	#endregion

	#region event
	public void OnClick_Item()
	{
		if (OnClickItemIcon != null)
			OnClickItemIcon(_itemBaseClient.ItemIdx, _itemBaseClient.ItemID);
	}
	#endregion
}
