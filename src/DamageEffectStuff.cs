using UnityEngine;

/// <summary>
/// The hit effect shown when a weapon of WeaponMaterialType strikes.
/// </summary>
[System.Serializable]
public class DamageEffectStuff
{
	public WeaponMaterialType WeaponMaterialType;
	public ParticleStuff Fx = new ParticleStuff();
}
