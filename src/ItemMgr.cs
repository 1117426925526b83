/*
 * Keeps the local player's inventory on the client: equipment, spirit, material and goods records
 * in dictionaries keyed by item idx, plus a list of masks. The Request methods fetch a list from
 * the server through NetModule, clear the matching tables and refill them through the AddItem and
 * AddListItem methods, which pair each server record with static data from DataMgr. AddListItem
 * merges later updates and passes the new items on to UIBadgeMgr and GameMgr. Equip and unequip
 * calls change the in-use preset only after the server confirms. Static helpers rebuild a
 * CharacterProperty's abilities from items, mask and passive skills, and roll random equipment
 * values, while the remaining methods count, filter and look up items for the UI.
 */
using System.Collections.Generic;
using UnityEngine;
using masquerade_netmodule;

public class ItemMgr
{
	//친구가 가지고 있는 아이템 리스트는 PresetInfo에 있으니 상관 없다.
	long _itemVersion;
	/// <summary>
	/// Equipment keyed by ItemInfo.mIdx. Because a key appears only once, adding a known idx either
	/// updates the stored entry or is refused, depending on the AddItem_Equip overload.
	/// </summary>
	Dictionary<long, EquipItem_Client> _itemInfoEquipTable = new Dictionary<long, EquipItem_Client>();
	/// <summary>
	/// Spirit, material and goods tables use the same idx key. The material table also holds
	/// drilling tools, mask pieces, enhance stones and meteor powder, so readers must filter it by
	/// ItemType.
	/// </summary>
	Dictionary<long, SpiritItem_Client> _itemInfoSpiritTable = new Dictionary<long, SpiritItem_Client>();
	Dictionary<long, MaterialItem_Client> _itemInfoMaterialTable	= new Dictionary<long, MaterialItem_Client>();
	Dictionary<long, GoodsItem_Client> _itemInfoGoodsTable = new Dictionary<long, GoodsItem_Client>();

	/// <summary>
	/// Masks are kept in a list, not keyed by idx. Placeholders and owned masks are matched by
	/// integer-dividing their IDs by 1000.
	/// </summary>
	List<MaskItem_Client> _maskInfoTable = new List< MaskItem_Client >();

	//Public -------------------------------------
	public ItemMgr()
	{
	}

	~ItemMgr()
	{
		_itemInfoEquipTable	= null;
		_itemInfoSpiritTable	= null;
		_itemInfoMaterialTable	= null;
		_itemInfoGoodsTable	= null;
		_maskInfoTable	= null;
	}

	public long ItemVersion
	{
		get{ return _itemVersion; }
		set{ _itemVersion = value; }
	}

	/// <summary>
	/// Empties every table in place and zeroes the version, so any references to these containers
	/// that callers already hold stay valid but become empty.
	/// </summary>
	public void Reset()
	{
		_itemVersion = 0;

		_itemInfoEquipTable.Clear();
		_itemInfoSpiritTable.Clear();
		_itemInfoMaterialTable.Clear();
		_itemInfoGoodsTable.Clear();
		_maskInfoTable.Clear();
	}

	/// <summary>
	/// Returns -1 when no response arrives and the server's result code when it reports failure. In
	/// both cases the table is left as it was, because the clear happens only after a successful
	/// response.
	/// </summary>
	public int RequestEquipItemData()
	{
		var resGetEquipList = NetModule.Equip_GetList();
		if(resGetEquipList == null)
		{
			return -1;
		}
		else if(resGetEquipList.mResult != (short)ERROR.SUCCESS)
		{
			return resGetEquipList.mResult;
		}

		_itemInfoEquipTable.Clear();
		AddListItem_Equip(resGetEquipList.mListEquip);

		// Unlike RequestItemData, this request carries no version, so the stored version is zeroed
		// here.
		_itemVersion = 0;

		return ERROR.SUCCESS;
	}

	public int	RequestItemData()
	{
		// The -1 argument is passed to the server call unchanged. Equipment and masks are not
		// touched by this request.
		var responseItemInfo = NetModule.Item_GetList(-1);
		if(responseItemInfo == null)
		{
			return -1;
		}
		else if(responseItemInfo.mResult != (short)ERROR.SUCCESS)
		{
			return responseItemInfo.mResult;
		}

		_itemInfoSpiritTable.Clear();
		_itemInfoMaterialTable.Clear();
		_itemInfoGoodsTable.Clear();

		// A null list or any item whose type has no table makes this method return -1. Items
		// already added stay in the tables, but the version is not updated in that case.
		if(!AddListItem_Etc(responseItemInfo.mItemList))
			return -1;

		_itemVersion = responseItemInfo.mItemVersion;

		return ERROR.SUCCESS;
	}

	/// <summary>
	/// Builds the mask list in two passes, and the order matters. First it adds one placeholder per
	/// ID block for each static mask usable by the active character class. Then AddListItem_Mask
	/// writes the server-owned masks over those placeholders, so an owned mask replaces its block's
	/// placeholder instead of appearing twice.
	/// </summary>
	public int RequestMaskItemData()
	{
		var responseItemInfo = NetModule.Mask_GetList();
		if(responseItemInfo == null) 
		{
			return -1;
		}
		else if(responseItemInfo.mResult != (short)ERROR.SUCCESS)
		{
			return responseItemInfo.mResult;
		}

		_maskInfoTable.Clear();

		// 없는 마스크는 만들어주자
		List<MaskItemData> maskitemlist = Singleton<DataMgr>.Inst.GetMaskItemDataList();
		for(int i = 0; i < maskitemlist.Count; i++)
		{
			if( maskitemlist[i].Limit_CharacterClass != GameMgr.Inst.UserInfo.ActiveCharacterClass )
			{
				continue;
			}
			// Skips a static entry when a placeholder in the same thousand block already exists.
			// For example, 3001/1000 and 3007/1000 both give 3, so only the first of the two is
			// kept.
			if(_maskInfoTable.FindIndex(mask => (mask.ItemID / 1000) == (maskitemlist[i].Index / 1000) ) != -1) 
			{
				continue;
			}
			MaskItem_Client tMaskitemClient = new MaskItem_Client();
			tMaskitemClient.ItemData = maskitemlist[i];
			// MaskID stays 0 until AddListItem_Mask finds a server entry in this placeholder's
			// block.
			tMaskitemClient.MaskID = 0;
			_maskInfoTable.Add(tMaskitemClient);
		}

		AddListItem_Mask(responseItemInfo.mMaskList);

		return ERROR.SUCCESS;
	}

	//------------------------- Equip -------------------------------------
	// Equip item add
	public bool AddItem_Equip(EquipItem_Client equipItem)
	{
		// This overload inserts only when the key is absent. On a duplicate it returns false and
		// leaves the stored item as it was.
		if(_itemInfoEquipTable.ContainsKey(equipItem.ItemIdx) == false)
		{
			_itemInfoEquipTable.Add(equipItem.ItemIdx, equipItem);
			return true;
		}
		return false;
	}

	/// <summary>
	/// The ItemInfo_Equip overload replaces the record of an existing entry so that changed stats
	/// show. For a new idx it builds an entry from DataMgr's static data. It returns false only
	/// when no static data exists for mID, and in that case nothing is stored.
	/// </summary>
	public bool AddItem_Equip(ItemInfo_Equip item)
	{
		// 기존에 아이템이 있으면, 해당 아이템 정보를 업데이트 시켜준다.
		// 아이템 강화등으로 수치 변동이 필요할 수 있으므로, 단순히 false를 리턴하는 것으로 방향을 변경함.
		if(_itemInfoEquipTable.ContainsKey(item.mIdx))
		{
			_itemInfoEquipTable[item.mIdx].ItemInfo = item;
			return true; // 이미 등록되어있다.
		}

		EquipItemData equipItemData = Singleton<DataMgr>.Inst.GetEquipItemData(item.mID);
		if(equipItemData == null)
			return false;

		EquipItem_Client newEquipItem = new EquipItem_Client();
		newEquipItem.ItemData = equipItemData;
		newEquipItem.ItemInfo = item;
		_itemInfoEquipTable.Add(item.mIdx, newEquipItem);
		return true;
	}

	public bool AddListItem_Equip(List<ItemInfo_Equip> list)
	{
		// Each unknown ID logs a warning and the loop continues, so the method returns true
		// whatever was added. The list must not be null, because Count is read directly.
		for(int i=0; i<list.Count; ++i)
		{
			if(!AddItem_Equip(list[i]))
				Debug.LogWarning(Text.Str("##[Error] Not Find ItemType : ", list[i].mID));
		}
		return true;
	}

	//------------------------ Etc ---------------------------------------
	// Spirit, Material ...
	public bool AddItem_Etc(ItemInfo item)
	{
		// The table is chosen from the type derived from mID. A known idx only gets its ItemInfo
		// replaced. A new idx with no static data is skipped but still counts as success. Only a
		// type with no table returns false.
		ITEMTYPE type = GlobalFunction.GetItemType(item.mID);
		switch(type)
		{
		case ITEMTYPE.SPIRIT:
			if(_itemInfoSpiritTable.ContainsKey(item.mIdx))
			{
				// 기존에 있는것은 수치만 변경한다
				_itemInfoSpiritTable[item.mIdx].ItemInfo = item;
			}
			else
			{
				SpiritItemData spiritItemData = Singleton<DataMgr>.Inst.GetSpiritItemData(item.mID);
				if(spiritItemData != null)
				{
					SpiritItem_Client spiritClient = new SpiritItem_Client();
					spiritClient.ItemData = spiritItemData;
					spiritClient.ItemInfo = item;
					_itemInfoSpiritTable.Add(item.mIdx, spiritClient);
				}
			}
			break;

		case ITEMTYPE.GOODS:
			if(_itemInfoGoodsTable.ContainsKey(item.mIdx))
			{
				// 기존에 있는것은 수치만 변경한다
				_itemInfoGoodsTable[item.mIdx].ItemInfo = item;
			}
			else
			{
				GoodsItemData goosItemData = Singleton<DataMgr>.Inst.GetGoodsItemData(item.mID);
				if(goosItemData != null)
				{
					GoodsItem_Client goodsClient = new GoodsItem_Client();
					goodsClient.ItemData = goosItemData;
					goodsClient.ItemInfo = item;
					_itemInfoGoodsTable.Add(item.mIdx, goodsClient);
				}
			}
			break;

		// These five types share the material table. That is why GetItemCount gives the same sum
		// for any of them with the same itemID.
		case ITEMTYPE.MATERIAL:
		case ITEMTYPE.DRILLINGTOOL:
		case ITEMTYPE.MASKPIECE:
		case ITEMTYPE.ENHANCESTONE:
		case ITEMTYPE.METEORPOWDER:
			if(_itemInfoMaterialTable.ContainsKey(item.mIdx))
			{
				// 기존에 있는것은 수치만 변경한다
				_itemInfoMaterialTable[item.mIdx].ItemInfo = item;
			}
			else
			{
				MaterialItemData materialItemData = Singleton<DataMgr>.Inst.GetMaterialItemData(item.mID);
				if(materialItemData != null)
				{
					MaterialItem_Client materialClient = new MaterialItem_Client();
					materialClient.ItemData = materialItemData;
					materialClient.ItemInfo = item;
					_itemInfoMaterialTable.Add(item.mIdx, materialClient);
				}
			}
			break;

		// Any other type, for example equipment, has no table here and makes the caller's result
		// false.
		default:
			return false;
		}
		return true;
	}

	public bool AddListItem_Etc(List<ItemInfo> list)
	{
		// A null list returns false, which RequestItemData turns into -1.
		if(list == null)
			return false;

		// One unmapped entry clears this flag, but the loop still processes the remaining entries.
		bool isAllFind = true;

        for(int i=0; i<list.Count; ++i)
		{
			if(!AddItem_Etc(list[i]))
			{
				Debug.LogWarning(Text.Str("##[Warning] Not Find ItemType : ", list[i].mID));
				isAllFind = false;
			}
		}

		return isAllFind;
	}

	/// <summary>
	/// For each server mask ID it looks for a list entry in the same thousand block. A found entry
	/// gets the ID, that ID's static data and a fresh piece count. Otherwise a new entry is added,
	/// unless static data is missing, in which case the ID is skipped with a warning. Piece counts
	/// come from the material table, so etc items must be loaded before this runs.
	/// </summary>
	bool	AddListItem_Mask(List<int> listMask)
	{
		if(listMask == null)
			return false;
		for(int i = 0; i < listMask.Count; ++i)
		{
			// 일단 바꾸는거니.. maskidx개념이 완전히 죽은 상태라. 없으면 새로 만드는 방식으로 바꿔준다. 서버랑 mask_idx 개념 얘기 필요 인게임패킷도 바꿔줘야해.
			MaskItem_Client tMaskItemClient = _maskInfoTable.Find(mask => (mask.ItemID / 1000) == (listMask[i] / 1000));
			if(tMaskItemClient != null) 
			{
				tMaskItemClient.MaskID = listMask[i];
				tMaskItemClient.ItemData = Singleton<DataMgr>.Inst.GetMaskItemData(listMask[i]);
				// The piece count is the sum of mCnt over the material entries whose
				// ItemData.Index equals the mask's MaterialIndex. For example, stacks of 3 and 4
				// give 7.
				tMaskItemClient.MaskPieceCount = GetItemCount(ITEMTYPE.MASKPIECE, tMaskItemClient.ItemData.MaterialIndex);
			} 
			else 
			{
				MaskItem_Client tMaskitemClient = new MaskItem_Client();
				tMaskitemClient.ItemData = Singleton<DataMgr>.Inst.GetMaskItemData(listMask[i]);
				if(tMaskitemClient.ItemData == null)
				{
					Debug.LogWarning(Text.Str("##[Error] Not Find MaskData : ", listMask[i]));
					continue;
				}
				tMaskitemClient.MaskID = listMask[i];
				tMaskitemClient.MaskPieceCount = GetItemCount(ITEMTYPE.MASKPIECE, tMaskitemClient.ItemData.MaterialIndex);
				_maskInfoTable.Add(tMaskitemClient);
			}
		}
		return true;
	}

	/// <summary>
	/// Merges an incremental update. The order is: version, equipment, etc items, then masks,
	/// because mask piece counts read the freshly added materials. UIBadgeMgr then receives the
	/// same lists, and GameMgr receives every non-null equip idx. equipList and etcList must be
	/// non-null.
	/// </summary>
	public void AddListItem(long itemVersion, List<ItemInfo_Equip> equipList, List<ItemInfo> etcList, List<int> listMask)
	{
        // Removes entries with this mID from the caller's own list before anything else, so they
        // reach neither the tables nor the badge manager.
        etcList.RemoveAll(data => data.mID == 700000000);


		_itemVersion = itemVersion;
		AddListItem_Equip(equipList);
		AddListItem_Etc(etcList);
		AddListItem_Mask(listMask);

		Singleton<UIBadgeMgr>.Inst.AddNewItemIdx(equipList, etcList);
		Singleton<UIBadgeMgr>.Inst.AddNewMaskId(listMask);

		// This also registers idx values that AddItem_Equip could not store for lack of static
		// data.
		for(int i = 0; i < equipList.Count; ++i)
		{
			if(equipList[i] != null)
			{
				GameMgr.Inst.AddAquiredNewEquipItem(equipList[i].mIdx);
			}
		}
	}

	//Equip item Equip/UnEquip
	public void EquipEquipment(long equipItemIdx)
	{
		// An unknown idx returns without a request. The server receives the slot (MinorParts as a
		// byte), the idx and the preset id. A missing response shows the disconnect box and a
		// failed result shows the server error. Only after success is the idx written into the
		// preset slot indexed by MinorParts.
		if(!_itemInfoEquipTable.ContainsKey(equipItemIdx))
			return;

		EquipItem_Client equipClient = _itemInfoEquipTable[equipItemIdx];
		var responseEquip = NetModule.Preset_InstallEquip((byte)equipClient.ItemData.MinorParts, equipClient.ItemIdx, GameMgr.Inst.UserInfo.UsingPresetInfo.mPresetID);
		if(responseEquip == null)
		{
			GameUIMgr.Inst.ShowAlertDisconnectedMsgbox();
			return;
		}
		else if(responseEquip.mResult != ERROR.SUCCESS)
		{
			GameUIMgr.Inst.ShowServerErrorMessageBox(responseEquip.mResult);
			return;
		}

		GameMgr.Inst.UserInfo.UsingPresetInfo.mEquipItem[(int)equipClient.ItemData.MinorParts] = equipClient.ItemIdx;
	}

	public void UnequipEquipment(long equipItemIdx)
	{
		if(!_itemInfoEquipTable.ContainsKey(equipItemIdx))
			return;

		EquipItem_Client equipClient = _itemInfoEquipTable[equipItemIdx];
		// Sends 0 as the idx for this slot. 0 is the value ApplyEquippedItemsToCharProp and the
		// slot loops treat as an empty slot.
		var responseEquip = NetModule.Preset_InstallEquip((byte)equipClient.ItemData.MinorParts, 0, GameMgr.Inst.UserInfo.UsingPresetInfo.mPresetID);
		if(responseEquip == null)
		{
			GameUIMgr.Inst.ShowAlertDisconnectedMsgbox();
			return;
		}
		else if(responseEquip.mResult != ERROR.SUCCESS)
		{
			GameUIMgr.Inst.ShowServerErrorMessageBox(responseEquip.mResult);
			return;
		}

		GameMgr.Inst.UserInfo.UsingPresetInfo.mEquipItem[(int)equipClient.ItemData.MinorParts] = 0;
	}

	public int EquipMask(int maskItemID)
	{
		// key값 체크
		if(_maskInfoTable.FindIndex(mask => mask.ItemData.Index == maskItemID) == -1) 
		{
			return -1;
		}
		GameMgr.Inst.UserInfo.UsingPresetInfo.mMaskID = maskItemID;

		return -1;
	}

	public static void ApplyEquippedItemsToCharProp(CharacterProperty charProp=null, int maskID=-1, List<EquipItem_Client> equipItemList=null, List<int> skillIDList=null)
	{
		// Each null or -1 argument falls back to the local user: the active slot's CharProp, the
		// preset mask, items looked up from the preset slots, and the preset's passive skills.
		if(charProp == null)
			charProp = GameMgr.Inst.UserInfo.ActiveCharacterSlot.CharProp;

		// The ability list is reset first, so repeated calls rebuild it instead of adding to it.
		// If there is no preset in use, the method returns right after this reset and leaves the
		// abilities empty.
		charProp.GetAbilityMgr().ResetAbilityList();
		List<int> setAbilityIDList = new List<int>();
		List<ItemSubAbility> subList = new List<ItemSubAbility>();

		if(GameMgr.Inst.UserInfo.UsingPresetInfo == null)
			return;

		if(equipItemList == null)
		{
			equipItemList = new List<EquipItem_Client>();
			for(int i=0; i<GameMgr.Inst.UserInfo.UsingPresetInfo.mEquipItem.Length; ++i)
			{
				// A slot holding 0 is empty. A nonzero idx missing from the table yields null,
				// which is added here and skipped by the loop below.
				if(GameMgr.Inst.UserInfo.UsingPresetInfo.mEquipItem[i] == 0)
					continue;

                EquipItem_Client equipItem = GameMgr.Inst.UserInfo.GetItemMgr().GetEquipItemByItemIdx(GameMgr.Inst.UserInfo.UsingPresetInfo.mEquipItem[i]);
				equipItemList.Add(equipItem);
			}
		}

		// 장착된 아이템 어빌정보 추가해주기
		for(int i=0; i<equipItemList.Count; ++i)
		{
			if(equipItemList[i] == null)
				continue;
			//setAbilityIDList
			setAbilityIDList.Add(equipItemList[i].ItemID);

			//mainopen
			subList.Add(new ItemSubAbility() {
				subAbilityID = (int)equipItemList[i].MainAbilityType,
				ability_value = equipItemList[i].MainAbilityValue, });

			//fixedops
			for(int j=0; j<equipItemList[i].FixedSubAbilityCount; ++j)
			{
				if(equipItemList[i].GetFixedSubAbilityType(j) == ABILITY.NONE)
					continue;

				subList.Add(new ItemSubAbility() {
					subAbilityID = (int)equipItemList[i].GetFixedSubAbilityType(j),
					ability_value = equipItemList[i].GetFixedSubAbilityValue(j), });
			}

			// randomopen
			for(int j=0; j<equipItemList[i].RandomSubAbilityCount; ++j)
			{
				if(equipItemList[i].GetRandomSubAbilityType(j) == ABILITY.NONE)
					continue;

				subList.Add(new ItemSubAbility() {
					subAbilityID = (int)equipItemList[i].GetRandomSubAbilityType(j),
					ability_value = equipItemList[i].GetRandomSubAbilityValue(j, 0), });
			}
		}

		// 마스크 적용
		charProp.GetAbilityMgr().AddMaskAbility(maskID == -1 ? GameMgr.Inst.UserInfo.UsingPresetInfo.mMaskID : maskID, true);
		// 장착된 아이템의 기본어빌리티
		charProp.GetAbilityMgr().AddEquipItemAbility(subList);
		// 장착된 아이템의 세트어빌리티 적용
		charProp.GetAbilityMgr().AddSetAbility(setAbilityIDList);
		// 장착된 패시브스킬 어빌리티 적용
		if(skillIDList == null)
		{
			charProp.GetAbilityMgr().AddPassiveSkillListAbility(GameMgr.Inst.UserInfo.UsingPresetInfo.mPassiveSkillID);
		}
		else
		{
			var skillIDList2 = new List<int>();
			PassiveSkillData passiveSkillData = null;
			// Only skill IDs that have PassiveSkillData are kept, and the data's Index is what
			// gets passed on.
			for(int i=0; i<skillIDList.Count; ++i)
			{
				passiveSkillData = Singleton<DataMgr>.Inst.GetPassiveSkillData(skillIDList[i]);
				if(passiveSkillData != null)
				{
					skillIDList2.Add(passiveSkillData.Index);
				}
			}
			charProp.GetAbilityMgr().AddPassiveSkillListAbility(skillIDList2.ToArray());
		}
	}
	//---------------------------------------------------------------------
	public static CharacterProperty GetOtherUserCharProp(long userIdx)
	{
		// Returns null after showing the disconnect box or the server error box. Otherwise it
		// builds the property from the other user's preset.
		var responseOtherUserInfo = NetModule.General_GetOtherUserInfo(userIdx);
		if(responseOtherUserInfo == null)
		{
			GameUIMgr.Inst.ShowAlertDisconnectedMsgbox();
			return null;
		}
		else if(responseOtherUserInfo.mResult != ERROR.SUCCESS)
		{
			GameUIMgr.Inst.ShowServerErrorMessageBox(responseOtherUserInfo.mResult);
			return null;
		}

		OtherUserPresetInfo otherUserPreset = responseOtherUserInfo.mOtherUserInfo;
		return GetOtherUserCharProp(otherUserPreset);
	}

	//---------------------------------------------------------------------
	public static CharacterProperty GetOtherUserCharProp(OtherUserPresetInfo otherUserPreset)
	{
		// A fresh CharacterProperty is built from the other user's character data and level, so
		// the local user's active slot is untouched. ApplyEquippedItemsToCharProp still returns
		// early when the local user has no preset in use.
		CharacterProperty tCharPorperty = new CharacterProperty(Singleton<DataMgr>.Inst.GetPCData(otherUserPreset.mCharID), otherUserPreset.mLevel);
		if(tCharPorperty == null) // TitleMgr SelectData() 에서 에러잡기. CharProp이 null일떄 그거 전에 null 체크 하자. 매우 위험한 코드임.
			return null;
			
		var equiplist = new List<EquipItem_Client>();
		for(int i=0; i<otherUserPreset.mListEquip.Count; ++i)
		{
			// These entries are built only for the ability calculation and are never put into this
			// manager's tables.
			var tEquipItem = new EquipItem_Client();
			tEquipItem.ItemData = Singleton<DataMgr>.Inst.GetEquipItemData(otherUserPreset.mListEquip[i].mID);
			tEquipItem.ItemInfo = otherUserPreset.mListEquip[i];
			equiplist.Add(tEquipItem);
		}

		// 장착된 아이템 어빌리티 적용.
		ApplyEquippedItemsToCharProp(tCharPorperty, otherUserPreset.mMaskID, equiplist, otherUserPreset.mListSkill);

		return tCharPorperty;
	}

	// 아이템 클라용도로. randomstat 향상..
	public static void MakeEquipItemInRandomValue(ref EquipItem_Client equipclient)
	{
		// Rerolls the given item's ItemInfo in place. Each random option slot, up to
		// NoOfRandomOption, gets option data picked for the item's character class and a value of
		// roll + EnhanceLV_Max / formula * growth. For example, a roll of 15, max level 15,
		// formula 5 and growth 2 gives 15 + 3 * 2 = 21.
		RandomOptionData rndata = null;
		// 초기 세팅 랜덤 옵션값 정하기.
		for(int i=0; i<equipclient.ItemData.NoOfRandomOption; ++i)
		{
			rndata = Singleton<DataMgr>.Inst.GetRandomOptionDatatoRandom(equipclient.ItemData.CharacterClass);
			equipclient.ItemInfo.mRandomAbilityID[i] = rndata.Index;
			// The float cast makes the division fractional, and it is evaluated before the
			// multiplication by Ability_Growth.
			equipclient.ItemInfo.mRandomAbilityValue[i] = Singleton<RandomNumber>.Inst.NextFloat(rndata.Ability_MinValue, rndata.Ability_MaxValue) 
				+ equipclient.ItemData.EnhanceLV_Max / (float)Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.RANDOMOPTION_ENHANCELV) * rndata.Ability_Growth;
			rndata = null;
		}
		// 초기 세팅 서브 옵션 값 정하기.
		for(int i=0; i<equipclient.ItemData.StructSUBABILITY.Length; ++i)
		{
			// Sub-ability rolls stop at the first NONE type, so no slot after it is filled.
			if(equipclient.ItemData.StructSUBABILITY[i].SubAbility_Type == ABILITY.NONE)
				break;
			equipclient.ItemInfo.mSubAbilityValue[i] = Singleton<RandomNumber>.Inst.NextFloat(equipclient.ItemData.StructSUBABILITY[i].SubAbility_Value_Min, equipclient.ItemData.StructSUBABILITY[i].SubAbility_Value_Max);
		}

		ReforgeData reforgeData = Singleton<DataMgr>.Inst.GetReforgeData( equipclient.ItemInfo.mReforgeID );

		// The main value is a roll plus Enhance_Growth times EnhanceLV_Max plus the reforge
		// growth, or 0 when no ReforgeData is found. For example, a roll of 100, growth 3 and max
		// level 15 with no reforge gives 145.
		equipclient.ItemInfo.mMainAbilityValue = Singleton<RandomNumber>.Inst.NextFloat(equipclient.ItemData.MainAbility_Value_Min, equipclient.ItemData.MainAbility_Value_Max)
			+ equipclient.ItemData.Enhance_Growth * equipclient.ItemData.EnhanceLV_Max + ( reforgeData != null ? reforgeData.Reforge_Growth : 0 );
	}

	public static ItemInfo_Equip MakeEquipItemInRandomValue(int equipID)
	{
		// Builds a new ItemInfo_Equip from a static equip ID, returning null when the ID is
		// unknown. The rolls follow the ref overload, except that option data is picked with no
		// class argument.
		EquipItemData equipitemdata = Singleton<DataMgr>.Inst.GetEquipItemData(equipID);
		if(equipitemdata == null)
			return null;

		ItemInfo_Equip equipinfo = new ItemInfo_Equip();

		RandomOptionData rndata = null;
		// 초기 세팅 랜덤 옵션값 정하기.
		for(int i=0; i<equipitemdata.NoOfRandomOption; ++i)
		{
			rndata = Singleton<DataMgr>.Inst.GetRandomOptionDatatoRandom();
			equipinfo.mRandomAbilityID[i] = rndata.Index;
			equipinfo.mRandomAbilityValue[i] = Singleton<RandomNumber>.Inst.NextFloat(rndata.Ability_MinValue, rndata.Ability_MaxValue)
				+ equipitemdata.EnhanceLV_Max / (float)Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.RANDOMOPTION_ENHANCELV) * rndata.Ability_Growth;
			rndata = null;
		}
		// 초기 세팅 서브 옵션 값 정하기.
		for(int i=0; i<equipitemdata.StructSUBABILITY.Length; ++i)
		{
			if(equipitemdata.StructSUBABILITY[i].SubAbility_Type == ABILITY.NONE)
				break;
			equipinfo.mSubAbilityValue[i] = Singleton<RandomNumber>.Inst.NextFloat(equipitemdata.StructSUBABILITY[i].SubAbility_Value_Min, equipitemdata.StructSUBABILITY[i].SubAbility_Value_Max);
		}

		ReforgeData reforgeData = Singleton<DataMgr>.Inst.GetReforgeData( equipinfo.mReforgeID );

		equipinfo.mMainAbilityValue = Singleton<RandomNumber>.Inst.NextFloat(equipitemdata.MainAbility_Value_Min, equipitemdata.MainAbility_Value_Max)
			+ equipitemdata.Enhance_Growth * equipitemdata.EnhanceLV_Max + ( reforgeData != null ? reforgeData.Reforge_Growth : 0 );

		return equipinfo;
	}

	// 재료 아이템 소모
	public void ConsumeMaterial(long materialIdx, short materialCount = 0, bool isRest = true)
	{
		// Looks up the idx in the equipment, spirit, material and goods tables in that order and
		// acts on the first match. An unknown idx changes nothing. With isRest, materialCount is
		// the remaining count: 0 or less removes the entry and its new badge, and any other value
		// overwrites the count.
		if(_itemInfoEquipTable.ContainsKey(materialIdx))
		{
			if(isRest)
			{
				if(materialCount <= 0)
				{
					_itemInfoEquipTable.Remove(materialIdx);
					Singleton<UIBadgeMgr>.Inst.RemoveNewItem(materialIdx);
				}
				else
				{
					_itemInfoEquipTable[materialIdx].ItemCnt = materialCount;
				}
			}
			else
			{
				// When subtracting equipment, the entry is removed only if its count equals
				// materialCount exactly. Otherwise the count is reduced.
				if(_itemInfoEquipTable[materialIdx].ItemCnt == materialCount)
				{
					_itemInfoEquipTable.Remove(materialIdx);
					Singleton<UIBadgeMgr>.Inst.RemoveNewItem(materialIdx);
				}
				else
				{
					_itemInfoEquipTable[materialIdx].ItemCnt -= materialCount;
				}
			}
		}
		else if(_itemInfoSpiritTable.ContainsKey(materialIdx))
		{
			if(isRest)
			{
				if(materialCount <= 0)
				{
					_itemInfoSpiritTable.Remove(materialIdx);
					Singleton<UIBadgeMgr>.Inst.RemoveNewItem(materialIdx);
				}
				else
				{
					_itemInfoSpiritTable[materialIdx].ItemCnt = materialCount;
				}
			}
			else
			{
				// The other tables subtract first and remove at 0 or below. For example, 5 - 3
				// leaves 2, while 5 - 5 removes the entry and its badge.
				_itemInfoSpiritTable[materialIdx].ItemCnt -= materialCount;
				if(_itemInfoSpiritTable[materialIdx].ItemCnt <= 0)
				{
					_itemInfoSpiritTable.Remove(materialIdx);
					Singleton<UIBadgeMgr>.Inst.RemoveNewItem(materialIdx);
				}
			}
		}
		else if(_itemInfoMaterialTable.ContainsKey(materialIdx))
		{
			if(isRest)
			{
				if(materialCount <= 0)
				{
					_itemInfoMaterialTable.Remove(materialIdx);
					Singleton<UIBadgeMgr>.Inst.RemoveNewItem(materialIdx);
				}
				else
				{
					_itemInfoMaterialTable[materialIdx].ItemCnt = materialCount;
				}
			}
			else
			{
				_itemInfoMaterialTable[materialIdx].ItemCnt -= materialCount;
				if(_itemInfoMaterialTable[materialIdx].ItemCnt <= 0)
				{
					_itemInfoMaterialTable.Remove(materialIdx);
					Singleton<UIBadgeMgr>.Inst.RemoveNewItem(materialIdx);
				}
			}
		}
		else if(_itemInfoGoodsTable.ContainsKey(materialIdx))
		{
			if(isRest)
			{
				if(materialCount <= 0)
				{
					_itemInfoGoodsTable.Remove(materialIdx);
					Singleton<UIBadgeMgr>.Inst.RemoveNewItem(materialIdx);
				}
				else
				{
					_itemInfoGoodsTable[materialIdx].ItemCnt = materialCount;
				}
			}
			else
			{
				_itemInfoGoodsTable[materialIdx].ItemCnt -= materialCount;
				if(_itemInfoGoodsTable[materialIdx].ItemCnt <= 0)
				{
					_itemInfoGoodsTable.Remove(materialIdx);
					Singleton<UIBadgeMgr>.Inst.RemoveNewItem(materialIdx);
				}
			}
		}
	}

	// 아이템 카운트 가져오기...
	public short GetItemCount(long index)
	{
		// Returns the stack count of one idx, searching the tables in the same order as
		// ConsumeMaterial, or 0 when the idx is absent.
		if(_itemInfoEquipTable.ContainsKey(index))
		{
			return _itemInfoEquipTable[index].ItemCnt;
		}
		else if(_itemInfoSpiritTable.ContainsKey(index))
		{
			return _itemInfoSpiritTable[index].ItemCnt;
		}
		else if(_itemInfoMaterialTable.ContainsKey(index))
		{
			return _itemInfoMaterialTable[index].ItemCnt;
		}
		else if(_itemInfoGoodsTable.ContainsKey(index))
		{
			return _itemInfoGoodsTable[index].ItemCnt;
		}

		return 0;
	}

	// 아이템 개수 가져오기...
	public int GetItemCount(ITEMTYPE itemType, int itemID)
	{
		// Equipment counts one per entry. The other tables sum mCnt over the entries with a
		// matching ItemData.Index. Any type not listed returns 0.
		int count = 0;
		switch(itemType)
		{
		case ITEMTYPE.EQUIPMENT:
			foreach(KeyValuePair<long, EquipItem_Client> element in _itemInfoEquipTable)
			{
				var item = element.Value;
				if(item.ItemData.Index == itemID)
					count += 1;
			}
			return count;
		case ITEMTYPE.SPIRIT:
			foreach(KeyValuePair<long, SpiritItem_Client> element in _itemInfoSpiritTable)
			{
				var item = element.Value;
				if(item.ItemData.Index == itemID)
					count += item.ItemInfo.mCnt;
			}
			return count;
		case ITEMTYPE.MATERIAL:
		case ITEMTYPE.DRILLINGTOOL:
		case ITEMTYPE.MASKPIECE:
		case ITEMTYPE.ENHANCESTONE:
		case ITEMTYPE.METEORPOWDER:
			foreach(KeyValuePair<long, MaterialItem_Client> element in _itemInfoMaterialTable)
			{
				var item = element.Value;
				if(item.ItemData.Index == itemID)
					count += item.ItemInfo.mCnt;
			}
			return count;
		case ITEMTYPE.GOODS:
			foreach(KeyValuePair<long, GoodsItem_Client> element in _itemInfoGoodsTable)
			{
				var item = element.Value;
				if(item.ItemData.Index == itemID)
					count += item.ItemInfo.mCnt;
			}
			return count;
		}

		return 0;
	}

	// 아이템 개수 가져오기, 아이템idx 포함해서..
	public int GetMaterialItemCountBy(ITEMTYPE itemType, int itemID, ref long itemIdx)
	{
		// Compares against ItemID and returns the count of the first matching stack, in dictionary
		// enumeration order. It writes that stack's idx and leaves itemIdx unchanged when nothing
		// matches.
		foreach(KeyValuePair<long, MaterialItem_Client> element in _itemInfoMaterialTable)
		{
			var item = element.Value;
			if(item.ItemID == itemID)
			{
				itemIdx = item.ItemIdx;
				return item.ItemCnt;
			}
		}
		
		return 0;
	}

	public int GetSpiritItemCountBy(int spiritIndex, ref long spiritItemIdx)
	{
		// Matches on ItemData.Index and returns the first matching stack's mCnt, writing its idx.
		// Returns 0 with spiritItemIdx untouched when nothing matches.
		foreach(KeyValuePair<long, SpiritItem_Client> element in _itemInfoSpiritTable)
		{
			var item = element.Value;
			if(item.ItemData.Index == spiritIndex)
			{
				spiritItemIdx = item.ItemIdx;
				return item.ItemInfo.mCnt;
			}
		}
		
		return 0;
	}

	// 내 인벤 기준으로 REALTAKE 셋팅 : 지정한 아이템의 수량과 차감되는 아이템의 수량 리스트
	public List<ItemInfo> GetItemInfoListByDeductMyInven(List<ItemInfo> takeItemList)
	{
		List<ItemInfo> realTakeList = new List<ItemInfo>();
		for(int i=0; i<takeItemList.Count; ++i)
		{
			// The shortfall is the requested count minus what this idx holds. For example, a
			// request of 10 with 4 owned gives 6, while 12 owned gives a negative value and the
			// entry is dropped.
			short count = (short)(takeItemList[i].mCnt - GetItemCount(takeItemList[i].mIdx));
			if(count <= 0)
				continue;
			
			ItemInfo item = new ItemInfo();
			item.mIdx = takeItemList[i].mIdx;
			item.mID = takeItemList[i].mID;
			item.mCnt = count;
			realTakeList.Add(item);
		}
		return realTakeList;
	}
	
	public bool FindBetterEquipItem(MINORPARTS parts, int equipItemID, float value)
	{
		// Returns true at the first unequipped item in the same minor part whose main ability
		// value is greater than value.
		foreach(KeyValuePair<long, EquipItem_Client> element in _itemInfoEquipTable)
		{
			if(element.Value.IsEquipped)
				continue;
			if(element.Value.ItemData.MinorParts != parts)
				continue;
			if(value < element.Value.MainAbilityValue)
				return true;
		}
		return false;
	}

	public EquipItem_Client GetBatterEquipItem(MINORPARTS parts)
	{
		// Equipped items are included here. Because the best value starts at 0, items with a value
		// of 0 or less are never chosen, ties keep the first item enumerated, and null is returned
		// when nothing qualifies.
		EquipItem_Client equipitem = null;
		float value = 0;
		foreach(KeyValuePair<long, EquipItem_Client> element in _itemInfoEquipTable)
		{
			if(element.Value.ItemData.MinorParts != parts)
				continue;
			if(element.Value.MainAbilityValue > value)
			{
				value = element.Value.MainAbilityValue;
				equipitem = element.Value;
			}
		}
		return equipitem;
	}

	// 보유하고 있는 장비, 아이템 중 아이템 idx로 아이템을 가져온다.
	public BaseItem_Client GetBaseItemClientByItemIdx(long itemIdx)
	{
		if(_itemInfoEquipTable.ContainsKey(itemIdx))
		{
			return _itemInfoEquipTable[itemIdx];
		}
		else if(_itemInfoSpiritTable.ContainsKey(itemIdx))
		{
			return _itemInfoSpiritTable[itemIdx];
		}
		else if(_itemInfoMaterialTable.ContainsKey(itemIdx))
		{ 
			return _itemInfoMaterialTable[itemIdx];
		}
		else if(_itemInfoGoodsTable.ContainsKey(itemIdx))
		{ 
			return _itemInfoGoodsTable[itemIdx];
		}

		return null;
	}

	public BaseItem_Client GetBaseItemClientByItemID(int itemID)
	{
		// Returns the first item whose ItemID matches, searching equipment, spirits, materials and
		// then goods. Within each table the dictionary enumeration order decides.
		foreach(KeyValuePair<long, EquipItem_Client> element in _itemInfoEquipTable)
		{
			var item = element.Value;
			if(item == null)
				continue;
				
			if(item.ItemID == itemID)
				return item;
		}
		foreach(KeyValuePair<long, SpiritItem_Client> element in _itemInfoSpiritTable)
		{
			var item = element.Value;
			if(item == null)
				continue;
				
			if(item.ItemID == itemID)
				return item;
		}
		foreach(KeyValuePair<long, MaterialItem_Client> element in _itemInfoMaterialTable)
		{
			var item = element.Value;
			if(item == null)
				continue;
				
			if(item.ItemID == itemID)
				return item;
		}
		foreach(KeyValuePair<long, GoodsItem_Client> element in _itemInfoGoodsTable)
		{
			var item = element.Value;
			if(item == null)
				continue;
				
			if(item.ItemID == itemID)
				return item;
		}
		
		return null;
	}
	
	public EquipItem_Client GetEquipItemByItemIdx(long itemIdx)
	{
		if(_itemInfoEquipTable.ContainsKey(itemIdx))
			return _itemInfoEquipTable[itemIdx];
		return null;
	}
	
	public MaskItem_Client GetMaskItemByID(int itemID)
	{
		// Matches ItemData.Index exactly, unlike the thousand-block matching used when the list is
		// built.
		int index = _maskInfoTable.FindIndex(maskData => maskData.ItemData.Index == itemID );
		if(index != -1)
		{
			return _maskInfoTable[index];
		}
		return null;
	}


	/////////////////////////////////////////////////////////
	// getLOCALlist

	// 마이룸에서 보이는 현재 장착하고 있는 장비아이템
	public EquipItem_Client GetEquippedItemClientBy(MINORPARTS parts)
	{
		if(GameMgr.Inst.UserInfo.UsingPresetInfo == null) 
			return null;

		// An empty slot (0) or an idx missing from the table yields null.
		return GetEquipItemByItemIdx(GameMgr.Inst.UserInfo.UsingPresetInfo.mEquipItem[(int)parts]);
	}

	public int GetSetItemPieceCount(int setIndex)
	{
		int setcount = 0;
		EquipItem_Client equipClient = null;
		// Reads UsingPresetInfo without a null check, so callers need a preset in use. Counts the
		// worn pieces whose SetIndex matches.
		for(int i=0; i<GameMgr.Inst.UserInfo.UsingPresetInfo.mEquipItem.Length; ++i)
		{
			equipClient = GetEquipItemByItemIdx(GameMgr.Inst.UserInfo.UsingPresetInfo.mEquipItem[i]);
			if(equipClient == null)
				continue;

			if(equipClient.ItemData.SetIndex == setIndex)
				setcount++;
		}

		return setcount;
	}

	// ui내에서 필터옵션에 접합한 아이템 리스트
	public List<EquipItem_Client> GetEquipItemList(MAJORPARTS majorParts, bool exceptLock = true, long exceptItemIdx=0, int minEnhance=1, int maxEnhance=99, int minStarGrade=1, int maxStarGrade=7)
	{
		List<EquipItem_Client> equipList = new List<EquipItem_Client>();
		foreach(KeyValuePair<long, EquipItem_Client> element in _itemInfoEquipTable)
		{
			// A minEnhance of 99 switches to a mode that keeps only items at EnhanceMaxLevel and
			// ignores maxEnhance. Every other value uses the inclusive range.
			if(minEnhance == 99)
			{
				if((element.Value.ItemData.MajorParts != majorParts
					|| element.Value.IsEquipped
					|| element.Value.ItemIdx == exceptItemIdx // 동일 아이템인 경우 스킵하도록 변경.(대상으로 선택한 아이템)
					|| element.Value.EnhanceLevel != element.Value.EnhanceMaxLevel
					|| element.Value.StarLevel < minStarGrade
					|| element.Value.StarLevel > maxStarGrade
					))
					continue;
			}
			else
			{
				if((element.Value.ItemData.MajorParts != majorParts
					|| element.Value.IsEquipped
					|| element.Value.ItemIdx == exceptItemIdx // 동일 아이템인 경우 스킵하도록 변경.(대상으로 선택한 아이템)
					|| element.Value.EnhanceLevel < minEnhance
					|| element.Value.EnhanceLevel > maxEnhance
					|| element.Value.StarLevel < minStarGrade
					|| element.Value.StarLevel > maxStarGrade
					))
					continue;
			}
			// The lock filter applies in both modes and drops locked items only when exceptLock is
			// true.
			if(exceptLock && element.Value.IsLock)
				continue;
			equipList.Add(element.Value);
		}
		return equipList;
	}

	public List<EquipItem_Client> GetEquipItemList(MINORPARTS minorParts, bool exceptLock = true, long exceptItemIdx=0, int minEnhance=1, int maxEnhance=30, int minStarGrade=1, int maxStarGrade=7)
	{
		List<EquipItem_Client> equipList = new List<EquipItem_Client>();
		foreach(KeyValuePair<long, EquipItem_Client> element in _itemInfoEquipTable)
		{
			// This minor-part overload has a maxEnhance default of 30 and no special 99 mode.
			if(element.Value.ItemData.MinorParts != minorParts
			   || element.Value.IsEquipped
			   || element.Value.ItemIdx == exceptItemIdx // 동일 아이템인 경우 스킵하도록 변경.(대상으로 선택한 아이템)
				|| element.Value.EnhanceLevel < minEnhance
				|| element.Value.EnhanceLevel > maxEnhance
				|| element.Value.StarLevel < minStarGrade
				|| element.Value.StarLevel > maxStarGrade
				)
				continue;
			if(exceptLock && element.Value.IsLock)
				continue;
			equipList.Add(element.Value);
		}
		return equipList;
	}
	
	public List<EquipItem_Client> GetEquipItemListForSell(MAJORPARTS majorParts, int starGrade, long exceptItemIdx)
	{
		List<EquipItem_Client> equipList = new List<EquipItem_Client>();
		foreach(KeyValuePair<long, EquipItem_Client> element in _itemInfoEquipTable)
		{
			// Keeps sellable, unlocked, unequipped items with a star level at or below starGrade,
			// excluding the selected idx.
			if(element.Value.ItemData.IsSell == false
				|| element.Value.IsLock
				|| element.Value.IsEquipped
				|| element.Value.ItemIdx == exceptItemIdx // 동일 아이템인 경우 스킵하도록 변경.(대상으로 선택한 아이템)
				|| element.Value.StarLevel > starGrade
				)
				continue;
			equipList.Add(element.Value);
		}
		return equipList;
	}

	//소비형 아이템 클라이언트 리스트 작성해서 리턴
	public List<BaseItem_Client> GetConsumableItemList()
	{
		List<BaseItem_Client> itemList = new List<BaseItem_Client>();

		foreach(KeyValuePair<long, MaterialItem_Client> element in _itemInfoMaterialTable)
		{
            // Mask pieces and empty stacks are left out. Spirits are not consumables here.
            if (element.Value.ItemCnt <= 0 || element.Value.ItemType == ITEMTYPE.MASKPIECE)
				continue;
			itemList.Add(element.Value);
		}
		foreach(KeyValuePair<long, GoodsItem_Client> element in _itemInfoGoodsTable)
		{
			if(element.Value.ItemCnt <= 0)
				continue;
			itemList.Add(element.Value);
		}

		return itemList;
	}

	public List<BaseItem_Client> GetConsumableItemList(ITEMTYPE type)
	{
		List<BaseItem_Client> itemList = new List<BaseItem_Client>();

		// Only the listed types produce results. Mask pieces and any other type give an empty
		// list.
		switch(type)
		{
		case ITEMTYPE.DRILLINGTOOL:
		case ITEMTYPE.ENHANCESTONE:
		case ITEMTYPE.METEORPOWDER:
		case ITEMTYPE.MATERIAL:
			foreach(KeyValuePair<long, MaterialItem_Client> element in _itemInfoMaterialTable)
			{
				if(element.Value.ItemType != type || element.Value.ItemCnt <= 0)
					continue;
				itemList.Add(element.Value);
			}
			break;
		case ITEMTYPE.GOODS:
			foreach(KeyValuePair<long, GoodsItem_Client> element in _itemInfoGoodsTable)
			{
				if(element.Value.ItemCnt <= 0)
					continue;
				itemList.Add(element.Value);
			}
			break;
		}
		return itemList;
	}

	public List<SpiritItem_Client> GetSpiritItemList()
	{
		// Copies the values into a new list, so changing the list leaves the table intact. The
		// item objects themselves are shared.
		List<SpiritItem_Client> itemList = new List<SpiritItem_Client>(_itemInfoSpiritTable.Values);
		return itemList;
	}

	public List<MaterialItem_Client> GetMaterialItemList(ITEMTYPE materialType, int minStarGrade=0, int maxStarGrade=7)
	{
		List<MaterialItem_Client> itemList = new List<MaterialItem_Client>();
		foreach(KeyValuePair<long, MaterialItem_Client> element in _itemInfoMaterialTable)
		{
			// Filters on ItemData.ItemType with an inclusive star range of 0 to 7 by default.
			if(element.Value.ItemData.ItemType != materialType
				|| element.Value.StarLevel < minStarGrade
				|| element.Value.StarLevel > maxStarGrade
				)
				continue;
			itemList.Add(element.Value);
		}
		return itemList;
	}


	public List<GoodsItem_Client> GetGoodsItemList()
	{
		List<GoodsItem_Client> itemList = new List<GoodsItem_Client>(_itemInfoGoodsTable.Values);
		return itemList;
	}

	// 인벤토리 아이템 숫자 갯수 리턴
	public int GetInventoryItemCount()
	{
		// Counts unequipped weapons, armor and accessories, locked ones included, plus material
		// and goods stacks that still hold items.
		int itemcount = GetEquipItemList(MAJORPARTS.WEAPON, exceptLock:false).Count;
		itemcount += GetEquipItemList(MAJORPARTS.ARMOR, exceptLock:false).Count;
		itemcount += GetEquipItemList(MAJORPARTS.ACCESSORY, exceptLock:false).Count;

		itemcount += GetConsumableItemList().Count;
		return itemcount;
	}

	public List<MaskItem_Client> GetMaskItemList()
	{
		// Returns the live list, so a caller's changes to it alter this manager's masks.
		return _maskInfoTable;
	}

	/// <summary>
	/// 인벤에 있는 아이템의 종류별 갯수 리턴합니다.
	/// </summary>
	/// <returns>The count inventory.</returns>
	public int GetCountInventory()
	{
		// 슬롯 강화와 관계없이 전부를 리턴해줌.
		int count = 0;
		// The positional false is exceptLock. Unlike GetInventoryItemCount, this count includes
		// empty material and goods stacks and leaves out mask pieces, spirits and equipped items.
		count += GetEquipItemList(MAJORPARTS.WEAPON, false).Count;
		count += GetEquipItemList(MAJORPARTS.ARMOR, false).Count;
		count += GetEquipItemList(MAJORPARTS.ACCESSORY, false).Count;
		count += GetMaterialItemList(materialType:ITEMTYPE.MATERIAL).Count;
		count += GetMaterialItemList(materialType:ITEMTYPE.DRILLINGTOOL).Count;
		count += GetMaterialItemList(materialType:ITEMTYPE.METEORPOWDER).Count;
		count += GetMaterialItemList(materialType:ITEMTYPE.ENHANCESTONE).Count;
		count += GetGoodsItemList().Count;
		return count;
	}

	public bool IsInventoryFull()
	{
		// 슬롯 강화와 관계없이 전부를 리턴해줌.
		return GetCountInventory() >= Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.DISPLAYINVENTORY_MAX);
	}

	// 인벤토리가 매지면 true이고, ui호출함.
	public bool CheckInventoryFull()
	{
		if(IsInventoryFull())
		{
			// Shows a yes/no box with deleInventoryFull as its callback and returns true whenever
			// the inventory is full, whatever the answer.
			GameUIMgr.Inst.ShowMessageBox(Singleton<DataMgr>.Inst.GetStringNameData(111212), MODAL_TYPE.YESNO, deleInventoryFull);
			return true;
		}
		return false;
	}

	public bool CheckInventoryFullByAddCount(int addCount)
	{
		// Counts through GameMgr's user ItemMgr and adds the pending amount. For example, 195 + 5
		// against 200 counts as full.
		if(GameMgr.Inst.UserInfo.GetItemMgr().GetCountInventory() + addCount >= Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.DISPLAYINVENTORY_MAX))
		{
			GameUIMgr.Inst.ShowMessageBox(Singleton<DataMgr>.Inst.GetStringNameData(111212), MODAL_TYPE.YESNO, deleInventoryFull);
			return true;
		}

		return false;
	}

	void deleInventoryFull(MSGBOX_RESULT result)
	{
		if(result == MSGBOX_RESULT.YES)
		{
			// Only a YES answer opens the inventory popup.
			LobbyMgr.Inst.OpenUIPopup("UIPopupInventory");
		}
	}
	
	
	public bool IsAddInvenList(int itemID)
	{
		// An unknown ID logs a warning and returns false. Otherwise the static item type decides.
		ItemBaseData itemdata = Singleton<DataMgr>.Inst.GetItemData(itemID);
		if(itemdata == null)
		{
			Debug.LogWarning(Text.Str("##[Warning] Not Find ItemID : ", itemID));
			return false;
		}
			
		// Returns true only for equipment, drilling tools, mask pieces, meteor powder and enhance
		// stones. MATERIAL is not listed, so it falls to the default and returns false.
		switch(itemdata.ItemType)
		{
		case ITEMTYPE.NONE: return false;
		case ITEMTYPE.EQUIPMENT: return true;
		case ITEMTYPE.MASK: return false;
		case ITEMTYPE.SKIN: return false;
		case ITEMTYPE.SPIRIT: return false;
		case ITEMTYPE.GOODS: return false;
		case ITEMTYPE.CHEST: return false;
		case ITEMTYPE.GOLD: return false;
		case ITEMTYPE.RUBY: return false;
		case ITEMTYPE.ACTIONPOINT: return false;
		case ITEMTYPE.DRILLINGTOOL: return true;
		case ITEMTYPE.MASKPIECE: return true;
		case ITEMTYPE.METEORPOWDER: return true;
		case ITEMTYPE.ENHANCESTONE: return true;
		default: return false;
		}
	}

	public void ChangeItemName()
	{
		// Copies StringIndex from freshly looked-up static data into each held item's ItemData.
		// Equipment and spirits are looked up by ItemInfo.mID through GetItemData, while the other
		// tables use ItemID with the type-specific getters. Items whose lookup returns null keep
		// their old index.
		foreach(KeyValuePair<long, EquipItem_Client> element in _itemInfoEquipTable)
		{
			var item = element.Value;

			ItemBaseData gearItemTable = Singleton<DataMgr>.Inst.GetItemData(item.ItemInfo.mID);

			if(gearItemTable != null)
			{
				item.ItemData.StringIndex = gearItemTable.StringIndex;
			}
		}

		foreach(KeyValuePair<long, SpiritItem_Client> element in _itemInfoSpiritTable)
		{
			var item = element.Value;
			
			ItemBaseData itemInfo = Singleton<DataMgr>.Inst.GetItemData(item.ItemInfo.mID);
			
			if(itemInfo != null)
			{
				item.ItemData.StringIndex = itemInfo.StringIndex;
			}
		}

		foreach(KeyValuePair<long, MaterialItem_Client> element in _itemInfoMaterialTable)
		{
			var item = element.Value;
			
			MaterialItemData itemInfo = Singleton<DataMgr>.Inst.GetMaterialItemData(item.ItemID);
			
			if(itemInfo != null)
			{
				item.ItemData.StringIndex = itemInfo.StringIndex;
			}
		}

		foreach(KeyValuePair<long, GoodsItem_Client> element in _itemInfoGoodsTable)
		{
			var item = element.Value;
			
			GoodsItemData itemInfo = Singleton<DataMgr>.Inst.GetGoodsItemData(item.ItemID);
			
			if(itemInfo != null)
			{
				item.ItemData.StringIndex = itemInfo.StringIndex;
			}
		}

		// Null mask entries are skipped, unlike the dictionary loops above, which do not check for
		// null.
		for(int i = 0; i < _maskInfoTable.Count; ++i)
		{
			if(_maskInfoTable[i] == null)
				continue;

			var item = _maskInfoTable[i];

			MaskItemData itemInfo = Singleton<DataMgr>.Inst.GetMaskItemData(item.ItemID);

			if(itemInfo != null) {
				item.ItemData.StringIndex = itemInfo.StringIndex;
			}
		}
	}
}
