/*
 * Per-skill data asset that skill objects read as _fxData. Arg is a loose float array whose
 * meaning depends on the consuming type, while the FXStuff fields hold effects for launch, second
 * stage, extras and targets.
 */
using UnityEngine;

public class SkillObjectFXComp : ScriptableObject
{
	public float[] Arg;

	public TargetStatusGroup TargetStatusGroup;

	public FXStuff FirstFX;

	public FXStuff SecondFX;

	public FXStuff[] ExtraFXs;

	public MeshAnimStuff MeshAnimStuff;

	public FXStuff EventTargetFx;

	public FXStuff EventTargetStatusFx;

	public AnimationCurve EventTargetStatusPushedCurve;

	public AirbounceStuff EventTargetStatusAirBounceStuff;

	public CameraShakeInfo EventTargetCameraShakeInfo;

	public AnimationCurve EventTargetDamageTrembleCurve;

	public PauseStuff EventTargetPauseStuff;

	public SlowInfo[] EventTargetSlowInfos;

	public CameraShakeInfo EventCameraShakeInfo;
}
