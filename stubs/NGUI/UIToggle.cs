// NGUI stand-in: UIToggle, an on/off state that a click flips and that fires its onChange list when it changes.
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : MonoBehaviour
{
	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField] protected bool mIsActive = false;

	public bool value
	{
		get { return mIsActive; }
		set { Set(value); }
	}

	void OnClick()
	{
		if (enabled)
			value = !value;
	}

	public void Set(bool state)
	{
		if (mIsActive == state)
			return;
		mIsActive = state;
		EventDelegate.Execute(onChange);
	}
}
