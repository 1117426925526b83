using UnityEngine;

/// <summary>
/// The hit sounds (one is picked at random) for a weapon of WeaponMaterialType striking a body of
/// CharMaterialType.
/// </summary>
[System.Serializable]
public class DamageSoundStuff
{
	public CharMaterialType CharMaterialType;
	public WeaponMaterialType WeaponMaterialType;
	public SoundStuff[] Snd = new SoundStuff[0];
}
