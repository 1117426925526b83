/*
 * Wraps one owned equipment piece by pairing its instance record (ItemInfo: lock flag, experience,
 * rolled ability values, reforge and random option ids) with its static table row (ItemData).
 * Enhance level is derived from star grade and experience, then feeds the main and random sub
 * ability values. Names, reforge bonuses, option rows and formula constants come from DataMgr, and
 * equipped state comes from the active preset in GameMgr.
 */
using masquerade_netmodule;

public class EquipItem_Client : BaseItem_Client
{
	public ItemInfo_Equip ItemInfo;
	public EquipItemData	ItemData;

	public override int ItemID { get { return ItemData.Index; } set { ItemInfo.mID = value; } }
	public override long ItemIdx { get { return ItemInfo.mIdx; } set { ItemInfo.mIdx = value; } }

	public override string Name { get { return Singleton<DataMgr>.Inst.GetStringNameData(ItemData.StringIndex); } }

	public override int EnhanceMaxLevel { get { return ItemData.EnhanceLV_Max; } }
	public override int MaxStarGrade { get { return ItemData.StarGrade_Max; } }

	/// <summary>
	/// The lock is stored as a byte where any nonzero value means locked, and the setter writes 1
	/// or 0.
	/// </summary>
	public override bool IsLock { get { return ItemInfo.mLock != 0; } set { ItemInfo.mLock = (byte)(value ? 1 : 0); } }
	public override bool IsSell { get { return ItemData.IsSell; } }
	public override ITEMTYPE ItemType { get { return ItemData.ItemType; } }
	/// <summary>
	/// Equipment does not stack: the count is always 1 and assignments are ignored.
	/// </summary>
	public override short ItemCnt { get { return 1; } set { } }
	public override int SellingPrice { get { return ItemData.SellingGold; } }
	public override string AtlasName { get { return ItemData.AtlasName; } }
	public override string ResourceName { get { return ItemData.ResourceName; } }
	public override bool IsEquipped
	{
		get
		{
			// With no active preset, nothing counts as equipped.
			if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.UsingPresetInfo == null)
			{
				return false;
			}

			// The preset holds one slot per MinorParts value, and this item is equipped when the
			// slot for its part stores this item's ItemIdx.
			return ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.UsingPresetInfo.mEquipItem[(int)ItemData.MinorParts] == ItemIdx;
		}
	}

	public override int EnhanceLevel
	{
		get
		{
			int level = GlobalFunction.GetItemEnhanceLevel(ItemData.StarGrade, ItemInfo.mExp);
            // Clamps the level to the table maximum; for example, a computed level 12 with
            // EnhanceLV_Max 10 yields 10.
            return level > ItemData.EnhanceLV_Max ? ItemData.EnhanceLV_Max : level;

        }
	}

	public ABILITY MainAbilityType { get { return ItemData.MainAbility_Type; } }
	public float MainAbilityValue
	{
		get
		{
			ReforgeData data = Singleton<DataMgr>.Inst.GetReforgeData(ItemInfo.mReforgeID);
			// Level 1 or below adds no growth. For example, base 100, Enhance_Growth 5 and level 3
			// give 100 + 5*2 = 110, plus Reforge_Growth when mReforgeID resolves to reforge data,
			// otherwise nothing.
			return ItemInfo.mMainAbilityValue + (EnhanceLevel > 1 ? ItemData.Enhance_Growth * (EnhanceLevel - 1) : 0) + (data != null ? data.Reforge_Growth : 0);
		}
	}
	public float MainAbilityValueWithoutReforge
	{
		get
		{
			return ItemInfo.mMainAbilityValue + (EnhanceLevel > 1 ? ItemData.Enhance_Growth * (EnhanceLevel - 1) : 0);
		}
	}
	public bool IsGoodMainAbility
	{
		get
		{
			// An ability is good when the rolled value lies in the top fifth of the table range;
			// min 10 and max 20 give a threshold of 10 + 10*0.8 = 18.
			return ItemInfo.mMainAbilityValue >= ItemData.MainAbility_Value_Min + (ItemData.MainAbility_Value_Max - ItemData.MainAbility_Value_Min) * 0.8f;
		}
	}

	public int FixedSubAbilityCount { get { return ItemInfo.mSubAbilityValue.Length; } }
	public ABILITY GetFixedSubAbilityType(int index)
	{
		if (index < 0 || index >= ItemData.StructSUBABILITY.Length)
		{
			return ABILITY.NONE;
		}

		return ItemData.StructSUBABILITY[index].SubAbility_Type;
	}
	public float GetFixedSubAbilityValue(int index)
	{
		if (index < 0 || index >= ItemInfo.mSubAbilityValue.Length)
		{
			return 0;
		}

		return ItemInfo.mSubAbilityValue[index];
	}
	public bool IsGoodFixedSubAbility(int index)
	{
		// Uses the same top-fifth threshold as IsGoodMainAbility, measured against the sub ability
		// range of the table entry at this index.
		return GetFixedSubAbilityValue(index) >= ItemData.StructSUBABILITY[index].SubAbility_Value_Min + (ItemData.StructSUBABILITY[index].SubAbility_Value_Max - ItemData.StructSUBABILITY[index].SubAbility_Value_Min) * 0.8f;
	}

	public int RandomSubAbilityCount { get { return ItemInfo.mRandomAbilityID.Length; } }
	public ABILITY GetRandomSubAbilityType(int index)
	{
		if (index < 0 || index >= ItemInfo.mRandomAbilityID.Length)
		{
			return ABILITY.NONE;
		}

		// Each random slot stores an option id, and an id with no option row yields NONE.
		RandomOptionData data = Singleton<DataMgr>.Inst.GetRandomOptionData(ItemInfo.mRandomAbilityID[index]);
		if (data == null)
		{
			return ABILITY.NONE;
		}

		return data.Ability_Type;
	}
	public float GetRandomSubAbilityValue(int index, int enhanceLevel = 0)
	{
		if (index < 0 || index >= ItemInfo.mRandomAbilityValue.Length)
		{
			return 0;
		}

		RandomOptionData data = Singleton<DataMgr>.Inst.GetRandomOptionData(ItemInfo.mRandomAbilityID[index]);
		if (data == null)
		{
			return 0;
		}

		// A non-positive enhanceLevel falls back to the item's own EnhanceLevel. Growth is added
		// once per full step of the formula value: level 7 with a step of 3 gives 7/3 = 2.33,
		// truncated to 2, so the result is value + growth*2.
		return ItemInfo.mRandomAbilityValue[index] + data.Ability_Growth * (int)((float)(enhanceLevel <= 0 ? EnhanceLevel : enhanceLevel) / Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.RANDOMOPTION_ENHANCELV));
	}
	public bool IsGoodRandomSubAbility(int index)
	{
		if (index < 0 || index >= ItemInfo.mRandomAbilityValue.Length)
		{
			return false;
		}

		RandomOptionData data = Singleton<DataMgr>.Inst.GetRandomOptionData(ItemInfo.mRandomAbilityID[index]);
		if (data == null)
		{
			return false;
		}

		// The threshold uses the option row's own min and max rather than the equipment table.
		return ItemInfo.mRandomAbilityValue[index] >= data.Ability_MinValue + (data.Ability_MaxValue - data.Ability_MinValue) * 0.8f;
	}
}
