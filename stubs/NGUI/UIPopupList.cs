// NGUI stand-in: UIPopupList, a list of items with data and a chosen one; choosing fires its onChange list. No list is drawn.
using System.Collections.Generic;
using UnityEngine;

public class UIPopupList : MonoBehaviour
{
	/// <summary>
	/// The popup list whose onChange list is running.
	/// </summary>
	public static UIPopupList current;

	public List<string> items = new List<string>();

	/// <summary>
	/// One entry per item, at the item's index.
	/// </summary>
	public List<object> itemData = new List<object>();

	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField] protected string mSelectedItem;

	/// <summary>
	/// The chosen item's text; setting another one fires onChange.
	/// </summary>
	public string value
	{
		get { return mSelectedItem; }
		set
		{
			if (mSelectedItem == value)
				return;
			mSelectedItem = value;

			UIPopupList prev = current;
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

	/// <summary>
	/// Index of the chosen item in items, -1 when none is chosen; setting it chooses that item.
	/// </summary>
	public int CurIndex
	{
		get { return mSelectedItem == null ? -1 : items.IndexOf(mSelectedItem); }
		set
		{
			if (value >= 0 && value < items.Count)
				this.value = items[value];
		}
	}

	/// <summary>
	/// The data stored with the chosen item.
	/// </summary>
	public object data
	{
		get
		{
			int index = CurIndex;
			return index >= 0 && index < itemData.Count ? itemData[index] : null;
		}
	}

	public void Clear()
	{
		items.Clear();
		itemData.Clear();
	}

	public void AddItem(string text)
	{
		AddItem(text, null);
	}

	public void AddItem(string text, object data)
	{
		items.Add(text);
		itemData.Add(data);
	}
}
