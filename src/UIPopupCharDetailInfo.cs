/*
 * Character detail popup that adds a face badge, level caption and experience bar on top of the
 * shared character detail view.
 */
using UnityEngine;
using System;
using masquerade.ingame;
using masquerade_netmodule;

public class UIPopupCharDetailInfo : UICharacterDetailInfo
{
    [SerializeField]
    private UICharFace          _charFace;
    [SerializeField]
    private UIProgressBar       _expBar;
    [SerializeField]
    private UILabel             _expRate;

    private void OnDestroy()
    {
        destroy();
        _charFace           = null;
        _expBar             = null;
        _expRate            = null;
    }
    
    /// <summary>
    /// Expects paramList[0] as a CharacterSlot and paramList[1] as the user name; a missing or
    /// wrongly typed parameter throws, is logged, and makes Init return false.
    /// </summary>
    public override bool Init(params object[] paramList)
	{
        base.Init(paramList);

        try
        {
            _isFakePage         = false;
            CharacterSlot pCharProp         = (CharacterSlot)paramList[ 0 ];
            string strUserName              = (string)paramList[ 1 ];
            

            string strLevel = ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetStringUserInfoByLevel(
                "Lv.",                                  pCharProp.Info.mLevel.ToString(), strUserName);
		
            _charFace.Init( pCharProp.Info.mBadgeID,  pCharProp.CharProp.CharClass, strLevel, string.Empty);
		  
            // Both values are derived from the total experience, so the bar shows progress within
            // the current level.
            int maxExp      = Singleton<DataMgr>.Inst.GetExpDataPureMaxExp(pCharProp.Info.mExp);
            int exp         = Singleton<DataMgr>.Inst.GetExpDataPureExp(pCharProp.Info.mExp);
		
            // With 450 of 1000 the bar is 0.45 and the label reads 45.00%, formatted with two
            // decimals.
            _expBar.value   = (float)exp / (float)maxExp;
            _expRate.text   = Text.Str((_expBar.value * 100f).ToString("F2"), "%");
		
            SetInfo(pCharProp.CharProp);
	
            return true;
        }
        catch(Exception e)
        {
            CrashReportToolWrapper.LogHandledException(e);
            return false;
        }
	}
}
