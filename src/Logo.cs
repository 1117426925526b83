/*
 * Runs the startup logo sequence. An optional full-screen splash movie plays first, then a series
 * of CI sprites is shown one after another, then the title screen appears and control passes to
 * the game launcher. LogoInfo.StartCIIndex decides where the sequence starts, and -1 means the
 * movie plays first. Each call to OnFinishedTweenAlpha moves to the next CI name until the array
 * runs out.
 */
using UnityEngine;
using System.Collections;

public static class LogoInfo
{
    /// <summary>
    /// Index just before the first CI sprite to show. With -1, the movie plays and the first name
    /// in the array comes next.
    /// </summary>
    public static int StartCIIndex = -1;
}

public class Logo : MonoBehaviour
{
    [SerializeField]
    GameObject _goCI = null;
    [SerializeField]
    UISprite _sprCIImage = null;
    [SerializeField]
    UITweener _tweenAlpha = null;
    [SerializeField]
    string[] _ciNames = null;

    [SerializeField]
    GameObject _goBIBack = null;
    [SerializeField]
    GameObject _goBITitle = null;
    [SerializeField]
    UISprite _sprBITitle = null;

    [SerializeField]
    GameObject _goVersion = null;
    [SerializeField]
    UILabel _lblVersion = null;

	[SerializeField]
    UILabel _lblServerInfo = null;

    int _curCIindex = -1;

    void Awake()
    {
        setRes();
    }
    IEnumerator Start()
    {
		CrashReportToolWrapper.Init ();
		
        _curCIindex = LogoInfo.StartCIIndex;
        _goCI.SetActive(false);
        _goBIBack.SetActive(false);
        _goBITitle.SetActive(false);
        _goVersion.SetActive(false);
        _lblServerInfo.text = string.Empty;

        // The screen is kept awake for the movie. Afterwards the code waits two frames and 0.2
        // seconds before showing the first CI sprite.
        if (_curCIindex == -1)
        {
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
            
            Handheld.PlayFullScreenMovie(
                "splash/googleplaylogo.mp4",
                Color.white,
                FullScreenMovieControlMode.Hidden,
                FullScreenMovieScalingMode.AspectFill);
                
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();

            Debug.Log("Video playback completed.");
	
			yield return new WaitForSeconds(0.2f);

            OnFinishedTweenAlpha();

        }
        else
        {
            OnFinishedTweenAlpha();
        }
    }

    void OnDestroy()
    {
        _goCI = null;
        _sprCIImage = null;
        _tweenAlpha = null;
        _ciNames = null;
        _goBIBack = null;
        _goBITitle = null;
        _sprBITitle = null;
        _goVersion = null;
        _lblVersion = null;
		_lblServerInfo = null;
    }

    void setRes()
    {
        float width = 1280;
        // Keeps the device aspect ratio at a fixed width of 1280. For example, a 1920x1080 screen
        // gives 1080/1920 = 0.5625, which sets a 1280x720 full-screen resolution.
        float height = (float)Screen.height / (float)Screen.width;
        
        Screen.SetResolution((int)width, (int)(height * width), true);
    }

    public void OnFinishedTweenAlpha()
    {
        // After the last name has been shown, the next call ends the CI phase. Otherwise the next
        // sprite is shown and its alpha tween replays from the beginning.
        if (_curCIindex + 1 >= _ciNames.Length)
        {
            _goCI.SetActive(false);
            onFinishedShowingCI();
            return;
        }

        _curCIindex += 1;
        _sprCIImage.spriteName = _ciNames[_curCIindex];
        _goCI.SetActive(true);
        _tweenAlpha.ResetToBeginning();        
        _tweenAlpha.PlayForward();
    }

    void onFinishedShowingCI()
    {
        _goCI.SetActive(false);
        _goBIBack.SetActive(true);
        _goBITitle.SetActive(true);

        _sprBITitle.spriteName = Text.Str("gametitle_", Singleton<LocalizeMgr>.Inst.LocalizeLanguage);
		// GameLaunch receives showServerInfo as a callback that can drive the server info label.
		// The label is then hidden and cleared straight away.
		Singleton<GameLaunch>.Inst.Ready (showServerInfo);
		showServerInfo (false, string.Empty);
    }

	void showServerInfo(bool show, string info)
	{
		_lblServerInfo.gameObject.SetActive (show);

		_lblServerInfo.text = info;
	}
}
