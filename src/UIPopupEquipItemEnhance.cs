/*
 * Lets the player pick materials to enhance one equipment item, previews the resulting level, exp
 * bar, ability values and gold cost, and sends the enhancement to the server. Init loads the item
 * and seeds the exp fields. Each material click changes _expByMaterial, then changeExp recomputes
 * the capped _targetExp and refreshCurLevelAndExp redraws level, bar, abilities and cost.
 * OnClick_Enhance makes a blocking request; on success an effect plays, onChangeEquipInfo applies
 * the server result after a delay, and onResultEnhance, the effect callback, unlocks input and
 * reloads the material lists. _isProgressing blocks clicks and closing while a request or effect
 * is under way.
 */
using masquerade_netmodule;
using masquerade_shared;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIPopupEquipItemEnhance : UIPopupInventoryModifyItemBase
{
	[SerializeField]
	private UIMaterialList _targetMaterialList;

	[SerializeField]
	private UIAnimEffContainer _animEffContainer;

	/// <summary>
	/// Base fill rate of the exp bar, in bar fractions per second, before scaling by the number of
	/// levels crossed.
	/// </summary>
	[SerializeField]
	private float _progressSpeedPerMaterial = 0.4f;

	[SerializeField]
	private UILabel _textLv;

	[SerializeField]
	private UIProgressBar _progressExp;

	[SerializeField]
	private UISprite _sprProgressExpMax;

	[SerializeField]
	private UILabel _textExp;

	[SerializeField]
	private UIGameAbilityContainer _abilityContainer;

	/// <summary>
	/// Seconds between a successful request and onChangeEquipInfo applying the server result.
	/// </summary>
	[SerializeField]
	private float _changeEquipInfoDelayTime = 1.5f;

	private EquipItem_Client _equipItemClient;

	private EquipItemData _equipItemDataNext;

	/// <summary>
	/// Exp from all currently selected materials; uncapped, so it can exceed what is needed to
	/// reach the max level.
	/// </summary>
	private int _expByMaterial;

	private int _cost;

	private List<long> _argMaterialItem;

	private int _curLevel;

	private int _curExp;

	/// <summary>
	/// Saved exp plus _expByMaterial, capped by getExpToMaxEnhance; the value the preview shows.
	/// </summary>
	private int _targetExp;

	private Coroutine _progressingExpChange;

	private Res_Equip_Reinforce _res_Equip_Reinforce;

	/// <summary>
	/// paramList[0] must be a boxed long item index; a missing or differently typed value throws,
	/// which is logged, and Init returns false.
	/// </summary>
	public override bool Init(params object[] paramList)
	{
		base.Init(paramList);
		try
		{
			long num = (long)paramList[0];
			_equipItemClient = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetEquipItemByItemIdx(num);
			_expByMaterial = 0;
			_cost = 0;
			_curExp = _equipItemClient.ItemInfo.mExp;
			_targetExp = _curExp;
			int itemEnhanceExpPerStarGrade = GlobalFunction.GetItemEnhanceExpPerStarGrade(_equipItemClient.StarLevel);
			// Level is exp / expPerStar + 1, e.g. 100 exp per level and 250 exp gives level 3,
			// capped at EnhanceMaxLevel.
			_curLevel = Mathf.Min(_curExp / itemEnhanceExpPerStarGrade + 1, _equipItemClient.EnhanceMaxLevel);
			_progressExp.value = (float)(_curExp - GlobalFunction.GetItemEnhanceExpByLevel(_equipItemClient.StarLevel, _curLevel)) / (float)itemEnhanceExpPerStarGrade;
			refreshEquipItemIcon();
			refreshCurLevelAndExp();
			refreshEquipMaterialList(_equipItemClient.ItemData.MajorParts, _equipItemClient.ItemIdx);
			refreshMaterialList(ITEMTYPE.ENHANCESTONE);
			// A MajorParts value outside the three cases leaves the tabs and material list
			// uninitialized.
			_isSortAscendingEquip = false;
			switch (_equipItemClient.ItemData.MajorParts)
			{
			case MAJORPARTS.WEAPON:
				initActivatedTab(InventoryTabType.Weapon, InventoryTabType.Consumable);
				changeMaterialItemList(InventoryTabType.Weapon);
				break;
			case MAJORPARTS.ARMOR:
				initActivatedTab(InventoryTabType.Armor, InventoryTabType.Consumable);
				changeMaterialItemList(InventoryTabType.Armor);
				break;
			case MAJORPARTS.ACCESSORY:
				initActivatedTab(InventoryTabType.Accessory, InventoryTabType.Consumable);
				changeMaterialItemList(InventoryTabType.Accessory);
				break;
			}
			_animEffContainer.Init();
			return true;
		}
		catch (Exception ex)
		{
			CrashReportToolWrapper.LogHandledException(ex);
			return false;
		}
	}

	private void OnDestroy()
	{
		destroy();
		_targetMaterialList = null;
		_animEffContainer = null;
		_textLv = null;
		_progressExp = null;
		_textExp = null;
		_abilityContainer = null;
		_equipItemClient = null;
		_equipItemDataNext = null;
		_argMaterialItem = null;
	}

	public override void OnClick_Exit()
	{
		if (!_isProgressing)
		{
			base.OnClick_Exit();
		}
	}

	public override void OnClosePopup()
	{
		// Materials held in the selection are handed back before the inventory popup is told to
		// redraw.
		_targetMaterialList.ReturnMaterialToInventory();
		MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPopup("UIPopupInventory", "refreshUI");
	}

	private void refreshEquipItemIcon()
	{
		_equipItemIconInfo.InitByIID(_equipItemClient.ItemIdx);
		_targetMaterialList.Init();
	}

	private void refreshCurLevelAndExp()
	{
		// Snaps the displayed exp to the target; there is no animation on this path.
		_curExp = _targetExp;
		int a = _curExp / GlobalFunction.GetItemEnhanceExpPerStarGrade(_equipItemClient.StarLevel) + 1;
		// The max check uses ItemData.EnhanceLV_Max while the label's second value is
		// EnhanceMaxLevel.
		if (a >= _equipItemClient.ItemData.EnhanceLV_Max)
		{
			_textLv.text = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(109052), _equipItemClient.ItemData.EnhanceLV_Max, _equipItemClient.EnhanceMaxLevel);
			_textExp.text = "Max";
			_sprProgressExpMax.gameObject.SetActive(true);
		}
		else
		{
			_textLv.text = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(109052), a, _equipItemClient.EnhanceMaxLevel);
			int num = _curExp - GlobalFunction.GetItemEnhanceExpByLevel(_equipItemClient.StarLevel, a);
			_progressExp.value = (float)num / (float)GlobalFunction.GetItemEnhanceExpPerStarGrade(_equipItemClient.StarLevel);
			// A remainder of exactly one full level makes the fraction 1, which is shown as an
			// empty bar.
			if (_progressExp.value >= 1f)
			{
				_progressExp.value = 0f;
			}
			_textExp.text = Text.Str((_progressExp.value * 100f).ToString("#,0.0"), "%");
			_sprProgressExpMax.gameObject.SetActive(false);
		}
		refreshAbilityInfo();
		refreshEnhanceCost();
	}

	private void changeExp()
	{
		// Caps at the max-level exp, e.g. 100 per level and max level 10 gives 900; 900 / 100 + 1
		// = 10.
		_targetExp = Mathf.Min(_expByMaterial + _equipItemClient.ItemInfo.mExp, getExpToMaxEnhance());
		// Stops a bar animation stored in the field so it cannot overwrite the snapped values
		// below.
		if (_progressingExpChange != null)
		{
			StopCoroutine(_progressingExpChange);
		}
		refreshCurLevelAndExp();
	}

	private int getExpToMaxEnhance()
	{
		return GlobalFunction.GetItemEnhanceExpPerStarGrade(_equipItemClient.StarLevel) * (_equipItemClient.EnhanceMaxLevel - 1);
	}

	/// <summary>
	/// Animates the bar from _curLevel to the level of _targetExp, one level per outer pass, in a
	/// direction fixed once by isSub.
	/// </summary>
	private IEnumerator progressExpChange()
	{
		int expPerLevel = GlobalFunction.GetItemEnhanceExpPerStarGrade(_equipItemClient.StarLevel);
		int destLevel = Mathf.Min(_targetExp / expPerLevel + 1, _equipItemClient.EnhanceMaxLevel);
		_sprProgressExpMax.gameObject.SetActive(_curLevel >= _equipItemClient.ItemData.EnhanceLV_Max && destLevel >= _equipItemClient.ItemData.EnhanceLV_Max);
		// Speed grows with the levels to cross: base 0.4 and two levels gives 0.4 + 0.4 * 2 = 1.2
		// per second.
		float speed = _progressSpeedPerMaterial + _progressSpeedPerMaterial * (float)Mathf.Abs(destLevel - _curLevel);
		// Rebuilds the start exp from the level and the current bar fraction.
		_curExp = GlobalFunction.GetItemEnhanceExpPerStarGrade(_equipItemClient.StarLevel) * (_curLevel - 1) + (int)((float)GlobalFunction.GetItemEnhanceExpPerStarGrade(_equipItemClient.StarLevel) * _progressExp.value);
		bool isSub = _curExp > _targetExp;
		bool isDone = false;
		while ((isSub) ? (_curExp > _targetExp) : (_curExp < _targetExp))
		{
			// On the destination level the bar moves only to the target's fraction of one level,
			// then ends the animation.
			if (_curLevel == destLevel)
			{
				float targetValue = (float)(_targetExp - GlobalFunction.GetItemEnhanceExpByLevel(_equipItemClient.StarLevel, _curLevel)) / (float)expPerLevel;
				while (true)
				{
					if (isSub)
					{
						_progressExp.value -= Time.deltaTime * speed;
						if (_progressExp.value <= targetValue)
						{
							_progressExp.value = targetValue;
							break;
						}
					}
					else
					{
						_progressExp.value += Time.deltaTime * speed;
						if (_progressExp.value >= targetValue)
						{
							_progressExp.value = targetValue;
							break;
						}
					}
					_textExp.text = Text.Str((_progressExp.value * 100f).ToString("#,0.0"), "%");
					yield return null;
				}
				_curExp = _targetExp;
				isDone = true;
				break;
			}
			// Otherwise the bar runs to the full end (1 when adding, 0 when removing) a frame at a
			// time.
			bool isContinue = true;
			while (isContinue)
			{
				if (isSub)
				{
					_progressExp.value -= Time.deltaTime * speed;
				}
				else
				{
					_progressExp.value += Time.deltaTime * speed;
				}
				_textExp.text = Text.Str((_progressExp.value * 100f).ToString("#,0.0"), "%");
				isContinue = ((!isSub) ? (_progressExp.value < 1f) : (_progressExp.value > 0f));
				yield return null;
			}
			// After a full pass the level steps one way, the label and ability preview follow, and
			// the bar restarts at the opposite end.
			if (isSub)
			{
				_curExp = GlobalFunction.GetItemEnhanceExpByLevel(_equipItemClient.StarLevel, _curLevel);
				_curLevel = Mathf.Max(_curLevel - 1, 0);
			}
			else
			{
				_curLevel = Mathf.Min(_curLevel + 1, _equipItemClient.EnhanceMaxLevel);
				_curExp = GlobalFunction.GetItemEnhanceExpByLevel(_equipItemClient.StarLevel, _curLevel);
			}
			_textLv.text = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(109052), _curLevel, _equipItemClient.EnhanceMaxLevel);
			setAbilityInfo(_curLevel);
			_progressExp.value = ((!isSub) ? 0f : 1f);
			_textExp.text = Text.Str((_progressExp.value * 100f).ToString("#,0.0"), "%");
			// Reaching EnhanceMaxLevel ends the walk early even if _targetExp has not been met.
			if (_curLevel == _equipItemClient.EnhanceMaxLevel)
			{
				isDone = true;
				break;
			}
			yield return null;
		}
		if (isDone)
		{
			refreshCurLevelAndExp();
		}
	}

	private void refreshAbilityInfo()
	{
		// Previews abilities at the level from saved exp plus material exp, capped at
		// EnhanceLV_Max.
		int val = (_equipItemClient.ItemInfo.mExp + _expByMaterial) / GlobalFunction.GetItemEnhanceExpPerStarGrade(_equipItemClient.StarLevel) + 1;
		val = Mathf.Min(val, _equipItemClient.ItemData.EnhanceLV_Max);
		setAbilityInfo(val);
	}

	private void setAbilityInfo(int enhancedLevel)
	{
		_abilityContainer.Init();
		ReforgeData reforgeData = Singleton<DataMgr>.Inst.GetReforgeData(_equipItemClient.ItemInfo.mReforgeID);
		// Shown main value is base + growth * (level - 1) + reforge growth; e.g. base 50, growth
		// 2, level 4 gives 56 before reforge.
		float abilityValueToDisplay = _equipItemClient.ItemInfo.mMainAbilityValue + ((enhancedLevel > 1) ? (_equipItemClient.ItemData.Enhance_Growth * (float)(enhancedLevel - 1)) : 0f) + ((reforgeData == null) ? 0f : reforgeData.Reforge_Growth);
		_abilityContainer.SetMainAbility(0, _equipItemClient.ItemData.MainAbility_Type, _equipItemClient.MainAbilityValue, ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.UITextColorOption.ColorMainAbil, abilityValueToDisplay, ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.UITextColorOption.ColorNewAbil);
		// Random sub abilities whose option data is missing are skipped and leave their slot
		// empty.
		for (int i = 0; i < _equipItemClient.RandomSubAbilityCount; i++)
		{
			RandomOptionData randomOptionData = Singleton<DataMgr>.Inst.GetRandomOptionData(_equipItemClient.ItemInfo.mRandomAbilityID[i]);
			if (randomOptionData != null)
			{
				_abilityContainer.SetSubAbility(i, _equipItemClient.GetRandomSubAbilityType(i), _equipItemClient.GetRandomSubAbilityValue(i), ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.UITextColorOption.ColorRandomSubAbil, _equipItemClient.GetRandomSubAbilityValue(i, enhancedLevel), ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.UITextColorOption.ColorNewAbil);
			}
		}
		_abilityContainer.Sort();
	}

	private void refreshEnhanceCost()
	{
		// Cost is the sum of the star-grade cost of each entry in the selection list.
		_cost = 0;
		if (_targetMaterialList.MaterialList != null)
		{
			for (int i = 0; i < _targetMaterialList.MaterialList.Count; i++)
			{
				_cost += getMaterialCost(_targetMaterialList.MaterialList[i].StarLevel);
			}
		}
		SetCost(ITEMTYPE.GOLD, _cost);
	}

	protected override void onRefreshEquipItemList(UIListItem item, int slotIndex)
	{
		List<EquipItem_Client> list = null;
		switch (_activeTab)
		{
		case InventoryTabType.Weapon:
			list = _weaponItemList;
			break;
		case InventoryTabType.Armor:
			list = _armorItemList;
			break;
		case InventoryTabType.Accessory:
			list = _accessoryItemList;
			break;
		}
		// Hidden first so slots outside the list, or on a tab with no list, stay empty.
		item.Target.SetActive(false);
		if (list != null && slotIndex >= 0 && slotIndex < list.Count)
		{
			UIGameItemIconInfo component = item.Target.GetComponent<UIGameItemIconInfo>();
			if (!(component == null))
			{
				component.InitByIID(list[slotIndex].ItemIdx);
				component.OnClickItemIcon = onDelegateMaterialItemClick;
				component.OnClickSubItem = onDelegateSubMaterialItemClick;
				item.Target.SetActive(true);
				component.SetItemSelected(_targetMaterialList.IsAddedMaterial(list[slotIndex].ItemIdx));
			}
		}
	}

	protected override void onRefreshMaterialItemList(UIListItem item, int slotIndex)
	{
		item.Target.SetActive(false);
		// Shows the remaining count, which drops as stones are added and rises as they are
		// removed.
		if (slotIndex >= 0 && slotIndex < _materialItemList.Count)
		{
			UIGameItemIconInfo component = item.Target.GetComponent<UIGameItemIconInfo>();
			if (!(component == null))
			{
				component.InitByIID(_materialItemList[slotIndex].ItemIdx);
				component.OnClickItemIcon = onDelegateMaterialItemClick;
				component.OnClickSubItem = onDelegateSubMaterialItemClick;
				item.Target.SetActive(true);
				bool flag = _targetMaterialList.IsAddedMaterial(_materialItemList[slotIndex].ItemIdx);
				component.SetItemSelected(flag);
				// The sub button, which removes one unit, is enabled only for materials already
				// selected.
				component.SetActivateSubButton(flag);
				BaseItem_Client baseItemClientByItemIdx = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetBaseItemClientByItemIdx(_materialItemList[slotIndex].ItemIdx);
				if (baseItemClientByItemIdx != null)
				{
					component.SetItemCount(baseItemClientByItemIdx.ItemCnt);
				}
			}
		}
	}

	protected override void onDelegateMaterialItemClick(long itemIdx, int itemID)
	{
		if (_isProgressing)
		{
			return;
		}
		BaseItem_Client baseItemClientByItemIdx = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetBaseItemClientByItemIdx(itemIdx);
		// Locked items cannot be used as materials.
		if (baseItemClientByItemIdx != null && !baseItemClientByItemIdx.IsLock)
		{
			// An already selected equipment item is toggled off by a second click; every other
			// click tries to add one unit.
			if (baseItemClientByItemIdx.ItemType == ITEMTYPE.EQUIPMENT && _targetMaterialList.IsAddedMaterial(itemIdx))
			{
				if (!_targetMaterialList.RemoveMaterial(baseItemClientByItemIdx))
				{
					return;
				}
				_expByMaterial -= getMaterialExp(baseItemClientByItemIdx);
			}
			else
			{
				if (!checkEnableInsertMaterial(baseItemClientByItemIdx))
				{
					return;
				}
				_targetMaterialList.AddMaterial(baseItemClientByItemIdx);
				// The local count drops with each unit added, so one stone stack can be added
				// several times.
				baseItemClientByItemIdx.ItemCnt--;
				_expByMaterial += getMaterialExp(baseItemClientByItemIdx);
			}
			_dragPanelMaterialItems.Refresh();
			changeExp();
			refreshEnhanceCost();
		}
	}

	/// <summary>
	/// Removes one unit of a selected material and restores its local count; unselected items
	/// change nothing.
	/// </summary>
	protected override void onDelegateSubMaterialItemClick(long itemIdx, int itemID)
	{
		if (!_isProgressing)
		{
			BaseItem_Client baseItemClientByItemIdx = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetBaseItemClientByItemIdx(itemIdx);
			if (baseItemClientByItemIdx == null)
			{
				return;
			}
			if (_targetMaterialList.IsAddedMaterial(itemIdx))
			{
				if (!_targetMaterialList.RemoveMaterial(baseItemClientByItemIdx))
				{
					return;
				}
				baseItemClientByItemIdx.ItemCnt++;
				_expByMaterial -= getMaterialExp(baseItemClientByItemIdx);
			}
			_dragPanelMaterialItems.Refresh();
			changeExp();
			refreshEnhanceCost();
		}
	}

	private bool checkEnableInsertMaterial(BaseItem_Client selectedItem)
	{
		// The first check reports the slot cap with a message box; the later ones refuse without
		// one.
		if (_targetMaterialList.GetMaterialCount() >= Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.ENHANCEMETERIALMAX))
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox(108097, MODAL_TYPE.OK);
			return false;
		}
		// Refuses once the target already reaches the max level, e.g. 100 per level, max 10 and
		// 900 target exp gives 10.
		int num = _targetExp / GlobalFunction.GetItemEnhanceExpPerStarGrade(_equipItemClient.StarLevel) + 1;
		if (num >= _equipItemClient.EnhanceMaxLevel)
		{
			return false;
		}
		if (selectedItem.ItemCnt <= 0)
		{
			return false;
		}
		return true;
	}

	public void OnClick_AutoSelect()
	{
		// The consumable tab picks stones; every other tab picks equipment.
		ITEMTYPE iTEMTYPE = ITEMTYPE.EQUIPMENT;
		if (_activeTab == InventoryTabType.Consumable)
		{
			iTEMTYPE = ITEMTYPE.ENHANCESTONE;
		}
		UIBaseItemAutoSelect.DelegateAutoSelect selectCallback = delegateAutoSelect;
		MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupMaterialAutoSelect", _activeTab, iTEMTYPE, _equipItemClient.ItemIdx, selectCallback);
	}

	private void delegateAutoSelect(List<long> selectedList)
	{
		if (selectedList == null || selectedList.Count <= 0)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SystemMessage(Singleton<DataMgr>.Inst.GetStringNameData(109056));
			return;
		}
		// Adds the picked items in order until the exp level (uncapped) reaches EnhanceMaxLevel or
		// the slot cap is hit.
		int num = 0;
		int i = 0;
		while (i < selectedList.Count)
		{
			num = (_equipItemClient.ItemInfo.mExp + _expByMaterial) / GlobalFunction.GetItemEnhanceExpPerStarGrade(_equipItemClient.StarLevel) + 1;
			if (num >= _equipItemClient.EnhanceMaxLevel)
			{
				break;
			}
			if (_targetMaterialList.GetMaterialCount() >= Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.ENHANCEMETERIALMAX))
			{
				break;
			}
			BaseItem_Client baseItemClientByItemIdx = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetBaseItemClientByItemIdx(selectedList[i]);
			if (baseItemClientByItemIdx != null)
			{
				if (baseItemClientByItemIdx.ItemType == ITEMTYPE.EQUIPMENT)
				{
					// The index moves on for each equipment entry, whether or not it was already
					// selected.
					if (!_targetMaterialList.IsAddedMaterial(selectedList[i++]))
					{
						_targetMaterialList.AddMaterial(baseItemClientByItemIdx);
						_expByMaterial += getMaterialExp(baseItemClientByItemIdx);
					}
					continue;
				}
				_targetMaterialList.AddMaterial(baseItemClientByItemIdx);
				baseItemClientByItemIdx.ItemCnt--;
				_expByMaterial += getMaterialExp(baseItemClientByItemIdx);
				// For stones the index moves on only when the stack is used up, so a stack of 3 is
				// added three times if room allows.
				if (baseItemClientByItemIdx.ItemCnt <= 0)
				{
					i++;
				}
			}
		}
		_dragPanelMaterialItems.Refresh();
		changeExp();
		refreshEnhanceCost();
	}

	public void OnClick_Enhance()
	{
		if (_isProgressing)
		{
			return;
		}
		// Set before any check so repeated taps are ignored; each failure path below clears it
		// again.
		_isProgressing = true;
		if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Gold < _cost)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMsgBoxGoldInSufficient();
			_isProgressing = false;
			return;
		}
		if (_argMaterialItem == null)
		{
			_argMaterialItem = new List<long>();
		}
		_argMaterialItem.Clear();
		for (int i = 0; i < _targetMaterialList.MaterialList.Count; i++)
		{
			if (_targetMaterialList.MaterialList != null)
			{
				_argMaterialItem.Add(_targetMaterialList.MaterialList[i].ItemIdx);
			}
		}
		// An empty selection is refused before any request is sent.
		if (_argMaterialItem.Count <= 0)
		{
			_isProgressing = false;
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox(108138, MODAL_TYPE.OK);
			return;
		}
		MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPage("UICityTopMenu", "disableMenu");
		// The request is synchronous; a null result is treated as a lost connection.
		_res_Equip_Reinforce = NetModule.Equip_Reinforce(_equipItemClient.ItemIdx, _cost, _argMaterialItem);
		if (_res_Equip_Reinforce == null)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
			_isProgressing = false;
			// On failure the preview and the list are redrawn so the panel matches the unchanged
			// state.
			refreshCurLevelAndExp();
			changeMaterialItemList(_activeTab);
		}
		else if (_res_Equip_Reinforce.mResult != 0)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(_res_Equip_Reinforce.mResult);
			_isProgressing = false;
			refreshCurLevelAndExp();
			changeMaterialItemList(_activeTab);
		}
		else
		{
			// Gold is taken from the server's value rather than subtracted locally.
			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Gold = _res_Equip_Reinforce.mGameMoney;
			_animEffContainer.Play("eauip_enhance", onResultEnhance);
			// Invoke finds the method by its name, so renaming onChangeEquipInfo stops this call.
			Invoke("onChangeEquipInfo", _changeEquipInfoDelayTime);
		}
	}

	/// <summary>
	/// Runs only after a successful request, as the result it reads is set only on that path and
	/// cleared at the end.
	/// </summary>
	private void onChangeEquipInfo()
	{
		_targetMaterialList.Init();
		_expByMaterial = 0;
		_curExp = _equipItemClient.ItemInfo.mExp;
		_targetExp = _curExp;
		for (int i = 0; i < _res_Equip_Reinforce.mListMaterial.Count; i++)
		{
			// Removes the materials the server reports as used from the local inventory.
			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().ConsumeMaterial(_res_Equip_Reinforce.mListMaterial[i].mIdx, _res_Equip_Reinforce.mListMaterial[i].mCnt);
		}
		// The server's exp becomes the saved exp, and the preview resets to it with no materials
		// selected.
		_equipItemClient.ItemInfo.mExp = _res_Equip_Reinforce.mItemExp;
		_curExp = _equipItemClient.ItemInfo.mExp;
		_targetExp = _curExp;
		refreshEquipItemIcon();
		refreshCurLevelAndExp();
		_res_Equip_Reinforce = null;
	}

	private void onResultEnhance()
	{
		// Cleared before OnClick_Exit so that call is not blocked by the progress guard.
		_isProgressing = false;
		MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPage("UICityTopMenu", "enableMenu");
		// An item that has reached its max level closes the popup, as it cannot be enhanced
		// further.
		if (_equipItemClient.EnhanceLevel >= _equipItemClient.EnhanceMaxLevel)
		{
			OnClick_Exit();
			return;
		}
		refreshEquipMaterialList(_equipItemClient.ItemData.MajorParts, _equipItemClient.ItemIdx);
		refreshMaterialList(ITEMTYPE.ENHANCESTONE);
		initActivatedMaterialItemList();
	}

	/// <summary>
	/// Equipment exp comes from a table by star grade 1 to 7, with grade 1 for any other value,
	/// scaled by its own enhance level.
	/// </summary>
	private int getMaterialExp(BaseItem_Client selectedItem)
	{
		float num = 0f;
		if (selectedItem.ItemType == ITEMTYPE.EQUIPMENT)
		{
			switch (selectedItem.StarLevel)
			{
			case 1:
				num = (float)Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.EQUIPMENTEXP_1);
				break;
			case 2:
				num = (float)Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.EQUIPMENTEXP_2);
				break;
			case 3:
				num = (float)Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.EQUIPMENTEXP_3);
				break;
			case 4:
				num = (float)Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.EQUIPMENTEXP_4);
				break;
			case 5:
				num = (float)Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.EQUIPMENTEXP_5);
				break;
			case 6:
				num = (float)Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.EQUIPMENTEXP_6);
				break;
			case 7:
				num = (float)Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.EQUIPMENTEXP_7);
				break;
			default:
				num = (float)Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.EQUIPMENTEXP_1);
				break;
			}
			// Example: base 100, rate 0.1 and enhance level 3 gives 100 * (1 + 0.1 * 2) = 120.
			num *= 1f + (float)Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.EXPRATEPERENHANCELV) * ((float)selectedItem.EnhanceLevel - 1f);
		}
		else if (selectedItem.ItemType == ITEMTYPE.ENHANCESTONE)
		{
			// Stones use grades 2 to 7 with grade 2 as the fallback and no level scaling; other
			// item types give 0.
			switch (selectedItem.StarLevel)
			{
			case 2:
				num = (float)Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.ENHANCESTONEEXP_2);
				break;
			case 3:
				num = (float)Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.ENHANCESTONEEXP_3);
				break;
			case 4:
				num = (float)Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.ENHANCESTONEEXP_4);
				break;
			case 5:
				num = (float)Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.ENHANCESTONEEXP_5);
				break;
			case 6:
				num = (float)Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.ENHANCESTONEEXP_6);
				break;
			case 7:
				num = (float)Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.ENHANCESTONEEXP_7);
				break;
			default:
				num = (float)Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.ENHANCESTONEEXP_2);
				break;
			}
		}
		// The fractional part is truncated.
		return (int)num;
	}

	/// <summary>
	/// Gold per material by star grade 1 to 7; any other grade uses the grade 1 cost.
	/// </summary>
	private int getMaterialCost(int starGrade)
	{
		switch (starGrade)
		{
		case 1:
			return (int)Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.ENHANCECOST_1);
		case 2:
			return (int)Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.ENHANCECOST_2);
		case 3:
			return (int)Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.ENHANCECOST_3);
		case 4:
			return (int)Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.ENHANCECOST_4);
		case 5:
			return (int)Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.ENHANCECOST_5);
		case 6:
			return (int)Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.ENHANCECOST_6);
		case 7:
			return (int)Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.ENHANCECOST_7);
		default:
			return (int)Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.ENHANCECOST_1);
		}
	}
}
