/*
 * A scroll list row that summarizes one owned item. Equipment shows a colored name and its enhance
 * level; other items show a colored name and their count. Init reports any exception, such as a
 * null item, to the crash tool and returns false. Clicking opens detail popups, and selecting
 * sends the row index and item data to the parent UI object.
 */
using UnityEngine;

public class UIGameItemSimpleInfo : UIScrollListBase
{
	[SerializeField] private UIBaseItemIconInfo _itemIcon;

	[SerializeField] private GameObject _goEquipInfo;
	[SerializeField] private UILabel _equipItemName;
	[SerializeField] private UILabel _equpItemLv;
	[SerializeField] private UILabel _equipItemMeta;
	[SerializeField] private UILabel _equipItemMetaChange;
	[SerializeField] private UISprite[] _equipItemJewelInSocket;

	[SerializeField] private GameObject _goJewelInfo;
	[SerializeField] private UILabel _jewelItemName;
	[SerializeField] private UILabel _jewelItemLv;
	[SerializeField] private UISprite _sprJewelInfoImg;
	[SerializeField] private UILabel _jewelItemMeta;

	[SerializeField] private GameObject _goEtcInfo;
	[SerializeField] private UILabel _etcItemName;
	[SerializeField] private UILabel _etcItemCount;

	public IntDelegate DelegateGetCurMaskID;
	
	private BaseItem_Client _itemBaseClient;
	/// <summary>
	/// Receives the onSelectItemSimpleInfo message.
	/// </summary>
	private GameObject _parentUI;
	private bool _canEquip;
	/// <summary>
	/// A single argument object is reused for every select message, and its fields are overwritten
	/// on each click.
	/// </summary>
	private GameItemSimpleInfoArg _arg = new GameItemSimpleInfoArg();

	public bool Init(GameObject parentUI, BaseItem_Client itemClient, bool canEquip = true)
	{
		// Any exception, such as from a null itemClient or an unassigned widget, is logged and
		// reported as false.
		try
		{
			_parentUI = parentUI;
			_itemBaseClient = itemClient;
			_canEquip = canEquip;

			if (_itemBaseClient.ItemType == ITEMTYPE.EQUIPMENT)
			{
				EquipItem_Client equipItem = _itemBaseClient as EquipItem_Client;

				//장비
				_goJewelInfo.SetActive(false);
				_goEtcInfo.SetActive(false);
				_goEquipInfo.SetActive(true);

				// The name is wrapped in a color picked by type and star level; "[-]" ends the
				// color.
				string colorHex = ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetTextColorHexBy(equipItem.ItemType, equipItem.StarLevel);
				_equipItemName.text = string.Concat(colorHex, equipItem.Name, "[-]");

				// Hidden at enhance level 0; level 3 reads "+3".
				_equpItemLv.gameObject.SetActive(equipItem.EnhanceLevel > 0);
				_equpItemLv.text = string.Concat("+", equipItem.EnhanceLevel);
				
				EquipItem_Client equippedItem = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetEquippedItemClientBy(equipItem.ItemData.MinorParts);
			}
			else
			{
				_goEquipInfo.SetActive(false);
				_goJewelInfo.SetActive(false);

				//소모품
				_goEtcInfo.SetActive(true);

				// Non-equipment passes star level 0 when picking its name color.
				string colorHex = ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetTextColorHexBy(_itemBaseClient.ItemType, 0);
				_etcItemName.text = string.Concat(colorHex, _itemBaseClient.Name, "[-]");
				_etcItemCount.text = string.Concat("x ", _itemBaseClient.ItemCnt);
			}

			return true;
		}
		catch (System.Exception e)
		{
			CrashReportToolWrapper.LogHandledException(e);
			return false;
		}
	}

	public void OnClick_Item()
	{
		//상세 정보 열기
		if (_itemBaseClient == null)
			return;

		if (_itemBaseClient.ItemType == ITEMTYPE.EQUIPMENT)
		{
			EquipItem_Client itemClient = _itemBaseClient as EquipItem_Client;
			EquipItem_Client equippedItemClient = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetEquippedItemClientBy(itemClient.ItemData.MinorParts);
			// Opens this item's detail popup and, when something is equipped in the same minor
			// part, a second popup for the equipped item. Each popup is given the other item.
			MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopupAlign("UIPopupInvenEquipItemDetailInfo", 1, false, 0, 0, itemClient.ItemIdx, true, true, 0, equippedItemClient);

			if (equippedItemClient != null)
				MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopupAlign("UIPopupEquipItemDetailInfo", -1, true, 0, 0, equippedItemClient.ItemIdx, false, false, 0, itemClient);
		}
		else
		{
			// Non-equipment opens the general detail popup and passes the canEquip flag.
			MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupInvenItemDetailInfo", _itemBaseClient, _canEquip);
		}
	}

	//선택
	public void OnClick_Select()
	{
		if (_parentUI != null)
		{
			// ListItem.Index is this row's position in the list.
			_arg.Index = ListItem.Index;
			_arg.ItemDataID = _itemBaseClient.ItemID;
			_arg.ItemIdx = _itemBaseClient.ItemIdx;
			_arg.Count = _itemBaseClient.ItemCnt;
			// DontRequireReceiver means no error is raised if the parent has no handler.
			_parentUI.SendMessage("onSelectItemSimpleInfo", _arg, SendMessageOptions.DontRequireReceiver);
		}
	}
}
