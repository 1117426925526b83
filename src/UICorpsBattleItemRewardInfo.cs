/*
 * Scroll list row whose Init takes a parent object, does no work with it and always returns true.
 */
using System;
using UnityEngine;

public class UICorpsBattleItemRewardInfo : UIScrollListBase
{
    public bool Init(GameObject parentUI)
    {
        try
        {
        }
        catch (Exception exception)
        {
            CrashReportToolWrapper.LogHandledException(exception);
            return false;
        }

        return true;
    }
}
