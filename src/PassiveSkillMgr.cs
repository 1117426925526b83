/*
 * Manages a character's passive skills. Ids queued with AddPassiveSkill are all run, and the queue
 * emptied, by ActivePassiveSkills. OnActiveSkill runs one skill straight away with an attacker.
 * Run either refreshes an existing component of the same non-zero skill group or loads a new
 * component under the character and initializes it. Each entry point catches and logs exceptions
 * instead of throwing them.
 */
using System.Collections.Generic;
using UnityEngine;

public class PassiveSkillMgr
{
    CommonChar _owner;
    List<int> _listPassiveSkills;
    /// <summary>
    /// A single start info object is reused for every OnActiveSkill call; only its Attacker is
    /// overwritten.
    /// </summary>
    PassiveSkillComp.PassiveSkillStartInfo _startInfo;

    public PassiveSkillMgr(CommonChar owner)
    {
        _owner = owner;
        Init();
    }

    public void Init()
    {
    }

    public void AddPassiveSkill(int passiveSkillId)
    {
        if (_listPassiveSkills == null)
        {
            _listPassiveSkills = new List<int>();
        }

        _listPassiveSkills.Add(passiveSkillId);
    }

    public void ActivePassiveSkills()
    {
        if (_listPassiveSkills == null)
        {
            return;
        }

        for (int i = 0; i < _listPassiveSkills.Count; ++i)
        {
            addPassiveSkill(_listPassiveSkills[i]);
        }
        _listPassiveSkills.Clear();
    }

    public void addPassiveSkill(int passiveSkillId)
    {
        try
        {
            PassiveSkillData data = Singleton<DataMgr>.Inst.GetPassiveSkillData(passiveSkillId);

            if (data == null)
            {
                return;
            }

            Run(data);
        }
        catch (System.Exception e)
        {
            // The error is logged and swallowed, and the caller gets no signal.
            CrashReportToolWrapper.LogHandledException(e);
        }
    }

    public void OnActiveSkill(int passiveSkillId, CommonChar attacker)
    {
        try
        {
            PassiveSkillData data = Singleton<DataMgr>.Inst.GetPassiveSkillData(passiveSkillId);

            if (data == null)
            {
                return;
            }

            if (_startInfo == null)
            {
                _startInfo = new PassiveSkillComp.PassiveSkillStartInfo();
            }

            _startInfo.Attacker = attacker;

            Run(data, _startInfo);
        }
        catch (System.Exception e)
        {
            CrashReportToolWrapper.LogHandledException(e);
        }
    }

    public PassiveSkillComp Run(PassiveSkillData data, PassiveSkillComp.PassiveSkillStartInfo startInfo = null)
    {
        try
        {
            if (data == null)
            {
                return null;
            }

            if (data.SkillGroup != 0) // 0 is default so isn't used
            {
                // Only the first ability entry's duration, interval and value refresh the matching
                // component. The first match wins, and no new component is made.
                PassiveSkillComp[] passiveSkillComps = _owner.CharTransform.GetComponentsInChildren<PassiveSkillComp>();

                for (int i = 0; i < passiveSkillComps.Length; ++i)
                {
                    if (passiveSkillComps[i].GetGroup() == data.SkillGroup)
                    {
                        passiveSkillComps[i].UpdateDurationInfo(data.StructABILITYGROUP[0].Ability_Arg[1], 
                            data.StructABILITYGROUP[0].Ability_Arg[3],
                            data.StructABILITYGROUP[0].Ability_Arg[0]);
                        return passiveSkillComps[i];
                    }
                }
            }

            // Named with the data Index and parented to the character, so the group search above
            // can find it later.
            var newPassiveSkillComp = MonoBehaviourSingleton<ResourceMgr>.Inst.LoadPassiveSkillComp();
            newPassiveSkillComp.name = "passiveSkillComp " + data.Index;
            newPassiveSkillComp.transform.parent = _owner.CharTransform;

            newPassiveSkillComp.Init(_owner, data, startInfo);
            return newPassiveSkillComp;
        }
        catch (System.Exception e)
        {
            CrashReportToolWrapper.LogHandledException(e);
            return null;
        }
    }
}
