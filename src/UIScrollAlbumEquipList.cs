/*
 * Album list row showing a set's name and its eight equipment icons at maximum enhance level.
 * Clicking an icon builds a new EquipItem_Client from that item's data, fills random values and
 * opens UIPopupAlbumEquipSimpleInfo with it.
 */
using UnityEngine;
using masquerade_netmodule;

public class UIScrollAlbumEquipList : UIScrollListBase
{
#pragma warning disable 649
	[SerializeField] NSLabel _lblSetName;

	[SerializeField] UIGameItemSimpleIconInfo[] _setEquipInfo;
#pragma warning restore 649
	
	public bool Init(SetData data)
	{
		_lblSetName.text = Singleton<DataMgr>.Inst.GetStringNameData(data.StringIndex);
		// Fixed at eight, so the icon array and StructSLOT both need at least eight entries.
		for(int i = 0 ; i < 8; ++i)
		{
			// The icon's data id is the slot index plus one, e.g. index 99 gives id 100.
			_setEquipInfo[i].InitByDataID(data.StructSLOT[i].Slot_EquipmentIndex + 1, false, true);
			_setEquipInfo[i].OnClickItemIcon = ItemIconClickDelegate;
			_setEquipInfo[i].SetEnhanceLvToMax();
		}
		
		// Always true, so delegate_InitSet shows the row unless something above throws.
		return true;
	}

	/// <summary>
	/// 아이템 아이콘 클릭 델리게이트 
	/// </summary>
	void ItemIconClickDelegate(long itemIdx,  int itemID)
	{
		EquipItem_Client itemData = new EquipItem_Client();
		itemData.ItemData = Singleton<DataMgr>.Inst.GetEquipItemData(itemID);
		itemData.ItemInfo = new ItemInfo_Equip();
		
		ItemMgr.MakeEquipItemInRandomValue(ref itemData);
		
		MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupAlbumEquipSimpleInfo", itemData);
	}
}
