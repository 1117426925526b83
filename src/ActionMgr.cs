/*
 * Plays a character's animations, sounds and particle effects, and drives its cinematic, pause,
 * slow-motion and damage-tremble effects, all from the FX and airborne collections loaded when it
 * is built. Init must run with the character's base mesh before any member that touches the
 * Animation component. Sounds and particles with a delay run as coroutines on the character.
 * Delayed particles started for a skill are kept in a list so CancelSkillParticleStuff can stop
 * them. Update falls back to the idle clip only while _isActionStop is true; Init sets that flag
 * and PlayWin clears it. The cinematic path shares the saved layer in _playerLayer and the
 * time-scale requests between showCinematic and its finish callbacks.
 */
using System.Collections.Generic;
using UnityEngine;

public class ActionMgr
{
	/// <summary>
	/// Cached from the character at construction; spawned particles take its rotation, and attached
	/// particles are parented to it.
	/// </summary>
	private Transform _charTransform;
	/// <summary>
	/// Null until Init runs, so every member that reads it needs Init to have run first.
	/// </summary>
	private Animation _animation;
    private CommonChar _character;
	/// <summary>
	/// Loaded once per instance in the constructor; every clip name, sound and effect this class
	/// plays comes from here.
	/// </summary>
	private readonly CharFXCollection _allFXInfo;
	private readonly AirborneCollection _airbornecollection;
    private TimeScaleIndependentAnimation _timeScaleIndependentAnim;
    /// <summary>
    /// Created on first use. It holds only delayed particle coroutines that were started with a
    /// SkillComp. Entries stay here after their coroutine finishes, until CancelSkillParticleStuff
    /// clears the list.
    /// </summary>
    private List<Coroutine> _processPlaySkillParticleStuffList;
	/// <summary>
	/// Only 0 or 1, set by PlayMoveStepBack; it picks the Move entry that PlayMove and IsPlayMove
	/// use.
	/// </summary>
	private int _moveIndex;	

	public ActionMgr(CommonChar character)
	{
        _character = character;
		_charTransform = character.CharTransform;
		_allFXInfo = ResourceMgr.Inst.LoadCharFXCollection();
		_airbornecollection = ResourceMgr.Inst.LoadAirborneCollection();
    }

    public CharFXCollection GetAllFXInfo() {
        return _allFXInfo;
    }

    /// <summary>
    /// Takes the Animation and the optional TimeScaleIndependentAnimation from the mesh.
    /// Always-animate culling keeps clips advancing when the mesh is off-screen. The damage list is
    /// cleared and then rebuilt with only the Damage entries whose clip exists on this mesh, so
    /// calling Init again gives no duplicates, and PlayDamageAnim never picks a clip the mesh
    /// lacks.
    /// </summary>
    public void Init(Transform baseMesh)
    {
        _animation = baseMesh.GetComponent<Animation>();
        _timeScaleIndependentAnim = baseMesh.GetComponent<TimeScaleIndependentAnimation>();
        _animation.cullingType = AnimationCullingType.AlwaysAnimate;
		_damageAnimList.Clear();
		for (int i = 0; i < _allFXInfo.Damage.Length; ++i)
		{
			if (_animation.GetClip(_allFXInfo.Damage[i].AnimationName) != null)
			{
				_damageAnimList.Add(_allFXInfo.Damage[i]);
			}
		}
		_isActionStop = true;
    }
    
	public bool IsPlaying{get {return _animation.isPlaying;}}

    public bool IsPlayingStunAnimation { get {return _animation.IsPlaying(_allFXInfo.Stun.AnimationName);}}

    public float GetEndTimeAirborneAnimCurv(CHARACTERCLASS charClass)
	{
		return _airbornecollection.GetEndTimeAirborneAnimCurv(charClass);
	}

	public float GetPosAirborneAnimCurve(CHARACTERCLASS charClass, float curTime)
	{
		return _airbornecollection.GetPosAirborneAnimCurve(charClass, curTime);
	}

	/// <summary>
	/// The end time is the time of the curve's last key, so the curve needs at least one key.
	/// </summary>
	public float GetEndTimeJumpAnimCurv()
	{
		return _allFXInfo.JumpAnimCurve.keys[_allFXInfo.JumpAnimCurve.keys.Length - 1].time;
	}

	public float GetPosJumpAnimCurve(float curTime)
	{
		return _allFXInfo.JumpAnimCurve.Evaluate(curTime);
	}

	public float GetJumpDownGravityWeight()
	{
		return _allFXInfo.JumpDownGravityWeight;
	}

	/// <summary>
	/// rate is a fraction of the speed curve's duration. Example: last key at 2 s and rate 0.5
	/// evaluate the curve at 1 s; a curve value of 0.8 with Rush.speed 10 gives 8.
	/// </summary>
	public float GetRushSpeed(float rate)
	{
		float time = _allFXInfo.Rush.speedRateCurve.keys[_allFXInfo.Rush.speedRateCurve.keys.Length-1].time * rate;
		return _allFXInfo.Rush.speed * _allFXInfo.Rush.speedRateCurve.Evaluate(time);
	}

    /// <summary>
    /// Update's idle fallback runs only while this is true; PlayWin sets it false so the win pose
    /// is not replaced by idle, and Init sets it back to true.
    /// </summary>
    private bool _isActionStop = true;

    /// <summary>
    /// Restarts idle only when the character is alive, not moving, in IDLE status and no clip is
    /// playing, so idle resumes after a one-shot clip ends.
    /// </summary>
    public void Update()
    {
        if (!_isActionStop)
            return;
        if (_character == null || _animation == null)
        {
            return;
        }
		if (_character.IsDead() == false && _character.IsMoving() == false && _animation.isPlaying == false && GlobalFunction.IsStatus(_character.CurStatus, STATUS.IDLE))
		{
			PlayIdle();
		}
	}

    public bool IsPlayAnim(string name) {
        return _animation.IsPlaying(name);
    }

    /// <summary>
    /// Reads the clip rather than the AnimationState; it returns 0 when the mesh has no clip by
    /// that name.
    /// </summary>
    public float GetAnimLength(string animationName)
    {
        var anim = _animation.GetClip(animationName);
        if (anim != null)
        {
            return anim.length;
        }
        return 0;
    }

    /// <summary>
    /// Returns the clip length in seconds, ignoring state speed, or 0 when no state exists by that
    /// name.
    /// </summary>
    public float PlayAnim(string animName)
    {
        _animation.Play(animName);
		return _animation[animName] != null ? _animation[animName].length : 0.0f;
	}

	/// <summary>
	/// Returns 0 without playing anything, and without starting the anim move, when stuff is null,
	/// its name is empty or the mesh has no such state. A BlendAnimLength of 0 or less switches at
	/// once; a positive value cross-fades over that many seconds. playQueued waits for the current
	/// clip instead of replacing it. The returned length is the raw clip length, not adjusted for
	/// speed or blending.
	/// </summary>
	public float PlayAnimStuff(AnimStuff stuff, bool isAnimMove = true, bool playQueued = false)
	{
		if (stuff == null)
		{
			Debug.Log(Text.Str("##[Info] PlayNormalStuff if (stuff == null)"));
			return 0.0f;
		}

		float animLength = 0.0f;
		if (string.IsNullOrEmpty(stuff.AnimationName) == false)
		{
			AnimationState animState = _animation[stuff.AnimationName];
			if (animState != null)
			{				
				animLength = animState.length;
				if (stuff.BlendAnimLength <= 0.0f)
				{
                    if (playQueued == false)
                    {
                        _animation.Play(stuff.AnimationName);
                    }
					else
					{
						_animation.PlayQueued(stuff.AnimationName);
					}
				}
				else
				{
                    if (playQueued == false)
                    {
                        _animation.CrossFade(stuff.AnimationName, stuff.BlendAnimLength);
                    }
					else
					{
						_animation.CrossFadeQueued(stuff.AnimationName, stuff.BlendAnimLength);
					}
				}
				//ANIM MOVE
				if (isAnimMove == true)
				{
					_character.AnimMove(stuff.AnimMoveCurve, stuff.ColliderPassGradeInAnimMove);
				}
			}
		}
		return animLength;
	}
    
	/// <summary>
	/// Does nothing for an inactive character, because a delayed sound needs a coroutine on it. A
	/// DelayTime of exactly 0 plays at once; any other value goes through processPlaySoundStuff.
	/// </summary>
	private void playSoundStuff(SoundStuff stuff, bool isAttackSpeed = false)
	{
		if (stuff == null || _character == null || _character.gameObject.activeInHierarchy == false)
		{
			return;
		}
		if (stuff.SoundName != null)
		{
			if (stuff.DelayTime == 0.0f)
			{
				AudioMgr.Inst.EFMPlay(stuff.SoundName, stuff.Volume);
			}
			else
			{
				_character.StartCoroutine(processPlaySoundStuff(stuff, isAttackSpeed));
			}
		}
	}

	/// <summary>
	/// With attack speed applied the delay shrinks: DelayTime 0.6 at attack speed 1.5 waits 0.4 s.
	/// WaitForSeconds uses scaled time, so pauses and slow motion stretch the wait.
	/// </summary>
	private System.Collections.IEnumerator processPlaySoundStuff(SoundStuff stuff, bool isAttackSpeed = false)
	{
		float delayTime = stuff.DelayTime;
		if(isAttackSpeed && _character.CharProp.GetAttackSpeed() != 1.0f)
		{
			delayTime = stuff.DelayTime / _character.CharProp.GetAttackSpeed();
		}
		yield return new WaitForSeconds(delayTime);
		AudioMgr.Inst.EFMPlay(stuff.SoundName, stuff.Volume);
	}

    /// <summary>
    /// scale becomes a uniform vector. An effect with no delay spawns at once and is not tracked. A
    /// delayed one runs as a coroutine, and it is recorded for CancelSkillParticleStuff only when a
    /// skillComp is given.
    /// </summary>
    private void playParticleStuff(ParticleStuff stuff, Vector3 pos, float scale = 1.0f, float customDuration = 0, bool isAttackSpeed = false, SkillComp skillComp = null)
    {
		if (stuff == null || _character == null || _character.gameObject.activeInHierarchy == false)
		{
			return;
		}
		if (stuff.ParticleObj != null)
        {
			Vector3 scaleVec = new Vector3(scale, scale, scale);
			if (stuff.DelayTime == 0.0f)
			{
				subPlayParticleStuff(stuff, pos, scaleVec, customDuration, skillComp);
			}
			else
			{
				var processCoroutine = _character.StartCoroutine(processPlayParticleStuff(stuff, pos, scaleVec, customDuration, isAttackSpeed, skillComp));

				if (skillComp != null)
				{
					if (_processPlaySkillParticleStuffList == null)
					{
						_processPlaySkillParticleStuffList = new List<Coroutine>();
					}

					_processPlaySkillParticleStuffList.Add(processCoroutine);
				}
			}
        }
    }

	/// <summary>
	/// Lifetime priority: customDuration, then the stuff's DestroyAfterTime, then the effect's own
	/// _DestroyAfterTime. For example, customDuration 0 and DestroyAfterTime 1.5 give 1.5. The
	/// scale vector is applied only to attached effects; unattached ones keep their loaded scale.
	/// </summary>
	private void subPlayParticleStuff(ParticleStuff stuff, Vector3 pos, Vector3 scale, float customDuration, SkillComp skillComp)
	{
		EffectGameObject instParticleObj = ResourceMgr.Inst.LoadParticle(stuff.ParticleObj, pos, _charTransform.rotation, _character, skillComp);
		if (instParticleObj == null)
		{
			return;
		}
		if (customDuration != 0)
		{
			instParticleObj.StartCountAutoDestroy(customDuration);
		}
		else if (stuff.DestroyAfterTime != 0)
		{
			instParticleObj.StartCountAutoDestroy(stuff.DestroyAfterTime);
		}
		else
		{
			instParticleObj.StartCountAutoDestroy(instParticleObj._DestroyAfterTime);
		}
		if (stuff.Attached)
		{
			instParticleObj.transform.localScale = scale;
			instParticleObj.transform.parent = _charTransform;
			// An attached effect is moved onto the character, replacing the pos it was spawned at.
			instParticleObj.transform.position = _charTransform.position;
			// A dummy present on the character takes over as parent, and the effect sits exactly
			// on it.
			if (stuff.ApplyEffectDummy != EFFECTDUMMY.None && _character.EffectDummyDic.ContainsKey(stuff.ApplyEffectDummy))
			{
				instParticleObj.transform.parent = _character.EffectDummyDic[stuff.ApplyEffectDummy];
				instParticleObj.transform.localPosition = Vector3.zero;
			}
		}
	}

	/// <summary>
	/// pos was captured when the coroutine was scheduled. An unattached delayed effect therefore
	/// appears where the target was then, not where it is after the wait.
	/// </summary>
	private System.Collections.IEnumerator processPlayParticleStuff(ParticleStuff stuff, Vector3 pos, Vector3 scale, float customDuration, bool isAttackSpeed, SkillComp skillComp)
	{
		float delayTime = stuff.DelayTime;
		if(isAttackSpeed && _character.CharProp.GetAttackSpeed() != 1.0f)
		{
			delayTime = stuff.DelayTime / _character.CharProp.GetAttackSpeed();
		}
		yield return new WaitForSeconds(delayTime);
		subPlayParticleStuff(stuff, pos, scale, customDuration, skillComp);
	}

	/// <summary>
	/// Stops every tracked coroutine, including finished ones, and empties the list; effects that
	/// have already spawned are left alive.
	/// </summary>
	public void CancelSkillParticleStuff()
	{
		if (_processPlaySkillParticleStuffList != null)
		{
			for (int i = 0; i < _processPlaySkillParticleStuffList.Count; ++i)
			{
				_character.StopCoroutine(_processPlaySkillParticleStuffList[i]);
				_processPlaySkillParticleStuffList[i] = null;
			}
			_processPlaySkillParticleStuffList.Clear();
		}
	}

    /// <summary>
    /// Sound starts before the clip; the return value is the clip length only.
    /// </summary>
    private float playAnimSndStuff(AnimSndStuff stuff)
    {
		playSoundStuff(stuff.Snd);
		return PlayAnimStuff(stuff.Anim);
	}

	/// <summary>
	/// Turns the character with ViewRight and disables the idle fallback in Update before playing
	/// the win clip and sound.
	/// </summary>
	public float PlayWin()
    {
        _isActionStop = false;
        _character.ViewRight();
		return playAnimSndStuff(_allFXInfo.Win);
	}

	/// <summary>
	/// A dead character keeps its current pose instead of returning to idle.
	/// </summary>
	public void PlayIdle()
	{
		if (_character.IsDead())
		{
			return;
		}
		PlayAnimStuff(_allFXInfo.Idle);
	}

	public void PlayMove()
	{
		playAnimSndStuff(_allFXInfo.Move[_moveIndex]);
	}

	public bool IsPlayMove()
	{
		return _animation.IsPlaying(_allFXInfo.Move[_moveIndex].Anim.AnimationName);
	}
	
	/// <summary>
	/// Only sets up the step; PlayMove must follow to play it. With two or more Move entries,
	/// stepping back uses entry 1. With only one, entry 0 plays in reverse at speed -1. Example:
	/// one entry and isStepBack true give index 0 at speed -1; isStepBack false resets entry 0 to
	/// speed 1.
	/// </summary>
	public void PlayMoveStepBack(bool isStepBack)
    {
		_moveIndex = (isStepBack == true && _allFXInfo.Move.Length >= 2) ? 1 : 0;
		if (_moveIndex == 0)
		{
			_animation[_allFXInfo.Move[0].Anim.AnimationName].speed = isStepBack == true ? -1.0f : 1.0f;
		}
    }

    /// <summary>
    /// The optional FX plays before the clip, and only the clip length is returned; the same holds
    /// for the two variants below.
    /// </summary>
    public float PlayDeath(FXStuff fx = null)
    {
		if (fx != null)
		{
			PlayFXStuff(fx);
		}
		return PlayAnimStuff(_allFXInfo.Death);
	}

	public float PlayDownDeath(FXStuff fx = null)
    {
		if (fx != null)
		{
			PlayFXStuff(fx);
		}
		return PlayAnimStuff(_allFXInfo.DownDeath);
	}

	public float PlayAirDeath(FXStuff fx = null)
    {
		if (fx != null)
		{
			PlayFXStuff(fx);
		}
		return PlayAnimStuff(_allFXInfo.AirDeath);
	}

	public float PlayAir()
	{
		return PlayAnimStuff(_allFXInfo.Air);
	}

	public float PlayAirTouch()
	{
		return PlayAnimStuff(_allFXInfo.AirTouch);
	}

	public float PlayAirbounceDamage()
	{
		return PlayAnimStuff(_allFXInfo.AirDamage[RandomNumber.Inst.Next(0, _allFXInfo.AirDamage.Length - 1)]);
	}

	public float PlayThrown()
	{
		return PlayAnimStuff(_allFXInfo.Thrown);
	}

	public float PlayRollTouch()
	{
		return PlayAnimStuff(_allFXInfo.RollTouch);
	}

	public float PlayFall()
    {
		return PlayAnimStuff(_allFXInfo.Fall);
	}

	/// <summary>
	/// Unlike its siblings this goes through PlayNormalStuff, so the FallTouch sounds and effects
	/// play too, with no attack-speed scaling of their delays.
	/// </summary>
	public float PlayFallTouch()
    {
		return PlayNormalStuff(_allFXInfo.FallTouch, false);
	}

	public float PlayJumpDown()
	{
		return PlayAnimStuff(_allFXInfo.JumpDown);
	}

	public bool IsPlayJumpDown()
	{
		return _animation.IsPlaying(_allFXInfo.JumpDown.AnimationName);
	}

	public float PlayJumpTouch()
	{
		return PlayAnimStuff(_allFXInfo.JumpTouch);
	}

	public bool IsPlayJumpTouch()
	{
		return _animation.IsPlaying(_allFXInfo.JumpTouch.AnimationName);
	}

	public float PlayStun()
	{
		return PlayAnimStuff(_allFXInfo.Stun);
	}

	public float PlayDown()
	{
		return PlayAnimStuff(_allFXInfo.Down);
	}

	public float PlayDownDamage()
	{
		return PlayAnimStuff(_allFXInfo.DownDamage);
	}

	public float PlayStandup()
	{
		return PlayAnimStuff(_allFXInfo.Standup);
	}

	public float PlayPull()
	{
		return PlayAnimStuff(_allFXInfo.Pull);
	}

	/// <summary>
	/// Uses the AnimationState length, while the string overload uses the clip; a null stuff gives
	/// 0.
	/// </summary>
	public float GetAnimLength(AnimStuff stuff)
	{
		if (stuff == null)
		{
			return 0.0f;
		}
		return GetAnimLengthByName(stuff.AnimationName);
	}

	public float GetAnimLengthByName(string animName)
	{
		if (string.IsNullOrEmpty(animName) == false)
		{
			AnimationState animState = _animation[animName];
			if (animState != null)
			{				
				return animState.length;
			}
		}
		return 0.0f;
	}

	public float PlayGroggyStart()
	{
		return PlayAnimStuff(_allFXInfo.GroggyStart);
	}

	public float GetAnimLengthGroggyStart()
	{
		return GetAnimLength(_allFXInfo.GroggyStart);
	}

	public float PlayGroggy()
	{
		return PlayAnimStuff(_allFXInfo.Groggy);
	}

	public float GetAnimLengthGroggy()
	{
		return GetAnimLength(_allFXInfo.Groggy);
	}

	public float PlayGroggyEnd()
	{
		return PlayAnimStuff(_allFXInfo.GroggyEnd);
	}

	public float GetAnimLengthGroggyEnd()
	{
		return GetAnimLength(_allFXInfo.GroggyEnd);
	}

	public float PlayAngryMode()
	{
		return PlayAnimStuff(_allFXInfo.AngryMode);
	}

	/// <summary>
	/// Returned as stored in the collection; this class does not time the blink itself.
	/// </summary>
	public float GetAngryModeBlinkTime()
	{
		return _allFXInfo.AngryModeBlink;
	}

    public float PlayRush()
    {
		return playAnimSndStuff(_allFXInfo.Rush.AnimSnd);
    }

	/// <summary>
	/// stuff itself must not be null, since only its arrays are checked. Each effect spawns at its
	/// effect dummy when the character has one, otherwise at the character's position. It is scaled
	/// by the character's EffectScale only when the effect asks for that. isAttackSpeed shortens
	/// both sound and effect delays. Returns the clip length from PlayAnimStuff.
	/// </summary>
	public float PlayNormalStuff(NormalStuff stuff, bool isAttackSpeed = false, bool isAnimMove = true, SkillComp skillComp = null)
    {
		if (stuff.Snd != null)
		{
			for (int i = 0; i < stuff.Snd.Length; ++i)
			{
				playSoundStuff(stuff.Snd[i], isAttackSpeed);
			}
		}
		if (stuff.Fx != null)
		{
			for (int i = 0; i < stuff.Fx.Length; ++i)
			{
				Vector3 pos = _character.CharTransform.position;
				if (stuff.Fx[i].ApplyEffectDummy != EFFECTDUMMY.None && _character.EffectDummyDic.ContainsKey(stuff.Fx[i].ApplyEffectDummy))
				{
					pos = _character.EffectDummyDic[stuff.Fx[i].ApplyEffectDummy].position;
				}
				playParticleStuff(stuff.Fx[i], pos, stuff.Fx[i].ApplyEffectScale == false ? 1 : _character.EffectScale, 0.0f, isAttackSpeed, skillComp);
			}
		}
		return PlayAnimStuff(stuff.Anim, isAnimMove);
    }

	/// <summary>
	/// Plays sounds and effects only, with no clip and no attack-speed scaling. A nonzero
	/// customDuration sets the lifetime of every effect in the set.
	/// </summary>
	public void PlayFXStuff(FXStuff stuff, float customDuration = 0.0f, SkillComp skillComp = null)
    {
		if (stuff.Snd != null)
		{
			for (int i = 0; i < stuff.Snd.Length; ++i)
			{
				playSoundStuff(stuff.Snd[i]);
			}
		}
		if (stuff.Fx != null)
		{
			for (int i = 0; i < stuff.Fx.Length; ++i)
			{
				Vector3 pos = _character.CharTransform.position;
				if (stuff.Fx[i].ApplyEffectDummy != EFFECTDUMMY.None && _character.EffectDummyDic.ContainsKey(stuff.Fx[i].ApplyEffectDummy))
				{
					pos = _character.EffectDummyDic[stuff.Fx[i].ApplyEffectDummy].position;
				}
				playParticleStuff(stuff.Fx[i], pos, stuff.Fx[i].ApplyEffectScale == false ? 1 : _character.EffectScale, customDuration, false, skillComp);
			}
		}
    }

    public void PlayFXStuff(FXStuffSingle stuff, float customDuration = 0.0f, SkillComp skillComp = null)
    {
        if (stuff.Snd != null)
        {
            playSoundStuff(stuff.Snd);
        }
        if (stuff.Fx != null)
        {
            Vector3 pos = _character.CharTransform.position;
            if (stuff.Fx.ApplyEffectDummy != EFFECTDUMMY.None && _character.EffectDummyDic.ContainsKey(stuff.Fx.ApplyEffectDummy))
            {
                pos = _character.EffectDummyDic[stuff.Fx.ApplyEffectDummy].position;
            }
            playParticleStuff(stuff.Fx, pos, stuff.Fx.ApplyEffectScale == false ? 1 : _character.EffectScale, customDuration, false, skillComp);
        }
    }

    /// <summary>
    /// Uses the given position as is: no dummy lookup, scale 1, default lifetime and no skill
    /// tracking.
    /// </summary>
    public void PlayFXStuff(FXStuffSingle stuff, Vector3 pos)
    {
        if (stuff.Snd != null)
        {
            playSoundStuff(stuff.Snd);
        }
        if (stuff.Fx != null)
        {
            playParticleStuff(stuff.Fx, pos);
        }
    }

    public void PlayLastDamage()
    {
        PlayFXStuff(_allFXInfo.LastDamage);
    }

	public void PlayCritical()
    {
		PlayFXStuff(_allFXInfo.Critical);
	}

	public void PlayBlock()
    {
		PlayFXStuff(_allFXInfo.Block);
	}

	public void PlayResist()
    {
		PlayFXStuff(_allFXInfo.Resist);
	}

	public void CancelAnimation() {
		_animation.Stop();
	}

	public void RewindAnimation()
	{
		_animation.Rewind();
	}

    /// <summary>
    /// Any custom speed set earlier, such as a reversed step-back or slow motion, is overwritten
    /// and not restored by ResumeAnimation.
    /// </summary>
    public void StopAnimation()
    {
        foreach (AnimationState state in _animation)
        {
			state.speed = 0.0f;	//_animation.Stop()를 하게 되면 AnimState.time이 초기화되기 때문에 동일한 효과를 위해 진행
        }
    }

    /// <summary>
    /// Always sets every state to speed 1, not to the speed it had before StopAnimation.
    /// </summary>
    public void ResumeAnimation()
    {
        foreach (AnimationState state in _animation)
        {
			state.speed = 1.0f;	//_animation.Stop()를 하게 되면 AnimState.time이 초기화되기 때문에 동일한 효과를 위해 진행
        }
    }

    public void SetAllAniSpeed(float speed = 1)
    {
        foreach (AnimationState state in _animation)
        {
            state.speed = speed;
        }
    }

    /// <summary>
    /// A missing state only logs a warning, so a wrong name leaves speeds unchanged.
    /// </summary>
    public void SetAniSpeed(string animName, float speed = 1)
    {
        AnimationState animationState = _animation[animName];
        if (animationState == null)
        {
            Debug.LogWarning(Text.Str("##[Warning] ", animName, " is null"));
            return;
        }
        animationState.speed = speed;
    }

    // spawn
	public float PlaySpawnStuff(CinematicStuff stuff, bool showCinematicCam = true)
    {
		for (int i = 0; i < stuff.Snd.Length; ++i)
		{
			playSoundStuff(stuff.Snd[i]);
		}
		for (int i = 0; i < stuff.Fx.Length; ++i)
		{
			Vector3 pos = _character.CharTransform.position;
			if (stuff.Fx[i].ApplyEffectDummy != EFFECTDUMMY.None && _character.EffectDummyDic.ContainsKey(stuff.Fx[i].ApplyEffectDummy))
			{
				pos = _character.EffectDummyDic[stuff.Fx[i].ApplyEffectDummy].position;
			}
			playParticleStuff(stuff.Fx[i], pos, stuff.Fx[i].ApplyEffectScale == false ? 1 : _character.EffectScale);
		}
		float animLength = PlayAnimStuff(stuff.Anim);
        if (stuff.CinematicCameraIndex != -1 && showCinematicCam)
        {
            StageMgr.Inst.ShowCinematicCamera(true,
                                              stuff.CinematicCameraIndex,
                                              onFinishedCinematicSpawnCamera,
                                              _character.CharTransform,
                                              false,
                                              true);
        }
		return animLength;
    }

    /// <summary>
    /// Poses the character on the first frame of the spawn clip without playing it. It stops all
    /// clips, enables the state alone at full weight and time 0, samples that pose, then disables
    /// the state so it does not advance.
    /// </summary>
    public void SpawnReadyAnim(CinematicStuff stuff)
    {
        AnimationState animationState = _animation[stuff.Anim.AnimationName];
        if (animationState == null)
        {
            return;
        }

        _animation.Stop();
        animationState.enabled = true;
        animationState.weight = 1.0f;
        animationState.normalizedTime = 0;
        _animation.Sample();
        animationState.enabled = false;
    }

    /// <summary>
    /// The boss UI is shown for an NPC whose data has IsBossHP and hidden otherwise, including when
    /// no NPC data exists for the ID. The camera is turned off afterwards.
    /// </summary>
    private void onFinishedCinematicSpawnCamera()
    {
        NPCData npcData = Singleton<DataMgr>.Inst.GetNPCData(_character.CharProp.ID);
        if (npcData != null && npcData.IsBossHP)
        {
            InGameUIHandler.Inst.ShowBossUI(true, _character);
        }
		else
		{
			InGameUIHandler.Inst.ShowBossUI(false, _character);
		}

        StageMgr.Inst.ShowCinematicCamera(false,
                                          -1,
                                          null);
    }

    /// <summary>
    /// Layer saved by showCinematic before the character moves onto the cinematic camera layer;
    /// showCinematic and onFinishedCinematicCamera both restore it. Only one value is held, and
    /// PlayCinematicStuff starts a cinematic only while the camera is idle.
    /// </summary>
    int _playerLayer;
	/// <summary>
	/// Camera index -1 plays sounds, effects and the clip at once, like a normal set. Otherwise it
	/// starts only when the cinematic camera is not already playing and the clip exists; it returns
	/// the clip length and leaves playback to showCinematic. When the camera is busy it returns 0
	/// and plays nothing.
	/// </summary>
	public float PlayCinematicStuff(CinematicStuff stuff)
    {
        if (stuff == null || _character == null || _character.gameObject.activeInHierarchy == false)
        {
			return 0;
        }
		float animLength = 0.0f;
        if (stuff.CinematicCameraIndex == -1)
        {
			for (int i = 0; i < stuff.Snd.Length; ++i)
			{
				playSoundStuff(stuff.Snd[i]);
			}
			for (int i = 0; i < stuff.Fx.Length; ++i)
			{
				Vector3 pos = _character.CharTransform.position;
				if (stuff.Fx[i].ApplyEffectDummy != EFFECTDUMMY.None && _character.EffectDummyDic.ContainsKey(stuff.Fx[i].ApplyEffectDummy))
				{
					pos = _character.EffectDummyDic[stuff.Fx[i].ApplyEffectDummy].position;
				}
				playParticleStuff(stuff.Fx[i], pos, stuff.Fx[i].ApplyEffectScale == false ? 1 : _character.EffectScale);
			}
			animLength = PlayAnimStuff(stuff.Anim);
        }
        else 
        {
            if (CameraController.Inst.CinematicCamera.IsPlaying == false)
            {
                AnimationState animationState = _animation[stuff.Anim.AnimationName];
                if (animationState != null)
                {
					animLength = animationState.length;
					_character.StartCoroutine(showCinematic(stuff));
                }
            }
        }

		return animLength;
    }

    /// <summary>
    /// Order matters: the layer is saved before it is changed, and the camera is shown with its
    /// finish callback before the clip starts. The time-scale request is added before playback, and
    /// the layer and time scale are restored only after the wait.
    /// </summary>
    private System.Collections.IEnumerator showCinematic(CinematicStuff stuff)
    {
        _playerLayer = _character.gameObject.layer;

        float animLength = 0.0f;
        StageMgr.Inst.ShowCinematicCamera(true,
                                          stuff.CinematicCameraIndex,
                                          onFinishedCinematicCamera,
                                          _character.CharTransform,
                                          true,
                                          false);

        for (int i = 0; i < stuff.Snd.Length; ++i)
        {
            playSoundStuff(stuff.Snd[i]);
        }

        // Paired with RestoreRequestRestore, which is called at the end of this coroutine and also
        // by onFinishedCinematicAnim and onFinishedCinematicCamera, whichever run.
        InGameMain.Inst.TimeScaleMgr.AddRequestRestore(TIMESCALE_TYPE.CinematicCamera);
        if (string.IsNullOrEmpty(stuff.Anim.AnimationName) == false)
        {
            // The character moves onto the cinematic camera's layer for the length of the shot.
            GlobalFunction.SetLayerInChildren(_character.gameObject, CameraController.Inst.CinematicCameraLayer);
            _animation.Play(stuff.Anim.AnimationName);
            if (_timeScaleIndependentAnim != null)
            {
                // This returned length is the wait time below; without this component animLength
                // stays 0 and the wait ends at once.
                animLength = _timeScaleIndependentAnim.Play(stuff.Anim.AnimationName, onFinishedCinematicAnim);
            }

            //ANIM MOVE
            if (stuff.Anim.AnimMoveCurve != null && stuff.Anim.AnimMoveCurve.length > 0)
            {
                _character.AnimMove(stuff.Anim.AnimMoveCurve, stuff.Anim.ColliderPassGradeInAnimMove);
            }
        }

        for (int i = 0; i < stuff.Fx.Length; ++i)
        {
            if (stuff.Fx[i].ParticleObj != null)
            {
                EffectGameObject instParticleObj = ResourceMgr.Inst.LoadParticle(stuff.Fx[i].ParticleObj,
                                                                                  _character.CharTransform.position,
                                                                                  _character.CharTransform.rotation);
                // Every child of the effect gets the cinematic layer and a time-scale-independent
                // emitter, so it shows in the cinematic camera and keeps playing whatever the time
                // scale.
                GlobalFunction.SetLayerInChildren(instParticleObj.gameObject, CameraController.Inst.CinematicCameraLayer);
                Transform[] transChildren = instParticleObj.GetComponentsInChildren<Transform>(true);
                foreach (Transform trans in transChildren)
                {
                    trans.gameObject.AddComponent<TimeScaleIndependentParticleEmitter>();
                }
            }
        }

        // Measured in real time, so the wait is the clip's full length whatever the time scale.
        float waitStartTime = Time.realtimeSinceStartup;
        while (animLength > (Time.realtimeSinceStartup - waitStartTime))
        {
            yield return null;
        }

        StageMgr.Inst.ShowCinematicCamera(false,
                                         -1,
                                         null);

        GlobalFunction.SetLayerInChildren(_character.gameObject, _playerLayer);
        InGameMain.Inst.TimeScaleMgr.RestoreRequestRestore(TIMESCALE_TYPE.CinematicCamera);

        yield return null;
    }

    private void onFinishedCinematicAnim()
    {
        InGameMain.Inst.TimeScaleMgr.RestoreRequestRestore(TIMESCALE_TYPE.CinematicCamera);
    }

    /// <summary>
    /// Ends the cinematic early from the camera side. It hides the camera, restores the layer saved
    /// in _playerLayer and releases the time-scale request.
    /// </summary>
    private void onFinishedCinematicCamera()
	{
        StageMgr.Inst.ShowCinematicCamera(false,
                                          -1,
                                          null);
        GlobalFunction.SetLayerInChildren(_character.gameObject, _playerLayer);
        InGameMain.Inst.TimeScaleMgr.RestoreRequestRestore(TIMESCALE_TYPE.CinematicCamera);
    }

	/// <summary>
	/// One instance is reused; each shake event overwrites all four fields before handing it to the
	/// camera.
	/// </summary>
	CameraShakeInfo _camShakeInfo;
	public void OnCameraShakeEvent(CameraShakeMode mode, float length, float amount, float decreaseFactor)
	{
		_camShakeInfo.Mode = mode;
		_camShakeInfo.Length = length;
		_camShakeInfo.Amount = amount;
		_camShakeInfo.DecreaseFactor = decreaseFactor;
		CameraController.Inst.OnShake(_camShakeInfo);
	}

    #region time stuff
    /// <summary>
    /// Checks activeSelf rather than activeInHierarchy, unlike the sound and particle paths. It
    /// requests a time scale of 0 for PauseDuration.
    /// </summary>
    public void PlayPauseStuff(PauseStuff stuff)
    {
		if (stuff == null || _character == null || _character.gameObject.activeSelf == false)
		{
			return;
		}
        InGameMain.Inst.TimeScaleMgr.AddDurationRestore(0.0f, stuff.PauseDuration);
    }

	/// <summary>
	/// stuff.Fx is dereferenced directly, so it must be set. Zoom runs only when distance or
	/// rotation is nonzero, and the pause only for a positive duration.
	/// </summary>
	public void PlayPauseZoomStuff(PauseZoomStuff stuff)
    {
		if (stuff == null || _character == null || _character.gameObject.activeSelf == false)
		{
			return;
		}
		playSoundStuff(stuff.Snd);
		Vector3 pos = _character.CharTransform.position;
		if (stuff.Fx.ApplyEffectDummy != EFFECTDUMMY.None && _character.EffectDummyDic.ContainsKey(stuff.Fx.ApplyEffectDummy))
		{
			pos = _character.EffectDummyDic[stuff.Fx.ApplyEffectDummy].position;
		}
		playParticleStuff(stuff.Fx, pos, stuff.Fx.ApplyEffectScale == false ? 1 : _character.EffectScale);
        if (stuff.ZoomDist != 0 || stuff.ZoomRot != 0)
        {
            CameraController.Inst.PlayZoomEffectCamera(stuff.ZoomDist,
                                                       stuff.ZoomRot,
                                                       stuff.ZoomStartTime,
                                                       stuff.ZoomDuration);
        }
        if (stuff.PauseDuration > 0.0f)
        {
            InGameMain.Inst.TimeScaleMgr.AddDurationRestore(0, stuff.PauseDuration);
        }
    }

    /// <summary>
    /// The clip always plays. The slow-motion roll happens only for a positive chance rate and a
    /// clip that exists; on success the returned length is the stretched one, and playSlowmotion
    /// slows the state.
    /// </summary>
    public float PlaySlowMotion(SlowMotionStuff stuff)
    {
		if (stuff == null || _character == null || _character.gameObject.activeSelf == false)
		{
			return 0.0f;
		}
		float animLength = PlayAnimStuff(stuff.Anim);
		if (stuff.SlowMotionChanceRate > 0 && animLength > 0.0f && RandomNumber.Inst.NextFloat() <= stuff.SlowMotionChanceRate)
		{
			AnimationState animState = _animation[stuff.Anim.AnimationName];
			if (animState != null)
			{
				// Example: clip length 2, SlowMotionStartTime 0.5, SlowMotionScale 0.5 gives 0.5 +
				// (2 - 0.5) / 0.5 = 3.5 as the reported length.
				animLength = stuff.SlowMotionStartTime + (animState.length - stuff.SlowMotionStartTime) / stuff.SlowMotionScale;
				_character.StartCoroutine(playSlowmotion(stuff.Anim.AnimationName, stuff.SlowMotionStartTime, stuff.SlowMotionScale));
			}
		}
		playSoundStuff(stuff.Snd);
		Vector3 pos = _character.CharTransform.position;
		if (stuff.Fx.ApplyEffectDummy != EFFECTDUMMY.None && _character.EffectDummyDic.ContainsKey(stuff.Fx.ApplyEffectDummy))
		{
			pos = _character.EffectDummyDic[stuff.Fx.ApplyEffectDummy].position;
		}
		playParticleStuff(stuff.Fx, pos, stuff.Fx.ApplyEffectScale == false ? 1 : _character.EffectScale);
		return animLength;
    }

    /// <summary>
    /// Waits startTime in scaled seconds, then slows only this clip's state. The speed stays at
    /// scale until something such as ResumeAnimation or SetAllAniSpeed resets it.
    /// </summary>
    private System.Collections.IEnumerator playSlowmotion(string animName, float startTime, float scale)
    {
        AnimationState animState = _animation[animName];
		if (animState != null)
        {
            yield return new WaitForSeconds(startTime);
            animState.speed = scale;
        }
    }

    /// <summary>
    /// Does nothing on an inactive character, so onSlowComplete is not called in that case.
    /// </summary>
    public void PlaySlowInfo(float startTime, SlowInfo[] slowInfos, DefaultDelegate onSlowComplete = null)
	{
		if (_character == null || _character.gameObject.activeInHierarchy == false)
		{
			return;
		}
		_character.StartCoroutine(slowProcess(slowInfos, startTime, onSlowComplete));
	}

	/// <summary>
	/// Waits are sequential, and startTime is added before every entry, not only the first.
	/// Example: startTime 0.2 with Starts 0.1 and 0.3 requests the first scale at 0.3 s and the
	/// second at 0.3 + 0.5 = 0.8 s. Only the last entry's request carries onSlowComplete; an empty
	/// array requests nothing and never calls it.
	/// </summary>
	private System.Collections.IEnumerator slowProcess(SlowInfo[] slowInfo, float startTime, DefaultDelegate onSlowComplete)
	{
		float waitStartTime = 0.0f;
		DefaultDelegate dele = null;
		for (int i = 0; i < slowInfo.Length; ++i)
		{
			waitStartTime = slowInfo[i].Start + startTime;
			if (waitStartTime > 0)
			{
				yield return new WaitForSeconds(waitStartTime);
			}
			if (i == slowInfo.Length - 1)
			{
				dele = onSlowComplete;
			}
			else
			{
				dele = null;
			}
			InGameMain.Inst.TimeScaleMgr.AddDurationRestore(slowInfo[i].Scale, slowInfo[i].Duration, dele);
		}
	}
    #endregion

    #region damage
    /// <summary>
    /// Filled by Init with only the Damage entries whose clip exists on the current mesh.
    /// </summary>
    private List<AnimStuff> _damageAnimList = new List<AnimStuff>();
	/// <summary>
	/// The previous pick, passed back to RandomNumber.Next when choosing the next one.
	/// </summary>
	private int _damageAnimIndex;
	/// <summary>
	/// The effect is chosen by the attacker's weapon material alone. The sound is chosen by both
	/// the character's material and the weapon material, then one entry is taken at random.
	/// </summary>
	public void PlayDamageFXSnd(WeaponMaterialType attackWeaponMatType, bool playEffect = true, bool playSound = true)
    {
		if (playEffect)
		{
			DamageEffectStuff dmgEffectInfo = _allFXInfo.GetDmgEffectStuff(attackWeaponMatType);
			if (dmgEffectInfo != null)
			{
				Vector3 pos = _character.CharTransform.position;
				if (dmgEffectInfo.Fx.ApplyEffectDummy != EFFECTDUMMY.None && _character.EffectDummyDic.ContainsKey(dmgEffectInfo.Fx.ApplyEffectDummy))
				{
					pos = _character.EffectDummyDic[dmgEffectInfo.Fx.ApplyEffectDummy].position;
				}
				playParticleStuff(dmgEffectInfo.Fx, pos, dmgEffectInfo.Fx.ApplyEffectScale == false ? 1 : _character.EffectScale);
			}
		}

		if (playSound)
		{
			DamageSoundStuff dmgSoundStuff = _allFXInfo.GetDmgSoundStuff(_character.CharMaterialType, attackWeaponMatType);
			if (dmgSoundStuff != null)
			{
				playSoundStuff(dmgSoundStuff.Snd[RandomNumber.Inst.Next(0, dmgSoundStuff.Snd.Length - 1)]);
			}
		}
    }

	private int _indexBackDamageAnim;
	/// <summary>
	/// Returns 0 without playing when the resistance roll succeeds (RESISTANCEDAMAGED 0.3 against a
	/// roll of 0.25 resists), when an NPC is in a melee skill, or under super armor. It also
	/// returns 0 when no Damage clip exists on the mesh. With one clip it is stopped first so that
	/// Play restarts it from the beginning.
	/// </summary>
	public float PlayDamageAnim()
    {
		if (_character.CharProp.GetAbilityMgr().RESISTANCEDAMAGED >= RandomNumber.Inst.NextFloat())
		{
			return 0.0f;
		}
		if (_character.CharProp.CharType == CHARACTERTYPE.NPC && _character.GetSkillMgr().IsMeleeSkillProcessing)
		{
			return 0.0f;
		}

		if (_allFXInfo.Damage.Length > 0 && GlobalFunction.IsStatus(_character.CurStatus, STATUS.SUPERARMOR) == false)
		{
			if (_damageAnimList.Count > 0)
			{
				if (_damageAnimList.Count == 1)
				{
					_damageAnimIndex = 0;
					_animation.Stop(_damageAnimList[_damageAnimIndex].AnimationName);
				}
				else
				{
					_damageAnimIndex = RandomNumber.Inst.Next(0, _damageAnimList.Count - 1, _damageAnimIndex);
				}
				return PlayAnimStuff(_damageAnimList[_damageAnimIndex]);
			}
		}
		return 0.0f;
	}

	/// <summary>
	/// Same gates as PlayDamageAnim, but it picks from BackDamage directly with no clip-existence
	/// filter; an entry whose clip is missing makes PlayAnimStuff return 0.
	/// </summary>
	public float PlayBackDamageAnim()
    {
		if (_character.CharProp.GetAbilityMgr().RESISTANCEDAMAGED >= RandomNumber.Inst.NextFloat())
		{
			return 0.0f;
		}
		if (_character.CharProp.CharType == CHARACTERTYPE.NPC && _character.GetSkillMgr().IsMeleeSkillProcessing)
		{
			return 0.0f;
		}

		if (_allFXInfo.BackDamage.Length > 0 && GlobalFunction.IsStatus(_character.CurStatus, STATUS.SUPERARMOR) == false && _allFXInfo.BackDamage.Length > 0)
		{
			if (_allFXInfo.BackDamage.Length == 1)
			{
				_indexBackDamageAnim = 0;
				_animation.Stop(_allFXInfo.BackDamage[_indexBackDamageAnim].AnimationName);
			}
			else
			{
				_indexBackDamageAnim = RandomNumber.Inst.Next(0, _allFXInfo.BackDamage.Length - 1, _indexBackDamageAnim);
			}
			return PlayAnimStuff(_allFXInfo.BackDamage[_indexBackDamageAnim]);
		}
		return 0.0f;
	}

	/// <summary>
	/// Does nothing on an inactive character; the material list is read once, when the coroutine
	/// starts.
	/// </summary>
	public void PlayDamageTremble(Vector3 dir, AnimationCurve damageTrembleCurve)
    {
		if (_character == null || _character.gameObject.activeInHierarchy == false)
		{
			return;
		}
		_character.StartCoroutine(processDamageTremble(dir, damageTrembleCurve, _character.DamageMatList));
    }

    /// <summary>
    /// Runs until the curve's last key time. Every 0.033 scaled seconds it writes a vector along z
    /// of size startDir.x, flipping its sign each step and weighting it by the curve at the elapsed
    /// time. Example: a curve ending at 0.2 gives 7 writes (0, 0.033, ... 0.198), after which every
    /// material gets a zero vector.
    /// </summary>
    private System.Collections.IEnumerator processDamageTremble(Vector3 startDir, AnimationCurve damageTrembleCurve, List<DamageMaterial> damageMatList)
	{
		float duration = damageTrembleCurve[damageTrembleCurve.length - 1].time;
		float elapsedTime = 0.0f;
		bool right = true;
		Vector4 rightVector = new Vector4(0.0f, 0.0f, startDir.x);
		float timePerFrame = 0.033f;
		while (elapsedTime < duration)
		{
			for (int i = 0; i < damageMatList.Count; ++i)
			{
				damageMatList[i].DamageTargetRenderer.material.SetVector("_TrembleVec", (right ? rightVector : -rightVector) * damageTrembleCurve.Evaluate(elapsedTime));
			}

			yield return new WaitForSeconds(timePerFrame);
			elapsedTime += timePerFrame;
			right = !right;
		}

		for (int i = 0; i < damageMatList.Count; ++i)
		{
			damageMatList[i].DamageTargetRenderer.material.SetVector("_TrembleVec", Vector4.zero);
		}

		yield return null;
	}
    #endregion

    #region event
    /// <summary>
    /// Returns the clip's own events array, or null when no state exists by that name.
    /// </summary>
    public AnimationEvent[] GetAnimationEvents(string animName)
    {
        AnimationState animState = _animation[animName];
        if (animState != null)
        {
            return animState.clip.events;
        }
        return null;
    }
	#endregion
}
