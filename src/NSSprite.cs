/*
 * On start, replaces the sprite's atlas with the localized atlas LocalizeMgr returns for the same
 * atlas name.
 */
using UnityEngine;

public class NSSprite : UISprite {
	
	SystemLanguage _localizeLanguage = SystemLanguage.Korean;
	
	// Use this for initialization
	override protected void OnStart() {
		base.OnStart();
		
		// The field starts as Korean, so under Korean the authored atlas is kept and no lookup
		// happens.
		if (_localizeLanguage == Singleton<LocalizeMgr>.Inst.LocalizeLanguage)
			return;
		
		_localizeLanguage = Singleton<LocalizeMgr>.Inst.LocalizeLanguage;
		
		if (atlas == null)
			return;
		
		UIAtlas localizeAtlas = Singleton<LocalizeMgr>.Inst.GetAtlasLocalize(atlas.name);
		if (localizeAtlas != null)
			atlas = localizeAtlas;
	}
}
