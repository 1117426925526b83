/*
 * Saves the authored alpha range on Awake and keeps the tween disabled until MijiToggle replays it
 * forward or reversed.
 */
using UnityEngine;

public class NSTweenAlpha : TweenAlpha {
	
	float	_originFrom;
	float	_originTo;
	
	void Awake() {
		
		
		_originFrom = from;
		_originTo	= to;
				
		enabled = false;
	}
	
	public void MijiToggle(bool isOn) {
		
		if (isOn) {
			from = _originFrom;
			to	 = _originTo;
		} else {
			from = _originTo;
			to   = _originFrom;
		}
		
		ResetToBeginning();
		enabled = true;
	}	
}
