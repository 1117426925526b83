/*
 * Stores an AI configuration as a Unity asset: groggy values plus a list of phases. Each phase
 * pairs an HP condition, a setting block (grade, speeds, phase options, immunities, special
 * states) and an action block (move type, moves, attack poses). Every editor* property wraps a
 * serialized field, clamping numbers into a fixed range before storing them. Each editor*Count
 * property keeps a serialized count beside its list, appending default entries or trimming from
 * the end until the list length equals the count. The cached counts match their lists only while
 * the lists are resized through these properties.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Derives from ScriptableObject, so each configuration is a standalone asset that Unity
/// serializes, including the private fields marked SerializeField.
/// </summary>
public class AIData : ScriptableObject
{
    /// <summary>
    /// The groggy fields are hidden from the default inspector and have no clamping wrapper here,
    /// so any float can be stored in them.
    /// </summary>
    [HideInInspector]
    public bool IsGroggy;
    [HideInInspector]
    public float GroggyConditionHP;
    [HideInInspector]
    public float GroggyLimitValidHP;
    [HideInInspector]
    public float GroggyDuration;
    public bool editorOnTestLabel;
    /// <summary>
    /// Serialized cache of the phase count last set through editorPhaseCount; PhaseList is resized
    /// to it on every set.
    /// </summary>
    [HideInInspector]
    [SerializeField]
    private int _editorPhaseCount;
    [HideInInspector]
    public List<Phase> PhaseList = new List<Phase>();

    // editor -------------------------
    public int editorPhaseCount
    {
        get { return _editorPhaseCount; }
        set
        {
            // A count below one is raised to one, so an edit through this property always leaves
            // at least one phase.
            if (value <= 0)
                value = 1;

            _editorPhaseCount = value;
            // Example: with 3 phases, setting 5 appends two new default Phase objects; setting 1
            // removes indexes 1 and 2 and keeps the first.
            if (_editorPhaseCount - PhaseList.Count > 0)
            {
                int addCount = _editorPhaseCount - PhaseList.Count;
                for (int i = 0; i < addCount; i++)
                {
                    PhaseList.Add(new Phase());
                }
            }
            else if (_editorPhaseCount - PhaseList.Count < 0)
            {
                // RemoveRange cuts from the end, so the phases that remain keep their settings.
                PhaseList.RemoveRange(_editorPhaseCount, PhaseList.Count - _editorPhaseCount);
            }
        }
    }

    /// <summary>
    /// Each block starts as a fresh instance, so a newly added phase has no null Condition, Setting
    /// or Action.
    /// </summary>
    [System.Serializable]
    public class Phase
    {
        // option
        public Condition Condition = new Condition();
        public Setting Setting = new Setting();
        // action
        public Action Action = new Action();
    }

    /// <summary>
    /// 조건사항.
    /// </summary>
    [System.Serializable]
    public class Condition
    {
        /// <summary>
        /// Both bounds live in 0..1; the default pair 0 and 1 spans the whole range.
        /// </summary>
        public float HPMin;
        public float HPMax = 1.0f;

        // editor -------------------------
        public float editorHPMin
        {
            get { return HPMin; }
            set
            {
                // The value is clamped into 0..1 and then stored only if strictly below HPMax;
                // otherwise the old HPMin stays. Example: with HPMax 0.5, setting 0.7 is ignored,
                // while setting -0.2 becomes 0 and is stored.
                value = Mathf.Min(value, 1);
                value = Mathf.Max(value, 0);

                if (value < HPMax)
                {
                    HPMin = value;
                }
            }
        }

        public float editorHPMax
        {
            get { return HPMax; }
            set
            {
                value = Mathf.Min(value, 1);
                value = Mathf.Max(value, 0);

                // The mirror rule: a clamped value is kept only if strictly above HPMin, so edits
                // through these two properties keep HPMin below HPMax.
                if (value > HPMin)
                {
                    HPMax = value;
                }
            }
        }
    }

    /// <summary>
    /// Pairs one resistance ability with an amount; Amount defaults to 1.
    /// </summary>
    [System.Serializable]
    public class ImmuneInfo
    {
        public ABILITY	Ability;
        public float	Amount = 1.0f;

        // editor -------------------------
        public AIEDITOR_SETTING_MY_ABILITY editorAbility 
        {
            // Maps the stored ABILITY onto the editor enum one value at a time.
            // RESISTANCESTUNFROZEN, and any ABILITY not tested here, reads back as
            // ResistanceStunFrozen.
            get
            {
                if (Ability == ABILITY.RESISTANCEPUSHED)
                    return AIEDITOR_SETTING_MY_ABILITY.ResistancePushed;

                if (Ability == ABILITY.RESISTANCEPULLED)
                    return AIEDITOR_SETTING_MY_ABILITY.ResistancePulled;

                if (Ability == ABILITY.RESISTANCEAIRBORNE)
                    return AIEDITOR_SETTING_MY_ABILITY.ResistanceAirborne;

                if (Ability == ABILITY.RESISTANCEDOWN)
                    return AIEDITOR_SETTING_MY_ABILITY.ResistanceDown;

                if (Ability == ABILITY.RESISTANCEFALLED)
                    return AIEDITOR_SETTING_MY_ABILITY.ResistanceFalled;

                if (Ability == ABILITY.RESISTANCEROLLED)
                    return AIEDITOR_SETTING_MY_ABILITY.ResistanceRolled;

                if (Ability == ABILITY.RESISTANCETHROWN)
                    return AIEDITOR_SETTING_MY_ABILITY.ResistanceThrown;

                if (Ability == ABILITY.RESISTANCEDAMAGED)
                    return AIEDITOR_SETTING_MY_ABILITY.ResistanceDamaged;

                if (Ability == ABILITY.RESISTANCESTUNPHYSICAL)
                    return AIEDITOR_SETTING_MY_ABILITY.ResistanceStunPhysical;
                
                return AIEDITOR_SETTING_MY_ABILITY.ResistanceStunFrozen;
            }
            // Reverse mapping: any editor value not matched falls through to RESISTANCESTUNFROZEN,
            // so a new resistance needs a branch in both the getter and the setter.
            set
            {
                if (value == AIEDITOR_SETTING_MY_ABILITY.ResistancePushed)
                    Ability = ABILITY.RESISTANCEPUSHED;

                else if (value == AIEDITOR_SETTING_MY_ABILITY.ResistancePulled)
                    Ability = ABILITY.RESISTANCEPULLED;

                else if (value == AIEDITOR_SETTING_MY_ABILITY.ResistanceAirborne)
                    Ability = ABILITY.RESISTANCEAIRBORNE;

                else if (value == AIEDITOR_SETTING_MY_ABILITY.ResistanceDown)
                    Ability = ABILITY.RESISTANCEDOWN;

                else if (value == AIEDITOR_SETTING_MY_ABILITY.ResistanceFalled)
                    Ability = ABILITY.RESISTANCEFALLED;

                else if (value == AIEDITOR_SETTING_MY_ABILITY.ResistanceRolled)
                    Ability = ABILITY.RESISTANCEROLLED;

                else if (value == AIEDITOR_SETTING_MY_ABILITY.ResistanceThrown)
                    Ability = ABILITY.RESISTANCETHROWN;

                else if (value == AIEDITOR_SETTING_MY_ABILITY.ResistanceDamaged)
                    Ability = ABILITY.RESISTANCEDAMAGED;

                else if (value == AIEDITOR_SETTING_MY_ABILITY.ResistanceStunPhysical)
                    Ability = ABILITY.RESISTANCESTUNPHYSICAL;

                else
                    Ability = ABILITY.RESISTANCESTUNFROZEN;
            }
        }

        public float editorAmount
        {
            get { return Amount; }
            set
            {
                // Clamped into 0..1; for example 1.5 stores 1 and -0.3 stores 0.
                value = Mathf.Min(value, 1);
                value = Mathf.Max(value, 0);

                Amount = value;
            }
        }

        public ImmuneInfo()
        {
            // empty
        }

        /// <summary>
        /// Stores amount as given, without the 0..1 clamp that editorAmount applies.
        /// </summary>
        public ImmuneInfo(ABILITY ability, float amount)
        {
            Ability = ability;
            Amount = amount;
        }
    }

    [System.Serializable]
    public class SpecialStateInfo
    {
        /// <summary>
        /// Pairs a status with an amount, which defaults to 1 and is clamped into 0..1 when set
        /// through editorAmount.
        /// </summary>
        public AI_SETTING_MY_STATUS	CharState;
        public float				Amount = 1.0f;

        // editor -------------------------
        public float editorAmount
        {
            get { return Amount; }
            set
            {
                value = Mathf.Min(value, 1);
                value = Mathf.Max(value, 0);

                Amount = value;
            }
        }

        public SpecialStateInfo()
        {
            // empty
        }

        /// <summary>
        /// Like the ImmuneInfo constructor, this stores amount without clamping.
        /// </summary>
        public SpecialStateInfo(AI_SETTING_MY_STATUS state, float amount)
        {
            CharState = state;
            Amount = amount;
        }
    }

    /// <summary>
    /// 전체가 실행되는 세팅 부분
    /// </summary>
    [System.Serializable]
    public class Setting
    {
        // ai grade
        public AI_GRADE AIGrade;
        // (cache)
        [SerializeField]
        private int _editorImmuneInfoCount;
        [SerializeField]
        private int _editorSpecialStateInfoCount;
        [SerializeField]
        private int _editorPhaseOptionInfoCount;
        // speed
        public float Speed = 3;
        public float SpeedAttack = 1;
        // option
        public List<AI_PHASE_OPTION> PhaseOptionInfoList = new List<AI_PHASE_OPTION>();
        // immune
        public List<ImmuneInfo> ImmuneInfoList = new List<ImmuneInfo>();
        // special state
        public List<SpecialStateInfo> SpecialStateInfoList = new List<SpecialStateInfo>();

        // editor -------------------------
        public AI_GRADE editorAIGrade
        {
            get { return AIGrade; }
            set { AIGrade = value; }
        }

        public float editorSpeed
        {
            get { return Speed; }
            set
            {
                // Example: 150 is stored as 100 and -2 as 0.
                value = Mathf.Min(value, 100);
                value = Mathf.Max(value, 0);

                Speed = value;
            }
        }

        public float editorSpeedAttack
        {
            get { return SpeedAttack; }
            set
            {
                value = Mathf.Min(value, 10);
                value = Mathf.Max(value, 0);

                SpeedAttack = value;
            }
        }

        /// <summary>
        /// Resizes SpecialStateInfoList to the new count: missing entries are appended as default
        /// SpecialStateInfo with Amount 1, and extra ones are cut from the end. Unlike
        /// editorPhaseCount there is no floor of one, so setting 0 empties the list.
        /// </summary>
        public int editorSpecialStateInfoCount
        {
            get { return _editorSpecialStateInfoCount; }
            set
            {
                _editorSpecialStateInfoCount = value;
                if (_editorSpecialStateInfoCount - SpecialStateInfoList.Count > 0)
                {
                    int addCount = _editorSpecialStateInfoCount - SpecialStateInfoList.Count;
                    for (int i = 0; i < addCount; i++)
                    {
                        SpecialStateInfoList.Add(new SpecialStateInfo());
                    }
                }
                else if (_editorSpecialStateInfoCount - SpecialStateInfoList.Count < 0)
                {
                    SpecialStateInfoList.RemoveRange(_editorSpecialStateInfoCount, SpecialStateInfoList.Count - _editorSpecialStateInfoCount);
                }
            }
        }

        /// <summary>
        /// Same resizing for ImmuneInfoList; new entries are default ImmuneInfo objects with Amount
        /// 1.
        /// </summary>
        public int editorImmuneInfoCount
        {
            get { return _editorImmuneInfoCount; }
            set
            {
                _editorImmuneInfoCount = value;
                if (_editorImmuneInfoCount - ImmuneInfoList.Count > 0)
                {
                    int addCount = _editorImmuneInfoCount - ImmuneInfoList.Count;
                    for (int i = 0; i < addCount; i++)
                    {
                        ImmuneInfoList.Add(new ImmuneInfo());
                    }
                }
                else if (_editorImmuneInfoCount - ImmuneInfoList.Count < 0)
                {
                    ImmuneInfoList.RemoveRange(_editorImmuneInfoCount, ImmuneInfoList.Count - _editorImmuneInfoCount);
                }
            }
        }

        /// <summary>
        /// Same resizing for PhaseOptionInfoList; because the list holds enum values, each new
        /// entry is filled with AngryMode.
        /// </summary>
        public int editorPhaseOptionInfoCount
        {
            get { return _editorPhaseOptionInfoCount; }
            set
            {
                _editorPhaseOptionInfoCount = value;
                if (_editorPhaseOptionInfoCount - PhaseOptionInfoList.Count > 0)
                {
                    int addCount = _editorPhaseOptionInfoCount - PhaseOptionInfoList.Count;
                    for (int i = 0; i < addCount; i++)
                    {
                        PhaseOptionInfoList.Add(AI_PHASE_OPTION.AngryMode);
                    }
                }
                else if (_editorPhaseOptionInfoCount - PhaseOptionInfoList.Count < 0)
                {
                    PhaseOptionInfoList.RemoveRange(_editorPhaseOptionInfoCount, PhaseOptionInfoList.Count - _editorPhaseOptionInfoCount);
                }
            }
        }
    }

    /// <summary>
    /// 액션 부분 
    /// </summary>
    [System.Serializable]
    public class Action
    {
        // ai move type
        public AI_MOVETYPE AIMoveType = AI_MOVETYPE.TargetPos;
        // move list
        public List<Move>	MoveList = new List<Move>();
        // attackpose list
        public List<AttackPose> AttackPoseList = new List<AttackPose>();

        // (cache)
        [SerializeField]
        private int			_editorMoveCount;
        [SerializeField]
        private int			_editorAttackPoseCount;

        // editor -------------------------
        public AI_MOVETYPE editorAIMoveType
        {
            get { return AIMoveType; }
            set { AIMoveType = value; }
        }

        /// <summary>
        /// Resizes MoveList to the count, appending default Move objects or trimming from the end;
        /// 0 empties it.
        /// </summary>
        public int editorMoveCount
        {
            get { return _editorMoveCount; }
            set
            {
                _editorMoveCount = value;
                if (_editorMoveCount - MoveList.Count > 0)
                {
                    int addCount = _editorMoveCount - MoveList.Count;
                    for (int i = 0; i < addCount; i++)
                    {
                        MoveList.Add(new Move());
                    }
                }
                else if (_editorMoveCount - MoveList.Count < 0)
                {
                    MoveList.RemoveRange(_editorMoveCount, MoveList.Count - _editorMoveCount);
                }
            }
        }

        /// <summary>
        /// Resizes AttackPoseList the same way, appending default AttackPose objects.
        /// </summary>
        public int editorAttackPoseCount
        {
            get { return _editorAttackPoseCount; }
            set
            {
                _editorAttackPoseCount = value;
                if (_editorAttackPoseCount - AttackPoseList.Count > 0)
                {
                    int addCount = _editorAttackPoseCount - AttackPoseList.Count;
                    for (int i = 0; i < addCount; i++)
                    {
                        AttackPoseList.Add(new AttackPose());
                    }
                }
                else if (_editorAttackPoseCount - AttackPoseList.Count < 0)
                {
                    AttackPoseList.RemoveRange(_editorAttackPoseCount, AttackPoseList.Count - _editorAttackPoseCount);
                }
            }
        }
    }

    [System.Serializable]
    public class Move
    {
        /// <summary>
        /// Default is an alias holding the same value 0 as MoveToStopTime, so comparisons and
        /// switch cases treat the two alike.
        /// </summary>
        public enum TYPE
        {
            MoveToStopTime = 0,
            StopTime = 1,
            /// <summary>
            /// The default move: walk to the target, then wait MoveToStopTime.
            /// </summary>
            Default = MoveToStopTime,
        }

        public AIData.Move.TYPE Type;
        public float MoveToStopTime;
        public float StopTimeMin;
        public float StopTimeMax;
        /// <summary>
        /// New moves start with Probability 1 and a random area of 7 by 3; the timing fields start
        /// at 0.
        /// </summary>
        public float Probability = 1.0f;
        public float RandomAreaX = 7.0f;
        public float RandomAreaZ = 3.0f;

        public Move()
        {
            // empty
        }

        /// <summary>
        /// Goes through the editor setters, so every argument is clamped. Max is set before min:
        /// with stopTimeMax 3 and stopTimeMin 1, max is checked against the still-zero StopTimeMin
        /// and kept at 3, then min becomes 1.
        /// </summary>
        public Move(float probability, float moveToStopTime, float stopTimeMax, float stopTimeMin)
        {
            editorProbability = probability;
            editorMoveToStopTime = moveToStopTime;
            editorStopTimeMax = stopTimeMax;
            editorStopTimeMin = stopTimeMin;
        }

        // editor -------------------------
        public Move.TYPE editorType
        {
            get { return Type; }
            set
            {
                Type = value;
                // Changing the type zeroes the timings of the other type: MoveToStopTime, and so
                // Default, clears both stop times, while StopTime clears MoveToStopTime.
                switch (Type)
                {
                    case Move.TYPE.MoveToStopTime:
                        editorStopTimeMin = 0;
                        editorStopTimeMax = 0;
                        break;
                    case Move.TYPE.StopTime:
                        editorMoveToStopTime = 0;
                        break;
                }
            }
        }

        public float editorProbability
        {
            get { return Probability; }
            set
            {
                // Probability is clamped into 0..1.
                value = Mathf.Min(value, 1);
                value = Mathf.Max(value, 0);

                Probability = value;
            }
        }

        public float editorMoveToStopTime
        {
            get { return MoveToStopTime; }
            set
            {
                // All move times are clamped into 0..1000.
                value = Mathf.Min(value, 1000f);
                value = Mathf.Max(value, 0f);

                MoveToStopTime = value;
            }
        }

        public float editorStopTimeMin
        {
            get { return StopTimeMin; }
            set
            {
                value = Mathf.Min(value, 1000f);
                value = Mathf.Max(value, 0f);

                StopTimeMin = value;
            }
        }

        public float editorStopTimeMax
        {
            get { return StopTimeMax; }
            set
            {
                value = Mathf.Min(value, 1000f);
                value = Mathf.Max(value, 0f);

                StopTimeMax = value;
                // After clamping, the max is raised to StopTimeMin if it falls below it. Example:
                // with StopTimeMin 4, setting 2 stores 4.
                if (StopTimeMax < editorStopTimeMin)
                {
                    StopTimeMax = editorStopTimeMin;
                }
            }
        }

        public float editorRandomAreaX
        {
            get { return RandomAreaX; }
            set
            {
                // Clamped into 0..1000 before it is stored, as is editorRandomAreaZ.
                value = Mathf.Min(value, 1000f);
                value = Mathf.Max(value, 0f);

                RandomAreaX = value;
                if (RandomAreaX < editorRandomAreaX)
                {
                    RandomAreaX = editorRandomAreaX;
                }
            }
        }

        public float editorRandomAreaZ
        {
            get { return RandomAreaZ; }
            set
            {
                value = Mathf.Min(value, 1000f);
                value = Mathf.Max(value, 0f);

                RandomAreaZ = value;
                if (RandomAreaZ < editorRandomAreaZ)
                {
                    RandomAreaZ = editorRandomAreaZ;
                }
            }
        }
    }

    /// <summary>
    /// One weighted skill entry of an attack pose: SkillID is stored as given, Probability is
    /// clamped into 0..1 and SkillToStopTime into 0..1000.
    /// </summary>
    [System.Serializable]
    public class AttackPoseData
    {
        public int		SkillID;
        public float	SkillToStopTime;
        public float	Probability = 1.0f;

        // editor -------------------------
        public float editorProbability
        {
            get { return Probability; }
            set
            {
                value = Mathf.Min(value, 1);
                value = Mathf.Max(value, 0);

                Probability = value;
            }
        }

        public int editorSkillID
        {
            get { return SkillID; }
            set { SkillID = value; }
        }

        public float editorSkillToStopTime
        {
            get { return SkillToStopTime; }
            set
            {
                value = Mathf.Min(value, 1000f);
                value = Mathf.Max(value, 0f);
        
                SkillToStopTime = value;
            }
        }
    }

    /// <summary>
    /// Range starts at Vector3.zero; nothing here clamps Range or ComboIndex.
    /// </summary>
    [System.Serializable]
    public class AttackPose
    {
        // my pos
        public AI_MY_POS_STATUS MyAttackPos;
        // my action
        public AI_MY_ACTION_STATUS	MySpecialStatus;
        // attackpose info
        public List<AI_TARGET_STATUS>	TargetSpecialStatusList = new List<AI_TARGET_STATUS>();
        public List<AttackPoseData>		AttackPoseDataList = new List<AttackPoseData>();
        public Vector3 Range = Vector3.zero;
        public int			ComboIndex;

        // (cache)
        [SerializeField]
        private int			_editorAttackPoseDataCount;
        [SerializeField]
        private int			_editorTargetSpecialStateCount;

        // editor --------
        public int editorAttackPoseDataCount
        {
            get { return _editorAttackPoseDataCount; }
            set
            {
                // At least one AttackPoseData is kept when the list is edited through this
                // property. Example: setting 0 on a list of 3 stores 1 and removes the last two
                // entries.
                if (value <= 0)
                    value = 1;

                _editorAttackPoseDataCount = value;
                if ((_editorAttackPoseDataCount - AttackPoseDataList.Count) > 0)
                {
                    int addCount = _editorAttackPoseDataCount - AttackPoseDataList.Count;
                    for (int i = 0; i < addCount; i++)
                    {
                        AttackPoseDataList.Add(new AttackPoseData());
                    }
                }
                else if ((_editorAttackPoseDataCount - AttackPoseDataList.Count) < 0)
                {
                    AttackPoseDataList.RemoveRange(_editorAttackPoseDataCount, AttackPoseDataList.Count - _editorAttackPoseDataCount);
                }
            }
        }

        public int editorTargetSpecialStateCount
        {
            get { return _editorTargetSpecialStateCount; }
            set
            {
                // Resizes TargetSpecialStatusList with no floor; each new entry is filled with
                // Airborne.
                _editorTargetSpecialStateCount = value;
                if (_editorTargetSpecialStateCount - TargetSpecialStatusList.Count > 0)
                {
                    int addCount = _editorTargetSpecialStateCount - TargetSpecialStatusList.Count;
                    for (int i = 0; i < addCount; i++)
                    {
                        TargetSpecialStatusList.Add(AI_TARGET_STATUS.Airborne);
                    }
                }
                else if (_editorTargetSpecialStateCount - TargetSpecialStatusList.Count < 0)
                {
                    TargetSpecialStatusList.RemoveRange(_editorTargetSpecialStateCount, TargetSpecialStatusList.Count - _editorTargetSpecialStateCount);
                }
            }
        }
    }
}
