/*
 * Popup describing one EquipItem_Client taken from paramList[0]. refreshUI draws the icon at its
 * data's maximum enhance level, the main, fixed and random abilities, and set bonus info.
 * OnClick_ShowOtherOption rerolls the item's random values through
 * ItemMgr.MakeEquipItemInRandomValue and redraws everything.
 */
using UnityEngine;
using System;


public class UIPopupAlbumEquipSimpleInfo : BasePopup
{
#pragma warning disable 649
	[SerializeField] UIGameItemIconInfo _equipItemIconInfo;

	[SerializeField] UIGameAbilityContainer _abilityContainer;
	[SerializeField] UIGameSetItemAbilityInfo _setAbilityContainer;
#pragma warning restore 649
	EquipItem_Client _equipItemClient;

	/// <summary>
	/// 초기화.
	/// </summary>
	public override bool Init(params object[] paramList)
	{
		try
		{
			_isFakePage = false;
			
			_equipItemClient = (EquipItem_Client)paramList[0];
			// A null item ends Init with false; an argument of another type makes the cast throw
			// instead.
			if(_equipItemClient == null)
				return false;
		
			refreshUI();
			return true;
		}
		catch(Exception e)
		{
			CrashReportToolWrapper.LogHandledException(e);
			return false;
		}
	}
	
	void refreshUI()
	{
		showEquipItem();
		refreshAbility();
		refreshSetAbility();
	}
	
	void showEquipItem()
	{
		_equipItemIconInfo.InitByDataID(_equipItemClient.ItemID, false, false);
		// The icon shows the maximum enhance level from the item data.
		_equipItemIconInfo.SetEnhanceLevel(_equipItemClient.ItemData.EnhanceLV_Max);
	}
	
	void refreshAbility()
	{
		_abilityContainer.Init();
		
		// 메인 능력치
		_abilityContainer.SetMainAbility(0, _equipItemClient.ItemData.MainAbility_Type, _equipItemClient.MainAbilityValue, _equipItemClient.IsGoodMainAbility);
		
		// Only non-NONE types take a row, so rows stay packed: fixed types [A, NONE, B] fill rows
		// 0 and 1, and random abilities continue at row 2.
		int abilityIdx = 0;
		ABILITY ability = ABILITY.NONE;
		
		// 고정 
		for(int i = 0; i < _equipItemClient.FixedSubAbilityCount; ++i)
		{
			ability = _equipItemClient.GetFixedSubAbilityType(i);
			if(ability == ABILITY.NONE)
				continue;
			_abilityContainer.SetFixedSubAbility(abilityIdx, ability, 
				_equipItemClient.GetFixedSubAbilityValue(i), _equipItemClient.IsGoodFixedSubAbility(i));
			abilityIdx++;
		}
		
		// 랜덤
		for(int i = 0; i < _equipItemClient.RandomSubAbilityCount; ++i)
		{
			ability = _equipItemClient.GetRandomSubAbilityType(i);
			if(ability == ABILITY.NONE)
				continue;
			_abilityContainer.SetRandomSubAbility(abilityIdx, ability, 
				_equipItemClient.GetRandomSubAbilityValue(i), _equipItemClient.IsGoodRandomSubAbility(i));
			abilityIdx++;
		}
		
		// Sorted after every row is filled.
		_abilityContainer.Sort();
	}
	
	void refreshSetAbility()
	{
		// Passes the set index, how many pieces of that set the user holds, and whether this item
		// is equipped.
		_setAbilityContainer.Init(_equipItemClient.ItemData.SetIndex, 
			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetSetItemPieceCount(_equipItemClient.ItemData.SetIndex),
			_equipItemClient.IsEquipped);
	}
	
	public void OnClick_ShowOtherOption()
	{
		// Passed by ref, so the helper can replace the item before the redraw reads it.
		ItemMgr.MakeEquipItemInRandomValue(ref _equipItemClient);
		refreshUI();
	}
}
