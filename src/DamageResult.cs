/*
 * Output of DamageCalculator.Calculate: whether the hit was critical and its final damage.
 */
using UnityEngine;

public class DamageResult
{
	public bool IsCritical;

	public float FinalDamage;
}
