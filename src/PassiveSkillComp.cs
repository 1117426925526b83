/*
 * Runs one passive skill on a character. Init loads its FX asset, rolls each ability entry's
 * chance and starts one coroutine per kept entry: a timed stat change, periodic healing or damage
 * over time. It then starts a watcher that calls Stop once every running entry has finished or the
 * owner dies. The entry coroutines share _processCount, raising it on start and lowering it on
 * exit. The damage-over-time loop re-reads _value, _duration, _interval and _elapsedTime each
 * tick, so UpdateDurationInfo can refresh an effect that is already running.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Takes care of single passive skill
/// </summary>
public class PassiveSkillComp : MonoBehaviour
{
    CommonChar _owner;
    PassiveSkillData _data;
    PassiveSkillFXComp _fxData;

    // To finish when all of the ability is process is finished
    int _processCount;

    /// <summary>
    /// Longest Ability_Arg[1] among the kept entries, passed to PlayFXStuff as the length of the
    /// FX.
    /// </summary>
    float _maxEffectDuration;
    float _duration;
    float _value;
    float _interval;
    float _elapsedTime;
    float _shieldHp;

    /// <summary>
    /// Filled by OnKillEnemy and emptied only in Stop.
    /// </summary>
    List<CommonChar> _waitProcessDyingChar;

    public int GetGroup()
    {
        return _data.SkillGroup;
    }

    /// <summary>
    /// if new passive skill was applied, it puts newly applied things
    /// </summary>
    public void UpdateDurationInfo(float duration, float interval, float value)
    {
        // Resetting the elapsed time restarts a running damage-over-time count from zero. Duration
        // and value only ever grow: a current duration of 5 refreshed with 3 stays 5. The interval
        // is always replaced.
        _elapsedTime = 0.0f;

        if (_duration < duration)
        {
            _duration = duration;
        }

        _interval = interval;

        if (_value < value)
        {
            _value = value;
        }
    }

    /// <summary>
    /// Carries the context of one activation; in this code only Attacker is read, by
    /// processDotDamage.
    /// </summary>
    public class PassiveSkillStartInfo
    {
        public CommonChar Attacker;
        public float Damage;
        public int SkillSlotIndex;
        public float StackAquire;
        public float UseStack;
    }

    public void Init(CommonChar owner, PassiveSkillData data, PassiveSkillStartInfo startInfo = null)
    {
        _owner = owner;
        _data = data;
        _processCount = 0;
        _maxEffectDuration = 0.0f;

        var fxPath = "PassiveSkill/PassiveSkillFXComp/" + _data.CodeName;
        _fxData = AssetBundleMgr.LoadAssetInStage<PassiveSkillFXComp>("assets/resources/" + fxPath, fxPath, ".asset");

        // Subscribed here and removed in Stop.
        _owner.DamagedEvent += DamagedDelegate;

        if (data.SkillType == SKILLTYPE.BUFF)
        {
            MonoBehaviourSingleton<BuffTextMgr>.Inst.AddBuffText(_owner, Singleton<DataMgr>.Inst.GetStringNameData(data.OnHeadTagIndex));
        }

        if (data.StructABILITYGROUP.Length > 0)
        {
            for (int i = 0; i < data.StructABILITYGROUP.Length; ++i)
            {
                // Ability_Arg[2] is the entry's chance. With 0.3 and a roll of 0.5 the entry is
                // skipped and does not count toward _maxEffectDuration.
                if (data.StructABILITYGROUP[i].Ability_Arg[2] < Singleton<RandomNumber>.Inst.NextFloat(0, 1))
                {
                    continue;
                }

                switch (data.StructABILITYGROUP[i].Ability_Type)
                {
                    case ABILITY.DOT_DAMAGE:
                        _value = data.StructABILITYGROUP[i].Ability_Arg[0]; // Damage per hit. (Rate)
                        _duration = data.StructABILITYGROUP[i].Ability_Arg[1]; // Duration time
                        _interval = data.StructABILITYGROUP[i].Ability_Arg[3]; // Interval
                        StartCoroutine(processDotDamage(startInfo));
                        break;
                    case ABILITY.RECOVERY_HP:
                        // Duration, interval, recoverRate
                        StartCoroutine(processRecoveryHP(data.StructABILITYGROUP[i].Ability_Arg[1], data.StructABILITYGROUP[i].Ability_Arg[3], data.StructABILITYGROUP[i].Ability_Arg[0]));
                        break;
                    default:
                        // Any other ability type changes a stat by Ability_Arg[0] for
                        // Ability_Arg[1] seconds.
                        StartCoroutine(processAbility(data.StructABILITYGROUP[i].Ability_Type, 
                            data.StructABILITYGROUP[i].Ability_Arg[0], 
                            data.StructABILITYGROUP[i].Ability_Arg[1],
                            null));
                        break;
                }

                if (data.StructABILITYGROUP[i].Ability_Arg[1] > _maxEffectDuration)
                {
                    _maxEffectDuration = data.StructABILITYGROUP[i].Ability_Arg[1];
                }
            }            
        }
        
        if (_fxData != null && _fxData.fx != null)
        {
            _owner.GetActionMgr().PlayFXStuff(_fxData.fx, _maxEffectDuration);
            if (_fxData.ApplyColor)
            {
                _owner.UpdateMaterialColor(_fxData.EffectColor);
            }
        }

        // Must start last. Each StartCoroutine above runs synchronously up to its first yield, so
        // _processCount already counts the started entries. With none started it is 0 and Stop
        // runs at once, inside Init.
        StartCoroutine(processCheckStop());
    }

    IEnumerator processAbility(ABILITY ability, float value, float duration, PassiveSkillStartInfo startInfo)
    {
        _processCount++;
        _owner.CharProp.GetAbilityMgr().AddAbility(ability, value);

        if (ability == ABILITY.ABILITY_SUPERARMOR)
        {
            _owner.SetStatusSpecial(STATUS.SUPERARMOR, duration);
        }

        // A duration of exactly 0 keeps the stat change until the owner dies.
        bool isNoLimit = (duration == 0);

        while ((isNoLimit || duration > 0) && !_owner.IsDead())
        {
            duration -= Time.deltaTime;
            yield return null;
        }

        // Passing false reverses the earlier AddAbility with the same value, whether the time ran
        // out or the owner died.
        _owner.CharProp.GetAbilityMgr().AddAbility(ability, value, false);
        _processCount--;
    }

    #region Damage Shield
    /// <summary>
    /// Absorbs incoming damage with _shieldHp. With no shield left it returns true straight away.
    /// Otherwise it computes the damage with DamageCalculator, subtracts it and returns true once
    /// the shield is at zero or less. For example, a shield of 100 taking 30 damage leaves 70 and
    /// returns false.
    /// </summary>
    bool DamagedDelegate(DamageInfo info)
    {
        if (_shieldHp <= 0)
        {
            return true;
        }

        // Self Damaged
        info.Victim = (info.Victim == null) ? _owner : info.Victim;

        DamageResult result = new DamageResult();
        DamageCalculator.Calculate(info, ref result);
        _shieldHp -= result.FinalDamage;
        return _shieldHp <= 0;
    }
    #endregion

    #region Events
    public void OnKillEnemy(CommonChar dyingChar)
    {
        if (_waitProcessDyingChar == null)
        {
            _waitProcessDyingChar = new List<CommonChar>();
        }
        _waitProcessDyingChar.Add(dyingChar);
    }
    #endregion

    #region Process Ability

    IEnumerator processRecoveryHP(float duration, float interval, float recoverRate)
    {
        _processCount++;

        float addHp = 0.0f;
        // Each tick heals a share of max life, capped at max life: max life 1000 and rate 0.05 add
        // 50. A duration of 3 with interval 1 gives three heals; a duration of 0 never ends the
        // loop.
        bool isNoLimit = (duration == 0);
        while (isNoLimit || duration > 0)
        {
            addHp = _owner.CharProp.GetLife() * recoverRate;
            _owner.CurLife = Mathf.Min(_owner.CurLife + addHp, _owner.CharProp.GetLife());
            yield return new WaitForSeconds(interval);
            duration -= interval;
        }

        _processCount--;
    }

    IEnumerator processDotDamage(PassiveSkillStartInfo startInfo)
    {
        // Without an attacker the coroutine exits before raising _processCount, so it never holds
        // back Stop.
        if (startInfo == null || startInfo.Attacker == null)
        {
            yield break;
        }
        _processCount++;
        // Prepare Dot dmage info
        DamageInfo dotDmgInfo = new DamageInfo();
        // The attacker is copied here, so the manager later overwriting its shared start info does
        // not change a running damage loop.
        dotDmgInfo.Attacker = startInfo.Attacker;
        dotDmgInfo.Victim = _owner;
        dotDmgInfo.IsDotDamage = true;
        dotDmgInfo.SkillDmgRate = _value;

        if (_fxData != null && _fxData.eventTargetFX != null)
        {
            // When the skill has its own event FX or sound, the common event effect or sound is
            // turned off in its favour.
            if (_fxData.eventTargetFX.Fx.Length > 0)
            {
                dotDmgInfo.PlayCommonEventFxForEffect = false;
            }
            if (_fxData.eventTargetFX.Snd.Length > 0)
            {
                dotDmgInfo.PlayCommonEventFxForSound = false;
            }
        }

        if (_fxData != null && _fxData.ApplyColor)
        {
            _owner.UpdateMaterialColor(_fxData.EffectColor);
        }

        if (_fxData != null && _fxData.eventTargetFX != null && _fxData.eventTargetFX.Fx.Length > 0)
        {
            _owner.GetActionMgr().PlayFXStuff(_fxData.eventTargetFX);
        }

        // _duration is read here only for the no-limit check; the loop re-reads the bound every
        // tick.
        bool isNoLimit = (_duration == 0);
        _elapsedTime = 0.0f;

        // Apply Damage
        while ((isNoLimit || _elapsedTime <= _duration) && !_owner.IsDead() && dotDmgInfo.Attacker != null)
        {
            // Re-read each tick so a stronger refresh takes effect at once. With duration 3 and
            // interval 1, damage lands at elapsed 0, 1, 2 and 3, four hits, because the bound is
            // inclusive.
            dotDmgInfo.SkillDmgRate = _value;
            _owner.SendMessage("OnApplyDamage", dotDmgInfo, SendMessageOptions.DontRequireReceiver);

            yield return new WaitForSeconds(_interval);
            _elapsedTime += _interval;
        }

        if (_fxData != null && _fxData.ApplyColor)
        {
            _owner.UpdateDefaultMaterialColor();
        }

        _processCount--;
    }

    #endregion

    IEnumerator processCheckStop()
    {
        // Polls once per frame.
        while (_processCount > 0 && !_owner.IsDead())
        {
            yield return null;
        }

        Stop();
    }

    public void Stop()
    {
        if (_owner != null)
        {
            _owner.UpdateDefaultMaterialColor();
            _owner.DamagedEvent -= DamagedDelegate;
        }

        if (_waitProcessDyingChar != null)
        {
            _waitProcessDyingChar.Clear();
        }

        // Coroutines are stopped only on this path, before the object is passed to Recycle.
        if (gameObject != null && gameObject.activeInHierarchy)
        {
            StopAllCoroutines();
            gameObject.Recycle();
        }
    }
}
