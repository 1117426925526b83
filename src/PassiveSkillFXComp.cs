/*
 * Asset data naming a skill's effect, event FX and optional tint.
 */
using UnityEngine;

public class PassiveSkillFXComp : ScriptableObject
{
    public FXStuff fx;
    public FXStuff eventTargetFX;
    public bool ApplyColor;
    public Color EffectColor = Color.white;
}
