/*
 * Keeps the sets that drive UI badges and stores them in PlayerPrefs as comma-separated text. Some
 * sets hold ids marked new: items, masks, skills, opened contents and corps battle ranks. Others
 * hold what was already seen: corps battle states and the two friend lists. Each category has a
 * key getter that caches a PlayerPrefs key built from the player name, and for most categories
 * also the active class, plus a load method that resets that key and list before parsing, and a
 * save method that writes the list back. Load resets every cached key, so after the active
 * character changes it must run before Save; otherwise Save reuses the previous keys. The item and
 * mask count methods also prune ids whose item no longer exists.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;



/// <summary>
/// UI뱃지 매니저
/// 
/// 철저히 PlayerPrefs에 저장하는 방식인데 바뀔수 있음.
/// </summary>
public class UIBadgeMgr : Singleton<UIBadgeMgr>
{
	const string NEW_ITEM_IDX_KEY = "new_item_idx_";
	const string NEW_MASK_ID_KEY = "new_mask_id_";
	const string NEW_SKILL_ID_KEY = "new_skill_id_";
	const string NEW_OPENCONTENT_ID_KEY = "new_OpenContent_id_";
	const string OLD_CORPSBATTLE_ID_KEY = "old_CorpsBattle_id_";
	const string OLD_CORPSBATTLE_LEVEL_KEY = "old_CorpsBattle_Rank_";

	/// <summary>
	/// Cached PlayerPrefs keys; an uncached key stays empty until isPossibleSave passes, and the
	/// matching load method resets it.
	/// </summary>
	string _keyNameItemID = string.Empty;
	string _keyNameMaskID = string.Empty;
	string _keyNameSkillID = string.Empty;
	string _newOpenContentIDKey = string.Empty;
	string _oldCorpsBattlePlayingKey = string.Empty;
	string _oldCorpsBattleRankKey = string.Empty;
	string _keyNameGameFriendID = string.Empty;
	string _keyNameInviteFriendID = string.Empty;


	/// <summary>
	/// The item, mask, skill and content lists are created in the constructor, while the corps
	/// battle and friend lists stay null until first loaded or added to.
	/// </summary>
	List<long> _listNewItemIdx;
	List<int> _listNewMaskId;
	List<int> _listNewSkillId;
	public bool IsCheckActiveSkilll = false;
	public bool IsCheckPassiveSkilll = false;
	List<FORMULA> _listNewOpenContentId;
	/// <summary>
	/// Last seen index and status of each corps battle, compared against server lists to detect new
	/// or changed battles.
	/// </summary>
	List<BadgeCorpsBattle> _listOldCorpsBattlePlaying;
	List<CORPSBATTLERANK> _listRankByCoprsBattleRank;
	/// <summary>
	/// Friend ids already seen; an id absent from these lists is what shows a badge.
	/// </summary>
	List<long> _listOldGameFriendID;
	List<long> _listOldInviteFriendID;

	
	public UIBadgeMgr()
	{
		// 아이템 세팅
		_listNewItemIdx = new List<long>();

		// 마스크
		_listNewMaskId = new List<int>();

		// 스킬
		_listNewSkillId = new List<int>();

		// 컨텐츠
		_listNewOpenContentId = new List<FORMULA>();
	}

	/// <summary>
	/// Key building needs the game manager, user info, base info and a nonzero active PC id;
	/// without them, uncached keys stay empty and save methods skip writing.
	/// </summary>
	bool isPossibleSave()
	{
		if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst == null
			|| ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo == null
			|| ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.BaseInfo == null
			|| ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.BaseInfo.mActivePCID == 0)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Corps battle and friend lists are written only if they were created, so a list that was
	/// never loaded does not overwrite stored text.
	/// </summary>
	public void Save()
	{
		// 아이템
		saveItemList();

		// 마스크
		saveMaskList();

		// 스킬
		saveSkillList();

		// 컨텐츠
		SaveOpenContentList();

		// 공성전
		saveCorpsBattlePlayingList();
		saveCorpsBattleRankList();

		// 친구
		saveGameFriendList();
		saveInviteFriendList();
	}

	/// <summary>
	/// Each load clears its cached key first, so every key is rebuilt from the character that is
	/// active now.
	/// </summary>
	public void Load()
	{
		// 아이템
		loadItemList();
		
		// 마스크
		loadMaskList();
		
		// 스킬
		loadSkillList();
		
		// 컨텐츠
		LoadOpenContentList();
		
		// 공성전
		loadCorpsBattlePlayingList();
		loadCorpsBattleRankList();
		
		// 친구
		loadGameFriendList();
		loadInviteFriendList();
	}

	/// <summary>
	/// Marks the corps battle rank tied to the given level as new, if the data table has one for
	/// that level.
	/// </summary>
	public void CheckLevelUp(int level)
	{
		addCorpsBattleRankByLevel(level);
	}

	#region NEW아이템
	/// <summary>
	/// Built once and cached; if saving is not yet possible the key stays empty, and the next call
	/// tries again.
	/// </summary>
	string getNameByItem()
	{
		if (_keyNameItemID == string.Empty && isPossibleSave())
		{
			_keyNameItemID = Text.Str(NEW_ITEM_IDX_KEY, ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.BaseInfo.mName, ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.Data.CharacterClass);
		}
		
		return _keyNameItemID;
	}

	// 아이템 리스트 저장
	void saveItemList()
	{
		string keyName = getNameByItem();
		if (keyName == string.Empty)
		{
			return;
		}

		// Each id is followed by a comma, so ids 12 and 34 are written as 12,34, with a trailing
		// comma.
		StringBuilder sb = new StringBuilder();
		for (int i = 0; i < _listNewItemIdx.Count; i++)
		{
			sb.Append(Text.Str(_listNewItemIdx[i], ','));
		}

		PlayerPrefs.SetString(keyName, sb.ToString());
		sb = null;
	}

	// 아이템 리스트 불러오기
	void loadItemList()
	{
		_keyNameItemID = string.Empty;
		_listNewItemIdx.Clear();

		string load = PlayerPrefs.GetString(getNameByItem());
		if (load == string.Empty || load.Length <= 0)
		{
			return;
		}

		// The trailing comma leaves an empty last element that is skipped below; 12,34, splits
		// into 12, 34 and an empty string.
		string[] values = load.Split(',');
		for (int i = 0; i < values.Length; i++)
		{
			if (values[i] == string.Empty || values[i].Length <= 0)
			{
				continue;
			}

			// A non-numeric entry makes Convert.ToInt64 throw, which ends the load with the
			// remaining entries unread.
			long id = System.Convert.ToInt64(values[i]);

			// Ids with no item in the item manager are dropped, so stale entries do not survive a
			// reload.
			BaseItem_Client item = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetBaseItemClientByItemIdx(id);
			if (item == null)
			{
				continue;
			}

			if (!_listNewItemIdx.Contains(id))
			{
				_listNewItemIdx.Add(id);
			}
		}
	}
	#endregion
	
	/// <summary>
	/// An id that is already present is ignored, which keeps the list free of duplicates that the
	/// remove-by-value loops below rely on.
	/// </summary>
	public void AddNewItemIdx(long itemIdx)
	{
		if (!_listNewItemIdx.Contains(itemIdx))
		{
			_listNewItemIdx.Add(itemIdx);
		}
	}

	// 아이템 연속으로 추가시
	public void AddNewItemIdx(List<masquerade_netmodule.ItemInfo_Equip> equipList, List<masquerade_netmodule.ItemInfo> etcList)
	{
		// Only entries whose template id passes IsAddInvenList are marked, and the value stored is
		// the instance index mIdx, not mID.
		for (int i = 0; i < equipList.Count; i++)
		{
			if (!ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().IsAddInvenList(equipList[i].mID))
			{
				continue;
			}
			
			AddNewItemIdx(equipList[i].mIdx);
		}

		for (int i = 0; i < etcList.Count; i++)
		{
			if (!ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().IsAddInvenList(etcList[i].mID))
			{
				continue;
			}
			AddNewItemIdx(etcList[i].mIdx);
		}
	}

	public bool CheckNewItemIdx(long itemIdx)
	{
		return _listNewItemIdx.Contains(itemIdx);
	}

	/// <summary>
	/// Returns true only if the id was in the list.
	/// </summary>
	public bool RemoveNewItemIdx(long itemIdx)
	{
		return _listNewItemIdx.Remove(itemIdx);
	}

	// 모든 아이템[장비, 소비] 개수
	public int GetNewItemCount()
	{
		int count = 0;
		// Walks backwards so that removing a stale id at i does not shift entries still to be
		// visited; Remove by value hits index i because ids are unique.
		for (int i = _listNewItemIdx.Count - 1; i >= 0; i--)
		{
			// Every existing item counts except mask pieces, which GetNewItemCountByMaskPiece
			// counts instead; equipment and consumables both add to this total.
			BaseItem_Client item = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetBaseItemClientByItemIdx(_listNewItemIdx[i]);
			if (item == null)
			{
				_listNewItemIdx.Remove(_listNewItemIdx[i]);
				continue;
			}
			else if (item.ItemType == ITEMTYPE.MASKPIECE)
			{
				// 마스크 조각은 여기에 연결하지 않는다.
				continue;
			}

			count++;
		}
		
		return count;
	}

	// 마스크 조각 개수
	public int GetNewItemCountByMaskPiece()
	{
		// Counts only mask pieces, pruning missing ids the same way.
		int count = 0;
		for (int i = _listNewItemIdx.Count - 1; i >= 0; i--)
		{
			BaseItem_Client item = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetBaseItemClientByItemIdx(_listNewItemIdx[i]);
			if (item == null)
			{
				_listNewItemIdx.Remove(_listNewItemIdx[i]);
				continue;
			}
			else if (item.ItemType == ITEMTYPE.MASKPIECE)
			{
				count++;
			}
			
		}
		
		return count;
	}

	/// <summary>
	/// Counts equipment whose major part matches; for example, two new weapons and one new armor
	/// give 2 for WEAPON and 1 for ARMOR.
	/// </summary>
	public int GetNewEquipItemCountByMajorPart(MAJORPARTS parts)
	{
		int count = 0;
		for (int i = _listNewItemIdx.Count - 1; i >= 0; i--)
		{
			// Ids that are not equipment items, such as consumables and mask pieces, are skipped.
			// Only ids whose item no longer exists are removed from the new list here.
			EquipItem_Client item = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetEquipItemByItemIdx(_listNewItemIdx[i]);
			if (item == null)
			{
				if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetBaseItemClientByItemIdx(_listNewItemIdx[i]) == null)
				{
					_listNewItemIdx.Remove(_listNewItemIdx[i]);
				}
				continue;
			}
			else if (item.ItemData.MajorParts == parts)
			{
				count++;
			}
		}
		
		return count;
	}

	// 모든 소비템 개수
	public int GetNewConsumableItemCount()
	{
		// Counts every existing item whose type is not EQUIPMENT, so mask pieces are included
		// here.
		int count = 0;
		for (int i = _listNewItemIdx.Count - 1; i >= 0; i--)
		{
			BaseItem_Client item = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetBaseItemClientByItemIdx(_listNewItemIdx[i]);
			if (item == null)
			{
				_listNewItemIdx.Remove(_listNewItemIdx[i]);
				continue;
			}
			else if (item.ItemType == ITEMTYPE.EQUIPMENT)
			{
				continue;
			}

			count++;
		}
		
		return count;
	}

	/// <summary>
	/// The WEAPON pass already removes every id with no equipment item, mask pieces included, and
	/// the consumable pass then removes remaining equipment of any part.
	/// </summary>
	public void ClearNewItemAll()
	{
		ClearNewEquipItemByMajorParts(MAJORPARTS.WEAPON);
		ClearNewEquipItemByMajorParts(MAJORPARTS.ARMOR);
		ClearNewEquipItemByMajorParts(MAJORPARTS.ACCESSORY);
		ClearNewItemByConsumable();
	}

	/// <summary>
	/// Same effect as RemoveNewItemIdx, without returning the result.
	/// </summary>
	public void RemoveNewItem(long itemIdx)
	{
		if (_listNewItemIdx.Contains(itemIdx))
		{
			_listNewItemIdx.Remove(itemIdx);
		}
	}
	
	/// 구분해서 지움 장비
	public void ClearNewEquipItemByMajorParts(MAJORPARTS parts)
	{		
		// An id is kept only when an equipment item exists and its major part differs; ids with no
		// equipment item are removed whatever the part.
		for (int i = _listNewItemIdx.Count - 1; i >= 0; i--)
		{
			EquipItem_Client item = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetEquipItemByItemIdx(_listNewItemIdx[i]);
			if (item != null && item.ItemData.MajorParts != parts)
			{
				continue;
			}
			
			_listNewItemIdx.Remove(_listNewItemIdx[i]);
		}
	}
	
	/// 소비
	public void ClearNewItemByConsumable()
	{		
		// Removes every existing item except mask pieces, equipment included; ids with no item
		// found are kept.
		for (int i = _listNewItemIdx.Count - 1; i >= 0; i--)
		{
			BaseItem_Client item = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetBaseItemClientByItemIdx(_listNewItemIdx[i]);
			if (item != null && item.ItemType != ITEMTYPE.MASKPIECE)
			{
				_listNewItemIdx.Remove(_listNewItemIdx[i]);
			}
		}
	}
	
	/// 소비-마스크 조각
	public void ClearNewItemByMaskPiece()
	{		
		// Removes only existing mask pieces; all other ids, and ids with no item found, stay.
		for (int i = _listNewItemIdx.Count - 1; i >= 0; i--)
		{
			BaseItem_Client item = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetBaseItemClientByItemIdx(_listNewItemIdx[i]);
			if (item != null && item.ItemType == ITEMTYPE.MASKPIECE)
			{
				_listNewItemIdx.Remove(_listNewItemIdx[i]);
			}
		}
	}
	#region NEW!마스크
	/// <summary>
	/// The mask key follows the same caching rule as the item key.
	/// </summary>
	string getNameByMask()
	{
		if (_keyNameMaskID == string.Empty && isPossibleSave())
		{
			_keyNameMaskID = Text.Str(NEW_MASK_ID_KEY, ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.BaseInfo.mName, ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.Data.CharacterClass);
		}
		
		return _keyNameMaskID;
	}

	// 마스크 리스트 저장
	void saveMaskList()
	{
		string keyName = getNameByMask();
		if (keyName == string.Empty)
		{
			return;
		}
		
		StringBuilder sb = new StringBuilder();
		for (int i = 0; i < _listNewMaskId.Count; i++)
		{
			sb.Append(Text.Str(_listNewMaskId[i], ','));
		}
		
		PlayerPrefs.SetString(keyName, sb.ToString());
		sb = null;
	}
	
	// 마스크 리스트 불러오기
	void loadMaskList()
	{
		_keyNameMaskID = string.Empty;
		_listNewMaskId.Clear();
		
		string load = PlayerPrefs.GetString(getNameByMask());
		if (load == string.Empty || load.Length <= 0)
		{
			return;
		}
		
		string[] values = load.Split(',');
		for (int i = 0; i < values.Length; i++)
		{
			if (values[i] == string.Empty || values[i].Length <= 0)
			{
				continue;
			}
			int id = System.Convert.ToInt32(values[i]);

			// Ids with no mask item are dropped on load.
			MaskItem_Client item = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetMaskItemByID(id);
			if (item == null)
			{
				continue;
			}
			
			if (!_listNewMaskId.Contains(id))
			{
				_listNewMaskId.Add(id);
			}
		}
	}
	#endregion
	
	public void AddNewMaskId(int maskId)
	{		
		if (!_listNewMaskId.Contains(maskId))
		{
			_listNewMaskId.Add(maskId);
		}
	}

	/// <summary>
	/// A null list is ignored, and each id goes through the single-id overload so duplicates are
	/// skipped.
	/// </summary>
	public void AddNewMaskId(List<int> maskList)
	{
		if (maskList == null)
		{
			return;
		}

		for (int i = 0; i < maskList.Count; i++)
		{
			AddNewMaskId(maskList[i]);
		}
	}

	public int GetNewMaskCount()
	{		
		// Prunes ids with no mask item before returning the count, walking backwards for the same
		// reason as the item counts.
		for (int i = _listNewMaskId.Count - 1; i >= 0; i--)
		{
			MaskItem_Client item = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetMaskItemByID(_listNewMaskId[i]);
			if (item == null)
			{
				_listNewMaskId.Remove(_listNewMaskId[i]);
			}
		}
		
		return _listNewMaskId.Count;
	}
	
	public bool CheckNewMaskId(int maskId)
	{		
		return _listNewMaskId.Contains(maskId);
	}
	
	public bool RemoveNewMaskIdx(int maskId)
	{		
		return _listNewMaskId.Remove(maskId);
	}

	public void ClearNewMaskAll()
	{
		_listNewMaskId.Clear();
	}

	#region NEW스킬
	string getNameBySkill()
	{
		if (_keyNameSkillID == string.Empty && isPossibleSave())
		{
			_keyNameSkillID = Text.Str(NEW_SKILL_ID_KEY, ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.BaseInfo.mName, ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.Data.CharacterClass);
		}

		return _keyNameSkillID;
	}
	
	// 스킬 리스트 저장
	void saveSkillList()
	{
		string keyName = getNameBySkill();
		if (keyName == string.Empty)
		{
			return;
		}
		
		StringBuilder sb = new StringBuilder();
		for (int i = 0; i < _listNewSkillId.Count; i++)
		{
			sb.Append(Text.Str(_listNewSkillId[i], ','));
		}
		
		PlayerPrefs.SetString(keyName, sb.ToString());
		sb = null;
	}
	
	// 스킬 리스트 불러오기
	void loadSkillList()
	{
		_keyNameSkillID = string.Empty;
		_listNewSkillId.Clear();
		
		string load = PlayerPrefs.GetString(getNameBySkill());
		if (load == string.Empty || load.Length <= 0)
		{
			return;
		}
		
		string[] values = load.Split(',');
		for (int i = 0; i < values.Length; i++)
		{
			if (values[i] == string.Empty || values[i].Length <= 0)
			{
				continue;
			}
			
			// Loading goes through AddNewSkillID, so stored ids that are not skills of the active
			// class, or COMMON passives, are dropped.
			AddNewSkillID(System.Convert.ToInt32(values[i]));
		}
	}
 

	public bool CheckNewSkillId(int skillId)
	{		
		return _listNewSkillId.Contains(skillId);
	}
	/// <summary>
	/// True when the id is not in the new list, the opposite of CheckNewSkillId.
	/// </summary>
	public bool IsNewSkillId(int skillId)
	{		
		return !_listNewSkillId.Contains(skillId);
	}

	/// <summary>
	/// Accepts an id only when it is an active skill of the active character's class, or a passive
	/// skill of that class or of COMMON; duplicates are ignored.
	/// </summary>
	public void AddNewSkillID(int skillID)
	{
		// Needed because the class checks below read the active character slot from user info.
		if(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo == null)
		{
			return;
		}

		if(!isActiveSkillByClass(skillID) && !isPassiveSkillByClass(skillID))
		{
			return;
		}

		if(!_listNewSkillId.Contains(skillID))
		{
			_listNewSkillId.Add(skillID);
		}
		
	}
	

	/// <summary>
	/// Counts all stored ids without checking their class again.
	/// </summary>
	public int GetNewSkilllCount()
	{
		return _listNewSkillId.Count;
	}
	
	bool isActiveSkillByClass(int skillID)
	{
		ActiveSkillData data = Singleton<DataMgr>.Inst.GetActiveSkillData(skillID);
		if (data == null)
		{
			return false;
		}
		
		// Active skills have no COMMON exception, unlike passive ones.
		if (data.CharacterClass != ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.Data.CharacterClass)
		{
			return false;
		}
		
		return true;
	}
	
	bool isPassiveSkillByClass(int skillID)
	{
		PassiveSkillData data = Singleton<DataMgr>.Inst.GetPassiveSkillData(skillID);
		if (data == null)
		{
			return false;
		}
		
		// COMMON passives count for every class.
		if (data.CharacterClass != CHARACTERCLASS.COMMON
			&& data.CharacterClass != ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.Data.CharacterClass)
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// Each stored id is checked against the active class again; an id found in both skill tables
	/// would add to both counts.
	/// </summary>
	public int GetActiveSkilllCount()
	{
		int count = 0;
		for (int i = 0; i < _listNewSkillId.Count; i++)
		{
			if (isActiveSkillByClass(_listNewSkillId[i]))
			{
				count++;
			}
		}

		return count;
	}

	public int GetPassiveSkilllCount()
	{
		int count = 0;
		for (int i = 0; i < _listNewSkillId.Count; i++)
		{
			if (isPassiveSkillByClass(_listNewSkillId[i]))
			{
				count++;
			}
		}
		
		return count;
	}
	
	public void ClearNewSkilll()
	{
		_listNewSkillId.Clear();
	}
	#endregion

	#region NEW!컨텐츠
	string getKeyByOpenContent()
	{
		if (_newOpenContentIDKey == string.Empty && isPossibleSave())
		{
			_newOpenContentIDKey = Text.Str(NEW_OPENCONTENT_ID_KEY, ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.BaseInfo.mName, ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.Data.CharacterClass);
		}
		
		return _newOpenContentIDKey;
	}

	/// <summary>
	/// 새로 개방된 컨텐츠 선정
	/// </summary>
	public void SaveOpenContentList()
	{
		string keyName = getKeyByOpenContent();
		if (keyName == string.Empty)
		{
			return;
		}
		
		// Each entry is the formula's Text.Str form followed by a comma; LoadOpenContentList
		// parses it back with Util.ParseEnum, so the two forms must match.
		StringBuilder sb = new StringBuilder();
		for (int i = 0; i < _listNewOpenContentId.Count; i++)
		{
			sb.Append(Text.Str(_listNewOpenContentId[i], ','));
		}
		
		PlayerPrefs.SetString(keyName, sb.ToString());
		sb = null;
	}
	
	public void LoadOpenContentList()
	{
		_newOpenContentIDKey = string.Empty;
		_listNewOpenContentId.Clear();
		
		string load = PlayerPrefs.GetString(getKeyByOpenContent());
		if (load == string.Empty || load.Length <= 0)
		{
			return;
		}
		
		string[] values = load.Split(',');
		for (int i = 0; i < values.Length; i++)
		{
			if (values[i] == string.Empty || values[i].Length <= 0)
			{
				continue;
			}
			
			// Parsed values pass through AddNewOpenContentID, so formulas outside the accepted set
			// are dropped on load.
			AddNewOpenContentID(Util.ParseEnum<FORMULA>(values[i]));
		}
	}

	public bool CheckNewOpenContentID(FORMULA formula)
	{
		return _listNewOpenContentId.Contains(formula);
	}
	
	public void AddNewOpenContentID(FORMULA formula)
	{
		// Only OPEN_SEARCH, Max, OPEN_DUNGEON, OPEN_TOWER and OPEN_ARENA are tracked; any other
		// formula is ignored.
		if (formula != FORMULA.OPEN_SEARCH
			&& formula != FORMULA.Max
			&& formula != FORMULA.OPEN_DUNGEON
			&& formula != FORMULA.OPEN_TOWER
			&& formula != FORMULA.OPEN_ARENA)
		{
			return;
		}

		if (!_listNewOpenContentId.Contains(formula))
		{
			_listNewOpenContentId.Add(formula);
		}
	}
	
	/// <summary>
	/// Saves at once, but only when an entry was actually removed.
	/// </summary>
	public void RemoveOpenContent(FORMULA formula)
	{
		if (_listNewOpenContentId.Remove(formula))
		{
			SaveOpenContentList();
		}
	}
	#endregion

	#region 공성전
	/// <summary>
	/// The badge is on when the battle list shows a new or changed battle, or when any rank is
	/// waiting to be seen.
	/// </summary>
	public bool CheckCorpsBattle(List<masquerade_netmodule.CorpBattleInfo> list)
	{
		return CheckCorpsBattlePlaying(list) || GetCountCorpsBattleRank() > 0;
	}

	#region 공성전 진행
	string getKeyByCorpsBattlePlaying()
	{
		if (_oldCorpsBattlePlayingKey == string.Empty && isPossibleSave())
		{
			_oldCorpsBattlePlayingKey = Text.Str(OLD_CORPSBATTLE_ID_KEY, ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.BaseInfo.mName, ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.Data.CharacterClass);
		}
		
		return _oldCorpsBattlePlayingKey;
	}

	void saveCorpsBattlePlayingList()
	{
		if (_listOldCorpsBattlePlaying == null)
		{
			return;
		}

		string keyName = getKeyByCorpsBattlePlaying();
		if (keyName == string.Empty)
		{
			return;
		}
		
		StringBuilder sb = new StringBuilder();
		for (int i = 0; i < _listOldCorpsBattlePlaying.Count; i++)
		{
			// Each battle is stored as index, underscore, status, comma; index 501 with status 2
			// becomes 501_2 followed by a comma.
			sb.Append(Text.Str(_listOldCorpsBattlePlaying[i].mCorpBattleIdx, "_", _listOldCorpsBattlePlaying[i].mStatus, ','));
		}

		PlayerPrefs.SetString(keyName, sb.ToString());
		sb = null;
	}

	void loadCorpsBattlePlayingList()
	{
		// The list is created here on first load, which the lazy null checks in the public methods
		// rely on.
		_oldCorpsBattlePlayingKey = string.Empty;
		if (_listOldCorpsBattlePlaying == null)
		{
			_listOldCorpsBattlePlaying = new List<BadgeCorpsBattle>();
		}
		else
		{
			_listOldCorpsBattlePlaying.Clear();
		}
		
		string load = PlayerPrefs.GetString(getKeyByCorpsBattlePlaying());
		if (load == string.Empty || load.Length <= 0)
		{
			return;
		}
		
		string[] values = load.Split(',');
		for (int i = 0; i < values.Length; i++)
		{
			if (values[i] == string.Empty || values[i].Length <= 0)
			{
				continue;
			}

			// The first part is the index and the second is the status byte; an entry without an
			// underscore makes valueSet[1] throw.
			string[] valueSet = values[i].Split('_');
			BadgeCorpsBattle data = new BadgeCorpsBattle();
			data.mCorpBattleIdx = System.Convert.ToInt64(valueSet[0]);
			data.mStatus = System.Convert.ToByte(valueSet[1]);

			if (!_listOldCorpsBattlePlaying.Contains(data))
			{
				_listOldCorpsBattlePlaying.Add(data);
			}
		}
	}

	/// <summary>
	/// Returns true at the first battle that is either new and in REQUEST or OPEN state, or already
	/// known with a different status; battles missing from the server list never trigger it.
	/// </summary>
	public bool CheckCorpsBattlePlaying(List<masquerade_netmodule.CorpBattleInfo> list)
	{
		if (list == null)
		{
			return false;
		}

		if (_listOldCorpsBattlePlaying == null)
		{
			loadCorpsBattlePlayingList();
		}

		// With 501 stored at status 2, the server reporting 501 at status 3 returns true; a new
		// 502 in OPEN returns true; a new 502 in any other state is skipped.
		for (int i = 0; i < list.Count; i++)
		{
			// 리스트에 없는 경우
			BadgeCorpsBattle data = _listOldCorpsBattlePlaying.Find((BadgeCorpsBattle d) => { return d.mCorpBattleIdx == list[i].mCorpBattleIdx; } );
			if (data == null)
			{
				// 찾는데 없는경우 추가되었다고 보고 프로스와 투표 상태일 경우만 뱃지체크
				if (list[i].mStatus == (byte)CORPSBATTLE_STATE.REQUEST || // 프로스팅 상태
					list[i].mStatus == (byte)CORPSBATTLE_STATE.OPEN) // 투표 상태
				{
					return true;
				}				
				continue;
			}
			// 상태변경
			else if (data.mStatus != list[i].mStatus)
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Applies the same test as CheckCorpsBattlePlaying to a single battle.
	/// </summary>
	public bool IsNewCorpsBattlePlayingIdx(masquerade_netmodule.CorpBattleInfo corpBattleInfo)
	{
		if (_listOldCorpsBattlePlaying == null)
		{
			loadCorpsBattlePlayingList();
		}

		// 리스트에 없는 경우
		BadgeCorpsBattle data = _listOldCorpsBattlePlaying.Find((BadgeCorpsBattle d) => { return d.mCorpBattleIdx == corpBattleInfo.mCorpBattleIdx; } );
		if (data == null)
		{
			// 찾는데 없는경우 추가되었다고 보고 프로스와 투표 상태일 경우만 뱃지체크
			if (corpBattleInfo.mStatus == (byte)CORPSBATTLE_STATE.REQUEST || // 프로스팅 상태
			    corpBattleInfo.mStatus == (byte)CORPSBATTLE_STATE.OPEN) // 투표 상태
			{
				return true;
			}
		}
		// 상태변경
		else if (data.mStatus != corpBattleInfo.mStatus)
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Replaces the snapshot with the given list, so the same list afterwards yields no badge; only
	/// a later Save writes it to PlayerPrefs.
	/// </summary>
	public void AddCorpsBattlePlayingList(List<masquerade_netmodule.CorpBattleInfo> list)
	{
		if (list == null)
		{
			return;
		}

		// Loading before Clear makes sure the list exists; the loaded content is then discarded.
		if (_listOldCorpsBattlePlaying == null)
		{
			loadCorpsBattlePlayingList();
		}

		_listOldCorpsBattlePlaying.Clear();
		for (int i = 0; i < list.Count; i++)
		{
			BadgeCorpsBattle data = new BadgeCorpsBattle();
			data.mCorpBattleIdx = list[i].mCorpBattleIdx;
			data.mStatus = list[i].mStatus;
			_listOldCorpsBattlePlaying.Add(data);
		}
	}
	#endregion

	#region 공성전 기여도
	string getKeyByCorpsBattleRank()
	{
		if (_oldCorpsBattleRankKey == string.Empty && isPossibleSave())
		{
			_oldCorpsBattleRankKey = Text.Str(OLD_CORPSBATTLE_LEVEL_KEY, ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.BaseInfo.mName, ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.Data.CharacterClass);
		}
		
		return _oldCorpsBattleRankKey;
	}

	void saveCorpsBattleRankList()
	{
		if (_listRankByCoprsBattleRank == null)
		{
			return;
		}

		string keyName = getKeyByCorpsBattleRank();
		if (keyName == string.Empty)
		{
			return;
		}
		
		StringBuilder sb = new StringBuilder();
		for (int i = 0; i < _listRankByCoprsBattleRank.Count; i++)
		{
			// Ranks use the same enum text round trip as the open content list.
			sb.Append(Text.Str(_listRankByCoprsBattleRank[i], ','));
		}

		PlayerPrefs.SetString(keyName, sb.ToString());
		sb = null;
	}

	void loadCorpsBattleRankList()
	{
		_oldCorpsBattleRankKey = string.Empty;
		// The list is created before parsing, so AddCorpsBattleRank below finds it non-null and
		// does not enter this load again.
		if (_listRankByCoprsBattleRank == null)
		{
			_listRankByCoprsBattleRank = new List<CORPSBATTLERANK>();
		}
		
		_listRankByCoprsBattleRank.Clear();
		
		string load = PlayerPrefs.GetString(getKeyByCorpsBattleRank());
		if (load == string.Empty || load.Length <= 0)
		{
			return;
		}
		
		string[] values = load.Split(',');
		for (int i = 0; i < values.Length; i++)
		{
			if (values[i] == string.Empty || values[i].Length <= 0)
			{
				continue;
			}

			AddCorpsBattleRank(Util.ParseEnum<CORPSBATTLERANK>(values[i]));
		}
	}

	/// <summary>
	/// Loads stored ranks first when needed, so a new rank is merged with them rather than
	/// replacing them.
	/// </summary>
	public void AddCorpsBattleRank(CORPSBATTLERANK rank)
	{
		if (_listRankByCoprsBattleRank == null)
		{
			loadCorpsBattleRankList();
		}

		if (!_listRankByCoprsBattleRank.Contains(rank))
		{
			_listRankByCoprsBattleRank.Add(rank);
		}
	}

	/// <summary>
	/// Levels with no rank data add nothing.
	/// </summary>
	void addCorpsBattleRankByLevel(int level)
	{		
		CorpsBattleRankData data = Singleton<DataMgr>.Inst.GetCorpsBattleRankDataByLevel(level);
		if (data == null)
		{
			return;
		}

		AddCorpsBattleRank(data.Rank);
	}

	public int GetCountCorpsBattleRank()
	{		
		if (_listRankByCoprsBattleRank == null)
		{
			loadCorpsBattleRankList();
		}

		return _listRankByCoprsBattleRank.Count;
	}

	public bool IsCorpsBattleRank(CORPSBATTLERANK rank)
	{		
		if (_listRankByCoprsBattleRank == null)
		{
			loadCorpsBattleRankList();
		}

		return _listRankByCoprsBattleRank.Contains(rank);
	}

	/// <summary>
	/// Expects the list to exist from a load or an earlier rank call; before that the field is
	/// null.
	/// </summary>
	public void ClearCorpsBattleRankList()
	{
		_listRankByCoprsBattleRank.Clear();
	}
	#endregion
	#endregion

	#region 친구
	#region 추천 친구
	/// <summary>
	/// Unlike the other keys, friend keys use only the player name, so every class of that player
	/// shares them.
	/// </summary>
	string getNameByGameFriend()
	{
		if (_keyNameGameFriendID == string.Empty && isPossibleSave())
		{
			_keyNameGameFriendID = Text.Str( "old_game_friend_idx_", ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.BaseInfo.mName);
		}
		
		return _keyNameGameFriendID;
	}

	// 친구 리스트 저장
	void saveGameFriendList()
	{		
		if (_listOldGameFriendID == null)
		{
			return;
		}

		string keyName = getNameByGameFriend();
		if (keyName == string.Empty)
		{
			return;
		}

		StringBuilder sb = new StringBuilder();
		for (int i = 0; i < _listOldGameFriendID.Count; i++)
		{
			sb.Append(Text.Str(_listOldGameFriendID[i], ','));
		}

		PlayerPrefs.SetString(keyName, sb.ToString());
		sb = null;
	}

	// 친구 리스트 불러오기
	void loadGameFriendList()
	{
		_keyNameGameFriendID = string.Empty;
		if (_listOldGameFriendID == null)
		{
			_listOldGameFriendID = new List<long>();
		}
		else
		{
			_listOldGameFriendID.Clear();
		}
		
		string load = PlayerPrefs.GetString(getNameByGameFriend());
		if (load == string.Empty || load.Length <= 0)
		{
			return;
		}
		
		string[] values = load.Split(',');
		for (int i = 0; i < values.Length; i++)
		{
			if (values[i] == string.Empty || values[i].Length <= 0)
			{
				continue;
			}
			
			long id = System.Convert.ToInt64(values[i]);
			if (!_listOldGameFriendID.Contains(id))
			{
				_listOldGameFriendID.Add(id);
			}
		}
	}

	/// <summary>
	/// True when the id has not been seen yet, which is when that friend shows a badge.
	/// </summary>
	public bool IsBadgeGameFriend(long idx)
	{
		if (_listOldGameFriendID == null)
		{
			loadGameFriendList();
		}

		return !_listOldGameFriendID.Contains(idx);
	}
	
	/// <summary>
	/// Marks every listed user as seen; a null list is created empty here rather than loaded.
	/// </summary>
	public void AddGameFriends(List<FriendDetailInfo> list)
	{
		if (_listOldGameFriendID == null)
		{
			_listOldGameFriendID = new List<long>();
		}
		
		for (int i = 0; i < list.Count; i++)
		{
			if (!_listOldGameFriendID.Contains(list[i].Info.mUserIdx))
			{
				_listOldGameFriendID.Add(list[i].Info.mUserIdx);
			}
		}
	}

	/// <summary>
	/// Forgetting an id makes that friend show a badge again.
	/// </summary>
	public void DeleteGameFriend(long idx)
	{
		if (_listOldGameFriendID == null)
		{
			return;
		}
		_listOldGameFriendID.Remove(idx);
	}
	#endregion
	
	#region 친구추가 요청
	/// <summary>
	/// Same name-only key scheme as the recommended friend key, with its own prefix.
	/// </summary>
	string getNameByInviteFriend()
	{
		if (_keyNameInviteFriendID == string.Empty && isPossibleSave())
		{
			_keyNameInviteFriendID = Text.Str( "old_add_friend_idx_", ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.BaseInfo.mName);
		}
		
		return _keyNameInviteFriendID;
	}

	// 친구 리스트 저장
	void saveInviteFriendList()
	{		
		if (_listOldInviteFriendID == null)
		{
			return;
		}

		string keyName = getNameByInviteFriend();
		if (keyName == string.Empty)
		{
			return;
		}

		StringBuilder sb = new StringBuilder();
		for (int i = 0; i < _listOldInviteFriendID.Count; i++)
		{
			sb.Append(Text.Str(_listOldInviteFriendID[i], ','));
		}

		PlayerPrefs.SetString(keyName, sb.ToString());
		sb = null;
	}

	// 친구 리스트 불러오기
	void loadInviteFriendList()
	{
		_keyNameInviteFriendID = string.Empty;
		if (_listOldInviteFriendID == null)
		{
			_listOldInviteFriendID = new List<long>();
		}
		else
		{
			_listOldInviteFriendID.Clear();
		}
		
		string load = PlayerPrefs.GetString(getNameByInviteFriend());
		if (load == string.Empty || load.Length <= 0)
		{
			return;
		}
		
		string[] values = load.Split(',');
		for (int i = 0; i < values.Length; i++)
		{
			if (values[i] == string.Empty || values[i].Length <= 0)
			{
				continue;
			}
			
			long id = System.Convert.ToInt64(values[i]);
			if (!_listOldInviteFriendID.Contains(id))
			{
				_listOldInviteFriendID.Add(id);
			}
		}
	}

	/// <summary>
	/// Same seen-list test as IsBadgeGameFriend, against the friend request list.
	/// </summary>
	public bool IsBadgeInviteFriend(long idx)
	{
		if (_listOldInviteFriendID == null)
		{
			loadInviteFriendList();
		}

		return !_listOldInviteFriendID.Contains(idx);
	}
	
	/// <summary>
	/// Same merge as AddGameFriends, and it likewise creates a null list empty without loading.
	/// </summary>
	public void AddInviteFriend(List<FriendDetailInfo> list)
	{
		if (_listOldInviteFriendID == null)
		{
			_listOldInviteFriendID = new List<long>();
		}
		
		for (int i = 0; i < list.Count; i++)
		{
			if (!_listOldInviteFriendID.Contains(list[i].Info.mUserIdx))
			{
				_listOldInviteFriendID.Add(list[i].Info.mUserIdx);
			}
		}
	}

	/// <summary>
	/// A null list means nothing was seen yet, so there is nothing to remove.
	/// </summary>
	public void DeleteInviteFriend(long idx)
	{
		if (_listOldInviteFriendID == null)
		{
			return;
		}
		_listOldInviteFriendID.Remove(idx);
	}
	#endregion
	#endregion

}
