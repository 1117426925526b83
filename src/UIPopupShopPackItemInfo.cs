/*
 * Lists the contents of a shop package in a recycling drag panel. Init looks up the package by the
 * int passed as the first parameter, counts its product-group entries whose type is not NONE, and
 * hands that count and delegateShopItemInfo to the panel. The panel then calls the delegate for
 * each row index to fill or hide that row.
 */
using UnityEngine;
using System;
using System.Linq;
using Global;
using ClientCommon;
using masquerade_netmodule;

public class UIPopupShopPackItemInfo : BasePopup 
{
	#region inspector

	[SerializeField] UIDraggableRecyclePanel _dragPanelShopItemList;
	#endregion

	#region variables

	/// <summary>
	/// Number of product-group entries whose type is not NONE, used both as the panel's row count
	/// and as the delegate's index bound.
	/// </summary>
	int _count;
	ShopPackageData _shopPackageData;
	#endregion

	#region base

	public override bool Init (params object[] paramList)
	{
		// The base result is returned when the package exists; a missing package returns false
		// regardless.
		bool result = base.Init(paramList);

		int shopPackageDataIndex = (int)paramList[0];	
		_shopPackageData = DataMgr.Inst.GetShopPackageData(shopPackageDataIndex);
		if(_shopPackageData == null)
		{
			return false;
		}

		_count = 0;
		for(int i = 0; i < _shopPackageData.StructPRODUCTGROUP.Length; i++)
		{
			if(_shopPackageData.StructPRODUCTGROUP[i].ProductType != PRODUCTTYPE.NONE)
			{
				_count++;
			}
		}
		// The delegate reads StructPRODUCTGROUP[index] with the row index itself, so rows 0 to
		// _count-1 show the first _count array entries.
		_dragPanelShopItemList.Init(_count, delegateShopItemInfo);

		return result;
	}
	#endregion

	#region delegate

	void delegateShopItemInfo(UIListItem item, int index)
	{
		// Each row starts hidden and becomes active only at the end; every early return leaves it
		// hidden.
		item.Target.SetActive(false);

		if (index < 0 || index >= _count )
		{
			return;
		}

		UIShopItemSimpleInfo simpleItemInfo = item.Target.GetComponent<UIShopItemSimpleInfo>();
		if (simpleItemInfo == null)
		{
			return;
		}

		// Ruby, gold and action points use fixed sprites from the "icon" atlas. Every label is a
		// name, a space and the amount with thousands separators, so 12000 shows as "12,000".
		switch (_shopPackageData.StructPRODUCTGROUP[index].ProductType)
		{
			case PRODUCTTYPE.RUBY:
				if(!simpleItemInfo.Init("icon", "icon_ruby", Text.Str(DataMgr.Inst.GetStringNameData(102251) , " " , _shopPackageData.StructPRODUCTGROUP[index].Amount.ToString("#,0"))))
				{
					return;
				}
				break;
			case PRODUCTTYPE.GOLD:
				if(!simpleItemInfo.Init("icon", "icon_gold", Text.Str(DataMgr.Inst.GetStringNameData(102252), " " , _shopPackageData.StructPRODUCTGROUP[index].Amount.ToString("#,0"))))
				{
					return;
				}
				break;		
			case PRODUCTTYPE.ACTIONPOINT:
				if(!simpleItemInfo.Init("icon", "icon_wing", Text.Str(DataMgr.Inst.GetStringNameData(120002) , " " , _shopPackageData.StructPRODUCTGROUP[index].Amount.ToString("#,0"))))
				{
					return;
				}
				break;
			case PRODUCTTYPE.ITEM:
				// The item index decides which data table to read. For an item type other than
				// GOODS or MATERIAL, or when the lookup returns null, nothing is initialised, yet
				// the row is still activated at the end.
				switch (GlobalFunction.GetItemType(_shopPackageData.StructPRODUCTGROUP[index].Index))
				{
					case ITEMTYPE.GOODS:		
						GoodsItemData goodsItemData = DataMgr.Inst.GetGoodsItemData(_shopPackageData.StructPRODUCTGROUP[index].Index);
						if(goodsItemData != null && !simpleItemInfo.Init(goodsItemData.AtlasName, goodsItemData.ResourceName, Text.Str(DataMgr.Inst.GetStringNameData(goodsItemData.StringIndex), " " , _shopPackageData.StructPRODUCTGROUP[index].Amount.ToString("#,0"))))
						{
							return;
						}
						break;
					case ITEMTYPE.MATERIAL:
						MaterialItemData materialItemData = DataMgr.Inst.GetMaterialItemData(_shopPackageData.StructPRODUCTGROUP[index].Index);
						if(materialItemData != null && !simpleItemInfo.Init(materialItemData.AtlasName, materialItemData.ResourceName, Text.Str(DataMgr.Inst.GetStringNameData(materialItemData.StringIndex), " " , _shopPackageData.StructPRODUCTGROUP[index].Amount.ToString("#,0"))))
						{
							return;
						}
						break;
				}
				break;
			case PRODUCTTYPE.GACHA:
				// Gacha entries are resolved through the goods item table; a null result also
				// activates the row uninitialised.
				GoodsItemData gachaGoodsData = DataMgr.Inst.GetGoodsItemData(_shopPackageData.StructPRODUCTGROUP[index].Index);
				if(gachaGoodsData != null && !simpleItemInfo.Init(gachaGoodsData.AtlasName, gachaGoodsData.ResourceName, Text.Str(DataMgr.Inst.GetStringNameData(gachaGoodsData.StringIndex), " " , _shopPackageData.StructPRODUCTGROUP[index].Amount.ToString("#,0"))))
				{
					return;
				}
				break;
		}
		item.Target.SetActive(true);	
	}
	#endregion
}
