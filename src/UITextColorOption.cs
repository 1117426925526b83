/*
 * Holds configurable colours as a ScriptableObject asset and turns them into NGUI colour tags,
 * where "[RRGGBB]" opens a colour and "[-]" closes it. Item colours are picked by star level. The
 * level helpers wrap a number between an opening and a closing tag. The other getters return only
 * the opening tag, so the caller appends text and closes the tag.
 */
using UnityEngine;

public class UITextColorOption : ScriptableObject
{
    /// <summary>
    /// Indexed by star level minus one for equipment.
    /// </summary>
    public Color[] ColorByStarLv;
    public Color ColorByEnhanceLv;
    public Color ColorByTranscendenceLv;    //초월 
    public Color ColorByReforgeLv;      //재련

    public Color ColorStamina = Color.blue;
    public Color ColorGoodsSufficient = Color.red;
    public Color ColorPCNormalLevel = Color.white;
    public Color ColorPCMaxLevel = Color.blue;

    public Color ColorSpecialAbil = Color.red;
    public Color ColorGoodSpecialAbil = Color.red;

    public Color ColorMainAbil = Color.blue;
    public Color ColorGoodMainAbil = Color.blue;

    public Color ColorFixedSubAbil = Color.blue;
    public Color ColorGoodFixedSubAbil = Color.blue;

    public Color ColorRandomSubAbil = Color.blue;
    public Color ColorGoodRandomSubAbil = Color.blue;

    public Color ColorNewAbil = Color.red;      //새로 추가된 어빌	//red

    public Color ColorGoodAbil = Color.green;   //조금 좋다		//green
    public Color ColorBadAbil = Color.red;      //조금 나쁘다	//red

    /// <summary>
    /// The on/off, combo and chat colours are exposed only as public fields; no helper here wraps
    /// them.
    /// </summary>
    public Color ColorTextOn = Color.white;     //masscombine
    public Color ColorTextOff = Color.gray;

    public Color ColorComboGood = Color.white;
    public Color ColorComboGreat = Color.white;
    public Color ColorComboAmazing = Color.white;
    public Color ColorComboPerfect = Color.white;

    //Chat Text Color
    public Color ColorTextNotice = Color.red;
    public Color ColorTextAlarm = Color.grey;
    public Color ColorTextWhisper = Color.green;
    public Color ColorTextGuild = Color.blue;
    public Color ColorTextNormal = Color.white;
    public Color ColorTextEquip = Color.yellow;

#region ITEM_STAR_LEVEL_COLOR
    /// <summary>
    /// Levels above the array length use the last colour: with 5 colours, level 7 reads index 4.
    /// Levels are not raised, so equipment callers must pass at least 1. Non-equipment items always
    /// get the first colour.
    /// </summary>
    public Color GetColorBy( ITEMTYPE itemType, int starLevel )
    {
        if ( starLevel > ColorByStarLv.Length ) {
            starLevel = ColorByStarLv.Length;
        }

        if ( itemType == ITEMTYPE.EQUIPMENT ) {
            return ColorByStarLv[ starLevel - 1 ];

        } else {
            return ColorByStarLv[ 0 ];
        }
    }

    /// <summary>
    /// ToHtmlStringRGB yields six hex digits without '#', so pure red becomes the tag "[FF0000]".
    /// </summary>
    public string GetHexColorBy( ITEMTYPE itemType, int starLevel )
    {
        Color color = GetColorBy( itemType, starLevel );

        return Text.Str( "[", ColorUtility.ToHtmlStringRGB( color ), "]" );
    }

    //강화레벨
    public string GetTextColorEnhanceLevel( int enhanceLevel )
    {
        // The parts passed to Text.Str are the opening tag, the level and "[-]", so only the
        // number is coloured.
        return Text.Str( "[", ColorUtility.ToHtmlStringRGB( ColorByEnhanceLv ), "]", enhanceLevel, "[-]" );
    }

    //초월레벨
    public string GetTextColorTranscendenceLevel( int transcendenceLevel )
    {
        return Text.Str( "[", ColorUtility.ToHtmlStringRGB( ColorByTranscendenceLv ), "]", transcendenceLevel, "[-]" );
    }

    //재련레벨
    public string GetTextColorReforgeLevel( int reforgeLevel )
    {
        // Unlike the enhance and transcendence forms, the reforge level gets a "+" before the
        // number inside the tag.
        return Text.Str( "[", ColorUtility.ToHtmlStringRGB( ColorByReforgeLv ), "]", "+", reforgeLevel, "[-]" );
    }

    /// <summary>
    /// Returns only the opening tag built from ColorStamina; the caller must close it with "[-]".
    /// </summary>
    public string GetTextColorMaxStamina()
    {
        return Text.Str( "[", ColorUtility.ToHtmlStringRGB( ColorStamina ), "]" );
    }

    public string GetTextColorGoodsSufficient()
    {
        return Text.Str( "[", ColorUtility.ToHtmlStringRGB( ColorGoodsSufficient ), "]" );
    }

    public string GetTextColorPCNormalLevel()
    {
        return Text.Str( "[", ColorUtility.ToHtmlStringRGB( ColorPCNormalLevel ), "]" );
    }

    public string GetTextColorPCMaxLevel()
    {
        return Text.Str( "[", ColorUtility.ToHtmlStringRGB( ColorPCMaxLevel ), "]" );
    }

    public string GetTextColorBySpecialAbil()
    {
        return Text.Str( "[", ColorUtility.ToHtmlStringRGB( ColorSpecialAbil ), "]" );
    }

    public string GetTextColorByMainAbil()
    {
        return Text.Str( "[", ColorUtility.ToHtmlStringRGB( ColorMainAbil ), "]" );
    }

    public string GetTextColorByFixedSubAbil()
    {
        return Text.Str( "[", ColorUtility.ToHtmlStringRGB( ColorFixedSubAbil ), "]" );
    }

    public string GetTextColorByRandomSubAbil()
    {
        return Text.Str( "[", ColorUtility.ToHtmlStringRGB( ColorRandomSubAbil ), "]" );
    }

    /// <summary>
    /// The "Good" getters read their own colour fields, so highlighted abilities can be styled
    /// apart from ordinary ones.
    /// </summary>
    public string GetTextColorByGoodSpecialAbil()
    {
        return Text.Str( "[", ColorUtility.ToHtmlStringRGB( ColorGoodSpecialAbil ), "]" );
    }

    public string GetTextColorByGoodMainAbil()
    {
        return Text.Str( "[", ColorUtility.ToHtmlStringRGB( ColorGoodMainAbil ), "]" );
    }

    public string GetTextColorByGoodFixedSubAbil()
    {
        return Text.Str( "[", ColorUtility.ToHtmlStringRGB( ColorGoodFixedSubAbil ), "]" );
    }

    public string GetTextColorByGoodRandomSubAbil()
    {
        return Text.Str( "[", ColorUtility.ToHtmlStringRGB( ColorGoodRandomSubAbil ), "]" );
    }

    /// <summary>
    /// Uses ColorNewAbil, whose field default is red. Like every colour here, the asset's
    /// serialized value replaces that default.
    /// </summary>
    public string GetTextColorByNewAbil()
    {
        return Text.Str( "[", ColorUtility.ToHtmlStringRGB( ColorNewAbil ), "]" );
    }

    public string GetTextColorByGoodAbil()
    {
        return Text.Str( "[", ColorUtility.ToHtmlStringRGB( ColorGoodAbil ), "]" );
    }

    /// <summary>
    /// Returns only the opening tag for ColorBadAbil; the caller must close it with "[-]".
    /// </summary>
    public string GetTextColorByBadAbil()
    {
        return Text.Str( "[", ColorUtility.ToHtmlStringRGB( ColorBadAbil ), "]" );
    }

#endregion
}
