/*
 * Saves the authored from and to positions on Awake and starts disabled. MijiToggle plays them
 * forward when true and swapped when false.
 */
using UnityEngine;

public class NSTweenPosition : TweenPosition {
	
	Vector3	_originFrom = Vector3.zero;
	Vector3 _originTo	= Vector3.zero;
	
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
