/*
 * Draws a compact item icon from a definition id, an owned item index, a reward type or an item
 * type, and stores the detail flag that gates clicks. The two id-based inits clear OnClickItemIcon
 * after rendering, so callers must assign the callback afterwards. The reward-type and item-type
 * entry points send item-like types through the id-based inits. They draw goods icons on an
 * emptied slot and then set the count label from the given count.
 */
using UnityEngine;

public class UIGameItemSimpleIconInfo : UIBaseItemIconInfo
{
	[SerializeField] private UISprite _sprStarGrade;
	[SerializeField] private GameObject _goEnhanceLv;
	[SerializeField] private UILabel _itemEnhanceLv;
	[SerializeField] private GameObject _goReforgeLv;
	[SerializeField] private UILabel _itemReforgeLv;
	[SerializeField] private UILabel _itemCount;

	private BaseItem_Client _itemBaseClient;
	private ItemBaseData _itemBaseData;
	/// <summary>
	/// Gates OnClick_Item. InitEmpty resets it to false, so empty slots forward no clicks.
	/// </summary>
	private bool _showDetailInfo = true;

	//아이템 비었을 때
	public override void InitEmpty()
	{
		_empty = true;
		_itemBaseData = null;
		_itemBaseClient = null;
		_showDetailInfo = false;
		_itemName = string.Empty;

		ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetImageStarGrade(ITEMTYPE.NONE, 0, ref _sprStarGrade);

		SetIconAsEmpty();
		SetItemSelected(false);

		if (_goEnhanceLv != null)
			_goEnhanceLv.SetActive(false);

		if (_goReforgeLv != null)
			_goReforgeLv.SetActive(false);

		if (_itemCount != null)
			_itemCount.gameObject.SetActive(false);
	}

	//아이템 데이터별 처리
	public override void InitByDataID(int itemID, bool showBadge = false, bool showDetailInfo = true)
	{
		// Stored before the lookup, so a failed lookup's InitEmpty turns it back to false.
		_showDetailInfo = showDetailInfo;
		_empty = false;
		_itemBaseClient = null;
		_itemBaseData = Singleton<DataMgr>.Inst.GetItemData(itemID);
		if (_itemBaseData == null)
		{
			InitEmpty();
			return;
		}

		applyItemData();

		SetItemSelected(false);
		SetItemName(Singleton<DataMgr>.Inst.GetStringNameData(_itemBaseData.StringIndex));

		//다른 경로로 아이템을 설정하는 일은 없으므로 클리어
		OnClickItemIcon = null;
	}

	//유저 아이템별 처리
	public override void InitByIID(long itemIdx, bool showBadge = false, bool showDetailInfo = true)
	{
		_showDetailInfo = showDetailInfo;
		
		_empty = false;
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
		SetItemName(Singleton<DataMgr>.Inst.GetStringNameData(_itemBaseData.StringIndex));

		//다른 경로로 아이템을 설정하는 일은 없으므로 클리어
		OnClickItemIcon = null;
	}

	//상점 등의 아이콘
	public override void InitByRewardType(REWARDTYPE rewardType, int count, long itemIdx = 0, int itemID = 0, bool showBadge = false, bool showDetailInfo = true)
	{
		// Without an icon sprite nothing is drawn, not even the count.
		if (_sprIcon == null)
			return;

		// An itemIdx that resolves to no owned item falls back to InitByDataID(itemID).
		if (rewardType == REWARDTYPE.ITEM || rewardType == REWARDTYPE.GACHA)
		{
			BaseItem_Client itemClient = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetBaseItemClientByItemIdx(itemIdx);
			if (itemClient != null)
			{
				InitByIID(itemIdx, showBadge, showDetailInfo);
			}
			else
			{
				InitByDataID(itemID, showBadge, showDetailInfo);
			}
		}
		else
		{
			// Other reward types empty the slot and then draw a goods icon chosen by reward type.
			InitEmpty();
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetGoodsIcon(rewardType, ref _sprIcon);
		}

		// Overrides the count drawn by the init. It is shown only above 1, with group separators,
		// so 12500 becomes "x 12,500" in a culture that uses commas.
		if (_itemCount != null)
		{
			if (count > 1)
			{
				_itemCount.gameObject.SetActive(true);
				_itemCount.text = "x " + count.ToString("#,0"); ;
			}
			else
				_itemCount.gameObject.SetActive(false);
		}
	}

	//상점 등의 아이콘
	public bool InitByItemType(ITEMTYPE type, int itemID, int count, bool showBadge = false, bool showDetailInfo = true)
	{
		// Returns false when there is no icon sprite or the type is unhandled, and true when
		// something was drawn.
		if (_sprIcon == null)
			return false;

		string iconAssetName = string.Empty;
		switch (type)
		{
			// These types return before the count code, so their count comes from applyItemData,
			// which hides it for definition-only items.
			case ITEMTYPE.EQUIPMENT:
			case ITEMTYPE.MASK:
			case ITEMTYPE.SKIN:
			case ITEMTYPE.SPIRIT:
			case ITEMTYPE.JEWEL:
			case ITEMTYPE.METEORPOWDER:
			case ITEMTYPE.MATERIAL:
			case ITEMTYPE.DRILLINGTOOL:
			case ITEMTYPE.MASKPIECE:
			case ITEMTYPE.ENHANCESTONE:
				InitByDataID(itemID, showBadge, showDetailInfo);
				return true;
			case ITEMTYPE.GOLD:
				iconAssetName = "icon_gold";
				break;
			case ITEMTYPE.RUBY:
				iconAssetName = "icon_ruby";
				break;
			case ITEMTYPE.ACTIONPOINT:
				iconAssetName = "icon_wing";
				break;
			default:
				return false;
		}

		if (!string.IsNullOrEmpty(iconAssetName))
		{
			InitEmpty();
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetItemIcon("icon", iconAssetName, ref _sprIcon);
			// The goods branch shows the count from 1 upward (count 1 gives "x 1"), unlike
			// InitByRewardType, which needs more than 1.
			if (_itemCount != null)
			{
				if (count > 0)
				{
					_itemCount.gameObject.SetActive(true);
					_itemCount.text = "x " + count.ToString("#,0"); ;
				}
				else
					_itemCount.gameObject.SetActive(false);
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// Equipment shows its star grade, the owned item's enhance level and the definition's reforge
	/// level. Other types hide enhance and reforge. Every type ends with the default count logic.
	/// </summary>
	private void applyItemData()
	{
		SetIconAsItem(_itemBaseData.AtlasName, _itemBaseData.ResourceName);

		if (_itemBaseData.ItemType == ITEMTYPE.EQUIPMENT)
		{
			EquipItemData equipItemData = _itemBaseData as EquipItemData;

			if (_sprStarGrade != null)
				ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetImageStarGrade(equipItemData.ItemType, equipItemData.StarLevel, ref _sprStarGrade);

			if (_goEnhanceLv != null)
			{
				if (_itemBaseClient != null && _itemBaseClient.EnhanceLevel > 0)
				{
					_goEnhanceLv.gameObject.SetActive( _itemBaseClient.EnhanceLevel > 0 );
					if (_itemBaseClient.EnhanceLevel > 0)
					{
						_itemEnhanceLv.text = ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetTextEnhanceLevel(_itemBaseClient.EnhanceLevel);
					}
				}
				else
				{
					_goEnhanceLv.gameObject.SetActive(false);
				}
					
			}

			// The reforge level comes from the definition even for owned items.
			setReforgeLevel(equipItemData.ReforgeIndex);
		}
		else
		{
			if (_sprStarGrade != null)
				ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetImageStarGrade(_itemBaseData.ItemType, _itemBaseData.StarLevel, ref _sprStarGrade);

			if (_goEnhanceLv != null)
				_goEnhanceLv.gameObject.SetActive(false);

			if (_goReforgeLv != null)
				_goReforgeLv.gameObject.SetActive(false);
		}

		SetItemCount();
	}

	/// <summary>
	/// The default -1 derives the count from the owned item and shows it only above 1. An explicit
	/// count of 0 or more is always shown, so 0 gives "× 0".
	/// </summary>
	public void SetItemCount(int count = -1)
	{
		if (_itemCount == null)
			return;

		if (count < 0)
		{
			if (_itemBaseClient == null)
			{
				_itemCount.gameObject.SetActive(false);
				return;
			}

			_itemCount.gameObject.SetActive(_itemBaseClient.ItemCnt > 1);
			if (_itemBaseClient.ItemCnt > 1)
				_itemCount.text = "× " + _itemBaseClient.ItemCnt.ToString();
		}
		else
		{
			_itemCount.gameObject.SetActive(true);
			_itemCount.text = "× " + count.ToString();
		}
	}

	private void setReforgeLevel(int reforgeIndex)
	{
		if (_itemReforgeLv == null)
			return;

		ReforgeData rData = Singleton<DataMgr>.Inst.GetReforgeData(reforgeIndex);
		if (rData == null)
		{
			_goReforgeLv.SetActive(false);
			return;
		}

		_goReforgeLv.SetActive(rData.Level > 0);
		if (rData.Level > 0)
		{
			_itemReforgeLv.text = ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetTextReforgeLevel(rData.Level);
		}
	}

	/// <summary>
	/// Shows the definition's maximum enhance level. It expects the definition to have equipment
	/// data and _goEnhanceLv to be assigned.
	/// </summary>
	public void SetEnhanceLvToMax()
	{
		if (_itemEnhanceLv != null && _itemBaseData != null)
		{
			_goEnhanceLv.SetActive(true);
			_itemEnhanceLv.text = Singleton<DataMgr>.Inst.GetEquipItemData(_itemBaseData.Index).EnhanceLV_Max.ToString();
		}
	}

	//아이템정보 터치
	public void OnClick_Item()
	{
		if (_showDetailInfo && OnClickItemIcon != null)
		{
			if (_itemBaseClient != null)
				OnClickItemIcon(_itemBaseClient.ItemIdx, _itemBaseClient.ItemID);
			else
				OnClickItemIcon(0, _itemBaseData.Index);
		}
	}
}
