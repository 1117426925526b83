/*
 * Computes the damage of one hit and writes both the critical flag and the final damage into the
 * given DamageResult, returning the final damage too. Attack power gets a random spread and is
 * reduced by the victim's armor. Element and penetration damage are added to it. The sum is then
 * scaled by the additive skill and melee/range rates and by a possible critical multiplier. Last
 * come the victim's resist rate, a monster-type bonus for non-NPC attackers, and PvP and
 * world-boss factors read from DataMgr for the current stage. Tiny results are replaced with a
 * small random value.
 */
using UnityEngine;

public class DamageCalculator
{
	public static float Calculate(DamageInfo damageInfo, ref DamageResult damageResult)
	{
		CharacterProperty attackerProp = damageInfo.Attacker.CharProp;
		CharacterProperty victimProp = damageInfo.Victim.CharProp;
		bool isPvP = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.IsStageOfPVP();
		bool isCorpsBattle = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.StageType == STAGE_TYPE.CorpsBattle;
		bool isWorldBoss = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.StageType == STAGE_TYPE.WorldBoss;
		bool boosAttacker = attackerProp.Grade == CHARACTERGRADE.BOSS;
		bool boosVictim = victimProp.Grade == CHARACTERGRADE.BOSS;
		// A missing skill is replaced by a fixed skill record from DataMgr and written back into
		// damageInfo, so the caller's object changes; every later read of ActiveSKillData depends
		// on it being non-null.
		if (damageInfo.ActiveSKillData == null)
		{
			damageInfo.ActiveSKillData = Singleton<DataMgr>.Inst.GetActiveSkillData(1460360001);
		}
		ABILITY skillDmgRateAbility = damageInfo.ActiveSKillData.SkillDmgRateAbility;
		ABILITY criticalHitChanceAbility = damageInfo.ActiveSKillData.CriticalHitChanceAbility;
		ABILITY criticalDamageAbility = damageInfo.ActiveSKillData.CriticalDamageAbility;
		// Non-NPC victims count as HUMAN; the value picks the critical chance bonus and indexes
		// DmgRateToMobType below.
		MONSTERTYPE monsterType = MONSTERTYPE.HUMAN;
		if (victimProp.CharType == CHARACTERTYPE.NPC)
		{
			monsterType = victimProp.GetNPCData().MonsterType;
		}
		// Random spread scales attack power by a factor between 0.9 and 1.
		float attackPower = attackerProp.GetAttackPower(isPvP, isCorpsBattle, boosVictim) * Singleton<RandomNumber>.Inst.NextFloat(0.9f, 1f);
		// Blocked hits deal penetration damage only. Otherwise, for example, attack 95 with armor
		// 0.2 gives 76, no element part adds 0, and penetration 4 makes 80.
		float baseDamage = ((!damageInfo.IsBlock) ? (attackPower * (1f - victimProp.GetArmorPower(isPvP, isCorpsBattle, boosVictim, attackerProp.Level)) + attackerProp.GetElementAttackPower(damageInfo.ActiveSKillData.Element_Type) * (1f - victimProp.GetElementArmorPower(damageInfo.ActiveSKillData.Element_Type, attackerProp.Level)) + attackerProp.GetPenetrateDmg()) : attackerProp.GetPenetrateDmg());
		// Four additive rates: the per-hit rate plus the attacker's general, ability-based and
		// skill-type rates.
		float skillDmgRate = damageInfo.SkillDmgRate + attackerProp.GetSkillDmgRate() + attackerProp.GetSkillDmgRate(skillDmgRateAbility) + attackerProp.GetSkillDmgRate(damageInfo.ActiveSKillData.SkillType);
		float criticalDamage = 1f;
		// DoT hits never crit: criticalDamage stays 1 and IsCritical is not written, so it keeps
		// whatever the result already held.
		if (!damageInfo.IsDotDamage)
		{
			// The chance is clamped to DataMgr's min and max, and the hit crits when it is at
			// least a fresh random float.
			float criticalHitChance = attackerProp.GetCriticalHitChance(monsterType) + attackerProp.GetCriticalHitChance(criticalHitChanceAbility) - victimProp.GetResistCriticalHitChance();
			if (criticalHitChance > Singleton<DataMgr>.Inst.CriticalHitChance_Max)
			{
				criticalHitChance = Singleton<DataMgr>.Inst.CriticalHitChance_Max;
			}
			if (criticalHitChance < Singleton<DataMgr>.Inst.CriticalHitChance_Min)
			{
				criticalHitChance = Singleton<DataMgr>.Inst.CriticalHitChance_Min;
			}
			damageResult.IsCritical = criticalHitChance >= Singleton<RandomNumber>.Inst.NextFloat();
			if (damageResult.IsCritical)
			{
				// The multiplier only has a lower bound, so resistance can never push a crit below
				// CriticalDamage_Min.
				criticalDamage = attackerProp.GetCriticalDamage() + attackerProp.GetCriticalDamage(criticalDamageAbility) - victimProp.GetResistCriticalDamage();
				if (criticalDamage < Singleton<DataMgr>.Inst.CriticalDamage_Min)
				{
					criticalDamage = Singleton<DataMgr>.Inst.CriticalDamage_Min;
				}
			}
		}
		float rangeDamageRate = ((damageInfo.ActiveSKillData.RangeType == RANGETYPE.MELEE) ? attackerProp.GetMeleeDamageRate() : attackerProp.GetRangeDamageRate());
		// Continuing the example: 80 × (1.0 skill + 0.1 range) = 88, and with a 1.5 critical
		// multiplier that becomes 132.
		float damage = baseDamage * (skillDmgRate + rangeDamageRate) * criticalDamage;
		// Indexed by (int)monsterType, so DmgRateToMobType must have an entry for every
		// MONSTERTYPE the victim can have; NPC attackers get no bonus.
		float mobTypeRate = ((attackerProp.CharType != CHARACTERTYPE.NPC) ? (damageInfo.DmgRateToMobType[(int)monsterType] + attackerProp.GetDmgRateByMobType(monsterType) + 1f) : 1f);
		float pvpFactor = (isPvP ? Singleton<DataMgr>.Inst.Factor_PvP : 1f);
		float worldBossFactor = ((attackerProp.CharType != CHARACTERTYPE.NPC && isWorldBoss) ? Singleton<DataMgr>.Inst.Factor_WB : 1f);
		// The resist value is added to 1, so a negative resist reduces damage: -0.2 gives a factor
		// of 0.8.
		float resistRate = 1f + ((damageInfo.ActiveSKillData.RangeType == RANGETYPE.MELEE) ? victimProp.GetResistMeleeRate() : victimProp.GetResistRangeRate());
		damageResult.FinalDamage = damage * resistRate * mobTypeRate * pvpFactor * worldBossFactor;
		// Any result under 4, including zero or negative ones, becomes a random value between 2
		// and 6.
		if (damageResult.FinalDamage < 4f)
		{
			damageResult.FinalDamage = Singleton<RandomNumber>.Inst.NextFloat(2f, 6f);
		}
		return damageResult.FinalDamage;
	}
}
