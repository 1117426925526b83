/*
 * Creates, pools and tracks skill objects. Init loads the skill-object prefab collection once.
 * InitForRecycle then walks a skill-object chain, pre-instantiating each prefab into the pool,
 * waking its FX assets, caching that FX data by Index / 10000, and pre-pooling summoned NPCs.
 * Create takes an instance from the pool, initializes it with that cached FX data and records it
 * per owner and skill key. Recycle removes it and returns it to the pool, and
 * IsRunningSkillObjectBySkillID reads the same table. So Init must run first, and InitForRecycle
 * must have cached a key before Create uses it.
 */
using System.Collections.Generic;
using UnityEngine;

public class SkillObjectMgr : MonoBehaviourSingleton<SkillObjectMgr>
{
    /// <summary>
    /// Running objects by owner, then by skill index divided by 10000 (1230045 gives 123), so every
    /// skill index in the same block of 10000 shares one list.
    /// </summary>
    private Dictionary<CommonChar, Dictionary<int, List<BaseSkillObject>>> _runningSkillObjectDic = new Dictionary<CommonChar, Dictionary<int, List<BaseSkillObject>>>();

    /// <summary>
    /// FX data by skill-object index divided by 10000; only the first FX loaded for a key is kept.
    /// </summary>
    private Dictionary<int, SkillObjectFXComp> _fxDataDic = new Dictionary<int, SkillObjectFXComp>();

    private SkillObjectCollection _skillObjectCollection;

    private bool _initialized;

    /// <summary>
    /// Scratch fields reused across calls and overwritten each time.
    /// </summary>
    private GameObject _instObj;

    private EffectGameObject _effectObj;

    private SkillObjectFXComp _fxData;

    public SkillObjectCollection SkillObjectCollection
    {
        get
        {
            return _skillObjectCollection;
        }
    }

    /// <summary>
    /// Loads the prefab collection once; a null result is only logged, and later InitForRecycle or
    /// Create calls then throw on it.
    /// </summary>
    public void Init()
    {
        if (_initialized)
        {
            return;
        }


        // default
        _skillObjectCollection = AssetBundleMgr.LoadAssetInStage<SkillObjectCollection>("assets/resources/skillobject/skillobjectcollection/skillobjectcollection", "SkillObject/SkillObjectCollection/SkillObjectCollection", ".asset");

        if (_skillObjectCollection == null)
        {
            Debug.LogWarning("##[Warning]Skill Object Collection is null !!!");
        }

        _initialized = true;
    }

    /// <summary>
    /// Preloads one skill object and its FX, then recurses on Next_SkillObject_Index. The chain
    /// ends when GetSkillObjectData returns null and the check at the top returns.
    /// </summary>
    public void InitForRecycle(SkillObjectData skillObjectData)
    {
        if (skillObjectData == null)
        {
            return;
        }

        //instantiate prefab
        BaseSkillObject skillObject = _skillObjectCollection.GetSkillObject(skillObjectData.SkillObjectType);
        if (skillObject != null)
        {
            // Instantiating and immediately recycling parks a ready instance in the object pool
            // for Create to take.
            _instObj = ResourceMgr.Inst.LoadGameObject(skillObject.gameObject, false);

            if (_instObj != null)
            {
                // recycle
                ObjectPoolExtensions.Recycle(_instObj);
            }
        }

        string path = Text.Str("SkillObject/SkillObjectFXComp/", skillObjectData.CodeName);
        _fxData = AssetBundleMgr.LoadAssetInStage<SkillObjectFXComp>(Text.Str("assets/resources/", path), path, ".asset");

        if (_fxData != null)
        {
            GlobalFunction.AwakeFXStuff(_fxData.FirstFX);
            GlobalFunction.AwakeFXStuff(_fxData.SecondFX);
            GlobalFunction.AwakeFXStuffs(_fxData.ExtraFXs);
            GlobalFunction.AwakeFXStuff(_fxData.EventTargetFx);
            GlobalFunction.AwakeFXStuff(_fxData.EventTargetStatusFx);

            // Keys by Index / 10000, so 1230045 and 1239999 share key 123. A later FX for the same
            // key is not stored.
            if (!_fxDataDic.ContainsKey(skillObjectData.Index / 10000))
            {
                _fxDataDic.Add(skillObjectData.Index / 10000, _fxData);
            }

            // For summons, Arg[3] of the FX data is cast to int as the NPC data index, and
            // SkillObject_Arg[0] gives how many NPCs to preload: 3 loads and recycles three.
            if (skillObjectData.SkillObjectType == SKILLOBJECTTYPE.SUMMON)
            {
                NPC npc = null;
                NPCData npcData = Singleton<DataMgr>.Inst.GetNPCData((int)_fxData.Arg[3]);
                if (npcData != null)
                {
                    for (int i = 0; i < (int)skillObjectData.SkillObject_Arg[0]; ++i)
                    {
                        npc = ResourceMgr.Inst.LoadNPC(npcData.AssetBundleName, npcData.CodeName, Vector3.zero, Quaternion.identity, false);
                        // recycle
                        ObjectPoolExtensions.Recycle(npc.gameObject);
                    }
                }
            }
        }

        // instantiate next_Skill_Index
        InitForRecycle(Singleton<DataMgr>.Inst.GetSkillObjectData(skillObjectData.Next_SkillObject_Index));
    }

    /// <summary>
    /// Exceptions are caught and reported, so a failed create returns without an instance being
    /// tracked.
    /// </summary>
    public void Create(int index, CommonChar ownerChar, CommonChar targetChar, int targetLayer, ActiveSkillData skillData, SkillObjectData skillObjectData, Vector3 startPos, SkillFXComp baseSkillFxData = null, DefaultDelegate delegateFinish = null)
    {
        try
        {
            Debug.Log(Text.Str("##[Info] SkillObjectMgr - Create : ", skillObjectData.Index, " Time.unscaledTime : ", Time.unscaledTime));

            if (skillData == null || skillObjectData == null)
            {
                return;
            }

            // Types that IsNoneTarget lists may run without a target; all other types need
            // targetChar.
            if (!IsNoneTarget(skillObjectData.SkillObjectType) && targetChar == null)
            {
                return;
            }

            BaseSkillObject _instSkillObject;
            BaseSkillObject skillObject = _skillObjectCollection.GetSkillObject(skillObjectData.SkillObjectType);
            if (skillObject == null)
            {
                return;
            }

            _instObj = ResourceMgr.Inst.LoadGameObject(skillObject.gameObject, true);
            _instSkillObject = _instObj.GetComponent<BaseSkillObject>();
            if (_instSkillObject != null)
            {
                // Only objects owned by a character on the PC layer get the energy-on-hit and
                // combo callbacks.
                if (ownerChar.gameObject.layer == InGameMain.Inst.PCLayerNumber)
                {
                    _instSkillObject.OnHitForEnergy = ownerChar.GetSkillMgr().OnHitBySkillObject;
                    _instSkillObject.OnHitForCombo = InGameUIHandler.Inst.OnComboHit;
                }

                Debug.Log(Text.Str("##[Info] SkillObjectMgr - Init : ", skillObjectData.Index, " Time.unscaledTime : ", Time.unscaledTime));

                // The FX indexer throws KeyNotFoundException if InitForRecycle never cached this
                // key; the catch below then reports it.
                _instSkillObject.Init(index, ownerChar, targetChar, targetLayer, skillData, baseSkillFxData, skillObjectData, startPos, _fxDataDic[skillObjectData.Index / 10000], delegateFinish);

                // The tracking key comes from the skill's index, not from the skill object's index
                // used for FX.
                int skillKey = skillData.Index / 10000;
                if (_runningSkillObjectDic.ContainsKey(ownerChar))
                {
                    if (_runningSkillObjectDic[ownerChar].ContainsKey(skillKey))
                    {
                        // A list stored as null is replaced before the add.
                        if (_runningSkillObjectDic[ownerChar][skillKey] == null)
                        {
                            _runningSkillObjectDic[ownerChar][skillKey] = new List<BaseSkillObject>();
                        }
                    }
                    else
                    {
                        _runningSkillObjectDic[ownerChar].Add(skillKey, new List<BaseSkillObject>());
                    }

                    _runningSkillObjectDic[ownerChar][skillKey].Add(_instSkillObject);
                }
                else
                {
                    _runningSkillObjectDic.Add(ownerChar, new Dictionary<int, List<BaseSkillObject>>());
                    _runningSkillObjectDic[ownerChar].Add(skillKey, new List<BaseSkillObject>());

                    _runningSkillObjectDic[ownerChar][skillKey].Add(_instSkillObject);
                }
            }
        }
        catch (System.Exception e)
        {
            CrashReportToolWrapper.LogHandledException(e);
        }
    }

    /// <summary>
    /// Removes the object from its owner's list and returns it to the pool. It is only found when
    /// ActiveSkillID / 10000 equals the key Create used, but it is recycled either way.
    /// </summary>
    public void Recycle(CommonChar commonChar, BaseSkillObject obj)
    {
        if (_runningSkillObjectDic.ContainsKey(commonChar))
        {
            int skillKey = obj.ActiveSkillID / 10000;
            if (_runningSkillObjectDic[commonChar].ContainsKey(skillKey))
            {
                _runningSkillObjectDic[commonChar][skillKey].Remove(obj);
            }
        }

        ObjectPoolExtensions.Recycle(obj.gameObject);
    }

    /// <summary>
    /// True only when the owner's list for the key holds at least one object; an unknown owner or
    /// key gives false.
    /// </summary>
    public bool IsRunningSkillObjectBySkillID(CommonChar commonChar, int skillID)
    {
        if (_runningSkillObjectDic.ContainsKey(commonChar))
        {
            int skillKey = skillID / 10000;
            if (_runningSkillObjectDic[commonChar] != null && _runningSkillObjectDic[commonChar].ContainsKey(skillKey))
            {
                return _runningSkillObjectDic[commonChar][skillKey].Count > 0;
            }
        }

        return false;
    }

    /// <summary>
    /// Returns true for six types, each of which IsIgnoreTargetCount also lists.
    /// </summary>
    public bool IsWaitFinishSkillObject(SKILLOBJECTTYPE skillObjectType)
    {
        switch (skillObjectType)
        {
            case SKILLOBJECTTYPE.SHIELDRUSH:
            case SKILLOBJECTTYPE.CANNONADE:
            case SKILLOBJECTTYPE.RUSH:
            case SKILLOBJECTTYPE.MOONSLASH:
            case SKILLOBJECTTYPE.SHIELD:
            case SKILLOBJECTTYPE.LEAP:
                return true;
            default:
                return false;
        }
    }

    /// <summary>
    /// Returns true for fifteen types; GUIDEDPROJECTILE, DARKSOUL and SUMMON are not among them.
    /// </summary>
    public bool IsIgnoreTargetCount(SKILLOBJECTTYPE skillObjectType)
    {
        switch (skillObjectType)
        {
            case SKILLOBJECTTYPE.BULLETPROJECTILE:
            case SKILLOBJECTTYPE.DEFAULTPROJECTILE:
            case SKILLOBJECTTYPE.DAMAGEZONE:
            case SKILLOBJECTTYPE.ICESHIELD:
            case SKILLOBJECTTYPE.SHIELDRUSH:
            case SKILLOBJECTTYPE.CANNONADE:
            case SKILLOBJECTTYPE.RUSH:
            case SKILLOBJECTTYPE.FURY:
            case SKILLOBJECTTYPE.MOONSLASH:
            case SKILLOBJECTTYPE.CHAINLIGHTNING:
            case SKILLOBJECTTYPE.SHIELD:
            case SKILLOBJECTTYPE.FREEZINGAREA:
            case SKILLOBJECTTYPE.DROPDELAYEDBOMB:
            case SKILLOBJECTTYPE.DELAYEDRANGE:
            case SKILLOBJECTTYPE.LEAP:
                return true;
            default:
                return false;
        }
    }

    /// <summary>
    /// Returns true for fifteen types, and Create accepts a null target only for these. ICESHIELD,
    /// FURY and SHIELD are not listed here.
    /// </summary>
    public bool IsNoneTarget(SKILLOBJECTTYPE skillObjectType)
    {
        switch (skillObjectType)
        {
            case SKILLOBJECTTYPE.BULLETPROJECTILE:
            case SKILLOBJECTTYPE.DEFAULTPROJECTILE:
            case SKILLOBJECTTYPE.GUIDEDPROJECTILE:
            case SKILLOBJECTTYPE.DAMAGEZONE:
            case SKILLOBJECTTYPE.SHIELDRUSH:
            case SKILLOBJECTTYPE.CANNONADE:
            case SKILLOBJECTTYPE.RUSH:
            case SKILLOBJECTTYPE.MOONSLASH:
            case SKILLOBJECTTYPE.DARKSOUL:
            case SKILLOBJECTTYPE.CHAINLIGHTNING:
            case SKILLOBJECTTYPE.FREEZINGAREA:
            case SKILLOBJECTTYPE.SUMMON:
            case SKILLOBJECTTYPE.DROPDELAYEDBOMB:
            case SKILLOBJECTTYPE.DELAYEDRANGE:
            case SKILLOBJECTTYPE.LEAP:
                return true;
            default:
                return false;
        }
    }
}
