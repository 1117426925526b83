/*
 * Shows a before-and-after view of an item's random sub-abilities, taking the old list as the
 * first parameter and the new list as the second. Each new entry is matched by ability ID against
 * the old list; a matched ability shows its old value, marked red if the value changed, while an
 * unmatched one is shown fully red as new. Slots past the count of the old list are hidden.
 */
using UnityEngine;

using masquerade;

public class UIPopupEquipItemSubAbilityChangeResult : BasePopup
{
    [SerializeField] private UIGameAbilitySimpleInfo[] _subAbilityInfos;

    public override bool Init(params object[] paramList)
    {
        base.Init(paramList);

        try
        {
            _isFakePage = false;

            // beforeSubAbilities
            System.Collections.Generic.List<masquerade_netmodule.ItemSubAbility> beforeSubAbilities = (System.Collections.Generic.List<masquerade_netmodule.ItemSubAbility>)paramList[0];
            // afterSubAbilities
            System.Collections.Generic.List<masquerade_netmodule.ItemSubAbility> afterSubAbilities = (System.Collections.Generic.List<masquerade_netmodule.ItemSubAbility>)paramList[1];


            masquerade_netmodule.ItemSubAbility foundSubAbility = null;
            // More new entries than slots throws an index error, which the catch turns into a
            // false return.
            for (int i = 0; i < afterSubAbilities.Count; ++i)
            {
                _subAbilityInfos[i].gameObject.SetActive(true);
                // Find returns the first old entry with the same ID, so repeated IDs all match
                // that first entry.
                foundSubAbility = beforeSubAbilities.Find((abil) =>
                {
                    if (abil.subAbilityID == afterSubAbilities[i].subAbilityID)
                    {
                        return true;
                    }
                    return false;
                });

                if (foundSubAbility != null)    // found it
                {
                    _subAbilityInfos[i].gameObject.SetActive(foundSubAbility.subAbilityID != (int)ABILITY.NONE);
                    // The value shown is the old one; the last color is red only when the new
                    // value differs from it.
                    _subAbilityInfos[i].Init((ABILITY)foundSubAbility.subAbilityID, foundSubAbility.ability_value, GameUIMgr.Inst.UITextColorOption.ColorRandomSubAbil, (foundSubAbility.ability_value != afterSubAbilities[i].ability_value) ? Color.red : GameUIMgr.Inst.UITextColorOption.ColorRandomSubAbil);
                }
                else   // new ability
                {
                    // A NONE ID hides the slot in either branch.
                    _subAbilityInfos[i].gameObject.SetActive(afterSubAbilities[i].subAbilityID != (int)ABILITY.NONE);
                    _subAbilityInfos[i].Init((ABILITY)afterSubAbilities[i].subAbilityID, afterSubAbilities[i].ability_value, Color.red, Color.red);
                }
            }

            // rest of slots, disable
            for (int i = beforeSubAbilities.Count; i < _subAbilityInfos.Length; ++i)
            {
                _subAbilityInfos[i].gameObject.SetActive(false);
            }

            return true;
        }
        catch (System.Exception e)
        {
            CrashReportToolWrapper.LogHandledException(e);
            return false;
        }
    }

    private void OnDestroy()
    {
        if (_subAbilityInfos != null)
        {
            for (int i = 0; i < _subAbilityInfos.Length; ++i)
            {
                _subAbilityInfos[i] = null;
            }
            _subAbilityInfos = null;
        }
    }

    // for bind
    public override void OnClick_Exit()
    {
        base.OnClick_Exit();
    }
}
