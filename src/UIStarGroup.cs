/*
 * Shows up to a set number of earned stars, each made of a background, a star sprite, tweens, a
 * sound and a delay. Awake disables and rewinds every tween and sound, then sets the initialized
 * flag. ShowStar sets the earned and unearned sprites at once, while PlayStar reveals the earned
 * stars one by one in a coroutine and calls a delegate at the end.
 */
using UnityEngine;
using System.Collections;
using System;

public class UIStarGroup : MonoBehaviour
{
    [Serializable]
    public struct StarGroupData
    {
        public UISprite BG;
        public UILabel ClearTime;
        public UISprite Star;
        public TweenScale TS;
        public TweenAlpha TA;
        public PlayAudioClip Snd;
        public float Duration;
    }


    [SerializeField]
    StarGroupData[] _Stars;


    //------------------------------------------------------    
    #region 伐 Unity event methods.

    private bool _initialized = false;
    
    /// <summary>
    /// Runs the reset early, so tweens do not play on their own before PlayStar enables them.
    /// </summary>
    void Awake()
	{
        refreshStars();
	}
    #endregion


    //------------------------------------------------------
    #region 伐 Custom methods.
    void refreshStars()
    {
        for (int i = 0; i < _Stars.Length; ++i)
        {
            if (_Stars[i].TS != null)
            {
                _Stars[i].TS.enabled = false;
                _Stars[i].TS.ResetToBeginning();
            }
            if (_Stars[i].TA != null)
            {
                _Stars[i].TA.enabled = false;
                _Stars[i].TA.ResetToBeginning();
            }
            if (_Stars[i].Snd != null)
            {
                _Stars[i].Snd.enabled = false;
            }
        }

        _initialized = true;
    }

    public void SetClearTime(int star2, int star3)
    {
        // Times are whole seconds shown as minutes'seconds" with no padding; for example, 125
        // reads 2'5". Entries 1 and 2 must exist.
        _Stars[1].ClearTime.text = Text.Str(star2 / 60, "'", star2 % 60, "\"");
        _Stars[2].ClearTime.text = Text.Str(star3 / 60, "'", star3 % 60, "\"");
    }

    public void ShowStar(int count)
    {
        // Count is clamped to 0 through the number of stars, so both loops stay in range.
        if (count > _Stars.Length)
            count = _Stars.Length;
        if (count < 0)
            count = 0;

        for (int i = 0; i < count; ++i)
        {   
            NGUITools.SetActive(_Stars[i].BG.gameObject, false);
            NGUITools.SetActive(_Stars[i].Star.gameObject, true);
        }
        for (int i = count; i < _Stars.Length; ++i)
        {   
            NGUITools.SetActive(_Stars[i].BG.gameObject, true);
            NGUITools.SetActive(_Stars[i].Star.gameObject, false);
        }
    }

    public void PlayStar(int count, DefaultDelegate deleFin = null)
    {
        // With zero stars, the delegate runs before the whole group is hidden.
        if (count == 0)
        {
            if (deleFin != null)
                deleFin();
            gameObject.SetActive(false);
            return;
        }

        if (_Stars.Length <= 0)
            refreshStars();

        StartCoroutine(processPlayStar(count, deleFin));
    }

    IEnumerator processPlayStar(int count, DefaultDelegate deleFin)
    {
        // Unearned stars are set to their empty look at once, before the delay, so only the earned
        // ones change during the reveal.
        for (int i = count; i < _Stars.Length; ++i)
        {   
            NGUITools.SetActive(_Stars[i].BG.gameObject, true);
            NGUITools.SetActive(_Stars[i].Star.gameObject, false);
        }

        // Waits until refreshStars has run, so the tweens are rewound before they are enabled.
        while (_initialized == false)
            yield return null;

        yield return new WaitForSeconds(0.5f);

        // When count exceeds the number of stars, no star is revealed and an error is logged, but
        // the delegate still runs.
        if (_Stars.Length >= count)
        {
            for (int i = 0; i < count; ++i)
            {
                if (_Stars[i].BG != null)
                {   
                    NGUITools.SetActive(_Stars[i].BG.gameObject, false);
                }
                if (_Stars[i].Star != null)
                {   
                    NGUITools.SetActive(_Stars[i].Star.gameObject, true);
                }
                if (_Stars[i].TS != null)
                {
                    _Stars[i].TS.enabled = true;
                    _Stars[i].TS.ResetToBeginning();
                }
                if (_Stars[i].TA != null)
                {
                    _Stars[i].TA.enabled = true;
                    _Stars[i].TA.ResetToBeginning();
                }
                if (_Stars[i].Snd != null)
                {
                    _Stars[i].Snd.enabled = true;
                }

                // Each star's own Duration sets the pause before the next star is revealed.
                yield return new WaitForSeconds(_Stars[i].Duration);
            }
        }
        else
        {
            Debug.LogError(Text.Str("##[Error] ResClearStage.mClearLevel ", count));
        }

        if (deleFin != null)
            deleFin();
    }
    #endregion
}
