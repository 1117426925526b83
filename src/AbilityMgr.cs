/*
 * Keeps a running total for each character ability as a public float field and builds those totals
 * from game data: a mask's main and sub abilities, set bonuses counted from a list of equipped
 * items, per-item sub-abilities, and passive skills. Every source goes through AddAbility into
 * applyAbility, whose switch matches an ABILITY value to the field of the same name and adds or
 * subtracts the amount. Totals only move by the amounts passed in and are never recomputed from
 * the data, so a full rebuild has to start from ResetAbilityList. Lookups go through the shared
 * Singleton<DataMgr> instance, and IDs it has no data for are skipped.
 */
using System.Collections.Generic;
using masquerade_netmodule;


/// <summary>
/// The only state is the public fields below, and callers read them directly after the Add methods
/// have run. Each field is a plain sum of every amount applied to it, with no clamping, so it can
/// drop below zero if more is subtracted than was added. Its unit (flat amount, rate or multiplier)
/// is whatever the data tables supply. Each field is paired by name with one ABILITY member and one
/// case in applyAbility. A new field needs that case and a zeroing line in ResetAbilityList, or it
/// never receives data or keeps its sum across resets.
/// </summary>
public class AbilityMgr
{
    // 공격력 증가 (Attack Power)
    public float INC_ATTACK = 0;

    // 방어력 증가 (Defense Power)
    public float INC_ARMOR = 0;

    // 생명력 증가 (Life Force Or HP)
    public float INC_LIFE = 0;

    // 관통량 증가
    public float INC_PENETRATEDMG = 0;

    // 이동속도 증가 (Move Speed)
    public float INC_MOVESPEED = 0;

    // 치명타 확률 증가 (Critical Hit Chance)
    public float INC_CRITICALHITCHANCE = 0;

    // 치명타 대미지 증가 (Critical Damage)
    public float INC_CRITICALDAMAGE = 0;

    // 공격속도 증가 (Attack Speed)
    public float INC_ATTACKSPEED = 0;

    // 타입별 근거리 대미지 증가 (Melee Damage)
    public float INC_MELEEDAMAGERATE = 0;

    // 타입별 원거리 대미지 증가 (Ranged Damage)
    public float INC_RANGEDAMAGERATE = 0;

    // 방어 확률 증가 (Block Chance)
    public float INC_CHANCETOBLOCK = 0;

    // CC기 저항 증가
    public float INC_RESISTCC = 0;

    // CC기 발동 증가
    public float INC_ACTIVATECC = 0;

    // 대인 공격력 증가
    public float INC_PVPATTACK = 0;

    // 대인 방어력 증가
    public float INC_PVPARMOR = 0;

    // 군단 공격력 증가
    public float INC_CORPSATTACK = 0;

    // 군단 방어력 증가
    public float INC_CORPSARMOR = 0;

    // 보스 공격력 증가
    public float INC_BOSSATTACK = 0;

    // 보스 방어력 증가
    public float INC_BOSSARMOR = 0;

    // 화 속성 공격력 증가
    public float INC_FIREDAMAGE = 0;

    // 빙 속성 공격력 증가
    public float INC_ICEDAMAGE = 0;

    // 독 속성 공격력 증가
    public float INC_POISONDAMAGE = 0;

    // 전 속성 공격력 증가
    public float INC_ELECDAMAGE = 0;

    // 암 속성 공격력 증가
    public float INC_DARKDAMAGE = 0;

    // 화전용 증폭데미지증가
    public float INC_ALLELEMENTDAMAGE = 0;

    // 화 속성 방어력 증가
    public float INC_RESISTFIRE = 0;

    // 빙 속성 방어력 증가
    public float INC_RESISTICE = 0;

    // 독 속성 방어력 증가
    public float INC_RESISTPOISON = 0;

    // 전 속성 방어력 증가
    public float INC_RESISTELEC = 0;

    // 암 속성 방어력 증가
    public float INC_RESISTDARK = 0;

    // 화전용 증폭데미지 저항
    public float INC_RESISTALLELEMENT = 0;

    // n초당 생명력 회복
    public float INC_LIFEPERSEC = 0;

    // 몬스터중 일반몹데미지증가
    public float INC_DMGRATETONORMAL = 0;

    // 몬스터중 거인들 데미지증가
    public float INC_DMGRATETOGIANT = 0;

    // 몬스터중 인간형들 데미지증가
    public float INC_DMGRATETOHUMAN = 0;

    // 몬스터중 군단 데미지증가
    public float INC_DMGRATETOCORPS = 0;

    // 연타 최대횟수 증가
    public float INC_STACKAQUIRE = 0;

    // 자동 연타량 증가
    public float INC_AUTOSTACKAQUIRE = 0;

    // 회복력 증가
    public float INC_RECOVERYHP = 0;

    // 기본 공격력 증가
    public float INC_BASESKILLDMGRATE = 0;

    // 탈 것 공격력 증가
    public float INC_MOUNTDMGRATE = 0;

    // 상승 일격 공격력 증가
    public float INC_SWIPEUPDMGRATE = 0;

    // 하강 일격 공격력 증가
    public float INC_SWIPEDOWNDMGRATE = 0;

    // Q슬롯 스킬 데미지
    public float INC_SKILLDMGRATE1 = 0;

    // Q슬롯 스킬 치명타 확률 증가
    public float INC_SKILLCRITICALHITCHANCE1 = 0;

    // Q슬롯 스킬 치명타 데미지 증가
    public float INC_SKILLCRITICALDAMAGE1 = 0;

    // W슬롯 스킬 데미지
    public float INC_SKILLDMGRATE2 = 0;

    // W슬롯 스킬 치명타 확률 증가
    public float INC_SKILLCRITICALHITCHANCE2 = 0;

    // W슬롯 스킬 치명타 데미지 증가
    public float INC_SKILLCRITICALDAMAGE2 = 0;

    // E슬롯 스킬 데미지
    public float INC_SKILLDMGRATE3 = 0;

    // E슬롯 스킬 치명타 확률 증가
    public float INC_SKILLCRITICALHITCHANCE3 = 0;

    // E슬롯 스킬  치명타 데미지 증가
    public float INC_SKILLCRITICALDAMAGE3 = 0;

    // R슬롯 스킬 데미지
    public float INC_SKILLDMGRATE4 = 0;

    // R슬롯 스킬 치명타 확률 증가
    public float INC_SKILLCRITICALHITCHANCE4 = 0;

    // R슬롯 스킬  치명타 데미지 증가
    public float INC_SKILLCRITICALDAMAGE4 = 0;

    // 액티브 스킬5번데미지
    public float INC_SKILLDMGRATE5 = 0;

    // 액티브 스킬5번치명타확률증가
    public float INC_SKILLCRITICALHITCHANCE5 = 0;

    // 액티브 스킬5번치명타데미지증가
    public float INC_SKILLCRITICALDAMAGE5 = 0;
    /// <summary>
    /// Slots 6 through 15 repeat the three-field pattern of slots 1 to 5: damage rate, critical
    /// chance and critical damage. They are summed and reset the same way, and the numeric suffix
    /// is the only thing that ties each field to its enum case.
    /// </summary>
    public float INC_SKILLDMGRATE6 = 0;
    public float INC_SKILLCRITICALHITCHANCE6 = 0;
    public float INC_SKILLCRITICALDAMAGE6 = 0;
    public float INC_SKILLDMGRATE7 = 0;
    public float INC_SKILLCRITICALHITCHANCE7 = 0;
    public float INC_SKILLCRITICALDAMAGE7 = 0;
    public float INC_SKILLDMGRATE8 = 0;
    public float INC_SKILLCRITICALHITCHANCE8 = 0;
    public float INC_SKILLCRITICALDAMAGE8 = 0;
    public float INC_SKILLDMGRATE9 = 0;
    public float INC_SKILLCRITICALHITCHANCE9 = 0;
    public float INC_SKILLCRITICALDAMAGE9 = 0;
    public float INC_SKILLDMGRATE10 = 0;
    public float INC_SKILLCRITICALHITCHANCE10 = 0;
    public float INC_SKILLCRITICALDAMAGE10 = 0;
    public float INC_SKILLDMGRATE11 = 0;
    public float INC_SKILLCRITICALHITCHANCE11 = 0;
    public float INC_SKILLCRITICALDAMAGE11 = 0;
    public float INC_SKILLDMGRATE12 = 0;
    public float INC_SKILLCRITICALHITCHANCE12 = 0;
    public float INC_SKILLCRITICALDAMAGE12 = 0;
    public float INC_SKILLDMGRATE13 = 0;
    public float INC_SKILLCRITICALHITCHANCE13 = 0;
    public float INC_SKILLCRITICALDAMAGE13 = 0;
    public float INC_SKILLDMGRATE14 = 0;
    public float INC_SKILLCRITICALHITCHANCE14 = 0;
    public float INC_SKILLCRITICALDAMAGE14 = 0;
    public float INC_SKILLDMGRATE15 = 0;
    public float INC_SKILLCRITICALHITCHANCE15 = 0;
    public float INC_SKILLCRITICALDAMAGE15 = 0;
    /// <summary>
    /// This unsuffixed total is separate from the numbered slot fields. applyAbility writes it only
    /// for ABILITY.INC_SKILLDMGRATE, so an amount given to a numbered slot never shows up here, and
    /// an amount given here never shows up in a slot.
    /// </summary>
    public float INC_SKILLDMGRATE = 0;

    // 스킬지속시간증가
    public float INC_SKILLLIFETIME = 0;

    // 치명타확률저하저항력증가
    public float DEC_CRITICALHITCHANCE = 0;

    // 치명타대미지저하저항력증가
    public float DEC_CRITICALDAMAGE = 0;

    // 스킬 재사용 대기시간 감소
    public float DEC_SKILLCOOLTIME = 0;

    // 공격력 증가 (배수)
    public float MULTIPLY_ATTACK = 0;

    // 방어력 증가 (배수)
    public float MULTIPLY_ARMOR = 0;

    // 생명력 증가 (배수)
    public float MULTIPLY_LIFE = 0;

    // 치명타 확률 증가 (배수) (kCriticalRatio)
    public float MULTIPLY_CRITICALHITCHANCE = 0;

    // 이동속도 증가 (배수)
    public float MULTIPLY_MOVESPEED = 0;

    // 득전 골드량 증가 (배수)
    public float MULTIPLY_GETGOLD = 0;

    // 득전 경험치량 증가 (배수)
    public float MULTIPLY_EXPGAIN = 0;

    // 스킬 재사용 대기시간 감소 (배수)
    public float MULTIPLY_SKILLCOOLTIME = 0;

    // 인간형 적에게 가하는 타격의 치명타 확률 증가 (배수)
    public float INC_CRITICALHITCHANCETOHUMAN = 0;

    // 거인형 적에게 가하는 타격의 치명타 확률 증가 (배수)
    public float INC_CRITICALHITCHANCETOGIANT = 0;

    // 군단 적에게 가하는 타격의 치명타 확률 증가 (배수)
    public float INC_CRITICALHITCHANCETOCORPS = 0;

    // 공격 속도 증가 (배수)
    public float MULTIPLY_ATTACKSPEED = 0;

    // 주삭적 생명력 회복 증가
    public float MULTIPLY_LIFEPERSEC = 0;

    // 휘발 피해량
    public float DOT_DAMAGE = 0;

    // 회복량
    public float RECOVERY_HP = 0;

    // 원거리 공격피해 감경
    public float INC_RESISTRANGERATE = 0;

    // 근접 공격피해 감경
    public float INC_RESISTMELEERATE = 0;

    // 넉백 대인피해 감경
    public float RESISTANCEPUSHED = 0;

    /// <summary>
    /// Like RESISTANCEPUSHED above, each of these RESISTANCE fields is fed only by its same-named
    /// case in applyAbility and is zeroed in ResetAbilityList. The code gives each one no other
    /// behaviour.
    /// </summary>
    public float RESISTANCEPULLED = 0;

    public float RESISTANCEAIRBORNE = 0;

    public float RESISTANCEDOWN = 0;

    public float RESISTANCEFALLED = 0;

    public float RESISTANCEROLLED = 0;

    public float RESISTANCETHROWN = 0;
    /// <summary>
    /// RESISTANCEDAMAGED and the two stun resistances that follow are accumulated by addition and
    /// subtraction exactly like the other resistances. None of them is capped or normalised here.
    /// </summary>
    public float RESISTANCEDAMAGED = 0;
    public float RESISTANCESTUNPHYSICAL = 0;
    public float RESISTANCESTUNFROZEN = 0;
    /// <summary>
    /// Although this field is prefixed ADD_ rather than INC_, applyAbility treats it the same way:
    /// the amount is added or subtracted, never assigned.
    /// </summary>
    public float ADD_POSERECOVERYTIME = 0;

    // 슈퍼아머
    public float ABILITY_SUPERARMOR = 0;

    // 피격 시 대미지를 입지 않는다
    public float ABILITY_BLOCKDAMAGEDACTION = 0;

    /// <summary>
    /// A new instance starts from the same all-zero state that ResetAbilityList gives before a
    /// rebuild.
    /// </summary>
    public AbilityMgr()
    {
        ResetAbilityList();
    }

    // 장착 가면 능력치 추가
    public void AddMaskAbility(int maskID, bool addValue = true)
    {
        // A mask ID with no data returns null, and then the method changes nothing. addValue is
        // passed unchanged to every AddAbility call, so calling with true and later with false for
        // the same ID applies the identical amounts and then removes them. For example, a mask
        // giving INC_ATTACK 20 takes a field at 5 up to 25 and then back to 5.
        MaskItemData maskItemData = Singleton<DataMgr>.Inst.GetMaskItemData(maskID);
        if(maskItemData != null)
        {
            // Every main-ability entry is applied in array order. applyAbility only adds or
            // subtracts, so the order does not change the totals. Two entries of the same type
            // stack: INC_ARMOR entries of 10 and 15 add 25 in total.
            for (int i = 0; i < maskItemData.StructMAINABILITYGROUP.Length; ++i)
            {
                AddAbility(maskItemData.StructMAINABILITYGROUP[i].MainAbility_Type, maskItemData.StructMAINABILITYGROUP[i].MainAbility_Value, addValue);
            }
            // The sub ability is a single struct, not an array, so each mask applies exactly one
            // extra ability after its main group. It carries the same addValue sign, so removing
            // the mask takes it out too.
            AddAbility(maskItemData.StructSUBABILITYGROUP.SubAbility_Type, maskItemData.StructSUBABILITYGROUP.SubAbility_Value, addValue);
        }
    }
    
    // 장착 세트 아이템 능력치 추가
    public void AddSetAbility(List<int> equipList)
    {
        // A null or empty list returns before any lookup and leaves every total unchanged. Unlike
        // AddMaskAbility, this method has no addValue flag, so set bonuses can only be added.
        // Taking them back out means resetting and rebuilding the totals.
        if(equipList == null || equipList.Count <= 0) { return; }

        // Maps each set index to how many entries of the list belong to that set. Every list entry
        // counts once, so the same item ID listed twice counts as two pieces of its set.
        Dictionary<int, int> setItemCounts = new Dictionary<int, int>();
        EquipItemData setTargetItemData = null;
        for (int i = 0; i < equipList.Count; ++i)
        {
            setTargetItemData = Singleton<DataMgr>.Inst.GetEquipItemData(equipList[i]);
            // An item ID with no equipment data adds to no set's count.
            if (setTargetItemData == null) { continue; }

            // The first item seen for a set index starts its count at 1, and each later one adds
            // 1. For example, items A and B with SetIndex 7 and item C with SetIndex 9 give {7: 2,
            // 9: 1}.
            if (setItemCounts.ContainsKey(setTargetItemData.SetIndex))
            {
                setItemCounts[setTargetItemData.SetIndex] = setItemCounts[setTargetItemData.SetIndex] + 1;
            }
            else
            {
                setItemCounts.Add(setTargetItemData.SetIndex, 1);
            }
        }

        SetData setData = null;
        // The counts are walked with the dictionary's own enumerator. The dictionary is not
        // changed inside the loop, which that enumerator requires.
        Dictionary<int, int>.Enumerator enumerator = setItemCounts.GetEnumerator();
        while(enumerator.MoveNext())
        {
            setData = Singleton<DataMgr>.Inst.GetSetData(enumerator.Current.Key);
            // A set index with no SetData row gives no bonus, however many pieces were counted for
            // it.
            if (setData == null) { continue; }

            for (int i = 0; i < setData.StructSETABILITY.Length; ++i)
            {
                // Each tier is tested on its own against the piece count, so every tier whose
                // EquipAmount is at most the count applies, not only the highest one. With tiers
                // at 2 and 4 pieces and 3 pieces equipped, 2 <= 3 passes and 4 <= 3 fails, so only
                // the 2-piece bonus is added. With 4 pieces, both tiers pass and their amounts
                // stack.
                if(setData.StructSETABILITY[i].EquipAmount <= enumerator.Current.Value)
                {
                    // This call uses AddAbility's default, so set amounts are always added.
                    AddAbility(setData.StructSETABILITY[i].SetAbility_Type, setData.StructSETABILITY[i].SetAbility_Value);
                }
            }
        }
    }
    
    // 장착아이템 부가능력 추가
    public void AddEquipItemAbility(List<ItemSubAbility> itemAbilityList)
    {
        // A null or empty list returns without touching any field.
        if (itemAbilityList == null || itemAbilityList.Count < 1) { return; }

        for (int i = 0; i < itemAbilityList.Count; ++i)
        {
            // subAbilityID is cast straight to ABILITY. An ID that matches no case in
            // applyAbility's switch falls through, because the switch has no default, and no field
            // changes. These amounts are always added.
            AddAbility((ABILITY)itemAbilityList[i].subAbilityID, itemAbilityList[i].ability_value);
        }
    }

    // 장볍 문장 능력치 추가
    public void AddJewelItemAbility(int itemID)
    {

    }

    // 장착 문장 능력치 추가
    public void AddJewelItemListAbility(List<int> itemIDs)
    {
        // A null or empty list returns without any call.
        if(itemIDs == null || itemIDs.Count < 1) { return; }

        for (int i = 0; i < itemIDs.Count; ++i)
        {
            // Each ID is handed to AddJewelItemAbility one at a time. This method adds nothing
            // itself, so what a jewel contributes is decided entirely by that call.
            AddJewelItemAbility(itemIDs[i]);
        }
    }

    // 패시브 스킬 능력치 추가
    public void AddPassiveSkillListAbility(int[] passiveSkillIDs)
    {
        // A null or empty array returns without touching any field.
        if(passiveSkillIDs == null || passiveSkillIDs.Length < 1) { return; }

        PassiveSkillData passiveSkillData = null;
        for (int i = 0; i < passiveSkillIDs.Length; ++i)
        {
            passiveSkillData = Singleton<DataMgr>.Inst.GetPassiveSkillData(passiveSkillIDs[i]);
            // A passive skill ID with no data is skipped, and the remaining IDs are still
            // processed.
            if(passiveSkillData == null) { continue; }

            for (int j = 0; j < passiveSkillData.StructABILITYGROUP.Length; ++j)
            {
                // Only the first element of Ability_Arg is used as the amount, so each entry is
                // expected to carry at least one argument. Passive amounts use the default
                // addValue and are always added.
                AddAbility(passiveSkillData.StructABILITYGROUP[j].Ability_Type, passiveSkillData.StructABILITYGROUP[j].Ability_Arg[0]);
            }
        }
    }

    /// <summary>
    /// This public entry point passes its arguments through to applyAbility unchanged. With
    /// addValue false the same amount is subtracted: INC_LIFE at 100 with 30 added becomes 130, and
    /// removing 30 returns it to 100.
    /// </summary>
    public void AddAbility(ABILITY abil, float value, bool addValue = true)
    {
        applyAbility(abil, value, addValue);
    }

    public static bool IsElementaryAttackPower(ABILITY abil)
    {
        return false;
    }

    public static bool IsRateValueElementary(ABILITY abil)
    {
        return false;
    }

    /// <summary>
    /// Every field is set back to 0 by assignment. Any field missing from this list would keep its
    /// old sum and be counted twice on the next rebuild. For example, a mask's INC_ATTACK 30
    /// applied again without a reset would read 60.
    /// </summary>
    public void ResetAbilityList()
    {
        INC_ATTACK = 0;
        INC_ARMOR = 0;
        INC_LIFE = 0;
        INC_PENETRATEDMG = 0;
        INC_MOVESPEED = 0;
        INC_CRITICALHITCHANCE = 0;
        INC_CRITICALDAMAGE = 0;
        INC_ATTACKSPEED = 0;
        INC_MELEEDAMAGERATE = 0;
        INC_RANGEDAMAGERATE = 0;
        INC_CHANCETOBLOCK = 0;
        INC_RESISTCC = 0;
        INC_ACTIVATECC = 0;
        INC_PVPATTACK = 0;
        INC_PVPARMOR = 0;
        INC_CORPSATTACK = 0;
        INC_CORPSARMOR = 0;
        INC_BOSSATTACK = 0;
        INC_BOSSARMOR = 0;
        INC_FIREDAMAGE = 0;
        INC_ICEDAMAGE = 0;
        INC_POISONDAMAGE = 0;
        INC_ELECDAMAGE = 0;
        INC_DARKDAMAGE = 0;
        INC_ALLELEMENTDAMAGE = 0;
        INC_RESISTFIRE = 0;
        INC_RESISTICE = 0;
        INC_RESISTPOISON = 0;
        INC_RESISTELEC = 0;
        INC_RESISTDARK = 0;
        INC_RESISTALLELEMENT = 0;
        INC_LIFEPERSEC = 0;
        INC_DMGRATETONORMAL = 0;
        INC_DMGRATETOGIANT = 0;
        INC_DMGRATETOHUMAN = 0;
        INC_DMGRATETOCORPS = 0;
        INC_STACKAQUIRE = 0;
        INC_AUTOSTACKAQUIRE = 0;
        INC_RECOVERYHP = 0;
        INC_BASESKILLDMGRATE = 0;
        INC_MOUNTDMGRATE = 0;
        INC_SWIPEUPDMGRATE = 0;
        INC_SWIPEDOWNDMGRATE = 0;
        // The per-slot skill fields for slots 1 to 15 are cleared here in the same order they are
        // declared.
        INC_SKILLDMGRATE1 = 0;
        INC_SKILLCRITICALHITCHANCE1 = 0;
        INC_SKILLCRITICALDAMAGE1 = 0;
        INC_SKILLDMGRATE2 = 0;
        INC_SKILLCRITICALHITCHANCE2 = 0;
        INC_SKILLCRITICALDAMAGE2 = 0;
        INC_SKILLDMGRATE3 = 0;
        INC_SKILLCRITICALHITCHANCE3 = 0;
        INC_SKILLCRITICALDAMAGE3 = 0;
        INC_SKILLDMGRATE4 = 0;
        INC_SKILLCRITICALHITCHANCE4 = 0;
        INC_SKILLCRITICALDAMAGE4 = 0;
        INC_SKILLDMGRATE5 = 0;
        INC_SKILLCRITICALHITCHANCE5 = 0;
        INC_SKILLCRITICALDAMAGE5 = 0;
        INC_SKILLDMGRATE6 = 0;
        INC_SKILLCRITICALHITCHANCE6 = 0;
        INC_SKILLCRITICALDAMAGE6 = 0;
        INC_SKILLDMGRATE7 = 0;
        INC_SKILLCRITICALHITCHANCE7 = 0;
        INC_SKILLCRITICALDAMAGE7 = 0;
        INC_SKILLDMGRATE8 = 0;
        INC_SKILLCRITICALHITCHANCE8 = 0;
        INC_SKILLCRITICALDAMAGE8 = 0;
        INC_SKILLDMGRATE9 = 0;
        INC_SKILLCRITICALHITCHANCE9 = 0;
        INC_SKILLCRITICALDAMAGE9 = 0;
        INC_SKILLDMGRATE10 = 0;
        INC_SKILLCRITICALHITCHANCE10 = 0;
        INC_SKILLCRITICALDAMAGE10 = 0;
        INC_SKILLDMGRATE11 = 0;
        INC_SKILLCRITICALHITCHANCE11 = 0;
        INC_SKILLCRITICALDAMAGE11 = 0;
        INC_SKILLDMGRATE12 = 0;
        INC_SKILLCRITICALHITCHANCE12 = 0;
        INC_SKILLCRITICALDAMAGE12 = 0;
        INC_SKILLDMGRATE13 = 0;
        INC_SKILLCRITICALHITCHANCE13 = 0;
        INC_SKILLCRITICALDAMAGE13 = 0;
        INC_SKILLDMGRATE14 = 0;
        INC_SKILLCRITICALHITCHANCE14 = 0;
        INC_SKILLCRITICALDAMAGE14 = 0;
        INC_SKILLDMGRATE15 = 0;
        INC_SKILLCRITICALHITCHANCE15 = 0;
        INC_SKILLCRITICALDAMAGE15 = 0;
        // The unsuffixed skill damage total is cleared separately from the numbered slots,
        // matching its separate case in applyAbility.
        INC_SKILLDMGRATE = 0;
        INC_SKILLLIFETIME = 0;
        DEC_CRITICALHITCHANCE = 0;
        DEC_CRITICALDAMAGE = 0;
        DEC_SKILLCOOLTIME = 0;
        MULTIPLY_ATTACK = 0;
        MULTIPLY_ARMOR = 0;
        MULTIPLY_LIFE = 0;
        MULTIPLY_CRITICALHITCHANCE = 0;
        MULTIPLY_MOVESPEED = 0;
        MULTIPLY_GETGOLD = 0;
        MULTIPLY_EXPGAIN = 0;
        MULTIPLY_SKILLCOOLTIME = 0;
        INC_CRITICALHITCHANCETOHUMAN = 0;
        INC_CRITICALHITCHANCETOGIANT = 0;
        INC_CRITICALHITCHANCETOCORPS = 0;
        MULTIPLY_ATTACKSPEED = 0;
        MULTIPLY_LIFEPERSEC = 0;
        DOT_DAMAGE = 0;
        RECOVERY_HP = 0;
        INC_RESISTRANGERATE = 0;
        INC_RESISTMELEERATE = 0;
        // The RESISTANCE fields and ADD_POSERECOVERYTIME are cleared together, just as they are
        // declared together.
        RESISTANCEPUSHED = 0;
        RESISTANCEPULLED = 0;
        RESISTANCEAIRBORNE = 0;
        RESISTANCEDOWN = 0;
        RESISTANCEFALLED = 0;
        RESISTANCEROLLED = 0;
        RESISTANCETHROWN = 0;
        RESISTANCEDAMAGED = 0;
        RESISTANCESTUNPHYSICAL = 0;
        RESISTANCESTUNFROZEN = 0;
        ADD_POSERECOVERYTIME = 0;
        ABILITY_SUPERARMOR = 0;
        ABILITY_BLOCKDAMAGEDACTION = 0;
    }

    // 능력치 반영
    private void applyAbility(ABILITY abil, float value, bool addValue = true)
    {
        // Each case adds value when addValue is true and subtracts it when false, then breaks.
        // There is no default, so an ABILITY with no case here, including one cast from an unknown
        // ID, is dropped without error. Nothing is clamped: a negative value with addValue true
        // lowers the total, and INC_ARMOR at 10 with 15 removed becomes -5.
        switch (abil)
        {
            // 공격력 증가 (Attack Power)
            case ABILITY.INC_ATTACK:
                {
                    // The ternary decides only the sign, and the field is always updated with +=.
                    // With INC_ATTACK at 12 and value 8, adding gives 20 and removing gives 12
                    // again. A negative value passed with addValue false therefore raises the
                    // total.
                    INC_ATTACK += (addValue ? value : -value);
                    break;
                }
            // 방어력 증가 (Defense Power)
            case ABILITY.INC_ARMOR:
                {
                    INC_ARMOR += (addValue ? value : -value);
                    break;
                }
            // 생명력 증가 (Life Force Or HP)
            case ABILITY.INC_LIFE:
                {
                    INC_LIFE += (addValue ? value : -value);
                    break;
                }
            // 관통량 증가
            case ABILITY.INC_PENETRATEDMG:
                {
                    INC_PENETRATEDMG += (addValue ? value : -value);
                    break;
                }
            // 이동속도 증가 (Move Speed)
            case ABILITY.INC_MOVESPEED:
                {
                    INC_MOVESPEED += (addValue ? value : -value);
                    break;
                }
            // 치명타 확률 증가 (Critical Hit Chance)
            case ABILITY.INC_CRITICALHITCHANCE:
                {
                    INC_CRITICALHITCHANCE += (addValue ? value : -value);
                    break;
                }
            // 치명타 대미지 증가 (Critical Damage)
            case ABILITY.INC_CRITICALDAMAGE:
                {
                    INC_CRITICALDAMAGE += (addValue ? value : -value);
                    break;
                }
            // 공격속도 증가 (Attack Speed)
            case ABILITY.INC_ATTACKSPEED:
                {
                    INC_ATTACKSPEED += (addValue ? value : -value);
                    break;
                }
            // 타입별 근거리 대미지 증가 (Melee Damage)
            case ABILITY.INC_MELEEDAMAGERATE:
                {
                    INC_MELEEDAMAGERATE += (addValue ? value : -value);
                    break;
                }
            // 타입별 원거리 대미지 증가 (Ranged Damage)
            case ABILITY.INC_RANGEDAMAGERATE:
                {
                    INC_RANGEDAMAGERATE += (addValue ? value : -value);
                    break;
                }
            // 방어 확률 증가 (Block Chance)
            case ABILITY.INC_CHANCETOBLOCK:
                {
                    INC_CHANCETOBLOCK += (addValue ? value : -value);
                    break;
                }
            // CC기 저항 증가
            case ABILITY.INC_RESISTCC:
                {
                    INC_RESISTCC += (addValue ? value : -value);
                    break;
                }
            // CC기 발동 증가
            case ABILITY.INC_ACTIVATECC:
                {
                    INC_ACTIVATECC += (addValue ? value : -value);
                    break;
                }
            // 대인 공격력 증가
            case ABILITY.INC_PVPATTACK:
                {
                    INC_PVPATTACK += (addValue ? value : -value);
                    break;
                }
            // 대인 방어력 증가
            case ABILITY.INC_PVPARMOR:
                {
                    INC_PVPARMOR += (addValue ? value : -value);
                    break;
                }
            // 군단 공격력 증가
            case ABILITY.INC_CORPSATTACK:
                {
                    INC_CORPSATTACK += (addValue ? value : -value);
                    break;
                }
            // 군단 방어력 증가
            case ABILITY.INC_CORPSARMOR:
                {
                    INC_CORPSARMOR += (addValue ? value : -value);
                    break;
                }
            // 보스 공격력 증가
            case ABILITY.INC_BOSSATTACK:
                {
                    INC_BOSSATTACK += (addValue ? value : -value);
                    break;
                }
            // 보스 방어력 증가
            case ABILITY.INC_BOSSARMOR:
                {
                    INC_BOSSARMOR += (addValue ? value : -value);
                    break;
                }
            // 화 속성 공격력 증가
            case ABILITY.INC_FIREDAMAGE:
                {
                    INC_FIREDAMAGE += (addValue ? value : -value);
                    break;
                }
            // 빙 속성 공격력 증가
            case ABILITY.INC_ICEDAMAGE:
                {
                    INC_ICEDAMAGE += (addValue ? value : -value);
                    break;
                }
            // 독 속성 공격력 증가
            case ABILITY.INC_POISONDAMAGE:
                {
                    INC_POISONDAMAGE += (addValue ? value : -value);
                    break;
                }
            // 전 속성 공격력 증가 
            case ABILITY.INC_ELECDAMAGE:
                {
                    INC_ELECDAMAGE += (addValue ? value : -value);
                    break;
                }
            // 암 속성 공격력 증가
            case ABILITY.INC_DARKDAMAGE:
                {
                    INC_DARKDAMAGE += (addValue ? value : -value);
                    break;
                }
            // 화전용 증폭데미지증가
            case ABILITY.INC_ALLELEMENTDAMAGE:
                {
                    INC_ALLELEMENTDAMAGE += (addValue ? value : -value);
                    break;
                }
            // 화 속성 방어력 증가
            case ABILITY.INC_RESISTFIRE:
                {
                    INC_RESISTFIRE += (addValue ? value : -value);
                    break;
                }
            // 빙 속성 방어력 증가
            case ABILITY.INC_RESISTICE:
                {
                    INC_RESISTICE += (addValue ? value : -value);
                    break;
                }
            // 독 속성 방어력 증가
            case ABILITY.INC_RESISTPOISON:
                {
                    INC_RESISTPOISON += (addValue ? value : -value);
                    break;
                }
            // 전 속성 방어력 증가
            case ABILITY.INC_RESISTELEC:
                {
                    INC_RESISTELEC += (addValue ? value : -value);
                    break;
                }
            // 암 속성 방어력 증가
            case ABILITY.INC_RESISTDARK:
                {
                    INC_RESISTDARK += (addValue ? value : -value);
                    break;
                }
            // 화전용 증폭데미지 저항
            case ABILITY.INC_RESISTALLELEMENT:
                {
                    INC_RESISTALLELEMENT += (addValue ? value : -value);
                    break;
                }
            // n초당 생명력 회복
            case ABILITY.INC_LIFEPERSEC:
                {
                    INC_LIFEPERSEC += (addValue ? value : -value);
                    break;
                }
            // 몬스터중 일반몹데미지증가
            case ABILITY.INC_DMGRATETONORMAL:
                {
                    INC_DMGRATETONORMAL += (addValue ? value : -value);
                    break;
                }
            // 몬스터중 거인들 데미지증가
            case ABILITY.INC_DMGRATETOGIANT:
                {
                    INC_DMGRATETOGIANT += (addValue ? value : -value);
                    break;
                }
            // 몬스터중 인간형들 데미지증가
            case ABILITY.INC_DMGRATETOHUMAN:
                {
                    INC_DMGRATETOHUMAN += (addValue ? value : -value);
                    break;
                }
            // 몬스터중 군단 데미지증가
            case ABILITY.INC_DMGRATETOCORPS:
                {
                    INC_DMGRATETOCORPS += (addValue ? value : -value);
                    break;
                }
            // 연타 최대횟수 증가
            case ABILITY.INC_STACKAQUIRE:
                {
                    INC_STACKAQUIRE += (addValue ? value : -value);
                    break;
                }
            // 자동 연타량 증가
            case ABILITY.INC_AUTOSTACKAQUIRE:
                {
                    INC_AUTOSTACKAQUIRE += (addValue ? value : -value);
                    break;
                }
            // 회복력 증가
            case ABILITY.INC_RECOVERYHP:
                {
                    INC_RECOVERYHP += (addValue ? value : -value);
                    break;
                }
            // 기본 공격력 증가
            case ABILITY.INC_BASESKILLDMGRATE:
                {
                    INC_BASESKILLDMGRATE += (addValue ? value : -value);
                    break;
                }
            // 탈 것 공격력 증가
            case ABILITY.INC_MOUNTDMGRATE:
                {
                    INC_MOUNTDMGRATE += (addValue ? value : -value);
                    break;
                }
            // 상승 일격 공격력 증가
            case ABILITY.INC_SWIPEUPDMGRATE:
                {
                    INC_SWIPEUPDMGRATE += (addValue ? value : -value);
                    break;
                }
            // 하강 일격 공격력 증가 
            case ABILITY.INC_SWIPEDOWNDMGRATE:
                {
                    INC_SWIPEDOWNDMGRATE += (addValue ? value : -value);
                    break;
                }
            // Q슬롯 스킬 데미지
            case ABILITY.INC_SKILLDMGRATE1:
                {
                    // The slot cases write only their own numbered field. An amount for slot 1
                    // does not reach INC_SKILLDMGRATE or any other slot.
                    INC_SKILLDMGRATE1 += (addValue ? value : -value);
                    break;
                }
            // Q슬롯 스킬 치명타 확률 증가
            case ABILITY.INC_SKILLCRITICALHITCHANCE1:
                {
                    INC_SKILLCRITICALHITCHANCE1 += (addValue ? value : -value);
                    break;
                }
            // Q슬롯 스킬 치명타 데미지 증가
            case ABILITY.INC_SKILLCRITICALDAMAGE1:
                {
                    INC_SKILLCRITICALDAMAGE1 += (addValue ? value : -value);
                    break;
                }
            // W슬롯 스킬 데미지
            case ABILITY.INC_SKILLDMGRATE2:
                {
                    INC_SKILLDMGRATE2 += (addValue ? value : -value);
                    break;
                }
            // W슬롯 스킬 치명타 확률 증가
            case ABILITY.INC_SKILLCRITICALHITCHANCE2:
                {
                    INC_SKILLCRITICALHITCHANCE2 += (addValue ? value : -value);
                    break;
                }
            // W슬롯 스킬 치명타 데미지 증가
            case ABILITY.INC_SKILLCRITICALDAMAGE2:
                {
                    INC_SKILLCRITICALDAMAGE2 += (addValue ? value : -value);
                    break;
                }
            // E슬롯 스킬 데미지
            case ABILITY.INC_SKILLDMGRATE3:
                {
                    INC_SKILLDMGRATE3 += (addValue ? value : -value);
                    break;
                }
            // E슬롯 스킬 치명타 확률 증가
            case ABILITY.INC_SKILLCRITICALHITCHANCE3:
                {
                    INC_SKILLCRITICALHITCHANCE3 += (addValue ? value : -value);
                    break;
                }
            // E슬롯 스킬  치명타 데미지 증가
            case ABILITY.INC_SKILLCRITICALDAMAGE3:
                {
                    INC_SKILLCRITICALDAMAGE3 += (addValue ? value : -value);
                    break;
                }
            // R슬롯 스킬 데미지
            case ABILITY.INC_SKILLDMGRATE4:
                {
                    INC_SKILLDMGRATE4 += (addValue ? value : -value);
                    break;
                }
            // R슬롯 스킬 치명타 확률 증가
            case ABILITY.INC_SKILLCRITICALHITCHANCE4:
                {
                    INC_SKILLCRITICALHITCHANCE4 += (addValue ? value : -value);
                    break;
                }
            // R슬롯 스킬  치명타 데미지 증가
            case ABILITY.INC_SKILLCRITICALDAMAGE4:
                {
                    INC_SKILLCRITICALDAMAGE4 += (addValue ? value : -value);
                    break;
                }
            // 액티브 스킬5번데미지
            case ABILITY.INC_SKILLDMGRATE5:
                {
                    INC_SKILLDMGRATE5 += (addValue ? value : -value);
                    break;
                }
            // 액티브 스킬5번치명타확률증가
            case ABILITY.INC_SKILLCRITICALHITCHANCE5:
                {
                    INC_SKILLCRITICALHITCHANCE5 += (addValue ? value : -value);
                    break;
                }
            // 액티브 스킬5번치명타데미지증가
            case ABILITY.INC_SKILLCRITICALDAMAGE5:
                {
                    INC_SKILLCRITICALDAMAGE5 += (addValue ? value : -value);
                    break;
                } 
            // Cases for slots 6 to 15 follow the same add-or-subtract rule as slots 1 to 5, each
            // writing only the field with the matching suffix.
            case ABILITY.INC_SKILLDMGRATE6:
                {
                    INC_SKILLDMGRATE6 += (addValue ? value : -value);
                    break;
                }
            case ABILITY.INC_SKILLCRITICALHITCHANCE6:
                {
                    INC_SKILLCRITICALHITCHANCE6 += (addValue ? value : -value);
                    break;
                }
            case ABILITY.INC_SKILLCRITICALDAMAGE6:
                {
                    INC_SKILLCRITICALDAMAGE6 += (addValue ? value : -value);
                    break;
                }
            case ABILITY.INC_SKILLDMGRATE7:
                {
                    INC_SKILLDMGRATE7 += (addValue ? value : -value);
                    break;
                }
            case ABILITY.INC_SKILLCRITICALHITCHANCE7:
                {
                    INC_SKILLCRITICALHITCHANCE7 += (addValue ? value : -value);
                    break;
                }
            case ABILITY.INC_SKILLCRITICALDAMAGE7:
                {
                    INC_SKILLCRITICALDAMAGE7 += (addValue ? value : -value);
                    break;
                }
            case ABILITY.INC_SKILLDMGRATE8:
                {
                    INC_SKILLDMGRATE8 += (addValue ? value : -value);
                    break;
                }
            case ABILITY.INC_SKILLCRITICALHITCHANCE8:
                {
                    INC_SKILLCRITICALHITCHANCE8 += (addValue ? value : -value);
                    break;
                }
            case ABILITY.INC_SKILLCRITICALDAMAGE8:
                {
                    INC_SKILLCRITICALDAMAGE8 += (addValue ? value : -value);
                    break;
                }
            case ABILITY.INC_SKILLDMGRATE9:
                {
                    INC_SKILLDMGRATE9 += (addValue ? value : -value);
                    break;
                }
            case ABILITY.INC_SKILLCRITICALHITCHANCE9:
                {
                    INC_SKILLCRITICALHITCHANCE9 += (addValue ? value : -value);
                    break;
                }
            case ABILITY.INC_SKILLCRITICALDAMAGE9:
                {
                    INC_SKILLCRITICALDAMAGE9 += (addValue ? value : -value);
                    break;
                }
            case ABILITY.INC_SKILLDMGRATE10:
                {
                    INC_SKILLDMGRATE10 += (addValue ? value : -value);
                    break;
                }
            case ABILITY.INC_SKILLCRITICALHITCHANCE10:
                {
                    INC_SKILLCRITICALHITCHANCE10 += (addValue ? value : -value);
                    break;
                }
            case ABILITY.INC_SKILLCRITICALDAMAGE10:
                {
                    INC_SKILLCRITICALDAMAGE10 += (addValue ? value : -value);
                    break;
                }
            case ABILITY.INC_SKILLDMGRATE11:
                {
                    INC_SKILLDMGRATE11 += (addValue ? value : -value);
                    break;
                }
            case ABILITY.INC_SKILLCRITICALHITCHANCE11:
                {
                    INC_SKILLCRITICALHITCHANCE11 += (addValue ? value : -value);
                    break;
                }
            case ABILITY.INC_SKILLCRITICALDAMAGE11:
                {
                    INC_SKILLCRITICALDAMAGE11 += (addValue ? value : -value);
                    break;
                }
            case ABILITY.INC_SKILLDMGRATE12:
                {
                    INC_SKILLDMGRATE12 += (addValue ? value : -value);
                    break;
                }
            case ABILITY.INC_SKILLCRITICALHITCHANCE12:
                {
                    INC_SKILLCRITICALHITCHANCE12 += (addValue ? value : -value);
                    break;
                }
            case ABILITY.INC_SKILLCRITICALDAMAGE12:
                {
                    INC_SKILLCRITICALDAMAGE12 += (addValue ? value : -value);
                    break;
                }
            case ABILITY.INC_SKILLDMGRATE13:
                {
                    INC_SKILLDMGRATE13 += (addValue ? value : -value);
                    break;
                }
            case ABILITY.INC_SKILLCRITICALHITCHANCE13:
                {
                    INC_SKILLCRITICALHITCHANCE13 += (addValue ? value : -value);
                    break;
                }
            case ABILITY.INC_SKILLCRITICALDAMAGE13:
                {
                    INC_SKILLCRITICALDAMAGE13 += (addValue ? value : -value);
                    break;
                }
            case ABILITY.INC_SKILLDMGRATE14:
                {
                    INC_SKILLDMGRATE14 += (addValue ? value : -value);
                    break;
                }
            case ABILITY.INC_SKILLCRITICALHITCHANCE14:
                {
                    INC_SKILLCRITICALHITCHANCE14 += (addValue ? value : -value);
                    break;
                }
            case ABILITY.INC_SKILLCRITICALDAMAGE14:
                {
                    INC_SKILLCRITICALDAMAGE14 += (addValue ? value : -value);
                    break;
                }
            case ABILITY.INC_SKILLDMGRATE15:
                {
                    INC_SKILLDMGRATE15 += (addValue ? value : -value);
                    break;
                }
            case ABILITY.INC_SKILLCRITICALHITCHANCE15:
                {
                    INC_SKILLCRITICALHITCHANCE15 += (addValue ? value : -value);
                    break;
                }
            case ABILITY.INC_SKILLCRITICALDAMAGE15:
                {
                    INC_SKILLCRITICALDAMAGE15 += (addValue ? value : -value);
                    break;
                }
            // The unsuffixed enum member writes only the unsuffixed field, kept apart from every
            // numbered slot.
            case ABILITY.INC_SKILLDMGRATE:
                {
                    INC_SKILLDMGRATE += (addValue ? value : -value);
                    break;
                }
            // 스킬지속시간증가
            case ABILITY.INC_SKILLLIFETIME:
                {
                    INC_SKILLLIFETIME += (addValue ? value : -value);
                    break;
                }
            // 치명타확률저하저항력증가
            case ABILITY.DEC_CRITICALHITCHANCE:
                {
                    // DEC_ totals also accumulate with +=. The "decrease" lies only in how the
                    // stored value is meant to be read, while addValue false is what actually
                    // subtracts.
                    DEC_CRITICALHITCHANCE += (addValue ? value : -value);
                    break;
                }
            // 치명타대미지저하저항력증가
            case ABILITY.DEC_CRITICALDAMAGE:
                {
                    DEC_CRITICALDAMAGE += (addValue ? value : -value);
                    break;
                }
            // 스킬 재사용 대기시간 감소
            case ABILITY.DEC_SKILLCOOLTIME:
                {
                    DEC_SKILLCOOLTIME += (addValue ? value : -value);
                    break;
                }
            // 공격력 증가 (배수)
            case ABILITY.MULTIPLY_ATTACK:
                {
                    // MULTIPLY totals are summed here, not multiplied. Two sources of 0.1 give
                    // 0.2, not the product of 1.1 and 1.1, and turning that sum into a multiplier
                    // is left to the code that reads the field.
                    MULTIPLY_ATTACK += (addValue ? value : -value);
                    break;
                }
            // 방어력 증가 (배수)
            case ABILITY.MULTIPLY_ARMOR:
                {
                    MULTIPLY_ARMOR += (addValue ? value : -value);
                    break;
                }
            // 생명력 증가 (배수)
            case ABILITY.MULTIPLY_LIFE:
                {
                    MULTIPLY_LIFE += (addValue ? value : -value);
                    break;
                }
            // 치명타 확률 증가 (배수) (kCriticalRatio)
            case ABILITY.MULTIPLY_CRITICALHITCHANCE:
                {
                    MULTIPLY_CRITICALHITCHANCE += (addValue ? value : -value);
                    break;
                }
            // 이동속도 증가 (배수)
            case ABILITY.MULTIPLY_MOVESPEED:
                {
                    MULTIPLY_MOVESPEED += (addValue ? value : -value);
                    break;
                }
            // 득전 골드량 증가 (배수) 
            case ABILITY.MULTIPLY_GETGOLD:
                {
                    MULTIPLY_GETGOLD += (addValue ? value : -value);
                    break;
                }
            // 득전 경험치량 증가 (배수)
            case ABILITY.MULTIPLY_EXPGAIN:
                {
                    MULTIPLY_EXPGAIN += (addValue ? value : -value);
                    break;
                }
            // 스킬 재사용 대기시간 감소 (배수)
            case ABILITY.MULTIPLY_SKILLCOOLTIME:
                {
                    MULTIPLY_SKILLCOOLTIME += (addValue ? value : -value);
                    break;
                }

            // 인간형 적에게 가하는 타격의 치명타 확률 증가 (배수)
            case ABILITY.INC_CRITICALHITCHANCETOHUMAN:
                {
                    // These three are listed among the multipliers but are INC_ fields and are
                    // accumulated by addition like every other case.
                    INC_CRITICALHITCHANCETOHUMAN += (addValue ? value : -value);
                    break;
                }
            // 거인형 적에게 가하는 타격의 치명타 확률 증가 (배수)
            case ABILITY.INC_CRITICALHITCHANCETOGIANT:
                {
                    INC_CRITICALHITCHANCETOGIANT += (addValue ? value : -value);
                    break;
                }
            // 군단 적에게 가하는 타격의 치명타 확률 증가 (배수)
            case ABILITY.INC_CRITICALHITCHANCETOCORPS:
                {
                    INC_CRITICALHITCHANCETOCORPS += (addValue ? value : -value);
                    break;
                }
            // 공격 속도 증가 (배수)
            case ABILITY.MULTIPLY_ATTACKSPEED:
                {
                    MULTIPLY_ATTACKSPEED += (addValue ? value : -value);
                    break;
                }
            // 주삭적 생명력 회복 증가
            case ABILITY.MULTIPLY_LIFEPERSEC:
                {
                    MULTIPLY_LIFEPERSEC += (addValue ? value : -value);
                    break;
                }
            // 휘발 피해량
            case ABILITY.DOT_DAMAGE:
                {
                    // DOT_DAMAGE and RECOVERY_HP are running totals just like the INC_ fields.
                    // Repeated sources add up rather than replace one another.
                    DOT_DAMAGE += (addValue ? value : -value);
                    break;
                }
            // 회복량
            case ABILITY.RECOVERY_HP:
                {
                    RECOVERY_HP += (addValue ? value : -value); 
                    break;
                }
            // 원거리 공격피해 감경
            case ABILITY.INC_RESISTRANGERATE:
                {
                    INC_RESISTRANGERATE += (addValue ? value : -value);
                    break;
                }
            // 근접 공격피해 감경
            case ABILITY.INC_RESISTMELEERATE:
                {
                    INC_RESISTMELEERATE += (addValue ? value : -value);
                    break;
                }
            // 넉백 대인피해 감경
            case ABILITY.RESISTANCEPUSHED:
                {
                    // Each RESISTANCE case updates only its own field. Resistance to one reaction
                    // is never shared with another here.
                    RESISTANCEPUSHED += (addValue ? value : -value);
                    break;
                }
            case ABILITY.RESISTANCEPULLED:
                {
                    RESISTANCEPULLED += (addValue ? value : -value);
                    break;
                }
            case ABILITY.RESISTANCEAIRBORNE:
                {
                    RESISTANCEAIRBORNE += (addValue ? value : -value);
                    break;
                }
            case ABILITY.RESISTANCEDOWN:
                {
                    RESISTANCEDOWN += (addValue ? value : -value);
                    break;
                }
            case ABILITY.RESISTANCEFALLED:
                {
                    RESISTANCEFALLED += (addValue ? value : -value);
                    break;
                }
            case ABILITY.RESISTANCEROLLED:
                {
                    RESISTANCEROLLED += (addValue ? value : -value);
                    break;
                }
            case ABILITY.RESISTANCETHROWN:
                {
                    RESISTANCETHROWN += (addValue ? value : -value);
                    break;
                }
            case ABILITY.RESISTANCEDAMAGED:
                {
                    RESISTANCEDAMAGED += (addValue ? value : -value);
                    break;
                }
            case ABILITY.RESISTANCESTUNPHYSICAL:
                {
                    RESISTANCESTUNPHYSICAL += (addValue ? value : -value);
                    break;
                }
            case ABILITY.RESISTANCESTUNFROZEN:
                {
                    RESISTANCESTUNFROZEN += (addValue ? value : -value);
                    break;
                }
            // The ADD_ prefix makes no difference to the arithmetic: this case adds or subtracts
            // exactly like the INC_ cases.
            case ABILITY.ADD_POSERECOVERYTIME:
                {
                    ADD_POSERECOVERYTIME += (addValue ? value : -value);
                    break;
                }
            // 슈퍼아머
            case ABILITY.ABILITY_SUPERARMOR:
                {
                    // Even ability flags like this are sums, not booleans. Two sources of 1 give
                    // 2, and removing one leaves 1, so the field stays nonzero until every source
                    // has been taken out.
                    ABILITY_SUPERARMOR += (addValue ? value : -value);
                    break;
                }
            // 피격 시 대미지를 입지 않는다
            case ABILITY.ABILITY_BLOCKDAMAGEDACTION:
                {
                    // This case follows the same counting rule as the super armor case above. Each
                    // source that grants the ability adds its amount, and the field only returns
                    // to zero once every one of those amounts has been subtracted.
                    ABILITY_BLOCKDAMAGEDACTION += (addValue ? value : -value);
                    break;
                }
        }
    }
}
