// NGUI stand-in: UIButton, runs its onClick list when clicked while enabled; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
	/// <summary>
	/// The button whose onClick list is running.
	/// </summary>
	public static UIButton current;

	public List<EventDelegate> onClick = new List<EventDelegate>();

	public Color disabledColor = Color.grey;

	[SerializeField] protected bool mIsEnabled = true;

	/// <summary>
	/// Whether clicks reach onClick; setting it also switches the object's collider.
	/// </summary>
	public bool isEnabled
	{
		get { return enabled && mIsEnabled; }
		set
		{
			mIsEnabled = value;
			BoxCollider box = GetComponent<BoxCollider>();
			if (box != null)
				box.enabled = value;
		}
	}

	/// <summary>
	/// Shows the button as usable or greyed out; a greyed-out button takes no clicks.
	/// </summary>
	public void SetState(bool isEnable)
	{
		isEnabled = isEnable;
	}

	/// <summary>
	/// Sent by a tap on the button's object.
	/// </summary>
	protected virtual void OnClick()
	{
		if (!isEnabled)
			return;
		UIButton prev = current;
		current = this;
		try
		{
			EventDelegate.Execute(onClick);
		}
		finally
		{
			current = prev;
		}
	}
}
