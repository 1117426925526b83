/*
 * Fills one row of ability text: the ability's name in _abilType and its formatted value in
 * _value, plus, in the comparison variants, a second value in _nextValue or a signed difference in
 * _comparisonDiffValue. The category methods (special, main, fixed sub, random sub) only pick
 * label colors from GameUIMgr's UITextColorOption and forward to Init or the six-argument
 * InitWithComparison. The remaining overloads put NGUI color codes inside the text instead of
 * setting label colors. Every text-filling method except InitByNew treats ABILITY.NONE as an empty
 * row and blanks the labels it would otherwise fill.
 */
using UnityEngine;

public class UIGameAbilitySimpleInfo : UIScrollListBase
{
    [SerializeField]
    UILabel            _abilType;
    
    [SerializeField]
    UILabel            _value;
        
    [SerializeField]
    UILabel            _nextValue;

    /// <summary>
    /// Written only by InitWithComparisonDiffInfo; the other methods leave whatever text it last
    /// held.
    /// </summary>
    [SerializeField]
    UILabel            _comparisonDiffValue;
    
    /// <summary>
    /// Optional background; ShowBackground does nothing while it is unassigned.
    /// </summary>
    [SerializeField]
    UISprite           _bgSprite = null;

    /// <summary>
    /// Each plain category method uses the category color for the name, and for the value either
    /// the same color or its "good" variant when good is true. Both colors come from the same
    /// GameUIMgr option set, so a row never mixes categories.
    /// </summary>
    public void InitSpecial(ABILITY abilityType, float value, bool good)
    {
        Init(abilityType, value, ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.UITextColorOption.ColorSpecialAbil,
            good ? ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.UITextColorOption.ColorGoodSpecialAbil : ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.UITextColorOption.ColorSpecialAbil);
    }

    /// <summary>
    /// The comparison wrappers apply the same rule twice: good picks the color of the current value
    /// and compGood picks the color of compValue, which lands in _nextValue.
    /// </summary>
    public void InitSpecialWithComparison(ABILITY abilityType, float value, bool good, float compValue, bool compGood)
    {
		InitWithComparison(abilityType, value, compValue, ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.UITextColorOption.ColorSpecialAbil,
			good ? ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.UITextColorOption.ColorGoodSpecialAbil : ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.UITextColorOption.ColorSpecialAbil,
			compGood ? ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.UITextColorOption.ColorGoodSpecialAbil : ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.UITextColorOption.ColorSpecialAbil);
    }
    
    public void InitMain(ABILITY abilityType, float value, bool good)
    {
		Init(abilityType, value, ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.UITextColorOption.ColorMainAbil,
			good ? ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.UITextColorOption.ColorGoodMainAbil : ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.UITextColorOption.ColorMainAbil);
    }
    
    public void InitMainWithComparison(ABILITY abilityType, float value, bool good, float compValue, bool compGood)
    {
		InitWithComparison(abilityType, value, compValue, ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.UITextColorOption.ColorMainAbil,
			good ? ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.UITextColorOption.ColorGoodMainAbil : ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.UITextColorOption.ColorMainAbil,
			compGood ? ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.UITextColorOption.ColorGoodMainAbil : ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.UITextColorOption.ColorMainAbil);
    }
    
    public void InitFixedSubAbil(ABILITY abilityType, float value, bool good)
    {
        Init(abilityType, value, ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.UITextColorOption.ColorFixedSubAbil,
			good ? ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.UITextColorOption.ColorGoodFixedSubAbil : ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.UITextColorOption.ColorFixedSubAbil);
    }
    
    public void InitFixedSubAbilWithComparison(ABILITY abilityType, float value, bool good, float compValue, bool compGood)
    {
		InitWithComparison(abilityType, value, compValue, ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.UITextColorOption.ColorFixedSubAbil,
			good ? ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.UITextColorOption.ColorGoodFixedSubAbil : ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.UITextColorOption.ColorFixedSubAbil,
			compGood ? ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.UITextColorOption.ColorGoodFixedSubAbil : ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.UITextColorOption.ColorFixedSubAbil);
    }
    
    public void InitRandomSubAbil(ABILITY abilityType, float value, bool good)
    {
        Init(abilityType, value, ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.UITextColorOption.ColorRandomSubAbil,
			good ? ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.UITextColorOption.ColorGoodRandomSubAbil : ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.UITextColorOption.ColorRandomSubAbil);
    }
    
    public void InitRandomSubAbilWithComparison(ABILITY abilityType, float value, bool good, float compValue, bool compGood)
    {
		InitWithComparison(abilityType, value, compValue, ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.UITextColorOption.ColorRandomSubAbil,
			good ? ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.UITextColorOption.ColorGoodRandomSubAbil : ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.UITextColorOption.ColorRandomSubAbil,
			compGood ? ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.UITextColorOption.ColorGoodRandomSubAbil : ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.UITextColorOption.ColorRandomSubAbil);
    }
    
    /// <summary>
    /// Sets both text and label color. The ability enum value is cast to int and used directly as
    /// the string-table index for the name.
    /// </summary>
    public void Init(ABILITY abilityType, float value, Color colorForType, Color colorForValue)
    {
        if (abilityType != ABILITY.NONE)
        {
            _abilType.text  = Singleton<DataMgr>.Inst.GetStringNameData((int)abilityType);
            _value.text     = GlobalFunction.ChangeAbilityToString(abilityType, value);
            
            _abilType.color = colorForType;
            _value.color    = colorForValue;
        }
        else
        {
            // A NONE row gets empty text and white labels, so a reused row keeps neither the old
            // text nor the old tint.
            _abilType.text  = string.Empty;
            _value.text     = string.Empty;
            
            _abilType.color = Color.white;
            _value.color    = Color.white;
        }
    }
    
    /// <summary>
    /// Same pattern as Init with a third label. Both values are formatted through the same ability
    /// type, so they read in the same units.
    /// </summary>
    public void InitWithComparison(ABILITY abilityType, float value, float nextValue, Color colorForType, Color colorForValue, Color colorForNextValue)
    {
        if (abilityType != ABILITY.NONE)
        {
            _abilType.text          = Singleton<DataMgr>.Inst.GetStringNameData((int)abilityType);
            _value.text             = GlobalFunction.ChangeAbilityToString(abilityType, value);
            _nextValue.text         = GlobalFunction.ChangeAbilityToString(abilityType, nextValue);
            
            _abilType.color         = colorForType;
            _value.color            = colorForValue;
            _nextValue.color        = colorForNextValue;
        }
        else
        {
            _abilType.text          = string.Empty;
            _value.text             = string.Empty;
            _nextValue.text         = string.Empty;
            
            _abilType.color         = Color.white;
            _value.color            = Color.white;
            _nextValue.color        = Color.white;
        }               
    }
    
    /// <summary>
    /// Colors this row through markup, not label colors, so label colors set by an earlier call
    /// stay in place underneath. Only _abilType and _value are written in either branch.
    /// </summary>
    public void InitWithComparison(ABILITY abilityID, int starGrade, float value, float compValue, bool isSub = false)
    {
        if (abilityID != ABILITY.NONE)
        {
            string colorCode;

            // starGrade is read only on the sub-ability path, where GetSubAbilColor chooses the
            // color from the ability, star grade and value. Main abilities all share one color
            // code.
            if(isSub == true)
                colorCode = GlobalFunction.GetSubAbilColor(abilityID, starGrade, value);
            else
                colorCode = ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetTextColorByMainAbil(); 

            _abilType.text          = Text.Str(colorCode, Singleton<DataMgr>.Inst.GetStringNameData((int)abilityID), "[-]");
            // The value label shows the formatted value followed by the compare text built from
            // value and compValue. All of it sits between colorCode and "[-]", which closes the
            // NGUI color.
            _value.text             = Text.Str(colorCode, GlobalFunction.ChangeAbilityToString(abilityID, value), GlobalFunction.ChangeAbilityToStringWithCompare(abilityID, value, compValue), "[-]");
        }
        else
        {
            _abilType.text          = string.Empty;
            _value.text             = string.Empty;
        }               
    }

    /// <summary>
    /// No label color is set here. Only the difference text carries color, through the markup
    /// codes.
    /// </summary>
    public void InitWithComparisonDiffInfo(ABILITY abilityID, float value, float nextValue)
    {
        if (abilityID != ABILITY.NONE)
        {
            _abilType.text = Singleton<DataMgr>.Inst.GetStringNameData((int)abilityID);
            _value.text = GlobalFunction.ChangeAbilityToString(abilityID, value);
            _nextValue.text = GlobalFunction.ChangeAbilityToString(abilityID, nextValue);

            // Example: value 100 and nextValue 120 give diff 20, which shows in the good color as
            // "(▲" plus the formatted 20 and a closing bracket. Swapping the two gives diff -20 in
            // the bad color with "(▼", and the negative diff is what gets formatted.
            float diff = nextValue - value;
            string color = diff > 0f ? ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetTextColorByGoodAbil() : ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetTextColorByBadAbil();
            // Equal values leave the difference label empty, even though the bad color was already
            // picked for a zero diff.
            if(diff != 0f)
                _comparisonDiffValue.text = Text.Str(color, (diff > 0f ? "(▲" : "(▼"), GlobalFunction.ChangeAbilityToString(abilityID, diff), ")[-]");
            else
                _comparisonDiffValue.text = string.Empty;
        }
        else
        {
            // _comparisonDiffValue is cleared here as well, so a reused row does not keep any
            // earlier difference text.
            _abilType.text = string.Empty;
            _value.text = string.Empty;
            _nextValue.text = string.Empty;
            _comparisonDiffValue.text = string.Empty;
        }
    }

    /// <summary>
    /// Marks the row as new: the name label shows the string found at the fixed index 112701,
    /// wrapped in the new-ability color. The value is blanked, and _nextValue and the difference
    /// label are not touched.
    /// </summary>
    public void InitByNew()
    {
        _abilType.text = Text.Str(ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetTextColorByNewAbil(), Singleton<DataMgr>.Inst.GetStringNameData(112701), "[-]");
        _value.text = string.Empty;
    }
    
    /// <summary>
    /// Toggles the whole background GameObject through NGUITools.SetActive, not just the sprite
    /// component.
    /// </summary>
    public void ShowBackground(bool show)
    {
        if(_bgSprite != null)
			NGUITools.SetActive(_bgSprite.gameObject, show);
    }
}
