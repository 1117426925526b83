using UnityEngine;

/// <summary>
/// Designer-edited asset holding one skill's effects, slow-motion, shake, pause, hit reactions,
/// target area and applied status.
/// </summary>
public class SkillFXComp : ScriptableObject
{
    [SerializeField]
    NormalStuff _attackFxStuff = null;	// 공격시 사용할 fx
    [SerializeField]
    float _startTimeforAttackSlow = 0f;	// 슬로우가 시작되는 시작시간
    [SerializeField]
    SlowInfo[] _attackSlowInfos = null;	// 슬로우 정보
    [SerializeField]
    CameraShakeInfo _eventCamShakeInfo = null;	// 이벤트 카메라 쉐이크 정보
    [SerializeField]
    FXStuff _eventFxStuff = null;	// 이벤트 fx
    [SerializeField]
    FXStuff _eventTargetFxStuff = null;		// 이벤트 타겟에 적중됬을때 fx
    [SerializeField]
    FXStuff _eventTargetStatusFxStuff = null;	// 이벤트 타겟에 적용 되어 있는 스테이터스 fx
    [SerializeField]
    PauseStuff _eventPauseStuff = null;	// 게임 일시 정지 stuff
    [SerializeField]
    AnimationCurve _damageTrembleCurve = null;		// 타격생 떨림 커브
    [SerializeField]
    AnimationCurve _targetPushedCurve = null;	    // 타격생 밀림 커브
    [SerializeField]
    AirbounceStuff _airbounceStuff = null;	        // 공중 타격 시 튕김 관련 Stuff(스킬 큐브, 엔터티 5혈 감옥 등)

    /// <summary>
    /// Distance, height, depth and center offsets of the area in which targets are hit.
    /// </summary>
    public RangeParameter Range;		// 인원 타격에 관련된 파라메터
    public TargetStatusGroup TargetStatusGroup;		// 타겟 적용 정보
    /// <summary>
    /// Defaults to 1 second unless set in the asset.
    /// </summary>
    public float FiringTime = 1.0f;
    public bool IsViewHorz = true;

	#region Property

	public NormalStuff AttackFxStuff
    {
        get { return _attackFxStuff; }
        set { _attackFxStuff = value; }
    }

    public float StartTimeForAttackSlow
    {
        get { return _startTimeforAttackSlow; }
    }

    public SlowInfo[] AttackSlowInfos
    {
        // Replaces a missing array with an empty one, so callers can loop without a null check and
        // the asset keeps that empty array afterwards.
        get 
        {
            if (null == _attackSlowInfos)
                _attackSlowInfos = new SlowInfo[0];

            return _attackSlowInfos;
        }
    }

    public CameraShakeInfo EventCameraShakeInfo
    {
        get { return _eventCamShakeInfo; }
    }

    public FXStuff EventFxStuff
    {
        get { return _eventFxStuff; }
        set { _eventFxStuff = value; }
    }

    public FXStuff EventTargetFxStuff
    {
        get { return _eventTargetFxStuff; }
        set { _eventTargetFxStuff = value; }
    }

    public FXStuff EventTargetStatusFxStuff
    {
        get { return _eventTargetStatusFxStuff; }
        set { _eventTargetStatusFxStuff = value; }
    }

    public PauseStuff EventPauseStuff
    {
        get { return _eventPauseStuff; }
        set { _eventPauseStuff = value; }
    }

    public AnimationCurve DamageTrembleCurve
    {
        get { return _damageTrembleCurve;  }
    }

    public AnimationCurve TargetPushedCurve
    {
        get { return _targetPushedCurve;  }
    }

    public AirbounceStuff AirBounceStuff
    {
        get { return _airbounceStuff; }
    }

	#endregion Property
}

[System.Serializable]
public class AirbounceStuff
{
    /// <summary>
    /// Air bounce settings apply only when this is true; the angle defaults to 45 degrees.
    /// </summary>
    public bool Use = false;
    public float Speed = 1f;
    public float Angle = 45f;
}

[System.Serializable]
public class RangeParameter
{
	public float Distance = 0f;
	public float Height = 0f;
	public float Depth = 0f;
	public float CenterX = 0f;
	public float CenterY = 0f;
	public float CenterZ = 0f;
}

[System.Serializable]
public class TargetStatusGroup
{
    /// <summary>
    /// NONE means no status is applied; the argument array may be null.
    /// </summary>
    public STATUS TargetStatus = STATUS.NONE;		// 타겟에게 적용하는 해당 스테이터스
    public float[] TargetStatus_Arg = null;			// 타겟 스테이터스의 파라메터
	public ATTACKSTARTTYPE TargetStatus_StartType = ATTACKSTARTTYPE.NONE;
}
