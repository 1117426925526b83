/*
 * Gives _targetChar extra armor for a set time while a shield particle follows it, then takes the
 * same amount back. SkillObject_Arg[0] is the duration in seconds and Arg[1] the armor amount. The
 * loop ends early if the target dies, and the removal still runs, so the bonus and its removal
 * always come in pairs. Status is applied to the owner, and the follow-up skill object spawns at
 * the owner.
 */
using UnityEngine;
using System.Collections;

public class IceShield : BaseSkillObject
{
    protected override void Fire()
    {
        StartCoroutine(process(_skillObjectData.SkillObject_Arg[0], _skillObjectData.SkillObject_Arg[1]));
    }

    IEnumerator process(float durationTime, float addArmor)
    {
        OnStartEvent();

        EffectGameObject effectObj = null;
        if (_fxData.FirstFX.Fx.Length > 0 && _fxData.FirstFX.Fx[0].ParticleObj != null)
        {
            effectObj = MonoBehaviourSingleton<ResourceMgr>.Inst.LoadParticle(_fxData.FirstFX.Fx[0].ParticleObj, _startPos, Quaternion.identity, _ownerChar);
            effectObj.CheckRotation();
        }


        for ( int i=0;i<_fxData.FirstFX.Snd.Length;++i )
        {
			ImmortalMonoBehaviourSingleton<AudioMgr>.Inst.EFMPlay(_fxData.FirstFX.Snd[i].SoundName, _fxData.FirstFX.Snd[i].Volume);
        }

        _targetChar.CharProp.GetAbilityMgr().AddAbility(ABILITY.INC_ARMOR, addArmor, true);

        Transform effectTransform = null;
        if (effectObj != null)
        {
            effectTransform = effectObj.gameObject.transform;
        }

        ApplyTargetStatus( TARGETTYPE.SELF, _ownerChar );

        // Counts down by frame time, so a duration of 5 ends after about 5 seconds of frames.
        while (durationTime > 0)
        {
            durationTime -= Time.deltaTime;
            if ( _targetChar.IsDead() )
                break;


            if (effectTransform != null)
            {
                // The shield particle tracks the target's position every frame.
                effectTransform.position = _targetChar.CharTransform.position;
            }

            yield return null;
        }

        // Adding the negated addArmor undoes the earlier bonus, whether the loop ended by timeout
        // or by death.
        _targetChar.CharProp.GetAbilityMgr().AddAbility(ABILITY.INC_ARMOR, -addArmor, true);

        CreateNextSkillObject(_ownerChar, _ownerChar.CharTransform.position);

        if (effectObj != null)
        {
            effectObj.DestructParticle();
        }

        OnEndEvent();
        OnRecycle();
    }
}
