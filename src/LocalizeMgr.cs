/*
 * Resolves and remembers the game's display language, keeping it in memory and in PlayerPrefs
 * under "Set_Language". The first read picks a language from the device when nothing is saved yet.
 * Later reads reuse the cached value until the setter replaces it. A language change also drops
 * the cached localized atlas, so GetAtlasLocalize returns null until another atlas is cached.
 */
using UnityEngine;

public class LocalizeMgr : Singleton<LocalizeMgr>
{
    // 로컬라이징된 UIAtlas를 캐싱.
    UIAtlas _localizeUIAtlas = null;

    // 로컬라이징 언어 캐싱.
    SystemLanguage _localizeLanguage = SystemLanguage.Unknown;

    public SystemLanguage LocalizeLanguage
    {
        get { 
            // Unknown marks the value as not yet loaded, so this lookup runs only on the first
            // read, or again after the setter assigns Unknown.
            if(_localizeLanguage == SystemLanguage.Unknown)
            {
                if (PlayerPrefs.HasKey("Set_Language") == false)
                {
                    SystemLanguage currentLanguage = Application.systemLanguage;
                    bool supported = false;
                    // Only the listed languages count as supported. Italian and every unlisted
                    // language leave supported false and end up as English, so an Italian device
                    // stores "English".
                    switch (currentLanguage)
                    {
                        case SystemLanguage.Portuguese:
                        case SystemLanguage.Russian:
                        case SystemLanguage.Spanish:
                        case SystemLanguage.Thai:
                        case SystemLanguage.Vietnamese:
                        case SystemLanguage.ChineseSimplified:
                        case SystemLanguage.ChineseTraditional:
                        case SystemLanguage.English:
                        case SystemLanguage.French:
                        case SystemLanguage.German:
                        case SystemLanguage.Indonesian:
                        case SystemLanguage.Japanese:
                        case SystemLanguage.Korean:
                            {
                                supported = true;
                                break;
                            }
                        case SystemLanguage.Italian:
                            {
                                break;
                            }
                    }

                    // Generic Chinese is split using the native locale string. One containing
                    // "zh-hans", in any letter case, becomes Simplified, and anything else becomes
                    // Traditional.
                    if (currentLanguage == SystemLanguage.Chinese)
                    {
                        string countryLang = Nativefunction.GetCountryLang();

                        Debug.Log("##[info] currentLang : " + countryLang);

                        if (countryLang.ToLower().Contains("zh-hans"))
                        {
                            currentLanguage = SystemLanguage.ChineseSimplified;
                        }
                        else
                        {
                            currentLanguage = SystemLanguage.ChineseTraditional;
                        }
                        supported = true;
                    }

                    if (supported == false)
                    {
                        // 이외의 경우는 영어로.
                        currentLanguage = SystemLanguage.English;
                    }
                    
                    PlayerPrefs.SetString("Set_Language", currentLanguage.ToString());
                }

                // The saved name is parsed back into the enum, with English as the default when
                // the key is absent.
                _localizeLanguage = Util.ParseEnum<SystemLanguage>(PlayerPrefs.GetString("Set_Language", SystemLanguage.English.ToString()));
            }
            return _localizeLanguage; 
        }
        set
        {
            // Only a real change is saved and clears the atlas cache, so assigning the current
            // language again does nothing.
            if (_localizeLanguage != value)
            {
                _localizeLanguage = value;

                PlayerPrefs.SetString("Set_Language", _localizeLanguage.ToString());
                _localizeUIAtlas = null;
            }
        }
    }
    public UIAtlas GetAtlasLocalize(string atlasName)
    {
        if(_localizeUIAtlas != null) { return _localizeUIAtlas; }
        return null;
    }
}
