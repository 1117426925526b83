/*
 * Supplies a character's combat stats, choosing the source on each read by CharType: NPCs read
 * their NPCData record, while every other type reads the experience-table row for its level and,
 * inside it, the stat group for its class. The plain properties return base values only. The Get
 * methods add bonuses from the shared AbilityMgr, mostly as (base + flat bonus) * (1 +
 * multiplier), and the armor methods turn armor or resistance into a reduction ratio against the
 * attacker's level using factors from DataMgr. Each constructor fills only the fields its type
 * needs, so a getter works only when CharType matches the constructor used.
 */
using System;
using UnityEngine;

public class CharacterProperty
{
    private RELATION_TYPE _relation;    // 내가 소속되어있는 진영

    // Player
	private EXPData _expData;
	/// <summary>
	/// Null when the NPC constructor was used; the non-NPC branches read CharacterClass,
	/// CharacterGrade and Index from it.
	/// </summary>
	private PCData _pcData;
    /// <summary>
    /// Null when the PC constructor was used, so every branch that reads it is guarded by CharType
    /// == NPC.
    /// </summary>
    private NPCData _npcData;
    /// <summary>
    /// Created by both constructors and never replaced, so the bonus values it holds apply to every
    /// Get method for the object's whole life.
    /// </summary>
    private AbilityMgr _abilityMgr;

    /// <summary>
    /// A public field that every getter checks on every call. Changing it after construction
    /// switches which data source is read, but it does not fill the fields that the new type needs.
    /// </summary>
    public CHARACTERTYPE CharType = CHARACTERTYPE.PC;

    // 생성자
    public CharacterProperty(PCData data, int level)
    {
        CharType = CHARACTERTYPE.PC;
        // Mathf.Max raises a level of 0 or below to 1, so the row for level 1 is loaded instead of
        // asking DataMgr for a level below 1.
        _expData = Singleton<DataMgr>.Inst.GetExpData(Mathf.Max(level, 1));
        _pcData = data;
        _abilityMgr = new AbilityMgr();
    }
    /// <summary>
    /// Leaves _expData and _pcData null; none of the NPC branches read them.
    /// </summary>
    public CharacterProperty(NPCData data)
    {
        CharType = CHARACTERTYPE.NPC;
        _npcData = data;
        _abilityMgr = new AbilityMgr();
    }

    /// <summary>
    /// Stores the side the character belongs to. No stat calculation in this class reads it.
    /// </summary>
    public RELATION_TYPE Relation 
    {
        get { return _relation; }
        set { _relation = value; }
    }

    public void UpdateCharLevel(int level)
    {
        // Compares against Level, which for a PC is the Index of the loaded row. Because the
        // reload clamps to 1, a request for level 0 reloads row 1 on every call, since Index 1
        // never equals 0. For an NPC the comparison uses the NPC's own level, and any reload only
        // changes _expData, which the NPC branches do not read.
        if (this.Level != level)
            _expData = Singleton<DataMgr>.Inst.GetExpData(Mathf.Max(level, 1));
    }

    public PCData GetPCData()
    {
        return _pcData;
    }
    public NPCData GetNPCData()
    {
        return _npcData;
    }

    private EXPData.CLASSSTATGROUP getExpData(CHARACTERCLASS charClass)
	{
		// Slots in the class stat array start at class value 2. A class whose enum value is 2 uses
		// slot 0, and value 3 uses slot 1. A class value below 2 gives a negative index, and the
		// array access then throws IndexOutOfRangeException.
		return _expData.StructCLASSSTATGROUP[(int)charClass - 2];
	}
    public AbilityMgr GetAbilityMgr()
    {
        return _abilityMgr;
    }

    /// <summary>
    /// Reads the Index of whichever record matches CharType.
    /// </summary>
    public int ID
    {
        get 
        {
            if (CharType == CHARACTERTYPE.NPC)
                return _npcData.Index;
            else
                return _pcData.Index;
        }
    }

    public CHARACTERCLASS CharClass
    {
        get
        {
            // NPCs always report CHARACTERCLASS.NPC, so getExpData is reached only on non-NPC
            // paths, with the class taken from _pcData.
            if (CharType == CHARACTERTYPE.NPC)
                return CHARACTERCLASS.NPC;
            else
                return _pcData.CharacterClass;
        }
    }
	public int Level
	{
		get
        {
            if (CharType == CHARACTERTYPE.NPC)
                return _npcData.Level;
            else
                return _expData.Index;
		}
	}
	public int Exp
	{
		get
        {
            if (CharType == CHARACTERTYPE.NPC)
                return 0;
            else
                return _expData.Accumulate_EXP;
		}
	}
	public CHARACTERGRADE Grade
	{
		get
        {
            if (CharType == CHARACTERTYPE.NPC)
                return _npcData.CharacterGrade;
            else
                return _pcData.CharacterGrade;
		}
	}
    public FACTIONTYPE Faction
    {
        get
        {
            if (CharType == CHARACTERTYPE.NPC)
                return (FACTIONTYPE)_npcData.Faction;
            else
                return FACTIONTYPE.PC;
        }
    }

	public float Life
	{
		get
        {
            if (CharType == CHARACTERTYPE.NPC)
                return _npcData.Life;
            else
                return getExpData(CharClass).Life;
		}
	}
	public float Attack
	{
		get
        {
            // A BOT takes its class attack scaled by a fresh random factor between 0.9 and 1.0 on
            // every read, so 100 reads as anything from 90 to 100 and two reads can differ. An NPC
            // reads 0 here because its attack comes from the AttackMin to AttackMax range in
            // GetAttackPower.
            if (CharType == CHARACTERTYPE.BOT)
                return getExpData(CharClass).Attack * Singleton<RandomNumber>.Inst.NextFloat(0.9f, 1.0f);
            else if (CharType == CHARACTERTYPE.NPC)
                return 0;
            else
                return getExpData(CharClass).Attack;
		}
	}
    /// <summary>
    /// Only NPCs have an attack range; every other type reads 0 and uses Attack instead.
    /// </summary>
    public float AttackMin
    {
        get
        {
            if (CharType == CHARACTERTYPE.NPC)
                return _npcData.AttackMin;
            else
                return 0;
        }
    }
    public float AttackMax
    {
        get
        {
            if (CharType == CHARACTERTYPE.NPC)
                return _npcData.AttackMax;
            else
                return 0;
        }
    }
	public float Armor
	{
		get
        {
            if (CharType == CHARACTERTYPE.NPC)
                return _npcData.Armor;
            else
                return getExpData(CharClass).Armor;
		}
	}
    /// <summary>
    /// The element attack and element resistance properties below return table values only for
    /// NPCs. Any other type reads 0, so its element values come from AbilityMgr bonuses alone.
    /// </summary>
    public float ElementAttack_Fire
    {
        get
        {
            if (CharType == CHARACTERTYPE.NPC)
                return _npcData.ElementAttack_Fire;
            else
                return 0;
        }
    }
    public float ElementAttack_Ice
    {
        get
        {
            if (CharType == CHARACTERTYPE.NPC)
                return _npcData.ElementAttack_Ice;
            else
                return 0;
        }
    }
    public float ElementAttack_Poison
    {
        get
        {
            if (CharType == CHARACTERTYPE.NPC)
                return _npcData.ElementAttack_Poison;
            else
                return 0;
        }
    }
    public float ElementAttack_Electricity
    {
        get
        {
            if (CharType == CHARACTERTYPE.NPC)
                return _npcData.ElementAttack_Electricity;
            else
                return 0;
        }
    }
    public float ElementAttack_Dark
    {
        get
        {
            if (CharType == CHARACTERTYPE.NPC)
                return _npcData.ElementAttack_Dark;
            else
                return 0;
        }
    }
    public float ElementAttack_Light
    {
        get
        {
            if (CharType == CHARACTERTYPE.NPC)
                return _npcData.ElementAttack_Light;
            else
                return 0;
        }
    }
    public float ElementResistance_Fire
    {
        get
        {
            if (CharType == CHARACTERTYPE.NPC)
                return _npcData.ElementResistance_Fire;
            else
                return 0;
        }
    }
    public float ElementResistance_Ice
    {
        get
        {
            if (CharType == CHARACTERTYPE.NPC)
                return _npcData.ElementResistance_Ice;
            else
                return 0;
        }
    }
    public float ElementResistance_Poison
    {
        get
        {
            if (CharType == CHARACTERTYPE.NPC)
                return _npcData.ElementResistance_Poison;
            else
                return 0;
        }
    }
    public float ElementResistance_Electricity
    {
        get
        {
            if (CharType == CHARACTERTYPE.NPC)
                return _npcData.ElementResistance_Electricity;
            else
                return 0;
        }
    }
    public float ElementResistance_Dark
    {
        get
        {
            if (CharType == CHARACTERTYPE.NPC)
                return _npcData.ElementResistance_Dark;
            else
                return 0;
        }
    }
    public float ElementResistance_Light
    {
        get
        {
            if (CharType == CHARACTERTYPE.NPC)
                return _npcData.ElementResistance_Light;
            else
                return 0;
        }
    }

	public float ChanceToBlock
	{
		get
        {
            if (CharType == CHARACTERTYPE.NPC)
                return _npcData.ChanceToBlock;
            else
                return getExpData(CharClass).ChanceToBlock;
		}
	}

	public float CriticalHitChance
	{
		get
        {
            if (CharType == CHARACTERTYPE.NPC)
                return _npcData.CriticalHitChance;
            else
                return getExpData(CharClass).CriticalHitChance;
		}
	}
	public float CriticalDamage
	{
		get
        {
            if (CharType == CHARACTERTYPE.NPC)
                return _npcData.CiriticalDamage;
            else
                return getExpData(CharClass).CriticalDamage;
		}
	}

	public float Resist_CriticalHitChance
	{
		get
        {
            // NPCs have no base critical resistance, so only the AbilityMgr values count for them
            // in GetResistCriticalHitChance and GetResistCriticalDamage.
            if (CharType == CHARACTERTYPE.NPC)
                return 0;
            else
                return getExpData(CharClass).Resist_CriticalHitChance;
		}
	}
	public float Resist_CriticalDamage
	{
		get
        {
            if (CharType == CHARACTERTYPE.NPC)
                return 0;
            else
                return getExpData(CharClass).Resist_CriticalDamage;
		}
	}

	public float MoveSpeed
	{
		get
        {
            if (CharType == CHARACTERTYPE.NPC)
                return _npcData.MoveSpeed;
            else
                return getExpData(CharClass).MoveSpeed;
		}
	}
	public float AttackSpeed
	{
		get
        {
            if (CharType == CHARACTERTYPE.NPC)
                return _npcData.AttackSpeed;
            else
                return getExpData(CharClass).AttackSpeed;
		}
	}
    public MOVETYPE MoveType
    {
        get
        {
            // The NPC's stored move type number is cast to the enum; every other type walks.
            if (CharType == CHARACTERTYPE.NPC)
                return (MOVETYPE)_npcData.MoveType;
            else
                return MOVETYPE.WALK;
        }
    }
	
	public float LifePerSec
	{
		get
        {
            if (CharType == CHARACTERTYPE.NPC)
                return _npcData.LifePerSecond;
            else
                return getExpData(CharClass).LifePerSec;
		}
	}

	public float GetMoveSpeed()
	{
		// The multiplier is a fraction added to 1. With base 5, a flat bonus of 1 and a multiplier
		// of 0.2, the result is 6 * 1.2 = 7.2.
		return (MoveSpeed + _abilityMgr.INC_MOVESPEED) * (1 + _abilityMgr.MULTIPLY_MOVESPEED);
	}
	public float GetAttackSpeed()
	{
		return (AttackSpeed + _abilityMgr.INC_ATTACKSPEED) * (1 + _abilityMgr.MULTIPLY_ATTACKSPEED);
	}
    public float GetChanceToBlock()
    {
        // Block chance takes only the flat bonus, with no multiplier.
        return (ChanceToBlock + _abilityMgr.INC_CHANCETOBLOCK);
    }

    // 아래는 중요한 부분
	public float GetLife()
	{
        // A non-NPC uses the usual (base + flat) * (1 + multiplier) formula. An NPC ignores its
        // life bonuses in both branches below.
        if (CharType != CHARACTERTYPE.NPC)
            return (Life + _abilityMgr.INC_LIFE) * (1 + _abilityMgr.MULTIPLY_LIFE);
        else
        {
            // On a WorldBoss stage every NPC reports the boss's full HP from GameMgr instead of
            // its own table life. Every other stage type falls through to the table value.
            switch (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.StageType)
            {
                case STAGE_TYPE.WorldBoss:
                    return ImmortalMonoBehaviourSingleton<GameMgr>.Inst.WorldBossFullHP;
            }
            return Life;
        }
	}
	public float GetLifePerSec()
	{
		return (LifePerSec + _abilityMgr.INC_LIFEPERSEC) * (1 + _abilityMgr.MULTIPLY_LIFEPERSEC);
	}
    public float GetAttackPower(bool isPvP = false, bool isCorpsBattle = false, bool isBoss = false)
    {
        // An NPC rolls a random value between its minimum and maximum attack, ignoring the battle
        // flags and all ability bonuses.
        if (CharType == CHARACTERTYPE.NPC)
            return Singleton<RandomNumber>.Inst.NextFloat(AttackMin, AttackMax);
        // The flags are checked in the order PvP, corps, boss, and only the first true flag adds
        // its extra flat bonus. With Attack 100, INC_ATTACK 20, INC_PVPATTACK 10 and multiplier
        // 0.5, PvP gives (100 + 20 + 10) * 1.5 = 195.
        if ( isPvP )
            return (Attack + _abilityMgr.INC_ATTACK + _abilityMgr.INC_PVPATTACK) * (1 + _abilityMgr.MULTIPLY_ATTACK);
        else if ( isCorpsBattle )
            return (Attack + _abilityMgr.INC_ATTACK + _abilityMgr.INC_CORPSATTACK) * (1 + _abilityMgr.MULTIPLY_ATTACK);
        else if ( isBoss )
            return (Attack + _abilityMgr.INC_ATTACK + _abilityMgr.INC_BOSSATTACK) * (1 + _abilityMgr.MULTIPLY_ATTACK);
        else
            return (Attack + _abilityMgr.INC_ATTACK) * (1 + _abilityMgr.MULTIPLY_ATTACK);
    }
    public float GetBaseArmorPower( bool isPvP = false, bool isCorpsBattle = false, bool isBoss = false)
    {
        // Uses the same flag priority as GetAttackPower. It has no NPC branch, so any type gets
        // the mode-specific flat armor bonus.
        if (isPvP)
            return (Armor + _abilityMgr.INC_ARMOR + _abilityMgr.INC_PVPARMOR) * (1 + _abilityMgr.MULTIPLY_ARMOR);
        else if (isCorpsBattle)
            return (Armor + _abilityMgr.INC_ARMOR + _abilityMgr.INC_CORPSARMOR) * (1 + _abilityMgr.MULTIPLY_ARMOR);
        else if (isBoss)
            return (Armor + _abilityMgr.INC_ARMOR + _abilityMgr.INC_BOSSARMOR) * (1 + _abilityMgr.MULTIPLY_ARMOR);
        else
            return (Armor + _abilityMgr.INC_ARMOR) * (1 + _abilityMgr.MULTIPLY_ARMOR);
    }
    /// <summary>
    /// Returns a reduction ratio rather than an armor amount: armor / (attacker level * factor +
    /// armor). For positive inputs the result lies in [0, 1). With armor 300, level 10 and factor
    /// 30, the result is 300 / (300 + 300) = 0.5.
    /// </summary>
    public float GetArmorPower(bool isPvP, bool isCorpsBattle, bool isBoss, int attackerLevel)
    {
        if (CharType == CHARACTERTYPE.NPC)
        {
            // An NPC ignores the mode flags and the mode-specific armor bonuses, applying only the
            // general armor bonus and multiplier.
            float ArmorPower = (Armor + _abilityMgr.INC_ARMOR) * (1 + _abilityMgr.MULTIPLY_ARMOR);
            return ArmorPower / (attackerLevel * Singleton<DataMgr>.Inst.Factor_Armor + ArmorPower);
        }
        else if (isPvP)
        {
            // In PvP the attacker's level is replaced with 1, so it has no effect. Only the armor
            // and the separate PvP factor shape the rate.
            attackerLevel = 1;

            float Armor = GetBaseArmorPower(isPvP, isCorpsBattle, isBoss);
            float DefeseRate = (float)(Armor / (attackerLevel * Singleton<DataMgr>.Inst.Factor_Armor_PvP + Armor));
            // The cap is looked up by this character's own Level. For example, a computed rate of
            // 0.7 with a cap of 0.6 returns 0.6.
            float LimitedDefeseRate = (float)Singleton<DataMgr>.Inst.GetFormulaValueByLevel(FORMULA.LIMIT_DEFRATE, Level);
            if (DefeseRate > LimitedDefeseRate)
                DefeseRate = (float)LimitedDefeseRate;

            return DefeseRate;
        }
        else
        {
            // Outside PvP, a non-NPC's mode-specific armor goes into the same ratio an NPC uses,
            // with the attacker's real level.
            float ArmorPower = GetBaseArmorPower(isPvP, isCorpsBattle, isBoss);
            return ArmorPower / (attackerLevel * Singleton<DataMgr>.Inst.Factor_Armor + ArmorPower);
        }
    }

    public float GetPenetrateDmg()
    {
        // This and the four rate getters below return only the AbilityMgr value, since no base
        // stat exists for them.
        return (_abilityMgr.INC_PENETRATEDMG);
    }
    public float GetMeleeDamageRate()
    {
        return (_abilityMgr.INC_MELEEDAMAGERATE);
    }
    public float GetRangeDamageRate()
    {
        return (_abilityMgr.INC_RANGEDAMAGERATE);
    }
    public float GetResistMeleeRate()
    {
        return (_abilityMgr.INC_RESISTMELEERATE);
    }
    public float GetResistRangeRate()
    {
        return (_abilityMgr.INC_RESISTRANGERATE);
    }

    public float GetElementAttackPower(ELEMENTTYPE elementType)
    {
        // The default label shares the fire case, so an element without its own case is computed
        // as fire. The all-element bonus is added in every case.
        switch (elementType)
        {
            case ELEMENTTYPE.FIRE:
            default:
                return ElementAttack_Fire + _abilityMgr.INC_FIREDAMAGE + _abilityMgr.INC_ALLELEMENTDAMAGE;
            case ELEMENTTYPE.ICE:
                return ElementAttack_Ice + _abilityMgr.INC_ICEDAMAGE +  _abilityMgr.INC_ALLELEMENTDAMAGE;
            case ELEMENTTYPE.POISON:
                return ElementAttack_Poison + _abilityMgr.INC_POISONDAMAGE + _abilityMgr.INC_ALLELEMENTDAMAGE;
            case ELEMENTTYPE.ELECTRICITY:
                return ElementAttack_Electricity + _abilityMgr.INC_ELECDAMAGE +  _abilityMgr.INC_ALLELEMENTDAMAGE;
            case ELEMENTTYPE.DARK:
                return ElementAttack_Dark + _abilityMgr.INC_DARKDAMAGE + _abilityMgr.INC_ALLELEMENTDAMAGE;
        }
    }
    
    public float GetElementArmorPower(ELEMENTTYPE elementType, int attackerLevel) 
    {
        float ElementArmor = 0.0f;

        // The default also falls into the fire case here. The all-element resistance bonus is
        // added in every case before the ratio below is taken.
        switch (elementType)
        {
            case ELEMENTTYPE.FIRE:
            default:
                ElementArmor = ElementResistance_Fire + _abilityMgr.INC_RESISTFIRE + _abilityMgr.INC_RESISTALLELEMENT;
                break;
            case ELEMENTTYPE.ICE:
                ElementArmor = ElementResistance_Ice + _abilityMgr.INC_RESISTICE + _abilityMgr.INC_RESISTALLELEMENT;
                break;
            case ELEMENTTYPE.POISON:
                ElementArmor = ElementResistance_Poison + _abilityMgr.INC_RESISTPOISON + _abilityMgr.INC_RESISTALLELEMENT;
                break;
            case ELEMENTTYPE.ELECTRICITY:
                ElementArmor = ElementResistance_Electricity + _abilityMgr.INC_RESISTELEC + _abilityMgr.INC_RESISTALLELEMENT;
                break;
            case ELEMENTTYPE.DARK:
                ElementArmor = ElementResistance_Dark + _abilityMgr.INC_RESISTDARK + _abilityMgr.INC_RESISTALLELEMENT;
                break;
        }
        // Resistance over resistance plus attacker level times Factor_Element. Example:
        // resistance 20, level 10, factor 2 gives 20/(20 + 20) = 0.5. A negative result is clamped to
        // zero below; zero resistance with a zero level or zero factor divides zero by zero.
        ElementArmor = (ElementArmor) / (attackerLevel * Singleton<DataMgr>.Inst.Factor_Element + ElementArmor);
        if (ElementArmor < 0.0f)
            ElementArmor = 0.0f;
        return ElementArmor;
    }

    public float GetCriticalHitChance(MONSTERTYPE mobType = MONSTERTYPE.Max)
    {
        // The default argument MONSTERTYPE.Max matches no case, so it adds no type-specific bonus;
        // NORMAL adds none either.
        float result = CriticalHitChance + _abilityMgr.INC_CRITICALHITCHANCE;
        switch(mobType)
        {
            case MONSTERTYPE.HUMAN:
                result += _abilityMgr.INC_CRITICALHITCHANCETOHUMAN;
                break;
            case MONSTERTYPE.GIANT:
                result += _abilityMgr.INC_CRITICALHITCHANCETOGIANT;
                break;
            case MONSTERTYPE.CORPS: 
                result += _abilityMgr.INC_CRITICALHITCHANCETOCORPS;
                break;
        }
        return result;
    }
    public float GetResistCriticalHitChance()
    {
        // Both DEC_ values are added to the base, so a larger DEC_ value raises the resistance
        // this returns.
        return (Resist_CriticalHitChance + _abilityMgr.DEC_CRITICALHITCHANCE);
    }
    public float GetCriticalDamage()
    {
        // Adds only the flat bonus, with no multiplier.
        return (CriticalDamage + _abilityMgr.INC_CRITICALDAMAGE);
    }
    public float GetResistCriticalDamage()
    {
        return (Resist_CriticalDamage + _abilityMgr.DEC_CRITICALDAMAGE);
    }
    public float GetSkillDmgRate()
    {
        return (_abilityMgr.INC_SKILLDMGRATE);
    }
    public float GetSkillDmgRate( SKILLTYPE skillType)
    {
        // A skill type without a case returns 0 rather than the general skill rate.
        switch(skillType)
        {
            case SKILLTYPE.BASE:
                return (_abilityMgr.INC_BASESKILLDMGRATE);
            case SKILLTYPE.MOUNT:
                return (_abilityMgr.INC_MOUNTDMGRATE);
            case SKILLTYPE.SWIPEUP:
                return (_abilityMgr.INC_SWIPEUPDMGRATE);
            case SKILLTYPE.SWIPEDOWN:
                return (_abilityMgr.INC_SWIPEDOWNDMGRATE);
        }
        return 0.0f;
    }
    public float GetSkillDmgRate(ABILITY abil)
    {
        // Maps each of the fifteen numbered ABILITY entries to its own field; any other ABILITY
        // value returns 0. The two overloads below follow the same pattern for critical chance and
        // critical damage.
        switch ( abil )
        {
            case ABILITY.INC_SKILLDMGRATE1:     return _abilityMgr.INC_SKILLDMGRATE1;
            case ABILITY.INC_SKILLDMGRATE2:     return _abilityMgr.INC_SKILLDMGRATE2;
            case ABILITY.INC_SKILLDMGRATE3:     return _abilityMgr.INC_SKILLDMGRATE3;
            case ABILITY.INC_SKILLDMGRATE4:     return _abilityMgr.INC_SKILLDMGRATE4;
            case ABILITY.INC_SKILLDMGRATE5:     return _abilityMgr.INC_SKILLDMGRATE5;
            case ABILITY.INC_SKILLDMGRATE6:     return _abilityMgr.INC_SKILLDMGRATE6;
            case ABILITY.INC_SKILLDMGRATE7:     return _abilityMgr.INC_SKILLDMGRATE7;
            case ABILITY.INC_SKILLDMGRATE8:     return _abilityMgr.INC_SKILLDMGRATE8;
            case ABILITY.INC_SKILLDMGRATE9:     return _abilityMgr.INC_SKILLDMGRATE9;
            case ABILITY.INC_SKILLDMGRATE10:    return _abilityMgr.INC_SKILLDMGRATE10;
            case ABILITY.INC_SKILLDMGRATE11:    return _abilityMgr.INC_SKILLDMGRATE11;
            case ABILITY.INC_SKILLDMGRATE12:    return _abilityMgr.INC_SKILLDMGRATE12;
            case ABILITY.INC_SKILLDMGRATE13:    return _abilityMgr.INC_SKILLDMGRATE13;
            case ABILITY.INC_SKILLDMGRATE14:    return _abilityMgr.INC_SKILLDMGRATE14;
            case ABILITY.INC_SKILLDMGRATE15:    return _abilityMgr.INC_SKILLDMGRATE15;
        }
        return 0.0f;
    }
    public float GetCriticalHitChance(ABILITY abil)
    {
        switch (abil)
        {
            case ABILITY.INC_SKILLCRITICALHITCHANCE1:   return _abilityMgr.INC_SKILLCRITICALHITCHANCE1;
            case ABILITY.INC_SKILLCRITICALHITCHANCE2:   return _abilityMgr.INC_SKILLCRITICALHITCHANCE2;
            case ABILITY.INC_SKILLCRITICALHITCHANCE3:   return _abilityMgr.INC_SKILLCRITICALHITCHANCE3;
            case ABILITY.INC_SKILLCRITICALHITCHANCE4:   return _abilityMgr.INC_SKILLCRITICALHITCHANCE4;
            case ABILITY.INC_SKILLCRITICALHITCHANCE5:   return _abilityMgr.INC_SKILLCRITICALHITCHANCE5;
            case ABILITY.INC_SKILLCRITICALHITCHANCE6:   return _abilityMgr.INC_SKILLCRITICALHITCHANCE6;
            case ABILITY.INC_SKILLCRITICALHITCHANCE7:   return _abilityMgr.INC_SKILLCRITICALHITCHANCE7;
            case ABILITY.INC_SKILLCRITICALHITCHANCE8:   return _abilityMgr.INC_SKILLCRITICALHITCHANCE8;
            case ABILITY.INC_SKILLCRITICALHITCHANCE9:   return _abilityMgr.INC_SKILLCRITICALHITCHANCE9;
            case ABILITY.INC_SKILLCRITICALHITCHANCE10:  return _abilityMgr.INC_SKILLCRITICALHITCHANCE10;
            case ABILITY.INC_SKILLCRITICALHITCHANCE11:  return _abilityMgr.INC_SKILLCRITICALHITCHANCE11;
            case ABILITY.INC_SKILLCRITICALHITCHANCE12:  return _abilityMgr.INC_SKILLCRITICALHITCHANCE12;
            case ABILITY.INC_SKILLCRITICALHITCHANCE13:  return _abilityMgr.INC_SKILLCRITICALHITCHANCE13;
            case ABILITY.INC_SKILLCRITICALHITCHANCE14:  return _abilityMgr.INC_SKILLCRITICALHITCHANCE14;
            case ABILITY.INC_SKILLCRITICALHITCHANCE15:  return _abilityMgr.INC_SKILLCRITICALHITCHANCE15;
        }
        return 0.0f;
    }
    public float GetCriticalDamage(ABILITY abil)
    {
        switch (abil)
        {
            case ABILITY.INC_SKILLCRITICALDAMAGE1:     return _abilityMgr.INC_SKILLCRITICALDAMAGE1;
            case ABILITY.INC_SKILLCRITICALDAMAGE2:     return _abilityMgr.INC_SKILLCRITICALDAMAGE2;
            case ABILITY.INC_SKILLCRITICALDAMAGE3:     return _abilityMgr.INC_SKILLCRITICALDAMAGE3;
            case ABILITY.INC_SKILLCRITICALDAMAGE4:     return _abilityMgr.INC_SKILLCRITICALDAMAGE4;
            case ABILITY.INC_SKILLCRITICALDAMAGE5:     return _abilityMgr.INC_SKILLCRITICALDAMAGE5;
            case ABILITY.INC_SKILLCRITICALDAMAGE6:     return _abilityMgr.INC_SKILLCRITICALDAMAGE6;
            case ABILITY.INC_SKILLCRITICALDAMAGE7:     return _abilityMgr.INC_SKILLCRITICALDAMAGE7;
            case ABILITY.INC_SKILLCRITICALDAMAGE8:     return _abilityMgr.INC_SKILLCRITICALDAMAGE8;
            case ABILITY.INC_SKILLCRITICALDAMAGE9:     return _abilityMgr.INC_SKILLCRITICALDAMAGE9;
            case ABILITY.INC_SKILLCRITICALDAMAGE10:    return _abilityMgr.INC_SKILLCRITICALDAMAGE10;
            case ABILITY.INC_SKILLCRITICALDAMAGE11:    return _abilityMgr.INC_SKILLCRITICALDAMAGE11;
            case ABILITY.INC_SKILLCRITICALDAMAGE12:    return _abilityMgr.INC_SKILLCRITICALDAMAGE12;
            case ABILITY.INC_SKILLCRITICALDAMAGE13:    return _abilityMgr.INC_SKILLCRITICALDAMAGE13;
            case ABILITY.INC_SKILLCRITICALDAMAGE14:    return _abilityMgr.INC_SKILLCRITICALDAMAGE14;
            case ABILITY.INC_SKILLCRITICALDAMAGE15:    return _abilityMgr.INC_SKILLCRITICALDAMAGE15;
        }
        return 0.0f;
    }

    public float GetDmgRateByMobType(MONSTERTYPE mobType)
    {
        switch (mobType)
        {
            // Placing default with NORMAL gives every monster type without a case, including Max,
            // the normal-monster rate.
            default:
            case MONSTERTYPE.NORMAL:
                return _abilityMgr.INC_DMGRATETONORMAL;
            case MONSTERTYPE.GIANT:
                return _abilityMgr.INC_DMGRATETOGIANT;
            case MONSTERTYPE.HUMAN:
                return _abilityMgr.INC_DMGRATETOHUMAN;
            case MONSTERTYPE.CORPS:
                return _abilityMgr.INC_DMGRATETOCORPS;
        }
    }

    public float GetActivateCCRate()
    {
        // Starts from 1, so the bonus acts as a fraction. A non-NPC adds its ability bonus, while
        // an NPC uses its table value instead. A bonus of -0.3 gives 0.7, and -1.5 gives -0.5,
        // which is clamped to 0.
        float total = 1.0f + (CharType != CHARACTERTYPE.NPC ? _abilityMgr.INC_ACTIVATECC : _npcData.Activate_CC);
        return total < 0.0f ? 0.0f : total ;
    }

    public float GetResistancePushed()
    {
        // Each resistance getter from here on adds a per-effect AbilityMgr value to a general
        // crowd-control resistance. That general value comes from AbilityMgr for a non-NPC and
        // from the NPC record for an NPC. A negative total is clamped to 0.
        float total = _abilityMgr.RESISTANCEPUSHED + (CharType != CHARACTERTYPE.NPC ? _abilityMgr.INC_RESISTCC : _npcData.Resist_CC);
        return total < 0.0f ? 0.0f : total ;
    }
    public float GetResistancePulled()
    {
        float total = _abilityMgr.RESISTANCEPULLED + (CharType != CHARACTERTYPE.NPC ? _abilityMgr.INC_RESISTCC : _npcData.Resist_CC);
        return total < 0.0f ? 0.0f : total;
    }
    public float GetResistanceAirborne()
    {
        float total = _abilityMgr.RESISTANCEAIRBORNE + (CharType != CHARACTERTYPE.NPC ? _abilityMgr.INC_RESISTCC : _npcData.Resist_CC);
        return total < 0.0f ? 0.0f : total;
    }
    public float GetResistanceDown()
    {
        float total = _abilityMgr.RESISTANCEDOWN + (CharType != CHARACTERTYPE.NPC ? _abilityMgr.INC_RESISTCC : _npcData.Resist_CC);
        return total < 0.0f ? 0.0f : total;
    }
    public float GetResistanceFalled()
    {
        float total = _abilityMgr.RESISTANCEFALLED + (CharType != CHARACTERTYPE.NPC ? _abilityMgr.INC_RESISTCC : _npcData.Resist_CC);
        return total < 0.0f ? 0.0f : total;
    }
    public float GetResistanceRolled()
    {
        float total = _abilityMgr.RESISTANCEROLLED + (CharType != CHARACTERTYPE.NPC ? _abilityMgr.INC_RESISTCC : _npcData.Resist_CC);
        return total < 0.0f ? 0.0f : total;
    }
    public float GetResistanceThrown()
    {
        float total = _abilityMgr.RESISTANCETHROWN + (CharType != CHARACTERTYPE.NPC ? _abilityMgr.INC_RESISTCC : _npcData.Resist_CC);
        return total < 0.0f ? 0.0f : total ;
    }
    public float GetResistanceDamaged()
    {
        float total = _abilityMgr.RESISTANCEDAMAGED + (CharType != CHARACTERTYPE.NPC ? _abilityMgr.INC_RESISTCC : _npcData.Resist_CC);
        return total < 0.0f ? 0.0f : total;
    }
    public float GetResistanceStunphysical()
    {
        float total = _abilityMgr.RESISTANCESTUNPHYSICAL + (CharType != CHARACTERTYPE.NPC ? _abilityMgr.INC_RESISTCC : _npcData.Resist_CC);
        return total < 0.0f ? 0.0f : total ;
    }
    public float GetResistanceStunfrozen()
    {
        float total = _abilityMgr.RESISTANCESTUNFROZEN + (CharType != CHARACTERTYPE.NPC ? _abilityMgr.INC_RESISTCC : _npcData.Resist_CC);
        // The same pattern as the getters above, for the frozen-stun effect.
        return total < 0.0f ? 0.0f : total;
    }
}
