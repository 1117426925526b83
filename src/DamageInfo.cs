/*
 * Carries the inputs of one hit into DamageCalculator.Calculate, which may fill in ActiveSKillData
 * itself when it is null.
 */
using UnityEngine;

public class DamageInfo
{
	public CommonChar Attacker;

	public CommonChar Victim;

	public ActiveSkillData ActiveSKillData;

	public bool IsBlock;

	public float SkillDmgRate;

	public bool IsDotDamage;

	public float DotRate = 1f;

	public bool ImpossibleDamaged;

	/// <summary>
	/// Indexed by (int)MONSTERTYPE in Calculate and read only for non-NPC attackers.
	/// </summary>
	public float[] DmgRateToMobType = new float[4];

	public bool PlayCommonEventFxForEffect = true;

	public bool PlayCommonEventFxForSound = true;
}
