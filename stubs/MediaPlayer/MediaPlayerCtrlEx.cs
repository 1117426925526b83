// Stand-in for the video player plugin (MediaPlayerCtrlEx): plays nothing, is READY after Load and ends as soon as it is played.
using System;
using UnityEngine;

public class MediaPlayerCtrlEx : MonoBehaviour
{
	public enum MEDIAPLAYER_STATE
	{
		NOT_READY = 0,
		READY,
		PLAYING,
		PAUSED,
		STOPPED,
		END,
		ERROR,
	}

	public string m_strFileName;
	public bool m_bLoop;

	/// <summary>Raised on the frame after Play: there is no picture to wait for.</summary>
	public event Action OnEnd;

	MEDIAPLAYER_STATE _state = MEDIAPLAYER_STATE.NOT_READY;
	bool _endPending;

	/// <summary>A player set up with a file name loads it when it is switched on.</summary>
	void OnEnable()
	{
		if (_state == MEDIAPLAYER_STATE.NOT_READY && !string.IsNullOrEmpty(m_strFileName))
			Load(m_strFileName);
	}

	public void Load(string fileName)
	{
		m_strFileName = fileName;
		_endPending = false;
		_state = MEDIAPLAYER_STATE.READY;
	}

	public void UnLoad()
	{
		_endPending = false;
		_state = MEDIAPLAYER_STATE.NOT_READY;
	}

	public void Play()
	{
		_state = MEDIAPLAYER_STATE.PLAYING;
		_endPending = true;
	}

	public void Stop()
	{
		_endPending = false;
		if (_state != MEDIAPLAYER_STATE.NOT_READY)
			_state = MEDIAPLAYER_STATE.STOPPED;
	}

	public void StopLooping()
	{
		m_bLoop = false;
	}

	/// <summary>Nothing plays, so the position stays at the start.</summary>
	public void SeekTo(int positionMs)
	{
	}

	public int GetSeekPosition()
	{
		return 0;
	}

	public MEDIAPLAYER_STATE GetCurrentState()
	{
		return _state;
	}

	void Update()
	{
		if (!_endPending)
			return;
		_endPending = false;
		_state = MEDIAPLAYER_STATE.END;
		if (OnEnd != null)
			OnEnd();
	}
}
