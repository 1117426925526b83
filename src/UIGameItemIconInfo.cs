/*
 * Fills one item icon slot, either from a static item definition found by data id or from an owned
 * item found by its index, and falls back to an empty slot when a lookup fails. Both init paths
 * store the definition and the owned item in shared fields, then branch on equipment versus other
 * types. The equipment path draws star grade, enhance and reforge levels, an upgrade-ready marker
 * and an ability comparison against the item equipped in the same slot. Other items get a count.
 * An icon built from a data id has no owned item, so the equipment path hides the owned-only
 * widgets and returns early. The click handlers pass the owned item's index and id to the
 * callbacks of the base class.
 */
using UnityEngine;

public class UIGameItemIconInfo : UIBaseItemIconInfo
{
	[SerializeField] private UISprite _sprStarGrade;
	[SerializeField] private GameObject _goEnhanceLv;
	[SerializeField] private UILabel _itemEnhanceLv;
	[SerializeField] private GameObject _goReforgeLv;
	[SerializeField] private UILabel _itemReforgeLv;
	[SerializeField] private UISprite _sprEnableUpgrade;
	[SerializeField] private GameObject _goNewBadge;
	[SerializeField] private UILabel _lblMetaInfo;
	[SerializeField] private UILabel _itemCount;
	[SerializeField] private UIButton _btnRemoveSelectedCount;

	/// <summary>
	/// Owned item instance; null when the icon was built from a data id or is empty, and the render
	/// methods test it to tell shop or system items apart from user items.
	/// </summary>
	private BaseItem_Client _itemBaseClient;
	/// <summary>
	/// Static item definition, set by both init paths and read by every render method.
	/// </summary>
	private ItemBaseData _itemBaseData;

	//아이템 비었을 때
	public override void InitEmpty()
	{
		_empty = true;
		_itemBaseData = null;
		_itemBaseClient = null;

		ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetImageStarGrade(ITEMTYPE.NONE, 0, ref _sprStarGrade);

		SetIconAsEmpty();
		SetItemSelected(false);

		if (_goEnhanceLv != null)
			_goEnhanceLv.gameObject.SetActive(false);

		if (_goReforgeLv != null)
			_goReforgeLv.gameObject.SetActive(false);

		if (_lblMetaInfo != null)
			_lblMetaInfo.gameObject.SetActive(false);

		if (_itemCount != null)
			_itemCount.gameObject.SetActive(false);

		if (_btnRemoveSelectedCount != null)
			_btnRemoveSelectedCount.gameObject.SetActive(false);

		if (_sprEnableUpgrade != null)
			_sprEnableUpgrade.gameObject.SetActive(false);

		if (_goNewBadge != null)
			_goNewBadge.SetActive(false);
		hideNewBadge();
	}

	//아이템 데이터별 처리
	public override void InitByDataID(int itemID, bool showBadge = false, bool showDetailInfo = true)
	{
		_empty = false;
		// Clears the owned item first so that the render methods take their definition-only
		// branches.
		_itemBaseClient = null;
		_itemBaseData = Singleton<DataMgr>.Inst.GetItemData(itemID);
		// An unknown id falls back to an empty slot instead of drawing with the fields of an
		// earlier item.
		if (_itemBaseData == null)
		{
			InitEmpty();
			return;
		}

		if (_itemBaseData.ItemType == ITEMTYPE.EQUIPMENT)
			applyItemDataAsEquipment(showBadge, showDetailInfo);
		else
			applyItemDataAsComsumable(showBadge, showDetailInfo);

		SetItemSelected(false);
		// Hides the badge after rendering even when showBadge was passed.
		hideNewBadge();
	}

	//유저 아이템별 처리
	public override void InitByIID(long itemIdx, bool showBadge = false, bool showDetailInfo = true)
	{
		_empty = false;
		_itemBaseClient = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetBaseItemClientByItemIdx(itemIdx);
		if (_itemBaseClient == null)
		{
			InitEmpty();
			return;
		}
		// Both the owned item and its definition must resolve; a missing definition also falls
		// back to empty.
		_itemBaseData = Singleton<DataMgr>.Inst.GetItemData(_itemBaseClient.ItemID);
		if (_itemBaseData == null)
		{
			InitEmpty();
			return;
		}

		// Here the type comes from the owned item, whereas InitByDataID branches on the
		// definition's type.
		if (_itemBaseClient.ItemType == ITEMTYPE.EQUIPMENT)
			applyItemDataAsEquipment(showBadge, showDetailInfo);
		else
			applyItemDataAsComsumable(showBadge, showDetailInfo);

		SetItemSelected(false);
	}

	//장비
	private void applyItemDataAsEquipment(bool showBadge, bool showDetailInfo)
	{
		// If the definition is not EquipItemData, the method returns without touching any widget.
		EquipItemData eqData = _itemBaseData as EquipItemData;
		if (eqData == null)
			return;

		SetIconAsItem(_itemBaseData.AtlasName, _itemBaseData.ResourceName);
		SetItemName(Singleton<DataMgr>.Inst.GetStringNameData(_itemBaseData.StringIndex));

		if (_itemBaseClient == null) //상점 등 시스템 아이템
		{
			// Definition-only icons hide the owned-item widgets and frame the icon with a
			// background named after the star level (star level 3 gives "icon_bg_3"). They then
			// return before enhance, badge and meta info.
			if (_goReforgeLv != null)
				_goReforgeLv.SetActive(false);
			if (_btnRemoveSelectedCount != null)
				_btnRemoveSelectedCount.gameObject.SetActive(false);
			if (_sprEnableUpgrade != null)
				_sprEnableUpgrade.gameObject.SetActive(false);
			if (_itemCount != null)
				_itemCount.gameObject.SetActive(false);

			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetItemIcon("icon", "icon_bg_" + _itemBaseData.StarLevel, ref _sprStarGrade);

			if (_itemEnhanceLv != null)
				_itemEnhanceLv.text = "1";

			if (_lblMetaInfo != null)
				_lblMetaInfo.gameObject.SetActive(false);
			return;
		}
		// Owned equipment never shows the remove button.
		SetActivateSubButton(false);
		if (_itemBaseClient != null)
		{
			EquipItem_Client equipItem = _itemBaseClient as EquipItem_Client;
			// Owned equipment reads its reforge id from the item's own ItemInfo rather than from
			// the definition.
			SetReforgeLevel(equipItem.ItemInfo.mReforgeID);
		}
		else
		{
			SetReforgeLevel(eqData.ReforgeIndex);
		}

		if (_sprStarGrade != null)
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetImageStarGrade(eqData.ItemType, eqData.StarLevel, ref _sprStarGrade);

		// SetEnhanceLevel hides the enhance container when the level is 0.
		SetEnhanceLevel(_itemBaseClient.EnhanceLevel);

		//강화 가능 표시
		if (_sprEnableUpgrade != null)
		{
			// The upgrade marker is considered only for owned equipment above one star, and only
			// when showBadge is true.
			if ((_itemBaseClient == null) ||
				(_itemBaseClient.ItemType != ITEMTYPE.EQUIPMENT) ||
				((_itemBaseClient.StarLevel <= 1) || (!showBadge)))
			{
				_sprEnableUpgrade.gameObject.SetActive(false);
			}
			else
			{
				EquipItem_Client equipItem = _itemBaseClient as EquipItem_Client;
				//가장 마지막에 개방된 강화레벨에 있을 때
				if (equipItem.EnhanceMaxLevel != 0 && equipItem.EnhanceLevel == equipItem.EnhanceMaxLevel &&
					equipItem.StarLevel < equipItem.MaxStarGrade)
				{
					// Example: with 12 meteor powder owned and 10 needed, the marker is shown and
					// tweened; with 5 owned it stays hidden.
					int mpCnt = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetItemCount(ITEMTYPE.METEORPOWDER, eqData.MeteorPowderIndex);
					_sprEnableUpgrade.gameObject.SetActive(mpCnt >= eqData.NeedMeteorPowder);
					if (mpCnt >= eqData.NeedMeteorPowder)
						ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.AddTweener(_sprEnableUpgrade.gameObject);
				}
				else
					_sprEnableUpgrade.gameObject.SetActive(false);
			}
		}

		// The badge check uses the owned item's index.
		if (showBadge)
			showNewBadge(_itemBaseClient.ItemIdx);
		else
			hideNewBadge();

		if (showDetailInfo)
			setMetaInfo();
		else
			hideMetaInfo();

		// Equipment never shows a count.
		if (_itemCount != null)
			_itemCount.gameObject.SetActive(false);
	}

	//소모품
	private void applyItemDataAsComsumable(bool showBadge, bool showDetailInfo)
	{
		if (_itemBaseData == null)
			return;

		SetIconAsItem(_itemBaseData.AtlasName, _itemBaseData.ResourceName);
		SetItemName(Singleton<DataMgr>.Inst.GetStringNameData(_itemBaseData.StringIndex));
		SetActivateSubButton(false);

		if (_sprStarGrade != null)
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetImageStarGrade(_itemBaseData.ItemType, _itemBaseData.StarLevel, ref _sprStarGrade);

		// setItemCount hides the count for definition-only items and leaves it untouched for
		// equipment.
		if (showDetailInfo)
			setItemCount();

		if (showBadge)
			showNewBadge(_itemBaseClient != null ? _itemBaseClient.ItemIdx : 0);
		else
			hideNewBadge();

		if (_lblMetaInfo != null)
			_lblMetaInfo.gameObject.SetActive(false);

		if (_goEnhanceLv != null)
			_goEnhanceLv.gameObject.SetActive(false);
		if (_goReforgeLv != null)
			_goReforgeLv.gameObject.SetActive(false);
		if (_sprEnableUpgrade != null)
			_sprEnableUpgrade.gameObject.SetActive(false);
	}

	/// <summary>
	/// A level of 0 or below hides the container. A positive level is formatted by GameUIMgr. The
	/// label is assumed to be assigned whenever the container is.
	/// </summary>
	public void SetEnhanceLevel(int enhanceLevel)
	{
		if (_goEnhanceLv != null)
		{
			bool show = (enhanceLevel > 0);
			_goEnhanceLv.gameObject.SetActive(show);
			if (show)
			{
				_itemEnhanceLv.text = ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetTextEnhanceLevel(enhanceLevel);
			}
		}
	}

	/// <summary>
	/// Unlike the other setters, this one has no null check, so _lblMetaInfo must be assigned.
	/// </summary>
	public void ShowMetaInfo(bool show)
	{
		_lblMetaInfo.gameObject.SetActive(show);
	}

	//현재 장착 장비 비교 정보
	private void setMetaInfo()
	{
		if (_lblMetaInfo == null)
			return;

		if (_itemBaseClient == null) //상점 등 시스템 아이템
		{
			_lblMetaInfo.gameObject.SetActive(false);
			return;
		}

		if (_itemBaseData.ItemType == ITEMTYPE.EQUIPMENT)
		{
			EquipItem_Client equipItem = _itemBaseClient as EquipItem_Client;
			EquipItemData eqData = _itemBaseData as EquipItemData;

			EquipItem_Client equippedItem = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetEquippedItemClientBy(eqData.MinorParts);
			int abilVal_Equipped = 0;
			if (equippedItem != null)
				abilVal_Equipped = Mathf.RoundToInt(equippedItem.MainAbilityValue);
			int abilVal_Selected = Mathf.RoundToInt(equipItem.MainAbilityValue);

			if (abilVal_Equipped > abilVal_Selected)
			{
				_lblMetaInfo.gameObject.SetActive(true);
				// The trailing "[-]" closes the color markup opened by the prefix.
				_lblMetaInfo.text = string.Concat( ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetTextColorByBadAbil(),
					"▼ ", GlobalFunction.ChangeAbilityToString(equipItem.MainAbilityType, Mathf.Abs(abilVal_Equipped - abilVal_Selected) ), "[-]" );
			}
			else if (abilVal_Equipped < abilVal_Selected)
			{
				_lblMetaInfo.gameObject.SetActive(true);
				_lblMetaInfo.text = string.Concat(ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetTextColorByGoodAbil(),
					"▲ ", GlobalFunction.ChangeAbilityToString(equipItem.MainAbilityType, Mathf.Abs(abilVal_Selected - abilVal_Equipped) ), "[-]");
			}
			else
				_lblMetaInfo.gameObject.SetActive(false);
		}
	}

	private void hideMetaInfo()
	{
		if (_lblMetaInfo != null)
			_lblMetaInfo.gameObject.SetActive(false);
	}

	//보유수량(소모품 계열일 경우 수량 / 장비일 경우 미표시)
	private void setItemCount()
	{
		// Shows "× N" only for owned non-equipment with a positive count; a count of 0 hides the
		// label.
		if (_itemCount == null)
			return;

		if( _itemBaseClient == null ) //상점 등 시스템 아이템
		{
			_itemCount.gameObject.SetActive(false);
			return;
		}

		if (_itemBaseClient.ItemType == ITEMTYPE.EQUIPMENT)
		{
			return;
		}

		_itemCount.gameObject.SetActive(_itemBaseClient.ItemCnt > 0);
		if ( _itemBaseClient.ItemCnt > 0 )
			_itemCount.text = "× " + _itemBaseClient.ItemCnt.ToString();
	}

	/// <summary>
	/// Overrides the shown count. It dereferences _itemBaseClient, so an owned item must be set.
	/// </summary>
	public void SetItemCount(int count)
	{
		if (_itemCount == null)
			return;

		if (_itemBaseClient.ItemType == ITEMTYPE.EQUIPMENT)
		{
			return;
		}

		_itemCount.gameObject.SetActive(count > 0);
		if (count > 0)
			_itemCount.text = "× " + count.ToString();
	}

	/// <summary>
	/// Maps a reforge index to its table row. A missing row or level 0 hides the container, which
	/// must be assigned whenever the label is.
	/// </summary>
	public void SetReforgeLevel(int reforgeIndex)
	{
		if (_itemReforgeLv == null)
			return;

		ReforgeData rData = Singleton<DataMgr>.Inst.GetReforgeData(reforgeIndex);
		if (rData == null)
		{
			_goReforgeLv.gameObject.SetActive(false);
			return;
		}

		_goReforgeLv.gameObject.SetActive(rData.Level > 0);
		if (rData.Level > 0)
		{
			_itemReforgeLv.text = ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetTextReforgeLevel(rData.Level);
		}
	}

	/// <summary>
	/// Previews the next reforge row: index 7 shows the level of row 8. If row index + 1 does not
	/// exist, it falls back to showing the current level.
	/// </summary>
	public void SetReforgeNextLevel(int reforgeIndex)
	{
		if (_itemReforgeLv == null)
			return;

		ReforgeData rData = Singleton<DataMgr>.Inst.GetReforgeData(reforgeIndex + 1);
		if (rData == null)
		{
			SetReforgeLevel(reforgeIndex);
			return;
		}

		_goReforgeLv.gameObject.SetActive(rData.Level > 0);
		if (rData.Level > 0)
		{
			_itemReforgeLv.text = ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetTextReforgeLevel(rData.Level);
		}
	}

	/// <summary>
	/// An index of 0 means there is no owned item, so the badge stays hidden without asking
	/// UIBadgeMgr.
	/// </summary>
	private void showNewBadge(long itemIdx = 0)
	{
		if (_goNewBadge == null)
			return;

		bool isNew = false;
		if (itemIdx != 0)
			isNew = Singleton<UIBadgeMgr>.Inst.CheckNewItemIdx(itemIdx);

		_goNewBadge.SetActive(isNew);
	}

	private void hideNewBadge()
	{
		if (_goNewBadge != null)
			_goNewBadge.SetActive(false);
	}

	public override void SetActivateSubButton(bool show)
	{
		if (_btnRemoveSelectedCount != null)
			_btnRemoveSelectedCount.gameObject.SetActive(show);
	}

	//아이템정보 터치
	public void OnClick_Item()
	{
		// Both handlers read the owned item, so they assume the icon was built through InitByIID.
		if (OnClickItemIcon != null)
		{
			OnClickItemIcon(_itemBaseClient.ItemIdx, _itemBaseClient.ItemID);
		}
	}

	public void OnClick_Sub()
	{
		if (OnClickSubItem != null)
		{
			OnClickSubItem(_itemBaseClient.ItemIdx, _itemBaseClient.ItemID);
		}
	}
}
