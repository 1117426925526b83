/*
 * Plays a legacy Animation state by setting its normalized time from the base class's real-time
 * DeltaTime, so it advances independently of Time.timeScale. Play looks up the state, restarts it
 * at full weight and stores the completion handler; Update moves it forward until its length is
 * reached, then replays Loop states or calls the handler.
 */
using UnityEngine;

public class TimeScaleIndependentAnimation : TimeScaleIndependentUpdate
{
    public bool PlayOnStart;
    public string PlayOnStartStateName;
    
	private AnimationState _currentState;
	private System.Action _currentCompletionHandler;
	
	private Animation _animation;
	
	private float _elapsedTime;
	private bool _playing;
	
    void Start()
    {
        _animation = GetComponent<Animation>();

        if(PlayOnStart)
        {
            Play(PlayOnStartStateName);
        }
    }
    
    protected override void Update()
    {
        base.Update();

        if (_playing)
        {
            _elapsedTime += DeltaTime;
            // E.g. 0.5 s into a 2 s clip sets normalized time 0.25.
            _currentState.normalizedTime = _elapsedTime / _currentState.length;
            
            if (_elapsedTime >= _currentState.length)
            {
                _playing = false;

                if (_currentState.wrapMode == WrapMode.Loop)
                {
                    // Replaying passes no handler, so a looping state never calls the handler
                    // given to the first Play.
                    Play(_currentState.name);
                }
                else if (_currentCompletionHandler != null)
                {
                    _currentCompletionHandler();
                }
            }
        }
    }

    public float Play(string stateName, System.Action completionHandler = null)
    {
		_elapsedTime = 0.0f;
        _currentState = _animation[stateName];

        // For an unknown state name this logs, returns 0 and stops playing.
        if (_currentState == null)
        {
            _playing = false;
            Debug.LogWarning("##[Warning]## Animation [" + stateName + "] is null !!!");
		    return 0.0f;
		}

        _currentState.normalizedTime = 0.0f;
        _currentState.enabled = true;
        _currentState.weight = 1.0f;
        _currentCompletionHandler = completionHandler;
        
		_playing = true;

        PauseWhenGameIsPaused = false;
		return _currentState.length;
	}
}
