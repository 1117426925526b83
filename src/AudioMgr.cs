/*
 * Runs the game's sound as one persistent singleton with two channels. Sound effects play through
 * a growing pool of one-shot AudioSources on this object. Background music plays on one lazily
 * created looping AudioSource. Music tracks are picked by BGM_TYPE from a BackgroundAudioList
 * prefab that is loaded on first use. Both master volumes are clamped to 0..1 and saved to
 * PlayerPrefs. The _curBGMType field is shared by BGMPlay and EFMPlayByBGM, so repeat requests for
 * the same type are skipped. Effects that restart within 0.1 s can be queued as DelayAudioClip
 * entries for UpdateEFM to replay later.
 */
using System.Collections.Generic;
using UnityEngine;

public class AudioMgr : ImmortalMonoBehaviourSingleton<AudioMgr>
{
    /// <summary>
    /// One deferred effect replay, created by AddDelayAudioClip and counted down by UpdateEFM.
    /// DelayTime holds the seconds left before it plays, and Volume is the per-clip factor that is
    /// later multiplied by EFMVolume.
    /// </summary>
    public class DelayAudioClip
    {
        public float DelayTime = 0.0f;
        public AudioClip AudioClip = null;
        public float Volume = 1.0f;
    }

    /// <summary>
    /// Serialized master volumes in the range 0..1; InitInAwake replaces both with the values
    /// stored in PlayerPrefs.
    /// </summary>
    [SerializeField]
    private float _eFMVolume = 1.0f;

    [SerializeField]
    private float _bGMVolume = 1.0f;

    //!-- 효과음
    private List<AudioSource> _eFMAudioSourceList = new List<AudioSource>();

    //! 효과음 연타되는 현상 방어
    private List<DelayAudioClip> _delayAudioClipList = new List<DelayAudioClip>();

    /// <summary>
    /// Pre-creates ten effect sources and restores the saved volumes, once per instance.
    /// _initialized is inherited from the singleton base, and the early return keeps a second call
    /// from adding ten more sources.
    /// </summary>
    public override void InitInAwake()
    {
        Debug.Log("##[info] AudioMgr - InitInAwake");

        try
        {
            if (_initialized)
            {
                return;
            }

            //! 2015.03.30 / EFM Volume
            for (int i = 0; i < 10; ++i)
            {
                AddEFMAudioSource();
            }

            // Assigning through the properties clamps the stored value and writes it back to
            // PlayerPrefs. For BGMVolume, this also creates the background source. A missing key
            // gives 1.
            EFMVolume = PlayerPrefs.GetFloat("EFMVolume", 1.0f);
            BGMVolume = PlayerPrefs.GetFloat("BGMVolume", 1.0f);

            _initialized = true;
        }
        catch (System.Exception e)
        {
            // The exception is reported and swallowed. Because _initialized is still false, a
            // later call repeats the setup.
            CrashReportToolWrapper.LogHandledException(e);
        }
    }

    public float EFMVolume
    {
        get
        {
            return _eFMVolume;
        }
        set
        {
            // Clamps to 0..1, so setting 1.5 stores 1 and setting -0.2 stores 0. The clamped value
            // is what gets saved.
            if (value >= 1.0f)
            {
                value = 1.0f;
            }

            if (value <= 0.0f)
            {
                value = 0.0f;
            }

            _eFMVolume = value;

            PlayerPrefs.SetFloat("EFMVolume", _eFMVolume);
        }
    }

    public float BGMVolume
    {
        get
        {
            return _bGMVolume;
        }
        set
        {
            if (value >= 1.0f)
            {
                value = 1.0f;
            }

            if (value <= 0.0f)
            {
                value = 0.0f;
            }

            _bGMVolume = value;

            // When a playlist entry is active, the source volume is that entry's own volume times
            // the master volume, so 0.8 × 0.5 = 0.4; with no entry, the master value is used as
            // is.
            if (CurrBGAudioClip != null)
            {
                BgAudioSource.volume = CurrBGAudioClip.volume * _bGMVolume;
            }
            else
            {
                BgAudioSource.volume = _bGMVolume;
            }

            PlayerPrefs.SetFloat("BGMVolume", _bGMVolume);
        }
    }

    /// <summary>
    /// Effects are stopped and their clips cleared, so they cannot be resumed; only the background
    /// source is paused. The source volume is then set to BGMVolume without the per-entry factor.
    /// </summary>
    public void PlayPause()
    {
        // EFM
        for (int i = 0; i < _eFMAudioSourceList.Count; ++i)
        {
            if (!_eFMAudioSourceList[i].isPlaying)
            {
                continue;
            }
            if (_eFMAudioSourceList[i].clip == null)
            {
                continue;
            }
            _eFMAudioSourceList[i].Stop();
            _eFMAudioSourceList[i].clip = null;
        }
        // BG
        if (BgAudioSource.clip != null)
        {
            BgAudioSource.Pause();
        }
        BgAudioSource.volume = BGMVolume;
    }

    /// <summary>
    /// Resumes the background source paused by PlayPause, if it still holds a clip. Effects stopped
    /// there stay stopped.
    /// </summary>
    public void PlayUnPause()
    {
        if (BgAudioSource.clip != null)
        {
            BgAudioSource.UnPause();
        }
        BgAudioSource.volume = BGMVolume;
    }

    /// <summary>
    /// Adds one more non-looping AudioSource to this object and appends it to the pool. The pool
    /// grows only here and never shrinks until DestroyInSingleton.
    /// </summary>
    private AudioSource AddEFMAudioSource()
    {
        AudioSource eFMSource = gameObject.AddComponent<AudioSource>();
        if (eFMSource == null)
        {
            Debug.LogError(Text.Str("##[Error][CreateAudioSource]Fail : EFM AddComponent<AudioSource>()"));
        }

        _eFMAudioSourceList.Add(eFMSource);

        eFMSource.loop = false;

        return eFMSource;
    }

    private List<AudioSource> _listTemp;
    /// <summary>
    /// Returns the first pooled source that is not playing. When every source is busy, the pool
    /// grows by one. _listTemp is overwritten on every call.
    /// </summary>
    private AudioSource GetEFMAudioSource(AudioClip clip)
    {
        _listTemp = _eFMAudioSourceList.FindAll(data => { return !data.isPlaying; });
        if (_listTemp == null || _listTemp.Count <= 0)
        {
            return AddEFMAudioSource();
        }

        return _listTemp[0];
    }

    public void EFMPlay(AudioClip clip, float volume = 1.0f)
    {
        // Does nothing when the master effect volume is 0 or the clip is null. The final volume is
        // the argument times EFMVolume, so 0.5 × 0.8 = 0.4.
        if (EFMVolume <= 0.0f)
        {
            return;
        }

        if (clip == null)
        {
            return;
        }            

        AudioSource source = GetEFMAudioSource(clip);
        if (source == null)
        {
            return;
        }

        source.clip = clip;
        source.volume = volume * EFMVolume;
        source.Play();
    }

    /// <summary>
    /// Loads the clip from the bundle named "assets/resources/" + path. On a load failure it logs a
    /// warning, and the null clip is then dropped by the clip overload.
    /// </summary>
    public void EFMPlay(string path, string extension = ".wav", float volume = 1.0f)
    {
        if (string.IsNullOrEmpty(path))
        {
            return;
        }
        AudioClip clip = AssetBundleMgr.LoadAsset<AudioClip>(Text.Str("assets/resources/", path), path, extension, false, AssetBundleGroup.Normal);
        if (clip == null)
        {
            Debug.LogWarning(Text.Str("##[Warning] AudioClip Load Fail : ", path));
        }
        EFMPlay(clip, volume);
    }

    /// <summary>
    /// Plays the clip at zero volume on the first pooled source, whether or not that source is
    /// busy, and adds a source first if the pool is empty. The volume argument does not affect
    /// playback.
    /// </summary>
    public void AwakeEFMPlay(AudioClip clip, float volume = 0.0f)
    {
        if (clip == null)
        {
            return;
        }

        if (_eFMAudioSourceList == null || _eFMAudioSourceList.Count <= 0)
        {
            AddEFMAudioSource();
        }

        var source = _eFMAudioSourceList[0];
        source.clip = clip;
        source.volume = 0.0f;
        source.Play();
    }

    //!-- 배경음 애드온 리스트
    private BackgroundAudioList _backgroundAudioList;

    /// <summary>
    /// Loads and instantiates the playlist prefab on first access, parents it under this object and
    /// caches its component. If the load or the instantiation fails, it returns null and leaves the
    /// cache empty, so the next access tries again.
    /// </summary>
    private BackgroundAudioList ListBackgroundAudio
    {
        get
        {
            if (_backgroundAudioList == null)
            {
                var objPrefab = AssetBundleMgr.LoadAsset<GameObject>("assets/resources/sound/backgroundaudioList", "Sound/BackgroundAudioList", ".prefab", false, AssetBundleGroup.Normal);
                if (objPrefab == null)
                {
                    Text.DebugStr("[BackgroundAudioList]Fail Resources.Load : ", "Sound/BackgroundAudioList");
                    return null;
                }

                var objClone = ResourceMgr.Inst.LoadGameObject(objPrefab, true);

                if (objClone == null)
                {
                    Text.DebugStr("[BackgroundAudioList]Fail Instantiate : ", "Sound/BackgroundAudioList");
                    return null;
                }

                objClone.transform.parent = transform;

                _backgroundAudioList = objClone.GetComponent<BackgroundAudioList>();
            }
            return _backgroundAudioList;
        }
    }

    //!-- 배겅음
    private AudioSource _bgAudioSource;

    /// <summary>
    /// Creates the looping background AudioSource on first access, so any volume or playback call
    /// brings it into existence.
    /// </summary>
    private AudioSource BgAudioSource
    {
        get
        {
            if (_bgAudioSource == null)
            {
                _bgAudioSource = gameObject.AddComponent<AudioSource>();
                if (_bgAudioSource == null)
                {
                    Debug.LogError("##[Error][CreateAudioSource]Fail : BGM AddComponent<AudioSource>()");
                }

                _bgAudioSource.loop = true;
            }
            return _bgAudioSource;
        }
    }

    private BackgroundAudioList.BGAudioClip _currBGAudioClip;

    private BackgroundAudioList.BGAudioClip CurrBGAudioClip
    {
        get
        {
            return _currBGAudioClip;
        }
        set
        {
            _currBGAudioClip = value;
        }
    }

    /// <summary>
    /// Last requested music type. BGMPlay and EFMPlayByBGM both return early when asked for this
    /// same type again.
    /// </summary>
    private BGM_TYPE _curBGMType;

    //! 2015.06.10 응답 핸들러 처리
    public void BGMPlayBattleSuccess()
    {
        // Plays the MissionComplete entry as a one-shot effect through the effect pool, so it
        // follows EFMVolume rather than BGMVolume and does not loop. It then stops the background
        // music. The lookup passes the current music clip, so an entry matching it is preferred.
        if (ListBackgroundAudio == null)
        {
            return;
        }

        //! 조건 체크
        BackgroundAudioList.BGAudioClip audioClip = ListBackgroundAudio.FindBGAudioClip(BgAudioSource.clip, BGM_TYPE.MissionComplete);
        if (audioClip == null)
        {
            Debug.Log("##[Info][BGMPlay]Is Not Exist : MissionComplete");
            return;
        }

        EFMPlayByBGM(Text.Str("assets/resources/", audioClip.AudioClipName), audioClip.AudioClipName, audioClip.AudioClipExtension, BGM_TYPE.MissionComplete, audioClip.volume);

        BGMStop();
    }

    /// <summary>
    /// Same flow as BGMPlayBattleSuccess, using the MissionFail entry.
    /// </summary>
    public void BGMPlayBattleFail()
    {
        if (ListBackgroundAudio == null)
        {
            return;
        }

        //! 조건 체크
        BackgroundAudioList.BGAudioClip audioClip = ListBackgroundAudio.FindBGAudioClip(BgAudioSource.clip, BGM_TYPE.MissionFail);
        if (audioClip == null)
        {
            Debug.Log("##[Info][BGMPlay]Is Not Exist : MissionFail");
            return;
        }

        EFMPlayByBGM(Text.Str("assets/resources/", audioClip.AudioClipName), audioClip.AudioClipName, audioClip.AudioClipExtension, BGM_TYPE.MissionFail, audioClip.volume);

        BGMStop();
    }
    //! -----------------------

    public void EFMPlayByBGM(string assetbundleName, string path, string extension, BGM_TYPE type, float volume = 1.0f)
    {
        // Shares the music-type guard with BGMPlay, so after this plays MissionComplete, a
        // BGMPlay(MissionComplete) call is skipped.
        if (_curBGMType == type)
        {
            return;
        }

        // The type is recorded before the volume and load checks. A call that is muted or fails to
        // load still blocks a repeat of the same type.
        _curBGMType = type;

        if (EFMVolume <= 0.0f)
        {
            return;
        }

        if (volume <= 0.0f)
        {
            return;
        }

        AudioClip clip = AssetBundleMgr.LoadAsset<AudioClip>(assetbundleName, path, extension, false, AssetBundleGroup.Normal);
        if (clip == null)
        {
            Debug.LogWarning(Text.Str("##[Warning] AudioClip Load Fail assetbundleName : ", assetbundleName, ", path : ", path, ", extension : ", extension));
            return;
        }

        AudioSource source = GetEFMAudioSource(clip);
        if (source == null)
        {
            return;
        }

        source.clip = clip;
        source.volume = volume * EFMVolume;
        source.Play();
    }

    /// <summary>
    /// Picks a playlist entry for the type and starts it unless the matching track is already on.
    /// As in EFMPlayByBGM, the type is recorded before any check can fail.
    /// </summary>
    public void BGMPlay(BGM_TYPE type)
    {
        if (_curBGMType == type)
        {
            return;
        }

        _curBGMType = type;

        if (ListBackgroundAudio == null)
        {
            return;
        }

        // Passing the playing clip lets the playlist return the entry for the current track
        // instead of a random one.
        CurrBGAudioClip = ListBackgroundAudio.FindBGAudioClip(BgAudioSource.clip, type);

        if (CurrBGAudioClip == null)
        {
            return;
        }

        if (BgAudioSource.clip != null)
        {
            // The match is by substring: a playing clip named "bgm_1" also matches an entry named
            // "bgm_10", and the track is left running.
            if (CurrBGAudioClip.AudioClipName.Contains(BgAudioSource.clip.name))
            {
                return;
            }
        }

        //! 2015.03.27 참조커너팅 BUG FIX
        AudioClip clip = AssetBundleMgr.LoadAsset<AudioClip>(Text.Str("assets/resources/", CurrBGAudioClip.AudioClipName), CurrBGAudioClip.AudioClipName, CurrBGAudioClip.AudioClipExtension, false, AssetBundleGroup.Normal);
        if (clip == null)
        {
            Debug.LogWarning(Text.Str("##[Warning] AudioClip Load Fail : ", CurrBGAudioClip.AudioClipName));
        }

        // A failed load passes null here, which returns early and leaves the earlier music
        // playing.
        BGMPlay(clip, CurrBGAudioClip.volume);
    }

    /// <summary>
    /// Stops and clears the current track before switching. The source's loop flag comes from its
    /// creation, and the volume is the entry factor times BGMVolume.
    /// </summary>
    public void BGMPlay(AudioClip clip, float volume = 1.0f)
    {
        if (clip == null)
        {
            return;
        }

        BGMStop();

        BgAudioSource.clip = clip;
        BgAudioSource.volume = volume * BGMVolume;
        BgAudioSource.Play();
    }


    /// <summary>
    /// Clearing the clip makes PlayUnPause a no-op, and it lets the next BGMPlay match against no
    /// current track.
    /// </summary>
    public void BGMStop()
    {
        BgAudioSource.Stop();
        BgAudioSource.clip = null;
    }

    /// <summary>
    /// Uses Unity's static PlayClipAtPoint, which creates its own temporary source outside the
    /// pool. The volume is not scaled by EFMVolume; the call is only skipped when that volume is 0.
    /// </summary>
    public void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1.0f)
    {
        if (clip == null)
        {
            return;
        }

        if (EFMVolume <= 0.0f)
        {
            return;
        }

        AudioSource.PlayClipAtPoint(clip, position, volume);
    }

    /// <summary>
    /// Sets the delay to 0.1 s minus how far the busy source has played, plus 0.1 s for each entry
    /// already queued with the same clip. Entries over 0.3 s are dropped. With source.time 0.04 the
    /// delay is 0.06. With one same-clip entry queued it is 0.16. With three it is 0.36, and the
    /// entry is discarded.
    /// </summary>
    private void AddDelayAudioClip(AudioSource source, AudioClip clip, float volume)
    {
        var delayAudioClip = new DelayAudioClip();
        delayAudioClip.AudioClip = clip;
        delayAudioClip.Volume = volume;
        delayAudioClip.DelayTime += 0.1f - source.time;

        //!-- 둘다 동일한 녀석들이 추가될시 Delay를 추가해준다.
        for (int i = 0; i < _delayAudioClipList.Count; ++i)
        {
            if (delayAudioClip.AudioClip == _delayAudioClipList[i].AudioClip)
            {
                delayAudioClip.DelayTime += 0.1f;
            }
        }

        //!-- 0.3초 이상 Delay되면 버린다.
        if (delayAudioClip.DelayTime <= 0.3f)
        {
            _delayAudioClipList.Add(delayAudioClip);
        }
    }

    /// <summary>
    /// Looks for a playing pool source with the same clip that started no more than 0.1 s ago. It
    /// queues a deferred replay for the first such source and returns true, or returns false if
    /// none matches.
    /// </summary>
    private bool IsDelayAudioClip(AudioClip clip, float volume)
    {
        for (int i = 0; i < _eFMAudioSourceList.Count; ++i)
        {
            if (!_eFMAudioSourceList[i].isPlaying)
            {
                continue;
            }
            if (_eFMAudioSourceList[i].clip != clip)
            {
                continue;
            }
            if (_eFMAudioSourceList[i].time > 0.1f)
            {
                continue;
            }

            AddDelayAudioClip(_eFMAudioSourceList[i], clip, volume);

            return true;
        }
        return false;
    }

    /// <summary>
    /// Counts queued delays down by the frame time and plays each entry that reaches zero on a
    /// pooled source. The loop walks backward so that removing an entry does not skip the next one.
    /// </summary>
    private void UpdateEFM()
    {
        for (int i = _delayAudioClipList.Count - 1; i >= 0; --i)
        {
            //!-- 0이 될경우 Play
            _delayAudioClipList[i].DelayTime -= Time.deltaTime;
            if (_delayAudioClipList[i].DelayTime <= 0f)
            {
                if (EFMVolume <= 0.0f)
                {
                    // Leaves the whole method, so the expired entry stays queued and lower-index
                    // entries are not advanced on this call.
                    return;
                }

                AudioSource source = GetEFMAudioSource(_delayAudioClipList[i].AudioClip);
                if (source == null)
                {
                    return;
                }
                source.clip = _delayAudioClipList[i].AudioClip;
                source.volume = _delayAudioClipList[i].Volume * EFMVolume;
                source.Play();

                // DelayAudioClip is a class, so Remove matches this exact instance.
                _delayAudioClipList.Remove(_delayAudioClipList[i]);
            }
        }
    }

    /// <summary>
    /// Runs the base teardown and then drops every pooled reference. After this the lists are null,
    /// so no playback method may be called on this instance.
    /// </summary>
    protected override void DestroyInSingleton()
    {
        base.DestroyInSingleton();

        if (_eFMAudioSourceList != null)
        {
            for (int i = 0; i < _eFMAudioSourceList.Count; ++i)
            {
                _eFMAudioSourceList[i] = null;
            }
        }
        _eFMAudioSourceList = null;
        _backgroundAudioList = null;
        _bgAudioSource = null;
        _currBGAudioClip = null;

        if (_delayAudioClipList != null)
        {
            for (int i = 0; i < _delayAudioClipList.Count; ++i)
            {
                _delayAudioClipList[i] = null;
            }
        }
        _delayAudioClipList = null;
    }
}
