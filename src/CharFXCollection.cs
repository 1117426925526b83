using UnityEngine;

/// <summary>
/// The animations, effects, sounds and tint colours every character shares (asset
/// Skill/CharFXCollection). The hit effect and hit sound are chosen by the weapon and body
/// materials.
/// </summary>
public class CharFXCollection : ScriptableObject
{
	[System.Serializable]
	public class RushStuff
	{
		public AnimSndStuff AnimSnd = new AnimSndStuff();
		public float speed = 10.0f;
		// Speed factor over the rush; its last key's time is the rush length.
		public AnimationCurve speedRateCurve = new AnimationCurve(new Keyframe[] { new Keyframe(0.0f, 1.0f), new Keyframe(1.0f, 1.0f) });
	}

	public AnimStuff Idle = new AnimStuff();
	public AnimSndStuff[] Move = new AnimSndStuff[0];
	public AnimSndStuff Win = new AnimSndStuff();
	public RushStuff Rush = new RushStuff();

	public AnimStuff[] Damage = new AnimStuff[0];
	public AnimStuff[] BackDamage = new AnimStuff[0];
	public AnimStuff[] AirDamage = new AnimStuff[0];
	public AnimStuff DownDamage = new AnimStuff();
	public FXStuffSingle LastDamage = new FXStuffSingle();
	public FXStuffSingle Critical = new FXStuffSingle();
	public FXStuffSingle Block = new FXStuffSingle();
	public FXStuffSingle Resist = new FXStuffSingle();

	public AnimStuff Death = new AnimStuff();
	public AnimStuff DownDeath = new AnimStuff();
	public AnimStuff AirDeath = new AnimStuff();

	public AnimStuff Air = new AnimStuff();
	public AnimStuff AirTouch = new AnimStuff();
	public AnimStuff Thrown = new AnimStuff();
	public AnimStuff RollTouch = new AnimStuff();
	public AnimStuff Fall = new AnimStuff();
	public NormalStuff FallTouch = new NormalStuff();
	public AnimStuff Down = new AnimStuff();
	public AnimStuff Standup = new AnimStuff();
	public AnimStuff Pull = new AnimStuff();
	public AnimStuff Stun = new AnimStuff();

	public AnimStuff JumpDown = new AnimStuff();
	public AnimStuff JumpTouch = new AnimStuff();
	// Jump height over time; its last key's time is the jump length.
	public AnimationCurve JumpAnimCurve = new AnimationCurve(new Keyframe[] { new Keyframe(0.0f, 0.0f), new Keyframe(0.5f, 0.0f) });
	public float JumpDownGravityWeight = 1.0f;

	public AnimStuff GroggyStart = new AnimStuff();
	public AnimStuff Groggy = new AnimStuff();
	public AnimStuff GroggyEnd = new AnimStuff();

	public AnimStuff AngryMode = new AnimStuff();
	public float AngryModeBlink = 0.2f;

	public Color DamageColor = Color.red;
	public Color FreezeColor = Color.cyan;
	public Color AngryModeColor = Color.magenta;
	public Color PoisonColor = Color.green;

	public DamageEffectStuff[] DmgEffectStuff = new DamageEffectStuff[0];
	public DamageSoundStuff[] DmgSoundStuff = new DamageSoundStuff[0];

	/// <summary>
	/// The hit effect for the weapon material, or null when none is listed.
	/// </summary>
	public DamageEffectStuff GetDmgEffectStuff(WeaponMaterialType weaponMatType)
	{
		for (int i = 0; i < DmgEffectStuff.Length; ++i)
		{
			if (DmgEffectStuff[i] != null && DmgEffectStuff[i].WeaponMaterialType == weaponMatType)
			{
				return DmgEffectStuff[i];
			}
		}
		return null;
	}

	/// <summary>
	/// The hit sounds for the body and weapon materials, or null when none is listed or the entry
	/// has no sound.
	/// </summary>
	public DamageSoundStuff GetDmgSoundStuff(CharMaterialType charMatType, WeaponMaterialType weaponMatType)
	{
		for (int i = 0; i < DmgSoundStuff.Length; ++i)
		{
			if (DmgSoundStuff[i] != null &&
				DmgSoundStuff[i].CharMaterialType == charMatType &&
				DmgSoundStuff[i].WeaponMaterialType == weaponMatType &&
				DmgSoundStuff[i].Snd != null && DmgSoundStuff[i].Snd.Length > 0)
			{
				return DmgSoundStuff[i];
			}
		}
		return null;
	}
}
