/*
 * Pairs an on/off flag with a Unity system language, which starts as Unknown.
 */
using UnityEngine;

internal class MultiLanguage
{
    public bool IsOn;
    public SystemLanguage SystemLanguage = SystemLanguage.Unknown;
}
