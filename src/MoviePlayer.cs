/*
 * Plays one movie through MediaPlayerCtrlEx, with subtitles in the current language and a limit on
 * how often it may play. Start loads and parses the subtitle file in a coroutine that sets
 * Initialized when done, whether or not the file was found. Play then waits for that flag and for
 * the player's READY state before pausing game audio and starting playback. A second coroutine
 * times the subtitles against the movie's seek position. Stop runs on skip or on the end event of
 * a non-looping movie: it ends both coroutines, counts the play in PlayerPrefs, fires DelegateStop
 * once and resumes audio.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class MoviePlayer : MonoBehaviour
{
    [Serializable]
    public class SubtitleFileData
    {
        public string Path;
        public SystemLanguage Language;
    }

    [SerializeField]
    MediaPlayerCtrlEx _movie = null;

    [SerializeField]
    GameObject _sprSubtitleObj = null;
    [SerializeField]
    UILabel _lblSubtitle = null;
    [SerializeField]
    UILabel _lblExtraInfo = null;
    [SerializeField]
    UILabel _lblSkip = null;

    [SerializeField]
    public bool EnableSkip = true;

    /// <summary>
    /// Maximum number of plays per movie file name. It is checked against a PlayerPrefs counter
    /// keyed by m_strFileName, which Stop increments. With 1, the movie plays once until
    /// ClearPlayedCount resets the counter.
    /// </summary>
    [SerializeField]
    public int PlayCount = 1;

    public DefaultDelegate DelegateStop = null;

    [SerializeField]
    List<SubtitleFileData> _subtitleFileDataList = null;

    /// <summary>
    /// Shared by all instances: Play adds one and Stop subtracts one.
    /// </summary>
    public static int PlayingCount = 0;

    List<SubtitleData> _subtitleDataList;
    Coroutine _coroutineShowSubtitle = null;
    Coroutine _coroutinePlay = null;

    bool _initialized = false;
    public bool Initialized
    {
        get { return _initialized; }
    }

    bool _isPlaying = false;
    public bool IsPlaying
    {
        get { return _isPlaying; }
    }

    void Start()
    {
        _movie.gameObject.SetActive(false);
        _sprSubtitleObj.gameObject.SetActive(false);

        Debug.Log("##[Info] Movie file path : " + _movie.m_strFileName);

        _initialized = false;
        _isPlaying = false;

        parseSubtitle();
    }

    class SubtitleData
    {
        public float StartTime;
        public float EndTime;
        public string Content;
    }

    public void Play()
    {
        // Repeat calls are ignored while a movie is playing or while the object is inactive,
        // because coroutines cannot start on an inactive object.
        if (_isPlaying || !gameObject.activeInHierarchy) { return; }

		int playedCount = PlayerPrefs.GetInt(_movie.m_strFileName, 0);
		if(playedCount >= PlayCount)
		{
			Debug.Log ("##[Info] MoviePlayer cannot play" + _movie.m_strFileName + " because playedCount " + playedCount + " bigger than PlayCount " + PlayCount);
			return;
		}

        _isPlaying = true;
        PlayingCount++;

        _movie.gameObject.SetActive(true);
        _lblSkip.gameObject.SetActive(false);

        _movie.OnEnd += OnFinished;

        _coroutinePlay = StartCoroutine(progressPlay());
    }

	public void ClearPlayedCount()
	{
		PlayerPrefs.SetInt (_movie.m_strFileName, 0);
	}

    IEnumerator progressPlay()
    {
        // Waits for both the subtitle parse and the player to be ready, so the subtitle list is
        // complete before timing starts.
        while (_initialized == false || _movie.GetCurrentState() != MediaPlayerCtrlEx.MEDIAPLAYER_STATE.READY)
        {
            yield return null;
        }
        
        ImmortalMonoBehaviourSingleton<AudioMgr>.Inst.PlayPause();

        Singleton<UIThrobber>.Inst.HideThrobber();

        _movie.Play();
        _coroutineShowSubtitle = StartCoroutine(processShowSubtitle());
    }

    public void Stop()
    {
        PlayingCount--;

        _isPlaying = false;

        _movie.OnEnd -= OnFinished;
        _movie.Stop();
        _movie.UnLoad();
        _movie.gameObject.SetActive(false);

        if (_coroutinePlay != null)
        {
            StopCoroutine(_coroutinePlay);
            _coroutinePlay = null;
        }

        if (_coroutineShowSubtitle != null)
        {
            StopCoroutine(_coroutineShowSubtitle);
        }

        _coroutineShowSubtitle = null;

        _sprSubtitleObj.gameObject.SetActive(false);

		// Every stop counts as a play, including a skip. The next Play compares this total against
		// PlayCount.
		int playedCount = PlayerPrefs.GetInt(_movie.m_strFileName, 0);
		PlayerPrefs.SetInt (_movie.m_strFileName, playedCount+1);

        if (DelegateStop != null)
        {
            DelegateStop();
            // Cleared after firing, so each assigned callback runs only once.
            DelegateStop = null;
        }

        ImmortalMonoBehaviourSingleton<AudioMgr>.Inst.PlayUnPause();
    }

    public void OnSkip()
    {
        if (EnableSkip == false) { return; }
        
        // The first tap shows the skip label for three seconds. A tap while the label is visible
        // stops the movie.
        if (_lblSkip.gameObject.activeInHierarchy == false)
        {
            _lblSkip.gameObject.SetActive(true);
            StartCoroutine(processHideSkip(3f));
        }
        else
        {
            Stop();
        }
    }

    IEnumerator processHideSkip(float duration)
    {
        if (_lblSkip.gameObject.activeInHierarchy == false) { yield break; }

        yield return new WaitForSeconds(duration);

        _lblSkip.gameObject.SetActive(false);
    }

    public void SetExtraInfo(string info)
    {
        if (_lblExtraInfo != null)
        {
            _lblExtraInfo.text = info;
        }
    }

    public void StopLooping()
    {
        _movie.StopLooping();
        _movie.m_bLoop = false;
    }

    void OnFinished()
    {
        // A looping movie restarts from the end event instead of stopping. StopLooping turns this
        // behaviour off.
        if (_movie.m_bLoop)
        {
            _movie.Play();
        }
        else
        {
            Stop();
        }
    }

    string findSubtitlePathByLocale()
    {
        SubtitleFileData foundData = _subtitleFileDataList.Find(item => item.Language == Singleton<LocalizeMgr>.Inst.LocalizeLanguage);
        if (foundData != null)
        {
            return foundData.Path;
        }

        // When no entry matches the language, an empty path is returned, and the load below
        // requests the streaming assets folder itself.
        return string.Empty;
    }

    void parseSubtitle()
    {
        StartCoroutine(processParseSubtitle());
    }

    IEnumerator processParseSubtitle()
    {
        Debug.Log("##[Info] MoviePlayer - start parse subtitle");

        string subtitlePath = Application.streamingAssetsPath + "/" + findSubtitlePathByLocale();

        var www = new WWW(subtitlePath);
        yield return www;

        // A failed load still sets Initialized, so Play is not blocked and the movie runs without
        // subtitles.
        if (www.error != null)
        {
            Debug.Log("##[Warning]## read " + subtitlePath + " file is failed.  error = " + www.error);
            _initialized = true;
            yield break;
        }

        var content = www.text;
        content = content.Replace("<br>", "\n");
        content = content.Replace("<br />", "\n");
        content = content.Replace("&nbsp;", string.Empty);
        content = content.Replace("</ P ></ SYNC >", string.Empty);

        // Splitting on line breaks and angle brackets puts each tag on its own line. For example,
        // "<SYNC Start=1500><P Class=KRCC>Hi" yields "SYNC Start=1500", "P Class=KRCC" and "Hi",
        // along with empty pieces.
        string[] subtitles = content.Split(new char[] { '\r', '\n', '<', '>' });
        if (subtitles.Length <= 0)
        {
            Debug.Log("##[Warning]## Subtitle file is empty.");
            _initialized = true;
            yield break;
        }

        if (_subtitleDataList == null)
        {
            _subtitleDataList = new List<SubtitleData>();
        }
        else
        {
            _subtitleDataList.Clear();
        }

        SubtitleData data = null;
        bool start = false;

        // NOTE : 첫 번째 라인은 default info라 무시한다.
        for (int line = 1; line < subtitles.Length; line++)
        {
            if (string.IsNullOrEmpty(subtitles[line])) { continue; }

            // 스트링: "SYNC　Start=" 여야 한다.
            if (string.Compare(subtitles[line], 0, "SYNC", 0, 3) == 0)
            {
                // Splitting on spaces and '=' turns "SYNC Start=1500" into SYNC, Start and 1500.
                // The value after Start is read as milliseconds, so 1500 becomes 1.5 seconds.
                string[] tokens = subtitles[line].Split(new char[] { ' ', '=' }, StringSplitOptions.RemoveEmptyEntries);

                for (int i = 1; i < tokens.Length; )
                {
                    if (tokens[i++].CompareTo("Start") != 0) { continue; }

                    if (i >= tokens.Length) { break; }

                    string value = tokens[i].Trim(new char[] { '"', ' ' });

                    float time;
                    if (float.TryParse(value, out time) == false) { break; }
                    time /= 1000f;

                    // Each new start time closes the previous entry, using that time as its end
                    // and the text gathered since then. An entry is stored only when a later SYNC
                    // closes it.
                    if (data != null)
                    {
                        data.EndTime = time;
                        data.Content = content;
                        _subtitleDataList.Add(data);
                    }

                    data = new SubtitleData();
                    data.StartTime = time;

                    // content held the whole file text until this point and is now reused to
                    // gather the next entry's lines.
                    content = string.Empty;

                    break;
                }

                // Text lines are collected only after the first SYNC, so header lines before it
                // are skipped.
                start = true;
                continue;
            }

            // 이값은 무시한다.
            //< P Class = KRCC > </ P ></ SYNC >｣ 지원하지 않는다.
            if (string.Compare(subtitles[line], 0, "P Class", 0, 6) == 0) { continue; }

            // 현재 자막에 들어갈 컨탠츠를 파싱중.
            if (start == false) { continue; }

            // 제대로 파싱이 안된 애는 무시한다.
            if (subtitles[line].CompareTo("/P") == 0 || subtitles[line].CompareTo("/SYNC") == 0) { continue; }

            // Several text lines for one entry are joined with line breaks.
            if (string.IsNullOrEmpty(content) == false)
            {
                content += "\n";
            }
            content += subtitles[line];
        }

        Debug.Log("##[Info] Done parse subtitle : " + subtitles.Length);

        _initialized = true;
    }

    IEnumerator processShowSubtitle()
    {
        Debug.Log("##[Info] Show subtitle");

        // If no entries were parsed, the coroutine ends at once and no subtitle is shown.
        if (_subtitleDataList == null || _subtitleDataList.Count == 0) { yield break; }

        Debug.Log("##[Info] Progress subtitle count " + _subtitleDataList.Count);

        float curTime = 0;
        int curSubtitleIndex = 0;
        _sprSubtitleObj.gameObject.SetActive(false);

        bool isFirst = true;

        while (curSubtitleIndex < _subtitleDataList.Count)
        {
            // Each entry waits for its start time, shows its text, waits for its end time and
            // hides again. While isFirst holds, curTime is the seek position in milliseconds times
            // 0.001; otherwise it advances by the frame time.
            while (_subtitleDataList[curSubtitleIndex].StartTime > curTime)
            {
                if (isFirst)
                {
                    curTime = (float)_movie.GetSeekPosition() * 0.001f;
                }
                else
                {
                    curTime += Time.deltaTime;
                }

                yield return null;
            }

            _sprSubtitleObj.gameObject.SetActive(true);
            _lblSubtitle.text = _subtitleDataList[curSubtitleIndex].Content;

            while (_subtitleDataList[curSubtitleIndex].EndTime > curTime)
            {
                if (isFirst)
                {
                    curTime = (float)_movie.GetSeekPosition() * 0.001f;
                }
                else
                {
                    curTime += Time.deltaTime;
                }

                yield return null;
            }
            curSubtitleIndex += 1;
            _sprSubtitleObj.gameObject.SetActive(false);


            // For a looping movie, once the index reaches the last entry, the subtitles and the
            // movie restart from zero. With four entries, the reset happens after the third entry
            // closes.
            if (_movie.m_bLoop && curSubtitleIndex >= _subtitleDataList.Count - 1)
            {
                curTime = 0;
                curSubtitleIndex = 0;
                _movie.SeekTo(0);
            }
        }

        _coroutineShowSubtitle = null;
    }
}
