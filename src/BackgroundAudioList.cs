/*
 * Holds the serialized music playlists, one group of clip entries per BGM_TYPE, split into
 * out-game and in-game lists. AudioMgr calls FindBGAudioClip to pick an entry for a type, and it
 * prefers the entry of the track that is already playing. Otherwise it chooses a random entry from
 * the group.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BackgroundAudioList : MonoBehaviour
{
    [System.Serializable]
    public class BGAudioClip
    {
        public string AssetBundleName;
        public string AudioClipName;
        public string AudioClipExtension;
        public float volume = 1.0f;
    }

    [System.Serializable]
    public class BGAudioList
    {
        public BGAudioClip[] BGAudioClipList;
        public BGM_TYPE BGMType = BGM_TYPE.Title;
    }

    [SerializeField]
    private List<BGAudioList> _outGame_BGAudioList = new List<BGAudioList>();

    [SerializeField]
    private List<BGAudioList> _inGame_BGAudioList = new List<BGAudioList>();

    /// <summary>
    /// Searches the out-game groups before the in-game groups, and the first group with the type
    /// wins. If that group's array is empty, the result is null even if a later group has entries.
    /// </summary>
    public BGAudioClip FindBGAudioClip(AudioClip currAudioClip, BGM_TYPE name)
    {
        for (int i = 0; i < _outGame_BGAudioList.Count; ++i)
        {
            if (_outGame_BGAudioList[i].BGMType == name)
            {
                return GetBGMAudioClip(currAudioClip, _outGame_BGAudioList[i].BGAudioClipList, name);
            }
        }
        for (int i = 0; i < _inGame_BGAudioList.Count; ++i)
        {
            if (_inGame_BGAudioList[i].BGMType == name)
            {
                return GetBGMAudioClip(currAudioClip, _inGame_BGAudioList[i].BGAudioClipList, name);
            }
        }
        return null;
    }

    /// <summary>
    /// Rule 1 returns the first entry whose name contains the playing clip's name, keeping the
    /// current track. Rule 2 draws a random index using RandomNumber with bounds 0 and Length - 1.
    /// An empty array gives null.
    /// </summary>
    public BGAudioClip GetBGMAudioClip(AudioClip currAudioClip, BGAudioClip[] AudioClips, BGM_TYPE name)
    {
        //! 1 현재 자신의 곡이  있으면 그대로 리턴
        if (currAudioClip != null)
        {
            for (int i = 0; i < AudioClips.Length; ++i)
            {
                if (AudioClips[i].AudioClipName.Contains(currAudioClip.name))
                {
                    return AudioClips[i];
                }
            }
        }

        //! 2. 없으면 랜덤으로 뽑는다
        BGAudioClip data = null;

        if (AudioClips.Length > 0)
        {
            data = AudioClips[Singleton<RandomNumber>.Inst.Next(0, AudioClips.Length - 1)];
        }

        return data;
    }

    /// <summary>
    /// Clears every group reference and both lists when the component is destroyed.
    /// </summary>
    void OnDestroy()
    {
        if (_outGame_BGAudioList != null)
        {
            for (int i = 0; i < _outGame_BGAudioList.Count; ++i)
            {
                _outGame_BGAudioList[i] = null;
            }
        }
        _outGame_BGAudioList = null;

        if (_inGame_BGAudioList != null)
        {
            for (int i = 0; i < _inGame_BGAudioList.Count; ++i)
            {
                _inGame_BGAudioList[i] = null;
            }
        }
        _inGame_BGAudioList = null;
    }
}
