/*
 * Fans child buttons out into a row by tweening them to evenly spaced x positions, and tweens them
 * back to collapse. Start reparents and hides every sub-object and gathers their TweenPosition
 * components. HideButton names buttons to leave out, and must be called before Go(true) builds the
 * list of buttons to animate.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class NSUISpreadTrigger : MonoBehaviour {

	[SerializeField]GameObject[] _goSubObjects;
	
	List<TweenPosition>	_listTweener;
	List<string>		_listHidButtons;
	bool				_isSpread = false;
	List<TweenPosition> _listTweenerAction;
	
	// Use this for initialization
	void Start () {
		
		if (_listTweener == null)
			_listTweener = new List<TweenPosition>();
		
		for (int i = 0; i < _goSubObjects.Length; ++i) {
			_goSubObjects[i].transform.parent = transform;
			_goSubObjects[i].SetActive(false);

            // When no event gacha exists, the random-box button is skipped before its tween is
            // collected, so no spread ever shows it.
            if (_goSubObjects[i].name == "btn_sub_randombox")
            {
                if (LobbyInfo.General_CityInfo.mExistEventGacha == 0)
                {
                    continue;
                }
            }

			TweenPosition tween = _goSubObjects[i].GetComponent<TweenPosition>();
			if (tween != null) {
				tween.enabled = false;
				tween.SetOnFinished(onFininshed);
				_listTweener.Add(tween);
				// Places the button at the parent's origin before its first spread.
				tween.transform.localPosition = Vector3.zero;
				tween.ResetToBeginning();
			}
		}
	}
	
	public bool IsSpread() {
		return _isSpread;	
	}
	
	/// <summary>
	/// 지정된 버튼의 표시를 하지 않게 한다. go()를 호출하기 이전에 설정해 주어야 한다.		
	/// </summary>
	/// <param name='buttonName'>
	/// Button name.
	/// </param>
	/// <param name='clear'>
	/// Clear.
	/// </param>
	/// <param name='remove'>
	/// Remove.
	/// </param>
	public void HideButton(string buttonName, bool clear=true, bool remove=false) {
		
		if (_listHidButtons == null)
			_listHidButtons = new List<string>();
		
		// By default each call replaces the whole hidden list, so to hide several names, pass
		// clear as false after the first call.
		if (clear)
			_listHidButtons.Clear();
		
		if (remove == false) {
			if (_listHidButtons.Contains(buttonName) == false)
				_listHidButtons.Add(buttonName);
		} else {
			_listHidButtons.Remove(buttonName);
		}
	}
	
	public void Go(bool	spread) {
		
		_isSpread = spread;

        int i;
		
		if (_listTweenerAction == null)
			_listTweenerAction = new List<TweenPosition>();

		if (spread) {
			_listTweenerAction.Clear();
			for (i = 0 ; i < _listTweener.Count ; ++i) {
				if (_listHidButtons != null && _listHidButtons.FindIndex((string btnName) => {
					return btnName.Equals(_listTweener[i].gameObject.name);
				}) != -1) {
					_listTweener[i].gameObject.SetActive(false);
					_listTweener[i].enabled = false;
					continue;
				}
				_listTweenerAction.Add(_listTweener[i]);
			}
			
			// Centers the row on x = 0 with 150 units between buttons. For example, 3 buttons get
			// the targets -150, 0 and 150.
			int initPosX = -75 * (_listTweenerAction.Count - 1);
			for (i = 0 ; i < _listTweenerAction.Count ; ++i) {
				_listTweenerAction[i].to.x = initPosX + 150 * i;
				_listTweenerAction[i].gameObject.SetActive(true);
				_listTweenerAction[i].enabled = true;
				_listTweenerAction[i].PlayForward();
			}
		}
		else {
			// Collapsing reverses only the buttons from the last spread. Before any spread the
			// list is empty and nothing moves.
			for (i = 0 ; i < _listTweenerAction.Count ; ++i) {
				_listTweenerAction[i].PlayReverse();
			}
		}
	}
	
	void onFininshed() {
		
		// Forward tweens also finish here. Only finishes while collapsed hide every sub-object.
		if (_isSpread == true)
			return;
		
		for (int i = 0; i < _goSubObjects.Length; ++i)
			_goSubObjects[i].SetActive(false);
	}
}
