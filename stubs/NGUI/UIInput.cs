// NGUI stand-in: UIInput, a text field whose value shows on its label and fires its onChange list when it changes.
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
	/// <summary>
	/// The input whose onChange list is running.
	/// </summary>
	public static UIInput current;

	public UILabel label;

	public List<EventDelegate> onChange = new List<EventDelegate>();

	/// <summary>
	/// Whether the field has the keyboard focus; no keyboard exists, so only callers set it.
	/// </summary>
	public bool isSelected;

	[SerializeField] protected string mValue = "";
	[SerializeField] protected string mDefaultText = "";

	/// <summary>
	/// Text the label shows while the value is empty.
	/// </summary>
	public string defaultText
	{
		get { return mDefaultText; }
		set
		{
			mDefaultText = value ?? "";
			updateLabel();
		}
	}

	public string value
	{
		get { return mValue; }
		set
		{
			string v = value ?? "";
			if (mValue == v)
				return;
			mValue = v;
			updateLabel();

			UIInput prev = current;
			current = this;
			try
			{
				EventDelegate.Execute(onChange);
			}
			finally
			{
				current = prev;
			}
		}
	}

	void updateLabel()
	{
		if (label != null)
			label.text = string.IsNullOrEmpty(mValue) ? mDefaultText : mValue;
	}
}
