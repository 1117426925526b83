/*
 * Plays one of two clips on the sibling Animation component, depending on whether the element is
 * being turned on or off.
 */
using UnityEngine;

public class UIAnimationControl : MonoBehaviour
{
	private Animation _animation = null;
	private bool _state = false;

	//------------------------------------------------------
	#region 伐 Unity event methods.
	
	private void Awake()
	{
		_animation = GetComponent<Animation>();
	}
	#endregion
	
	
	//------------------------------------------------------
	#region 伐 Custom methods.
	public void Select(bool on)
	{
		// A call with the current state is ignored, so a clip is never restarted by a repeat call.
		if (_state == on)
			return;
		
		_state = on;

        if (on)
	    {
            _animation.Play("ch_select_on");
	    }
        else
	    {
            _animation.Play("ch_select_off");
	    }
	}
	#endregion
}
