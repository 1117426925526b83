/*
 * Draws one item's icon, count and star grade according to its type, and caches a display name
 * that callers read through GetItemName after InitData. Ruby, gold and buff potion show a fixed
 * icon and a count. Regular items take their icon, grade and colored name from the item data.
 */
using UnityEngine;

public class UIShopRandomBoardItemIconInfo : MonoBehaviour 
{
	[SerializeField]
	private UISprite _sprStarGrade;
	[SerializeField]
	private UISprite _sprItemIcon;
	[SerializeField]
	private UILabel _lblEnhanceLv;
	[SerializeField]
	private UISprite _sprEnhanceLvBack;
	[SerializeField]
	private UILabel _lblCount;

	private string _itemName;

	public string GetItemName()
	{
		return _itemName;
	}

	public void InitData(byte itemType, int itemID, int itemCount)
	{
		gameObject.SetActive(true);

		// unknown or disable item type
		if (itemType == (byte)LIMITED_ITEM_TYPE.LIMITED ||
		    itemType == (byte)LIMITED_ITEM_TYPE.LIMITED_IN_LEAGUE)
		{
			// For these types the object is made active but nothing else changes, so the icon and
			// name keep whatever an earlier call set.
			return;
		}

		// A type not listed here likewise leaves every widget and _itemName unchanged.
		switch(itemType)
		{
		case (byte)ITEM_TYPE.RUBY:
			_lblEnhanceLv.gameObject.SetActive(false);
			_lblCount.gameObject.SetActive(true);
			_lblCount.text = Text.Str("x", itemCount.ToString("#,0"));
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetItemIcon("icon", "icon_ruby", ref _sprItemIcon);

			_itemName = Singleton<DataMgr>.Inst.GetStringNameData(102251);
			break;
		case (byte)ITEM_TYPE.GOLD:
			_lblEnhanceLv.gameObject.SetActive(false);
			_lblCount.gameObject.SetActive(true);
			_lblCount.text = Text.Str("x", itemCount.ToString("#,0"));
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetItemIcon("icon", "icon_gold", ref _sprItemIcon);
			// Only the gold icon is resized to 70×70.
			_sprItemIcon.width = 70;
			_sprItemIcon.height = 70;

			_itemName = Singleton<DataMgr>.Inst.GetStringNameData(102252);
			break;
		case (byte)ITEM_TYPE.ITEM:
			_lblCount.gameObject.SetActive(false);
			ItemBaseData itemBase = Singleton<DataMgr>.Inst.GetItemData(itemID);
			if (itemBase != null)
			{
				int itemStarLevel = GlobalFunction.GetItemStarLevel(itemID);
				ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetImageStarGrade(itemBase.ItemType, itemStarLevel, ref _sprStarGrade);
				ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetItemIcon(itemBase.AtlasName, itemBase.ResourceName, ref _sprItemIcon);
				string itemColorHex = ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetTextColorHexBy(itemBase.ItemType, itemStarLevel);
				// The name is wrapped in the grade's color code and "[-]", which closes that color
				// in NGUI label markup.
				_itemName = Text.Str(itemColorHex, Singleton<DataMgr>.Inst.GetStringNameData(itemBase.StringIndex), "[-]");
			}
			else
			{
				// With no item data, the sprites and the name are cleared so that an earlier item
				// is not shown.
				_sprStarGrade.spriteName = string.Empty;
				_sprItemIcon.spriteName = string.Empty;
				_lblEnhanceLv.gameObject.SetActive(false);

				_itemName = string.Empty;
			}
			break;
		case (byte)ITEM_TYPE.BUFF_POTION:
			_lblEnhanceLv.gameObject.SetActive(false);
			_lblCount.gameObject.SetActive(true);
			_lblCount.text = Text.Str("x", itemCount.ToString("#,0"));
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetItemIcon("icon", "icon_fp", ref _sprItemIcon);

			_itemName = Singleton<DataMgr>.Inst.GetStringNameData(120002);
			break;
		}
	}
}
