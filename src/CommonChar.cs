/*
 * Drives one combat character: life and death, a combined status value, facing, movement with
 * collision probes, crowd-control reactions, damage intake and material tinting. Awake builds the
 * skill managers and the movement raycast mask, and the mesh-binding methods attach a body and
 * create the ActionMgr that later calls rely on. baseUpdate runs the per-frame order: notify the
 * skill manager of status changes, update skills, update actions unless a skill is firing, then
 * consume the frame's move input. Knockback-style effects share one coroutine slot through
 * startCoroutineByCommonStatus, so starting one stops the previous. Timed statuses live in a
 * dictionary of end times. Damage flows from OnApplyDamage through DamageCalculator into CurLife,
 * then to ApplyLife, OnChangeHP and, at zero, ForceDeath.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CommonChar : MonoBehaviour
{
    /// <summary>
    /// Handlers return whether the hit may proceed; OnApplyDamage stops as soon as the event
    /// returns false. With several subscribers a multicast delegate yields only the last handler's
    /// return value.
    /// </summary>
    public delegate bool DamagedDelegate(DamageInfo info);
    [HideInInspector]
    public event DamagedDelegate DamagedEvent = null;
    /// <summary>
    /// Raised by OnApplyDamage when a hit leaves the character dead, before the NPC last-damage
    /// animation and ForceDeath.
    /// </summary>
    public event DefaultDelegate CancelEffectEvent = null;

    /// <summary>
    /// ApplyLife calls this after every life write, with the new life and CharProp.GetLife() as the
    /// maximum.
    /// </summary>
    public delegate void delegateChangeHP(float HP, float maxHP);
    public delegateChangeHP OnChangeHP = null;
    /// <summary>
    /// Takes a position and the collider half-extents and returns a corrected position. baseUpdate
    /// skips it when it is null, but processAnimMove calls it unconditionally, so AnimMove needs it
    /// assigned.
    /// </summary>
    public delegate Vector3 delegateCheckBattleArea(Vector3 pos, Vector3 halfSize);
    public delegateCheckBattleArea CheckBattleArea = null;
    /// <summary>
    /// Invoked after life has been reduced, with the raw final damage before showDamageText raises
    /// it to at least 1.
    /// </summary>
    public delegate void delegateOnDamage(CommonChar victim, float damage);
    public delegateOnDamage OnDamage = null;

    /// <summary>
    /// No code in this class assigns _characterProperty, yet Awake's later stages, Move, spawning
    /// and damage all dereference CharProp, so it must be set before those run.
    /// </summary>
    public CharacterProperty CharProp { get { return _characterProperty; } }

    /// <summary>
    /// A nonzero value replaces CharProp.GetMoveSpeed() in Move; writing 0 returns to the property
    /// speed.
    /// </summary>
    public float SpeedInAI { set { _curSpeedInAI = value; } }

    [HideInInspector]
    public STATUS CurStatus = STATUS.NONE;

    /// <summary>
    /// The CurLife setter calls this delegate. Awake points it at ApplyLife, so writing CurLife
    /// before Awake throws on the null delegate; replacing it reroutes every life write.
    /// </summary>
    public DelegateFloat DeleApplyLife = null;
    public float CurLife
    {
        get { return _curLife; }
        set { DeleApplyLife((float)value); }
    }

    /// <summary>
    /// Overwritten by ApplyStatusTargetEnemy with targetStatus_Arg[1] truncated to int when a
    /// confusion status lands, for example 2.9 becomes 2.
    /// </summary>
    public int ConfusionPriority = 2;
    /// <summary>
    /// The ground is y = 0, and any positive world height counts as airborne. The fall and bounce
    /// coroutines subtract the remaining y at the end to land exactly on 0.
    /// </summary>
    public bool IsAir { get { return CharTransform.position.y > 0; } }

    /// <summary>
    /// baseUpdate compares this with CurStatus so SkillMgr.OnChangeStatus runs once per change, not
    /// every frame.
    /// </summary>
    private STATUS _prevStatus = STATUS.NONE;
    protected CharacterProperty _characterProperty = null;

    /// <summary>
    /// Move sets this, and checkStopMove zeroes it on any frame without move input; IsMoving reads
    /// it.
    /// </summary>
    protected float _curSpeed = 0f;
    private float _curSpeedInAI = 0f;
    private float _curLife = 0f;
    /// <summary>
    /// When true, a lethal hit in OnApplyDamage does not call ForceDeath.
    /// </summary>
    private bool _isDeathBomb = false;

    /// <summary>
    /// Move returns at once while this is set. Stun and freeze set it, their release watchers clear
    /// it, and processSpawn clears it when spawning ends.
    /// </summary>
    private bool _isBattleActionBlock = false;

    protected bool _initialized = false;
    public bool IsDeathBomb { get { return _isDeathBomb; } set { _isDeathBomb = value; } }
    public bool Initialized { get { return _initialized; } protected set { _initialized = value; } }
    public bool IsBattleActionBlock { get { return _isBattleActionBlock; } set { _isBattleActionBlock = value; } }

    /// <summary>
    /// A blocker whose grade is at or below the mover's pass grade does not block. For example, a
    /// blocker at 2 stops Move, which probes with grade 0, but not an AnimMove started with grade
    /// 2.
    /// </summary>
    public int ColliderPassBlockGrade = 0;
    [HideInInspector]
    public bool StopMoveProcess = false;

    /// <summary>
    /// Raycast mask for the movement probes, built in Awake.
    /// </summary>
    private int _layermask;
    #region STATUS

    public bool IsDead()
    {
        // Life starts at 0, so a character counts as dead until processSpawn assigns its life.
        return _curLife <= 0;
    }

    public bool IsMoving()
    {
        return _curSpeed > 0;
    }

    /// <summary>
    /// ForceDeath passes the time to wait before removal; the base version does nothing.
    /// </summary>
    public virtual void Despawn(float duration)
    {
    }

    protected virtual void onDeathEvent()
    {
    }
    #endregion STATUS

    #region SKILL
    public virtual void UseActiveSkill(int skillID)
    {
        _skillMgr.UseActiveSkillByID(skillID, false);
    }
    #endregion SKILL

    #region BASE_MESH
    protected bool _isRight = true;
    /// <summary>
    /// The private setter also rotates the transform through setLookRotation, so assigning IsRight
    /// both records and shows the facing.
    /// </summary>
    public bool IsRight
    {
        get
        {
            return _isRight;
        }
        private set
        {
            _isRight = value;

            setLookRotation(_isRight ? Vector3.right : Vector3.left);
        }
    }

    /// <summary>
    /// Root of the current body mesh. It is replaced by updateBaseMeshInfo and destroyed by
    /// ChangeSkin.
    /// </summary>
    protected Transform _baseBodyTrans = null;
    private Transform _meshParent = null;
    private Transform _rootBone = null;

    /// <summary>
    /// After findEffectDummyList, key 1 is present (either effectdummy1 or the root), and keys from
    /// 2 upward are consecutive up to the first missing number.
    /// </summary>
    [HideInInspector]
    public Dictionary<int, Transform> EffectDummyDic = new Dictionary<int, Transform>();

    public float EffectScale = 1f;

    [HideInInspector]
    public Transform UIDummy = null;
    private Transform _shadow = null;

    [SerializeField] private GameObject _projectileObj = null;
    [SerializeField] private Transform _projectilePos = null;
    /// <summary>
    /// Instance of _projectileObj created by initBaseMesh and parented under ProjectilePos.
    /// </summary>
    private GameObject _instProjectileObj = null;
    public Vector3 GetRootBonePos()
    {
        // Reads the second-level child captured by updateBaseMeshInfo, so a mesh must be bound
        // first.
        return _rootBone.localPosition;
    }
    public Transform ProjectilePos
    {
        get
        {
            return _projectilePos;
        }
    }
    public GameObject InstProjectileObj
    {
        get
        {
            return _instProjectileObj;
        }
    }
    #endregion BASE_MESH

    #region FX
    /// <summary>
    /// The spawn stuff is read in Awake, SpawnAction and GetSpawnActionLength. deathAction chooses
    /// between the three death stuffs by whether the character is in the air or downed.
    /// </summary>
    [SerializeField] private CinematicStuff _spawn = null;
    public CinematicStuff SpawnFXStuff { get { return _spawn; } set { _spawn = value; } }
    [SerializeField] private FXStuff _death = null;
    public FXStuff DeathFXStuff { get { return _death; } set { _death = value; } }
    [SerializeField] private FXStuff _airDeath = null;
    public FXStuff AirDeathFXStuff { get { return _airDeath; } set { _airDeath = value; } }
    [SerializeField] private FXStuff _downDeath = null;
    public FXStuff DownDeathFXStuff { get { return _downDeath; } set { _downDeath = value; } }
    #endregion FX

    #region MATERIAL
    [SerializeField]
    private bool _useDeathMat = true;

    /// <summary>
    /// playDeathMaterial skips the dissolve when its shader or pattern is missing.
    /// </summary>
    [SerializeField] private DeathMaterial _deathMat = null;

    /// <summary>
    /// OnApplyDamage passes the attacker's WeaponMaterialType to PlayDamageFXSnd to choose hit
    /// effects and sounds.
    /// </summary>
    public CharMaterialType CharMaterialType = CharMaterialType.FLESH;
    public WeaponMaterialType WeaponMaterialType = WeaponMaterialType.METAL;

    /// <summary>
    /// One entry per non-particle renderer of the current body, rebuilt on every mesh bind. Each
    /// entry keeps the original shader and colours so tints and the dissolve can be undone.
    /// </summary>
    private List<DamageMaterial> _damageMatList = new List<DamageMaterial>();
    public List<DamageMaterial> DamageMatList { get { return _damageMatList; } }

    /// <summary>
    /// -1 means no HP bar is registered. changeHPBar registers one lazily, and ForceDeath releases
    /// it and resets this to -1.
    /// </summary>
    protected int _hpbarIndex = -1;
    #endregion MATERIAL

    #region COMMPONENT
    protected Transform _transform;
    public Transform CharTransform { get { return _transform; } }
    protected BoxCollider _boxCollider;
    public BoxCollider CharCollider { get { return _boxCollider; } }
    protected ActionMgr _actionMgr = null;
    public ActionMgr GetActionMgr()
    {
        return _actionMgr;
    }

    protected SkillMgr _skillMgr = null;
    public SkillMgr GetSkillMgr()
    {
        return _skillMgr;
    }

    protected PassiveSkillMgr _passiveSkillMgr;
    public PassiveSkillMgr GetPassiveSkillMgr()
    {
        return _passiveSkillMgr;
    }

    private AnimationEventReceiver _animHitEventReceiver;
    public AnimationEventReceiver GetAnimationEventReceiver()
    {
        return _animHitEventReceiver;
    }
    #endregion COMPONENT

    #region ETC
    /// <summary>
    /// Filled by addRendererList and toggled by the hide status. Entries are appended, never
    /// cleared, so each call adds the current renderers again.
    /// </summary>
    private List<Renderer> _listRenderer = new List<Renderer>();

    /// <summary>
    /// Time.time of the last hit that reached the life reduction, initialised in Awake.
    /// </summary>
    public float LatestDamagedTime = 0f;

    /// <summary>
    /// Handle of the regeneration coroutine; null means it is not running, and processSpawn starts
    /// it only then.
    /// </summary>
    protected Coroutine _progressLifePerSec = null;
    /// <summary>
    /// Body that is hidden while processMakeup shows a temporary mesh; it is rebound when the
    /// makeup time ends.
    /// </summary>
    protected Transform _originMesh = null;

    private Color _damageMaterialColor = Color.white;
    private Color _damageMaterialSColor = Color.white;

    /// <summary>
    /// UpdateMaterialColor applies the first of these that is set, in the order damage, freeze,
    /// angry mode, poison.
    /// </summary>
    private bool _showDamageColor = false;
    private bool _showFreezeColor = false;
    private bool _showAngryModeColor = false;
    private bool _showPoisonColor = false;

    private RaycastHit[] _hits;
    /// <summary>
    /// Collider centre at the previous long-distance trigger check, used to detect jumps larger
    /// than the collider depth.
    /// </summary>
    private Vector3 _oldBoundsCenter;

    /// <summary>
    /// Working state for processAnimMove. Keeping it in fields lets each frame step relative to the
    /// last applied curve value.
    /// </summary>
    private Vector3 _targetPos = Vector3.zero;
    private Vector3 _originPos = Vector3.zero;
    private Vector3 _originforward = Vector3.zero;
    private float _oldCurveVaule = 0f;

    /// <summary>
    /// Reused result object that DamageCalculator.Calculate fills by ref on every hit.
    /// </summary>
    private DamageResult _damageResult = null;
    #endregion ETC

    private void Awake()
    {
        // Caching the transform avoids the component lookup in the per-frame paths.
        _transform = transform;

        _boxCollider = GetComponent<BoxCollider>();
        _actionMgr = null;

        // Both managers are created before any mesh is bound, so skill code can run before
        // updateBaseMeshInfo. The ActionMgr is created later, with the first mesh.
        _skillMgr = new SkillMgr(this);
        _passiveSkillMgr = new PassiveSkillMgr(this);

        // The probes must ignore skill, UI and default objects and the character's own layer. The
        // & 31 keeps the shift inside an int; for example, a character on layer 9 then ignores
        // other objects on layer 9.
        int excludeLayerForMove = (1 << LayerMask.NameToLayer("Skill")) | (1 << LayerMask.NameToLayer("UI")) | (1 << LayerMask.NameToLayer("Default"));
        excludeLayerForMove = excludeLayerForMove | (1 << (gameObject.layer & 31));
        _layermask = ~excludeLayerForMove;
        // Seeds the first long-distance trigger check with the spawn position; this needs the
        // BoxCollider found above.
        _oldBoundsCenter = CharCollider.bounds.center;

        LatestDamagedTime = Time.time;
        // Life writes work only from this point on.
        DeleApplyLife = new DelegateFloat(ApplyLife);

        // _spawn is dereferenced here, so a character without spawn stuff throws in Awake.
        GlobalFunction.AwakeSoundStuffs(_spawn.Snd);
        GlobalFunction.AwakeParticleStuffs(_spawn.Fx);
        GlobalFunction.AwakeFXStuff(_death);
        GlobalFunction.AwakeFXStuff(_airDeath);
        GlobalFunction.AwakeFXStuff(_downDeath);

        // Derived setup runs after every base field above is ready.
        initInAwake();
    }

    protected virtual void initInAwake()
    {

    }

    /// <summary>
    /// Adopts baseTrans as the body: reparents it under the character, zeroes its local pose and
    /// activates it. The body must have a mesh parent at child 0, with the root bone at child 0 of
    /// that. The ActionMgr is created on the first bind and re-initialised for each new mesh.
    /// </summary>
    protected void updateBaseMeshInfo(Transform baseTrans, string materialName = null)
    {
        _baseBodyTrans = baseTrans;
        _baseBodyTrans.parent = _transform;
        _baseBodyTrans.localPosition = Vector3.zero;
        _baseBodyTrans.localRotation = Quaternion.identity;
        _baseBodyTrans.gameObject.SetActive(true);

        _meshParent = _baseBodyTrans.GetChild(0);
        _rootBone = _meshParent.GetChild(0);

        CharCollider.enabled = true;
        if (_actionMgr == null)
        {
            _actionMgr = new ActionMgr(this);
        }
        _actionMgr.Init(_meshParent);
        // The receiver must exist under the mesh parent; otherwise the next line throws.
        _animHitEventReceiver = _meshParent.GetComponentInChildren<AnimationEventReceiver>();
        _animHitEventReceiver.OnCameraShakeEvent = GetActionMgr().OnCameraShakeEvent;

        // The list is rebuilt for the new body. Particle renderers are skipped so tints and the
        // dissolve never touch effects. Reading Renderer.material gives each renderer its own
        // material instance.
        _damageMatList.Clear();
        Renderer[] renderers = _baseBodyTrans.GetComponentsInChildren<Renderer>();
        for (int i = 0; i != renderers.Length; i++)
        {
            if (renderers[i] == null)
            {
                continue;
            }
            else if (renderers[i].GetComponent<ParticleEmitter>() != null || renderers[i].GetComponent<ParticleSystem>() != null)
            {
                continue;
            }

            DamageMaterial material = new DamageMaterial();
            material.DamageTargetRenderer = renderers[i];
            material.OriginShader = renderers[i].material.shader;
            _damageMatList.Add(material);
        }

        // Captures the base colours only after the list is complete, so tint restores return to
        // this mesh's own colours.
        updateDamageMaterialInfo();
    }

    /// <summary>
    /// Copies _Color into HightlightColor and _SColor into ShadowColor where the shader has them.
    /// An entry whose shader lacks a property keeps its previous value for it.
    /// </summary>
    private void updateDamageMaterialInfo()
    {
        for (int i = 0; i != _damageMatList.Count; i++)
        {
            if (_damageMatList[i].DamageTargetRenderer.material.HasProperty("_Color"))
            {
                _damageMatList[i].HightlightColor = _damageMatList[i].DamageTargetRenderer.material.GetColor("_Color");
            }
            if (_damageMatList[i].DamageTargetRenderer.material.HasProperty("_SColor"))
            {
                _damageMatList[i].ShadowColor = _damageMatList[i].DamageTargetRenderer.material.GetColor("_SColor");
            }
        }
    }

    /// <summary>
    /// Binds the first descendant, inactive ones included, whose name matches meshname ignoring
    /// case. If nothing matches, no body is bound, but the projectile, shadow, UI dummy and effect
    /// dummies are still set up.
    /// </summary>
    protected void initBaseMesh(string meshname)
    {
        Transform[] trans = _transform.gameObject.GetComponentsInChildren<Transform>(true);
        for (int i = 0; i != trans.Length; i++)
        {
            if (String.Compare(trans[i].gameObject.name, meshname, true) == 0)
            {
                updateBaseMeshInfo(trans[i]);
                break;
            }
        }

        // Projectile
        if (_projectileObj != null)
        {
            _instProjectileObj = ResourceMgr.Inst.LoadGameObject(_projectileObj, true);
            _instProjectileObj.transform.parent = ProjectilePos;
            _instProjectileObj.transform.localPosition = Vector3.zero;
            _instProjectileObj.transform.localRotation = Quaternion.identity;
        }

        _shadow = _transform.Find("Shadow");
        // The shadow stays hidden until SpawnAction fades it in.
        showShadow(false);

        UIDummy = _transform.Find("uidummy");
        if (UIDummy == null)
            UIDummy = _transform;

        findEffectDummyList();
    }

    /// <summary>
    /// Collects the body's and the shadow's renderers, inactive ones included, for the hide status;
    /// it needs a bound body.
    /// </summary>
    protected void addRendererList()
    {
        Renderer[] renderers = _baseBodyTrans.GetComponentsInChildren<Renderer>(true);
        for (int i = 0; i != renderers.Length; i++)
        {
            _listRenderer.Add(renderers[i]);
        }

        if (_shadow != null)
        {
            renderers = _shadow.GetComponentsInChildren<Renderer>(true);
            for (int i = 0; i != renderers.Length; i++)
            {
                _listRenderer.Add(renderers[i]);
            }
        }
    }

    /// <summary>
    /// Destroys the current body and loads a replacement for CharProp.CharClass. The text before
    /// the first slash and the full meshname are each joined to the class skin path. If loading
    /// returns null, the character is left without a body.
    /// </summary>
    public void ChangeSkin(string meshname, string materialName)
    {
        if (_baseBodyTrans != null)
        {
            Destroy(_baseBodyTrans.gameObject);
        }

        _baseBodyTrans = null;

        string[] names = meshname.Split('/');
        string classPathStr = GlobalFunction.MakeSkinResourcePath(CharProp.CharClass);
        GameObject obj = ResourceMgr.Inst.LoadCommonChar(Text.Str(classPathStr, "/", names[0]), Text.Str(classPathStr, "/", meshname), ".prefab");
        if (obj != null)
        {
            updateBaseMeshInfo(obj.transform, materialName);
            // Unity defers Destroy to the end of the frame, so the old body is still in the
            // hierarchy here. Searching only the new object keeps its dummies out of keys 2 and
            // up.
            findEffectDummyList(obj);
        }
    }

    /// <summary>
    /// Key 1 uses Transform.Find, which looks only at direct children of the root. Keys 2 and up
    /// are searched recursively and stop at the first gap; for example, effectdummy2, 3 and 5
    /// register keys 2 and 3, and 5 is never found.
    /// </summary>
    private void findEffectDummyList(GameObject newMesh = null)
    {
        EffectDummyDic.Clear();

        Transform dummy = _transform.Find("effectdummy1");
        EffectDummyDic.Add(1, dummy != null ? dummy : _transform);

        int i = 2;
        Transform findedDummy;
        while ((findedDummy = findEffectDummy(newMesh != null ? newMesh.transform : _transform, Text.Str("effectdummy", i))) != null)
        {
            if (EffectDummyDic.ContainsKey(i) == false)
                EffectDummyDic.Add(i, findedDummy);

            ++i;
        }
    }

    /// <summary>
    /// Depth-first, pre-order search that returns the first transform, the start included, whose
    /// name equals name exactly.
    /// </summary>
    private Transform findEffectDummy(Transform transform, string name)
    {
        if (transform.name.CompareTo(name) == 0)
            return transform;

        Transform findedTrans = null;
        for (int i = 0; i != transform.childCount; i++)
        {
            findedTrans = findEffectDummy(transform.GetChild(i), name);
            if (findedTrans != null)
                return findedTrans;
        }

        return null;
    }

    /// <summary>
    /// Coroutines cannot start on an inactive GameObject, so the request is dropped while the
    /// character is inactive.
    /// </summary>
    public void MakeUPInDuration(string meshname, float duration)
    {
        if (gameObject.activeSelf == false)
            return;

        StartCoroutine(processMakeup(meshname, duration));
    }
    /// <summary>
    /// Uses a matching existing child if there is one; otherwise it loads the prefab from the asset
    /// bundle under assets/resources/ and names the instance meshname, so a later call finds it
    /// among the children. The original body is hidden and rebound once duration seconds of frame
    /// time have passed.
    /// </summary>
    private IEnumerator processMakeup(string meshname, float duration)
    {
        Transform findedTrans = null;
        Transform[] trans = _transform.GetComponentsInChildren<Transform>(true);
        for (int i = 0; i != trans.Length; i++)
        {
            if (String.Compare(trans[i].gameObject.name, meshname, true) == 0)
            {
                findedTrans = trans[i];
                break;
            }
        }

        if (findedTrans == null)
        {
            string[] names = meshname.Split('/');
            string classPathStr = GlobalFunction.MakeSkinResourcePath(CharProp.CharClass);
            string path = Text.Str(classPathStr, "/", meshname);
            GameObject mesh = AssetBundleMgr.LoadAsset<GameObject>(Text.Str("assets/resources/", path), path, ".prefab");
            GameObject instMesh = ResourceMgr.Inst.LoadGameObject(mesh, true);
            if (instMesh == null)
            {
                yield break;
            }
            instMesh.name = meshname;
            findedTrans = instMesh.transform;
        }

        // Original
        _originMesh = _baseBodyTrans;
        _originMesh.gameObject.SetActive(false);

        // Instantiate
        updateBaseMeshInfo(findedTrans);

        while (duration > 0)
        {
            // If the game stops or the character dies, the coroutine ends with the makeup mesh
            // bound, the original hidden and _originMesh still holding it.
            if (InGameMain.Inst.IsGameStart == false || IsDead() == true)
            {
                yield break;
            }

            duration -= Time.deltaTime;
            yield return null;
        }

        // The makeup mesh is deactivated, not destroyed, so the next call with the same name
        // reuses it.
        _baseBodyTrans.gameObject.SetActive(false);

        // Original
        updateBaseMeshInfo(_originMesh);
        _originMesh = null;
    }

    public void ChangeDamageColor(bool show)
    {
    }

    public void ChangeFreezeColor(bool show)
    {
        _showFreezeColor = show;
        UpdateMaterialColor();
    }

    public void ChangeAngryModeColor(bool show)
    {
        _showAngryModeColor = show;
        UpdateMaterialColor();
    }

    public void ChangePoisonColor(bool show)
    {
        _showPoisonColor = show;
        UpdateMaterialColor();
    }

    /// <summary>
    /// For each material, starts from the captured base colours and replaces both colour channels
    /// with the first active tint. For example, with freeze and poison both set the freeze colour
    /// shows, and clearing freeze reveals poison. With no flag set the base colours return. This
    /// needs the ActionMgr.
    /// </summary>
    public void UpdateMaterialColor()
    {
        for (int i = 0; i != _damageMatList.Count; i++)
        {
            _damageMaterialColor = _damageMatList[i].HightlightColor;
            _damageMaterialSColor = _damageMatList[i].ShadowColor;

            if (_showDamageColor)
            {
                _damageMaterialColor = _actionMgr.GetAllFXInfo().DamageColor;
                _damageMaterialSColor = _actionMgr.GetAllFXInfo().DamageColor;
            }
            else if (_showFreezeColor)
            {
                _damageMaterialColor = _actionMgr.GetAllFXInfo().FreezeColor;
                _damageMaterialSColor = _actionMgr.GetAllFXInfo().FreezeColor;
            }
            else if (_showAngryModeColor)
            {
                _damageMaterialColor = _actionMgr.GetAllFXInfo().AngryModeColor;
                _damageMaterialSColor = _actionMgr.GetAllFXInfo().AngryModeColor;
            }
            else if (_showPoisonColor)
            {
                _damageMaterialColor = _actionMgr.GetAllFXInfo().PoisonColor;
                _damageMaterialSColor = _actionMgr.GetAllFXInfo().PoisonColor;
            }

            _damageMatList[i].DamageTargetRenderer.material.SetColor("_Color", _damageMaterialColor);
            _damageMatList[i].DamageTargetRenderer.material.SetColor("_SColor", _damageMaterialSColor);
        }
    }

    /// <summary>
    /// Sets both channels on every material, whatever the tint flags say; the next parameterless
    /// UpdateMaterialColor call overwrites it.
    /// </summary>
    public void UpdateMaterialColor(Color color)
    {
        for (int i = 0; i != _damageMatList.Count; i++)
        {
            _damageMatList[i].DamageTargetRenderer.material.SetColor("_Color", color);
            _damageMatList[i].DamageTargetRenderer.material.SetColor("_SColor", color);
        }
    }

    /// <summary>
    /// Restores the captured colours without consulting the tint flags.
    /// </summary>
    public void UpdateDefaultMaterialColor()
    {
        for (int i = 0; i != _damageMatList.Count; i++)
        {
            _damageMatList[i].DamageTargetRenderer.material.SetColor("_Color", _damageMatList[i].HightlightColor);
            _damageMatList[i].DamageTargetRenderer.material.SetColor("_SColor", _damageMatList[i].ShadowColor);
        }
    }

    /// <summary>
    /// Nothing runs while the status is NONE (before spawn and after death), during a lull or while
    /// spawning. The skill manager updates even when StopMoveProcess is set. Actions are skipped
    /// while a skill is firing or animating. checkStopMove consumes the move direction that Move
    /// left this frame.
    /// </summary>
    protected void baseUpdate()
    {
        if (CurStatus == STATUS.NONE)
        {
            return;
        }

        if (InGameMain.Inst.IsLull)
        {
            return;
        }

        if (CurStatus.IsStatus(STATUS.SPAWN))
        {
            return;
        }

        // Notifying only on change keeps SkillMgr.OnChangeStatus from firing every frame.
        if (CurStatus != _prevStatus)
        {
            if (_skillMgr != null)
            {
                _skillMgr.OnChangeStatus(CurStatus);
            }

            _prevStatus = CurStatus;
        }

        GetSkillMgr().Update();

        if (StopMoveProcess == true)
        {
            return;
        }

        if (GetSkillMgr().IsFiringTime == false && GetSkillMgr().IsPlayingSkillAnimation == false)
        {
            _actionMgr.Update();
        }
        checkStopMove();

        // Keeps the character inside the battle area after this frame's movement, but only while
        // common-status actions are running and a checker is assigned.
        if (OnActionCommonStatus && CheckBattleArea != null)
            CharTransform.position = CheckBattleArea(CharTransform.position, CharCollider.bounds.extents);
    }

    /// <summary>
    /// Length of the spawn stuff's animation, looked up by name.
    /// </summary>
    public float GetSpawnActionLength()
    {
        return _actionMgr.GetAnimLength(_spawn.Anim.AnimationName);
    }

    public void SpawnReady()
    {
        _actionMgr.SpawnReadyAnim(_spawn);
    }

    /// <summary>
    /// Activates the object and sets SPAWN, which keeps baseUpdate idle. The second argument to
    /// PlaySpawnStuff is true for non-NPC characters and for NPCs of grade ELITE or above by enum
    /// order. The shadow starts fading in half a second before the returned duration ends, never
    /// below 0: 2 s gives 1.5 s, and 0.3 s gives 0.
    /// </summary>
    public float SpawnAction()
    {
        gameObject.SetActive(true);

        SetCommonStatus(STATUS.SPAWN);

        float duration = _actionMgr.PlaySpawnStuff(_spawn, CharProp.CharType == CHARACTERTYPE.NPC ? (int)CharProp.Grade >= (int)CHARACTERGRADE.ELITE : true);
        showShadow(true, Mathf.Max(0, duration - 0.5f));
        StartCoroutine(processSpawn(duration));

        return duration;
    }
    /// <summary>
    /// Passives and life are set at the start, so the character is alive during the spawn
    /// animation. Non-NPC classes outside room 0 take the carried HP and energy table; everyone
    /// else starts at full life. After the wait, SPAWN becomes IDLE only if it is still set, and
    /// the idle animation plays only if the spawn animation is still playing.
    /// </summary>
    private IEnumerator processSpawn(float duration)
    {
        _passiveSkillMgr.ActivePassiveSkills();

        if (CharProp.CharClass != CHARACTERCLASS.NPC && StageMgr.Inst.CurrRoomIndex != 0)
        {
            CurLife = StageMgr.Inst.GamePlayerHP; // 이게 HP반영
            _skillMgr.GetSkillEnergyMgr().SetEnergyTable(StageMgr.Inst.GamePlayerEnergyTable); // 이게 에너지 반영
        }
        else
        {
            CurLife = CharProp.GetLife();
        }
        yield return new WaitForSeconds(duration);

        if (CurStatus.IsStatus(STATUS.SPAWN))
        {
            SetCommonStatus(STATUS.IDLE);
            if (GetActionMgr().IsPlayAnim(_spawn.Anim.AnimationName))
            {
                GetActionMgr().PlayIdle();
            }
        }

        IsBattleActionBlock = false;

        _skillMgr.SpawnComplete();

        // Regeneration starts only when no regeneration coroutine handle is held.
        if (_progressLifePerSec == null)
        {
            _progressLifePerSec = StartCoroutine(progressLifePerSec());
        }

        GameUIMgr.Inst.SendMessageTutorial("openEventByMobSpawnEnd");
        yield break;
    }
    #region MOVE

    /// <summary>
    /// Characters with the FIXTURE move type are never rotated by this method, which every facing
    /// change in this class goes through.
    /// </summary>
    private void setLookRotation(Vector3 forward)
    {
        if (CharProp.MoveType == MOVETYPE.FIXTURE)
        {
            return;
        }
        _transform.rotation = Quaternion.LookRotation(forward);
    }

    /// <summary>
    /// _moveDir is this frame's normalised move direction. canIMove, ViewQuarterDirection, the
    /// long-distance trigger check and processAnimMove write it, and checkStopMove clears it.
    /// _realMoveDir remembers the last Move direction.
    /// </summary>
    private Vector3 _moveDir = Vector3.zero;
    private Vector3 _realMoveDir = Vector3.zero;
    private Vector3 _rightDir = Vector3.zero;
    private Vector3 _origin = Vector3.zero;
    private Vector3 _rightorigin = Vector3.zero;
    /// <summary>
    /// Snaps the facing to the dominant axis; a tie picks the z axis. For example, (0.6, 0, -0.8)
    /// faces back and (0.7, 0, 0.7) faces forward. A zero input reuses the last real move
    /// direction.
    /// </summary>
    public void ViewQuarterDirection(Vector3 moveDir)
    {
        if (moveDir == Vector3.zero)
        {
            moveDir.x = _realMoveDir.x;
            moveDir.y = 0;
            moveDir.z = _realMoveDir.z;
        }
        if (Mathf.Abs(moveDir.x) > Mathf.Abs(moveDir.z))
        {
            _moveDir = moveDir.x > 0 ? Vector3.right : Vector3.left;
        }
        else
        {
            _moveDir = moveDir.z > 0 ? Vector3.forward : Vector3.back;
        }
        setLookRotation(_moveDir);
    }

    /// <summary>
    /// Signed facing as +1 or -1; processAirbounce multiplies by it to push against the facing.
    /// </summary>
    private float getHorizontalValue()
    {
        return IsRight ? 1.0f : -1.0f;
    }

    public Vector3 GetHorizontal()
    {
        return IsRight ? Vector3.right : Vector3.left;
    }

    /// <summary>
    /// An x of exactly 0 counts as facing right. The IsRight setter already rotates the transform.
    /// </summary>
    public void ViewHorizontal(Vector3 moveDir)
    {
        IsRight = moveDir.x >= 0;
        setLookRotation(moveDir.x >= 0 ? Vector3.right : Vector3.left);
    }

    /// <summary>
    /// Also sets _moveDir to the facing; checkStopMove clears it right after calling this.
    /// </summary>
    public void ViewHorizontal()
    {
        setLookRotation(_moveDir = IsRight ? Vector3.right : Vector3.left);
    }

    public void ViewRight()
    {
        IsRight = true;
    }

    public void ViewLeft()
    {
        IsRight = false;
    }

    /// <summary>
    /// True when the direction points behind the facing. An x of 0 counts as front when facing
    /// right and as back when facing left.
    /// </summary>
    private bool isBackView(Vector3 moveDir)
    {
        if (IsRight)
        {
            return moveDir.x < 0;
        }
        else
        {
            return moveDir.x >= 0;
        }
    }

    /// <summary>
    /// Offsets along the horizontal facing by the collider's z half-extent. Pulled uses it as the
    /// point victims are drawn to.
    /// </summary>
    public Vector3 GetPosColliderEdge()
    {
        return CharTransform.position + GetHorizontal() * CharCollider.bounds.extents.z;
    }

    /// <summary>
    /// A frame without a fresh move direction stops the character, and a living character in MOVE
    /// turns to its horizontal facing and goes idle. Clearing _moveDir here means Move must run
    /// every frame to keep walking.
    /// </summary>
    private void checkStopMove()
    {
        if (_moveDir == Vector3.zero)
        {
            _curSpeed = 0;
            if (!IsDead() && CurStatus.IsStatus(STATUS.MOVE))
            {
                ViewHorizontal();
                SetCommonStatusAsIdle();
            }
        }
        _moveDir = Vector3.zero;
    }

    /// <summary>
    /// Restriction and battle-action block return before the speed is touched. StopMoveProcess and
    /// skill firing zero the speed. A zero input returns without setting a direction, so
    /// checkStopMove idles the character.
    /// </summary>
    public void Move(float vert, float horz)
    {
        if (CurStatus.IsStatus(STATUS.RESTRICTION))
        {
            return;
        }

        if (IsBattleActionBlock)
        {
            return;
        }

        if (StopMoveProcess || GetSkillMgr().IsFiringTime)
        {
            _curSpeed = 0;
            return;
        }

        if (vert == 0 && horz == 0)
        {
            return;
        }

        // Example: property speed 4 and a frame of 0.02 s move 0.08 units; while y > 0 the speed
        // halves to 2, with no MOVE status or move animation.
        _curSpeed = (_curSpeedInAI == 0) ? CharProp.GetMoveSpeed() : _curSpeedInAI;

        if (CharTransform.position.y > 0)
        {
            _curSpeed *= 0.5f;
        }
        else
        {
            SetCommonStatus(STATUS.MOVE);
            _actionMgr.PlayMove();
        }

        if (horz != 0)
        {
            IsRight = horz > 0;
        }
        // canIMove also writes the normalised direction used by the next line, even when it
        // reports blocked.
        if (canIMove(vert, horz))
        {
            CharTransform.position += _moveDir * _curSpeed * Time.deltaTime;
        }
        // Only non-NPC characters rotate to the full move direction, z included; NPCs keep the
        // facing that IsRight set.
        if (CharProp.CharType != CHARACTERTYPE.NPC) setLookRotation(_moveDir);
        _realMoveDir = _moveDir;
    }

    /// <summary>
    /// Moves with the same collision probes as Move but skips every status guard and animation
    /// change.
    /// </summary>
    public void CustomMove(float vert, float horz, float customSpeed)
    {
        if (canIMove(vert, horz))
        {
            CharTransform.position += _moveDir * customSpeed * Time.deltaTime;
        }
    }

    /// <summary>
    /// A collider with no depth never moves. Otherwise it stores the normalised (horz, 0, vert), so
    /// (1, 1) becomes about (0.707, 0, 0.707). PENETRATION skips the probes, and anything else is
    /// probed over the collider depth with pass grade 0.
    /// </summary>
    private bool canIMove(float vert, float horz)
    {
        if (CharCollider.bounds.size.z <= 0)
        {
            return false;
        }

        _moveDir.x = horz;
        _moveDir.z = vert;
        _moveDir = _moveDir.normalized;

        if (CurStatus.IsStatus(STATUS.PENETRATION))
        {
            return true;
        }

        return checkMoveRaycast(CharCollider.bounds.size.z, 0);
    }

    /// <summary>
    /// The trigger check runs first and, after a long jump, rewrites _moveDir to the jump
    /// direction, so the probes and the move that follows use it. Three rays start at the
    /// collider's back face (the centre and each side, 0.05 inside the edge) and reach 0.05 past
    /// the front face. For example, depth 1 gives rays 1.05 long that end 0.55 ahead of the centre.
    /// If any ray is blocked, the move is refused.
    /// </summary>
    private bool checkMoveRaycast(float distance, int colliderPassGrade)
    {
        CheckTriggerByLongDistanceMove();

        distance += 0.05f;
        _rightDir = Vector3.Cross(Vector3.up, _moveDir);
        _rightorigin = _rightDir * (CharCollider.bounds.extents.x - 0.05f);

        _origin = CharCollider.bounds.center - _moveDir * CharCollider.bounds.extents.z;
        if (isMoveRaycast(_origin, _moveDir, distance, colliderPassGrade) == false)
        {
            return false;
        }
        if (isMoveRaycast(_origin - _rightorigin, _moveDir, distance, colliderPassGrade) == false)
        {
            return false;
        }
        if (isMoveRaycast(_origin + _rightorigin, _moveDir, distance, colliderPassGrade) == false)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Only characters block. Allies are checked against the monster list for hits on layer 9 and
    /// the enemy player list for layer 10; other characters are checked against the game player for
    /// layer 8. Hits on any other layer, or objects missing from those lists, never block. An
    /// allied PC whose ray crosses a Trigger-tagged object also sends it OnTrigger.
    /// </summary>
    private bool isMoveRaycast(Vector3 orgin, Vector3 direction, float distance, int colliderPassGrade)
    {
        _hits = Physics.RaycastAll(orgin, direction, distance, _layermask);
        for (int i = 0; i != _hits.Length; ++i)
        {
            if (CharProp.CharType == CHARACTERTYPE.PC && CharProp.Relation == RELATION_TYPE.Ally && _hits[i].transform.gameObject.CompareTag("Trigger"))
            {
                _hits[i].transform.gameObject.SendMessage("OnTrigger", gameObject, SendMessageOptions.DontRequireReceiver);
            }

            if (CharProp.Relation == RELATION_TYPE.Ally)
            {
                if (_hits[i].transform.gameObject.layer == 9)
                {
                    // 몬스터가 막고 있음
                    for (int j = 0; j < StageMgr.Inst.MonsterMgr.MonsterList.Count; j++)
                    {
                        if (StageMgr.Inst.MonsterMgr.MonsterList[j] == null)
                        {
                            continue;
                        }
                        if (_hits[i].transform.gameObject == StageMgr.Inst.MonsterMgr.MonsterList[j].gameObject)
                        {
                            if (isColliderPass(StageMgr.Inst.MonsterMgr.MonsterList[j], colliderPassGrade) == false)
                            {
                                return false;
                            }
                        }
                    }
                }
                else if (_hits[i].transform.gameObject.layer == 10)
                {
                    // 적 플레이어가 막고 있음
                    for (int j = 0; j < StageMgr.Inst.EnemyPCList.Count; j++)
                    {
                        if (StageMgr.Inst.EnemyPCList[j] == null)
                        {
                            continue;
                        }
                        if (_hits[i].transform.gameObject == StageMgr.Inst.EnemyPCList[j].gameObject)
                        {
                            if (isColliderPass(StageMgr.Inst.EnemyPCList[j], colliderPassGrade) == false)
                            {
                                return false;
                            }
                        }
                    }
                }
            }
            else
            {
                // 아군 플레이어가 막고 있음
                if (_hits[i].transform.gameObject.layer == 8)
                {
                    // For non-allies every layer-8 hit is tested against the game player,
                    // whichever object was actually hit.
                    if (InGameMain.Inst.GamePlayer != null)
                    {
                        if (isColliderPass(InGameMain.Inst.GamePlayer, colliderPassGrade) == false)
                        {
                            return false;
                        }
                    }
                }
            }
        }

        return true;
    }

    /// <summary>
    /// Downed or airborne characters never block, and neither does one whose block grade is at or
    /// below the mover's pass grade.
    /// </summary>
    private bool isColliderPass(CommonChar targetChar, int colliderPassGrade)
    {
        if (targetChar.CurStatus.IsStatus(STATUS.DOWNED) || targetChar.IsAir || targetChar.ColliderPassBlockGrade <= colliderPassGrade)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Detects jumps farther than the collider depth since the last check and casts along the jump
    /// so Trigger objects skipped over still fire. For example, depth 1 and a 3-unit jump give a
    /// ray 3 units long. NPCs return before the snapshot update, so theirs keeps its Awake value.
    /// </summary>
    private void CheckTriggerByLongDistanceMove()
    {
        if (CharProp.CharType == CHARACTERTYPE.NPC)
        {
            return;
        }

        float distance = Vector3.Distance(_oldBoundsCenter, CharCollider.bounds.center);
        if (CharCollider.bounds.size.z < distance)
        {
            _moveDir = CharCollider.bounds.center - _oldBoundsCenter;
            _moveDir.y = 0;
            _moveDir = _moveDir.normalized;
            RaycastHit[] hits = Physics.RaycastAll(_oldBoundsCenter, _moveDir, distance, _layermask);
            for (int i = 0; i != hits.Length; i++)
            {
                if (hits[i].transform.gameObject.CompareTag("Trigger"))
                {
                    hits[i].transform.gameObject.SendMessage("OnTrigger", gameObject, SendMessageOptions.DontRequireReceiver);
                }
            }
        }

        _oldBoundsCenter = CharCollider.bounds.center;
    }

    #endregion MOVE

    #region ANIM_MOVE

    /// <summary>
    /// An empty curve is ignored. Otherwise the motion takes the common-status coroutine slot and
    /// stops any knockback running there.
    /// </summary>
    public void AnimMove(AnimationCurve animMoveCurve, int colliderPassGrade = 0, DefaultDelegate dele = null)
    {
        if (animMoveCurve == null || animMoveCurve.length <= 0)
            return;

        startCoroutineByCommonStatus(processAnimMove(animMoveCurve, colliderPassGrade, dele));
    }
    /// <summary>
    /// The curve value is distance along the forward captured at the start, and each frame applies
    /// only the change since the last applied value. For example, samples 0, 0.5 and 1.2 move 0.5
    /// and then 0.7. A blocked probe or a PVP overlap ends the motion early. The callback runs
    /// either way; without one, the idle animation plays only during a lull.
    /// </summary>
    private IEnumerator processAnimMove(AnimationCurve animCurve, int colliderPassGrade, DefaultDelegate dele)
    {
        _originforward = _transform.forward;
        _originPos = CharTransform.position;
        _targetPos = CharTransform.position;
        float duration = animCurve[animCurve.length - 1].time;
        float curveVaule = 0.0f;

        ElapsedTimeByCommonStatus = 0.0f;
        _oldCurveVaule = 0.0f;
        // Elapsed time advances only while OnActionCommonStatus is true, so clearing that flag
        // pauses the curve. The <= comparison still samples the final key.
        while (ElapsedTimeByCommonStatus <= duration)
        {
            curveVaule = animCurve.Evaluate(ElapsedTimeByCommonStatus);
            _targetPos = _originPos + _originforward * (curveVaule - _oldCurveVaule);
            _moveDir = (_targetPos - CharTransform.position).normalized;

            // Probes the collider depth plus this frame's step.
            if (!checkMoveRaycast(CharCollider.bounds.size.z + Vector3.Distance(CharTransform.position, _targetPos), colliderPassGrade))
            {
                break;
            }

            if (checkPVPAnimMove(colliderPassGrade))
            {
                break;
            }

            _targetPos = CheckBattleArea(_targetPos, CharCollider.bounds.extents);

            CharTransform.position = _targetPos;
            _originPos = _targetPos;
            _oldCurveVaule = curveVaule;
            yield return null;
            ElapsedTimeByCommonStatus += Time.deltaTime;
        }

        if (dele != null)
        {
            dele();
        }
        else if (InGameMain.Inst.IsLull)
        {
            _actionMgr.PlayIdle();
        }
    }

    /// <summary>
    /// Only in PVP stages: checks the character against the opposing player list and, at the first
    /// overlap found, separates the pair and ends the animation move.
    /// </summary>
    private bool checkPVPAnimMove(int colliderPassGrade)
    {
        if (GameMgr.Inst.IsStageOfPVP() == false)
        {
            return false;
        }

        if (CharProp.Relation == RELATION_TYPE.Ally)
        {
            for (int i = 0; i != StageMgr.Inst.EnemyPCList.Count; i++)
            {
                if (StageMgr.Inst.EnemyPCList[i] == null)
                {
                    continue;
                }

                if (checkAnimMoveRePosition(colliderPassGrade, this, StageMgr.Inst.EnemyPCList[i]) == true)
                {
                    return true;
                }
            }
        }
        else
        {
            for (int i = 0; i != StageMgr.Inst.AllyPCList.Count; i++)
            {
                if (StageMgr.Inst.AllyPCList[i] == null)
                {
                    continue;
                }

                if (checkAnimMoveRePosition(colliderPassGrade, this, StageMgr.Inst.AllyPCList[i]) == true)
                {
                    return true;
                }
            }
        }

        return false;
    }

    private Vector3 _myPos = Vector3.zero;
    private Vector3 _enemyPos = Vector3.zero;
    /// <summary>
    /// Resolves x overlap in proportion to each half-width. For example, half-widths 0.5 and 1.0
    /// (total 1.5) with centres 1.0 apart overlap by 0.5: the mover shifts 0.167 and the enemy
    /// 0.333 in opposite directions, leaving them just touching. An enemy whose block grade is at
    /// or below the pass grade is left alone.
    /// </summary>
    private bool checkAnimMoveRePosition(int colliderPassGrade, CommonChar myChar, CommonChar enemyChar)
    {
        if (enemyChar.ColliderPassBlockGrade <= colliderPassGrade)
        {
            return false;
        }

        float totalWidth = myChar.CharCollider.bounds.extents.x + enemyChar.CharCollider.bounds.extents.x;
        float gap = myChar.CharTransform.localPosition.x - enemyChar.CharTransform.localPosition.x;
        gap = Math.Abs(gap);
        if (totalWidth <= gap)
        {
            return false;
        }

        gap = totalWidth - gap;
        _myPos = myChar.CharTransform.localPosition;
        _enemyPos = enemyChar.CharTransform.localPosition;
        if (_myPos.x < _enemyPos.x)
        {
            _myPos.x -= gap * myChar.CharCollider.bounds.extents.x / totalWidth;
            _enemyPos.x += gap * enemyChar.CharCollider.bounds.extents.x / totalWidth;
        }
        else
        {
            _myPos.x += gap * myChar.CharCollider.bounds.extents.x / totalWidth;
            _enemyPos.x -= gap * enemyChar.CharCollider.bounds.extents.x / totalWidth;
        }

        myChar.CharTransform.localPosition = _myPos;
        enemyChar.CharTransform.localPosition = _enemyPos;

        return true;
    }
    #endregion ANIM_MOVE

    #region CROWD_CONTROL_STATUS
    /// <summary>
    /// HIDE hides the renderers and the HP bar before the status is recorded.
    /// </summary>
    public void SetMyStatus(STATUS status)
    {
        if (status.IsStatus(STATUS.HIDE))
        {
            SetStatusHide();
        }

        GlobalFunction.SetStatus(ref CurStatus, status);
    }

    public void RemoveMyStatus(STATUS status)
    {
        if (status.IsStatus(STATUS.HIDE))
        {
            RemoveStatusHide();
        }

        GlobalFunction.RemoveStatus(ref CurStatus, status);
    }

    /// <summary>
    /// End time and coroutine of one timed status.
    /// </summary>
    private struct StatusCoroutineData
    {
        public float destTime;
        public Coroutine coroutine;
    }
    /// <summary>
    /// At most one timer per status; an entry means the status is currently held by a timer.
    /// </summary>
    private Dictionary<STATUS, StatusCoroutineData> _processingCoroutineDic = new Dictionary<STATUS, StatusCoroutineData>();

    /// <summary>
    /// Scratch copy of a struct value. Changes must be written back to the dictionary, because the
    /// struct is copied out by value.
    /// </summary>
    private StatusCoroutineData _processingCoroutineData;

    /// <summary>
    /// A status already set with no timer is left as it is, so it never gains an expiry. An
    /// existing timer is replaced only when the new end time is later. For example, with an end at
    /// t = 10, a 2 s request at t = 7 is ignored and a 5 s request restarts the timer to end at 12.
    /// While the object is inactive the entry is stored but no coroutine starts, so the status is
    /// not set.
    /// </summary>
    public void SetStatusSpecial(STATUS status, float duration)
    {
        if (CurStatus.IsStatus(status) && !_processingCoroutineDic.ContainsKey(status))
        {
            return;
        }

        if (_processingCoroutineDic.ContainsKey(status))
        {
            _processingCoroutineData = _processingCoroutineDic[status];
            if (_processingCoroutineData.destTime < Time.time + duration)
            {
                StopCoroutine(_processingCoroutineData.coroutine);
                _processingCoroutineData.destTime = Time.time + duration;
                if (gameObject.activeSelf)
                {
                    _processingCoroutineData.coroutine = StartCoroutine(processStatusSpecial(duration, status));
                }
                _processingCoroutineDic[status] = _processingCoroutineData;
            }
        }
        else
        {
            _processingCoroutineData = new StatusCoroutineData();
            _processingCoroutineData.destTime = Time.time + duration;
            if (gameObject.activeSelf)
            {
                _processingCoroutineData.coroutine = StartCoroutine(processStatusSpecial(duration, status));
            }
            _processingCoroutineDic.Add(status, _processingCoroutineData);
        }
    }
    /// <summary>
    /// The timer entry is removed before removeStatusSpecial, so that check sees no timer and
    /// clears the status unless a non-duration hold remains.
    /// </summary>
    private IEnumerator processStatusSpecial(float duration, STATUS status)
    {
        SetMyStatus(status);
        yield return new WaitForSeconds(duration);
        _processingCoroutineDic.Remove(status);
        removeStatusSpecial(status);
    }
    /// <summary>
    /// Clears the status only when neither a non-duration hold nor a timer keeps it.
    /// </summary>
    private void removeStatusSpecial(STATUS status)
    {
        if (_listSpecialStatus.Contains(status) == false && !_processingCoroutineDic.ContainsKey(status))
        {
            RemoveMyStatus(status);
        }
    }

    /// <summary>
    /// A list, so duplicate adds are allowed: holding a status twice needs two removals before it
    /// clears.
    /// </summary>
    private List<STATUS> _listSpecialStatus = new List<STATUS>();

    public void SetStatusSpecialNonDuration(STATUS status)
    {
        _listSpecialStatus.Add(status);
        SetMyStatus(status);
    }

    public void RemoveStatusSpecialNonDuration(STATUS status)
    {
        if (_listSpecialStatus.Contains(status) == false)
        {
            return;
        }

        _listSpecialStatus.Remove(status);
        removeStatusSpecial(status);
    }

    /// <summary>
    /// Timed SUPERARMOR makes the ApplyStatusTarget methods ignore crowd control for the groggy
    /// duration.
    /// </summary>
    public void Groggy(float duration)
    {
        if (gameObject.activeSelf == false)
            return;

        SetCommonStatus(STATUS.GROGGY);
        SetStatusSpecial(STATUS.SUPERARMOR, duration);
        StartCoroutine(processGroggy(duration));
    }
    /// <summary>
    /// The loop phase lasts the duration minus the start and end animations, but never less than
    /// one loop. For example, duration 5 with 0.5 s start and end gives 4 s of loop; duration 1.5
    /// with a 1 s loop gives 1 s of loop, 2 s in total. Death between phases ends the coroutine
    /// with GROGGY still set.
    /// </summary>
    private IEnumerator processGroggy(float duration)
    {
        float animStart = _actionMgr.GetAnimLengthGroggyStart();
        float animLoop = _actionMgr.GetAnimLengthGroggy();
        float animEnd = _actionMgr.GetAnimLengthGroggyEnd();
        float loopTime = duration - animStart - animEnd;
        if (loopTime < animLoop)
        {
            loopTime = animLoop;
        }

        if (IsDead() == true)
        {
            yield break;
        }
        _actionMgr.PlayGroggyStart();
        yield return new WaitForSeconds(animStart);

        if (IsDead() == true)
        {
            yield break;
        }
        _actionMgr.PlayGroggy();
        yield return new WaitForSeconds(loopTime);

        if (IsDead() == true)
        {
            yield break;
        }
        _actionMgr.PlayGroggyEnd();
        yield return new WaitForSeconds(animEnd);

        RemoveCommonStatus(STATUS.GROGGY);
    }

    /// <summary>
    /// Applies the status as a timed flag for targetStatus_Arg[0] seconds, without the invincible
    /// and superarmor checks the other targets use.
    /// </summary>
    public void ApplyStatusTargetSelf(TARGETTYPE targetType, STATUS targetStatus, float[] targetStatus_Arg)
    {
        if (InGameMain.Inst.IsGameStart == false)
        {
            return;
        }

        if (IsDead() == true)
        {
            return;
        }

        if (targetStatus == STATUS.NONE)
        {
            return;
        }

        SetStatusSpecial(targetStatus, targetStatus_Arg[0]);
    }

    /// <summary>
    /// Statuses for which STATUS.PENETRATION.IsStatus(targetStatus) holds become timed flags of
    /// targetStatus_Arg[0] seconds; anything else goes through the crowd-control table.
    /// </summary>
    public void ApplyStatusTargetFriend(CommonChar attacker, STATUS targetStatus, float[] targetStatus_Arg, AnimationCurve animCurve, AirbounceStuff airBounceStuff)
    {
        if (InGameMain.Inst.IsGameStart == false)
        {
            return;
        }

        if (IsDead() == true)
        {
            return;
        }

        if (targetStatus == STATUS.NONE)
        {
            return;
        }

        if (CurStatus.IsStatus(STATUS.INVINCIBLE) || CurStatus.IsStatus(STATUS.SUPERARMOR))
        {
            return;
        }

        if (STATUS.PENETRATION.IsStatus(targetStatus))
        {
            SetStatusSpecial(targetStatus, targetStatus_Arg[0]);
        }
        else
        {
            applyCrowdControlStatus(attacker, targetStatus, targetStatus_Arg, animCurve, airBounceStuff);
        }
    }

    /// <summary>
    /// Restriction and confusion become timed flags, with confusion also setting its priority. When
    /// the crowd-control table reports a change, the victim's current skill and its particles are
    /// cancelled.
    /// </summary>
    public void ApplyStatusTargetEnemy(CommonChar attacker, STATUS targetStatus, float[] targetStatus_Arg, AnimationCurve animCurve, AirbounceStuff airBounceStuff)
    {
        if (InGameMain.Inst.IsGameStart == false)
        {
            return;
        }

        if (IsDead() == true)
        {
            return;
        }

        if (targetStatus == STATUS.NONE)
        {
            return;
        }

        if (CurStatus.IsStatus(STATUS.INVINCIBLE) || CurStatus.IsStatus(STATUS.SUPERARMOR))
        {
            return;
        }

        if (STATUS.RESTRICTION.IsStatus(targetStatus) || STATUS.CONFUSION.IsStatus(targetStatus))
        {
            if (STATUS.CONFUSION.IsStatus(targetStatus))
            {
                ConfusionPriority = (int)targetStatus_Arg[1];
            }
            SetStatusSpecial(targetStatus, targetStatus_Arg[0]);
            return;
        }

        if (applyCrowdControlStatus(attacker, targetStatus, targetStatus_Arg, animCurve, airBounceStuff))
        {
            GetSkillMgr().Cancel();
            GetActionMgr().CancelSkillParticleStuff();
        }
    }

    /// <summary>
    /// Same gates as the enemy path but with no skill cancellation.
    /// </summary>
    public void ApplyStatusTargetAll(CommonChar attacker, STATUS targetStatus, float[] targetStatus_Arg, AnimationCurve animCurve, AirbounceStuff airBounceStuff, FXStuff fxStuff = null)
    {
        if (InGameMain.Inst.IsGameStart == false)
        {
            return;
        }

        if (IsDead() == true)
        {
            return;
        }

        if (targetStatus == STATUS.NONE)
        {
            return;
        }

        if (CurStatus.IsStatus(STATUS.INVINCIBLE) || CurStatus.IsStatus(STATUS.SUPERARMOR))
        {
            return;
        }

        applyCrowdControlStatus(attacker, targetStatus, targetStatus_Arg, animCurve, airBounceStuff);
    }

    /// <summary>
    /// Airborne targets that are falling ignore everything. Targets airborne from a jump, pull or
    /// launch turn most hits into an airbounce. Grounded targets already thrown, launched or downed
    /// accept only stun and freeze. Otherwise the full table applies, reading the arguments per
    /// status. true reports that a branch was chosen, even if the called method then resisted.
    /// </summary>
    private bool applyCrowdControlStatus(CommonChar attacker, STATUS targetStatus, float[] targetStatus_Arg, AnimationCurve animCurve, AirbounceStuff airBounceStuff)
    {
        if (IsAir)
        {
            if (CurStatus.IsStatus(STATUS.FALLED))
            {
                return false;
            }

            if (CurStatus.IsStatus(STATUS.JUMPDOWN) || CurStatus.IsStatus(STATUS.PULLED) || CurStatus.IsStatus(STATUS.AIRBORNE))
            {
                switch (targetStatus)
                {
                    case STATUS.NONE:
                    case STATUS.PUSHED:
                    case STATUS.AIRBORNE:
                    case STATUS.THROWN:
                        // 공중에서 타격 당했거나, 타격 타입이 PUSHED와 AIRBORNE거나, THROWN인 경우 Airbounced 타입으로 처리한다.
                        Airbounce(airBounceStuff);
                        return true;
                    case STATUS.PULLED:
                        Pulled(attacker, targetStatus_Arg[0], targetStatus_Arg[1]);
                        return true;
                    // In the air, a down hit becomes a fall at speed 10 with Arg[0] as down time.
                    // Because this case breaks instead of returning, the method reports false and
                    // the enemy path does not cancel skills.
                    case STATUS.DOWNED:
                        Falled(attacker, 10.0f, targetStatus_Arg[0]);
                        break;
                    case STATUS.FALLED:
                        Falled(attacker, targetStatus_Arg[0], targetStatus_Arg[1]);
                        return true;

                    case STATUS.STUN:
                        Stun(targetStatus_Arg[0]);
                        return true;
                    case STATUS.FROZEN:
                        Frozen(targetStatus_Arg[0]);
                        return true;
                }
            }
        }
        else
        {
            if (CurStatus.IsStatus(STATUS.THROWN) || CurStatus.IsStatus(STATUS.AIRBORNE) || CurStatus.IsStatus(STATUS.DOWNED))
            {
                switch (targetStatus)
                {
                    case STATUS.STUN:
                        Stun(targetStatus_Arg[0]);
                        return true;
                    case STATUS.FROZEN:
                        Frozen(targetStatus_Arg[0]);
                        return true;
                }
            }

            else
            {
                switch (targetStatus)
                {
                    case STATUS.PUSHED:
                        Pushed(attacker, animCurve);
                        return true;
                    case STATUS.PULLED:
                        Pulled(attacker, targetStatus_Arg[0], targetStatus_Arg[1]);
                        return true;
                    case STATUS.AIRBORNE:
                        Airborne(attacker, targetStatus_Arg[0], targetStatus_Arg[1], targetStatus_Arg[2], targetStatus_Arg[3]);
                        return true;
                    case STATUS.DOWNED:
                        Down(attacker, targetStatus_Arg[0], true);
                        return true;
                    // On the ground, a fall uses Arg[1] as down time; a target already falling
                    // changes nothing, but the case still reports true.
                    case STATUS.FALLED:
                        if (!CurStatus.IsStatus(STATUS.FALLED))
                        {
                            Down(attacker, targetStatus_Arg[1], true);
                        }
                        return true;
                    case STATUS.THROWN:
                        Thrown(attacker, targetStatus_Arg[0], targetStatus_Arg[1], targetStatus_Arg[2]);
                        return true;
                    case STATUS.STUN:
                        Stun(targetStatus_Arg[0]);
                        return true;
                    case STATUS.FROZEN:
                        Frozen(targetStatus_Arg[0]);
                        return true;
                }
            }
        }

        return false;
    }

    public void SetCommonStatus(STATUS value)
    {
        SetMyStatus(value);
    }

    /// <summary>
    /// Returns false when the status was not set. The end callbacks use this to tell whether their
    /// effect is still the current one.
    /// </summary>
    public bool RemoveCommonStatus(STATUS value)
    {
        if (CurStatus.IsStatus(value) == false)
            return false;

        RemoveMyStatus(value);

        return true;
    }

    /// <summary>
    /// The single common-status coroutine slot and its finish callback.
    /// </summary>
    private IEnumerator _iEnumeratorByCommonStatus = null;
    private DefaultDelegate _deleFinishByCommonStatus = null;
    /// <summary>
    /// Returns null and does nothing while the object is inactive. The previous finish callback
    /// runs before its coroutine is stopped, so an interrupted jump still lands. A stored callback
    /// stays until the next start, so it also runs then if its coroutine already finished.
    /// </summary>
    private Coroutine startCoroutineByCommonStatus(IEnumerator iEnumerator, DefaultDelegate delFinish = null)
    {
        if (gameObject.activeSelf == false)
            return null;

        if (_deleFinishByCommonStatus != null)
            _deleFinishByCommonStatus();

        _deleFinishByCommonStatus = delFinish;

        stopCoroutineByCommonStatus();

        _iEnumeratorByCommonStatus = iEnumerator;

        return StartCoroutine(_iEnumeratorByCommonStatus);
    }
    private void stopCoroutineByCommonStatus()
    {
        if (_iEnumeratorByCommonStatus == null)
        {
            return;
        }

        StopCoroutine(_iEnumeratorByCommonStatus);

        _iEnumeratorByCommonStatus = null;
    }

    /// <summary>
    /// Dead characters and those in DAMAGED stay as they are; EndDamageStatus clears DAMAGED when
    /// the hit animation is over.
    /// </summary>
    public void SetCommonStatusAsIdle()
    {
        if (IsDead())
        {
            return;
        }

        if (CurStatus.IsStatus(STATUS.DAMAGED))
        {
            return;
        }
        SetCommonStatus(STATUS.IDLE);
        _actionMgr.PlayIdle();
    }

    private bool _onActionCommonStatus = true;
    /// <summary>
    /// false pauses the animation, freezes ElapsedTimeByCommonStatus and stops the battle-area
    /// clamp in baseUpdate; true resumes the animation.
    /// </summary>
    public bool OnActionCommonStatus
    {
        get
        {
            return _onActionCommonStatus;
        }
        set
        {
            _onActionCommonStatus = value;

            if (_onActionCommonStatus)
            {
                GetActionMgr().ResumeAnimation();
            }
            else
            {
                GetActionMgr().StopAnimation();
            }
        }
    }

    /// <summary>
    /// Vertical velocity in units per second, integrated with gravity by the airbounce, air-pull
    /// and jump-down coroutines.
    /// </summary>
    private float _gravityAcceleration;

    private float _velocityXForAirbounce;

    private float _elapsedTimeByCommonStatus = 0f;
    /// <summary>
    /// Writes are dropped while OnActionCommonStatus is false, so the coroutines timed by this
    /// value stall in place.
    /// </summary>
    private float ElapsedTimeByCommonStatus
    {
        get
        {
            return _elapsedTimeByCommonStatus;
        }
        set
        {
            if (OnActionCommonStatus)
            {
                _elapsedTimeByCommonStatus = value;
            }
        }
    }


    /// <summary>
    /// Frozen targets are immune. The launch lands when the attacker's CC rate minus the target's
    /// resistance is above the roll. For example, rate 0.8 and resistance 0.3 leave 0.5: a roll of
    /// 0.6 is resisted and 0.4 launches. The target turns to face the attacker.
    /// </summary>
    public void Airborne(CommonChar attacker, float velocity, float angle, float downTime, float randomVelocityFactor = 0)
    {
        if (CurStatus.IsStatus(STATUS.FROZEN))
        {
            return;
        }

        if (attacker.CharProp.GetActivateCCRate() - CharProp.GetResistanceAirborne() <= Singleton<RandomNumber>.Inst.NextFloat())
        {
            GetActionMgr().PlayResist();
            return;
        }

        SetCommonStatus(STATUS.AIRBORNE);

        ViewHorizontal(attacker.CharTransform.position - CharTransform.position);
        GetActionMgr().PlayAir();

        startCoroutineByCommonStatus(processAirborne(attacker, velocity, angle, downTime));
    }
    /// <summary>
    /// Horizontal speed is v0·cos θ, applied against the forward that faces the attacker; for
    /// example, v0 10 and θ 60 give 5 units/s away. Height is read from the airborne curve for the
    /// attacker's class on each frame. On landing, the touch-animation length is passed to
    /// processBeforeDown.
    /// </summary>
    private IEnumerator processAirborne(CommonChar attacker, float v0, float theta, float downTime)
    {
        float vX = v0 * Mathf.Cos(Mathf.Deg2Rad * theta);
        float duration = GetActionMgr().GetEndTimeAirborneAnimCurv(attacker.CharProp.CharClass);
        ElapsedTimeByCommonStatus = 0f;
        while (ElapsedTimeByCommonStatus < duration)
        {
            CharTransform.position -= (_transform.forward * vX) * Time.deltaTime;

            float yPosValue = GetActionMgr().GetPosAirborneAnimCurve(attacker.CharProp.CharClass, ElapsedTimeByCommonStatus);
            // Subtracting the current height and adding the curve value sets y to the curve value
            // exactly.
            CharTransform.position -= Vector3.up * CharTransform.position.y - (Vector3.up * yPosValue);
            yield return null;
            ElapsedTimeByCommonStatus += Time.deltaTime;
        }
        CharTransform.position -= Vector3.up * CharTransform.position.y;

        startCoroutineByCommonStatus(processBeforeDown(GetActionMgr().PlayAirTouch(), downTime));
    }

    /// <summary>
    /// Only living targets bounce; the bounce replaces whatever is in the common-status slot.
    /// </summary>
    public void Airbounce(AirbounceStuff airbounceStuff)
    {
        if (IsDead() == false)
        {
            GetActionMgr().PlayAirbounceDamage();
            startCoroutineByCommonStatus(processAirbounce(airbounceStuff));
        }
    }
    /// <summary>
    /// Splits speed into horizontal (cos) and vertical (sin) parts, then integrates gravity into
    /// the vertical part. For example, speed 5 at 80° gives about 0.87 across and 4.92 up, with the
    /// horizontal part moving against the facing. The &gt;= test gives a grounded target at least
    /// one frame of flight.
    /// </summary>
    private IEnumerator processAirbounce(AirbounceStuff airbounceStuff)
    {
        _velocityXForAirbounce = airbounceStuff.Speed * Mathf.Cos(Mathf.Deg2Rad * airbounceStuff.Angle);
        _gravityAcceleration = airbounceStuff.Speed * Mathf.Sin(Mathf.Deg2Rad * airbounceStuff.Angle);

        while (CharTransform.position.y >= 0)
        {
            CharTransform.position -= Vector3.right * _velocityXForAirbounce * Time.deltaTime * getHorizontalValue();
            CharTransform.position += Vector3.up * _gravityAcceleration * Time.deltaTime;
            yield return null;
            _gravityAcceleration += Physics.gravity.y * Time.deltaTime;
        }
        CharTransform.position -= Vector3.up * CharTransform.position.y;

        startCoroutineByCommonStatus(processBeforeDown(GetActionMgr().PlayAirTouch(), 2.0f));
    }
    /// <summary>
    /// Does nothing if the touch animation has no length or the target is dead. Otherwise it holds
    /// DOWNED with down-damage animations suppressed during the touch, then downs the target with
    /// no resist roll (null attacker) and no down animation.
    /// </summary>
    private IEnumerator processBeforeDown(float beforeTime, float downTime)
    {
        if (beforeTime > 0 && IsDead() == false)
        {
            SetCommonStatus(STATUS.DOWNED);
            _isIgnoreDownDamageAnim = true;
            yield return new WaitForSeconds(beforeTime);
            _isIgnoreDownDamageAnim = false;
            Down(null, downTime, false);
        }
    }

    private bool _isIgnoreDownDamageAnim = false;
    /// <summary>
    /// A non-positive time just clears DOWNED. A resist roll is made only when an attacker is
    /// given. NPC down time varies by ±20%, so 2 s becomes 1.6–2.4 s.
    /// </summary>
    public void Down(CommonChar attacker, float downTime, bool playAnim = true)
    {
        if (downTime <= 0)
        {
            RemoveCommonStatus(STATUS.DOWNED);
            return;
        }

        if (IsDead() == true)
        {
            return;
        }

        if (attacker != null && attacker.CharProp.GetActivateCCRate() - CharProp.GetResistanceDown() <= Singleton<RandomNumber>.Inst.NextFloat())
        {
            GetActionMgr().PlayResist();
            RemoveCommonStatus(STATUS.DOWNED);
            return;
        }

        SetCommonStatus(STATUS.DOWNED);

        if (playAnim)
        {
            GetActionMgr().PlayDown();
        }

        if (CharProp.CharType == CHARACTERTYPE.NPC)
        {
            downTime *= Singleton<RandomNumber>.Inst.NextFloat(0.8f, 1.2f);
        }
        startCoroutineByCommonStatus(processDown(downTime));
    }
    /// <summary>
    /// After the down time, it keeps waiting while stunned or frozen. Damage animations are
    /// suppressed during the stand-up, then the status clears and AI and idle resume.
    /// </summary>
    private IEnumerator processDown(float downTime)
    {
        yield return new WaitForSeconds(downTime);
        while (CurStatus.IsStatus(STATUS.STUN) || CurStatus.IsStatus(STATUS.FROZEN))
        {
            yield return null;
        }

        _isIgnoreDownDamageAnim = true;
        yield return new WaitForSeconds(GetActionMgr().PlayStandup());
        _isIgnoreDownDamageAnim = false;

        RemoveCommonStatus(STATUS.DOWNED);

        AIReset();
        SetCommonStatusAsIdle();
    }

    /// <summary>
    /// Invoke cannot pass arguments, so the down time for invokeRollTouch is passed through this
    /// field.
    /// </summary>
    private float _downTimeThrown;
    public void Thrown(CommonChar attacker, float duration, float velocity, float downTime)
    {
        if (CurStatus.IsStatus(STATUS.FROZEN))
        {
            return;
        }

        if (attacker.CharProp.GetActivateCCRate() - CharProp.GetResistanceThrown() <= Singleton<RandomNumber>.Inst.NextFloat())
        {
            GetActionMgr().PlayResist();
            return;
        }

        SetCommonStatus(STATUS.THROWN);

        ViewHorizontal(attacker.CharTransform.position - CharTransform.position);
        GetActionMgr().PlayThrown();

        startCoroutineByCommonStatus(processThrown(attacker, duration, velocity, downTime));
    }
    /// <summary>
    /// The slide direction uses only the sign of the x offset from the attacker. The target slides
    /// at velocity for duration seconds; a blocked probe hands over to processThrown2 for a rebound
    /// at half speed and 80°. After the slide, an airborne target sinks at a constant |gravity.y|
    /// per second, and the down step runs after the roll-touch animation.
    /// </summary>
    private IEnumerator processThrown(CommonChar attacker, float duration, float velocity, float downTime)
    {
        Vector3 thrownDir = CharTransform.position - attacker.CharTransform.position;
        thrownDir = thrownDir.x >= 0 ? Vector3.right : Vector3.left;
        while (duration > 0)
        {
            if (canIMove(thrownDir.z, thrownDir.x))
            {
                CharTransform.position += (thrownDir * Time.deltaTime) * velocity;
            }
            else
            {
                yield return startCoroutineByCommonStatus(processThrown2(thrownDir, velocity * 0.5f, 80, downTime));
                yield break;
            }

            yield return null;
            duration -= Time.deltaTime;
        }

        while (CharTransform.position.y > 0)
        {
            if (canIMove(thrownDir.z, thrownDir.x))
            {
                CharTransform.position += (Vector3.up * Physics.gravity.y + thrownDir * 0.001f) * Time.deltaTime;
            }
            yield return null;
        }

        duration = GetActionMgr().PlayRollTouch();
        _downTimeThrown = downTime;

        Invoke("invokeRollTouch", duration);
    }

    /// <summary>
    /// If THROWN was already cleared by another effect, the down is skipped.
    /// </summary>
    private void invokeRollTouch()
    {
        if (RemoveCommonStatus(STATUS.THROWN) == false)
            return;

        if (_downTimeThrown > 0 && IsDead() == false)
        {
            Down(null, _downTimeThrown, false);
        }
    }
    /// <summary>
    /// Turns back toward the obstacle and flies a ballistic arc away from it. At 80°, vY is about
    /// 0.985·v0 and vX about 0.174·v0. The first frame at or below y = 0 starts the before-down
    /// step.
    /// </summary>
    private IEnumerator processThrown2(Vector3 moveDir, float v0, float theta, float downTime)
    {
        setLookRotation(-moveDir);
        float vY = v0 * Mathf.Sin(Mathf.Deg2Rad * theta);
        float vX = v0 * Mathf.Cos(Mathf.Deg2Rad * theta);

        while (true)
        {
            CharTransform.position += (Vector3.up * vY - moveDir * vX) * Time.deltaTime;
            if (CharTransform.position.y <= 0)
            {
                startCoroutineByCommonStatus(processBeforeDown(GetActionMgr().PlayAirTouch(), downTime));
                yield break;
            }
            vY += Physics.gravity.y * Time.deltaTime;
            yield return null;
        }
    }

    /// <summary>
    /// Returns false if the target is frozen or resists. Otherwise it faces the attacker and drops
    /// at the constant fallVelocity to the ground, clears FALLED and downs the target after the
    /// fall-touch animation.
    /// </summary>
    public bool Falled(CommonChar attacker, float fallVelocity, float downTime)
    {
        if (CurStatus.IsStatus(STATUS.FROZEN))
        {
            return false;
        }

        if (attacker.CharProp.GetActivateCCRate() - CharProp.GetResistanceFalled() <= Singleton<RandomNumber>.Inst.NextFloat())
        {
            GetActionMgr().PlayResist();
            return false;
        }

        SetCommonStatus(STATUS.FALLED);

        IsRight = (attacker.CharTransform.position.x - CharTransform.position.x > 0);

        GetActionMgr().PlayFall();

        startCoroutineByCommonStatus(processFall(fallVelocity, downTime));

        return true;
    }
    private IEnumerator processFall(float fallVelocity, float downTime)
    {
        while (CharTransform.position.y > 0)
        {
            CharTransform.position -= Vector3.up * fallVelocity * Time.deltaTime;

            yield return null;
        }

        CharTransform.position -= Vector3.up * CharTransform.position.y;

        RemoveCommonStatus(STATUS.FALLED);

        startCoroutineByCommonStatus(processBeforeDown(GetActionMgr().PlayFallTouch(), downTime));
    }

    /// <summary>
    /// A resist here plays no resist animation, unlike the other knockbacks. The curve is applied
    /// along the forward captured at its start, which ViewHorizontal has just turned toward the
    /// attacker.
    /// </summary>
    public void Pushed(CommonChar attacker, AnimationCurve pushedCurve)
    {
        if (CurStatus.IsStatus(STATUS.FROZEN))
        {
            return;
        }

        if (pushedCurve == null || pushedCurve.length <= 0)
        {
            return;
        }

        if (attacker.CharProp.GetActivateCCRate() - CharProp.GetResistancePushed() <= Singleton<RandomNumber>.Inst.NextFloat())
        {
            return;
        }

        SetCommonStatus(STATUS.PUSHED);

        ViewHorizontal(attacker.CharTransform.position - CharTransform.position);

        AnimMove(pushedCurve, 0, EndPushed);
    }
    /// <summary>
    /// If PUSHED was already replaced by another effect, the current state is left as it is.
    /// </summary>
    private void EndPushed()
    {
        if (RemoveCommonStatus(STATUS.PUSHED) == false)
        {
            return;
        }

        SetCommonStatusAsIdle();
    }

    /// <summary>
    /// Grounded targets are drawn toward the attacker's collider edge. Airborne ones aim half a
    /// unit beyond that edge, minus their own half-depth along their facing.
    /// </summary>
    public bool Pulled(CommonChar attacker, float duration, float velocity)
    {
        if (CurStatus.IsStatus(STATUS.FROZEN))
        {
            return false;
        }

        if (attacker.CharProp.GetActivateCCRate() - CharProp.GetResistancePulled() <= Singleton<RandomNumber>.Inst.NextFloat())
        {
            GetActionMgr().PlayResist();
            return false;
        }

        SetCommonStatus(STATUS.PULLED);

        ViewHorizontal(attacker.CharTransform.position - CharTransform.position);

        if (IsAir == false)
        {
            GetActionMgr().PlayPull();
            startCoroutineByCommonStatus(processPull(attacker.GetPosColliderEdge(), duration, velocity));
        }
        else
        {
            GetActionMgr().PlayPull();
            Vector3 targetPos = attacker.GetPosColliderEdge() + attacker.GetHorizontal() * 0.5f;
            Vector3 targetDir = GetHorizontal() * CharCollider.bounds.extents.z;
            startCoroutineByCommonStatus(processPullAir(targetPos - targetDir, duration, velocity));
        }
        return true;
    }
    /// <summary>
    /// The direction is fixed at the start. Movement stops when blocked or within 0.5 of the
    /// target, but the wait continues until duration runs out. Freezing ends the coroutine without
    /// clearing PULLED or resetting AI.
    /// </summary>
    private IEnumerator processPull(Vector3 targetPos, float duration, float velocity)
    {
        Vector3 pullDir = (targetPos - CharTransform.position).normalized;
        while (duration > 0)
        {
            if (CurStatus.IsStatus(STATUS.FROZEN))
            {
                yield break;
            }
            if (!canIMove(pullDir.z, pullDir.x) || 0.5f >= Vector3.Distance(GetPosColliderEdge(), targetPos))
            {
            }
            else
            {
                CharTransform.position += (pullDir * Time.deltaTime) * velocity;
            }

            yield return null;
            duration -= Time.deltaTime;
        }

        RemoveCommonStatus(STATUS.PULLED);

        AIReset();
        SetCommonStatusAsIdle();
    }
    /// <summary>
    /// Three phases share one countdown: pull until blocked, landed or timed out; fall from rest
    /// under gravity; then wait out the rest. For example, duration 1 with a 0.4 s pull and a 0.3 s
    /// fall leaves a 0.3 s wait.
    /// </summary>
    private IEnumerator processPullAir(Vector3 targetPos, float duration, float velocity)
    {
        Vector3 pullDir = (targetPos - CharTransform.position).normalized;
        while (duration > 0 && CharTransform.position.y >= 0)
        {
            if (CurStatus.IsStatus(STATUS.FROZEN))
            {
                yield break;
            }
            if (!canIMove(pullDir.z, pullDir.x))
            {
                break;
            }

            CharTransform.position += (pullDir * Time.deltaTime) * velocity;

            yield return null;
            duration -= Time.deltaTime;
        }

        _gravityAcceleration = 0;
        while (CharTransform.position.y >= 0)
        {
            CharTransform.position += Vector3.up * _gravityAcceleration * Time.deltaTime;
            yield return null;
            _gravityAcceleration += Physics.gravity.y * Time.deltaTime;
            duration -= Time.deltaTime;
        }

        CharTransform.position -= Vector3.up * CharTransform.position.y;

        while (duration > 0)
        {
            yield return null;
            duration -= Time.deltaTime;
        }

        RemoveCommonStatus(STATUS.PULLED);

        AIReset();
        SetCommonStatusAsIdle();
    }

    /// <summary>
    /// There is no frozen check here. The body is raised by the collider centre offset before the
    /// roll, which reuses the thrown animation.
    /// </summary>
    public void Rolled(CommonChar attacker, float velocity, float angle, float downTime, float height)
    {
        if (attacker.CharProp.GetActivateCCRate() - CharProp.GetResistanceRolled() <= Singleton<RandomNumber>.Inst.NextFloat())
        {
            GetActionMgr().PlayResist();
            return;
        }

        SetCommonStatus(STATUS.ROLLED);

        setLookRotation(attacker.CharTransform.position - CharTransform.position);
        CharTransform.position += CharCollider.center;
        GetActionMgr().PlayThrown();

        startCoroutineByCommonStatus(processRolled(attacker, velocity, angle, downTime, height));
    }
    /// <summary>
    /// Like processAirborne, but it uses a local clock that OnActionCommonStatus cannot pause and
    /// assigns the position directly each frame.
    /// </summary>
    private IEnumerator processRolled(CommonChar attacker, float v0, float theta, float downTime, float height)
    {
        float vX = v0 * Mathf.Cos(Mathf.Deg2Rad * theta);
        float duration = GetActionMgr().GetEndTimeAirborneAnimCurv(attacker.CharProp.CharClass);

        Vector3 finalPos = Vector3.zero;
        float elapsedTime = 0f;
        while (elapsedTime <= duration)
        {
            finalPos = CharTransform.position - (_transform.forward * vX) * Time.deltaTime;
            finalPos.y = GetActionMgr().GetPosAirborneAnimCurve(attacker.CharProp.CharClass, elapsedTime);

            CharTransform.position = finalPos;
            yield return null;
            elapsedTime += Time.deltaTime;
        }

        CharTransform.position -= Vector3.up * CharTransform.position.y;

        startCoroutineByCommonStatus(processBeforeDown(GetActionMgr().PlayRollTouch(), downTime));
    }

    public void OnJumpEvent(float speed)
    {
        if (IsDead())
        {
            return;
        }

        startCoroutineByCommonStatus(processJump());
    }
    /// <summary>
    /// Sets the height from the jump curve until its end time, then switches to the jump-down fall.
    /// </summary>
    private IEnumerator processJump()
    {
        ElapsedTimeByCommonStatus = 0f;

        while (ElapsedTimeByCommonStatus < GetActionMgr().GetEndTimeJumpAnimCurv())
        {
            CharTransform.position -= Vector3.up * CharTransform.position.y - Vector3.up * (GetActionMgr().GetPosJumpAnimCurve(ElapsedTimeByCommonStatus));
            yield return null;

            ElapsedTimeByCommonStatus += Time.deltaTime;
        }

        JumpDown();
    }

    /// <summary>
    /// finishJump is registered as the slot's finish callback, so an interrupted fall still lands
    /// the character and re-enables the air combo.
    /// </summary>
    public void JumpDown()
    {
        SetCommonStatus(STATUS.JUMPDOWN);
        GetActionMgr().PlayJumpDown();
        startCoroutineByCommonStatus(processJumpDown(), finishJump);
    }
    /// <summary>
    /// Falls from rest with gravity scaled by the action manager's weight. While a skill fires, the
    /// step is scaled by AirCombo_Gravity_Rate. When firing ends, the velocity resets to 0 and the
    /// fall animation replays, so each air skill restarts the fall from rest.
    /// </summary>
    private IEnumerator processJumpDown()
    {
        _gravityAcceleration = 0.0f;
        bool isFiringTime = false;

        while (CharTransform.position.y > 0)
        {
            if (GetSkillMgr().IsFiringTime == false)
            {
                if (isFiringTime)
                {
                    isFiringTime = false;
                    _gravityAcceleration = 0.0f;
                    GetActionMgr().PlayJumpDown();
                }

                CharTransform.position += Vector3.up * _gravityAcceleration * Time.deltaTime;
            }
            else
            {
                isFiringTime = true;

                CharTransform.position += Vector3.up * _gravityAcceleration * Time.deltaTime * _characterProperty.GetPCData().AirCombo_Gravity_Rate;
            }

            yield return null;

            _gravityAcceleration += Physics.gravity.y * Time.deltaTime * GetActionMgr().GetJumpDownGravityWeight();
        }

        if (CurStatus.IsStatus(STATUS.JUMPDOWN))
        {
            RemoveCommonStatus(STATUS.JUMPDOWN);
        }

        // Idle is scheduled after the touch animation; finishJump then sets y to 0 and enables the
        // air combo.
        Invoke("invokeRemoveStatusJumpDown", GetActionMgr().PlayJumpTouch());

        finishJump();
        yield break;
    }

    private void finishJump()
    {
        _skillMgr.IsUseAirCombo = true;
        CharTransform.position -= Vector3.up * CharTransform.position.y;
    }

    /// <summary>
    /// Returns to idle only if the touch animation is still playing, so a newer action is not
    /// overridden.
    /// </summary>
    private void invokeRemoveStatusJumpDown()
    {
        if (_actionMgr.IsPlayJumpTouch())
        {
            SetCommonStatusAsIdle();
        }
    }

    /// <summary>
    /// Drops at a constant speed and checks for idle after the skill manager's FiringTime.
    /// </summary>
    public void FallJumpDown(float fallVelocity)
    {
        startCoroutineByCommonStatus(processFallJumpDown(fallVelocity));
    }
    private IEnumerator processFallJumpDown(float fallVelocity)
    {
        while (CharTransform.position.y > 0)
        {
            CharTransform.position -= Vector3.up * fallVelocity * Time.deltaTime;
            yield return null;
        }

        CharTransform.position -= Vector3.up * CharTransform.position.y;
        Invoke("invokeRemoveStatusJumpDown", _skillMgr.FiringTime);
    }

    /// <summary>
    /// Resistance scales the duration down; for example, 3 s with 0.25 resistance lasts 2.25 s. An
    /// existing stun is extended through its timer and the animation replays unless downed;
    /// otherwise processStun starts.
    /// </summary>
    public void Stun(float duration)
    {
        if (gameObject.activeSelf == false)
            return;

        duration -= CharProp.GetAbilityMgr().RESISTANCESTUNPHYSICAL * duration;
        if (CurStatus.IsStatus(STATUS.STUN))
        {
            SetStatusSpecial(STATUS.STUN, duration);
            if (CurStatus.IsStatus(STATUS.DOWNED) == false)
            {
                GetActionMgr().PlayStun();
            }
        }
        else
        {
            StartCoroutine(processStun(duration));
        }
    }
    /// <summary>
    /// While a knockback is running, the stun time is spent waiting; if it runs out first, the stun
    /// never lands. Afterwards it sets the timed flag and the action block and replays the stun
    /// animation whenever it stops outside other crowd control. Freezing or death ends it early.
    /// </summary>
    private IEnumerator processStun(float duration)
    {
        while (CurStatus.IsStatus(STATUS.PUSHED) || CurStatus.IsStatus(STATUS.PULLED) || CurStatus.IsStatus(STATUS.FROZEN) || CurStatus.IsStatus(STATUS.AIRBORNE) || CurStatus.IsStatus(STATUS.FALLED) || CurStatus.IsStatus(STATUS.THROWN))
        {
            duration -= Time.deltaTime;
            if (duration <= 0)
            {
                yield break;
            }

            yield return null;
        }

        SetStatusSpecial(STATUS.STUN, duration);
        IsBattleActionBlock = true;

        if (CurStatus.IsStatus(STATUS.DOWNED) == false)
        {
            GetActionMgr().PlayStun();
        }

        while (duration > 0)
        {
            if (CurStatus.IsStatus(STATUS.FROZEN) || IsDead())
            {
                yield break;
            }

            if (CurStatus.IsInCCStatus() == false && GetActionMgr().IsPlayingStunAnimation == false && !CurStatus.IsStatus(STATUS.DOWNED))
            {
                GetActionMgr().PlayStun();
            }

            duration -= Time.deltaTime;
            yield return null;
        }

        // A single watcher clears the action block and returns to idle once the timer removes
        // STUN, which can be later if the stun was extended.
        if (_checkReleaseStunCoroutine == null)
        {
            _checkReleaseStunCoroutine = StartCoroutine(checkReleaseStun());
        }
    }
    private Coroutine _checkReleaseStunCoroutine;
    private IEnumerator checkReleaseStun()
    {
        while (CurStatus.IsStatus(STATUS.STUN))
        {
            yield return null;
        }

        IsBattleActionBlock = false;
        AIReset();
        SetCommonStatusAsIdle();
        _checkReleaseStunCoroutine = null;
    }

    /// <summary>
    /// The duration is scaled down by resistance as for stun. SUPERARMOR is timed alongside FROZEN
    /// so other crowd control cannot land on a frozen target.
    /// </summary>
    public void Frozen(float duration)
    {
        if (gameObject.activeSelf == false)
            return;

        duration -= CharProp.GetAbilityMgr().RESISTANCESTUNFROZEN * duration;
        if (CurStatus.IsStatus(STATUS.FROZEN))
        {
            SetStatusSpecial(STATUS.SUPERARMOR, duration);
            SetStatusSpecial(STATUS.FROZEN, duration);
        }
        else
        {
            StartCoroutine(processFrozen(duration));
        }
    }
    /// <summary>
    /// The freeze tint shows at once. Unlike stun, waiting out a launch, fall or throw costs no
    /// freeze time, and a downed target waits an extra 0.5 s. Death resumes the animation and ends
    /// the coroutine.
    /// </summary>
    private IEnumerator processFrozen(float duration)
    {
        ChangeFreezeColor(true);

        while (CurStatus.IsStatus(STATUS.AIRBORNE) || CurStatus.IsStatus(STATUS.FALLED) || CurStatus.IsStatus(STATUS.THROWN))
        {
            yield return null;
        }

        if (CurStatus.IsStatus(STATUS.DOWNED))
        {
            yield return new WaitForSeconds(0.5f);
        }
        SetStatusSpecial(STATUS.SUPERARMOR, duration);
        SetStatusSpecial(STATUS.FROZEN, duration);
        GetActionMgr().StopAnimation();
        IsBattleActionBlock = true;

        while (duration > 0)
        {
            if (IsDead() == true)
            {
                GetActionMgr().ResumeAnimation();
                yield break;
            }

            duration -= Time.deltaTime;
            yield return null;
        }

        if (_checkReleaseFrozenCoroutine == null)
        {
            _checkReleaseFrozenCoroutine = StartCoroutine(checkReleaseFrozen());
        }
    }

    private Coroutine _checkReleaseFrozenCoroutine;
    private IEnumerator checkReleaseFrozen()
    {
        while (CurStatus.IsStatus(STATUS.FROZEN))
        {
            yield return null;
        }

        IsBattleActionBlock = false;

        GetActionMgr().ResumeAnimation();
        ChangeFreezeColor(false);

        AIReset();
        SetCommonStatusAsIdle();
        _checkReleaseFrozenCoroutine = null;
    }

    /// <summary>
    /// Only characters of the NPC class get a bar, and none in world-boss stages. The bar is
    /// registered on first use and shows hp/maxhp, so 30 of 120 shows 0.25.
    /// </summary>
    protected void changeHPBar(float hp, float maxhp)
    {
        if (CharProp.CharClass != CHARACTERCLASS.NPC)
        {
            return;
        }

        if (GameMgr.Inst.StageType == STAGE_TYPE.WorldBoss)
        {
            return;
        }

        if (_hpbarIndex == -1)
        {
            _hpbarIndex = HPBarMgr.Inst.AddBar(hp / maxhp, this);
        }
        HPBarMgr.Inst.UpdateBar(_hpbarIndex, hp / maxhp);
    }

    /// <summary>
    /// Applies the same DamageInfo object count times, interval seconds apart; count 3 and interval
    /// 0.5 hit at 0, 0.5 and 1.0 s. A count of 0 or less applies nothing.
    /// </summary>
    public void OnApplyMultipleDamage(DamageInfo damageInfo, int count, float interval, FXStuff fxStuff = null)
    {
        if (gameObject.activeSelf == false)
            return;

        StartCoroutine(processApplyMultipleDamage(damageInfo, count, interval, fxStuff));
    }
    private IEnumerator processApplyMultipleDamage(DamageInfo damageInfo, int count, float interval, FXStuff fxStuff)
    {
        int i = 0;
        while (count > i)
        {
            if (fxStuff != null)
            {
                GetActionMgr().PlayFXStuff(fxStuff, 0);
            }
            OnApplyDamage(damageInfo);

            yield return new WaitForSeconds(interval);
            ++i;
        }
    }

    /// <summary>
    /// Dead targets ignore hits. The DamagedEvent veto runs before the invincibility and game-start
    /// checks, so handlers also see hits that those checks would drop.
    /// </summary>
    public void OnApplyDamage(DamageInfo damageInfo)
    {
        if (IsDead() == true)
        {
            return;
        }

        if (DamagedEvent != null)
        {
            if (DamagedEvent(damageInfo) == false)
            {
                return;
            }
        }

        if (CurStatus.IsStatus(STATUS.INVINCIBLE))
        {
            return;
        }

        if (InGameMain.Inst.IsGameStart == false)
        {
            return;
        }

        if (_damageResult == null)
        {
            _damageResult = new DamageResult();
        }

        // A firing skill is interrupted unless the target has superarmor, is an NPC running a
        // melee skill, or the hit is flagged ImpossibleDamaged or is damage over time.
        bool isMyMeleeSkillUsing = false;
        if (_characterProperty.CharType == CHARACTERTYPE.NPC)
        {
            isMyMeleeSkillUsing = GetSkillMgr().IsMeleeSkillProcessing;
        }
        if ((CurStatus.IsStatus(STATUS.SUPERARMOR) == false && isMyMeleeSkillUsing == false) && damageInfo.ImpossibleDamaged == false && damageInfo.IsDotDamage == false && GetSkillMgr().IsFiringTime)
        {
            GetSkillMgr().Cancel();
            GetActionMgr().CancelSkillParticleStuff();
        }

        damageInfo.IsBlock = false;
        // Non-dot hits roll the block chance; a block plays its animation and sets IsBlock for
        // DamageCalculator.
        if (!damageInfo.IsDotDamage && (CharProp.GetChanceToBlock() >= Singleton<RandomNumber>.Inst.NextFloat()))
        {
            GetActionMgr().PlayBlock();
            damageInfo.IsBlock = true;
        }

        damageInfo.Victim = this;
        DamageCalculator.Calculate(damageInfo, ref _damageResult);

        // Life is reduced through the CurLife setter, so OnChangeHP fires here.
        CurLife -= _damageResult.FinalDamage;

        if (OnDamage != null)
        {
            OnDamage(this, _damageResult.FinalDamage);
        }

        LatestDamagedTime = Time.time;
        showDamageText(damageInfo, _damageResult);

        if (!IsDead())
        {
            // Fallback length for the DAMAGED status when no hit animation supplies one.
            float damagedAnimTime = 0.2f;
            // aggresive monster change target
            if (damageInfo.IsDotDamage == false && damageInfo.ImpossibleDamaged == false)
            {
                aICheckTarget(damageInfo);

                if (CurStatus.IsStatus(STATUS.SUPERARMOR) == false)
                {
                    // Pushed targets turn to the attacker and replay the hit animation; downed
                    // ones play the down-damage animation unless a touch or stand-up is
                    // suppressing it.
                    if (CurStatus.IsStatus(STATUS.PUSHED))
                    {
                        ViewHorizontal(damageInfo.Attacker.CharTransform.position - CharTransform.position);
                        damagedAnimTime = GetActionMgr().PlayDamageAnim();
                        AIReset();
                    }
                    else if (CurStatus.IsStatus(STATUS.DOWNED))
                    {
                        if (_isIgnoreDownDamageAnim == false)
                        {
                            damagedAnimTime = GetActionMgr().PlayDownDamage();
                        }
                    }
                    else if (CurStatus.IsInCCStatus() == false)
                    {
                        // A nonzero ABILITY_BLOCKDAMAGEDACTION keeps the DAMAGED status off while
                        // still playing the hit animation.
                        if (CharProp.GetAbilityMgr().ABILITY_BLOCKDAMAGEDACTION == 0)
                        {
                            SetCommonStatus(STATUS.DAMAGED);
                        }

                        if (CharProp.CharType == CHARACTERTYPE.NPC)
                        {
                            ViewHorizontal(damageInfo.Attacker.CharTransform.position - CharTransform.position);
                            damagedAnimTime = GetActionMgr().PlayDamageAnim();
                        }
                        else
                        {
                            // Player characters hit from behind play the back-hit animation.
                            if (isBackView(damageInfo.Attacker.CharTransform.position - CharTransform.position) == true)
                            {
                                damagedAnimTime = GetActionMgr().PlayBackDamageAnim();
                            }
                            else
                            {
                                damagedAnimTime = GetActionMgr().PlayDamageAnim();
                            }

                        }

                        AIReset();
                    }
                }
            }

            if (damageInfo.PlayCommonEventFxForEffect || damageInfo.PlayCommonEventFxForSound)
            {
                GetActionMgr().PlayDamageFXSnd(damageInfo.Attacker.WeaponMaterialType, damageInfo.PlayCommonEventFxForEffect, damageInfo.PlayCommonEventFxForSound);
            }

            // Restarting the timer makes DAMAGED clear after the latest hit animation, not the
            // first one.
            if (IsInvoking("EndDamageStatus"))
            {
                CancelInvoke("EndDamageStatus");
            }

            if (damagedAnimTime <= 0)
            {
                damagedAnimTime = 0.2f;
            }
            Invoke("EndDamageStatus", damagedAnimTime);
        }
        else
        {
            // A lethal hit cancels effects, plays the NPC last-damage animation and kills the
            // character unless the death-bomb flag holds the kill back.
            if (CancelEffectEvent != null)
                CancelEffectEvent();

            if (CharProp.CharType == CHARACTERTYPE.NPC)
            {
                GetActionMgr().PlayLastDamage();
            }

            if (_isDeathBomb == false)
            {
                ForceDeath(damageInfo.Attacker);
            }
        }
    }

    /// <summary>
    /// Raises FinalDamage to at least 1 after life was already reduced, so the text shows at least
    /// 1 while the real loss may be smaller. In world-boss stages the listed boss IDs shrink NPC
    /// damage text, and other IDs keep a scale of 1. Damage over time is drawn one unit to the
    /// right. Values are truncated to int, so 12.7 shows as 12.
    /// </summary>
    private void showDamageText(DamageInfo damageInfo, DamageResult damageResult)
    {
        if (damageResult.FinalDamage < 1)
        {
            damageResult.FinalDamage = 1;
        }

        float scaleValue = 1;
        if (GameMgr.Inst.StageType == STAGE_TYPE.WorldBoss && CharProp.CharClass == CHARACTERCLASS.NPC)
        {
            switch (GameMgr.Inst.WorldBossID)
            {
                case 100001:
                    scaleValue = 0.2f; break;
                case 100002:
                    scaleValue = 0.6f; break;
                case 100003:
                    scaleValue = 0.2f; break;
                case 100004:
                    scaleValue = 0.6f; break;
                case 100005:
                    scaleValue = 0.2f; break;
                case 100006:
                    scaleValue = 0.2f; break;
                case 100007:
                    scaleValue = 0.2f; break;
            }
        }

        if (damageInfo.IsDotDamage)
        {
            DamageTextMgr.Inst.AddDotDamageText((int)damageResult.FinalDamage, CharTransform.position + Vector3.right * 1,
                CharProp.CharType != CHARACTERTYPE.NPC ? DamageTextMgr.Inst.PCDotDamageColor : DamageTextMgr.Inst.NPCDamageColor, scaleValue);
        }
        else if (damageResult.IsCritical)
        {
            DamageTextMgr.Inst.AddCriticalDamageText((int)damageResult.FinalDamage, CharTransform.position,
                CharProp.CharType != CHARACTERTYPE.NPC ? DamageTextMgr.Inst.PCDamageColor : DamageTextMgr.Inst.NPCDamageColor, scaleValue);

            GetActionMgr().PlayCritical();
        }
        else
        {
            DamageTextMgr.Inst.AddNormalDamageText((int)damageResult.FinalDamage, CharTransform.position,
                CharProp.CharType != CHARACTERTYPE.NPC ? DamageTextMgr.Inst.PCDamageColor : DamageTextMgr.Inst.NPCDamageColor, scaleValue);
        }
    }

    private void EndDamageStatus()
    {
        RemoveCommonStatus(STATUS.DAMAGED);
    }

    /// <summary>
    /// Returns unless the game has started and life is already at or below 0, so it cannot kill a
    /// living character. The victim faces the attacker, or the game player for an NPC with no
    /// attacker.
    /// </summary>
    public void ForceDeath(CommonChar Attacker = null)
    {
        if (InGameMain.Inst.IsGameStart == false)
        {
            return;
        }

        if (IsDead() == false)
        {
            return;
        }
        
        if (_progressLifePerSec != null)
        {
            StopCoroutine(_progressLifePerSec);
        }

        if (Attacker != null)
        {
            ViewHorizontal(Attacker.CharTransform.position - CharTransform.position);
        }
        else if (CharProp.CharClass == CHARACTERCLASS.NPC)
        {
            ViewHorizontal(InGameMain.Inst.GamePlayer.CharTransform.position - CharTransform.position);
        }

        GetSkillMgr().Cancel();
        stopCoroutineByCommonStatus();

        // The death action runs before the status reset because it reads the airborne and DOWNED
        // states.
        float deathActionDuration = deathAction();

        // NONE makes baseUpdate skip this character from now on, and writing 0 life still notifies
        // OnChangeHP.
        CurStatus = STATUS.NONE;
        CurLife = 0;

        CharCollider.enabled = false;

        showShadow(false);

        playDeathMaterial();

        onDeathEvent();

        HPBarMgr.Inst.DelBar(_hpbarIndex);

        _hpbarIndex = -1;

        // Bosses wait 6 s before despawning; other characters wait for their death action.
        float duration = CharProp.Grade == CHARACTERGRADE.BOSS ? 6f : deathActionDuration;
        Despawn(duration);
    }

    /// <summary>
    /// Airborne player characters bounce (speed 5 at 80°) and return 0. Airborne NPCs play the air
    /// death, downed characters the down death, and the rest the normal death.
    /// </summary>
    private float deathAction()
    {
        if (IsAir)
        {
            if (CharProp.CharType != CHARACTERTYPE.NPC)
            {
                AirbounceStuff airbounceStuff = new AirbounceStuff();
                airbounceStuff.Speed = 5f;
                airbounceStuff.Angle = 80f;
                GetActionMgr().PlayAirbounceDamage();
                startCoroutineByCommonStatus(processAirbounce(airbounceStuff));
            }
            else
            {
                return GetActionMgr().PlayAirDeath(_airDeath);
            }
        }
        else if (CurStatus.IsStatus(STATUS.DOWNED))
        {
            return GetActionMgr().PlayDownDeath(_downDeath);
        }
        else
        {
            return GetActionMgr().PlayDeath(_death);
        }

        return 0f;
    }

    /// <summary>
    /// Needs an active object and a dissolve shader and pattern; otherwise the body keeps its
    /// normal materials.
    /// </summary>
    private void playDeathMaterial()
    {
        if (gameObject.activeSelf == false)
            return;

        if (_deathMat.DissolveShader == null || _deathMat.DissolvePattern == null)
        {
            return;
        }

        StartCoroutine(applyDeathShader());
    }
    /// <summary>
    /// Each renderer gets the dissolve shader and a random texture offset between 1 and 10, so
    /// patterns differ. Power is 0.65 + sin(0.9)·slice as slice decreases by DissolveSpeed per
    /// second. With sin(0.9) ≈ 0.783, it ends once slice &lt; -0.83, about 0.83 s at speed 1.
    /// </summary>
    private IEnumerator applyDeathShader()
    {
        for (int i = 0; i != _damageMatList.Count; i++)
        {
            _damageMatList[i].DamageTargetRenderer.material.shader = _deathMat.DissolveShader;
            _damageMatList[i].DamageTargetRenderer.material.SetColor("_DissolveEmissionColor", _deathMat.DissolveEmissionColor);
            _damageMatList[i].DamageTargetRenderer.material.SetFloat("_DissolveEmissionThickness", -0.05f);
            _damageMatList[i].DamageTargetRenderer.material.SetTexture("_DissolveTex", _deathMat.DissolvePattern);
            _damageMatList[i].DamageTargetRenderer.material.SetTextureOffset("_DissolveTex", new Vector2(Singleton<RandomNumber>.Inst.NextFloat(1f, 10.0f), Singleton<RandomNumber>.Inst.NextFloat(1f, 10.0f)));
        }

        float sliceAmount = 0.0f;
        float disslovePower = 1.0f;
        while (disslovePower >= 0.0f)
        {
            sliceAmount -= Time.deltaTime * _deathMat.DissolveSpeed;
            disslovePower = 0.65f + Mathf.Sin(0.9f) * sliceAmount;
            for (int i = 0; i != _damageMatList.Count; i++)
            {
                if (_damageMatList[i].DamageTargetRenderer == null)
                {
                    continue;
                }
                _damageMatList[i].DamageTargetRenderer.material.SetFloat("_DissolvePower", disslovePower);
            }
            yield return null;
        }
    }

    /// <summary>
    /// Puts back the shaders captured when the mesh was bound, undoing the dissolve.
    /// </summary>
    protected void returnShader()
    {
        for (int i = 0; i != _damageMatList.Count; i++)
        {
            _damageMatList[i].DamageTargetRenderer.material.shader = _damageMatList[i].OriginShader;
        }
    }

    /// <summary>
    /// Stores the value unclamped, so negative life stays and IsDead still sees it.
    /// </summary>
    public void ApplyLife(float curLife)
    {
        float oldLife = _curLife;

        _curLife = curLife;

        if (OnChangeHP != null)
        {
            OnChangeHP(_curLife, CharProp.GetLife());
        }
    }

    /// <summary>
    /// Hiding, and showing for NPCs, happen at once. Player characters fade the shadow in after the
    /// delay when the object is active and the shadow has a renderer.
    /// </summary>
    protected void showShadow(bool isShow, float delay = 0)
    {
        if (_shadow == null)
        {
            return;
        }

        if ((isShow == false) || CharProp.CharType == CHARACTERTYPE.NPC)
        {
            _shadow.gameObject.SetActive(isShow);
            return;
        }

        if (gameObject.activeSelf == false)
            return;

        Renderer _shadowRenderer = _shadow.GetComponent<Renderer>();
        if (_shadowRenderer != null)
        {
            StartCoroutine(processShowShadow(_shadowRenderer.material, delay));
        }
    }
    /// <summary>
    /// Without _TintColor the shadow simply appears. Otherwise alpha rises from 0 at 0.5 per second
    /// back to its original value; an original of 0.5 takes 1 s.
    /// </summary>
    private IEnumerator processShowShadow(Material material, float delay)
    {
        yield return new WaitForSeconds(delay);

        _shadow.gameObject.SetActive(true);
        if (material.HasProperty("_TintColor"))
        {
            Color originColor = material.GetColor("_TintColor");
            Color tempColor = originColor;
            tempColor.a = 0;
            material.SetColor("_TintColor", tempColor);
            float velocity = 0.5f;
            while (originColor.a > tempColor.a)
            {
                tempColor.a += velocity * Time.deltaTime;
                material.SetColor("_TintColor", tempColor);
                yield return null;
            }
            material.SetColor("_TintColor", originColor);
        }
    }

    /// <summary>
    /// Deactivates each collected renderer's whole GameObject and hides the HP bar when one is
    /// registered.
    /// </summary>
    public void SetStatusHide()
    {
        if (_hpbarIndex != -1)
        {
            HPBarMgr.Inst.ShowBar(_hpbarIndex, false);
        }

        for (int i = 0; i < _listRenderer.Count; i++)
        {
            _listRenderer[i].gameObject.SetActive(false);
        }
    }

    public void RemoveStatusHide()
    {
        if (_hpbarIndex != -1)
        {
            HPBarMgr.Inst.ShowBar(_hpbarIndex, true);
        }

        for (int i = 0; i < _listRenderer.Count; i++)
        {
            _listRenderer[i].gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// Every 0.1 s it adds a tenth of the per-second regeneration, capped at the current maximum; 5
    /// per second adds 0.5 per tick. Negative regeneration drains life and can trigger ForceDeath.
    /// The handle is cleared when the loop ends.
    /// </summary>
    protected IEnumerator progressLifePerSec()
    {
        float lifevalue = 0f;
        float maxlife = 0f;
        while (IsDead() == false)
        {
            yield return new WaitForSeconds(0.1f);
            maxlife = _characterProperty.GetLife();
            lifevalue = CurLife + (_characterProperty.GetLifePerSec() * 0.1f);
            if (lifevalue > maxlife)
            {
                lifevalue = maxlife;
            }
            CurLife = lifevalue;
            if (IsDead() == true)
            {
                ForceDeath();
                break;
            }
        }
        _progressLifePerSec = null;
        yield break;
    }


    public virtual bool IsAngryModeAnim()
    {
        return false;
    }

    protected bool _isAngryModeAnim = false;

    public virtual void StartAngryMode()
    {

    }

    public virtual void EndAngryMode()
    {

    }

    /// <summary>
    /// Hooks with empty base bodies: AIReset runs after crowd control ends and after hit reactions,
    /// and aICheckTarget runs on direct hits.
    /// </summary>
    public virtual void AIReset()
    {

    }
    protected virtual void aICheckTarget(DamageInfo damageInfo)
    {

    }

    public virtual void AIRun(bool isOn, bool resetAI = false)
    {

    }
    #endregion CROWD_CONTROL_STATUS
    /// <summary>
    /// baseUpdate skips checkStopMove during a lull, so a move animation still running is switched
    /// to idle here.
    /// </summary>
    public void OnLull()
    {
        if (GetActionMgr().IsPlayMove())
        {
            GetActionMgr().PlayIdle();
        }
    }
}
