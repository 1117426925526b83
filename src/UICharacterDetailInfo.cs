/*
 * Fills a popup's stat rows from one character's properties, or from two characters side by side.
 * SetInfo writes seventeen stats in a fixed order, and a running index picks the row for each one.
 * With only one character, each row shows that character's value in white. With a second
 * character, each row also gets that character's value, a colour that shows which side is lower,
 * and a matching comparison icon.
 */
using UnityEngine;

public class UICharacterDetailInfo : BasePopup
{
	/// <summary>
	/// Row widgets that SetInfo fills in its call order: row 0 is attack and row 16 is dark
	/// resistance.
	/// </summary>
	[SerializeField] protected UIGameAbilitySimpleInfo[] _abilities;
	/// <summary>
	/// Comparison icons that line up by index with _abilities; they are used only when a second
	/// character is given.
	/// </summary>
	[SerializeField] protected UISprite[] _compareImgs;
	
    /// <summary>
    /// Clears each element and then both arrays, so the popup stops referencing its row and icon
    /// widgets.
    /// </summary>
    protected void destroy()
    {
		if (null != _abilities)
		{
			for (int i=0; i<_abilities.Length; ++i)
				_abilities[i] = null;
			_abilities = null;
		}

		if (null != _compareImgs)
		{
			for (int i=0; i<_compareImgs.Length; ++i)
				_compareImgs[i] = null;
			_compareImgs = null;
		}
	}

	// 스탯창 업데이트 (인덱스, 어빌리티)
	void setAbility (int index, ABILITY abilityID, float value)
	{
		// An index outside the array is ignored, so if there are fewer rows than stats, the
		// trailing stats are dropped without error.
		if (index < 0 || index >= _abilities.Length) return;
		
		_abilities[index].Init(abilityID, value, Color.white, Color.white);
	}

	void setAbility (int index, ABILITY abilityID, float value, float otherValue)
	{
		// Same index guard as the single-value overload; every later step relies on index being a
		// valid row.
		if (index < 0 || index >= _abilities.Length) return;
		Color color = Color.white;
		// Lower than the other side gives green, higher gives red, and equal stays white; for
		// example, 100 against 120 is green and shows "icon_big".
		if (value < otherValue) color = Color.green;
		else if (value > otherValue) color = Color.red;

		_abilities[index].InitWithComparison(abilityID, value, otherValue, Color.white, Color.white, color);

		// The icon array may be shorter than the row array; such rows still get their colour, but
		// no icon.
		if (index >= _compareImgs.Length) return;
		// The icon is hidden when the two values are equal; in that case its sprite name is left
		// as it was.
		_compareImgs[index].gameObject.SetActive(value != otherValue);
		if (value < otherValue) _compareImgs[index].spriteName = "icon_big";
		else if (value > otherValue) _compareImgs[index].spriteName = "icon_small";
    }

	public void SetInfo (CharacterProperty charProp, CharacterProperty otherCharProp = null)
	{
		// Each call below post-increments index, so moving or removing a block shifts every later
		// stat onto a different row widget.
		int index = 0;

		// A null second character selects the plain overload; the same test is repeated for every
		// stat.
		if (null == otherCharProp)
			setAbility(index++, ABILITY.INC_ATTACK, charProp.GetAttackPower(false, false, false));
		else setAbility(index++, ABILITY.INC_ATTACK, charProp.GetAttackPower(false, false, false), otherCharProp.GetAttackPower(false, false, false));

		if (null == otherCharProp)
			setAbility(index++, ABILITY.INC_CRITICALHITCHANCE, charProp.GetCriticalHitChance(MONSTERTYPE.Max));
		else setAbility(index++, ABILITY.INC_CRITICALHITCHANCE, charProp.GetCriticalHitChance(MONSTERTYPE.Max), otherCharProp.GetCriticalHitChance(MONSTERTYPE.Max));

		if (null == otherCharProp)
			setAbility(index++, ABILITY.INC_CRITICALDAMAGE, charProp.GetCriticalDamage());
		else setAbility(index++, ABILITY.INC_CRITICALDAMAGE, charProp.GetCriticalDamage(), otherCharProp.GetCriticalDamage());
		
		if (null == otherCharProp)
			setAbility(index++, ABILITY.INC_PENETRATEDMG, charProp.GetPenetrateDmg());
		else setAbility(index++, ABILITY.INC_PENETRATEDMG, charProp.GetPenetrateDmg(), otherCharProp.GetPenetrateDmg());
		
		if (null == otherCharProp)
			setAbility(index++, ABILITY.INC_RESISTCC, charProp.GetAbilityMgr().INC_RESISTCC);
		else setAbility(index++, ABILITY.INC_RESISTCC, charProp.GetAbilityMgr().INC_RESISTCC, otherCharProp.GetAbilityMgr().INC_RESISTCC);
		
		if (null == otherCharProp)
			setAbility(index++, ABILITY.INC_PVPATTACK, charProp.GetAbilityMgr().INC_PVPATTACK);
		else setAbility(index++, ABILITY.INC_PVPATTACK, charProp.GetAbilityMgr().INC_PVPATTACK, otherCharProp.GetAbilityMgr().INC_PVPATTACK);

		if (null == otherCharProp)
			setAbility(index++, ABILITY.INC_BOSSATTACK, charProp.GetAbilityMgr().INC_BOSSATTACK);
		else setAbility(index++, ABILITY.INC_BOSSATTACK, charProp.GetAbilityMgr().INC_BOSSATTACK, otherCharProp.GetAbilityMgr().INC_BOSSATTACK);

		if (null == otherCharProp)
			setAbility(index++, ABILITY.INC_CORPSATTACK, charProp.GetAbilityMgr().INC_CORPSATTACK);
		else setAbility(index++, ABILITY.INC_CORPSATTACK, charProp.GetAbilityMgr().INC_CORPSATTACK, otherCharProp.GetAbilityMgr().INC_CORPSATTACK);

		if (null == otherCharProp)
			setAbility(index++, ABILITY.INC_LIFE, charProp.GetLife());
		else setAbility(index++, ABILITY.INC_LIFE, charProp.GetLife(), otherCharProp.GetLife());
		
		if (null == otherCharProp)
			setAbility(index++, ABILITY.INC_ARMOR, charProp.GetBaseArmorPower(false, false, false));
		else setAbility(index++, ABILITY.INC_ARMOR, charProp.GetBaseArmorPower(false, false, false), otherCharProp.GetBaseArmorPower(false, false, false));

		if (null == otherCharProp)
			setAbility(index++, ABILITY.DEC_CRITICALHITCHANCE, charProp.GetResistCriticalHitChance());
		else setAbility(index++, ABILITY.DEC_CRITICALHITCHANCE, charProp.GetResistCriticalHitChance(), otherCharProp.GetResistCriticalHitChance());
		
		if (null == otherCharProp)
			setAbility(index++, ABILITY.DEC_CRITICALDAMAGE, charProp.GetResistCriticalDamage());
		else setAbility(index++, ABILITY.DEC_CRITICALDAMAGE, charProp.GetResistCriticalDamage(), otherCharProp.GetResistCriticalDamage());
		
		// For the five element resistances, the single branch uses the character's own Level,
		// while the comparison branch calls each side's GetElementArmorPower with the other
		// character's Level.
		if (null == otherCharProp)
			setAbility(index++, ABILITY.INC_RESISTFIRE, charProp.GetElementArmorPower(ELEMENTTYPE.FIRE, charProp.Level));
		else setAbility(index++, ABILITY.INC_RESISTFIRE, charProp.GetElementArmorPower(ELEMENTTYPE.FIRE, otherCharProp.Level), otherCharProp.GetElementArmorPower(ELEMENTTYPE.FIRE, charProp.Level));
		
		if (null == otherCharProp)
			setAbility(index++, ABILITY.INC_RESISTICE, charProp.GetElementArmorPower(ELEMENTTYPE.ICE, charProp.Level));
		else setAbility(index++, ABILITY.INC_RESISTICE, charProp.GetElementArmorPower(ELEMENTTYPE.ICE, otherCharProp.Level), otherCharProp.GetElementArmorPower(ELEMENTTYPE.ICE, charProp.Level) );
		
		if (null == otherCharProp)
			setAbility(index++, ABILITY.INC_RESISTPOISON, charProp.GetElementArmorPower(ELEMENTTYPE.POISON, charProp.Level));
		else setAbility(index++, ABILITY.INC_RESISTPOISON, charProp.GetElementArmorPower(ELEMENTTYPE.POISON, otherCharProp.Level), otherCharProp.GetElementArmorPower(ELEMENTTYPE.POISON, charProp.Level));
		
		if (null == otherCharProp)
			setAbility(index++, ABILITY.INC_RESISTELEC, charProp.GetElementArmorPower(ELEMENTTYPE.ELECTRICITY, charProp.Level));
		else setAbility(index++, ABILITY.INC_RESISTELEC, charProp.GetElementArmorPower(ELEMENTTYPE.ELECTRICITY, otherCharProp.Level), otherCharProp.GetElementArmorPower(ELEMENTTYPE.ELECTRICITY, charProp.Level));
		
		if (null == otherCharProp)
			setAbility(index++, ABILITY.INC_RESISTDARK, charProp.GetElementArmorPower(ELEMENTTYPE.DARK, charProp.Level));
		else setAbility(index++, ABILITY.INC_RESISTDARK, charProp.GetElementArmorPower(ELEMENTTYPE.DARK, otherCharProp.Level), otherCharProp.GetElementArmorPower(ELEMENTTYPE.DARK, charProp.Level));
    }
}
