/*
 * Read-only popup for one equipment item: Init takes the item and returns false when it is null,
 * and refreshUI then fills the icon, enhance level and progress, abilities and set bonus in that
 * order. It offers no item actions, and OnClick_Confirm only hides the object. The enhance label,
 * progress bar and rate label are each checked for null before use.
 */
using Log;
using UnityEngine;

public class UIPopupEquipItemSimpleInfo : BasePopup
{
	[SerializeField]
	private UIBaseItemIconInfo _equipItemIconInfo;

	[SerializeField]
	private UILabel _lblEnhanceLevel;

	[SerializeField]
	private UIProgressBar _progressEnhanceExp;

	[SerializeField]
	private UILabel _lblEnhaceExpRate;

	[SerializeField]
	private UIGameAbilityContainer _abilityContainer;

	[SerializeField]
	private UIGameSetItemAbilityInfo _setAbilityContainer;

	private EquipItem_Client _equipItemClient;

	public override bool Init(params object[] paramList)
	{
		try
		{
			_isFakePage = false;
			_equipItemClient = (EquipItem_Client)paramList[0];
			// A null item fails Init here instead of throwing later inside refreshUI.
			if (_equipItemClient == null)
			{
				return false;
			}
			refreshUI();
			return true;
		}
		catch (System.Exception ex)
		{
			CrashReportToolWrapper.LogHandledException(ex);
			return false;
		}
	}

	private void refreshUI()
	{
		showEquipItem();
		refreshEnhanceLv();
		refreshAbility();
		refreshSetAbility();
	}

	private void OnDestroy()
	{
		_equipItemIconInfo = null;
		_lblEnhanceLevel = null;
		_progressEnhanceExp = null;
		_lblEnhaceExpRate = null;
		_abilityContainer = null;
		_setAbilityContainer = null;
	}

	private void showEquipItem()
	{
		// An equipped item with a nonzero index is drawn from its instance; otherwise the icon is
		// built from the data ID and, when it is a UIGameItemIconInfo, the item's enhance and
		// reforge levels are copied onto it.
		if (_equipItemClient.IsEquipped && _equipItemClient.ItemIdx != 0)
		{
			_equipItemIconInfo.InitByIID(_equipItemClient.ItemIdx, false, false);
			return;
		}
		_equipItemIconInfo.InitByDataID(_equipItemClient.ItemID, false, false);
		UIGameItemIconInfo uIGameItemIconInfo = _equipItemIconInfo as UIGameItemIconInfo;
		if (uIGameItemIconInfo != null)
		{
			uIGameItemIconInfo.SetEnhanceLevel(_equipItemClient.EnhanceLevel);
			ReforgeData reforgeData = Singleton<DataMgr>.Inst.GetReforgeData(_equipItemClient.ItemInfo.mReforgeID);
			if (reforgeData != null)
			{
				uIGameItemIconInfo.SetReforgeLevel(reforgeData.Level);
			}
		}
	}

	private void refreshEnhanceLv()
	{
		if (_lblEnhanceLevel != null)
		{
			_lblEnhanceLevel.text = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(109052), _equipItemClient.EnhanceLevel, _equipItemClient.ItemData.EnhanceLV_Max);
		}
		if (_equipItemClient.EnhanceLevel >= _equipItemClient.ItemData.EnhanceLV_Max)
		{
			if (_progressEnhanceExp != null)
			{
				_progressEnhanceExp.value = 1f;
			}
			if (_lblEnhaceExpRate != null)
			{
				_lblEnhaceExpRate.text = "Max";
			}
		}
		else
		{
			// Same modulo progress as the detail popup: mExp 250 with 100 per grade gives a
			// half-filled bar and "50%".
			float num = (float)_equipItemClient.ItemInfo.mExp % (float)GlobalFunction.GetItemEnhanceExpPerStarGrade(_equipItemClient.StarLevel);
			if (_progressEnhanceExp != null)
			{
				_progressEnhanceExp.value = num / (float)GlobalFunction.GetItemEnhanceExpPerStarGrade(_equipItemClient.StarLevel);
			}
			if (_lblEnhaceExpRate != null)
			{
				_lblEnhaceExpRate.text = Text.Str((100f * _progressEnhanceExp.value).ToString("#,0"), "%");
			}
		}
	}

	private void refreshAbility()
	{
		_abilityContainer.Init();
		_abilityContainer.SetMainAbility(0, _equipItemClient.ItemData.MainAbility_Type, _equipItemClient.MainAbilityValue, _equipItemClient.IsGoodMainAbility);
		// num advances only for sub-abilities whose type is not 0, so skipped types leave no gaps
		// in the slots.
		int num = 0;
		ABILITY aBILITY = ABILITY.NONE;
		for (int i = 0; i < _equipItemClient.FixedSubAbilityCount; i++)
		{
			aBILITY = _equipItemClient.GetFixedSubAbilityType(i);
			if (aBILITY != 0)
			{
				_abilityContainer.SetFixedSubAbility(num++, aBILITY, _equipItemClient.GetFixedSubAbilityValue(i), _equipItemClient.IsGoodFixedSubAbility(i));
			}
		}
		for (int j = 0; j < _equipItemClient.RandomSubAbilityCount; j++)
		{
			aBILITY = _equipItemClient.GetRandomSubAbilityType(j);
			if (aBILITY != 0)
			{
				_abilityContainer.SetRandomSubAbility(num++, aBILITY, _equipItemClient.GetRandomSubAbilityValue(j, 0), _equipItemClient.IsGoodRandomSubAbility(j));
			}
		}
        _abilityContainer.Sort();
	}

	private void refreshSetAbility()
	{
		// The set bonus display gets the set index, how many pieces of that set the item manager
		// counts, and whether this item is equipped.
		_setAbilityContainer.Init(_equipItemClient.ItemData.SetIndex, ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetSetItemPieceCount(_equipItemClient.ItemData.SetIndex), _equipItemClient.IsEquipped);
	}

	public void OnClick_Confirm()
	{
		// Confirm only deactivates the popup's object.
		base.gameObject.SetActive(false);
	}
}
