/*
 * Calls into the current Android activity to generate cookies from seeds sent by the game server,
 * and has the server check them. Initialize must succeed first, because it stores the activity
 * that generateCookie and SetUserInfo call; without it, both skip the Java call and generateCookie
 * returns an empty string. processXignCode repeats a cycle every 60 seconds: it requests a seed,
 * turns it into a cookie and sends the cookie for checking. It stops only when the check returns
 * 10254, which shows a message box whose confirmation quits the app.
 */
using System.Collections;
using UnityEngine;
using System;
using masquerade_netmodule;

public class XignCodeMgr : ImmortalMonoBehaviourSingleton<XignCodeMgr>
{

    /// <summary>
    /// Set by Initialize. While it is null, generateCookie and SetUserInfo skip their Java calls.
    /// </summary>
    private AndroidJavaObject _unityActivity = null;

    bool _isProcessingXignCode = false;
    Req_General_XigncodeCheckCookie _paramReq_General_XigncodeCheckCookie = new Req_General_XigncodeCheckCookie();

    public bool Initialize()
    {
        UnityEngine.Debug.Log("##[info] XignCode -  initialize");
        try
        {
            // The using block disposes only the UnityPlayer class handle; the activity object it
            // returns is kept in _unityActivity.
            using (var unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                if (unityPlayer == null)
                {
                    UnityEngine.Debug.LogWarning("##[Warning] UnityPlayer JavaClass is null !!!");
                    return false;
                }
                _unityActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
                if (_unityActivity == null)
                {
                    UnityEngine.Debug.LogWarning("##[Warning] UnityActivity is null !!!");
                    return false;
                }
            }

            return true;
        }
        catch(Exception e)
        {
            CrashReportToolWrapper.LogHandledException(e);   
        }

        // Reached only after an exception has been reported, so initialization counts as failed.
        return false;
    }

    /// <summary>
    /// Returns the activity's cookie for the seed, or an empty string when there is no activity. If
    /// the Java call throws, the exception is reported and a fixed fallback cookie is returned
    /// instead.
    /// </summary>
    string generateCookie(string seed)
    {
        try
        {
            if (_unityActivity != null)
            {
                return _unityActivity.Call<string>("GenerateCookie", seed);
            }

            return string.Empty;
        }
        catch(Exception e)
        {
            CrashReportToolWrapper.LogHandledException(e);
        }

        // 기존 쿠키
        return "<FALLBACK_COOKIE_PLACEHOLDER>";
    }

    /// <summary>
    /// Passes the uid to the activity. It does nothing without an activity, and exceptions are
    /// reported rather than rethrown.
    /// </summary>
    public void SetUserInfo(string uid)
    {
        UnityEngine.Debug.Log("##[info] XignCode : SetUserInfo : " + uid);
        try
        {
            if (_unityActivity != null)
            {
                _unityActivity.Call("SetUserInfo", uid);
            }
        }
        catch (Exception e)
        {
            CrashReportToolWrapper.LogHandledException(e);
        }
    }

    public void StartXignCode(string uid)
    {
        UnityEngine.Debug.Log("##[info] Start XignCode");
    }

    IEnumerator processXignCode()
    {
        UnityEngine.Debug.Log("##[info] processXignCode");

        // NetModule 에서 레디 될 때까지 대기..
        yield return null;

        while (true)
        {
            UnityEngine.Debug.Log("##[Info] XignCode Request Seed from server ");

            // Waits for the seed request coroutine to finish; its result is then read from
            // NetModule.NET().mGeneralXigncodeGetSeed.
            yield return StartCoroutine(NetModule.NET().fn_General_XigncodeGetSeed());

            // A missing seed or a nonzero result skips the cookie check for this cycle and goes
            // straight to the 60-second wait.
            if (NetModule.NET().mGeneralXigncodeGetSeed != null && NetModule.NET().mGeneralXigncodeGetSeed.mResult == 0)
            {
                UnityEngine.Debug.Log("##[Info] XignCode Seed from game server : " + NetModule.NET().mGeneralXigncodeGetSeed.mSeed);

                string cookie = generateCookie(NetModule.NET().mGeneralXigncodeGetSeed.mSeed);
                UnityEngine.Debug.Log("##[Info] Cookie from XignCode3 : " + cookie);

                // The same request object is reused on every cycle; only mCookie is replaced.
                _paramReq_General_XigncodeCheckCookie.mCookie = cookie;
                UnityEngine.Debug.Log("##[Info] XignCode3 : request check cookie to server");

                yield return StartCoroutine(NetModule.NET().fn_General_XigncodeCheckCookie(_paramReq_General_XigncodeCheckCookie));

                UnityEngine.Debug.Log("##[Info] XignCode3 : result of check cookie from server");

                if (NetModule.NET().mGeneralXigncodeCheckCookie != null)
                {

                    // A nonzero result other than 10254 is ignored, and the loop continues.
                    if (NetModule.NET().mGeneralXigncodeCheckCookie.mResult != 0)
                    {

                        // app을 종료한다.
                        if (NetModule.NET().mGeneralXigncodeCheckCookie.mResult == 10254)
                        {
                            // Xigncode 체크에 의한 실패일 경우 이 에러레벨로 내려온다.
                            GameUIMgr.Inst.ShowMessageBox(NetModule.NET().mGeneralXigncodeCheckCookie.mResult, MODAL_TYPE.OK, onConfirmForXigncode, false);
                            // Ends the loop for good; the app quits only after the user confirms
                            // the message box.
                            yield break;
                        }
                    }
                }
            }

            UnityEngine.Debug.Log("##[Info] XignCode3 : wait for next time !!");
            yield return new WaitForSeconds(60.0f);
        }
    }

    /// <summary>
    /// Quits whatever result the message box reports.
    /// </summary>
    void onConfirmForXigncode(MSGBOX_RESULT result)
    {
        UnityEngine.Debug.Log("##[info] XignCode3 - Quit application !!!");
        Application.Quit();
    }
}
